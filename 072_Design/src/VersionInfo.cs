/// <summary>
/// Holds the product version as an internal compile-time string constant.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
