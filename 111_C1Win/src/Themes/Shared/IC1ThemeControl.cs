/*
 * Contract for a control that ThemeChanged notifies of a new theme, passed untyped as object.
 */
using C1.Win.Command;

namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal interface IC1ThemeControl
	{
		void ThemeChanged(object theme);
	}
}
