using System;
using System.Windows.Forms;

namespace CrashTest.Net
{
    /// <summary>
    /// Startpunkt von CrashTest.Net
    /// </summary>
    static class Program
    {
        /// <summary>
        /// false while Commandlet runs as an MSBuild task, true otherwise.
        /// </summary>
        public static bool IsRunningWithoutMSBuild { get; set; }

        /// <summary>
        /// args[0] ist die Datei, die der Nutzer mit einem Doppelklick geoeffnet hat
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            IsRunningWithoutMSBuild = true;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length > 0)
            {
                CrashTest.Net.Main.Instance.PreLoadFile = args[0];
            }
            Application.Run(CrashTest.Net.Main.Instance);
        }
    }
}
