/*
 * Version labels for theme data. For each format change, ThemeVersions defines a format version,
 * the assembly version paired with it, and a combined label made of the two joined by a single
 * space. ControlThemeVersion selects the oldest and newest combined labels used for this control
 * set.
 */
using System;
using SmartAssembly.Attributes;

namespace C1.Win.Themes
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class ControlThemeVersion
    {
        /// <summary>
        /// Min is the initial label and Current is the new-backgrounds label, so the ribbon,
        /// prefix-removed and input entries lie beyond Current for these controls.
        /// </summary>
        public static readonly string Min = 
            Themes.Shared.ThemeVersions.c_Initial;
        public static readonly string Current = 
            Themes.Shared.ThemeVersions.c_NewBackgrounds;
    }
}

namespace C1.Win.Themes.Shared
{
    internal static class ThemeVersions
    {
        internal const string c_PlatformVersionPrefix = "5.0";

        /// <summary>
        /// Each format version exists both as a Version object, which supports ordered comparison,
        /// and as a string constant, which can take part in the constant concatenations.
        /// </summary>
        internal static readonly Version InitialFormatVersion = new Version("1.0");
        internal const string c_InitialFormatVersion = "1.0";
        internal const string c_InitialAssemblyVersion = "5.0.20133.12";
        internal const string c_Initial = c_InitialFormatVersion + " " + c_InitialAssemblyVersion;

        internal static readonly Version NewBackgroundsFormatVersion = new Version("1.1");
        internal const string c_NewBackgroundsFormatVersion = "1.1";
        internal const string c_NewBackgroundsAssemblyVersion = "5.0.20141.20";
        internal const string c_NewBackgrounds = c_NewBackgroundsFormatVersion + " " + c_NewBackgroundsAssemblyVersion;

        internal static readonly Version NewRibbonFormatVersion = new Version("1.1.1");
        internal const string c_NewRibbonFormatVersion = "1.1.1";
        internal const string c_NewRibbonAssemblyVersion = "5.0.20141.30";
        internal const string c_NewRibbon = c_NewRibbonFormatVersion + " " + c_NewRibbonAssemblyVersion;

        internal static readonly Version C1PrefixRemovedFormatVersion = new Version("1.1.2");
        internal const string c_C1PrefixRemovedFormatVersion = "1.1.2";
        internal const string c_C1PrefixRemovedAssemblyVersion = "5.0.20202.429";
        internal const string c_C1PrefixRemoved = c_C1PrefixRemovedFormatVersion + " " + c_C1PrefixRemovedAssemblyVersion;

        internal static readonly Version NewInputFormatVersion = new Version("1.1.3");
        internal const string c_NewInputFormatVersion = "1.1.3";
        /// <summary>
        /// This assembly version is the same as the prefix-removed entry's, so the two combined
        /// labels differ only in the part before the space.
        /// </summary>
        internal const string c_NewInputAssemblyVersion = "5.0.20202.429";
        internal const string c_NewInput = c_NewInputFormatVersion + " " + c_NewInputAssemblyVersion;
    }
}
