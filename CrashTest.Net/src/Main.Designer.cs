namespace CrashTest.Net
{
    partial class Main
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.m_menuStrip = new System.Windows.Forms.MenuStrip();
            this.dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.assemblyLadenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.projektladenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.projektSpeichernUnterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ansichtToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.äquivalenzklassenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testobjekteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exceptionverwaltungToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.symbolleisteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allesZurücksetzenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testsStartenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deutschToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.hilfeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.überToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.t_quickstart = new System.Windows.Forms.ToolStrip();
            this.btn_showEquiclass = new System.Windows.Forms.ToolStripButton();
            this.btn_showException = new System.Windows.Forms.ToolStripButton();
            this.btn_showReset = new System.Windows.Forms.ToolStripButton();
            this.tsbtn_startTest = new System.Windows.Forms.ToolStripButton();
            this.m_dockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.m_menuStrip.SuspendLayout();
            this.t_quickstart.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_menuStrip
            // 
            this.m_menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiToolStripMenuItem,
            this.ansichtToolStripMenuItem,
            this.testToolStripMenuItem,
            this.optionenToolStripMenuItem,
            this.toolStripMenuItem1});
            resources.ApplyResources(this.m_menuStrip, "m_menuStrip");
            this.m_menuStrip.Name = "m_menuStrip";
            // 
            // dateiToolStripMenuItem
            // 
            this.dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.assemblyLadenToolStripMenuItem,
            this.toolStripSeparator2,
            this.projektladenToolStripMenuItem,
            this.projektSpeichernUnterToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
            resources.ApplyResources(this.dateiToolStripMenuItem, "dateiToolStripMenuItem");
            // 
            // assemblyLadenToolStripMenuItem
            // 
            this.assemblyLadenToolStripMenuItem.Name = "assemblyLadenToolStripMenuItem";
            resources.ApplyResources(this.assemblyLadenToolStripMenuItem, "assemblyLadenToolStripMenuItem");
            this.assemblyLadenToolStripMenuItem.Click += new System.EventHandler(this.assemblyLadenToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // projektladenToolStripMenuItem
            // 
            this.projektladenToolStripMenuItem.Name = "projektladenToolStripMenuItem";
            resources.ApplyResources(this.projektladenToolStripMenuItem, "projektladenToolStripMenuItem");
            this.projektladenToolStripMenuItem.Click += new System.EventHandler(this.projektladenToolStripMenuItem_Click);
            // 
            // projektSpeichernUnterToolStripMenuItem
            // 
            this.projektSpeichernUnterToolStripMenuItem.Name = "projektSpeichernUnterToolStripMenuItem";
            resources.ApplyResources(this.projektSpeichernUnterToolStripMenuItem, "projektSpeichernUnterToolStripMenuItem");
            this.projektSpeichernUnterToolStripMenuItem.Click += new System.EventHandler(this.projektSpeichernUnterToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // ansichtToolStripMenuItem
            // 
            this.ansichtToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.äquivalenzklassenToolStripMenuItem,
            this.logToolStripMenuItem,
            this.testobjekteToolStripMenuItem,
            this.exceptionverwaltungToolStripMenuItem,
            this.symbolleisteToolStripMenuItem});
            this.ansichtToolStripMenuItem.Name = "ansichtToolStripMenuItem";
            resources.ApplyResources(this.ansichtToolStripMenuItem, "ansichtToolStripMenuItem");
            // 
            // äquivalenzklassenToolStripMenuItem
            // 
            this.äquivalenzklassenToolStripMenuItem.Image = global::CrashTest.Net.Properties.Resources.plugin;
            this.äquivalenzklassenToolStripMenuItem.Name = "äquivalenzklassenToolStripMenuItem";
            resources.ApplyResources(this.äquivalenzklassenToolStripMenuItem, "äquivalenzklassenToolStripMenuItem");
            this.äquivalenzklassenToolStripMenuItem.Click += new System.EventHandler(this.äquivalenzklassenToolStripMenuItem_Click);
            // 
            // logToolStripMenuItem
            // 
            this.logToolStripMenuItem.Name = "logToolStripMenuItem";
            resources.ApplyResources(this.logToolStripMenuItem, "logToolStripMenuItem");
            this.logToolStripMenuItem.Click += new System.EventHandler(this.logToolStripMenuItem_Click);
            // 
            // testobjekteToolStripMenuItem
            // 
            this.testobjekteToolStripMenuItem.Name = "testobjekteToolStripMenuItem";
            resources.ApplyResources(this.testobjekteToolStripMenuItem, "testobjekteToolStripMenuItem");
            this.testobjekteToolStripMenuItem.Click += new System.EventHandler(this.testobjekteToolStripMenuItem_Click);
            // 
            // exceptionverwaltungToolStripMenuItem
            // 
            this.exceptionverwaltungToolStripMenuItem.Image = global::CrashTest.Net.Properties.Resources.table_edit;
            this.exceptionverwaltungToolStripMenuItem.Name = "exceptionverwaltungToolStripMenuItem";
            resources.ApplyResources(this.exceptionverwaltungToolStripMenuItem, "exceptionverwaltungToolStripMenuItem");
            this.exceptionverwaltungToolStripMenuItem.Click += new System.EventHandler(this.exceptionverwaltungToolStripMenuItem_Click);
            // 
            // symbolleisteToolStripMenuItem
            // 
            this.symbolleisteToolStripMenuItem.Checked = true;
            this.symbolleisteToolStripMenuItem.CheckOnClick = true;
            this.symbolleisteToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.symbolleisteToolStripMenuItem.Name = "symbolleisteToolStripMenuItem";
            resources.ApplyResources(this.symbolleisteToolStripMenuItem, "symbolleisteToolStripMenuItem");
            this.symbolleisteToolStripMenuItem.Click += new System.EventHandler(this.symbolleisteToolStripMenuItem_Click);
            // 
            // testToolStripMenuItem
            // 
            this.testToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.allesZurücksetzenToolStripMenuItem,
            this.testsStartenToolStripMenuItem});
            this.testToolStripMenuItem.Name = "testToolStripMenuItem";
            resources.ApplyResources(this.testToolStripMenuItem, "testToolStripMenuItem");
            // 
            // allesZurücksetzenToolStripMenuItem
            // 
            this.allesZurücksetzenToolStripMenuItem.Image = global::CrashTest.Net.Properties.Resources.arrow_undo;
            resources.ApplyResources(this.allesZurücksetzenToolStripMenuItem, "allesZurücksetzenToolStripMenuItem");
            this.allesZurücksetzenToolStripMenuItem.Name = "allesZurücksetzenToolStripMenuItem";
            this.allesZurücksetzenToolStripMenuItem.Click += new System.EventHandler(this.allesZurücksetzenToolStripMenuItem_Click);
            // 
            // testsStartenToolStripMenuItem
            // 
            this.testsStartenToolStripMenuItem.Name = "testsStartenToolStripMenuItem";
            resources.ApplyResources(this.testsStartenToolStripMenuItem, "testsStartenToolStripMenuItem");
            this.testsStartenToolStripMenuItem.Click += new System.EventHandler(this.testsStartenToolStripMenuItem_Click);
            // 
            // optionenToolStripMenuItem
            // 
            this.optionenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.languageToolStripMenuItem});
            this.optionenToolStripMenuItem.Name = "optionenToolStripMenuItem";
            resources.ApplyResources(this.optionenToolStripMenuItem, "optionenToolStripMenuItem");
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deutschToolStripMenuItem,
            this.englishToolStripMenuItem});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
            // 
            // deutschToolStripMenuItem
            // 
            this.deutschToolStripMenuItem.Name = "deutschToolStripMenuItem";
            resources.ApplyResources(this.deutschToolStripMenuItem, "deutschToolStripMenuItem");
            this.deutschToolStripMenuItem.Click += new System.EventHandler(this.deutschToolStripMenuItem_Click);
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.englishToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hilfeToolStripMenuItem,
            this.toolStripMenuItem2,
            this.updatesToolStripMenuItem,
            this.überToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // hilfeToolStripMenuItem
            // 
            this.hilfeToolStripMenuItem.Name = "hilfeToolStripMenuItem";
            resources.ApplyResources(this.hilfeToolStripMenuItem, "hilfeToolStripMenuItem");
            this.hilfeToolStripMenuItem.Click += new System.EventHandler(this.hilfeToolStripMenuItem_Click);
            // 
            // updatesToolStripMenuItem
            // 
            this.updatesToolStripMenuItem.Name = "updatesToolStripMenuItem";
            resources.ApplyResources(this.updatesToolStripMenuItem, "updatesToolStripMenuItem");
            this.updatesToolStripMenuItem.Click += new System.EventHandler(this.updatesToolStripMenuItem_Click);
            // 
            // überToolStripMenuItem
            // 
            this.überToolStripMenuItem.Name = "überToolStripMenuItem";
            resources.ApplyResources(this.überToolStripMenuItem, "überToolStripMenuItem");
            this.überToolStripMenuItem.Click += new System.EventHandler(this.überToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // t_quickstart
            // 
            this.t_quickstart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn_showEquiclass,
            this.btn_showException,
            this.btn_showReset,
            this.tsbtn_startTest});
            resources.ApplyResources(this.t_quickstart, "t_quickstart");
            this.t_quickstart.Name = "t_quickstart";
            // 
            // btn_showEquiclass
            // 
            this.btn_showEquiclass.Image = global::CrashTest.Net.Properties.Resources.plugin;
            resources.ApplyResources(this.btn_showEquiclass, "btn_showEquiclass");
            this.btn_showEquiclass.Name = "btn_showEquiclass";
            this.btn_showEquiclass.Click += new System.EventHandler(this.btn_showEquiclass_Click);
            // 
            // btn_showException
            // 
            this.btn_showException.Image = global::CrashTest.Net.Properties.Resources.table_edit;
            resources.ApplyResources(this.btn_showException, "btn_showException");
            this.btn_showException.Name = "btn_showException";
            this.btn_showException.Click += new System.EventHandler(this.btn_showException_Click);
            // 
            // btn_showReset
            // 
            this.btn_showReset.Image = global::CrashTest.Net.Properties.Resources.arrow_undo;
            resources.ApplyResources(this.btn_showReset, "btn_showReset");
            this.btn_showReset.Name = "btn_showReset";
            this.btn_showReset.Click += new System.EventHandler(this.btn_showReset_Click);
            // 
            // tsbtn_startTest
            // 
            this.tsbtn_startTest.Image = global::CrashTest.Net.Properties.Resources.FormRun;
            resources.ApplyResources(this.tsbtn_startTest, "tsbtn_startTest");
            this.tsbtn_startTest.Name = "tsbtn_startTest";
            this.tsbtn_startTest.Click += new System.EventHandler(this.tsbtn_startTest_Click);
            // 
            // m_dockPanel
            // 
            this.m_dockPanel.ActiveAutoHideContent = null;
            resources.ApplyResources(this.m_dockPanel, "m_dockPanel");
            this.m_dockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingWindow;
            this.m_dockPanel.Name = "m_dockPanel";
            this.m_dockPanel.Theme = new DockPanelTheme.PlainTheme();
            // 
            // Main
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_dockPanel);
            this.Controls.Add(this.t_quickstart);
            this.Controls.Add(this.m_menuStrip);
            this.Name = "Main";
            this.Load += new System.EventHandler(this.Main_Load);
            this.Shown += new System.EventHandler(this.Main_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.m_menuStrip.ResumeLayout(false);
            this.m_menuStrip.PerformLayout();
            this.t_quickstart.ResumeLayout(false);
            this.t_quickstart.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private WeifenLuo.WinFormsUI.Docking.DeserializeDockContent m_deserializeDockContent;
        private System.Windows.Forms.MenuStrip m_menuStrip;
        private System.Windows.Forms.ToolStripMenuItem dateiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ansichtToolStripMenuItem;
        private System.Windows.Forms.ToolStrip t_quickstart;
        public WeifenLuo.WinFormsUI.Docking.DockPanel m_dockPanel;
        private System.Windows.Forms.ToolStripMenuItem äquivalenzklassenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem logToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exceptionverwaltungToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem symbolleisteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem überToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton btn_showEquiclass;
        private System.Windows.Forms.ToolStripButton btn_showException;
        private System.Windows.Forms.ToolStripMenuItem testToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem testsStartenToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton btn_showReset;
        private System.Windows.Forms.ToolStripMenuItem testobjekteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem allesZurücksetzenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem projektladenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem projektSpeichernUnterToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem hilfeToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton tsbtn_startTest;
        private System.Windows.Forms.ToolStripMenuItem updatesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem assemblyLadenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem optionenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deutschToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
    }
}
