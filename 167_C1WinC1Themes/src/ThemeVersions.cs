/*
 * Holds the theme data format versions as constants. Each format pairs a format number with an
 * assembly version, joined by a space. The format numbers are also parsed into Version objects so
 * they can be compared in order.
 */
using System;

namespace C1.Win.C1Themes
{
    internal static class ThemeVersions
    {
        /// <summary>
        /// Matches the first two parts of every assembly version string in this class.
        /// </summary>
        internal const string c_PlatformVersionPrefix = "4.5";

        // Формат данных C1Theme:

        // Начальный формат
        internal const string c_InitialFormatVersion = "1.0";
        // Версия сборки dll
        internal const string c_InitialAssemblyVersion = "4.5.20133.12";
        // Формат + версия сборки
        internal const string c_Initial = c_InitialFormatVersion + " " + c_InitialAssemblyVersion;

        // Поля фона New*Element...
        internal const string c_NewBackgroundsFormatVersion = "1.1";
        internal const string c_NewBackgroundsAssemblyVersion = "4.5.20141.20";
        /// <summary>
        /// Joined with one space, which gives "1.1 4.5.20141.20".
        /// </summary>
        internal const string c_NewBackgrounds = c_NewBackgroundsFormatVersion + " " + c_NewBackgroundsAssemblyVersion;

        // Свойство RibbonElement.PressedImageSource
        internal const string c_NewRibbonFormatVersion = "1.1.1";
        internal const string c_NewRibbonAssemblyVersion = "4.5.20141.30";
        internal const string c_NewRibbon = c_NewRibbonFormatVersion + " " + c_NewRibbonAssemblyVersion;

        // Удалён префикс C1 в строках данных палитры C1Office2013*
        internal const string c_C1PrefixRemovedFormatVersion = "1.1.2";
        internal const string c_C1PrefixRemovedAssemblyVersion = "4.5.20202.429";
        internal const string c_C1PrefixRemoved = c_C1PrefixRemovedFormatVersion + " " + c_C1PrefixRemovedAssemblyVersion;

        /// <summary>
        /// Shares its assembly version with c_C1PrefixRemoved; only the format number differs.
        /// </summary>
        internal const string c_NewInputFormatVersion = "1.1.3";
        internal const string c_NewInputAssemblyVersion = "4.5.20202.429";
        internal const string c_NewInput = c_NewInputFormatVersion + " " + c_NewInputAssemblyVersion;


        // Начальный формат
        internal static readonly Version InitialFormatVersion = new Version(c_InitialFormatVersion);
        // Поля фона New*Element
        internal static readonly Version NewBackgroundsFormatVersion = new Version(c_NewBackgroundsFormatVersion);
        // Свойство RibbonElement.PressedImageSource
        internal static readonly Version NewRibbonFormatVersion = new Version(c_NewRibbonFormatVersion);
        // Удалён префикс C1 в строках данных палитры C1Office2013*
        internal static readonly Version C1PrefixRemovedFormatVersion = new Version(c_C1PrefixRemovedFormatVersion);
        /// <summary>
        /// Parsed as 1.1.3. Version compares part by part, so "1.1" (build -1) sorts below "1.1.1",
        /// which sorts below this one.
        /// </summary>
        internal static readonly Version NewInputFormatVersion = new Version(c_NewInputFormatVersion);
    }
}
