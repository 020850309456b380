using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace CrashTest.Net
{
    /// <summary>
    /// Inhalt einer Projektdatei (.ctn): Suchoptionen, Assemblies mit den gewaehlten Typen,
    /// Konstruktoren und Methoden sowie die gewaehlten Exception-Typen.
    /// </summary>
    public class DataClass
    {
        /// <summary>
        /// Members found by reflection; Test's public, non-public and static flags switch parts of it.
        /// </summary>
        public BindingFlags Flags { get; set; } = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        public List<AssemblyString> Assembly { get; set; } = new List<AssemblyString>();

        /// <summary>
        /// Full names of the exception types that count.
        /// </summary>
        public List<string> Exceptions { get; set; } = new List<string>();

        /// <summary>
        /// Equivalence classes edited in the equivalence panel; they live in their own file.
        /// </summary>
        [XmlIgnore]
        public List<IEquivalenceClass> EquivalenceClasses { get; set; } = EquivalenceClass<object>.GetEquivalenceClasses();

        public void SetExceptions(Dictionary<Type, bool> exceptions)
        {
            Exceptions = exceptions.Where(e => e.Value).Select(e => e.Key.FullName).ToList();
        }

        public class AssemblyString
        {
            public string AssemblyLocation { get; set; }

            public List<TypeString> Types { get; set; } = new List<TypeString>();

            public class TypeString
            {
                public string Type { get; set; }

                public List<ConstructorString> Constructors { get; set; } = new List<ConstructorString>();

                public List<MethodString> Methods { get; set; } = new List<MethodString>();

                public class ConstructorString
                {
                    public List<string> ParameterTypes { get; set; } = new List<string>();

                    public bool IsInTest { get; set; }
                }

                public class MethodString
                {
                    public string Name { get; set; }

                    public List<string> ParameterTypes { get; set; } = new List<string>();

                    public bool IsInTest { get; set; }
                }
            }
        }
    }
}
