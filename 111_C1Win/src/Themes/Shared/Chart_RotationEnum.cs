/*
 * Chart rotations in quarter turns: each value times 90 equals the number in its name, e.g.
 * Rotate270 is 3.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Chart_RotationEnum
	{
		Rotate0,
		Rotate90,
		Rotate180,
		Rotate270
	}
}
