/*
 * Palette choices with explicit values 2, 3, 5 and 6; the values 0, 1 and 4 have no member.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum PaletteType
	{
		Office2007 = 2,
		Office2010,
		Office2016 = 5,
		Office2016Dark
	}
}
