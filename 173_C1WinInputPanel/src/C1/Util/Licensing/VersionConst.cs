/*
 * Builds the version string by joining the major.minor part with the build suffix.
 */
namespace C1.Util.Licensing
{
    static class VersionConst
    {
        const string _majorMinor = "6.0";
        const string _build = ".20223.584";

        /// <summary>
        /// VerString and VersionStr hold identical text.
        /// </summary>
        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = _majorMinor + _build;
    }
}
