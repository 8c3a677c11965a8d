/*
 * Holds version text; VersionStr joins the literal 6.0 with _build, giving the same string as
 * VerString.
 */
namespace C1.Util.Licensing
{
    internal static class VersionConst
    {
        private const string _build = ".20223.584";
        internal const string VerString = "6.0.20223.584";
        private const string _majorMinor = "6.0";
        internal const string VersionStr = "6.0"+_build;
    }
}
