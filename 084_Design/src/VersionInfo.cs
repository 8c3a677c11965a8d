/// <summary>
/// Holds a single constant version string for the assembly.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
