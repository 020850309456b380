using System.Windows.Forms;

namespace CrashTest.Net
{
    /// <summary>
    /// Dialog mit den Nutzungsbedingungen; beim ersten Start muss der Nutzer beide Häkchen setzen,
    /// sonst beendet sich das Programm.
    /// </summary>
    internal partial class AGB : Form
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public AGB()
        {
            InitializeComponent();
        }

        /// <summary>
        /// true, wenn der Nutzer bestätigt hat, die Nutzungsbedingungen gelesen zu haben und sie
        /// zu akzeptieren
        /// </summary>
        public bool HasRead
        {
            get { return chk_read.Checked; }
        }

        /// <summary>
        /// true, wenn der Nutzer bestätigt hat, dass die ausgewählten Methoden wirklich
        /// ausgeführt werden
        /// </summary>
        public bool HasUnderstoodCrashTestWorkflow
        {
            get { return chk_understood.Checked; }
        }
    }
}
