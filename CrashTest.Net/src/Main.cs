using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.ComponentModel;
using System.Configuration;
using Aga.Controls.Tree;
using WeifenLuo.WinFormsUI.Docking;
using TalneLin.UpdateLibrary;
using CrashTest.Net.Properties;

namespace CrashTest.Net
{ 
    /// <summary>
    /// Hauptfenster des CrashTest.Net
    /// haelt die Referenzen zu allen suporunterfenstern
    /// ist zustaendig fuer die sprachversionen & update
    /// </summary>
    partial class Main : Form
    {
        /// <summary>
        /// Created when Main is first accessed, on that thread, which also runs the constructor.
        /// </summary>
        private static readonly Main instance = new Main();

        private EquivalenceDialog equivalenceDialog;
        private ExceptionDialog exceptionDialog;
        private LogDialog logPanel;
        private PreparationDialog preparationDialog;

        /// <summary>
        /// Zugriff auf die einzige instanz von Main
        /// singleton
        /// </summary>
        public static Main Instance
        {
            get
            {
                return instance;
            }
        }
        /// <summary>
        /// Konstruktor (privat wegen singleton)
        /// </summary>
        private Main()
        {
            try
            {
                // pfad der logdatei setzen
                String sAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                String sLogPath = Path.Combine(sAppData, @"CrashTest.Net\Logs\log.html");
                // The log path is set before InitializeComponent and before the first Logger call
                // below.
                AppDomain.CurrentDomain.SetData("LogFile", sLogPath);

                InitializeComponent();
                // Must be assigned before Main_Load calls LoadLayout, which passes it to
                // LoadFromXml.
                m_deserializeDockContent = new DeserializeDockContent(GetContentFromPersistString);

                // Stays null if the constructor fails before this line.
                LoadedAssemblies = new StringCollection();
                Logger.LogForUser("CrashTest.Net gestartet.");
                if(Edition.IsExpressEdition)
                {
                    this.updatesToolStripMenuItem.Visible = false;
                }
            }
            catch (Exception e)
            {
                String sError = CrashTest.Net.Properties.Resources.ResourceManager.GetString("Error");
                MessageBox.Show(sError + ": " + e.Message, sError);
            }
            // This block is outside the try, so the edition still changes the menu and title even
            // after a failure shown above.
            if(Edition.IsExpressEdition)
            {
                projektladenToolStripMenuItem.Visible = false;
                projektSpeichernUnterToolStripMenuItem.Visible = false;
                toolStripSeparator1.Visible = false;
                this.Text += " Express";
            }
            else if(Edition.IsProfessionalEdition)
            {
                this.Text += " Professional";
            }
            else if(Edition.IsEnterpriseEdition)
            {
                this.Text += " Enterprise";
            }
        }
        /// <summary>
        /// datei, die der nutzer mit einem doppelklick
        /// im explorer als crashtest geoeffnet hat
        /// </summary>        
        public string PreLoadFile { get; set; }

        /// <summary>
        /// liste mit allen geladenen assemblies
        /// </summary>
        public StringCollection LoadedAssemblies { get; set; }

        /// <summary>
        /// Handler fuer den Beenden-Button
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Zugriff auf das dock-panel
        /// </summary>
        public DockPanel DockPanel
        {
            get { return m_dockPanel; }
            set
            {
                m_dockPanel = value;
            }
        }

        /// <summary>
        /// handler fuer den menueintrag Aequivalenzklassen
        /// erstellt eine neue instanz falls gescholssen
        /// toggelt die sichtbarkeit
        /// </summary>
        private void äquivalenzklassenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialogs are first created in LoadLayout. Closing a panel disposes it, so a new
            // instance is made here before showing it again.
            if (equivalenceDialog.IsDisposed)
            {
                equivalenceDialog = new EquivalenceDialog();
            }
            equivalenceDialog.Show(m_dockPanel);
        }

