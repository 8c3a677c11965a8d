/*
 * Two ribbon theme enums: eight accent colors numbered 0 to 7, and three lightness levels.
 */
namespace C1.Win.C1Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Ribbon_ThemeColor
	{
	   
		Azure = 0,
		Blue = 1,
		Green = 2,
		Orange = 3,
		Orchid = 4,
		Red = 5,
		Teal = 6,
		Violet = 7
	}

	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Ribbon_ThemeLightness
	{
		
		/// <summary>
		/// Unlike Ribbon365_ThemeLightness, DarkGray is 0 here and White is 2, so the two enums do
		/// not convert by number.
		/// </summary>
		DarkGray = 0,
		LightGray = 1,
		White = 2
	}
}
