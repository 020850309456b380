using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Aga.Controls.Tree;

namespace CrashTest.Net
{
    /// <summary>
    /// Andockbares Fenster, das einen Testlauf zeigt: Fortschritt, aktuelle Methode und eine Zeile
    /// je Ergebnis mit einer Ausnahme, deren Typ in der Exceptionverwaltung gezählt wird.
    /// </summary>
    internal partial class ResultDialog : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        private readonly TreeModel model = new TreeModel();

        /// <summary>
        /// Anzahl der schon bearbeiteten Einträge von Test.Instance.TestResults
        /// </summary>
        private int processed;

        /// <summary>
        /// Anzahl der angezeigten Ergebnisse
        /// </summary>
        private int shown;

        /// <summary>
        /// Konstruktor; meldet sich an den Ereignissen des Tests an
        /// </summary>
        public ResultDialog()
        {
            InitializeComponent();
            tv_results.Model = model;
            Test.Instance.NewTestResult += Test_NewTestResult;
            Test.Instance.ReportProgress += Test_ReportProgress;
            Test.Instance.TestComplete += Test_TestComplete;
        }

        /// <summary>
        /// Meldet die Ereignisse wieder ab (beim Dispose, also beim Schließen)
        /// </summary>
        private void Unsubscribe()
        {
            Test.Instance.NewTestResult -= Test_NewTestResult;
            Test.Instance.ReportProgress -= Test_ReportProgress;
            Test.Instance.TestComplete -= Test_TestComplete;
        }

        /// <summary>
        /// Die Ereignisse kommen von Worker- und Remoting-Threads; sie werden auf den UI-Thread
        /// umgeleitet, solange das Fenster ein Handle hat.
        /// </summary>
        private void Post(MethodInvoker action)
        {
            if (IsDisposed || !IsHandleCreated)
                return;
            try
            {
                BeginInvoke(action);
            }
            catch (InvalidOperationException)
            {
                // Handle destroyed or form disposed in the meantime.
            }
        }

        private void Test_NewTestResult(object sender, EventArgs e)
        {
            Post(AddNewResults);
        }

        private void Test_ReportProgress(object sender, EventArguments e)
        {
            Post(delegate
            {
                pb_progress.Value = Math.Max(0, Math.Min(100, e.Percent));
                lbl_current.Text = e.CurrentType + "." + e.CurrentMethod;
            });
        }

        /// <summary>
        /// Kommt bei einem Abbruch doppelt (AbortTest und Ende des Laufs); das erste beendet die
        /// Anzeige, denn nach einem Abbruch werden keine Ergebnisse mehr angenommen.
        /// </summary>
        private void Test_TestComplete(object sender, EventArgs e)
        {
            Unsubscribe();
            Post(delegate
            {
                AddNewResults();
                pb_progress.Value = 100;
                btn_abort.Enabled = false;
                lbl_current.Text = string.Format(new ComponentResourceManager(typeof(ResultDialog)).GetString("DoneFormat"), shown);
            });
        }

        /// <summary>
        /// Übernimmt die seit dem letzten Aufruf neu hinzugekommenen Ergebnisse
        /// </summary>
        private void AddNewResults()
        {
            List<TestResult> results = Test.Instance.TestResults;
            List<TestResult> fresh;
            // Workers add under Monitor on the same list.
            lock (results)
            {
                if (processed > results.Count)
                    processed = 0;
                fresh = results.GetRange(processed, results.Count - processed);
                processed = results.Count;
            }
            foreach (TestResult result in fresh)
            {
                if (!IsShown(result))
                    continue;
                TestResultNode node = new TestResultNode(result);
                node.Image = result.Image;
                model.Nodes.Add(node);
                shown++;
            }
        }

        /// <summary>
        /// Die Regel von Interface.RunTest: ein Ergebnis mit Ausnahme wird gezeigt, wenn jede
        /// seiner Ausnahmen von einem Typ ist, den die Exceptionverwaltung zählt.
        /// </summary>
        private static bool IsShown(TestResult result)
        {
            return (result.HasException || result.HasConstructorException)
                && (!result.HasException || Counts(result.Exception))
                && (!result.HasConstructorException || Counts(result.ConstructorException));
        }

        private static bool Counts(Exception ex)
        {
            return ex != null && ExceptionManagement.Instance.Contains(ex.GetType());
        }

        private void btn_abort_Click(object sender, EventArgs e)
        {
            btn_abort.Enabled = false;
            Test.Instance.AbortTest();
        }
    }
}
