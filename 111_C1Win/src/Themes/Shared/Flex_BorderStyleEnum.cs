/*
 * Byte-backed grid border styles: None (zero), then flat, double, raised, inset, groove, fillet
 * and dotted.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_BorderStyleEnum : byte
	{
		None,
		Flat,
		Double,
		Raised,
		Inset,
		Groove,
		Fillet,
		Dotted
	}
}
