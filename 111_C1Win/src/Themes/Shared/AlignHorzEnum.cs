/*
 * Horizontal alignment choices; General is the zero value, so an unset field holds it, followed by
 * Near, Center, Far and Justify.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum AlignHorzEnum
	{
		General,
		Near,
		Center,
		Far,
		Justify
	}
}
