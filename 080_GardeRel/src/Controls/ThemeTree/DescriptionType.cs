using System;
using SmartAssembly.Attributes;

namespace GardeRel.Controls.ThemeTree
{
	/// <summary>
	/// Specifies the title shown at the top of the data panel.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	public enum DescriptionType
	{
		/// <summary>
		/// Full name in format Type.PropertyName.
		/// </summary>
		FullName,
		/// <summary>
		/// Full name in format Type.Property.(Value)Property.
		/// </summary>
		FullDisplayName,
	}
}
