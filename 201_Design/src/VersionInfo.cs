/// <summary>
/// Holds the version string as a const, so callers compile its value in.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
