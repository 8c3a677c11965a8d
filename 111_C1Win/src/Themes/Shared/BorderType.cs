/*
 * Border appearances: None (zero), Flat, then raised, inset, groove, fillet and two bevel
 * variants.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum BorderType
	{
		None,
		Flat,
		Raised,
		Inset,
		Groove,
		Fillet,
		RaisedBevel,
		InsetBevel
	}
}
