/*
 * Group tab layouts: FullWidth (zero) or one of two named styles, valued 1 and 2.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum GroupTabStyle
	{
		FullWidth,
		Office2007,
		Office2016
	}
}
