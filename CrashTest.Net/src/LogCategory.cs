/*
 * Static string labels for log severity; Default copies Message's value when the type initializes
 * and ignores later changes.
 */
namespace CrashTest.Net
{
    class LogCategory
	{
        private LogCategory() { }

        public static string Error = "Error";
        public static string Warning = "Warning";
        public static string Message = "Message";

        public static string Default = Message;
    }
}
