/*
 * Gradient directions: None (zero), horizontal, vertical, two diagonals or radial.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum GradientMode
	{
		None,
		Horizontal,
		Vertical,
		DiagonalDown,
		DiagonalUp,
		Radial
	}
}
