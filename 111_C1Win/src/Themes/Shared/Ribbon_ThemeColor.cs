/*
 * Eight ribbon theme colors in alphabetical order, from Azure (zero) to Violet (7).
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Ribbon_ThemeColor
	{
		Azure,
		Blue,
		Green,
		Orange,
		Orchid,
		Red,
		Teal,
		Violet
	}
}
