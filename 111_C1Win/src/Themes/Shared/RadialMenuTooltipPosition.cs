/*
 * Byte-backed tooltip placement around a radial menu: None (zero) or one of four sides.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum RadialMenuTooltipPosition : byte
	{
		None,
		Left,
		Top,
		Right,
		Bottom
	}
}
