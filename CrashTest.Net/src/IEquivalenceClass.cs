using System;
using System.Collections.Generic;
using System.Collections;

namespace CrashTest.Net
{
    /// <summary>
    /// Legt eine Äquivalenzklasse fest.
    /// </summary>
    /// <remarks>Durch Einführung der Äquvalenzklasse kann die (potentiell) unendlichen Anzahl von Parameterinstanzen auf die 
    /// endliche Anzahl der Instanzen der Äquivalenzklasse eingeschränkt werden.</remarks>
    public interface IEquivalenceClass
    {
        /// <summary>
        /// Tells whether null is one of the values tested for this class.
        /// </summary>
        bool HasNull { get; set; }

        IEquivalenceClass Sort();

        Type Type { get; set; }

        IList Values { get; }
    }
}
