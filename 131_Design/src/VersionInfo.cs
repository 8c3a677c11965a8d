/*
 * Stamps the assembly's file, assembly and informational versions; VersionInfo.Version repeats
 * their last two parts as a constant for internal code.
 */
[assembly: System.Reflection.AssemblyFileVersionAttribute("4.6.20223.777")]
[assembly: System.Reflection.AssemblyVersionAttribute("4.6.20223.777")]
[assembly: System.Reflection.AssemblyInformationalVersionAttribute("4.6.20223.777 (sig 8ae70e66ef460a47cece6604b6554b6ae3c985cb)")]
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
#pragma warning restore 1591
