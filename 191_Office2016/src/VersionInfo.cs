/// <summary>
/// Build version of this assembly.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// Build version string of this assembly, kept as a compile-time constant.
    /// </summary>
    internal const string Version = "20223.777";
}
