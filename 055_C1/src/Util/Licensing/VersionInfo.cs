/*
 * Holds the assembly's version strings as compile-time constants; FullVersion and ProductVersion
 * equal the framework prefix followed by the build suffix.
 */
namespace C1.Util.Licensing
{
    static class VersionInfo
    {
        private const string InformationalVersionBuild = ".20223.584";

        private const string AssemblyVersionFrameworkPrefix = "4.8";

        internal const string FullVersion = "4.8.20223.584";
        internal const string ProductVersion = "4.8.20223.584";
    }
}
