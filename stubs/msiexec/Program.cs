// Stand-in for msiexec, the Windows Installer host this machine lacks. It installs nothing: it
// records the arguments it was given, one a line, in the file MSIEXEC_RECORD names, and logs its
// command line to the file a /l option names, as msiexec does.
using System;
using System.IO;

namespace MsiExec
{
    internal static class Program
    {
        static int Main(string[] args)
        {
            var log = Array.FindIndex(args, a => a.StartsWith("/l", StringComparison.OrdinalIgnoreCase));
            if (log >= 0 && log + 1 < args.Length)
                File.WriteAllText(args[log + 1], "Command Line: " + string.Join(" ", args) + Environment.NewLine);
            var record = Environment.GetEnvironmentVariable("MSIEXEC_RECORD");
            if (!string.IsNullOrEmpty(record))
            {
                // Written whole, then moved in place, so a reader never sees half a record.
                File.WriteAllLines(record + ".tmp", args);
                File.Delete(record);
                File.Move(record + ".tmp", record);
            }
            return 0;
        }
    }
}
