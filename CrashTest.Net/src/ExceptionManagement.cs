/*
 * Keeps one process-wide table that maps every exception type in the core library to a flag
 * deciding whether results with that exception are reported. The singleton builds the table once,
 * and the setter methods change it later. Contains reads the table, and RunTest in the public
 * interface drops results whose exception type it rejects. Most lookups match types by full name,
 * not by identity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CrashTest.Net
{
    [Serializable]
    internal class ExceptionManagement
    {
        /// <summary>
        /// Created by the static initializer, so the table is filled once per application domain.
        /// </summary>
        private static readonly ExceptionManagement instance = new ExceptionManagement();

        public static ExceptionManagement Instance
        {
            get
            {
                return instance;
            }
        }

        Dictionary<Type, bool> exceptions;

        private ExceptionManagement()
        {
            exceptions = new Dictionary<Type, bool>();

            // typeof(Exception).Assembly is the core library, so only its exception types are
            // listed here; other types can enter only through SetExceptionValue.
            var targetAssembly = typeof(Exception).Assembly;

            var types = targetAssembly.GetTypes()                                                   
                                      .Where(t => t == typeof(Exception) || t.IsSubclassOf(typeof(Exception)))
                                      .OrderBy(t => t.FullName);                                      

            foreach (var type in types)
            {
                exceptions.Add(type, true);    
            }

            // Argument, argument-null, not-implemented and not-supported start as unacceptable, so
            // these are not reported by default.
            exceptions[typeof(ArgumentException)] = false;
            exceptions[typeof(ArgumentNullException)] = false;
            exceptions[typeof(NotImplementedException)] = false;
            exceptions[typeof(NotSupportedException)] = false;          
        }

        /// <summary>
        /// Marks a type as reported only when a type with the same full name is already listed; an
        /// unlisted type is ignored.
        /// </summary>
        public void AddException(Type exception)
        {
            foreach (var e in exceptions)
            {
                if (exception.FullName == e.Key.FullName)
                {
                    exceptions[exception] = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Unlike AddException, this adds the type when it is absent, which is how exception types
        /// from other assemblies can be listed; null is ignored.
        /// </summary>
        public void SetExceptionValue(Type exception, bool value)
        {
            if (exception == null)
            {
                return;
            }
            
            exceptions[exception] = value;            
        }

        public void RemoveException(Type exception)
        {
            foreach (var e in exceptions)
            {
                if (exception.FullName == e.Key.FullName)
                {
                    exceptions[exception] = false;
                    break;
                }
            }
        }

        /// <summary>
        /// True only when a type with the same full name is listed and marked true; unlisted types
        /// count as not reported.
        /// </summary>
        public bool Contains(Type exception)
        {
            foreach (var e in exceptions)
            {
                if (e.Key.FullName == exception.FullName && e.Value)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes the caller makes alter what Contains
        /// sees.
        /// </summary>
        public Dictionary<Type, bool> GetListOfSystemException()
        {
            return exceptions;
        }
    }
}
