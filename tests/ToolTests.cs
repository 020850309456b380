/*
 * Exercises the program's outside entry points: a build task under xbuild, the update library, the
 * installer's uninstall step, the sandbox's equivalence loader, and the sandbox executable started
 * on its own. RunProcess starts a tool in the output folder and returns all of its standard
 * output. Wait polls a condition for about twenty seconds. The sandbox loader test moves the
 * per-user folder aside and puts it back in finally.
 */
using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CrashTest.Net;
using Xunit;

namespace CrashTest.Net.Tests
{
    /// <summary>
    /// The build step under xbuild, the update library, the uninstall cleanup and the sandbox
    /// program started on its own.
    /// </summary>
    public class ToolTests : App
    {
        /// <summary>
        /// Reads all output before WaitForExit. Waiting first could block for good once the child
        /// fills the output pipe.
        /// </summary>
        static string RunProcess(string file, string arguments)
        {
            var start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = Bin };
            // Its own per-user folder, so its log does not take over this process's log file.
            start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(Path.GetTempPath(), "build-step");
            var process = Process.Start(start);
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        /// <summary>
        /// Polls up to 100 times at 200 ms, about 20 seconds. It checks once more at the end, so a
        /// condition met during the last sleep still counts.
        /// </summary>
        static bool Wait(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(200);
            return condition();
        }

        [Fact]
        public void BuildStepReportsTheProjectAndStopsAtTheExpressRefusal()
        {
            // The project is built through the public Interface API rather than the dialogs.
            Test.Instance.Clear();
            var api = new Interface();
            api.AddTestObject(Assembly.LoadFile(TargetDll));
            string project = Path.Combine(Path.GetTempPath(), "build.ctn");
            api.SaveProject(project);
            string build = Path.Combine(Path.GetTempPath(), "crashtest.proj");
            // A one-target MSBuild project that loads the task from the program's exe and passes
            // the project path in the Ctn property.
            File.WriteAllText(build, "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\" DefaultTargets=\"CrashTest\">"
                + "<UsingTask TaskName=\"CrashTestTask.CrashTestTask\" AssemblyFile=\"" + Path.Combine(Bin, "CrashTest.Net.exe") + "\" />"
                + "<Target Name=\"CrashTest\"><CrashTestTask ProjectFile=\"$(Ctn)\" Verbose=\"true\" /></Target></Project>");

            string output = RunProcess("xbuild", build + " /p:Ctn=" + project);
            // The task must report the single assembly and then fail the build at the Express
            // refusal.
            Assert.Contains("Starting crashtest on 1 assemblies.", output);
            Assert.Contains("This is the Express Edition.", output);
            Assert.Contains("Build FAILED.", output);

            // A missing project file must be named in the output and stop the build before any
            // test starts.
            output = RunProcess("xbuild", build + " /p:Ctn=/nowhere/missing.ctn");
            Assert.Contains("missing.ctn", output);
            Assert.DoesNotContain("Starting crashtest", output);
            Assert.Contains("Build FAILED.", output);
        }

        [Fact]
        public void UpdateUnpacksTheEmbeddedUpdaterAndStartsItWithChannelAndProgramName()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CrashTest.Net/Update");
            string record = Path.Combine(folder, "Update.args.txt");
            File.Delete(record);
            // The first argument is the channel, and the second is the updater's path under local
            // application data.
            TalneLin.UpdateLibrary.HandleUpdate.Update("crashtestupdate/noGuid", "CrashTest.Net/Update/Update.exe");
            Assert.True(File.Exists(Path.Combine(folder, "Update.exe")));
            // The record file appears only after the started updater has run in its own process,
            // so it is polled until it has two lines.
            Assert.True(Wait(() => File.Exists(record) && File.ReadAllLines(record).Length == 2));
            // Those two lines are the channel and the entry assembly's name.
            Assert.Equal(new[] { "crashtestupdate/noGuid", Assembly.GetEntryAssembly().GetName().Name }, File.ReadAllLines(record));
        }

        [Fact]
        public void UninstallRemovesLogsEquivalenceFileAndLayout()
        {
            Directory.CreateDirectory(Path.Combine(Bin, "Logs"));
            File.WriteAllText(Path.Combine(Bin, "DockPanel.config"), "");
            // Makes sure the equivalence file exists before uninstall, as the next assert
            // confirms.
            EquivalenceClass<object>.GetEquivalenceClasses();
            Assert.True(File.Exists(EquivalenceClass<int>.FileName));

            // What installutil /uninstall does: every [RunInstaller(true)] type of the program.
            foreach (Type type in typeof(Test).Assembly.GetTypes().Where(t => t.GetCustomAttributes(typeof(System.ComponentModel.RunInstallerAttribute), false).Length > 0))
                ((Installer)Activator.CreateInstance(type)).Uninstall(null);

            // Uninstall must remove the Logs folder, the layout file and the equivalence file.
            Assert.False(Directory.Exists(Path.Combine(Bin, "Logs")));
            Assert.False(File.Exists(Path.Combine(Bin, "DockPanel.config")));
            Assert.False(File.Exists(EquivalenceClass<int>.FileName));
        }

        [Fact]
        public void SandboxSeedsTheEquivalenceFileWhenThePerUserFolderIsMissing()
        {
            // The sandbox's generic class is reached by reflection and closed over object.
            Type classes = typeof(Sandbox.IpcClient).Assembly.GetType("CrashTest.Net.Sandbox.EquivalenceClass`1").MakeGenericType(typeof(object));
            string folder = Path.GetDirectoryName((string)classes.GetField("FileName").GetValue(null));
            Directory.CreateDirectory(folder);
            // Moving the folder aside leaves it missing, so the load must create it and seed the
            // file.
            Directory.Move(folder, folder + ".aside");
            // Its log goes to this process's log instead of to a host over remoting.
            Sandbox.IpcClient.serverSB = (Utils.SandboxInterface.SandBox)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Utils.SandboxInterface.SandBox));
            try
            {
                var loaded = (System.Collections.IList)classes.GetMethod("GetEquivalenceClasses").Invoke(null, null);
                Assert.NotEmpty(loaded);
                Assert.True(File.Exists(Path.Combine(folder, "equivalence.xml")));
            }
            finally
            {
                Sandbox.IpcClient.serverSB = null;
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
                // Whatever the load created is deleted before the original folder returns.
                Directory.Move(folder + ".aside", folder);
            }
        }

        [Fact]
        public void SandboxProgramWithoutItsArgumentsStartsTheMainProgram()
        {
            // Lists the ids of processes whose command line contains the main exe name, read from
            // /proc. Processes that vanish mid-read are skipped.
            Func<int[]> mainPrograms = () => Directory.GetDirectories("/proc").Select(d => Path.GetFileName(d)).Where(d => d.All(char.IsDigit))
                .Where(d => { try { return File.ReadAllText("/proc/" + d + "/cmdline").Contains("CrashTest.Net.exe"); } catch (IOException) { return false; } })
                .Select(int.Parse).ToArray();
            var before = mainPrograms();
            // Not redirected: the started program keeps the output open.
            Process.Start(new ProcessStartInfo("mono", "CrashTest.NetCLR.exe") { UseShellExecute = false, WorkingDirectory = Bin }).WaitForExit();
            // Any new matching process counts, and each one is killed afterwards.
            Assert.True(Wait(() => mainPrograms().Except(before).Any()));
            foreach (int id in mainPrograms().Except(before))
                Process.GetProcessById(id).Kill();
        }
    }
}
