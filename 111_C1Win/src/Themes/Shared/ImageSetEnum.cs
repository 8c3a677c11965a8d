/*
 * Named image set choices; Classic is the zero value and Original the last, valued 7.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum ImageSetEnum
	{
		Classic,
		Flat,
		XP,
		XP2,
		XP3,
		Adobe,
		OsX,
		Original
	}
}
