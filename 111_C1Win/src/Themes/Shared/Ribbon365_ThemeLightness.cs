/*
 * Ribbon lightness choices, Colorful (zero) first; DarkGray is 2 here but 0 in
 * Ribbon_ThemeLightness.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Ribbon365_ThemeLightness
	{
		Colorful,
		Black,
		DarkGray,
		White
	}
}
