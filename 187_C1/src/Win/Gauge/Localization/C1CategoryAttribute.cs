/*
 * A gauge-specific category attribute. Both constructors pass typeof(DesignStrings) to the shared
 * base, so category names such as "Layout" are looked up through DesignStrings.
 */
#region Using directives

using System;
using System.Reflection;

#endregion

namespace C1.Win.Gauge.Localization
{
	[AttributeUsage(AttributeTargets.All), Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		public C1CategoryAttribute(string categoryName)
			: base(typeof(DesignStrings), categoryName)
		{}

		public C1CategoryAttribute(string key, string categoryName)
			: base(typeof(DesignStrings), key, categoryName)
		{
		}
	}
}