        /// <summary>
        /// beim laden des Hauptfensters, werden alle weiteren inhalte geladen
        /// </summary>
        private void Main_Load(object sender, EventArgs e)
        {
            LoadLayout();
            // The preparation panel is not restored from the layout file, so it is always shown
            // here after LoadLayout.
            preparationDialog.Show(m_dockPanel);
            ShowLog();
            try 
            { 
                if (!Properties.Settings.Default.agbsRead)
                {               
                    AGB agb = new AGB();
                    agb.ShowDialog(this);
                    // If the terms are not accepted, the application exits, and the return skips
                    // both saving the flag and SetLanguage, so the dialog appears again on the
                    // next start.
                    if (!agb.HasRead || !agb.HasUnderstoodCrashTestWorkflow)
                    {
                        Application.Exit();
                        return;
                    }
                    Properties.Settings.Default.agbsRead = true;
                    Properties.Settings.Default.Save();
                }
            }
            catch (Exception exception)
            {
                Logger.LogForDebug(exception.Message);
            }
            // language from settings / culture
            SetLanguage(Properties.Settings.Default.language);
        }

        /// <summary>
        /// wird von den Unterfenstern aus aufgerufen um zu aktualisieren
        /// </summary>
        public delegate void EmptyDelegate();
        public delegate void BoolDelegate(bool value);

