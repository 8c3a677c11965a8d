/*
 * Holds one version string constant that is visible only inside this assembly.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20223.777";
}
