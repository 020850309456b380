namespace CrashTest.Net
{
    partial class ExceptionDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionDialog));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btn_exceptionFilter = new System.Windows.Forms.ToolStripButton();
            this.lv_exceptions = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.AccessibleDescription = null;
            this.toolStrip1.AccessibleName = null;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackgroundImage = null;
            this.toolStrip1.Font = null;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn_exceptionFilter});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btn_exceptionFilter
            // 
            this.btn_exceptionFilter.AccessibleDescription = null;
            this.btn_exceptionFilter.AccessibleName = null;
            resources.ApplyResources(this.btn_exceptionFilter, "btn_exceptionFilter");
            this.btn_exceptionFilter.BackgroundImage = null;
            this.btn_exceptionFilter.CheckOnClick = true;
            this.btn_exceptionFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn_exceptionFilter.Name = "btn_exceptionFilter";
            this.btn_exceptionFilter.Click += new System.EventHandler(this.btn_exceptionFilter_Click);
            // 
            // lv_exceptions
            // 
            this.lv_exceptions.AccessibleDescription = null;
            this.lv_exceptions.AccessibleName = null;
            resources.ApplyResources(this.lv_exceptions, "lv_exceptions");
            this.lv_exceptions.BackgroundImage = null;
            this.lv_exceptions.CheckBoxes = true;
            this.lv_exceptions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lv_exceptions.Font = null;
            this.lv_exceptions.FullRowSelect = true;
            this.lv_exceptions.GridLines = true;
            this.lv_exceptions.Name = "lv_exceptions";
            this.lv_exceptions.UseCompatibleStateImageBehavior = false;
            this.lv_exceptions.View = System.Windows.Forms.View.Details;
            this.lv_exceptions.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lv_exceptions_ItemChecked);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // ExceptionDialog
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.lv_exceptions);
            this.Controls.Add(this.toolStrip1);
            this.Font = null;
            this.Icon = null;
            this.Name = "ExceptionDialog";
            this.ToolTipText = null;
            this.Resize += new System.EventHandler(this.ExceptionDialog_Resize);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btn_exceptionFilter;
        private System.Windows.Forms.ListView lv_exceptions;
        private System.Windows.Forms.ColumnHeader columnHeader1;

    }
}
