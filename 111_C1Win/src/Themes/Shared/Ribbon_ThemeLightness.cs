/*
 * Ribbon lightness choices: DarkGray (zero), LightGray or White.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Ribbon_ThemeLightness
	{
		DarkGray,
		LightGray,
		White
	}
}
