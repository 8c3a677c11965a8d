/// <summary>
/// Holds a version string as a compile-time constant.
/// </summary>
class VersionInfo
{
    /// <summary>
    /// Const values are copied into referencing code when it compiles.
    /// </summary>
    internal const string Version = "20223.777";
}
