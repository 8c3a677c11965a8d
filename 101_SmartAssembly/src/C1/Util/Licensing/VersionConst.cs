/*
 * Joins a major.minor prefix and a fixed build suffix into two version string constants of equal
 * value.
 */
namespace C1.Util.Licensing
{
    static class VersionConst
    {
        const string _build = ".20223.584";
        const string _majorMinor = @"6.0";

        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = "6.0"  + _build;
    }
}
