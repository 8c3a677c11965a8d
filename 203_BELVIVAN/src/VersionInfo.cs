/*
 * Supplies one version constant for both assembly version attributes.
 */
using System;
using System.Reflection;

[assembly: AssemblyVersion(VersionInfo.Version)]
[assembly: AssemblyFileVersion(VersionInfo.Version)]

class VersionInfo
{
    internal const string Version = "20223.777";
}
