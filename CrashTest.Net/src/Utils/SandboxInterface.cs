/*
 * Connects the main process with sandbox worker processes through remoting. Each SandBox is a
 * MarshalByRefObject stored in the static sandBoxes map under a GUID and returned by GetSandBox
 * for that GUID, so calls made on it run in this process, routing log messages and test results
 * here. StartingTestOn records a preliminary result and reports progress; AddFinalTestResult
 * removes it, passes it to Test and advances the progress counter. The SandBox keeps the result
 * currently in progress, so it can still be filed if the worker dies.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Reflection;
using System.Collections.Specialized;
using System.Security.Permissions;

namespace CrashTest.Net.Utils
{
    /// <summary>
    /// Klasse, welche zur Kommunikation zwischen den Testsandboxen und dem eigentlichen Programm unter Mono/.NET dient (IPC).
    /// </summary>
    [Serializable]
    public class SandboxInterface : System.MarshalByRefObject
    {
        /// <summary>
        /// Results whose tests have started but not ended; the list itself serves as the lock,
        /// including for progress updates.
        /// </summary>
        internal static List<TestResult> preliminaryTestResults = new List<TestResult>();

        /// <summary>
        /// Keyed by the sandbox GUID string; every access here locks the dictionary.
        /// </summary>
        public static Dictionary<String, SandBox> sandBoxes = new Dictionary<string, SandBox>();

        /// <summary>
        /// Hilfsklasse, welche eine SandBox-Instanz repräsentiert.
        /// </summary>
        [Serializable]
        public class SandBox : System.MarshalByRefObject
        {
            public TestObject typeObject;
            public StringCollection loadedAssemblies;
            /// <summary>
            /// The result of the test now running, or null between tests.
            /// </summary>
            internal TestResult currentPreliminaryTestResult;

            /// <summary>
            /// Lets the worker see this process's static stop flag.
            /// </summary>
            public Boolean AbortTesting { get { return UtilityTestMethods.AbortTesting; } }
            public Dictionary<Type, List<Delegate>> EquivalenceClassFactories { get { return UtilityTestMethods.equivalenceClassFactories; } }

            /// <summary>
            /// The result is remembered before being forwarded, so it is already set while progress
            /// is reported.
            /// </summary>
            public void StartingTestOn(TestResult preliminaryTestResult)
            {
                currentPreliminaryTestResult = preliminaryTestResult;
                SandboxInterface.StartingTestOn(preliminaryTestResult);
            }
            public void AddFinalTestResult(TestResult testResult)
            {
                // The test has ended, so a later crash of the worker is not filed against it.
                currentPreliminaryTestResult = null;
                SandboxInterface.AddFinalTestResult(testResult);
            }

            // Called by the sandbox process through its proxy, so the message reaches this
            // process's log.
            public void LogForUser(string message) { SandboxInterface.LogForUser(message); }
            public void LogForDebug(string message) { SandboxInterface.LogForDebug(message); }
            public void Warn(string message) { SandboxInterface.Warn(message); }
            public void Error(string message) { SandboxInterface.Error(message); }

            /// <summary>
            /// Each instance adds its own pair of handlers to this process's AppDomain; they remain
            /// until they are removed explicitly.
            /// </summary>
            internal SandBox(TestObject typeObject, StringCollection loadedAssemblies)
            {
                this.loadedAssemblies = loadedAssemblies;
                this.typeObject = typeObject;

                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            }

            internal Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
            {
                // The handler is unsubscribed while searching, so assembly loads during the search
                // do not re-enter it; finally restores it even on failure, and any exception
                // becomes null, meaning unresolved.
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
                try
                {
                    return Reflections.CurrentDomain_AssemblyResolve(loadedAssemblies, args);
                }
                catch (Exception)
                {
                    return null;
                }
                finally
                {
                    AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
                }
            }
            internal static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
            {
                // Unhandled exceptions are only written to the debug log.
                Logger.LogForDebug(e.ExceptionObject.ToString());
            }

        }

        #region Inter-Domain-Communication
        public static void LogForUser(string message)
        {
            Logger.LogForUser(message);
        }
        public static void LogForDebug(string message)
        {
            Logger.LogForDebug(message);
        }
        public static void Warn(string message)
        {

            Logger.Warn(message);
        }
        public static void Error(string message)
        {
            Logger.Error(message);
        }
        public static void StartingTestOn(TestResult preliminaryTestResult)
        {
            // The lock keeps the list consistent when several workers report at the same time.
            lock (preliminaryTestResults)
            {
                preliminaryTestResults.Add(preliminaryTestResult);
            }
            // Progress is reported outside the lock with the unchanged progress value.
            Test.Instance.OnReportProgress(null, new EventArguments(Test.Instance.TestProgress, preliminaryTestResult.MethodName, preliminaryTestResult.TypeName));


        }
        public static void AddFinalTestResult(TestResult testResult)
        {
            lock (preliminaryTestResults)
            {
                // Removing a result that is not listed changes nothing; it is still stored and
                // counted.
                preliminaryTestResults.Remove(testResult);
                Test.Instance.AddFinalTestResultAsync(testResult);

                // Progress wraps around: at 100 it becomes 101 and is reset to 0, so after each
                // call it stays between 0 and 100.
                Test.Instance.TestProgress++;
                if (Test.Instance.TestProgress > 100)
                    Test.Instance.TestProgress = 0;
            }
            var e = new EventArguments(Test.Instance.TestProgress, testResult.MethodName, testResult.TypeName);
            Test.Instance.OnReportProgress(null, e);
        }
        /// <summary>
        /// An unknown GUID makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public SandBox GetSandBox(String sandboxGUID)
        {
            lock (sandBoxes)
                return sandBoxes[sandboxGUID];



        }
        #endregion

    }
}
