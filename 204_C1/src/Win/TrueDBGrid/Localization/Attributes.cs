using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System;
using System.Drawing.Design;
using System.Reflection;

namespace C1.Win.TrueDBGrid.Localization
{
	/// <summary>
	/// Specifies a description that can be localized.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		/// <summary>
		/// The key is looked up in DesignStrings; the description text is passed to the base class
		/// with it.
		/// </summary>
		public C1DescriptionAttribute (string key, string description) : base (typeof(DesignStrings), key, description)
		{
		}
	} // class C1DescriptionAttribute

    /// <summary>
	/// Specifies the category name. Same as CategoryNameAttribute but can be localized.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute    
	{
		/// <summary>
		/// With no key, the category name is passed to the base class on its own.
		/// </summary>
		public C1CategoryAttribute(string categoryName) : 
            base (typeof(DesignStrings), categoryName) { }

		public C1CategoryAttribute(string key, string categoryName) :
            base (typeof(DesignStrings), key, categoryName) { }

	} // class C1CategoryAttribute
}
