// ReSharper disable InconsistentNaming
internal class VersionInfo
{
    /// <summary>
    /// Kept as a const string, so its value is compiled into any assembly that reads it.
    /// </summary>
    internal const string Version = "20223.777";
}
