/*
 * Exposes one internal constant holding a version string for compile-time use.
 */
using System;

class VersionInfo
{
    internal const string Version = "20223.777";
}
