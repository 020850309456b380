/*
 * Sets up, in the static constructor, a single trace listener that turns each Debug/Trace message
 * into three outputs: a console line with source file and line, an HTML table row appended to a
 * log file, and a Logged event. The static constructor first gets a path from GetLogFileName,
 * which moves any existing file aside. It then opens the stream, installs the listener and writes
 * the HTML header. Rows follow as messages arrive, and ShutDown appends the closing footer.
 * LogForUser, Warn and Error send a message with a category through Trace.WriteLine, which ends in
 * the listener's WriteLine(string, string).
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Configuration;
using System.Windows.Forms;

#region Logger class

namespace CrashTest.Net
{
    /// <summary>
	/// Class that provides a logging utility.
	/// </summary>
    internal static class Logger
    {
        #region Fields

        // AutoTestTraceListener
        private class AutoTestTraceListener : TextWriterTraceListener
        {
            /// <summary>
            /// Receives each built LogEventArgs after console and file output; the static
            /// constructor wires it to OnLogged, and its bool result is not read.
            /// </summary>
            public Func<LogEventArgs, bool> LogFunc { get; private set; }
            /// <summary>
            /// When true, each message is also printed as "file (line): category: message", for
            /// example "Main.cs (42): category: text"; the static constructor always passes true.
            /// </summary>
            public bool ConsoleOutput { get; private set; }

            public AutoTestTraceListener(TextWriter writer, Func<LogEventArgs, bool> logfunc, bool consoleOutput)
                : base(writer)
            {
                this.LogFunc = logfunc;
                this.ConsoleOutput = consoleOutput;
            }

            /// <summary>
            /// Every Write and WriteLine overload funnels into WriteLine(string, string), so a
            /// Write never leaves a partial line and each call becomes its own console line, row
            /// and event. Object overloads call ToString, so the object must not be null; overloads
            /// without a category use LogCategory.Default.
            /// </summary>
            public override void Write(object o)
            {
                this.WriteLine(o.ToString(), LogCategory.Default);
            }

            public override void Write(object o, string category)
            {
                this.WriteLine(o.ToString(), category);
            }

            public override void Write(string message)
            {
                this.WriteLine(message, LogCategory.Default);
            }
            public override void Write(string message, string category)
            {
                this.WriteLine(message, category);
            }

            public override void WriteLine(string message)
            {
                this.WriteLine(message, LogCategory.Default);
            }

            public override void WriteLine(object o)
            {
                this.WriteLine(o.ToString(), LogCategory.Default);
            }

            public override void WriteLine(object o, string category)
            {
                this.WriteLine(o.ToString(), category);
            }

            /// <summary>
            /// Static, so all listener instances share it. It alternates 1, 2, 1, ... and is
            /// appended to the row class, so consecutive rows get the n1/n2, e1/e2 or w1/w2
            /// backgrounds from the header's style sheet.
            /// </summary>
            private static int rowNum = 1;

            public override void WriteLine(string message, string category)
            {
                StackTrace st = new StackTrace(true);
                // The logging call site is taken to be a fixed four frames up, so any change in
                // the number of calls between the caller and this method shifts which file and
                // line are reported.
                StackFrame frame = st.GetFrame(4);
                string fileName = frame.GetFileName();
                int lineNr = frame.GetFileLineNumber();
                LogEventArgs msg = new LogEventArgs(message, category, fileName, lineNr);

                if (this.ConsoleOutput)
                {
                    string msgText = Path.GetFileName(msg.FileName) + " (" + msg.LineNumber
                        + "): " + msg.Category + ": " + msg.Message;
                    System.Console.WriteLine(msgText);
                }

                if (Writer != null)
                {
                    // Row class prefix: e for the error category, w for warning and n for every
                    // other category, compared by string value.
                    string rwClr = "n";
                    if (category == LogCategory.Error) { rwClr = "e"; }
                    else if (category == LogCategory.Warning) { rwClr = "w"; }
                    // The message goes into its cell without escaping, so markup inside it is
                    // rendered by the page. Example: a warning written while rowNum is 2 gives
                    // class w2 with time, category and message cells.
                    string strMsg = "<tr class="
                        + rwClr + rowNum +
                        "><td>" + msg.TimeStamp.ToLongTimeString() +
                        "</td>" + "<td>" + msg.Category + "</td>" + "<td>"
                        + msg.Message + "</td></tr>";
                    // (1 % 2) + 1 = 2 and (2 % 2) + 1 = 1, so the counter flips after each written
                    // row; it only advances when a file writer exists.
                    rowNum = (rowNum % 2) + 1;
                    // The header setup turned AutoFlush on for this writer, so each row reaches
                    // the file at once.
                    base.WriteLine(strMsg);
                }

                // Runs last, so Logged handlers see a message that has already gone to the console
                // and file.
                if (this.LogFunc != null)
                {
                    this.LogFunc(msg);
                }
            }
        }

        /// <summary>
        /// Raised through OnLogged for each message that reaches the listener, with the same
        /// LogEventArgs used for the console and file output.
        /// </summary>
        public static event LogEventHandler Logged;

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once, on first use of any Logger member, and finishes before any of its methods can
        /// log. It leaves the listener below as the only one; on .NET Framework, Debug.Listeners
        /// and Trace.Listeners are the same collection, which is how the Trace.WriteLine calls
        /// reach it.
        /// </summary>
        static Logger()
        {
            // First, we need to check for all the existing logs. Sometimes previous
            // trace listeners can be added to the system from the previously loaded assemblies
            System.Diagnostics.Debug.Listeners.Clear();

            // Makes the trace system flush each listener after every write.
            System.Diagnostics.Debug.AutoFlush = true;

            // GetLogFileName falls back to a fixed default name, so this is never null and the
            // branch below opens a stream unless the temp-file fallback throws as well.
            string logFileName = Logger.GetLogFileName();
            StreamWriter logStreamWriter = null;

            if (logFileName != null)
            {
                FileStream logFileStream;
                try
                {
                    // OpenOrCreate does not truncate the file, so existing content is kept.
                    logFileStream = new FileStream(logFileName, FileMode.OpenOrCreate, FileAccess.Write);
                }
                catch (Exception)
                {
                    // Set the file stream to a temp file and wite to it
                    logFileStream = new FileStream(Path.GetTempFileName(), FileMode.OpenOrCreate, FileAccess.Write);
                }
                logStreamWriter = new StreamWriter(logFileStream);
                // Moving to the end makes the header and rows follow whatever the file already
                // holds instead of overwriting it.
                logStreamWriter.BaseStream.Seek(0, SeekOrigin.End);
            }

            // OnLogged is the callback, so each message also raises Logged, and console output is
            // on.
            AutoTestTraceListener auditTextWriterTraceListener =
                new AutoTestTraceListener(logStreamWriter, OnLogged, true);

            Debug.Listeners.Add(auditTextWriterTraceListener);

            // The header is written after the listener is installed but still inside the static
            // constructor, so no message can come before it.
            if (logStreamWriter != null)
            {
                AddLogFileHeader(logStreamWriter);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Writes the footer to the writer passed in; it does not flush, close or remove the
        /// listener.
        /// </summary>
        public static void ShutDown(StreamWriter w)
        {
            AddLogFileFooter(w);
        }

        #endregion

        #region Private methods

        private static void AddLogFileFooter(StreamWriter writer)
        {
            // Closes the message table the header left open, then the document; the "log closed."
            // text comes after the closing html tag.
            writer.WriteLine("</table></body></html>");
            writer.WriteLine("log closed.");
        }

        private static void AddLogFileHeader(StreamWriter writer)
        {
            // AutoFlush sends every header line and later row straight to the file, and the meta
            // tag on the next line reloads the page every second to show new rows.
            writer.AutoFlush = true;
            writer.WriteLine("<html><head><title>Logfile</title><meta http-equiv='refresh' content='1'></head><body>");
            writer.WriteLine("<style type='text/css'>");
            writer.WriteLine("<!--");
            writer.WriteLine("body {");
            writer.WriteLine("    font-family: Verdana, Arial, Helvetica, sans-serif;");
            writer.WriteLine("}");
            writer.WriteLine(
                   "h1 {");
            writer.WriteLine(
                "    font-family: Verdana, Arial, Helvetica, sans-serif;");
            writer.WriteLine(
                "    font-size: 16px;");
            writer.WriteLine(
                "    color: #990000;");
            writer.WriteLine(
                "}");
            writer.WriteLine(
                "td {");
            writer.WriteLine(
                "    font-family: Verdana, Arial, Helvetica, sans-serif;");
            writer.WriteLine(
                "    font-size: 12px;");
            writer.WriteLine(
                "    vertical-align: top;");
            writer.WriteLine(
                "    border-top-width: 1px;");
            writer.WriteLine(
                "    border-right-width: 1px;");
            writer.WriteLine(
                "     border-bottom-width: 1px;");
            writer.WriteLine(
                "    border-left-width: 1px;");
            writer.WriteLine(
                "    border-top-style: dashed;");
            writer.WriteLine(
                "    border-right-style: none;");
            writer.WriteLine(
                "    border-bottom-style: none;");
            writer.WriteLine(
                "    border-left-style: dashed;");
            writer.WriteLine(
                "    border-top-color: #999999;");
            writer.WriteLine(
                "    border-right-color: #999999;");
            writer.WriteLine(
                "    border-bottom-color: #999999;");
            writer.WriteLine(
                "    border-left-color: #999999;");
            writer.WriteLine(
                "}");
            writer.WriteLine(
                "table {");
            writer.WriteLine(
                "    border-top-width: 1px;");
            writer.WriteLine(
                "    border-right-width: 1px;");
            writer.WriteLine(
                "    border-bottom-width: 1px;");
            writer.WriteLine(
                "    border-left-width: 1px;");
            writer.WriteLine(
                "    border-top-style: none;");
            writer.WriteLine(
                "    border-right-style: dashed;");
            writer.WriteLine(
                "    border-bottom-style: dashed;");
            writer.WriteLine(
                "    border-left-style: none;");
            writer.WriteLine(
                "   border-top-color: #999999;");
            writer.WriteLine(
                "    border-right-color: #999999;");
            writer.WriteLine(
                "    border-bottom-color: #999999;");
            writer.WriteLine(
                "    border-left-color: #999999;");
            writer.WriteLine(
                "}");
            writer.WriteLine(
                "h3 {");
            writer.WriteLine(
                "    font-family: Verdana, Arial, Helvetica, sans-serif;");
            writer.WriteLine(
                "    font-size: 14px;");
            writer.WriteLine(
                "    font-weight: bold;");
            writer.WriteLine(
                "    color: #666666;");
            writer.WriteLine(
                "    vertical-align: middle;");
            writer.WriteLine(
                "    text-align: left;");
            writer.WriteLine(
                "}");
            // These six classes match the names the listener builds from its n/e/w prefix and the
            // alternating 1/2 counter.
            writer.WriteLine(
                "tr.n1 {");
            writer.WriteLine(
                "    background-color: #F0FAFF;");
            writer.WriteLine(
                "}");
            writer.WriteLine(
                "tr.n2 {");
            writer.WriteLine(
                "    background-color: #D9F2FF;");
            writer.WriteLine(
                "}");
            writer.WriteLine(
                "tr.e1 {");
            writer.WriteLine(
                "    background-color: #FFE6E7;");
            writer.WriteLine(
                "}");
            writer.WriteLine(
                "tr.e2 {");
            writer.WriteLine(
                "    background-color: #FFDDDF;");
            writer.WriteLine(
                "}");
            writer.WriteLine(
                "tr.w1 {");
            writer.WriteLine(
                "    background-color: #FFEDD5;");
            writer.WriteLine(
                "}");
            writer.WriteLine(
                "tr.w2 {");
            writer.WriteLine(
                "    background-color: #FFE7C6;");
            writer.WriteLine(
                "}");
            writer.WriteLine(
                "-->");
            writer.WriteLine(
                "</style>");
            writer.WriteLine(
                "<center>");
            writer.WriteLine(
                "<table width='90%' border=0 cellpadding='3' cellspacing='0'>");
            // A small info table with the domain's friendly name, today's date and its base
            // directory, closed before the message table starts.
            writer.WriteLine(
                "<tr><td>Application:<td><h1>"
                    + AppDomain.CurrentDomain.FriendlyName + "</h1></td></tr>");
            writer.WriteLine(
                "<tr><td>Date:</td><td>"
                    + DateTime.Now.Date.ToLongDateString() + "</td></tr>");
            writer.WriteLine(
                "<tr><td>Path:</td><td>"
                    + AppDomain.CurrentDomain.BaseDirectory + "</td></tr>");
            writer.WriteLine(
                "</table>");
            writer.WriteLine(
                "<br>");
            // Message table with its column headings; the heading row and the table stay open so
            // the listener's rows follow, until the footer closes them.
            writer.WriteLine(
                "<table width='90%' border=0 cellpadding='3' cellspacing='0'>");
            writer.WriteLine(
                "<tr><td><h3>Time</h3></td>");
            writer.WriteLine(
                "<td><h3>Category</h3></td>");
            writer.WriteLine(
                "<td><h3>Message</h3></td>");
        }

        /// <summary>
        /// Returns the path to log to, after creating its directory and moving any existing file at
        /// that path to a backup name stamped with that file's last write time.
        /// </summary>
        private static string GetLogFileName()
        {
            // Create the default log file name if non is available
            // from the configuration file. Main and Commandlet keep the path they choose in the
            // domain's data, since Mono's AppSettings are read-only; that choice wins. The
            // default name is relative to the current directory.
            string logFileName = (string)AppDomain.CurrentDomain.GetData("LogFile")
                ?? ConfigurationManager.AppSettings.Get("LogFile") ?? "log.html";

            // Just in case, do a if on the log filename, but at this point, the filename should
            // never be null.
            if (logFileName != null)
            {

                // Note: this should supposedly work for both absolute and relative paths
                string logFileDir = Path.GetDirectoryName(logFileName);
                // create this path if it does not exist
                if (logFileDir.Length > 0)
                {
                    // For a bare name such as log.html the directory part is empty and nothing is
                    // created; CreateDirectory does nothing if the folder already exists.
                    Directory.CreateDirectory(logFileDir);
                }

                // If the log file exists, we do not want to lose that information, rename the file.
                if (File.Exists(logFileName))
                {
                    // Backup is base_stamp.ext in the same folder, e.g. logs/log.html becomes
                    // logs/log_yyyy-MM-ddTHH_mm_ss.html.
                    string logFileExt = Path.GetExtension(logFileName);
                    string logFileBase = Path.GetFileNameWithoutExtension(logFileName);

                    DateTime lastWriteTime = File.GetLastWriteTime(logFileName);
                    // "s" is the sortable yyyy-MM-ddTHH:mm:ss pattern, so backups sort by time
                    // when listed by name.
                    string s = lastWriteTime.ToString("s");
                    s = s.Replace(':', '_');    // ':' is not a valid file character
                    string logFileBackupName = Path.Combine(logFileDir, logFileBase + "_" + s + logFileExt);
                    try
                    {
                        // On success the original name is free, and the constructor creates the
                        // new log there.
                        File.Move(logFileName, logFileBackupName);
                        
                    }
                    catch (Exception) // Naming collision, just use a normal index instead.
                    {
                        // The existing file then stays where it is, and this run logs to a new
                        // name stamped with the current tick count.
                        logFileName = Path.Combine(logFileDir, logFileBase + "_" + DateTime.Now.Ticks.ToString() + logFileExt);
                    }
                }
            }
            return logFileName;
        }

        /// <summary>
        /// Adapts the Logged event to the listener's Func callback by raising it only when a
        /// handler is attached; the listener ignores the returned true.
        /// </summary>
        private static bool OnLogged(LogEventArgs args)
        {
            if (Logger.Logged != null)
            {
                Logger.Logged(args);
            }

            return true;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Each entry point first calls Main.Instance.ShowLog when an instance exists, then sends
        /// the message with a category through Trace.WriteLine to the listener.
        /// </summary>
        public static void LogForUser(string message)
        {
            //To write logs for user
            if (Main.Instance != null)
                Main.Instance.ShowLog();

            // The Default category gives the n row colours.
            System.Diagnostics.Trace.WriteLine(message, LogCategory.Default);
        }

        public static void LogForDebug(string message)
        {
        }

        public static void Warn(string message)
        {
            if (Main.Instance != null)
                Main.Instance.ShowLog();
            // The Warning category selects the w row colours.
            System.Diagnostics.Trace.WriteLine(message, LogCategory.Warning);
        }

        public static void Error(string message)
        {
            if (Main.Instance != null)
                Main.Instance.ShowLog();
            // The Error category selects the e row colours.
            System.Diagnostics.Trace.WriteLine(message, LogCategory.Error);
        }

        #endregion

    }
}
#endregion
