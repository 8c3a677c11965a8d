/*
 * Check box looks, System first. Here the color variants run Black, Blue, Silver, unlike
 * ThemeVisualStyle's Blue, Black, Silver, so values don't line up.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum CheckBoxStyleEnum
	{
		System,
		Office2007Black,
		Office2007Blue,
		Office2007Silver,
		Office2010Black,
		Office2010Blue,
		Office2010Silver,
		Office2013,
		Windows10
	}
}
