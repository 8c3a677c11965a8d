/*
 * Description and category attributes that pass DesignStrings to the shared localized attribute
 * base classes as the type holding the strings, together with the key and the default text given
 * here.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.ExpressionEditor.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		public C1DescriptionAttribute(string key, string description)
			: base(typeof(DesignStrings), key, description)
		{
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		public C1CategoryAttribute(string categoryName)
			: base(typeof(DesignStrings), categoryName)
		{
		}

		public C1CategoryAttribute(string key, string categoryName)
			: base(typeof(DesignStrings), key, categoryName)
		{
		}
	}
}
