/*
 * Background gradient choices: None (zero), Automatic, or one of five named color schemes.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum BackgroundGradient
	{
		None,
		Automatic,
		Silver,
		Blue,
		Gold,
		Olive,
		Vista
	}
}
