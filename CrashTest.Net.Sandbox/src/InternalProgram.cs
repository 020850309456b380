/*
 * Runs a test inside a separate AppDomain named "Sandbox" that talks to a server process over .NET
 * Remoting IPC. InternalMain stores its single argument string as domain data and then calls
 * StartIpcClient inside the new domain. StartIpcClient splits that string into arguments and hands
 * them to IpcClient.Main. With exactly two arguments (the IPC port name and a sandbox key), Main
 * connects to the remote SandboxInterface, fetches the SandBox for the key, wraps it in a Sandbox
 * and runs the test; with any other count it starts the main application instead.
 */
using System;
using CrashTest.Net.Utils;
using System.Diagnostics;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.InteropServices;
using System.Reflection;

namespace CrashTest.Net.Sandbox
{
    static class InternalProgram
    {
        public static int InternalMain(String pwzArgument)
        {
            AppDomain sandboxDomain = AppDomain.CreateDomain("Sandbox");
            sandboxDomain.UnhandledException += new UnhandledExceptionEventHandler(SandboxDomain_UnhandledException);
            sandboxDomain.DomainUnload += new EventHandler(sandboxDomain_DomainUnload);
            sandboxDomain.ProcessExit += new EventHandler(sandboxDomain_ProcessExit);
            // DoCallBack's delegate takes no parameters, so the argument reaches the new domain as
            // domain data; StartIpcClient reads it back under the same "ipcParams" key.
            sandboxDomain.SetData("ipcParams", pwzArgument);

            int nReturn = 0;

            try
            {
                // StartIpcClient runs on this thread but inside the sandbox domain, so the
                // remoting channel, proxy and test all live there; the call returns once RunTest
                // returns.
                sandboxDomain.DoCallBack(new CrossAppDomainDelegate(StartIpcClient));
            }
            catch (AppDomainUnloadedException)
            {
                throw;
            }

            return nReturn;
        }

        // handles the AssemblyResolves if class is not found
        private static System.Reflection.Assembly sandboxDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            return Reflections.CurrentDomain_AssemblyResolve(new StringCollection(), args);
        }

        //handler for the ProcessExit Event
        //Not used at the moment
        private static void sandboxDomain_ProcessExit(object sender, EventArgs e)
        {
        }

        private static void StartIpcClient()
        {
            // Ipc parameters
            String[] args = ((String)AppDomain.CurrentDomain.GetData("ipcParams")).Split(new Char[] { ' ' });

            // The string is split on single spaces, so "port key" gives two arguments; a doubled
            // space adds an empty entry and changes the count, which sends Main down the
            // start-the-application path.
            IpcClient.Main(args);
        }

        private static void sandboxDomain_DomainUnload(object sender, EventArgs e)
        {
        }

        private static void SandboxDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }
    }

    public class IpcClient
    {
        private const int ATTACH_PARENT_PROCESS = -1;

        private const UInt32 SEM_FAILCRITICALERRORS = 0x0001;
        private const UInt32 SEM_NOGPFAULTERRORBOX = 0x0002;
        private const UInt32 SEM_NOOPENFILEERRORBOX = 0x8000;

        /// <summary>
        /// Null until Main passes the argument check and the remote call in it returns.
        /// </summary>
        public static SandboxInterface.SandBox serverSB;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern UInt32 SetErrorMode(UInt32 uMode);

        [DllImport("kernel32.dll")]
        static extern bool AttachConsole(int dwProcessId);

        // main method is called from InternalProgram inside the new AppDomain
        [STAThread]
        internal static void Main(String[] args)
        {
            // Only the form "port name, sandbox key" is accepted; anything else starts
            // CrashTest.Net.exe and runs no test.
            if (args.Length != 2)
            {
                Process.Start("CrashTest.Net.exe");  

                return;
            }

            // Lets console output appear in the console of the launching process; the returned
            // success flag is ignored.
            AttachConsole(ATTACH_PARENT_PROCESS);

            // Create and register our channel
            IpcClientChannel ipcChannel = new IpcClientChannel();
            ChannelServices.RegisterChannel(ipcChannel, false);

            // Obtain reference to the remote service
            RemotingConfiguration.RegisterWellKnownClientType(typeof(SandboxInterface), "ipc://" + args[0] + "/SandboxInterface");

            // Get Sandboxinterface
            // Activator gives the proxy; under Mono a new SandboxInterface() here stays local.
            SandboxInterface sandboxController = (SandboxInterface)Activator.GetObject(typeof(SandboxInterface), "ipc://" + args[0] + "/SandboxInterface");
            // The call goes through the remoting proxy, so the server builds the SandBox for the
            // key in args[1].
            serverSB = sandboxController.GetSandBox(args[1]);

            Sandbox sandbox = new Sandbox(serverSB);
            sandbox.RunTest();
        }
    }
}
