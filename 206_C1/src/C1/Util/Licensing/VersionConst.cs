#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace C1.Util.Licensing
{
    /// <summary>
    /// VersionStr repeats the parts of VerString as literals, so both must be kept the same by hand
    /// when the build changes.
    /// </summary>
    internal static class VersionConst
    {
        /// <summary>
        /// Build string to uniquely identify this build.
        /// This is private, as the full version strings for each assembly
        /// are available individually and can be used to compare.
        /// </summary>
        private const string _build = ".20223.584"; // hardcoded build (because it is created via compile)

        /// <summary>
        /// Major and minor components of the version.
        /// </summary>
        private const string _majorMinor = "6.0";

        /// <summary>
        /// Version string that presents the same information as the hex
        /// version, but in a user-friendly format (in case assemblies
        /// are loaded from disk and the hex information is not available).
        /// </summary>
        internal const string VerString =
              _majorMinor
            + _build;


        // Version of Shared Assemblies
        internal const string VersionStr = "6.0" + ".20223.584";
    }
}
