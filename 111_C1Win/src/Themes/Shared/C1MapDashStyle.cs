/*
 * Map line dash patterns; unlike C1GaugeBorderStyle there is no None member, so Solid is zero.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum C1MapDashStyle
	{
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}
}
