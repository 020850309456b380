/*
 * Holds a licensee's first name, last name and identifier as compile-time constants; instances
 * hold nothing.
 */
using System;
using System.Windows.Forms;

using System.Configuration.Install;

namespace CrashTest.Net
{
    class Licensee
	{
		public const String FirstName = "Jan";
		public const String Name = "Beispiel";
		public const String GUID = "noGuid";
        
        public Licensee(){}
	}
}
