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
        /// <summary>
        /// 22 is 16 | 4 | 2, so PUBLIC also tests positive for PROTECTED and PRIVATE with HasFlag.
        /// </summary>
        PUBLIC = 22,
    }
}
