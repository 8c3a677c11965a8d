/// <summary>
/// Holds one compile-time version string, read through the type without creating an instance.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
