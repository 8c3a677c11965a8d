/*
 * Byte-backed alignment choices; NotSet is zero, so an unset field starts there rather than at
 * Near.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Alignment : byte
	{
		NotSet,
		Near,
		Far,
		Center,
		Spread
	}
}
