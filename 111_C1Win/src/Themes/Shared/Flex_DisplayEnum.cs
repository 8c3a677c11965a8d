/*
 * Byte-backed display choice: TextOnly is zero and None comes last, so an unset field shows text.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_DisplayEnum : byte
	{
		TextOnly,
		ImageOnly,
		Overlay,
		Stack,
		None
	}
}
