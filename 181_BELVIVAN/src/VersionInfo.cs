/// <summary>
/// Holds a version string as the compile-time constant Version.
/// </summary>
internal class VersionInfo
{
    public VersionInfo()
    {
    }

    internal const string Version = "20223.777";
}
