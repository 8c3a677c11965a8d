/*
 * Progress line styles: None (zero), then solid, dashed and dotted patterns, in the same order as
 * C1GaugeBorderStyle.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Gantt_ProgressLineStyle
	{
		None,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}
}
