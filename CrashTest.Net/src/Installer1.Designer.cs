using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;

namespace CrashTest.Net
{
    [RunInstaller(true)]
    internal class Installer1 : Installer
    {
        private IContainer components;

        public Installer1()
        {
            InitializeComponent();
        }

        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            base.Uninstall(savedState);

            var assembly = Assembly.GetExecutingAssembly();

            var directoryName = Path.GetDirectoryName(assembly.Location);

            if (Directory.Exists(Path.Combine(directoryName, "Logs")))
            {
                Directory.Delete(Path.Combine(directoryName, "Logs"), true);
            }

            if (File.Exists(Path.Combine(directoryName, EquivalenceClass<int>.FileName)))
            {
                File.Delete(Path.Combine(directoryName, EquivalenceClass<int>.FileName));
            }

            if (File.Exists(Path.Combine(directoryName, "DockPanel.config")))
            {
                File.Delete(Path.Combine(directoryName, "DockPanel.config"));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
