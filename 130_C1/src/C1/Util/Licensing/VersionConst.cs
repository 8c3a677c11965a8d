/*
 * Supplies the product version as compile-time strings: VerString is composed from two parts and
 * VersionStr is written out in full, so both must be kept equal.
 */
namespace C1.Util.Licensing
{
    internal static class VersionConst
    {
        private const string _build = ".20223.584";
        private const string _majorMinor = "6.0";
        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = "6.0.20223.584";
    }
}
