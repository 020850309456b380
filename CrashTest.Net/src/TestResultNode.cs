/*
 * Wraps a TestResult as a tree node for display. Setting the result copies its parameter strings
 * into the node and builds the node text from the method name and the parameters. Source and
 * ExceptionText are computed anew on each read from the stored result: Source searches the
 * exception's stack trace for the frame of the tested type and method and extracts a file and line
 * fragment, while ExceptionText flattens the message onto one line. Both return an empty string
 * when no result is attached.
 */
using System;
using System.Linq;
using Aga.Controls.Tree;
using System.IO;
using System.Text.RegularExpressions;

namespace CrashTest.Net
{
    /// <summary>
    /// Ein Testergebnis als TreeNode-Objekt; Speichert auch auch ein Objekt des Typs <class>TestResult</class>, 
    /// in welchem das Ergebnis gespeichert wird.
    /// </summary>
    class TestResultNode : Aga.Controls.Tree.Node
    {
        #region Debug

        /// <summary>
        /// Backing field for UnderlayingResultObject; stays null for a node built without a result.
        /// </summary>
        private TestResult underlayingResultObject = null;
        #endregion


        #region Constructors
        public TestResultNode()
        {

            // Both strings start empty, so a node built without a result, or from a null one,
            // shows empty parameter text instead of null.
            this.ParameterString = string.Empty;
            this.UsedParametersAsString = string.Empty;
        }


        public TestResultNode(TestResult result)
            : this()
        {

            // A null result leaves the node with no result and no Text set here.
            if (result == null)
                return;

            this.UnderlayingResultObject = result;

        }


        #endregion

        #region Properties
        public String ParameterString
        {
            get;
            private set;
        }

        public string UsedParametersAsString
        {
            get;
            private set;
        }


        public TestResult UnderlayingResultObject
        {
            get { return underlayingResultObject; }
            set
            {
                // The field is stored before the null check, so assigning null detaches the result
                // but keeps the previous strings and Text.
                this.underlayingResultObject = value;
                if (value == null)
                    return;
                this.ParameterString = underlayingResultObject.ParameterString;
                this.UsedParametersAsString = underlayingResultObject.UsedParameters;
                // Example: MethodName "Add" with ParameterString "1, 2" gives the text "Add (1,
                // 2)".
                this.Text = UnderlayingResultObject.MethodName + " (" + ParameterString + ")";

            }
        }

        /// <summary>
        /// Gibt die Klasse und Methode zurück, in welcher die Ausnahme aufgetreten ist; oder string.Empty, falls kein Fehler aufgetreten ist.
        /// </summary>
        public String Source
        {
            get
            {
                // Empty when there is no result or when neither a method nor a constructor
                // exception was recorded.
                if (this.UnderlayingResultObject == null || (!UnderlayingResultObject.HasException && !UnderlayingResultObject.HasConstructorException))
                    return string.Empty;

                // The method exception wins; the constructor exception is used only when Exception
                // is null.
                System.Exception ex = UnderlayingResultObject.Exception ?? UnderlayingResultObject.ConstructorException;
                if (string.IsNullOrEmpty(ex.StackTrace))
                    return "Keine Debug-Informationen vorhanden";

                using (System.IO.StringReader rd = new StringReader(ex.StackTrace))
                {
                    string methodNoParamsAsString = this.UnderlayingResultObject.MethodName;
                    string typeAsString = this.UnderlayingResultObject.TypeName;

                    string currentLine = string.Empty;
                    while ((currentLine = rd.ReadLine()) != null)
                    {
                        // Only a frame containing "Type.Method(" counts, e.g. "Calc.Add(" for
                        // TypeName "Calc" and MethodName "Add"; frames of other methods are
                        // skipped.
                        if (currentLine.Contains(typeAsString + "." + methodNoParamsAsString + "("))
                        {
                            Regex reg = new Regex(@"\w:\\[\W?\w+]+:\w+\s\d+");
                            var matches = reg.Matches(currentLine);
                            if (matches.Count <= 0)
                                continue;
                            return matches[0].Value;

                        }
                    }
                }
                // Reached when no frame names the tested method together with a file position.
                return "Keine Debug-Informationen vorhanden";
            }
        }

        /// <summary>
        /// Gibt die Exception als String zurück
        /// </summary>
        public String ExceptionText
        {
            get
            {
                if (this.UnderlayingResultObject == null)
                    return string.Empty;

                // Unlike Source, the choice here depends on HasException, so the constructor
                // exception is used only when HasException is false.
                System.Exception ex = this.UnderlayingResultObject.HasException ? this.UnderlayingResultObject.Exception : this.UnderlayingResultObject.ConstructorException;
                if (ex == null)
                    return string.Empty;

                // Only "\n" is replaced, so the message fits one line; any "\r" stays.
                return ex.Message.Replace("\n", " ");

            }
        }
        #endregion
    }
}
