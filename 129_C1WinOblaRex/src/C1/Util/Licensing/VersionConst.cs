/*
 * Holds the product version as compile-time constants; VerString and VersionStr carry the same
 * full string.
 */
namespace C1.Util.Licensing
{
    internal static class VersionConst
    {
        private const string _build = ".20232.620";
        private const string _majorMinor = "4.5";
        internal const string VerString = "4.5.20232.620";
        internal const string VersionStr = "4.5.20232.620";
    }
}
