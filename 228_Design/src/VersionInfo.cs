/// <summary>
/// Holds a fixed version string as a compile-time constant, visible only within this assembly.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
