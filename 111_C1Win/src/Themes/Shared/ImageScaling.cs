/*
 * Image fitting modes: Clip (zero), stretch, scale, tile, three tile-stretch variants, or Hide
 * last.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum ImageScaling
	{
		Clip,
		Stretch,
		Scale,
		Tile,
		TileStretch,
		TileStretchHorizontal,
		TileStretchVertical,
		Hide
	}
}
