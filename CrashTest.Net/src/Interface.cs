/*
 * Gives other code a public entry point for driving tests. It loads or saves a project, adds
 * assemblies, types, methods or constructors to the shared Test singleton, and registers
 * equivalence class factories. It also runs the test synchronously. RunTest waits for the test to
 * finish, keeps only the results whose exceptions the ExceptionManagement table allows, and wraps
 * each in the nested read-only TestResult. Every instance works on the same Test.Instance state,
 * and Results stays null until RunTest has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CrashTest.Net
{
    public partial class Interface
    {
        /// <summary>
        /// Factory signature for a user-supplied equivalence class; AddEquivalenceClass accepts
        /// only static methods of this shape.
        /// </summary>
        public delegate EquivalenceClassType CreateEquivalenceClassInstance<EquivalenceClassType>();

        /// <summary>
        /// Set only by LoadProject, from the number of test objects after loading.
        /// </summary>
        public Int32 NumTestObjects { get; private set; }

        public TestResult[] Results { get; private set; }

        public Interface()
        {
            // Program.IsRunningWithoutMSBuild is static, so constructing any instance sets it for
            // the whole process.
            Program.IsRunningWithoutMSBuild = true;
        }

        static Interface()
        {
            // A calling program or build tool applies none of this program's binding redirects;
            // the resources ask for System.Resources.Extensions 4.0.0.0, the one beside the program.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => new AssemblyName(args.Name).Name == "System.Resources.Extensions"
                ? Assembly.LoadFrom(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(Interface).Assembly.Location), "System.Resources.Extensions.dll")) : null;
        }

        public void LoadProject(String path)
        {
            Test.Instance.Load(path);

            NumTestObjects = Test.Instance.TestObjects.Count;
        }

        public void SaveProject(String path)
        {
            Test.Instance.Save(path);
        }

        public void AddTestObject(Assembly assembly)
        {
            // Only the assembly's file location is passed on.
            Test.Instance.AddAssembly(assembly.Location);

            // Unlike the other overloads, this marks only the top-level test objects and does not
            // descend into their types and members.
            Test.Instance.TestObjects.ForEach(t => t.IsInTest = true);
        }

        public void AddTestObject(Type type)
        {
            Test.Instance.AddType(type);

            // Marks every test object recursively as part of the test, not only the one just
            // added.
            Test.Instance.TestObjects.ForEach(SetIsInTest);
        }

        public void AddTestObject(MethodInfo method)
        {
            Test.Instance.AddMethod(method);

            Test.Instance.TestObjects.ForEach(SetIsInTest);
        }

        public void AddTestObject(Delegate method)
        {
            // Only the delegate's method is added; its target instance is not used.
            AddTestObject(method.Method);
        }

        public void AddTestObject(ConstructorInfo ctor)
        {
            Test.Instance.AddConstructor(ctor);

            Test.Instance.TestObjects.ForEach(SetIsInTest);
        }

        /// <summary>
        /// Recurses from an assembly into its types, and from a type into its methods and
        /// constructors, setting IsInTest at each level.
        /// </summary>
        private void SetIsInTest(TestObject testObject)
        {
            testObject.IsInTest = true;

            if (testObject.IsAssembly)
            {
                testObject.Types.ForEach(SetIsInTest);
            }
            else if (testObject.IsType)
            {
                testObject.Methods.ForEach(SetIsInTest);
                testObject.Constructors.ForEach(SetIsInTest);
            }
            else if ((testObject.IsConstructor || testObject.IsMethod))
            {
                testObject.IsInTest = true;
            }
        }

        public void AddEquivalenceClass<EquivalenceClassType>(CreateEquivalenceClassInstance<EquivalenceClassType> equiClassType)
        {
            // A delegate bound to an instance method is rejected before anything is registered.
            if(!equiClassType.Method.IsStatic)
            {
                throw new Exception("EquivalenceClass delegate must be static!");
            }

            Utils.UtilityTestMethods.AddEquivalenceClass<EquivalenceClassType>(equiClassType);
        }

        public void RunTest()
        {
            // When Edition.IsExpressEdition is true, the run is refused before anything starts.
            if (Edition.IsExpressEdition)
            {
                throw new NotSupportedException("This is the Express Edition. This feature requires Professional or Enterprise Edition. More information at www.product-site.example");
            }

            Test.Instance.StartTest();

            // Blocks until the test finishes, so RunTest returns only once the results are
            // complete.
            Test.Instance.WaitForFinishingTest();

            var list = new List<TestResult>();

            foreach (CrashTest.Net.TestResult result in Test.Instance.TestResults)
            {
                var acceptable = true;

                // A result is kept when it threw nothing, or when each exception it holds, from
                // the call or the constructor, is of a type Contains accepts. By default a
                // NullReferenceException is kept and an ArgumentException is dropped.
                if (result.HasException && !ExceptionManagement.Instance.Contains(result.Exception.GetType()))
                {
                    acceptable = false;
                }

                if (result.HasConstructorException && !ExceptionManagement.Instance.Contains(result.ConstructorException.GetType()))
                {
                    acceptable = false;
                }

                if (acceptable)
                {
                    list.Add(new TestResult(result));
                }
            }

            // Replaces the results of any earlier run.
            this.Results = list.ToArray();
        }

        /// <summary>
        /// Read-only public view over an internal result; every property forwards to it.
        /// </summary>
        public class TestResult
        {
            CrashTest.Net.TestResult innerResult;

            public bool HasException
            {
                get
                {
                    return innerResult.HasException;
                }
            }

            public Exception Exception
            {
                get
                {
                    return innerResult.Exception;
                }
            }

            public bool HasConstructorException
            {
                get
                {
                    return innerResult.HasConstructorException;
                }
            }

            public Exception ConstructorException
            {
                get
                {
                    return innerResult.ConstructorException;
                }
            }

            public String MethodName
            {
                get
                {
                    return innerResult.MethodName;
                }
            }

            public String ParameterString
            {
                get
                {
                    return innerResult.ParameterString;
                }
            }      

            public String UsedParameters
            {
                get
                {
                    return innerResult.UsedParameters;
                }
            }

            internal TestResult(CrashTest.Net.TestResult innerResult)
            {
                this.innerResult = innerResult;
            }
        }
    }
}
