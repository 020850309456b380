using CrashTest.Net.Utils;

namespace CrashTest.Net.Sandbox
{
    /// <summary>
    /// All logging is forwarded to the host through the static SandboxInterface calls, so messages
    /// appear in the controlling process.
    /// </summary>
    static class Logger
    {
        public static void LogForUser(string message)
        {
            SandboxInterface.LogForUser(message);
        }

        public static void LogForDebug(string message)
        {
            SandboxInterface.LogForDebug(message);
        }

        public static void Warn(string message)
        {
            SandboxInterface.Warn(message);
        }

        public static void Error(string message)
        {
            SandboxInterface.Error(message);
        }
    }
}
