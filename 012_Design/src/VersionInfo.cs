/*
 * Holds a version string as a const, so each caller copies the value in when it compiles.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20223.777";
}
