/*
 * Lists the visual styles a theme can follow. Custom and System come first, then named styles.
 * Several of these come in blue, black, silver or olive color variants, in the member order shown.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum ThemeVisualStyle
	{
		Custom,
		System,
		Office2007Blue,
		Office2007Black,
		Office2007Silver,
		Office2010Blue,
		Office2010Black,
		Office2010Silver,
		Windows7,
		WinXPBlue,
		WinXPSilver,
		WinXPOlive,
		Royale,
		Yahoo,
		Aero,
		Office2003Blue,
		Office2003Olive,
		Office2003Silver,
		OfficeXP,
		Classic,
		WindowsXP
	}
}
