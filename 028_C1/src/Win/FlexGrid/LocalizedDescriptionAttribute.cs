/*
 * Attribute classes that tie property descriptions and categories to the DesignStrings resource
 * type, passing a lookup key and fallback text to their base classes.
 */
using System;
using System.Resources;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// The C1 Description attribute
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		public C1DescriptionAttribute(string key, string description)
			:
			base(typeof(DesignStrings), key, description)
		{
		}
	}

	/// <summary>
	/// The C1 Category attribute
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// Only the category name is passed here, with no separate key.
		/// </summary>
		public C1CategoryAttribute(string categoryName)
			:
			base(typeof(DesignStrings), categoryName)
		{
		}

		public C1CategoryAttribute(string key, string categoryName)
			: 
			base(typeof(DesignStrings), key, categoryName)
		{
		}
	}
}
