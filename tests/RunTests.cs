/*
 * Loads the test assembly into the preparation tree and checks loading, check boxes, generic type
 * selection and deletion. It also runs a full crash test whose results come from sandbox
 * processes. Most tests first clear the preparation dialog and load again, because the tree and
 * Test.Instance.TestObjects are shared by all tests. The helpers fetch the dialog from the main
 * window, add a file and rebuild the tree, and find a top-level assembly node by its text.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree;
using CrashTest.Net;
using Xunit;

namespace CrashTest.Net.Tests
{
    /// <summary>
    /// Loading an assembly into the tree and running the crash test through the sandbox processes.
    /// </summary>
    public class RunTests : App
    {
        /// <summary>
        /// The dialog is read from the main window on each call rather than kept.
        /// </summary>
        static PreparationDialog Preparation()
        {
            return Run(() => Field<PreparationDialog>(Main.Instance, "preparationDialog"));
        }

        /// <summary>
        /// Adds the file and then calls UpdateAll, the two steps the tests use to get tree nodes.
        /// </summary>
        static void Load(string path)
        {
            var preparation = Preparation();
            Run(() =>
            {
                Call(preparation, "AddFile", path);
                preparation.UpdateAll();
            });
        }

        /// <summary>
        /// Returns null when no top-level node has this text.
        /// </summary>
        static TestObjectNode AssemblyNode(string name)
        {
            var tree = Field<TreeViewAdv>(Preparation(), "tv_testobjects");
            return Run(() => tree.Root.Children.Select(n => (TestObjectNode)n.Tag).FirstOrDefault(n => n.Text == name));
        }

        [Fact]
        public void SecondLoadAndFilesThatAreNoAssemblyAreReportedInTheLog()
        {
            Run(() => Preparation().Clear());
            Load(TargetDll);
            // The second time by drag and drop on the tree.
            var tree = Field<TreeViewAdv>(Preparation(), "tv_testobjects");
            // A drop event carrying the same path as a file-drop data object. This second add is
            // expected to log the already-added message, checked below.
            Run(() => Call(Preparation(), "tv_testobjects_DragDrop", tree, new DragEventArgs(
                new DataObject(DataFormats.FileDrop, new[] { TargetDll }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy)));
            string notAssembly = Path.Combine(Path.GetTempPath(), "no-assembly.dll");
            File.WriteAllText(notAssembly, "text");
            // A text file named .dll must be logged as an error ending in its file name.
            Load(notAssembly);
            var log = Log();
            Assert.Contains(log, l => l.EndsWith(CrashTest.Net.Properties.Resources.ResourceManager.GetString("FileAlreadyAdded")));
            Assert.Contains(log, l => l.Contains("Error") && l.EndsWith("no-assembly.dll"));
            // Only the first load counts, so one test object remains after the duplicate and the
            // non-assembly.
            Assert.Single(Test.Instance.TestObjects);
        }

        [Fact]
        public void CheckBoxesSpreadDownAndUpAndTheGenericComboRebuildsTheMembers()
        {
            Run(() => Preparation().Clear());
            Load(TargetDll);
            var assembly = AssemblyNode("Target");
            Run(() =>
            {
                var calculator = assembly.Nodes.Cast<TestObjectNode>().Single(n => n.Text == "Calculator");
                calculator.CheckState = CheckState.Checked;
                // The test sets the state and then calls the spreading method by hand.
                Call(Preparation(), "SetParentAndChildCheckedState", calculator);
                Assert.All(calculator.Nodes, n => Assert.Equal(CheckState.Checked, n.CheckState));
                // Only one of the assembly's three types is checked, so the assembly shows
                // Indeterminate.
                Assert.Equal(CheckState.Indeterminate, assembly.CheckState);

                var box = assembly.Nodes.Cast<TestObjectNode>().Single(n => n.Text == "Box`1");
                // Choosing a generic argument closes Box`1 over string and rebuilds its members,
                // so Show now takes System.String.
                box.GenericType = "System.String";
                Assert.Equal(typeof(string), box.UnderlayingTestObject.Type.GetGenericArguments()[0]);
                Assert.Contains(box.Nodes.Cast<TestObjectNode>(), n => n.Text == "Show" && n.ParameterString == "System.String");
            });
        }

        [Fact]
        public void LoadingDialogShowsTheProgressAndCancelStopsTheTree()
        {
            Run(() => Preparation().Clear());
            // A large framework assembly is loaded so that the loading dialog appears.
            string large = typeof(Form).Assembly.Location;
            Run(() => Call(Preparation(), "AddFile", large));
            string shown = null;
            // The answer reads the assembly name that the loading dialog shows and presses its
            // cancel button.
            CloseDialog(() => Preparation().UpdateAll(), answer: loading =>
            {
                shown = ((Loading)loading).Assembly;
                ((Loading)loading).Controls.Find("btn_cancel", true).OfType<Button>().Single().PerformClick();
            });
            Assert.Equal("System.Windows.Forms", shown);
            var loaded = AssemblyNode("System.Windows.Forms");
            // Cancelling leaves a partial tree: at least one type node, and fewer nodes than the
            // assembly has types.
            Assert.InRange(loaded.Nodes.Count, 1, Test.Instance.TestObjects.Single().Types.Count - 1);
        }

        [Fact]
        public void StaticCheckBoxTakesEffectOnTheNextLoad()
        {
            var staticBox = Field<CheckBox>(Preparation(), "chk_static");
            try
            {
                // Turning the flag off once more changes no other flag.
                Run(() => { staticBox.Checked = false; Test.Instance.FlagStatic = false; Preparation().Clear(); });
                Load(TargetDll);
                // With static members off, the static method Tools.Length is left out, while the
                // instance method Divide stays.
                Assert.DoesNotContain(AssemblyNode("Target").Nodes.Cast<TestObjectNode>().Single(n => n.Text == "Tools").Nodes, n => n.Text == "Length");
                Assert.Contains(AssemblyNode("Target").Nodes.Cast<TestObjectNode>().Single(n => n.Text == "Calculator").Nodes, n => n.Text == "Divide");
            }
            finally
            {
                // Restored in finally, so later loads include static members again.
                Run(() => staticBox.Checked = true);
            }
            Run(() => Preparation().Clear());
            Load(TargetDll);
            // A fresh load after turning the box back on lists Length again, so the box takes
            // effect at load time.
            Assert.Contains(AssemblyNode("Target").Nodes.Cast<TestObjectNode>().Single(n => n.Text == "Tools").Nodes, n => n.Text == "Length");
        }

        [Fact]
        public void DeleteRemovesTheSelectedAssemblyAndResetClearsOnlyAfterYes()
        {
            Run(() => Preparation().Clear());
            Load(TargetDll);
            var tree = Field<TreeViewAdv>(Preparation(), "tv_testobjects");
            Run(() =>
            {
                // Selecting the top node and pressing Delete must remove the assembly from both
                // the tree and TestObjects.
                tree.SelectedNode = tree.Root.Children[0];
                Call(Preparation(), "tv_testobjects_KeyDown", tree, new KeyEventArgs(Keys.Delete));
                Assert.Empty(tree.Root.Children);
            });
            Assert.Empty(Test.Instance.TestObjects);

            Load(TargetDll);
            // Answering No to the reset question keeps the loaded assembly. Answering Yes through
            // the other reset button clears both the data and the tree.
            CloseDialog(() => Call(Main.Instance, "allesZurücksetzenToolStripMenuItem_Click", null, null), DialogResult.No);
            Assert.Single(Test.Instance.TestObjects);
            CloseDialog(() => Call(Main.Instance, "btn_showReset_Click", null, null), DialogResult.Yes);
            Assert.Empty(Test.Instance.TestObjects);
            Assert.Empty(Run(() => tree.Root.Children));
        }

        [Fact]
        public void StartingWithNothingCheckedGivesAMessageAndNoRun()
        {
            Run(() => Preparation().Clear());
            Load(TargetDll);
            // The assembly is loaded but nothing is checked, so starting gives a message and opens
            // no result panel.
            string message = CloseDialog(() => Call(Main.Instance, "tsbtn_startTest_Click", null, null));
            Assert.EndsWith(CrashTest.Net.Properties.Resources.ResourceManager.GetString("NoObjectsAvailable"), message);
            Assert.False(Run(() => Main.Instance.DockPanel.Contents.OfType<ResultDialog>().Any()));
        }

        [Fact]
        public void CheckedAssemblyIsCrashTestedAndTheCountedExceptionsAreShown()
        {
            Run(() => Preparation().Clear());
            Load(TargetDll);
            var node = AssemblyNode("Target");
            // The type nodes are listed in this order.
            Assert.Equal(new[] { "Box`1", "Calculator", "Tools" }, node.Nodes.Select(n => n.Text));
            Run(() =>
            {
                node.CheckState = CheckState.Checked;
                Call(Preparation(), "SetParentAndChildCheckedState", node);
                // The whole assembly is checked and started. The test then waits for the run to
                // finish before reading the results.
                Preparation().StartTest();
            });
            Test.Instance.WaitForFinishingTest();

            var results = Test.Instance.TestResults;
            // Each exception comes from the Target code: b == 0 in Divide, null text in Length,
            // and null text in Check.
            Assert.Contains(results, r => r.MethodName == "Divide" && r.Exception is DivideByZeroException);
            Assert.Contains(results, r => r.MethodName == "Length" && r.Exception is NullReferenceException);
            Assert.Contains(results, r => r.MethodName == "Check" && r.Exception is ArgumentNullException);
            // A public member is neither protected nor private.
            Assert.DoesNotContain(results, r => r.MethodName == "Divide" && r.Access.HasFlag(AccessModifier.PRIVATE));
            // The worker's output never stops it, and every sandbox is released when its worker ends.
            Assert.Contains(results, r => r.MethodName == "Chatter");
            // Chatter writes 1 << 17 = 131072 characters when loud, and its run must still finish
            // without an exception.
            Assert.DoesNotContain(results, r => r.MethodName == "Chatter" && r.HasException);
            // No sandbox entry may stay in the list after the run.
            Assert.Empty(Utils.SandboxInterface.sandBoxes);
            // The sandboxes find the tested assembly by its full name; a plain name finds nothing.
            var loaded = new System.Collections.Specialized.StringCollection { TargetDll };
            // The resolver is called with the loaded-path list as sender. It must return an
            // assembly only for the full assembly name.
            Assert.NotNull(Utils.Reflections.CurrentDomain_AssemblyResolve(loaded, new ResolveEventArgs(System.Reflection.AssemblyName.GetAssemblyName(TargetDll).FullName)));
            Assert.Null(Utils.Reflections.CurrentDomain_AssemblyResolve(loaded, new ResolveEventArgs("Target")));
            var shown = Run(() =>
            {
                // The last result panel in the dock contents is read and then closed.
                var dialog = Main.Instance.DockPanel.Contents.OfType<ResultDialog>().Last();
                var rows = ((TreeModel)Field<TreeViewAdv>(dialog, "tv_results").Model).Nodes.Cast<TestResultNode>().ToList();
                dialog.Close();
                return rows;
            });
            // Rows show the exception message and the arguments used, and Upper's row lists its
            // null argument as null.
            Assert.Contains(shown, n => n.Text.StartsWith("Divide") && n.ExceptionText == new DivideByZeroException().Message);
            Assert.Contains(shown, n => n.Text.StartsWith("Upper") && n.UsedParametersAsString == "null");
            // ArgumentNullException does not count by default.
            Assert.DoesNotContain(shown, n => n.Text.StartsWith("Check"));
            // The sandbox's warning reaches this process's log panel.
            Assert.Contains(Log(), l => l.Contains("IntPtr"));
        }
    }
}
