/*
 * Joins the major-minor and build parts into one version string, exposed under two identical
 * constants.
 */
namespace C1.Util.Licensing
{
    static class VersionConst
    {
        const string _build = ".20223.584";
        const string _majorMinor = "6.0";
        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = _majorMinor + _build;
    }
}
