/*
 * Holds licensing constants: a version string built by joining a major.minor part to a build
 * suffix, exposed under two identical names, and the assembly title and description.
 */
namespace C1.Util.Licensing
{
    internal static class VersionConst
    {
        private const string _build = ".20223.584";
        private const string _majorMinor = "6.0";
        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = _majorMinor + _build;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal static class AssemblyNames
    {
        public const string Title = "C1.Win.DbNavigator";
        public const string Desc = "DBNavigator for .NET";
    }

}
