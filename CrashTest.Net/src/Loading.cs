using System;
using System.Windows.Forms;

namespace CrashTest.Net
{
    /// <summary>
    /// Fortschrittsdialog beim Laden von Assemblies: zeigt Assembly, Typ und Prozent und lässt
    /// den Nutzer das Laden abbrechen.
    /// </summary>
    internal partial class Loading : Form
    {
        /// <summary>
        /// volatile, weil der BackgroundWorker-Thread den Wert liest
        /// </summary>
        private volatile bool cancellation;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Loading()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Name der Assembly, die gerade geladen wird
        /// </summary>
        public string Assembly
        {
            get { return lbl_assembly.Text; }
            set { lbl_assembly.Text = value; }
        }

        /// <summary>
        /// Name des Typs, der gerade geladen wird
        /// </summary>
        public string Type
        {
            get { return lbl_type.Text; }
            set { lbl_type.Text = value; }
        }

        /// <summary>
        /// Fortschritt in Prozent (0 bis 100)
        /// </summary>
        public int Percent
        {
            get { return pb_progress.Value; }
            set { pb_progress.Value = Math.Max(0, Math.Min(100, value)); }
        }

        /// <summary>
        /// true, sobald der Nutzer "Abbrechen" gedrückt hat; wird vom Lade-Thread abgefragt
        /// </summary>
        public bool Cancellation
        {
            get { return cancellation; }
            set { cancellation = value; }
        }

        /// <summary>
        /// Der Dialog bleibt offen, bis der Lade-Thread den Abbruch bemerkt und ihn schließt.
        /// </summary>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            Cancellation = true;
            btn_cancel.Enabled = false;
        }
    }
}