        /// <summary>
        /// beim schliessen wird der test abgebrochen
        /// falls laufender
        /// </summary>
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any running test is aborted before the layout is saved. Application.Exit also raises
            // FormClosing, so both exit handlers go through here.
            Test.Instance.AbortTest();
            SaveLayout();
        }

        /// <summary>
        /// zeigt den log neu an falls geschlossen 
        /// </summary>
        private void logToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowLog();
        }

        /// <summary>
        /// shows the log panel
        /// </summary>
        public void ShowLog()
        {
            // Does nothing before LoadLayout has created the panel, or while it is already
            // visible, for example when it was restored from the layout.
            if (logPanel == null || logPanel.Visible)
            {
                return;
            }
            // Calls from other threads are marshalled to the thread that owns the panel.
            if (logPanel.InvokeRequired)
            {
                logPanel.Invoke(new EmptyDelegate(ShowLog));
                return;
            }
            logPanel.Show(m_dockPanel);
        }

        /// <summary>
        /// zeigt das fenster mit den testobjekten an
        /// </summary>
        private void testobjekteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unlike the other panel handlers, this one also covers a null field.
            if (preparationDialog == null)
            {
                preparationDialog = new PreparationDialog();
            }
            else if (preparationDialog.IsDisposed)
            {
                preparationDialog = new PreparationDialog();
            }
            preparationDialog.Show(m_dockPanel);
        }

       /// <summary>
       /// zeigt das fenster fuer die Exceptionverwaltung
       /// </summary>
        private void exceptionverwaltungToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (exceptionDialog.IsDisposed)
            {
                exceptionDialog = new ExceptionDialog();
            }
            exceptionDialog.Show(m_dockPanel);
        }

        /// <summary>
        /// zeigt die symbolleiste an bzw blendet sie aus
        /// </summary>
        private void symbolleisteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already toggled Checked when Click fires, so the toolbar follows
            // the new state.
            t_quickstart.Visible = this.symbolleisteToolStripMenuItem.Checked;
        }

        /// <summary>
        /// menue -> Hilfe -> ueber
        /// oeffnet ein " Ueberfenster
        /// </summary>
        private void überToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox ab = new AboutBox();
            ab.ShowDialog();
        }
        /// <summary>
        /// button fuer equivalentclass
        /// </summary>
        private void btn_showEquiclass_Click(object sender, EventArgs e)
        {
            // The target handler does not use sender or e, so null is passed.
            äquivalenzklassenToolStripMenuItem_Click(null, null);
        }
       /// <summary>
       /// zeigt das fenster mit den exceptions an
       /// </summary>
        private void btn_showException_Click(object sender, EventArgs e)
        {
            exceptionverwaltungToolStripMenuItem_Click(null, null);
        }
        /// <summary>
        /// stellt das layout wieder her oder erstellt es 
        /// neu falls nicht verfuegbar
        /// </summary>
        private void LoadLayout()
        {
            Logger.LogForDebug("Laden des Layouts");

            // The panels must exist before LoadFromXml, because GetContentFromPersistString hands
            // back these instances rather than creating new ones.
            equivalenceDialog = new EquivalenceDialog();
            logPanel = new LogDialog();
            preparationDialog = new PreparationDialog();
            exceptionDialog = new ExceptionDialog();

            String sAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // This path must stay the same as in SaveLayout, or a saved layout is never found
            // again.
            String sDockConfigPath = Path.Combine(sAppData, @"CrashTest.Net/DockPanel.config");
            Logger.LogForDebug("config-Datei: " + sDockConfigPath);
            if (File.Exists(sDockConfigPath))
            {
                Logger.LogForDebug("config-Datei gefunden: " + sDockConfigPath);
                m_dockPanel.LoadFromXml(sDockConfigPath, m_deserializeDockContent);
            }
        }

        /// <summary>
        /// speichert die Panelpositionen
        /// </summary>
        private void SaveLayout()
        {
            String sAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            String sDockConfigPath = Path.Combine(sAppData, @"CrashTest.Net/DockPanel.config");

            try
            {
                // Only UnauthorizedAccessException is caught here.
                m_dockPanel.SaveAsXml(sDockConfigPath);
            }
            catch (UnauthorizedAccessException uae)
            {
                Logger.Error(uae.Message);
            }

        }

        /// <summary>
        /// laedt die Panels und positioniert sie falls sie zum ersten
        /// Mal gestartet werden oder nicht gespeichert werden konnten
        /// </summary>
        private IDockContent GetContentFromPersistString(string persistString)
        {
            Logger.LogForDebug("Laden gespeicherter Docking-Informationen: " + persistString);
            // Saved layouts match panels by full type name, so renaming or moving a dialog class
            // makes its stored position stop matching.
            if (persistString == typeof(EquivalenceDialog).ToString())
            {
                return equivalenceDialog;
            }
            if (persistString == typeof(ExceptionDialog).ToString())
            {
                return exceptionDialog;
            }
            if (persistString == typeof(LogDialog).ToString())
            {
                return logPanel;
            }
            // Any other persist string gets null, including PreparationDialog's, which Main_Load
            // shows on its own after the layout is loaded.
            return null;
        }

        /// <summary>
        /// setzt alle Parameter wieder auf Standard zurueck
        /// -> ist wie einen neuen test vorbereiten 
        /// </summary>
        private void btn_showReset_Click(object sender, EventArgs e)
        {
            String question = Resources.ResourceManager.GetString("Reset");
            String cap = Resources.ResourceManager.GetString("Attention");
            DialogResult erg = MessageBox.Show(question, cap,
                MessageBoxButtons.YesNoCancel);
            // Only Yes clears the test, and No and Cancel both leave everything unchanged.
            if (erg == DialogResult.Yes)
            {
                if (!preparationDialog.IsDisposed)
                {
                    preparationDialog.Clear();
                }
            }
        }
        private void allesZurücksetzenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.btn_showReset_Click(null, null);
        }
        /// <summary>
        /// funkion des load-buttons im projektordner
        /// </summary>
        private void projektladenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // choose file
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "CrashTest.Net (*.ctn)|*.ctn";
            dialog.CheckPathExists = true;
            dialog.CheckFileExists = true;
            dialog.AutoUpgradeEnabled = true;
            dialog.Multiselect = false;
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                Test.Instance.Load(dialog.FileName);

                // The project is loaded even when the panel is closed, and only the refresh is
                // skipped.
                if (!preparationDialog.IsDisposed)
                {
                    preparationDialog.UpdateAll();
                }
            }
        }
        /// <summary>
        /// speichert das projekt unter einem gewaehlten dateinamen
        /// </summary>
        private void projektSpeichernUnterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // choose file
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "CrashTest.Net (*.ctn)|*.ctn";
            dialog.CheckPathExists = true;
            dialog.AddExtension = true;
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                Test.Instance.Save(dialog.FileName);
            }
        }
        /// <summary>
        /// Beendet die Anwendung
        /// </summary>
        private void rbtn_Exit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// laed ggf. sich zusaetzlich noch ein crashtest wie er vom doppelklick erstellt wird
        /// </summary>
        private void Main_Shown(object sender, EventArgs e)
        {
            // Runs on Shown, because the panels only exist after Main_Load. A path that does not
            // exist is ignored without a message.
            if (PreLoadFile != null)
            {
                if (File.Exists(PreLoadFile) && !preparationDialog.IsDisposed)
                {
                    Test.Instance.Load(PreLoadFile);
                    preparationDialog.UpdateAll();
                }
            }
        }
        /// <summary>
        /// oeffnet die online-hilfe im browser
        /// </summary>
        private void hilfeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            String url = "http://www.product-help.example/de/hilfe";
            // Mono 6.6 and later no longer hand a URL to the desktop's opener themselves.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                System.Diagnostics.Process.Start("xdg-open", url);
            else
                System.Diagnostics.Process.Start(url);
        }
        /// <summary>
        /// handler des start-buttons
        /// </summary>
        private void testsStartenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!preparationDialog.IsDisposed)
            {
                preparationDialog.StartTest();
            }
        }
        private void tsbtn_startTest_Click(object sender, EventArgs e)
        {
            this.testsStartenToolStripMenuItem_Click(null, null);
        }

        /// <summary>
        /// wird vom update-button geöffnet
        /// sucht nach neuen updates
        /// </summary>
        private void updatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The update path depends on the edition: Enterprise gives
            // "crashtestupdate/enterprise/noGuid", Professional
            // "crashtestupdate/professional/noGuid", and any other edition
            // "crashtestupdate/noGuid".
            String strUrl = "crashtestupdate/";
            String strUpdate = "CrashTest.Net\\Update\\Update.exe";
            if (Edition.IsEnterpriseEdition)
            {
                strUrl += "enterprise/";
            }
            else if (Edition.IsProfessionalEdition)
            {
                strUrl += "professional/";
            }
            strUrl += "noGuid";
            HandleUpdate.Update(strUrl, strUpdate);
        }
        /// <summary>
        /// der button zum laden eines assemblies
        /// </summary>
        private void assemblyLadenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!preparationDialog.IsDisposed)
            {
                preparationDialog.LoadAssembly(null, null);
            }
        }
        /// <summary>
        /// setzt die culture auf Deutsch
        /// </summary>
        private void deutschToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetLanguage("de");
        }
        /// <summary>
        /// setzt die culture auf Englisch
        /// </summary>
        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetLanguage("en");
        }
        /// <summary>
        /// setzt die Sprache in den Resourcen 
        /// setzt die culture im thread
        /// </summary>
        private void SetLanguage(String language)
        {
            // "de" gives German texts with de-DE number and date formats. Any other value,
            // including null or empty, falls to English with en-US, and "en" is written back to
            // the settings.
            switch (language)
            {
                case "de":
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    Properties.Settings.Default.language = "de";
                    Properties.Settings.Default.Save();
                    break;
                case "en":
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                    Properties.Settings.Default.language = "en";
                    Properties.Settings.Default.Save();
                    break;
                default:
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                    Properties.Settings.Default.language = "en";
                    Properties.Settings.Default.Save();
                    break;
            }
            // Instance is this same form, because the constructor is private and only the static
            // field creates one.
            this.SetAllControlToNewCulture(Instance.Controls);
        }

        /// <summary>
        /// ruft rekursiv alle Unterfenster auf
        /// und aktualisiert die Controlformulare
        /// nacheinander mit den Sprachabhaengigen werten
        /// </summary>
        private void SetAllControlToNewCulture(Control.ControlCollection collection)
        {
            // An empty or null collection ends the recursion.
            if (collection == null || collection.Count == 0)
            {
                return;
            }
            // Climbs from the first control to the enclosing Form, and the resources of that type
            // are used for the whole collection. DockContent is a Form, so controls inside a
            // docked panel get the panel's resources, while Main's own controls get Main's.
            Control firstCollectionItem = collection[0];
            // get form of item
            while (firstCollectionItem.Parent != null)
            {
                if (typeof(System.Windows.Forms.Form).IsAssignableFrom(firstCollectionItem.GetType()))
                {
                    break;
                }
                firstCollectionItem = firstCollectionItem.Parent;
            }
            // get resourcer from form
            ComponentResourceManager resources = new ComponentResourceManager(firstCollectionItem.GetType());
            // Tab text and caption are read from the resource set with parent fallback, so a
            // culture without its own resources uses the neutral ones.
            if (firstCollectionItem is WeifenLuo.WinFormsUI.Docking.DockContent)
            {
                System.Resources.ResourceSet rs = resources.GetResourceSet(Thread.CurrentThread.CurrentUICulture, true, true);
                WeifenLuo.WinFormsUI.Docking.DockContent content = firstCollectionItem as WeifenLuo.WinFormsUI.Docking.DockContent;
                content.TabText = rs.GetString("$this.TabText");
                content.Text = rs.GetString("$this.Text");
            }

            // iterate children
            foreach (Control control in collection)
            {
                // capture nested children
                if (control.HasChildren)
                {
                    SetAllControlToNewCulture(control.Controls);
                }
                // ToolStrip, ListView and TreeViewAdv only get their items or columns updated, not
                // their own properties.
                if (control is ToolStrip)
                {
                    SetAllStripItems(control, resources);
                }
                else if (control is ListView)
                {
                    foreach (ColumnHeader column in (control as ListView).Columns)
                    {
                        resources.ApplyResources(column, column.Name);
                    }
                }
                else if (control is TreeViewAdv)
                {
                    foreach (TreeColumn column in (control as TreeViewAdv).Columns)
                    {
                        resources.ApplyResources(column, column.Name);
                    }
                }
                else
                {
                    resources.ApplyResources(control, control.Name);
                }
            }
        }

        /// <summary>
        /// setzt die Inhalte von ToolStrips, MenuStrips und 
        /// subitems der Sprache neu
        /// </summary>
        private void SetAllStripItems(Object stripItem, ComponentResourceManager resources)
        {
            // MenuStrip derives from ToolStrip, so it has to be tested first. Items that are
            // neither strips nor menu items, such as buttons, have no children and stop the
            // recursion.
            if (stripItem is MenuStrip)
            {
                foreach (ToolStripItem item in (stripItem as MenuStrip).Items)
                {
                    this.SetAllStripItems(item, resources);
                    resources.ApplyResources(item, item.Name);
                }
            }
            else if (stripItem is ToolStrip)
            {
                foreach (ToolStripItem item in (stripItem as ToolStrip).Items)
                {
                    this.SetAllStripItems(item, resources);
                    resources.ApplyResources(item, item.Name);
                }
            }
            else if (stripItem is ToolStripMenuItem)
            {
                foreach (ToolStripItem item in (stripItem as ToolStripMenuItem).DropDownItems)
                {
                    this.SetAllStripItems(item, resources);
                    resources.ApplyResources(item, item.Name);
                }
            }
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // Shows the terms again without changing the stored acceptance flag.
            AGB agb = new AGB();
            agb.ShowDialog();
        }
    }
}
