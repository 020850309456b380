using System;
using System.Threading;
using System.Windows.Forms;

namespace CrashTest.Net
{
    /// <summary>
    /// Andockbares Fenster, das alle Einträge des Loggers (Zeit, Kategorie, Nachricht) auflistet.
    /// </summary>
    internal partial class LogDialog : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        /// <summary>
        /// Der Thread, der das Fenster erzeugt hat und seine Steuerelemente besitzt.
        /// </summary>
        private readonly Thread uiThread = Thread.CurrentThread;

        /// <summary>
        /// Konstruktor; meldet sich am Logger an
        /// </summary>
        public LogDialog()
        {
            InitializeComponent();
            Logger.Logged += Logger_Logged;
        }

        /// <summary>
        /// Nimmt einen Eintrag von einem beliebigen Thread entgegen. Fremde Threads werden per
        /// BeginInvoke auf den UI-Thread umgeleitet; ohne Fensterhandle oder nach dem Dispose
        /// wird der Eintrag verworfen.
        /// </summary>
        private void Logger_Logged(LogEventArgs args)
        {
            if (IsDisposed)
                return;
            if (Thread.CurrentThread == uiThread)
            {
                AddEntry(args);
                return;
            }
            if (!IsHandleCreated)
                return;
            try
            {
                BeginInvoke(new LogEventHandler(AddEntry), args);
            }
            catch (InvalidOperationException)
            {
                // Handle destroyed or form disposed in the meantime.
            }
        }

        /// <summary>
        /// Die Nachrichtenspalte füllt die restliche Breite
        /// </summary>
        private void lv_log_Resize(object sender, EventArgs e)
        {
            ch_message.Width = Math.Max(100, lv_log.ClientSize.Width - ch_time.Width - ch_category.Width);
        }

        /// <summary>
        /// Fügt eine Zeile an und scrollt zu ihr
        /// </summary>
        private void AddEntry(LogEventArgs args)
        {
            if (IsDisposed)
                return;
            ListViewItem item = new ListViewItem(args.TimeStamp.ToString("HH:mm:ss"));
            item.SubItems.Add(args.Category);
            item.SubItems.Add(args.Message);
            lv_log.Items.Add(item).EnsureVisible();
        }
    }
}
