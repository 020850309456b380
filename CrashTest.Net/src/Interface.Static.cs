using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using CrashTest.Net.Utils;

namespace CrashTest.Net
{
    /// <summary>
    /// Bietet öffentliche Methoden der CrashTest.Net-Testbibliotheks-API
    /// </summary>
    public partial class Interface
    {
        /// <summary>
        /// Erlaubt externen Schnittstellen das Startern eines Tests.
        /// - Angabe des zu testenden Typs mit Vernachlässigung möglicher generischer Parameter
        /// - Erzeugung von IEquivalenceClasses-"äquivalenten Klassen" zum Testen 'unendlich'-vieler Typen
        /// </summary>
        public static bool StartTest(Thread startThread, int numberofObjectsPerEquivalenceClass,
            IList<IEquivalenceClass> equivalenceObjects, SynchronizationContext synchronizationContext)
        {
            var test = Test.Instance;
            // These are static settings, so they affect every test and not just this call.
            Test.EquivalenceClassSize = numberofObjectsPerEquivalenceClass;
            Test.EquivalenceClassObjects = equivalenceObjects;
            test.SynchronizationContext = synchronizationContext;
           return test.StartTest(startThread);

        }

        /// <summary>
        /// Gibt die Myers-generierte Differenzmenge der Strings als Enumeration von boolean-Werten zurück
        /// </summary>
        /// <returns>Gibt true zurück, wenn das Zeichen zur lexikografisch kleineren Zeichenfolge gehört; 
        /// false, wenn es zur lexikografisch größeren Zeichenfolge gehört.</returns>
        public static IEnumerable<Boolean> GenerateMyersDiff(String direction, String string1, String string2)
        {
            // A null string or a null direction produces an empty sequence and no error.
            if (string1 == null || string2 == null || direction == null)
                yield break;

            // The comparison ignores case, and the smaller string is always passed first, so
            // swapping the two arguments gives the same result.
            var enumerator = Myers.GenerateMyersDiff(string.Compare(string1, string2, StringComparison.InvariantCultureIgnoreCase) < 0 ? string1 : string2,
                string.Compare(string1, string2, StringComparison.InvariantCultureIgnoreCase) < 0 ? string2 : string1, direction);
                
            while( enumerator.MoveNext())
                 yield return enumerator.Current;
        }
    }
}
