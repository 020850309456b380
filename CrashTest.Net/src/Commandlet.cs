/*
 * Runs a crash test for a project file and reports each exception found. Reports go through the
 * MSBuild TaskLoggingHelper when one is given, or through the program's own Logger otherwise.
 * Execute loads the project into an Interface, runs the tests, turns each result that threw into
 * one message line, and routes that line by the chosen severity. The collected lines are kept in
 * ResultString. The return value is false on a load failure or when any exception is reported as
 * an error.
 */
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;
using System;
using System.Configuration;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace CrashTest.Net
{
    public class Commandlet
    {
        private string resultString = String.Empty;
        public string ResultString
        {
            get { return resultString; }
        }
        public enum ReportExceptionAs
        {
            Info,
            Warning,
            Error
        }

        public bool Execute(TaskLoggingHelper log, bool logVerbose, ReportExceptionAs reportExceptionAs, String crashTestNetProjectFile)
        {
            // The log file path is stored in the AppDomain data under LogFile only when a build
            // logger is given; without one, that slot is left untouched.
            if(log != null)
            {
                var appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string logFilePath = Path.Combine(appData, @"CrashTest.Net/Logs/log.html");

                AppDomain.CurrentDomain.SetData("LogFile", logFilePath);
            }

            Interface ct = new Interface();
            // A null logger marks a run outside MSBuild, and this flag is set before any loading
            // or testing starts.
            Program.IsRunningWithoutMSBuild = log == null;

            try
            {
                ct.LoadProject(crashTestNetProjectFile);
            }
            catch (FileNotFoundException fnfe)
            {
                // A load failure ends the run with false before any test runs, and ResultString
                // keeps whatever it held before, which is initially empty.
                if (log != null)
                    log.LogErrorFromException(fnfe);
                else
                    Logger.Error(fnfe.ToString());
                return false;
            }
            catch (Exception e)
            {
                if (log != null)
                    log.LogErrorFromException(e);
                else
                    Logger.Error(e.ToString());
                return false;
            }

            if (log != null)
                log.LogMessage(MessageImportance.High, "Starting crashtest on " + ct.NumTestObjects + " assemblies.");
            else
                Logger.LogForUser("Starting crashtest on " + ct.NumTestObjects + " assemblies.");

            ct.RunTest();
            if (log != null)
                log.LogMessage(MessageImportance.High, "Crashtest finished.");
            else
                Logger.LogForUser("Crashtest finished.");

            bool executedSuccessfully = true;
            StringBuilder sb = new StringBuilder();
            foreach (Interface.TestResult tr in ct.Results)
            {
                string message = "";

                // A method exception takes precedence; a result with only a constructor exception
                // is reported as such, and a result with neither is skipped entirely.
                if (tr.HasException)
                {
                    message = tr.Exception.GetType().Name + " thrown by " + tr.MethodName + "(" + tr.ParameterString + ")";
                }
                else
                {
                    if (!tr.HasConstructorException)
                        continue;
                    message = tr.ConstructorException.GetType().Name + " thrown by Constructor " + tr.MethodName + "(" + tr.ParameterString + ")";
                }
                if (logVerbose)
                {
                    // Builds a comma-separated list: for example, parameters {5, null} give "5,
                    // null", and no parameters give "void".
                    string parameterStr = tr.UsedParameters.Length > 0 ? "" : "void";
                    for (int i = 0; i < tr.UsedParameters.Length; i++)
                    {
                        object param = tr.UsedParameters[i];
                        if (i > 0)
                            parameterStr += ", ";
                        parameterStr += param != null ? param.ToString() : "null";
                    }
                    message += " ---> Called with parameters: " + parameterStr;
                }
                sb.AppendLine(message);
                // Every message goes into ResultString whatever the mode, but only Error, or any
                // value outside the enum via default, makes Execute return false.
                switch (reportExceptionAs)
                {
                    case ReportExceptionAs.Info:
                        if (log != null)
                            log.LogMessage(MessageImportance.High, message);
                        else
                            Logger.LogForUser(message);
                        break;
                    case ReportExceptionAs.Warning:
                        if (log != null)
                            log.LogWarning(message);
                        else
                            Logger.Warn(message);
                        break;
                    case ReportExceptionAs.Error:
                    default:
                        executedSuccessfully = false;
                        if (log != null)
                            log.LogError(message);
                        else
                            Logger.Error(message);
                        break;
                }
            }

            resultString = sb.ToString();
            return executedSuccessfully;
        }
    }
}
