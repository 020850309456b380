using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Runtime.Remoting;

namespace CrashTest.Net.Utils
{
    /// <summary>
    /// Klasse, welche Helferfunktionen zur Verwendung von (generischen) Reflexion bereit stellt.
    /// </summary>
    static class Reflections
    {

        /// <summary>
        /// Wird aufgerufen, wenn eine Assembly nicht aufgelöst werden kann; sucht in den Verzeichnissen der geladenen
        /// Assemblies nach einer passenden Datei.
        /// </summary>
        /// <param name="args">Argumente, welche dem Handler für die Auflösung der Assembly übergeben werden.</param>
        public static Assembly CurrentDomain_AssemblyResolve(System.Collections.Specialized.StringCollection loadedAssemblies, ResolveEventArgs args)
        {

            // Every dll and exe below the folder of each loaded assembly is a candidate when its
            // file name starts with the simple name, the part of args.Name before the first comma
            // (all of it when there is none).
            var loadedFiles = from path in loadedAssemblies.OfType<string>()
                              from file in
                                  Directory.GetFiles(Path.GetDirectoryName(path), "*.dll", SearchOption.AllDirectories)
                                  .Concat(Directory.GetFiles(Path.GetDirectoryName(path), "*.exe", SearchOption.AllDirectories))
                              select new { path, file } into a
                              where Path.GetFileName(a.file).StartsWith(args.Name.Split(',')[0])
                              select a.file;

            foreach (var f in loadedFiles)
            {
                // The name is read before a candidate is loaded, so files that do not match stay
                // unloaded and files that are no .NET assembly are passed over. Only an exact
                // full-name match counts, so version, culture and public key token must all agree.
                try
                {
                    if (AssemblyName.GetAssemblyName(f).FullName == args.Name)
                        return Assembly.LoadFile(f);
                }
                catch (BadImageFormatException)
                {
                }
                    
            }

            return null;
            
        }



        //Helferfunktionen zum Erstellen von Typen, welche generisch sind
        #region Generische Helferfunktionen
        /// <summary>
        /// Erzeugt den angebenenen Typ in bestimmbarer Form
        /// </summary>
        /// <param name="t">Der Typ, welcher genericisert werden soll</param>
        /// <returns>Den angegebenen und möglicherweise genericisierten Typ, oder null wenn ein Fehler auftritt</returns>
        static Type CreateGenericType(Type t)
        {
            return Reflections.CreateGenericType(t, null);
        }

        /// <summary>
        /// Erzeugt den angebenenen Typ in bestimmbarer Form
        /// </summary>
        /// <param name="t">Der Typ, welcher genericisert werden soll</param>
        /// <returns>Den angegebenen und möglicherweise genericisierten Typ, oder null wenn ein Fehler auftritt</returns>
        public static Type CreateGenericType(Type t, Type genericParameterType)
        {


            Type returnType = null;

            //Es wird im Falle eines genericischen Typs ein genericischer Typ erzeugt, bei welchen die generischen Argument dem Typen "object" zugeordnet werden
            //Dadurch wird das Durchspielen einer größeren Parameterkombinationsmenge unterschiedlicher generischer Typen umgangen, und nur der gemeinsame
            //Obertyp "object" verwendet, was ein generisches Verhalten durch die Testfunktionalität erwarten läßt
            if (t != null)
            {
                if (t.IsGenericType)
                {
                    List<Type> generictype = new List<Type>();
                    foreach (var generictypeargument in t.GetGenericArguments())
                    {
                        if (genericParameterType == null)
                        {
                            // Open parameters become object, and arguments that are already
                            // concrete are kept.
                            if (generictypeargument.IsGenericParameter)
                                generictype.Add(typeof(object));
                            else
                                generictype.Add(generictypeargument);
                        }
                        else
                        {
                            // When a substitute type is given, any constraint on a parameter leads
                            // to null, even a constraint the substitute would satisfy.
                            var constraints = generictypeargument.IsGenericParameter ? generictypeargument.GetGenericParameterConstraints() : Type.EmptyTypes;
                            if (constraints.Count() == 0)
                                generictype.Add(genericParameterType);
                            else
                            {

                                Logger.LogForUser("Generische Klassen mit Typeinschränkungen werden nicht unterstützt.");
                                return null;
                            }
                        }
                    }

                    try
                    {
                        // A constructed generic type that is not a definition gives no new type,
                        // so the method returns null for it.
                        if (t.IsGenericTypeDefinition)
                        {
                            returnType = t.MakeGenericType(generictype.ToArray()); 
                        }
                    }
                    catch (ArgumentException)
                    {
                        Logger.LogForUser("Generische Klassen mit Typeinschränkungen werden nicht unterstützt.");
                        return null;
                    }
                    catch (Exception exc)
                    {
                        Logger.Error(exc.Message);
                        return null;
                    }
                }

            }
            return returnType;
        }

        /// <summary>
        /// Erzeugt eine Liste mit generischen Typen, auf welchen die Generischen Parameter abgebildet werden
        /// </summary>
        /// <param name="type">Der Typ, der genericisiert werden soll</param>
        /// <returns>Ist der Typ generisch, wird eine Liste mit möglichen Typen zurückgegeben, auf welche die Parameter abgebildet werden sollen.
        /// Ist der Typ nicht generisch, wird eine leere Liste zurückgegeben.
        /// </returns>
        public static List<Type> CreateListOfPossibleGenericTypes(Type type)
        {
            List<Type> returnvalue = new List<Type>();
            if (type == null || !type.IsGenericType)
                return returnvalue;




            List<Type> Types = new List<Type>();
            Types.Add(typeof(string));
            Types.Add(typeof(int));
            Types.Add(typeof(object));
            // The filter removes int because it is not a class, so only object and string remain,
            // ordered by name.
            var sortedtypes = from t in Types
                              where t != null && t.IsClass && !t.IsAbstract
                              orderby t.Name
                              select t;



            foreach (var generictype in sortedtypes)
            {
                var generictypeArguments = type.GetGenericArguments();
                //Prüft, ob die Generischen Typparameter bei der von uns gewählten Typmenge abbildbar ist (also keine Typeinschränkungen haben)
                bool accept = false;

                for (int i = 0; i < generictypeArguments.Length; i++)
                {

                }

                // accept is never set to true, so the returned list is always empty.
                if (accept)
                    returnvalue.Add(generictype);
            }
            return returnvalue;
        }
        #endregion

    }
}
