/*
 * Chart border styles. NotSet (zero) is distinct from None and Empty, which are followed by solid,
 * 3D, double, dashed and opaque styles.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Chart_BorderStyleEnum
	{
		NotSet,
		None,
		Empty,
		Solid,
		Raised,
		Inset,
		RaisedBevel,
		InsetBevel,
		Groove,
		Fillet,
		Double,
		Dashed,
		Opaque
	}
}
