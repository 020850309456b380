/*
 * Loads sample values for each of several types from an XML file in the user's local application
 * data folder, copying the file out of an embedded resource the first time, and turns each type
 * element into a sorted EquivalenceClass of that type. GetEquivalenceClasses resolves each element
 * name as a type, builds the matching closed generic class through reflection, reads an optional
 * "null" attribute into HasNull and parses each child's text with the type's one-argument Parse
 * method when one exists. A value that fails to parse is logged and skipped. A load failure
 * returns an empty list, while a failure during the walk keeps the classes built so far.
 */
using CrashTest.Net;
using System;
using System.Collections.Generic;

namespace CrashTest.Net.Sandbox
{
    [Serializable]
    class EquivalenceClass<T> : IEquivalenceClass
    {
        private static string localDir = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        /// <summary>
        /// Being static on a generic class, each closed EquivalenceClass&lt;T&gt; holds its own
        /// copy, but every copy computes the same path.
        /// </summary>
        public static readonly string FileName = System.IO.Path.Combine(localDir, "CrashTest.Net/equivalence.xml");
        
        public Type Type { get; set; }
        public bool HasNull { get; set; }
        public List<T> Values { get; private set; }

        public EquivalenceClass()
        {
            this.Values = new List<T>();
            this.Type = typeof(T);
        }

        public static List<IEquivalenceClass> GetEquivalenceClasses()
        {
            List<IEquivalenceClass> classes = new List<IEquivalenceClass>();

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, external entities and DTDs referenced by the file are not fetched
            // while loading.
            doc.XmlResolver = null;

            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

            try
            {
                // On first run the embedded "<assembly name>.equivalence.xml" is written to disk;
                // later runs read only the disk copy, so edits to it persist.
                if (!System.IO.File.Exists(EquivalenceClass<T>.FileName))
                {
                    using (var stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".equivalence.xml"))
                    using (var reader = System.Xml.XmlReader.Create(stream))
                        doc.Load(reader);
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(EquivalenceClass<T>.FileName));
                    doc.Save(EquivalenceClass<T>.FileName);
                }

                doc.Load(EquivalenceClass<T>.FileName);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                return new List<IEquivalenceClass>();
            }

            try
            {
                // Each child of a top-level node names a type in a form Type.GetType accepts, such
                // as System.Int32; an unresolvable name makes MakeGenericType throw, which ends
                // the walk in the outer catch.
                foreach (System.Xml.XmlNode sandboxNode in doc.ChildNodes)
                {
                    foreach (System.Xml.XmlNode typeNode in sandboxNode.ChildNodes)
                    {
                        Type type = Type.GetType(typeNode.Name);
                        Type genType = typeof(EquivalenceClass<>).MakeGenericType(type);
                        var ec = (IEquivalenceClass)Activator.CreateInstance(genType);

                        System.Reflection.MethodInfo method = null;
                        // The first one-parameter method named Parse that GetMethods reports is
                        // used, for example Int32.Parse(string) for System.Int32.
                        foreach (System.Reflection.MethodInfo m in type.GetMethods())
                        {
                            if (m.Name == "Parse" && m.GetParameters().Length == 1)
                            {
                                method = m;
                                break;
                            }
                        }

                        // Only the "null" attribute is read; bool.Parse throws on anything but
                        // true or false, which ends the walk.
                        foreach (System.Xml.XmlAttribute attr in typeNode.Attributes)
                        {
                            switch (attr.Name)
                            {
                                case "null":
                                    ec.HasNull = bool.Parse(attr.Value);
                                    break;
                            }
                        }

                        foreach (System.Xml.XmlNode valueNode in typeNode.ChildNodes)
                        {
                            object value = valueNode.InnerText;

                            try
                            {
                                // Without a Parse method, ChangeType checks convertibility, so
                                // text it rejects is logged and skipped.
                                if (method == null)
                                {
                                    Convert.ChangeType(value, type);
                                    ec.Values.Add(value);
                                }
                                else
                                {
                                    // Parse is static, so the target argument is ignored; its
                                    // exceptions arrive wrapped in TargetInvocationException,
                                    // which is why the inner message is logged below.
                                    value = method.Invoke(type, new object[] { value });
                                    ec.Values.Add(value);
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Error((ex.InnerException ?? ex).Message);
                            }
                        }

                        // Values are sorted with the default comparer of T before the class is
                        // stored.
                        classes.Add(ec.Sort());
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            // Classes are ordered by the short type name, so Int32 comes before String.
            classes.Sort((IEquivalenceClass e1, IEquivalenceClass e2) => {
                return e1.Type.Name.CompareTo(e2.Type.Name);
            });

            return classes;
        }

        /// <summary>
        /// The typed list is exposed as a non-generic IList so callers can work with any closed
        /// class through the interface.
        /// </summary>
        System.Collections.IList IEquivalenceClass.Values
        {
            get { return this.Values; }
        }

        public IEquivalenceClass Sort()
        {
            this.Values.Sort();
            return this;
        }
    }
}
