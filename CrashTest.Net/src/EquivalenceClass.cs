/*
 * Keeps, for one element type, a list of sample values and a flag read from and written to a null
 * attribute, and stores every such list in a single XML file. GetEquivalenceClasses seeds that
 * file from an embedded resource on first use. It then builds one closed EquivalenceClass for each
 * element whose name resolves to a type, parsing each child's text into a value.
 * SaveEquivalenceClasses writes the same layout back, so the two must agree on element names, the
 * null attribute and the Value children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

namespace CrashTest.Net
{
    [Serializable]
    internal class EquivalenceClass<T> : IEquivalenceClass
    {
        private List<T> values;

        public Type Type
        {
            get;
            set;
        }

        /// <summary>
        /// Read from the element's null attribute by GetEquivalenceClasses and written back as True
        /// or False by SaveEquivalenceClasses.
        /// </summary>
        public bool HasNull
        {
            get;
            set;
        }

        public List<T> Values
        {
            get { return this.values; }
            private set { this.values = value; }
        }

        /// <summary>
        /// Type is set to typeof(T) here, and GetEquivalenceClasses relies on it for its final sort
        /// by name.
        /// </summary>
        public EquivalenceClass()
        {
            this.Values = new List<T>();
            this.Type = typeof(T);
        }

        /// <summary>
        /// Static initializers run in textual order, so this must stay above FileName, which
        /// combines it. If the two were swapped, Path.Combine would receive null and the type
        /// initializer would fail.
        /// </summary>
        private static string localDir = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        /// <summary>
        /// Each closed generic type gets its own copy of this field, but all compute the same path,
        /// so any T can be used to reach it.
        /// </summary>
        public static readonly string FileName = Path.Combine(localDir, "CrashTest.Net/equivalence.xml");

        /// <summary>
        /// Gets all equivalence classes from the equivalence.xml file
        /// </summary>
        /// <returns>List of IEquivalenceClass</returns>
        public static List<IEquivalenceClass> GetEquivalenceClasses()
        {
            var equivalenceClasses = new List<IEquivalenceClass>();

            var xmlDocument = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            xmlDocument.XmlResolver = null;
            var assembly = Assembly.GetExecutingAssembly();
            try
            {
                // On first use the embedded default is copied out and its directory is created, so
                // the file exists for the load below and for every later call.
                if (!File.Exists(FileName))
                {
                    using (var stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".equivalence.xml"))
                    using (var reader = XmlReader.Create(stream))
                        xmlDocument.Load(reader);

                    Directory.CreateDirectory(Path.GetDirectoryName(EquivalenceClass<T>.FileName));
                    xmlDocument.Save(EquivalenceClass<T>.FileName);
                }

                xmlDocument.Load(EquivalenceClass<T>.FileName);
            }
            catch(Exception ex)
            {
                // Any failure while seeding or loading yields an empty list instead of an
                // exception.
                Logger.Error(ex.Message);
                return new List<IEquivalenceClass>();
            }

            try
            {
                // The document's children include the XML declaration, which has no child nodes,
                // so in practice only the root element's children are visited.
                foreach (XmlNode rootNode in xmlDocument.ChildNodes)
                {
                    foreach (XmlNode equivalenceClassNode in rootNode.ChildNodes)
                    {
                        // Element names are type full names; Type.GetType resolves only types it
                        // can find without an assembly-qualified name, and the classes of other
                        // types are skipped.
                        var type = Type.GetType(equivalenceClassNode.Name);
                        // Comment nodes are named #comment and also resolve to null, so they are
                        // skipped here.
                        if (type == null)
                            continue;

                        // For an element named System.Int32 this builds EquivalenceClass<Int32>,
                        // so Values is a List<Int32>.
                        Type ec = typeof(EquivalenceClass<>).MakeGenericType(new Type[] { type });
                        
                        var equivalenceClass = (IEquivalenceClass)Activator.CreateInstance(ec);
                        
                        MethodInfo methodInfo = null;

                        // Takes the first public method named Parse with one parameter, in the
                        // order GetMethods returns them. When none is found, Convert.ChangeType
                        // decides below whether a text is accepted.
                        foreach (var method in type.GetMethods())
                        {
                            if(method.Name == "Parse" && method.GetParameters().Length == 1)
                            {
                                methodInfo = method;
                                break;
                            }
                        }

                        foreach (XmlAttribute xmlAttribute in equivalenceClassNode.Attributes)
                        {                            
                            if (xmlAttribute.Name == "null")
                            {
                                // bool.Parse accepts only true or false, in any case. Other text
                                // throws, and the outer catch then ends the whole load.
                                equivalenceClass.HasNull = bool.Parse(xmlAttribute.Value);
                            }
                        }

                        foreach (XmlNode valueNode in equivalenceClassNode.ChildNodes)
                        {
                            object obj = valueNode.InnerText;

                            // A value that fails to parse is logged and left out while the rest of
                            // the class still loads; for example, the text abc under System.Int32
                            // makes Int32.Parse throw.
                            try
                            {
                                if (methodInfo == null)
                                {
                                    Convert.ChangeType(obj, type);
                                    equivalenceClass.Values.Add(obj);
                                }
                                else
                                {
                                    obj = methodInfo.Invoke(type, new object[] { obj });
                                    equivalenceClass.Values.Add(obj);
                                }
                            }
                            catch(Exception ex)
                            {
                                // Invoke wraps whatever Parse throws in a
                                // TargetInvocationException, so the inner exception carries the
                                // useful message.
                                Logger.Error((ex.InnerException ?? ex).Message);
                            }
                        }

                        equivalenceClasses.Add(equivalenceClass.Sort());
                    }
                }
            }
            catch (Exception ex)
            {
                // Classes collected before a failure stay in the result and are still sorted and
                // returned.
                Logger.Error(ex.Message);
            }

            // Orders by short type name, not full name, so Boolean comes before Int32 whatever
            // their namespaces.
            equivalenceClasses.Sort((e1, e2) =>
                {
                    return e1.Type.Name.CompareTo(e2.Type.Name);
                });

            return equivalenceClasses;
        }

        /// <summary>
        /// Saves all equivalence classes to the equivalence.xml file
        /// </summary>
        /// <param name="list">List of IEquivalenceClass</param>
        public static void SaveEquivalenceClasses(List<IEquivalenceClass> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            // Overwrites the file with the layout GetEquivalenceClasses reads: a root element, one
            // element per class named by the type's full name, and Value children.
            using var xmlTextWriter = new XmlTextWriter(FileName, Encoding.UTF8);
            xmlTextWriter.Formatting = Formatting.Indented;

            xmlTextWriter.WriteStartDocument();

            xmlTextWriter.WriteStartElement("root");

            foreach (var equivalenceClass in list)
            {
                xmlTextWriter.WriteStartElement(equivalenceClass.Type.FullName);
                // bool.ToString gives True or False, which bool.Parse reads back.
                xmlTextWriter.WriteAttributeString("null", equivalenceClass.HasNull.ToString());

                foreach (var value in equivalenceClass.Values)
                {
                    xmlTextWriter.WriteStartElement("Value");
                    // Keeps a value of white space only, such as the char ' ', when it is read back.
                    xmlTextWriter.WriteAttributeString("xml", "space", null, "preserve");
                    // Loading passes this text to the type's Parse, so a value round-trips only if
                    // that Parse accepts its ToString output.
                    xmlTextWriter.WriteString(value.ToString());
                    xmlTextWriter.WriteEndElement();
                }

                xmlTextWriter.WriteEndElement();
            }

            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteEndDocument();

            xmlTextWriter.Close();
        }
        #region IEquivalenceClass Members

        /// <summary>
        /// Exposes the same list instance, so values added through the interface land in the typed
        /// list.
        /// </summary>
        IList IEquivalenceClass.Values
        {
            get { return this.Values; }
        }

        /// <summary>
        /// Sorts in place with the default comparer for T and returns this, which lets the loader
        /// sort and add a class in one expression.
        /// </summary>
        public IEquivalenceClass Sort()
        {
            Values.Sort();

            return this;
        }

        #endregion
    }
}
