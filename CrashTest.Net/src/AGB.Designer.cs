namespace CrashTest.Net
{
    partial class AGB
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AGB));
            this.txt_terms = new System.Windows.Forms.TextBox();
            this.chk_read = new System.Windows.Forms.CheckBox();
            this.chk_understood = new System.Windows.Forms.CheckBox();
            this.btn_ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txt_terms
            // 
            resources.ApplyResources(this.txt_terms, "txt_terms");
            this.txt_terms.BackColor = System.Drawing.SystemColors.Window;
            this.txt_terms.Multiline = true;
            this.txt_terms.Name = "txt_terms";
            this.txt_terms.ReadOnly = true;
            this.txt_terms.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_terms.TabStop = false;
            // 
            // chk_read
            // 
            resources.ApplyResources(this.chk_read, "chk_read");
            this.chk_read.Name = "chk_read";
            this.chk_read.UseVisualStyleBackColor = true;
            // 
            // chk_understood
            // 
            resources.ApplyResources(this.chk_understood, "chk_understood");
            this.chk_understood.Name = "chk_understood";
            this.chk_understood.UseVisualStyleBackColor = true;
            // 
            // btn_ok
            // 
            resources.ApplyResources(this.btn_ok, "btn_ok");
            this.btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.UseVisualStyleBackColor = true;
            // 
            // AGB
            // 
            this.AcceptButton = this.btn_ok;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.chk_understood);
            this.Controls.Add(this.chk_read);
            this.Controls.Add(this.txt_terms);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AGB";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txt_terms;
        private System.Windows.Forms.CheckBox chk_read;
        private System.Windows.Forms.CheckBox chk_understood;
        private System.Windows.Forms.Button btn_ok;
    }
}
