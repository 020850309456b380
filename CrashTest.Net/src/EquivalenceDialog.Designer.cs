namespace CrashTest.Net
{
    partial class EquivalenceDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EquivalenceDialog));
            this.btn_addItem = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btn_deleteItem = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lv_class = new System.Windows.Forms.ListView();
            this.lv_classvalues = new System.Windows.Forms.ListView();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_addItem
            // 
            this.btn_addItem.AccessibleDescription = null;
            this.btn_addItem.AccessibleName = null;
            resources.ApplyResources(this.btn_addItem, "btn_addItem");
            this.btn_addItem.BackgroundImage = null;
            this.btn_addItem.Font = null;
            this.btn_addItem.Name = "btn_addItem";
            this.btn_addItem.UseVisualStyleBackColor = true;
            this.btn_addItem.Click += new System.EventHandler(this.btn_additem_Click);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.tableLayoutPanel1.SetColumnSpan(this.label2, 2);
            this.label2.Font = null;
            this.label2.Name = "label2";
            this.label2.Tag = "";
            // 
            // btn_deleteItem
            // 
            this.btn_deleteItem.AccessibleDescription = null;
            this.btn_deleteItem.AccessibleName = null;
            resources.ApplyResources(this.btn_deleteItem, "btn_deleteItem");
            this.btn_deleteItem.BackgroundImage = null;
            this.btn_deleteItem.Font = null;
            this.btn_deleteItem.Name = "btn_deleteItem";
            this.btn_deleteItem.UseVisualStyleBackColor = true;
            this.btn_deleteItem.Click += new System.EventHandler(this.btn_deleteItem_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AccessibleDescription = null;
            this.tableLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackgroundImage = null;
            this.tableLayoutPanel1.Controls.Add(this.btn_deleteItem, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btn_addItem, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lv_class, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lv_classvalues, 0, 2);
            this.tableLayoutPanel1.Font = null;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lv_class
            // 
            this.lv_class.AccessibleDescription = null;
            this.lv_class.AccessibleName = null;
            resources.ApplyResources(this.lv_class, "lv_class");
            this.lv_class.BackgroundImage = null;
            this.tableLayoutPanel1.SetColumnSpan(this.lv_class, 2);
            this.lv_class.Font = null;
            this.lv_class.FullRowSelect = true;
            this.lv_class.HideSelection = false;
            this.lv_class.MultiSelect = false;
            this.lv_class.Name = "lv_class";
            this.lv_class.UseCompatibleStateImageBehavior = false;
            this.lv_class.View = System.Windows.Forms.View.List;
            this.lv_class.SelectedIndexChanged += new System.EventHandler(this.lv_class_SelectedIndexChanged);
            // 
            // lv_classvalues
            // 
            this.lv_classvalues.AccessibleDescription = null;
            this.lv_classvalues.AccessibleName = null;
            resources.ApplyResources(this.lv_classvalues, "lv_classvalues");
            this.lv_classvalues.BackgroundImage = null;
            this.tableLayoutPanel1.SetColumnSpan(this.lv_classvalues, 2);
            this.lv_classvalues.Font = null;
            this.lv_classvalues.FullRowSelect = true;
            this.lv_classvalues.HideSelection = false;
            this.lv_classvalues.Name = "lv_classvalues";
            this.lv_classvalues.UseCompatibleStateImageBehavior = false;
            this.lv_classvalues.View = System.Windows.Forms.View.List;
            // 
            // EquivalenceDialog
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = null;
            this.Icon = null;
            this.Name = "EquivalenceDialog";
            this.ToolTipText = null;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btn_deleteItem;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btn_addItem;
        private System.Windows.Forms.ListView lv_class;
        private System.Windows.Forms.ListView lv_classvalues;
    }
}
