/*
 * Docking tab sizing choices: Normal (zero), Fit or FillToEnd.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Dock_SizeMode
	{
		Normal,
		Fit,
		FillToEnd
	}
}
