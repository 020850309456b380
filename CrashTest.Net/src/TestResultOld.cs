/*
 * Pairs a result record with a tree node that turns it into display strings. TestResultOld stores
 * one call's exceptions, method and parameters, with setters that keep HasException and
 * ParameterString in step with the values assigned. TestResultNodeOld wraps a TestResult, not a
 * TestResultOld, and derives its Source and ExceptionText on every read. Both prefer the method
 * exception and fall back to the constructor exception.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace CrashTest.Net
{
    class TestResultNodeOld : Aga.Controls.Tree.Node
    {
        //Fields
        public TestResult underlayingResultObject;

        //Constructors
        public TestResultNodeOld()
        {
            ParameterString = string.Empty;
            UsedParametersAsString = string.Empty;
        }
        /// <summary>
        /// A null result leaves UnderlayingResultObject null, which makes Source and ExceptionText
        /// return empty strings.
        /// </summary>
        public TestResultNodeOld(TestResult result) : this()
        {
            if (result == null)
                return;

            UnderlayingResultObject = result;
        }

        //Properties
        public string ParameterString { get; private set; }
        public string UsedParametersAsString { get; private set; }
        public TestResult UnderlayingResultObject
        {
            get { return underlayingResultObject; }
            set { underlayingResultObject = value; }
        }
        public string Source
        {
            // Passing true to StackTrace asks for file and line data, which exists only where
            // debug symbols were found. Without them the first frame has no file name, and the
            // fixed message is returned.
            get
            {
                if (UnderlayingResultObject == null)
                    return string.Empty;

                if (!UnderlayingResultObject.HasException && !UnderlayingResultObject.HasConstructorException)
                    return string.Empty;

                var stacktrace = new StackTrace(UnderlayingResultObject.Exception == null ?
                    UnderlayingResultObject.ConstructorException : UnderlayingResultObject.Exception, true);
                // The first frame is the deepest call recorded for the exception, so it points
                // where the failure was thrown.
                var stackframe = stacktrace.GetFrame(0);
                if (stackframe == null || string.IsNullOrEmpty(stackframe.GetFileName()))
                    return @"Keine Debug-Informationen vorhanden";

                return stackframe.GetFileName() + " (" + stackframe.GetFileLineNumber() + ")";
            }
        }
        public string ExceptionText
        {
            get
            {
                if (UnderlayingResultObject == null)
                    return string.Empty;
                
                // When HasException is false this reads ConstructorException; a result that has
                // neither exception gives an empty text.
                var s = UnderlayingResultObject.HasException ?
                    UnderlayingResultObject.Exception.Message : UnderlayingResultObject.ConstructorException?.Message ?? string.Empty;
                // Line breaks become spaces so a multi-line message stays on one row of the tree.
                return s.Replace("\n", " ");
            }
        }
    }

    /// <summary>
    /// The Exception setter sets HasException to whether the value is non-null, and the Method
    /// setter recomputes ParameterString through Test.GetParameters on each assignment, so neither
    /// derived value needs setting by hand.
    /// </summary>
    [Serializable]
    class TestResultOld
    {
        //Fields
        private Exception exception;
        private Exception ctorException;
        private MethodBase method;
        
        //Constructors
        private TestResultOld()
        {
            HasConstructorException = false;
        }
        public TestResultOld(TestObject testObject) : this()
        {
            UnderlayingTestObject = testObject;
        }

        //Properties
        public bool HasException { get; private set; }
        public Exception Exception
        {
            get { return exception; }
            set
            {
                exception = value;
                HasException = exception != null;
            }
        }
        public bool HasConstructorException { get; set; }
        public Exception ConstructorException
        {
            get { return ctorException; }
            set
            {
                ctorException = value;
                HasConstructorException = true;
            }
        }
        public object[] UsedParameters { get; set; }
        public MethodBase Method
        {
            get { return method; }
            set
            {
                method = value;
                ParameterString = Test.GetParameters(value);
            }
        }
        public TestObject UnderlayingTestObject { get; private set; }
        public string ParameterString { get; private set; }
    }
}
