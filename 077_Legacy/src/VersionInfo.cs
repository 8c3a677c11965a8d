/*
 * Holds the version string as an internal constant for assembly-wide use.
 */
using System;

class VersionInfo
{
    internal const string Version = @"20223.777";
}
