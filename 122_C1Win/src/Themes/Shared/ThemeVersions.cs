/*
 * Names each theme-format revision with a format version and an assembly version string. Each pair
 * is joined into one space-separated text. The format versions are parsed into Version objects for
 * ordering checks such as the one in ThemeBrushHelper.CreateThemeBrush.
 */
using System;

namespace C1.Win.Themes.Shared
{
	internal static class ThemeVersions
	{
		internal const string c_PlatformVersionPrefix = "5.0";

		internal const string c_InitialFormatVersion = "1.0";
		internal const string c_InitialAssemblyVersion = "5.0.20133.12";
		/// <summary>
		/// Joined as format, space, assembly version, giving '1.0 5.0.20133.12'.
		/// </summary>
		internal const string c_Initial = c_InitialFormatVersion + " " + c_InitialAssemblyVersion;

		internal const string c_NewBackgroundsFormatVersion = "1.1";
		internal const string c_NewBackgroundsAssemblyVersion = "5.0.20141.20";
		internal const string c_NewBackgrounds = c_NewBackgroundsFormatVersion + " " + c_NewBackgroundsAssemblyVersion;

		internal const string c_NewRibbonFormatVersion = "1.1.1";
		internal const string c_NewRibbonAssemblyVersion = "5.0.20141.30";
		internal const string c_NewRibbon = c_NewRibbonFormatVersion + " " + c_NewRibbonAssemblyVersion;

		internal const string c_C1PrefixRemovedFormatVersion = "1.1.2";
		internal const string c_C1PrefixRemovedAssemblyVersion = "5.0.20202.429";
		internal const string c_C1PrefixRemoved = c_C1PrefixRemovedFormatVersion + " " + c_C1PrefixRemovedAssemblyVersion;

		internal const string c_NewInputFormatVersion = "1.1.3";
		internal const string c_NewInputAssemblyVersion = "5.0.20202.429";
		internal const string c_NewInput = c_NewInputFormatVersion + " " + c_NewInputAssemblyVersion;

		/// <summary>
		/// Version ordering treats a missing component as lower than any given one, so
		/// NewBackgroundsFormatVersion (1.1) sorts before NewRibbonFormatVersion (1.1.1).
		/// </summary>
		internal static readonly Version InitialFormatVersion = new Version(c_InitialFormatVersion);
		internal static readonly Version NewBackgroundsFormatVersion = new Version(c_NewBackgroundsFormatVersion);
		internal static readonly Version NewRibbonFormatVersion = new Version(c_NewRibbonFormatVersion);
		internal static readonly Version C1PrefixRemovedFormatVersion = new Version(c_C1PrefixRemovedFormatVersion);
		internal static readonly Version NewInputFormatVersion = new Version(c_NewInputFormatVersion);
	}
}
