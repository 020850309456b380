namespace CrashTest.Net
{
    internal partial class EquiClassInput<T>
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EquiClassInput<T>));
            this.btn_ok = new System.Windows.Forms.Button();
            this.txt_value = new System.Windows.Forms.TextBox();
            this.rb_text = new System.Windows.Forms.RadioButton();
            this.rb_null = new System.Windows.Forms.RadioButton();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.btn_random = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btn_ok
            // 
            this.btn_ok.AccessibleDescription = null;
            this.btn_ok.AccessibleName = null;
            resources.ApplyResources(this.btn_ok, "btn_ok");
            this.btn_ok.BackgroundImage = null;
            this.btn_ok.Font = null;
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // txt_value
            // 
            this.txt_value.AccessibleDescription = null;
            this.txt_value.AccessibleName = null;
            resources.ApplyResources(this.txt_value, "txt_value");
            this.txt_value.BackgroundImage = null;
            this.txt_value.Font = null;
            this.txt_value.Name = "txt_value";
            // 
            // rb_text
            // 
            this.rb_text.AccessibleDescription = null;
            this.rb_text.AccessibleName = null;
            resources.ApplyResources(this.rb_text, "rb_text");
            this.rb_text.BackgroundImage = null;
            this.rb_text.Checked = true;
            this.rb_text.Font = null;
            this.rb_text.Name = "rb_text";
            this.rb_text.TabStop = true;
            this.rb_text.Tag = "Value for: ";
            this.rb_text.UseVisualStyleBackColor = true;
            // 
            // rb_null
            // 
            this.rb_null.AccessibleDescription = null;
            this.rb_null.AccessibleName = null;
            resources.ApplyResources(this.rb_null, "rb_null");
            this.rb_null.BackgroundImage = null;
            this.rb_null.Font = null;
            this.rb_null.ForeColor = System.Drawing.Color.Blue;
            this.rb_null.Name = "rb_null";
            this.rb_null.UseVisualStyleBackColor = true;
            // 
            // btn_cancel
            // 
            this.btn_cancel.AccessibleDescription = null;
            this.btn_cancel.AccessibleName = null;
            resources.ApplyResources(this.btn_cancel, "btn_cancel");
            this.btn_cancel.BackgroundImage = null;
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Font = null;
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.UseVisualStyleBackColor = true;
            // 
            // btn_random
            // 
            this.btn_random.AccessibleDescription = null;
            this.btn_random.AccessibleName = null;
            resources.ApplyResources(this.btn_random, "btn_random");
            this.btn_random.BackgroundImage = null;
            this.btn_random.Font = null;
            this.btn_random.Name = "btn_random";
            this.btn_random.UseVisualStyleBackColor = true;
            this.btn_random.Click += new System.EventHandler(this.btn_random_Click);
            // 
            // EquiClassInput
            // 
            this.AcceptButton = this.btn_ok;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.btn_cancel;
            this.Controls.Add(this.btn_random);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.rb_null);
            this.Controls.Add(this.rb_text);
            this.Controls.Add(this.txt_value);
            this.Controls.Add(this.btn_ok);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EquiClassInput";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.EquiClassInput_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.TextBox txt_value;
        private System.Windows.Forms.RadioButton rb_text;
        private System.Windows.Forms.RadioButton rb_null;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Button btn_random;
    }
}
