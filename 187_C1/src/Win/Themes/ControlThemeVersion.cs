/*
 * Holds a minimum and a current theme version string as static read-only fields.
 */
using System.Reflection;

using SmartAssembly.Attributes;

namespace C1.Win.Themes
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ControlThemeVersion
	{
		public ControlThemeVersion()
		{
		}

		public static readonly string Min = "1.0 5.0.20133.12";
		public static readonly string Current = "1.1 5.0.20141.20";
	}
}
