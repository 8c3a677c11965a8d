#region Using directives

using System;
using System.Reflection;

#endregion

namespace C1.Win.Gauge.Localization
{
	/// <summary>
	/// Excluded from renaming, presumably because resource keys are looked up by member names.
	/// </summary>
	[AttributeUsage(AttributeTargets.All), Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		/// <summary>
		/// Resolves the description through DesignStrings using key. The description argument is
		/// the fallback text.
		/// </summary>
		/// <summary>
		/// Resolves the description through DesignStrings using key, with no fallback text.
		/// </summary>
		public C1DescriptionAttribute(string key)
			: this(key, string.Empty)
		{
		}

		public C1DescriptionAttribute(string key, string description)
			: base(typeof(DesignStrings), key, description)
		{
		}
	}
}
