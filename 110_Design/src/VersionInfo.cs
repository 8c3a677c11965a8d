/// <summary>
/// Holds a version string as a constant visible only inside this assembly.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// As a const, this value is compiled into each place that uses it.
    /// </summary>
    internal const string Version = "20223.777";
}
