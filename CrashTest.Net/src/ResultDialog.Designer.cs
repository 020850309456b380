namespace CrashTest.Net
{
    partial class ResultDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used; also leaves the test's events.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            Unsubscribe();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultDialog));
            this.p_progress = new System.Windows.Forms.Panel();
            this.pb_progress = new System.Windows.Forms.ProgressBar();
            this.lbl_current = new System.Windows.Forms.Label();
            this.btn_abort = new System.Windows.Forms.Button();
            this.tv_results = new Aga.Controls.Tree.TreeViewAdv();
            this.tc_name = new Aga.Controls.Tree.TreeColumn();
            this.tc_exception = new Aga.Controls.Tree.TreeColumn();
            this.tc_parameters = new Aga.Controls.Tree.TreeColumn();
            this.tc_source = new Aga.Controls.Tree.TreeColumn();
            this.nic_image = new Aga.Controls.Tree.NodeControls.NodeIcon();
            this.ntb_name = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.ntb_exception = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.ntb_parameters = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.ntb_source = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.p_progress.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_progress
            // 
            resources.ApplyResources(this.p_progress, "p_progress");
            this.p_progress.Controls.Add(this.lbl_current);
            this.p_progress.Controls.Add(this.btn_abort);
            this.p_progress.Controls.Add(this.pb_progress);
            this.p_progress.Name = "p_progress";
            this.p_progress.Padding = new System.Windows.Forms.Padding(3);
            // 
            // pb_progress
            // 
            resources.ApplyResources(this.pb_progress, "pb_progress");
            this.pb_progress.Name = "pb_progress";
            // 
            // lbl_current
            // 
            resources.ApplyResources(this.lbl_current, "lbl_current");
            this.lbl_current.AutoEllipsis = true;
            this.lbl_current.Name = "lbl_current";
            this.lbl_current.Padding = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lbl_current.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_abort
            // 
            resources.ApplyResources(this.btn_abort, "btn_abort");
            this.btn_abort.Name = "btn_abort";
            this.btn_abort.UseVisualStyleBackColor = true;
            this.btn_abort.Click += new System.EventHandler(this.btn_abort_Click);
            // 
            // tv_results
            // 
            resources.ApplyResources(this.tv_results, "tv_results");
            this.tv_results.BackColor = System.Drawing.SystemColors.Window;
            this.tv_results.Columns.Add(this.tc_name);
            this.tv_results.Columns.Add(this.tc_exception);
            this.tv_results.Columns.Add(this.tc_parameters);
            this.tv_results.Columns.Add(this.tc_source);
            this.tv_results.FullRowSelect = true;
            this.tv_results.Name = "tv_results";
            this.tv_results.NodeControls.Add(this.nic_image);
            this.tv_results.NodeControls.Add(this.ntb_name);
            this.tv_results.NodeControls.Add(this.ntb_exception);
            this.tv_results.NodeControls.Add(this.ntb_parameters);
            this.tv_results.NodeControls.Add(this.ntb_source);
            this.tv_results.UseColumns = true;
            // 
            // tc_name
            // 
            resources.ApplyResources(this.tc_name, "tc_name");
            this.tc_name.Name = "tc_name";
            // 
            // tc_exception
            // 
            resources.ApplyResources(this.tc_exception, "tc_exception");
            this.tc_exception.Name = "tc_exception";
            // 
            // tc_parameters
            // 
            resources.ApplyResources(this.tc_parameters, "tc_parameters");
            this.tc_parameters.Name = "tc_parameters";
            // 
            // tc_source
            // 
            resources.ApplyResources(this.tc_source, "tc_source");
            this.tc_source.Name = "tc_source";
            // 
            // nic_image
            // 
            this.nic_image.DataPropertyName = "Image";
            this.nic_image.ParentColumn = this.tc_name;
            // 
            // ntb_name
            // 
            this.ntb_name.DataPropertyName = "Text";
            this.ntb_name.ParentColumn = this.tc_name;
            // 
            // ntb_exception
            // 
            this.ntb_exception.DataPropertyName = "ExceptionText";
            this.ntb_exception.ParentColumn = this.tc_exception;
            // 
            // ntb_parameters
            // 
            this.ntb_parameters.DataPropertyName = "UsedParametersAsString";
            this.ntb_parameters.ParentColumn = this.tc_parameters;
            // 
            // ntb_source
            // 
            this.ntb_source.DataPropertyName = "Source";
            this.ntb_source.ParentColumn = this.tc_source;
            // 
            // ResultDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tv_results);
            this.Controls.Add(this.p_progress);
            this.Name = "ResultDialog";
            this.p_progress.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel p_progress;
        private System.Windows.Forms.ProgressBar pb_progress;
        private System.Windows.Forms.Label lbl_current;
        private System.Windows.Forms.Button btn_abort;
        private Aga.Controls.Tree.TreeViewAdv tv_results;
        private Aga.Controls.Tree.TreeColumn tc_name;
        private Aga.Controls.Tree.TreeColumn tc_exception;
        private Aga.Controls.Tree.TreeColumn tc_parameters;
        private Aga.Controls.Tree.TreeColumn tc_source;
        private Aga.Controls.Tree.NodeControls.NodeIcon nic_image;
        private Aga.Controls.Tree.NodeControls.NodeTextBox ntb_name;
        private Aga.Controls.Tree.NodeControls.NodeTextBox ntb_exception;
        private Aga.Controls.Tree.NodeControls.NodeTextBox ntb_parameters;
        private Aga.Controls.Tree.NodeControls.NodeTextBox ntb_source;
    }
}
