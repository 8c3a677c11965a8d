using System;

namespace C1.Win.Themes.Shared
{
    /// <summary>
    /// Contains conventions describing how to compose themes version as Major.Minor.Build string.
    /// Major must reflect supports platform version (ex. 5.0, 5.1).
    /// Minor/Build must reflect themes *format* version.
    /// </summary>
    /// <example>5.0.1</example>
    internal static class ThemeVersions
    {
        /// <summary>
        /// Composite versions are "format assembly" strings separated by a space. For example,
        /// c_NewBackgrounds reads "1.1 5.0.20141.20".
        /// </summary>
        internal const string c_PlatformVersionPrefix = "5.0";

        /// <summary>
        /// Exclusive initial themes format version.
        /// 1.0.0 value equals to absence of this attribute.
        /// </summary>
        internal const string c_InitialFormatVersion = "1.0";

        /// <summary>
        /// Exclusive initial themes assembly version.
        /// Is <see cref="c_PlatformVersionPrefix"/> + last build version date.
        /// </summary>
        internal const string c_InitialAssemblyVersion = "5.0.20133.12"; // reflects 5.0 build date

        /// <summary>
        /// Exclusive initial theme version.
        /// Is <see cref="c_InitialFormatVersion"/> + <see cref="c_InitialAssemblyVersion"/>
        /// Used primarily for internal comparison.
        /// </summary>
        internal const string c_Initial = c_InitialFormatVersion + " " + c_InitialAssemblyVersion;


        /// <summary>
        /// Exclusive format version which defines Background and Background-Related style elements to be used.
        /// WFC5.0 build 20141.20
        /// </summary>
        internal const string c_NewBackgroundsFormatVersion = "1.1";

        /// <summary>
        /// Exclusive assembly version. Corresponds to <see cref="c_NewBackgroundsFormatVersion"/>.
        /// WFC5.0 build 20141.20
        /// </summary>
        internal const string c_NewBackgroundsAssemblyVersion = "5.0.20141.20";

        /// <summary>
        /// Theme format and assembly version when old backgrounds were replaced by new.
        /// </summary>
        internal const string c_NewBackgrounds = c_NewBackgroundsFormatVersion + " " + c_NewBackgroundsAssemblyVersion;


        /// <summary>
        /// Exclusive format version which defines updated ribbon defaults.
        /// WFC5.0 build 20141.30
        /// </summary>
        internal const string c_NewRibbonFormatVersion = "1.1.1";

        /// <summary>
        /// Exclusive assembly version which corresponds to <see cref="c_NewRibbonFormatVersion"/>.
        /// WFC5.0 build 20141.30
        /// </summary>
        internal const string c_NewRibbonAssemblyVersion = "5.0.20141.30";

        /// <summary>
        /// Theme format and assembly version when Ribbon got updated defaults.
        /// </summary>
        internal const string c_NewRibbon = c_NewRibbonFormatVersion + " " + c_NewRibbonAssemblyVersion;


        /// <summary>
        /// Exclusive format version which defines removal of C1 prefix from Root elements.
        /// WFC5.0 build 20202.429
        /// </summary>
        internal const string c_C1PrefixRemovedFormatVersion = "1.1.2";

        /// <summary>
        /// Exclusive assembly version which corresponds to <see cref="c_C1PrefixRemovedFormatVersion"/>
        /// WFC5.0 build 20202.429
        /// </summary>
        internal const string c_C1PrefixRemovedAssemblyVersion = "5.0.20202.429";

        /// <summary>
        /// Theme format and assembly version when C1 prefix is removed from Root elements.
        /// </summary>
        internal const string c_C1PrefixRemoved = c_C1PrefixRemovedFormatVersion + " " + c_C1PrefixRemovedAssemblyVersion;

        /// <summary>
        /// Exclusive format version used to mark changes in themes for new Input controls.
        /// WFC5.0 build 20202.429
        /// </summary>
        internal const string c_NewInputFormatVersion = "1.1.3";

        /// <summary>
        /// Exclusive assembly version which corresponds to <see cref="c_NewInputFormatVersion"/>
        /// WFC5.0 build 20202.429
        /// </summary>
        internal const string c_NewInputAssemblyVersion = "5.0.20202.429";

        /// <summary>
        /// Theme format and assembly version when changes for new Input controls were made.
        /// </summary>
        internal const string c_NewInput = c_NewInputFormatVersion + " " + c_NewInputAssemblyVersion;

        #region Parsed versions
        /// <summary>
        /// Only the format parts are parsed into Version objects. The composite strings containing
        /// a space would make the Version constructor throw.
        /// </summary>
        internal static readonly Version InitialFormatVersion = new Version(c_InitialFormatVersion);
        internal static readonly Version NewBackgroundsFormatVersion = new Version(c_NewBackgroundsFormatVersion);
        internal static readonly Version NewRibbonFormatVersion = new Version(c_NewRibbonFormatVersion);
        internal static readonly Version C1PrefixRemovedFormatVersion = new Version(c_C1PrefixRemovedFormatVersion);
        internal static readonly Version NewInputFormatVersion = new Version(c_NewInputFormatVersion);
        #endregion
    }
}
