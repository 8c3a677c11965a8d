/*
 * Holds compile-time string constants for license status and build identity. LicenseStatus lists
 * valid, expired and unlicensed outcomes. VersionConst and AssemblyInfo repeat one version string.
 * Designer and Runtime, nested in AssemblyInfo, each build a strong assembly display name by
 * joining the assembly name, their own Version and the outer PublicKeyToken. Every value is const,
 * so it is compiled into each caller; a changed value only reaches callers that are rebuilt.
 */
namespace C1.Util.Licensing {
    using System;

    internal enum LicenseStatus {
        Valid,
        Expired,
        Unlicensed
    }

    /// <summary>
    /// This exists for versioning purposes.
    /// </summary>
    internal static class VersionConst {
        internal const string VersionStr = "4.8.20223.584";
        internal const string VerString = "4.8.20223.584";
        private const string _build = ".20223.584";
        private const string _majorMinor = "4.8";
    }
}
namespace C1.Win.TouchToolKit {
    using System;

    internal static class AssemblyInfo {
        public const string Version = "4.8.20223.584";
        public const string FileVersion = "4.8.20223.584";
        public const string Company = "GrapeCity";
        public const string Product = "VelteNor TouchToolKit";
        public const string Copyright = "Copyright (c) GrapeCity inc.";
        public const string PublicKeyToken = "5e531fc0479701e7";
        public const string AssemblyTitle = "C1.Win.C1TouchToolKit.4.5.2";

        internal static class Designer {
            public const string Version = "4.8.20223.584";
            public const string FileVersion = "4.8.20223.584";
            public const string AssemblyName = "C1.Win.C1TouchToolKit.4.5.2";
            /// <summary>
            /// Version here is Designer's own constant, while PublicKeyToken resolves to the
            /// enclosing AssemblyInfo member.
            /// </summary>
            public const string AssemblyFullName = "C1.Win.C1TouchToolKit.4.5.2, Version=" + Version + ", Culture=neutral, PublicKeyToken=" + PublicKeyToken;
        }

        internal static class Runtime {
            public const string Version = "4.8.20223.584";
            public const string FileVersion = "4.8.20223.584";
            public const string AssemblyName = "C1.Win.C1TouchToolKit.4.5.2";
            public const string AssemblyFullName = "C1.Win.C1TouchToolKit.4.5.2, Version=" + Version + ", Culture=neutral, PublicKeyToken=" + PublicKeyToken;
        }
    }
}
