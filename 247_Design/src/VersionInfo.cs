/*
 * Holds one compile-time version string constant, visible only inside this assembly.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20223.777";
}
