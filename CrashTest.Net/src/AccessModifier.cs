using System;

namespace CrashTest.Net
{
    /// <summary>
    /// Zugriffsmodifizierer eines getesteten Typs oder einer getesteten Methode
    /// </summary>
    [Flags]
    public enum AccessModifier : int
    {
        VIRTUAL = 1,
        PRIVATE = 2,
        PROTECTED = 4,
        SEALED = 8,
        PUBLIC = 16,
    }
}
