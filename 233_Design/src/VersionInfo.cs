/// <summary>
/// Holds the assembly's version string as a compile-time constant, visible only internally.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
