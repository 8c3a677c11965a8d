/*
 * Byte-backed text direction: Normal (zero), Up or Down, like Flex_TextDirectionEnum.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum TextDirection : byte
	{
		Normal,
		Up,
		Down
	}
}
