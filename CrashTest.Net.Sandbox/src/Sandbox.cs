using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Reflection;
using CrashTest.Net.Utils;

namespace CrashTest.Net.Sandbox
{
    // this class serves as the main workhorse for executing the sandbox jobs
    class Sandbox
    {
        // required for static methods, which store the data
        private TestObject typeObject;
        public List<TestResult> testResults;
        private StringCollection loadedAssemblies;
        private SandboxInterface.SandBox sb;

        public Sandbox(SandboxInterface.SandBox sb)
        {
            // Eventhandler for the Sandbox
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            // storing the given data
            this.loadedAssemblies = sb.loadedAssemblies;
            this.typeObject = sb.typeObject;

            // required, because static methods need access
            this.testResults = new List<TestResult>();

            // Store SandBox to Sandbox for unhandled exceptions
            this.sb = sb;

            // Factories arrive through remoting, so each is rebuilt here from its MethodInfo; this
            // only works for static methods matching the delegate signature.
            UtilityTestMethods.equivalenceClassFactories = new Dictionary<Type, List<Delegate>>();
            foreach (Type type in sb.EquivalenceClassFactories.Keys)
            {
                List<Delegate> delegates = sb.EquivalenceClassFactories[type];
                UtilityTestMethods.equivalenceClassFactories[type] = new List<Delegate>();
                foreach (Delegate method in delegates)
                {
                    UtilityTestMethods.equivalenceClassFactories[type].Add(Delegate.CreateDelegate(typeof(Interface.CreateEquivalenceClassInstance<Object>), method.Method));
                }
            }
        }

        /// <summary>
        /// Look for the .dll or .exe in all subdirectories of the folders
        /// that hold the loaded assemblies
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Unhooked during resolution so loads made by the search cannot re-enter this handler;
            // re-added in finally even on failure.
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
            try
            {
                return Reflections.CurrentDomain_AssemblyResolve(this.loadedAssemblies, args);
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

        // this method contains the code to be executed in the Sandbox
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TryMethod(object userdata)
        {
            // Constructors are tested before any instance is made, so they run even if creation
            // fails.
            UtilityTestMethods.TestConstructors(typeObject.Constructors, sb);

            // Create type by instance (inner types from enumerator are returned as MakeGenericType(s))
            Object instance = null;
            try
            {
                instance = Reflections.CreateInstance(typeObject.Type);
            }
            catch (Exception)
            {
                instance = null;
            }

            // Static classes cannot be instantiated; the Type itself stands in as the target.
            if (typeObject.Type.IsAbstract && typeObject.Type.IsSealed)
            {
                instance = typeObject.Type;
            }

            // Test all methods inside this class
            if (instance == null) return;
            UtilityTestMethods.TestMethods(instance, typeObject.Methods, sb);
        }

        // this method serves as the cleanup guard for the sandbox
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ReliabilityContract(Consistency.MayCorruptInstance, Cer.Success)]
        [PrePrepareMethod]
        private void CleanupMethod(object userdata, bool fExceptionThrown)
        {
        }

        // execute the given job
        public void RunTest()
        {
            try
            {
                // The cleanup runs even on asynchronous exceptions such as thread aborts. Mono's
                // RuntimeHelpers.ExecuteCodeWithGuaranteedCleanup runs neither delegate, so the
                // same order is kept with finally.
                bool exceptionThrown = true;
                try
                {
                    TryMethod(this);
                    exceptionThrown = false;
                }
                finally
                {
                    CleanupMethod(this, exceptionThrown);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
            }
        }
    }
}
