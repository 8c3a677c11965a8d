/*
 * Holds compile-time version text: VerString and VersionStr both concatenate to the same string,
 * "6.0" followed by the build suffix.
 */
using System.Runtime.CompilerServices;

namespace C1.Util.Licensing
{
    internal static class VersionConst
    {
        private const string _build = ".20223.584";
        private const string _majorMinor = "6.0";

        internal const string VerString = "6.0" + VersionConst._build;
        internal const string VersionStr = VersionConst._majorMinor + VersionConst._build;
    }
}
