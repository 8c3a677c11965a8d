/*
 * Byte-backed text effect: Flat (zero), Raised or Inset.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_TextEffectEnum : byte
	{
		Flat,
		Raised,
		Inset
	}
}
