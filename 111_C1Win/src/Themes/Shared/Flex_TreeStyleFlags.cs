/*
 * Byte-backed tree styles numbered 0 to 8 in order; values aren't distinct bits, e.g. Lines (1) OR
 * Symbols (2) gives ButtonBar (3).
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_TreeStyleFlags : byte
	{
		None,
		Lines,
		Symbols,
		ButtonBar,
		Leaf,
		Complete,
		Simple,
		CompleteLeaf,
		SimpleLeaf
	}
}
