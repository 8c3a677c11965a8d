/// <summary>
/// Holds the product version as a compile-time constant string for internal use.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
