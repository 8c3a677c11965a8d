/*
 * Byte-backed focus rectangle styles: None (zero), light, heavy, solid, raised or inset.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_FocusRectEnum : byte
	{
		None,
		Light,
		Heavy,
		Solid,
		Raised,
		Inset
	}
}
