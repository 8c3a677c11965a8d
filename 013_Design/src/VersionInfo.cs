/*
 * Holds the version string as a constant, so referencing code compiles its value in.
 */
using System.Resources;

internal class VersionInfo
{
	internal const string Version = "20223.777";
}
