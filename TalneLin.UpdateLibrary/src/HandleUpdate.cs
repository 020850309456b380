/*
 * Copies an embedded resource to a file under the user's local application data folder and
 * launches it elevated, passing a url and the entry assembly's name. Only the first resource whose
 * name ends with the target file name is used, and nothing happens without a match. Failures to
 * delete the old file or to start the process are ignored.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.ComponentModel;

namespace TalneLin.UpdateLibrary
{
	public static class HandleUpdate
	{
		public static void Update(string url, string path)
		{
			string local_app_data = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			string updater_path = Path.Combine(local_app_data, path);
			Assembly entry_assembly = Assembly.GetEntryAssembly();

			Assembly executing_assembly = Assembly.GetExecutingAssembly();

			foreach (string resource_name in executing_assembly.GetManifestResourceNames())
				if (resource_name.EndsWith(Path.GetFileName(updater_path)))
				{
					try
					{
						// An existing copy is removed first; if this fails, File.Create below
						// overwrites it or throws.
						File.Delete(updater_path);
					}
					catch (Exception)
					{
					}
					if (!Directory.Exists(Path.GetDirectoryName(updater_path)))
						Directory.CreateDirectory(Path.GetDirectoryName(updater_path));
					FileStream file_stream = File.Create(updater_path);

					Stream resource_stream = executing_assembly.GetManifestResourceStream(resource_name);
					byte[] buffer = new Byte[4096];

					int bytes_read;
					// Copies in 4096-byte chunks until Read returns 0.
					while ((bytes_read = resource_stream.Read(buffer, 0, 4096)) > 0)
						file_stream.Write(buffer, 0, bytes_read);

					file_stream.Close();
					resource_stream.Close();

					ProcessStartInfo start_info = new ProcessStartInfo();
					start_info.WorkingDirectory = Environment.CurrentDirectory;
					start_info.FileName = updater_path;
					// Each argument is quoted, so a url or name containing spaces arrives whole.
					start_info.Arguments = "\"" + url + "\" \"" + entry_assembly.GetName().Name + "\"";
					// The runas verb requests elevation; if the user declines, the Win32Exception
					// is swallowed below.
					start_info.Verb = "runas";

					try
					{
						Process.Start(start_info);
					}
					catch (Win32Exception)
					{
					}
					// Stops after the first matching resource.
					break;
				}
		}
	}
}
