using System;
using System.Windows;

/// <summary>
/// This class is automatically generated, do not change!
/// </summary>
 ///<exclude />
 internal class VersionInfo
{
    /// <summary>
    /// Version string kept as a const, so it is baked into each caller at compile time.
    /// </summary>
    internal const string Version = "20223.777";
}
