using System;
using System.IO;
using System.Reflection;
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
            // The build tool applies none of the program's binding redirects; its resources ask
            // for System.Resources.Extensions 4.0.0.0, which is the one beside the program.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => new AssemblyName(args.Name).Name == "System.Resources.Extensions"
                ? Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(typeof(CrashTestTask).Assembly.Location), "System.Resources.Extensions.dll")) : null;
            var reportAs = (Commandlet.ReportExceptionAs)System.Enum.Parse(typeof(Commandlet.ReportExceptionAs), ReportExceptionAs, true);
            return new Commandlet().Execute(Log, Verbose, reportAs, ProjectFile);
        }
    }
}
