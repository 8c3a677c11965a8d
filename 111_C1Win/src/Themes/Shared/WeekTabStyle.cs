/*
 * Two week tab styles with the same names GroupTabStyle uses after FullWidth, but valued 0 and 1
 * here.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum WeekTabStyle
	{
		Office2007,
		Office2016
	}
}
