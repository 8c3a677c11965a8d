/*
 * Reads the program's command line and picks out the one file to open.
 */
namespace GardeRel.Classes
{
    /// <summary>
    /// Command line args for main program
    /// </summary>
    public class ProgramParams
    {
        const string c_OpenPrefix = "/open:";

        string _fileToOpen;

        public ProgramParams()
        {
        }

        /// <summary>
        /// Case-insensitive prefix test; a string shorter than the prefix returns false before
        /// Substring could throw.
        /// </summary>
        static bool StartsWith(string s, string prefix)
        {
            if (s.Length < prefix.Length)
            {
                return false;
            }

            return string.Compare(s.Substring(0, prefix.Length), prefix, true) == 0;
        }

        public string FileToOpen
        {
            get
            {
                return _fileToOpen;
            }
        }

        /// <summary>
        /// Returns null when only the program path is present. Every further argument replaces the
        /// file to open, so the last one wins, and a "/open:" prefix in any case is stripped, so
        /// "/OPEN:a.xml" yields "a.xml".
        /// </summary>
        public static ProgramParams FromCommandLineArgs()
        {
            string[] args = System.Environment.GetCommandLineArgs();
            if (args.Length <= 1)
            {
                return null;
            }

            ProgramParams pm = new ProgramParams();

            for (int i = 1; i < args.Length; i++)
            {
                string cmd = args[i];
                if (StartsWith(cmd, c_OpenPrefix))
                {
                    pm._fileToOpen = cmd.Substring(c_OpenPrefix.Length);
                }
                else
                {
                    pm._fileToOpen = cmd;
                }
            }

            return pm;
        }
    }
}
