/*
 * Declares the license status values, plus constants for the assembly title and description and
 * for version text. VersionConst.VersionStr takes its value from VerConst.Str, so both version
 * constants hold the same text.
 */
namespace C1.Util.Licensing
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    internal enum LicenseStatus
    {
        Valid,
        Expired,
        Unlicensed
    }

    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    static class AssemblyNames
    {
        public const string Title = "C1.Win.C1Ribbon";
        public const string Desc = "Ribbon Classic for .NET";
    }

    static class VersionConst
    {
        internal const string VerString = "4.8.20223.584";
        internal const string VersionStr = VerConst.Str;

        const string _majorMinor = "4.8";
        const string _build = ".20223.584";
    }
}
