/*
 * Tree view border styles; ColumnsHeaderOnly, not None, is the zero value an unset field holds.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum TreeViewBorderStyleEnum
	{
		ColumnsHeaderOnly,
		None,
		ColumnsLineOnly,
		Full
	}
}
