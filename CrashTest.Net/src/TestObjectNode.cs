/*
 * Shows one TestObject as a node in an Aga.Controls tree. Assigning the object sets the node's
 * Text from the assembly, type or member name. For constructors and methods it also fills the
 * accessor and parameter strings through Test helpers. Checking the node writes IsInTest back to
 * the object, and a real change to GenericType raises GenericChanged.
 */
using System;
using System.Linq;
using System.Reflection;

namespace CrashTest.Net
{
    class TestObjectNode : Aga.Controls.Tree.Node
    {
        // Events
        public delegate void genericChangedDelegate(TestObjectNode sender, EventArgs e);
        public event genericChangedDelegate GenericChanged;

        //Fields
        TestObject underlayingTestObject;
        private string genericType;

        //Constructors
        private TestObjectNode()
        {
            this.ParameterString = string.Empty;
            this.ReturnTypeString = string.Empty;
            // Goes through the property, so genericType moves from null to this value and raises
            // GenericChanged, which has no handlers yet.
            this.GenericType = "System.Object";
        }
        public TestObjectNode(TestObject testObject)
            : this()
        {
            if (testObject == null)
                return;

            UnderlayingTestObject = testObject;
        }

        //Properties
        public override System.Windows.Forms.CheckState CheckState
		{
			get
			{
				return base.CheckState;
			}
			// Any state other than Unchecked, including Indeterminate, puts the object in test.
			set
			{
				base.CheckState = value;
				if (value == System.Windows.Forms.CheckState.Unchecked)
					this.UnderlayingTestObject.IsInTest = false;
				else
					this.UnderlayingTestObject.IsInTest = true;
			}
		}
        public TestObject UnderlayingTestObject
        {
            get { return underlayingTestObject; }
            set
            {
                // The checks run in order and each one can overwrite Text; a constructor's Text
                // becomes its reflected name, such as .ctor.
                underlayingTestObject = value;
                if (this.underlayingTestObject.IsAssembly)
                    this.Text = underlayingTestObject.Assembly.GetName().Name;

                if (this.underlayingTestObject.IsType)
                    this.Text = underlayingTestObject.Type.Name;

                if (this.underlayingTestObject.IsConstructor)
                    this.SetProperties(underlayingTestObject.ConstructorInfo);

                if (this.underlayingTestObject.IsMethod)
                {
                    this.SetProperties(underlayingTestObject.MethodInfo);
                    // Only methods set a return string; constructors keep the empty default.
                    this.ReturnTypeString = underlayingTestObject.MethodInfo.ReturnParameter.ToString();
                }
            }
        }
        public string ParameterString { get; private set; }
        public string ReturnTypeString { get; private set; }
        /// <summary>
        /// Not defaulted, so it stays null for assembly and type nodes.
        /// </summary>
        public string AccessorString { get; private set; }
        public string GenericType
        {
            get { return genericType; }
            set
            {
                if (this.genericType != value)
                {
                    this.genericType = value;
                    OnGenericChanged(this, EventArgs.Empty);
                }
            }
        }

        //Event methods
        /// <summary>
        /// Sets the node's properties from the System.Reflection.MethodBase object.
        /// </summary>
        private MethodBase SetProperties(MethodBase objectBase)
        {
            // A null argument returns at once and leaves Text and the strings untouched.
            if (objectBase == null)
                return objectBase;
            
            this.Text = objectBase.Name;
            this.AccessorString = Test.GetAccessType(objectBase);
            this.ParameterString = Test.GetParameters(objectBase);
            return objectBase;
        }
        public void OnGenericChanged(TestObjectNode sender, EventArgs e)
        {
            if (this.GenericChanged != null)
                this.GenericChanged(sender, e);
        }
    }
}
