/*
 * Exposes a version string as a compile-time constant; instances carry no state.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20223.777";

    // Methods
    public VersionInfo()
    {
    }
}
