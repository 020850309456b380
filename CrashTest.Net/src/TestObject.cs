/*
 * Wraps one reflected item (an assembly, type, constructor or method) in a serializable record
 * that also holds child lists and links back to its assembly and type records. Assigning a
 * non-null reflection value raises the matching Is flag, and no later assignment lowers it.
 * TestObjectNode's check state sets IsInTest. Equals compares the flags, IsInTest, OriginalType
 * and the reflection members, while GetHashCode mixes only the four reflection members. Dispose
 * sets every reference field to null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CrashTest.Net
{
    [Serializable]
	public class TestObject : IDisposable
	{
		private System.Reflection.Assembly assembly;
		private System.Type type;
		private System.Reflection.MethodInfo methodInfo;
		private System.Reflection.ConstructorInfo constructorInfo;

        //Constructors
		public TestObject()
		{
			// Child lists start empty so items can be added at once; Dispose later sets them to
			// null.
			Types = new List<TestObject>();
			Constructors = new List<TestObject>();
			Methods = new List<TestObject>();
			IsInTest = false;
		}
		
        //Properties
        public bool IsAssembly { get; private set; }
        
        public bool IsType { get; private set; }

		public bool IsConstructor { get; private set; }

		public bool IsMethod { get; private set; }

		public bool IsInTest { get; set; }

		public List<TestObject> Types { get; set; }

		public List<TestObject> Constructors { get; set; }

		public List<TestObject> Methods { get; set; }

		public TestObject AssemblyObject { get; set; }

		public TestObject TypeObject { get; set; }

		public System.Reflection.Assembly Assembly
		{
			get { return assembly; }
			set
			{
				assembly = value;
				// A null value clears the field but leaves IsAssembly unchanged; the Type,
				// MethodInfo and ConstructorInfo setters follow the same rule.
				if (value == null)
					return;
				IsAssembly = true;
			}
		}

		public System.Type Type
		{
			get { return type; }
			set
			{
				type = value;
				if (value == null)
					return;
				IsType = true;
			}
		}

		public System.Type OriginalType { get; set; }

		public System.Reflection.MethodInfo MethodInfo
		{
			get { return methodInfo; }
			set
			{
				methodInfo = value;
				if (value == null)
					return;
				IsMethod = true;
			}
		}

		public System.Reflection.ConstructorInfo ConstructorInfo
		{
			get { return constructorInfo; }
			set
			{
				constructorInfo = value;
				if (value == null)
					return;
				IsConstructor = true;
			}
		}
        
		public override bool Equals(object obj)
		{
			bool equal = true;

			TestObject o = obj as TestObject;
			// A null or non-TestObject argument is compared against a blank instance, so new
			// TestObject().Equals(null) returns true.
			if (o == null)
				o = new TestObject();

			equal &= this.IsAssembly == o.IsAssembly;
			equal &= this.Assembly == o.Assembly;
			equal &= this.IsType == o.IsType;
			equal &= this.Type == o.Type;
			equal &= this.IsMethod == o.IsMethod;
			equal &= this.MethodInfo == o.MethodInfo;
			equal &= this.IsConstructor == o.IsConstructor;
			equal &= this.ConstructorInfo == o.ConstructorInfo;
			equal &= this.IsInTest == o.IsInTest;
			equal &= this.OriginalType == o.OriginalType;
			return equal;
		}

		/// <summary>
		/// Flags, IsInTest and OriginalType are left out, so toggling IsInTest changes the Equals
		/// result but keeps the hash; null members add 0.
		/// </summary>
		public override int GetHashCode()
		{
            // Built from members that Equals compares, so equal instances hash alike.
            return (Assembly == null ? 0 : Assembly.GetHashCode()) ^ (Type == null ? 0 : Type.GetHashCode())
                ^ (MethodInfo == null ? 0 : MethodInfo.GetHashCode()) ^ (ConstructorInfo == null ? 0 : ConstructorInfo.GetHashCode());
		}

        public void Dispose()
        {
			this.TypeObject = null;
			this.AssemblyObject = null;
			this.Methods = null;
			this.Constructors = null;
			this.Types = null;
			this.assembly = null;
			this.type = null;
			this.OriginalType = null;
			this.methodInfo = null;
			this.constructorInfo = null;
        }
    }
}
