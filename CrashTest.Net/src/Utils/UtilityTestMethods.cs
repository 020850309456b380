using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Threading;

namespace CrashTest.Net.Utils
{
    /// <summary>
    ///Eine  statische Klasse, welche Hilfsmethoden für den Test der Methoden bereit stellt.
    /// </summary>
    static class UtilityTestMethods
    {
        #region Properties
        public static Boolean AbortTesting { get; set; }

        #endregion

        internal static Dictionary<Type, List<Delegate>> equivalenceClassFactories = new Dictionary<Type, List<Delegate>>();


        /// <summary>
        /// Erzeugt eine neue Teststation (sandbox) in einem eigenen Prozess, welcher über die GUID der Sandbox mit der sonstigen Anwendung kommuniziert.
        /// </summary>
        static Process CreateSandboxProcess(TestObject typeObject, StringCollection loadedAssemblies, out SandboxInterface.SandBox usedSandBox)
        {
            //Erzeugt eine GUID, welche die Sandbox bezeichnet.
            String sandboxGUIDAsString = Guid.NewGuid().ToString();
           SandboxInterface.SandBox sandbox = new SandboxInterface.SandBox(typeObject, loadedAssemblies);
            usedSandBox = sandbox;
            // Registration has to happen before the process starts, since the worker asks for this
            // GUID as soon as it connects.
            lock (SandboxInterface.sandBoxes)
            {
                SandboxInterface.sandBoxes[sandboxGUIDAsString] = sandbox;
            }


            Process process = Process.Start(new ProcessStartInfo()
            {
                CreateNoWindow = true,
                Arguments = Test.Instance.IPCServerChannelPort + " " + sandboxGUIDAsString,
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "CrashTest.NetCLR.exe"),
                ErrorDialog = false,
                RedirectStandardOutput = true,
                UseShellExecute = false
            });
            // The output is read and dropped, so a worker that writes much never blocks on a full pipe.
            process.BeginOutputReadLine();
            return process;
        }

        /// <summary>
        /// Testet den angegebenen Typ in einem eigenen Sandbox-Prozess und wartet auf dessen Ende.
        /// Endet der Prozess mit einem Fehlercode, wird das zuletzt begonnene Testergebnis als fehlgeschlagen abgelegt.
        /// </summary>
        public static void TestInSandbox(TestObject typeObject, StringCollection loadedAssemblies)
        {
            SandboxInterface.SandBox sandbox = null;
            Process process = CreateSandboxProcess(typeObject, loadedAssemblies, out sandbox);
            while (!process.HasExited)
            {
                // Polls every 100 ms until the worker ends; there is no timeout.
                process.Refresh();
                Thread.Sleep(100);
            }

            // A nonzero exit means the worker ended without reporting; the last test it began is
            // filed as the failed one.
            if (process.ExitCode != 0)
            {
                // If the worker crashed before any test began, an empty result is filed instead.
                TestResult result = sandbox.currentPreliminaryTestResult ?? new TestResult(null);
                switch (process.ExitCode)
                {
                    // These exit codes are handled as a stack overflow and as a fatal runtime
                    // error; any other nonzero code is filed with no exception set.
                    case -2147023895:
                        result.Exception = new StackOverflowException();
                        break;
                    case -2146234348:
                        result.Exception = new SystemException("A fatal runtime exception like StackOverflowException has been thrown! Usually, such exceptions are not catchable!");
                        break;
                }
                sandbox.AddFinalTestResult(result);
            }

            // The worker is gone: its sandbox, the handlers it added and the process are released.
            lock (SandboxInterface.sandBoxes)
                foreach (var entry in SandboxInterface.sandBoxes.Where(entry => entry.Value == sandbox).ToList())
                    SandboxInterface.sandBoxes.Remove(entry.Key);
            AppDomain.CurrentDomain.UnhandledException -= SandboxInterface.SandBox.CurrentDomain_UnhandledException;
            AppDomain.CurrentDomain.AssemblyResolve -= sandbox.CurrentDomain_AssemblyResolve;
            process.Dispose();
        }

        /// <summary>
        /// Registriert eine Fabrikmethode, welche Instanzen der angegebenen Äquivalenzklasse erzeugt.
        /// </summary>
        public static void AddEquivalenceClass<EquivalenceClassType>(Interface.CreateEquivalenceClassInstance<EquivalenceClassType> factory)
        {
            List<Delegate> factories = null;
            // Several factories may be registered for the same type; they are kept in the order
            // they were added.
            if (equivalenceClassFactories.ContainsKey(typeof(EquivalenceClassType)))
            {
                factories = equivalenceClassFactories[typeof(EquivalenceClassType)];
            }
            else
            {
                factories = new List<Delegate>();
                equivalenceClassFactories.Add(typeof(EquivalenceClassType), factories);
            }
            factories.Add(factory);
        }
    }
}
