/*
 * Gantt bar shapes: None (zero), a thick bar, top, middle or bottom bars and lines, a frame or a
 * half frame.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Gantt_BarShape
	{
		None,
		ThickBar,
		TopBar,
		MiddleBar,
		BottomBar,
		TopLine,
		MiddleLine,
		BottomLine,
		Frame,
		HalfFrame
	}
}
