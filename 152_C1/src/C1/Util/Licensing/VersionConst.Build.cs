/*
 * Joins a fixed major-minor prefix and a build suffix into two internal version string constants
 * with identical values.
 */
namespace C1.Util.Licensing
{
    // ReSharper disable InconsistentNaming
    static class VersionConst
    {
        const string _majorMinor = "6.0";
        const string _build = ".20223.584";

        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = _majorMinor + _build;
    }
}
