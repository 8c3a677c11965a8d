/// <summary>
/// Holds the version string as a compile-time constant that is inlined into the code that reads it.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
