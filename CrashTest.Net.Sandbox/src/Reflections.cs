/*
 * Reflection helpers that let the sandbox find referenced assemblies and obtain a live object of a
 * type under test. CurrentDomain_AssemblyResolve searches the folders of the loaded assemblies.
 * CreateInstance(Type) closes open generic types through CreateGenericType, tries a parameterless
 * constructor, and after MissingMethodException falls back to the type initializer and then each
 * declared constructor via CreateInstance(ConstructorInfo), which fills parameters with argument
 * sets from UtilityTestMethods.BuildParamArray. Most failures end in a null result rather than an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.IO;


namespace CrashTest.Net.Sandbox
{
    static class Reflections
    {
        public static System.Reflection.Assembly CurrentDomain_AssemblyResolve(StringCollection loadedAssemblies, ResolveEventArgs args)
        {
            Assembly assemblyToReturn = null;
            var candidates =
                loadedAssemblies
                .OfType<string>()
                .SelectMany(path => Directory.GetFiles(Path.GetDirectoryName(path), "*.dll", SearchOption.AllDirectories)
                .Concat(Directory.GetFiles(Path.GetDirectoryName(path), "*.exe", SearchOption.AllDirectories)),
                (path, file) => new { path, file })
                .Where(c => Path.GetFileName(c.file).StartsWith(args.Name.Substring(0, args.Name.IndexOf("," , StringComparison.Ordinal))))
                .Select(c => c.file);

            foreach (string fileName in candidates)
            {
                // Each candidate is loaded before its full name is compared, and only an exact
                // full-name match is returned.
                assemblyToReturn = Assembly.LoadFile(fileName);
                if (assemblyToReturn.FullName == args.Name)
                    return assemblyToReturn;
            }
            return null;
        }

        /// <summary>
        /// Passing no parameter type closes every open argument with object.
        /// </summary>
        private static System.Type CreateGenericType(Type t)
        {
            return CreateGenericType(t, null);
        }

        /// <summary>
        /// Erstellt einen generischen Typ mit einem bestimmten generischen Parametertyp.
        /// </summary>
        /// <param name="t">Der Typ.</param>
        /// <param name="genericParameterType">Der anzuwendende Parametertyp.</param>
        /// <returns>
        /// Der erstellte Typ oder <c>null</c>, falls kein Typ erstellt
        /// werden konnte, wie z.B. im Falle von Generics mit (vielen) 
        /// verschiedenen Typeinschränkungen, da diese natürlich nicht 
        /// von einem Typ auf einmal erfüllt werden können.
        /// </returns>
        public static System.Type CreateGenericType(Type t, Type genericParameterType)
        {
            Type genericType = null;

            if (t == null)
            {
                return null;
            }

            // A non-generic type leaves genericType null, so null is returned.
            if (t.IsGenericType)
            {
                var list = new List<Type>();
                foreach (var a in t.GetGenericArguments())
                {
                    // Already-bound arguments are kept; without a parameter type, open ones are
                    // closed with object.
                    if (genericParameterType == null || !a.IsGenericParameter)
                    {
                        if (a.IsGenericParameter)
                        {
                            list.Add(typeof(object));
                        }
                        else
                        {
                            list.Add(a);
                        }
                    }
                    else
                    {
                        // GetGenericParameterConstraints lists only type constraints; class,
                        // struct or new() constraints are not seen here and can make
                        // MakeGenericType throw the ArgumentException caught below.
                        Type[] constraints = a.GetGenericParameterConstraints();
                        if (constraints.Count() == 0)
                        {
                            list.Add(genericParameterType);
                        }
                        else
                        {
                            Logger.LogForUser("Generische Klassen mit Typeinschränkungen werden nicht unterstützt.");
                            return null;
                        }
                    }
                }

                try
                {
                    // Only generic type definitions are closed; an already constructed type such
                    // as List<int> gets null.
                    if (t.IsGenericTypeDefinition)
                    {
                        genericType = t.MakeGenericType(list.ToArray());
                    }
                }
                catch (ArgumentException)
                {
                    Logger.LogForUser("Generische Klassen mit Typeinschränkungen werden nicht unterstützt.");
                    return null;
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message);
                    return null;
                }
            }

            return genericType;
        }

        public static List<Type> CreateListOfPossibleGenericTypes(Type type)
        {
            List<Type> result = new List<Type>();

            if (type == null || !type.IsGenericType)
            {
                return result;
            }

            List<Type> possibleTypes = new List<Type>();
            possibleTypes.Add(typeof(String));
            possibleTypes.Add(typeof(int));
            possibleTypes.Add(typeof(System.Object));

            // Only non-abstract classes pass, so int drops out and Object sorts before String.
            var list =
                from t in possibleTypes
                where t != null
                where t.IsClass == true
                where t.IsAbstract == false
                orderby t.Name
                select t;

            foreach (var t in list)
            {
                bool violated = false;

                if (violated)
                {
                    result.Add(t);
                }
            }

            return result;
        }

        public static Object CreateInstance(Type t)
        {
            Object instance = null;
            // Null and IntPtr yield null without any attempt.
            if (t == null || t == typeof(IntPtr))
            {
                return instance;
            }

            Type type = t;
            // An open definition is closed with object, e.g. List<> becomes List<object>; if that
            // fails, null is returned.
            if (t.IsGenericType && t.IsGenericTypeDefinition)
            {
                type = CreateGenericType(t);
            }

            if (type == null)
            {
                return null;
            }

            try
            {
                // Activator needs a public parameterless constructor here; a missing one raises
                // MissingMethodException and leads to the fallbacks below.
                instance = (instance ?? Activator.CreateInstance(type, false));
                if (instance != null) return instance;
            }
            catch (MissingMethodException)
            {
                try
                {
                    // TypeInitializer is the static constructor or null;
                    // CreateInstance(ConstructorInfo) returns null for null and, for a
                    // parameterless one, calls Activator on the declaring type with non-public
                    // access.
                    instance = CreateInstance(type.TypeInitializer);
                    if (instance != null) return instance;
                    // Static constructors are included in this search as well, and the first
                    // constructor giving a non-null object wins.
                    foreach (var ctor in type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
                    {
                        instance = CreateInstance(ctor);
                        if (instance != null) return instance;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }

            return instance;
        }

        public static Object CreateInstance(ConstructorInfo ctor)
        {
            Object instance = null;
            if (ctor == null) return null;
            // A constructor with any interface or IntPtr parameter is skipped entirely.
            if (ctor.GetParameters().Length > 0)
            {
                foreach (var parameter in ctor.GetParameters())
                {
                    if (parameter.ParameterType.IsInterface || parameter.ParameterType == typeof(IntPtr))
                    {
                        return null;
                    }
                }
                // Each argument set from BuildParamArray is tried in turn; a throwing set is
                // swallowed so the next one gets its chance.
                foreach (var arguments in UtilityTestMethods.BuildParamArray(ctor.GetParameters()))
                {
                    try
                    {
                        instance = (instance ?? ctor.Invoke(arguments));
                        instance = (instance ?? Activator.CreateInstance(ctor.DeclaringType, arguments));
                        if (instance != null) return instance;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else
            {
                try
                {
                    // Passing true lets Activator use a non-public parameterless constructor.
                    instance = Activator.CreateInstance(ctor.DeclaringType, true);
                }
                catch (Exception)
                {
                    return null;
                }
            }

            // Null here means no argument set produced an object.
            return instance;
        }
    }
}
