/*
 * Byte-backed text direction: Normal (zero), Up or Down, the same members as TextDirection.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_TextDirectionEnum : byte
	{
		Normal,
		Up,
		Down
	}
}
