using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Contains C1Themes versions information.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class ControlThemeVersion
	{
        /// <summary>
        /// The minimum supported version for XML files.
        /// </summary>
        public readonly static string Min = "1.0 2.0.20133.12";
        /// <summary>
        /// The current development version for XML files.
        /// </summary>
        public readonly static string Current = "1.1 2.0.20141.20";
	}
}
