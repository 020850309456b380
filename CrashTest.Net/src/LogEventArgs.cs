/*
 * Holds one log message with its category, the source file and line it was reported from, and the
 * local time it was built; the logger's listener builds one per message and passes it to console,
 * file and the Logged event.
 */
using System;

#region LogEventHandlerClass

namespace CrashTest.Net
{
    /// <summary>
    /// Class that defines and handles logging events.
    /// </summary>
    internal class LogEventArgs : EventArgs
    {
        // MessageLog
        public string Message { get; private set; }
        public string Category { get; private set; }
        public DateTime TimeStamp { get; private set; }
        public string FileName { get; private set; }
        public int LineNumber { get; private set; }

        public LogEventArgs(string message, string category, string fileName, int lineNr)
        {
            this.Message = message;
            this.Category = category;
            this.TimeStamp = DateTime.Now;
            this.FileName = fileName;
            this.LineNumber = lineNr;
        }
    }
}
#endregion
