namespace CrashTest.Net
{
    partial class LogDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used; also leaves the logger's event.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            Logger.Logged -= Logger_Logged;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogDialog));
            this.lv_log = new System.Windows.Forms.ListView();
            this.ch_time = new System.Windows.Forms.ColumnHeader();
            this.ch_category = new System.Windows.Forms.ColumnHeader();
            this.ch_message = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lv_log
            // 
            resources.ApplyResources(this.lv_log, "lv_log");
            this.lv_log.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_time,
            this.ch_category,
            this.ch_message});
            this.lv_log.FullRowSelect = true;
            this.lv_log.GridLines = true;
            this.lv_log.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lv_log.Name = "lv_log";
            this.lv_log.UseCompatibleStateImageBehavior = false;
            this.lv_log.View = System.Windows.Forms.View.Details;
            this.lv_log.Resize += new System.EventHandler(this.lv_log_Resize);
            // 
            // ch_time
            // 
            resources.ApplyResources(this.ch_time, "ch_time");
            this.ch_time.Name = "ch_time";
            // 
            // ch_category
            // 
            resources.ApplyResources(this.ch_category, "ch_category");
            this.ch_category.Name = "ch_category";
            // 
            // ch_message
            // 
            resources.ApplyResources(this.ch_message, "ch_message");
            this.ch_message.Name = "ch_message";
            // 
            // LogDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lv_log);
            this.HideOnClose = true;
            this.Name = "LogDialog";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockBottom;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lv_log;
        private System.Windows.Forms.ColumnHeader ch_time;
        private System.Windows.Forms.ColumnHeader ch_category;
        private System.Windows.Forms.ColumnHeader ch_message;
    }
}
