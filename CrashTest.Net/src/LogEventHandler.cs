namespace CrashTest.Net
{
    /// <summary>
    /// Delegatenzeichnung für Ereignisbehandlung
    /// </summary>
    delegate void LogEventHandler(LogEventArgs args);
}
