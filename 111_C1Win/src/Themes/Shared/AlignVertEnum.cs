/*
 * Vertical alignment choices; Top is the zero value, so an unset field holds it.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum AlignVertEnum
	{
		Top,
		Center,
		Bottom
	}
}
