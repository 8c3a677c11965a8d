/*
 * Declares a three-state license status and two version string constants that VerString and
 * VersionStr concatenate to the same value.
 */
using System;

namespace C1.Util.Licensing
{
    internal enum LicenseStatus
    {
        Valid,
        Expired,
        Unlicensed,
    }

    internal static class VersionConst
    {
        internal const string VerString = _majorMinor + _build;
        internal const String VersionStr = "4.8" + ".20223.584";

        private const string _build = ".20223" + ".584";
        private const string _majorMinor= "4.8";
    }
}
