/*
 * Line styles: None (zero), single, double, raised or inset.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum LineStyle
	{
		None,
		Single,
		Double,
		Raised,
		Inset
	}
}
