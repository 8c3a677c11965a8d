#pragma warning disable 1591

using System;

/// <summary>
/// This class contains version info of the BELVIVAN.Theming.BureauBlack.4.6.2.DesignTools assembly.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// Version of the assembly.
    /// </summary>
    internal const string Version = "20223.777";
}

#pragma warning restore 1591
