/*
 * Ways to draw a background picture: Center (zero), stretched, tiled or filled.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum BackgroundPictureDrawModeEnum
	{
		Center,
		Stretch,
		Tile,
		Fill
	}
}
