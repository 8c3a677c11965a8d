using System;

/// <summary>
/// Contains version information for the WPF C1TileView Design Time Tools.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// The design-time tools report this version string; it is a compile-time constant.
    /// </summary>
    internal const string Version = "20223.777";
}
