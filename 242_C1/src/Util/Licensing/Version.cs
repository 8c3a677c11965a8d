/*
 * Holds compile-time string constants for the calendar assembly's title, description and version
 * number.
 */
namespace C1.Util.Licensing
{
    [System.ComponentModel.Browsable(false),
     System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal static class AssemblyNames
    {
        public const string Title = "C1.Win.Calendar";
        public const string Desc = "Calendar for .NET";
    }

    internal static class VersionConst
    {
        const string _build = ".20223.584";
        const string _majorMinor = "6.0";

        /// <summary>
        /// Joined at compile time into the same text as VersionStr below, so changing either part
        /// alone makes the two disagree.
        /// </summary>
        internal const string VerString = _majorMinor + _build;

        internal const string VersionStr =  "6.0.20223.584";
    }
}
