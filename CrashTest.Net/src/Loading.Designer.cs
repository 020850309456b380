namespace CrashTest.Net
{
    partial class Loading
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Loading));
            this.lbl_assemblyCaption = new System.Windows.Forms.Label();
            this.lbl_assembly = new System.Windows.Forms.Label();
            this.lbl_typeCaption = new System.Windows.Forms.Label();
            this.lbl_type = new System.Windows.Forms.Label();
            this.pb_progress = new System.Windows.Forms.ProgressBar();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl_assemblyCaption
            // 
            resources.ApplyResources(this.lbl_assemblyCaption, "lbl_assemblyCaption");
            this.lbl_assemblyCaption.Name = "lbl_assemblyCaption";
            // 
            // lbl_assembly
            // 
            resources.ApplyResources(this.lbl_assembly, "lbl_assembly");
            this.lbl_assembly.AutoEllipsis = true;
            this.lbl_assembly.Name = "lbl_assembly";
            // 
            // lbl_typeCaption
            // 
            resources.ApplyResources(this.lbl_typeCaption, "lbl_typeCaption");
            this.lbl_typeCaption.Name = "lbl_typeCaption";
            // 
            // lbl_type
            // 
            resources.ApplyResources(this.lbl_type, "lbl_type");
            this.lbl_type.AutoEllipsis = true;
            this.lbl_type.Name = "lbl_type";
            // 
            // pb_progress
            // 
            resources.ApplyResources(this.pb_progress, "pb_progress");
            this.pb_progress.Name = "pb_progress";
            // 
            // btn_cancel
            // 
            resources.ApplyResources(this.btn_cancel, "btn_cancel");
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // Loading
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.pb_progress);
            this.Controls.Add(this.lbl_type);
            this.Controls.Add(this.lbl_typeCaption);
            this.Controls.Add(this.lbl_assembly);
            this.Controls.Add(this.lbl_assemblyCaption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Loading";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lbl_assemblyCaption;
        private System.Windows.Forms.Label lbl_assembly;
        private System.Windows.Forms.Label lbl_typeCaption;
        private System.Windows.Forms.Label lbl_type;
        private System.Windows.Forms.ProgressBar pb_progress;
        private System.Windows.Forms.Button btn_cancel;
    }
}
