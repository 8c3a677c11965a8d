/*
 * Sets the assembly's three version attributes and exposes the file version string as a constant.
 */
using System;

[assembly: System.Reflection.AssemblyVersion("4.6.20223.777")]
[assembly: System.Reflection.AssemblyFileVersion("20223.777")]
[assembly: System.Reflection.AssemblyInformationalVersion("20223.777 Invariant Language (Invariant Country)")]

internal class VersionInfo
{
    /// <summary>
    /// Must stay equal to AssemblyFileVersion above.
    /// </summary>
    internal const string Version = "20223.777";
}
