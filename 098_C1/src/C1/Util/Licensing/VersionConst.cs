/*
 * Joins the major-minor part and the build suffix into one version string, exposed identically as
 * VerString and VersionStr.
 */
namespace C1.Util.Licensing
{
    static class VersionConst
    {
        private const string _build = ".20223.584";
        private const string _majorMinor = "6.0";

        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = _majorMinor + _build;
    }
}
