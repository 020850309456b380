using CrashTest.Net.Utils;

namespace CrashTest.Net.Sandbox
{
    /// <summary>
    /// All logging is forwarded to the host through the remote SandBox, so messages appear in the
    /// controlling process.
    /// </summary>
    static class Logger
    {
        public static void LogForUser(string message)
        {
            IpcClient.serverSB.LogForUser(message);
        }

        public static void LogForDebug(string message)
        {
            IpcClient.serverSB.LogForDebug(message);
        }

        public static void Warn(string message)
        {
            IpcClient.serverSB.Warn(message);
        }

        public static void Error(string message)
        {
            IpcClient.serverSB.Error(message);
        }
    }
}
