// Stand-in for the vendor's updater and its update server, which can't be had here. It does no
// update: it records the update channel and the program name it was started with in
// Update.args.txt beside itself, so a caller can see that it ran and with what.
using System;
using System.IO;
using System.Reflection;

static class Program
{
    static int Main(string[] args)
    {
        string record = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Update.args.txt");
        File.WriteAllText(record, string.Join(Environment.NewLine, args) + Environment.NewLine);
        Console.WriteLine("Update stand-in: channel " + (args.Length > 0 ? args[0] : "?") + ", program " + (args.Length > 1 ? args[1] : "?"));
        return 0;
    }
}
