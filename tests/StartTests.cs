/*
 * Checks the main window as started: its title and hidden menu items, the docked panels, the log
 * panel and HTML log file, and language switching. It also covers the View and Help menus and the
 * dock layout saved on close. Menu handlers are called by name, and the language test switches
 * back to English in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CrashTest.Net;
using Xunit;

namespace CrashTest.Net.Tests
{
    /// <summary>
    /// The main window: start, log, language, View and Help menus, dock layout.
    /// </summary>
    public class StartTests : App
    {
        [Fact]
        public void MainWindowStartsAsExpressWithItsPanelsDocked()
        {
            Run(() =>
            {
                Assert.Equal("CrashTest.Net Express", Main.Instance.Text);
                // Express hides the project and update menu items.
                Assert.False(Field<ToolStripMenuItem>(Main.Instance, "projektladenToolStripMenuItem").Available);
                Assert.False(Field<ToolStripMenuItem>(Main.Instance, "updatesToolStripMenuItem").Available);
                // Docked panels are compared by type name.
                var docked = Main.Instance.DockPanel.Contents.Select(c => c.GetType().Name).ToList();
                Assert.Contains("PreparationDialog", docked);
                Assert.Contains("LogDialog", docked);
            });
        }

        [Fact]
        public void LoggedMessagesReachTheLogPanelAndTheHtmlFile()
        {
            // The message holds markup, which must appear unescaped in both the panel and the
            // file.
            Run(() => Logger.Error("<b>kaputt</b>"));
            // Processes pending UI messages so that the log panel holds the entry before it is
            // read.
            Run(() => Application.DoEvents());
            Assert.EndsWith("Error | <b>kaputt</b>", Log().Last());
            // The log file path is stored as AppDomain data under LogFile.
            var file = (string)AppDomain.CurrentDomain.GetData("LogFile");
            // Mono refuses a second open while the logger writes; cat reads it as a browser would.
            var cat = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("cat", file.Replace('\\', '/')) { UseShellExecute = false, RedirectStandardOutput = true });
            // Each entry is a table row with the level and the text in their own cells.
            Assert.Contains("<td>Error</td><td><b>kaputt</b></td></tr>", cat.StandardOutput.ReadToEnd());
        }

        [Fact]
        public void LanguageMenuSwitchesTheTextsAndIsRemembered()
        {
            var file = Field<ToolStripMenuItem>(Main.Instance, "dateiToolStripMenuItem");
            try
            {
                // Switching language must change the menu texts at once and store the choice in
                // the settings.
                Run(() => Call(Main.Instance, "deutschToolStripMenuItem_Click", null, null));
                Assert.Equal("Datei", Run(() => file.Text));
                Assert.Equal("de", CrashTest.Net.Properties.Settings.Default.language);
            }
            finally
            {
                // Switches back to English in finally, whatever the asserts above did.
                Run(() => Call(Main.Instance, "englishToolStripMenuItem_Click", null, null));
            }
            Assert.Equal("File", Run(() => file.Text));
            Assert.Equal("en", CrashTest.Net.Properties.Settings.Default.language);
        }

        [Fact]
        public void ViewMenuBringsClosedPanelsBackAndTogglesTheToolbar()
        {
            Run(() =>
            {
                // After closing, the menu handler must give a live panel docked in the main dock
                // panel.
                Field<Form>(Main.Instance, "exceptionDialog").Close();
                Call(Main.Instance, "exceptionverwaltungToolStripMenuItem_Click", null, null);
                var exceptions = Field<ExceptionDialog>(Main.Instance, "exceptionDialog");
                Assert.False(exceptions.IsDisposed);
                Assert.Same(Main.Instance.DockPanel, exceptions.DockPanel);

                // The close button of the log panel's pane.
                var log = Field<WeifenLuo.WinFormsUI.Docking.DockContent>(Main.Instance, "logPanel");
                // CloseContent is called on the pane to act like its close button. The log panel
                // then hides, and the View item must show it again.
                Call(log.Pane, "CloseContent", log);
                Assert.False(log.Visible);
                Call(Main.Instance, "logToolStripMenuItem_Click", null, null);
                Assert.True(log.Visible);

                var toolbar = Field<ToolStrip>(Main.Instance, "t_quickstart");
                // Each click toggles the toolbar's visibility.
                Field<ToolStripMenuItem>(Main.Instance, "symbolleisteToolStripMenuItem").PerformClick();
                Assert.False(toolbar.Visible);
                Field<ToolStripMenuItem>(Main.Instance, "symbolleisteToolStripMenuItem").PerformClick();
                Assert.True(toolbar.Visible);
            });
        }

        [Fact]
        public void HelpMenuOpensTheOnlineHelpAndShowsTheAboutBoxAndTheTerms()
        {
            // Nothing is asserted for the help handler beyond its returning.
            Run(() => Call(Main.Instance, "hilfeToolStripMenuItem_Click", null, null));
            // The about box is read as dialog text, which must name the program.
            Assert.Contains("CrashTest.Net", CloseDialog(() => Call(Main.Instance, "überToolStripMenuItem_Click", null, null)));
            string terms = null;
            CloseDialog(() => Call(Main.Instance, "toolStripMenuItem2_Click", null, null),
                answer: dialog => { terms = dialog.GetType().Name; dialog.Close(); });
            // The terms item opens a form of type AGB.
            Assert.Equal("AGB", terms);
        }

        [Fact]
        public void ClosingTheWindowAbortsTheRunAndTheLayoutComesBackAtTheNextStart()
        {
            string config = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CrashTest.Net/DockPanel.config");
            // Deleting the layout file first shows that the closing handler writes it anew.
            File.Delete(config);
            Run(() => Call(Main.Instance, "Main_FormClosing", null, null));
            // Closing must set the abort flag for the test run.
            Assert.True(CrashTest.Net.Utils.UtilityTestMethods.AbortTesting);
            Assert.Contains("CrashTest.Net.LogDialog", File.ReadAllText(config));
            // LoadLayout hands each saved panel back through this mapping.
            Run(() => Assert.Same(Field<LogDialog>(Main.Instance, "logPanel"),
                Call(Main.Instance, "GetContentFromPersistString", typeof(LogDialog).ToString())));
        }
    }
}
