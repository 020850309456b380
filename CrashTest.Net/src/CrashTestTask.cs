using CrashTest.Net;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

namespace CrashTestTask
{
    /// <summary>
    /// MSBuild-Task, der einen Crashtest aus einer Projektdatei (.ctn) als Build-Schritt ausfuehrt.
    /// </summary>
    public class CrashTestTask : Task
    {
        [Required]
        public string ProjectFile { get; set; }

        public bool Verbose { get; set; }

        /// <summary>
        /// Info, Warning or Error (the default).
        /// </summary>
        public string ReportExceptionAs { get; set; } = "Error";

        public override bool Execute()
        {
            var reportAs = (Commandlet.ReportExceptionAs)System.Enum.Parse(typeof(Commandlet.ReportExceptionAs), ReportExceptionAs, true);
            return new Commandlet().Execute(Log, Verbose, reportAs, ProjectFile);
        }
    }
}
