using System;
using System.Reflection;
using System.Drawing;
using System.Reflection.Emit;

namespace CrashTest.Net
{
    /// <summary>
    /// Das Ergebnis des Tests für eine spezifische Methode. Das TestResult-Objekt wird mitsamt des durch die Methode
    /// verursachten Fehlers/Ausnahmen als Test-Ergebnis angehangen
    /// </summary>
    [Serializable]
    public class TestResult
    {

        /// <summary>
        /// Wird die in der Sandbox aufgetretene Exception, oder null, zurückgeben
        /// </summary>
        System.Exception exception;
        /// <summary>
        /// Set only through the Exception setter, so it stays true exactly while a non-null
        /// exception is stored.
        /// </summary>
        public Boolean HasException { get; private set; }
        public Exception Exception
        {
            get { return exception; }
            set { exception = value; HasException= (exception != null); }
        }

        System.Exception ctorException;
        public Boolean HasConstructorException { get; set; }
        public Exception ConstructorException
        {
            get { return ctorException; }
            // Unlike Exception, assigning null here still marks a constructor failure, so
            // HasConstructorException can be true with a null ConstructorException.
            set { ctorException = value; HasConstructorException = true; }
        }

        /// <summary>
        /// Gibt die verwendeten Parameter als STRING zurück.
        /// </summary>
        public string UsedParameters { get; set; }
        public AccessModifier Access { get; set; }
        public string MethodName { get; set; }
        public Image Image
        {
            get {
                // Constructor results show the declaring type's icon, method results the method
                // icon, both chosen by Access.
                if (!this.IsConstructorResult)
                    return Test.GetMethodImage(this.Access);
                else
                    return Test.GetTypeImage(this.Access);


            }
        }

        public bool IsConstructorResult { get; set; }

        public bool IsMethodResult { get; set; }


        /// <summary>
        /// The parameterless constructor is private but still present, so the serializer and the
        /// null-argument path share one starting state.
        /// </summary>
        private TestResult() {
            HasConstructorException = false;
        }
        public TestResult(TestObject testObject)
            : this()
        {

            // A null test object yields an empty result; TestInSandbox relies on this when a
            // worker crashes before reporting any test.
            if (testObject == null)
                return;

            IsConstructorResult = testObject.IsConstructor;
            IsMethodResult = testObject.IsMethod;
            Type targetType = null;

            if (IsConstructorResult)
            {
                targetType = testObject.ConstructorInfo.DeclaringType;
                // The checks run in order and the first match wins, so a non-public sealed type is
                // reported as PRIVATE and never as SEALED; nested types are non-public through
                // their own flags.
                if (targetType.IsNotPublic || targetType.IsNestedPrivate || targetType.IsNestedAssembly)
                {
                    Access = AccessModifier.PRIVATE;
                }
                else if (targetType.IsNestedFamily)
                {
                    Access = AccessModifier.PROTECTED;
                }
                else if (targetType.IsSealed)
                {
                    Access = AccessModifier.SEALED;
                }
                else
                {
                    Access = AccessModifier.PUBLIC;
                }
            }
            else if (IsMethodResult)
            {
                var method = testObject.MethodInfo;
                if (method.IsPrivate)
                {
                    Access = AccessModifier.PRIVATE;
                }
                else if (method.IsFamily)
                {
                    Access = AccessModifier.PROTECTED;
                }
                else
                {
                    Access = AccessModifier.PUBLIC;
                }

                // VIRTUAL is ORed onto the visibility flag, so a public virtual method holds
                // PUBLIC | VIRTUAL (16 | 1 = 17).
                if (method.IsVirtual)
                {
                    Access |= AccessModifier.VIRTUAL;
                }
            }

            if (testObject.AssemblyObject != null)
                AssemblyName = testObject.AssemblyObject.Assembly.GetName().Name;
            if (testObject.TypeObject != null)
                TypeName = testObject.TypeObject.Type.Name;
        }
        #region Properties


        public string AssemblyName { get; set; }

        public string TypeName { get; set; }


        /// <summary>
        /// The setter is private and no code in this class assigns it, so it stays null after
        /// construction.
        /// </summary>
        public String ParameterString { get; private set; }





        #endregion
    }
}
