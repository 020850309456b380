/*
 * Gives each test class that derives from it one shared Windows Forms UI thread. The static
 * constructor starts an STA thread that runs a message loop, creates a hidden control on it as the
 * marshalling target, and shows the main window there once for the whole run. Run sends delegates
 * to that thread and waits for them, and CloseDialog and Log work through it. Field and Call reach
 * non-public members by reflection. CloseDialog answers a modal dialog from inside the UI thread's
 * own loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CrashTest.Net;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CrashTest.Net.Tests
{
    /// <summary>
    /// The program as it runs: one UI thread with a message loop, the main window shown on it
    /// with the terms already accepted.
    /// </summary>
    public class App
    {
        /// <summary>
        /// The control is created on the UI thread, so Invoke on it runs a delegate on that thread.
        /// </summary>
        static readonly Control marshal;
        public static readonly string Bin = Path.GetDirectoryName(typeof(App).Assembly.Location);
        public static readonly string TargetDll = Path.Combine(Bin, "target", "Target.dll");

        static App()
        {
            // Invoke needs a handle, so the event holds the test thread back until the control's
            // handle exists on the UI thread. After WaitOne, the control written by that thread
            // can be read here.
            var ready = new ManualResetEvent(false);
            Control control = null;
            var thread = new Thread(() =>
            {
                control = new Control();
                control.CreateControl();
                ready.Set();
                // Application.Run with no form keeps the message loop going for the life of the
                // thread, and every later Invoke is served by it.
                Application.Run();
            });
            // Windows Forms needs a single-threaded apartment. A background thread does not keep
            // the test process alive once the tests end.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            marshal = control;
            // Creates the folder of the equivalence class file before anything writes to it.
            Directory.CreateDirectory(Path.GetDirectoryName(EquivalenceClass<int>.FileName));
            Program.IsRunningWithoutMSBuild = true;
            Run(() =>
            {
                CrashTest.Net.Properties.Settings.Default.agbsRead = true;
                Main.Instance.Show();
            });
        }

        public static T Run<T>(Func<T> function)
        {
            // Invoke blocks until the delegate has run on the UI thread and rethrows any exception
            // thrown there, so a failure surfaces in the calling test.
            return (T)marshal.Invoke(function);
        }

        public static void Run(Action action)
        {
            marshal.Invoke(action);
        }

        public static T Field<T>(object owner, string name)
        {
            // Only non-public instance fields visible on the runtime type are found, so a private
            // field declared in a base class is missed. A wrong name makes GetField return null,
            // which ends in a NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] arguments)
        {
            // The method is looked up by name alone, so an overloaded name throws
            // AmbiguousMatchException, and the arguments must match the parameters of the method
            // found.
            return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(owner, arguments);
        }

        /// <summary>
        /// Runs action on the UI thread and answers the first modal dialog it opens: with answer
        /// when given, else by closing it with result. Returns the dialog's caption and message.
        /// </summary>
        public static string CloseDialog(Action action, DialogResult result = DialogResult.Cancel, Action<Form> answer = null)
        {
            string seen = null;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            // Polls every 100 ms for a modal form. A ShowDialog inside action runs its own message
            // loop on the UI thread, and that loop delivers these ticks while action is still
            // blocked.
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null)
                    return;
                timer.Stop();
                FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                // A dialog without this non-public field adds an empty message, so caption Error
                // with message x gives "Error: x", and without the field it gives "Error: ".
                seen = dialog.Text + ": " + (text == null ? "" : text.GetValue(dialog));
                if (answer != null)
                {
                    // A custom answer must close the dialog itself; otherwise action never returns
                    // and Run blocks.
                    answer(dialog);
                    return;
                }
                dialog.DialogResult = result;
                dialog.Close();
            };
            Run(() =>
            {
                // The timer is started inside Run so that it belongs to the UI thread. If action
                // opens no modal dialog, the timer is disposed without having fired and null is
                // returned.
                timer.Start();
                action();
                timer.Dispose();
            });
            return seen;
        }

        /// <summary>
        /// The log panel's rows, newest last.
        /// </summary>
        public static string[] Log()
        {
            return Run(() =>
            {
                // Only the first ListView directly inside logPanel is read. Each row becomes its
                // subitems joined with a bar, so subitems Info and Started give "Info | Started".
                var list = Field<Control>(Main.Instance, "logPanel").Controls.OfType<ListView>().First();
                return list.Items.Cast<ListViewItem>().Select(i => string.Join(" | ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
            });
        }
    }
}
