/*
 * Holds two version strings, a minimum and a current one, in the format given by the comment
 * below.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes
{
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	class ControlThemeVersion
	{
		// Format: 1.1 30.0.20133.999

		public static readonly string Min = "1.0 5.0.20133.12";
		public static readonly string Current = "1.1 5.0.20141.20";
	}
}
