namespace CrashTest.Net.Sandbox
{
    /// <summary>
    /// Start of CrashTest.NetCLR.exe: the IPC port and the sandbox GUID arrive as two arguments,
    /// which InternalMain takes as one string.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            return InternalProgram.InternalMain(string.Join(" ", args));
        }
    }
}
