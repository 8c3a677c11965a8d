/*
 * Gantt fill patterns: Empty (zero), solid, gradient, three percentage fills, then diagonal,
 * straight, narrow, confetti and zigzag hatches.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Gantt_HatchPattern
	{
		Empty,
		SolidBrush,
		Gradient,
		Percent25,
		Percent50,
		Percent70,
		ForwardDiagonal,
		BackwardDiagonal,
		DiagonalCross,
		Vertical,
		Horizontal,
		NarrowVertical,
		NarrowHorizontal,
		Confetti,
		ZigZag
	}
}
