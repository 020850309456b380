/*
 * Carries a progress percentage plus the names of the method and type currently being processed,
 * as event data.
 */
using System;

namespace CrashTest.Net
{
    internal class EventArguments : EventArgs
    {
        /// <summary>
        /// Stores the values as given, with no range or null checks.
        /// </summary>
        public EventArguments(int percent, string method, string type)
        {
            Percent = percent;
            CurrentMethod = method;
            CurrentType = type;
        }

        public int Percent
        {
            get;
            set;
        }

        public string CurrentMethod
        {
            get;
            set;
        }

        public string CurrentType
        {
            get;
            set;
        }
    }
}
