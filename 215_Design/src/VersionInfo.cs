/*
 * Keeps a fixed version string as an internal compile-time constant.
 */
using System;
using System.Windows;
using System.Windows.Controls;

internal class VersionInfo
{
	/// <summary>
	/// Being const, each use embeds this value when compiled.
	/// </summary>
	internal const string Version = "20223.777";
}
