/*
 * Lightness choices for a ribbon theme; Colorful is zero, the value an unset field holds.
 */
namespace C1.Win.C1Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Ribbon365_ThemeLightness
	{
		Colorful = 0,
		Black = 1,
		DarkGray = 2,
		White = 3,
	}
}
