/// <summary>
/// Holds the library's version string as a compile-time internal constant.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
