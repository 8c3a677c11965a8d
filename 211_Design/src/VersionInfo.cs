/*
 * Holds one version string constant, visible only within this assembly.
 */
using System;

internal class VersionInfo
{
	internal const string Version = "20223.777";
}
