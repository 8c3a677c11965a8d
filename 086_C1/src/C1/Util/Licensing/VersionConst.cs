/*
 * Joins the major/minor part and the build part into one version string constant.
 */
namespace C1.Util.Licensing {
    internal static class VersionConst {
        private const string _build = ".20223.584";
        private const string _majorMinor = "6.0";
        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = VerString;
    }
}
