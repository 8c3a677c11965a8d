/*
 * Holds the version string as an internal constant.
 */
using System;

class VersionInfo
{
    /// <summary>
    /// A const value is compiled into each place that uses it.
    /// </summary>
    internal const string Version = "20223.777";
}
