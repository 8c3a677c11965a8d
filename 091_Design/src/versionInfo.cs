/*
 * Holds a version string as one compile-time constant joined from two literals.
 */
using System;

internal class VersionInfo
{
    internal const string Version = @"20223" + ".777";
}
