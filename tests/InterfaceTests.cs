/*
 * Exercises Interface against Target.Calculator: adding a type, a method, a delegate and a
 * constructor as test objects, checks on equivalence class factories, a project save and load
 * round trip, the static StartTest path with a caller's SynchronizationContext, and
 * GenerateMyersDiff. All tests share the Test.Instance singleton and clear it first. The StartTest
 * test resets the statics it changed in a finally block, so later tests start from the same state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CrashTest.Net;
using Xunit;

namespace CrashTest.Net.Tests
{
    /// <summary>
    /// The programming interface as a caller uses it.
    /// </summary>
    public class InterfaceTests : App
    {
        /// <summary>
        /// Reading TargetDll runs App's static constructor first, so the UI thread and main window
        /// exist before any test uses Calculator.
        /// </summary>
        static readonly Type Calculator = Assembly.LoadFile(TargetDll).GetType("Target.Calculator");

        /// <summary>
        /// This instance method is handed to AddEquivalenceClass, which the test expects to refuse
        /// it, while the static Factories.Text is accepted.
        /// </summary>
        string InstanceFactory()
        {
            return "";
        }

        [Fact]
        public void AddedObjectsAreMarkedForTheTestAndProjectsRoundTrip()
        {
            Test.Instance.Clear();
            var api = new Interface();
            api.AddTestObject(Calculator);
            api.AddTestObject(Calculator.GetMethod("Divide"));
            api.AddTestObject(Delegate.CreateDelegate(typeof(Func<string, string>), Activator.CreateInstance(Calculator), "Upper"));
            api.AddTestObject(Calculator.GetConstructor(Type.EmptyTypes));
            Assert.Equal(4, Test.Instance.TestObjects.Count);
            // Every method and constructor of every type in each added object must come out marked
            // for the test.
            Assert.All(Test.Instance.TestObjects.SelectMany(a => a.Types).SelectMany(t => t.Methods.Concat(t.Constructors)), m => Assert.True(m.IsInTest));
            // The delegate, added third, yields one object whose type holds only its target method
            // and none of Calculator's other methods.
            Assert.Equal("Upper", Test.Instance.TestObjects[2].Types[0].Methods.Single().MethodInfo.Name);

            api.AddEquivalenceClass<string>(Factories.Text);
            // Assert.Throws matches the exact type, so a subclass of Exception would fail this
            // check.
            Assert.Throws<Exception>(() => api.AddEquivalenceClass<string>(InstanceFactory));
            Assert.Throws<NotSupportedException>(() => api.RunTest());

            Test.Instance.Clear();
            api.AddTestObject(Assembly.LoadFile(TargetDll));
            string project = Path.Combine(Path.GetTempPath(), "interface.ctn");
            api.SaveProject(project);
            // A count of 1 after loading shows that the saved assembly came back as a single test
            // object.
            Run(() => api.LoadProject(project));
            Assert.Equal(1, api.NumTestObjects);
        }

        [Fact]
        public void StaticStartTestRunsOnlyWithASelectionAndStoresTheGivenEquivalenceClasses()
        {
            Test.Instance.Clear();
            // With nothing added, StartTest returns false even though null classes and a null
            // context are passed.
            Assert.False(Interface.StartTest(Thread.CurrentThread, 0, null, null));

            Test.Instance.AddMethod(Calculator.GetMethod("Divide"));
            Test.Instance.TestObjects.ForEach(a => { a.IsInTest = true; a.Types[0].Methods[0].IsInTest = true; });
            // LoadedAssemblies is changed on the UI thread, through Run.
            Run(() => Main.Instance.LoadedAssemblies.Add(TargetDll));
            var ints = EquivalenceClass<object>.GetEquivalenceClasses().Where(c => c.Type == typeof(int)).ToList();
            var completed = new ManualResetEvent(false);
            var context = new RecordingContext();
            EventHandler onComplete = (s, e) => completed.Set();
            Test.Instance.TestComplete += onComplete;
            try
            {
                Assert.True(Interface.StartTest(Thread.CurrentThread, 2, ints, context));
                // This second call is made while the first test is still running, and it is
                // refused.
                Assert.False(Interface.StartTest(Thread.CurrentThread, 2, ints, context));
                // Waits up to a minute for TestComplete to set the event.
                Assert.True(completed.WaitOne(60000));
            }
            finally
            {
                // Removes the handler and resets the shared statics that StartTest set, so later
                // tests run without this context or size.
                Test.Instance.TestComplete -= onComplete;
                Test.Instance.SynchronizationContext = null;
                Test.EquivalenceClassSize = 0;
            }
            Assert.True(context.Posted);
            // Two int values for each of the two parameters: four calls.
            Assert.Equal(4, Test.Instance.TestResults.Count(r => r.MethodName == "Divide"));
            // The size of 2 is kept: the int class ends up with two stored values.
            Assert.Equal(2, EquivalenceClass<object>.GetEquivalenceClasses().Single(c => c.Type == typeof(int)).Values.Count);
            // Deletes the stored classes so they do not carry over into later runs.
            File.Delete(EquivalenceClass<int>.FileName);
        }

        // Apart from the tests, whose start-up a sandbox must not run.
        public static class Factories
        {
            public static string Text()
            {
                return "aus der Fabrik";
            }
        }

        class RecordingContext : SynchronizationContext
        {
            public bool Posted;

            public override void Post(SendOrPostCallback callback, object state)
            {
                // Runs the callback at once on the posting thread instead of queueing it, and
                // records that the results went through this context.
                Posted = true;
                callback(state);
            }
        }

        [Fact]
        public void MyersDiffGivesTheShortestScriptFromEitherEnd()
        {
            // true marks a deletion from the first string and false an insertion from the second,
            // so abc to abd deletes c and then inserts d.
            Assert.Equal(new[] { true, false }, Interface.GenerateMyersDiff("forward", "abc", "abd"));
            Assert.Equal(new[] { true, false }, Interface.GenerateMyersDiff("forward", "ba", "ab"));
            // The direction sets which end the script grows from: ba to ab forward gives a
            // deletion first, while ab to ba with BACKWARD gives an insertion first.
            Assert.Equal(new[] { false, true }, Interface.GenerateMyersDiff("BACKWARD", "ab", "ba"));
            // kitten and sitting share ittn, four letters, so the script has 6 − 4 = 2 deletions
            // and 7 − 4 = 3 insertions.
            var script = Interface.GenerateMyersDiff("forward", "kitten", "sitting").ToList();
            Assert.Equal(2, script.Count(deleted => deleted));
            Assert.Equal(3, script.Count(deleted => !deleted));
            // Equal strings need no edits, and a null direction also gives an empty script. From
            // an empty string, each letter of ab is an insertion.
            Assert.Empty(Interface.GenerateMyersDiff("forward", "same", "same"));
            Assert.Empty(Interface.GenerateMyersDiff(null, "a", "b"));
            Assert.Equal(new[] { false, false }, Interface.GenerateMyersDiff("forward", "", "ab"));
        }
    }
}
