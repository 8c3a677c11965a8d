/*
 * Byte-backed border direction choice: Both (zero), Horizontal or Vertical.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_BorderDirEnum : byte
	{
		Both,
		Horizontal,
		Vertical
	}
}
