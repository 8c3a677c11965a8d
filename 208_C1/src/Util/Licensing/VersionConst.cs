/*
 * Builds two identical version strings at compile time by appending the same build suffix to
 * "6.0".
 */
namespace C1.Util.Licensing
{
    internal static class VersionConst
    {
        const string _build = ".20223.584";
        const string _majorMinor = "6.0";
        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = "6.0" + _build;
    }
}
