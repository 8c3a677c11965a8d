#pragma warning disable 1591
/// <summary>
/// This is a variable holding the version number of the extension.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// As a const, this value is copied into every assembly that references it when that assembly
    /// compiles.
    /// </summary>
    internal const string Version = "20223.777";
}
#pragma warning restore 1591
