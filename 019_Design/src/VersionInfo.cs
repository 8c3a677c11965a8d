using System;

/// @file
/// @brief VersionInfo for the design assembly.

///
class VersionInfo
{
	/// @brief Version.
	internal const string Version = "20223.777";
}
