using System;

namespace C1.Win.TouchToolKit.Localization
{
    /// <summary>
    /// Supports C1 localization.
    /// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="C1DescriptionAttribute"/> class.
		/// </summary>
		/// <param name="key">Key string.</param>
		/// <param name="description">Default description.</param>
		public C1DescriptionAttribute(string key, string description) : base (typeof(DesignStrings),key,description){}
    }

	/// <summary>
	/// Supports C1 localization.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="C1CategoryAttribute"/> class.
		/// </summary>
		/// <param name="categoryName">category name.</param>
		public C1CategoryAttribute(string categoryName) : base(typeof(DesignStrings), categoryName){}
		/// <summary>
		/// Initializes a new instance of the <see cref="C1CategoryAttribute"/> class.
		/// </summary>
		/// <param name="key">Key string.</param>
		/// <param name="categoryName">category name.</param>
		public C1CategoryAttribute(string key , string categoryName) : base(typeof(DesignStrings), key, categoryName){}
    }
}
