/*
 * Holds the version string as a compile-time constant for internal use.
 */
using System;
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
