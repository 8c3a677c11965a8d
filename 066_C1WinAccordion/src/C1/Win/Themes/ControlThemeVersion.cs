#region ** namespaces

using System;
using System.Reflection;

#endregion

namespace C1.Win.Themes
{
    ///<exclude/>
    /// <summary>
    /// Version of the theme.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true),
    SmartAssembly.Attributes.DoNotObfuscateType]
    class ControlThemeVersion
    {
        /// <summary>
        /// Holds no state; Min and Current are set once when the type initializes and read as plain
        /// strings.
        /// </summary>
        public ControlThemeVersion() { }

        /// <summary>Minimal version of theme.</summary>
        public static readonly string Min = "1.0 5.0.20133.12";

        /// <summary>Current version of theme.</summary>
        public static readonly string Current = "1.1 5.0.20141.20";
    }
}
