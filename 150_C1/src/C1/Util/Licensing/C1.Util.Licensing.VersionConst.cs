/*
 * Keeps the version text as compile-time constants, and VerString and VersionStr hold identical
 * values.
 */
namespace C1.Util.Licensing
{
    static internal class VersionConst
    {
        internal const string VerString = "6.0.20223.584";
        internal const string VersionStr = "6.0.20223.584";
        const string _majorMinor = "6.0", _build = ".20223.584";
    }
}
