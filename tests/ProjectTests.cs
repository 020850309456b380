/*
 * Saves a project with Test.Instance.Save and loads it back through the main window's shown
 * handler with PreLoadFile set. It then checks that the assembly, member check states and counted
 * exception types return. A second test passes a truncated file to Load and expects a log entry.
 */
using System;
using System.IO;
using System.Linq;
using Aga.Controls.Tree;
using CrashTest.Net;
using Xunit;

namespace CrashTest.Net.Tests
{
    /// <summary>
    /// Project files (.ctn): save, and load as the start argument does.
    /// </summary>
    public class ProjectTests : App
    {
        /// <summary>
        /// Finds one method's test object across all loaded assemblies by type name and method
        /// name. Single throws unless exactly one matches.
        /// </summary>
        static TestObject Member(string type, string name)
        {
            return Test.Instance.TestObjects.SelectMany(a => a.Types).Where(t => t.Type.Name == type)
                .SelectMany(t => t.Methods).Single(m => m.MethodInfo.Name == name);
        }

        [Fact]
        public void SavedProjectComesBackWithItsAssembliesCheckStatesAndExceptionTypes()
        {
            var preparation = Run(() => Field<PreparationDialog>(Main.Instance, "preparationDialog"));
            Run(() =>
            {
                preparation.Clear();
                // Clears the tree, adds the target assembly and rebuilds, so the members exist
                // before they are checked.
                Call(preparation, "AddFile", TargetDll);
                preparation.UpdateAll();
            });
            Member("Calculator", "Upper").IsInTest = true;
            Member("Tools", "Length").IsInTest = true;
            ExceptionManagement.Instance.SetExceptionValue(typeof(ArgumentException), true);
            string project = Path.Combine(Path.GetTempPath(), "project.ctn");
            Test.Instance.Save(project);
            // The project file is written as XML.
            Assert.StartsWith("<?xml", File.ReadAllText(project));

            // Everything the project holds is reset before the load, so the asserts after it can
            // only pass because of the load.
            Run(() => preparation.Clear());
            Main.Instance.LoadedAssemblies.Clear();
            ExceptionManagement.Instance.SetExceptionValue(typeof(ArgumentException), false);
            Main.Instance.PreLoadFile = project;
            Run(() => Call(Main.Instance, "Main_Shown", null, null));
            Main.Instance.PreLoadFile = null;

            Assert.True(Member("Calculator", "Upper").IsInTest);
            // Divide was never checked, so it must come back unchecked.
            Assert.False(Member("Calculator", "Divide").IsInTest);
            Assert.True(Member("Tools", "Length").IsInTest);
            Assert.True(ExceptionManagement.Instance.Contains(typeof(ArgumentException)));
            // The sandboxes find the project's assembly through this list.
            Assert.Contains(TargetDll, Main.Instance.LoadedAssemblies.Cast<string>());
            var tree = Field<TreeViewAdv>(preparation, "tv_testobjects");
            Assert.Equal("Target", Run(() => ((Node)tree.Root.Children.Single().Tag).Text));
            // Puts ArgumentException back to not counted, so the setting does not reach other
            // tests.
            ExceptionManagement.Instance.SetExceptionValue(typeof(ArgumentException), false);
        }

        [Fact]
        public void DamagedProjectFileEndsInTheLog()
        {
            string project = Path.Combine(Path.GetTempPath(), "damaged.ctn");
            // The element is left unclosed. The load must log the failure instead of throwing.
            File.WriteAllText(project, "<DataClass><Flags>kaputt");
            Run(() => Test.Instance.Load(project));
            Assert.Contains(Log(), l => l.Contains("Unbekannter Fehler"));
        }
    }
}
