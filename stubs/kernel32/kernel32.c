/* Stand-in for the Windows library kernel32.dll, for the sandbox program under Mono: only
 * AttachConsole, the one function it calls. A process here already writes to its parent's
 * terminal, so attaching always succeeds. CrashTest.NetCLR.exe.config maps kernel32.dll here. */
int AttachConsole(int processId)
{
    (void)processId;
    return 1;
}
