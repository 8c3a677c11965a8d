using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using C1.Win.Localization;
using C1.Win.FlexGrid;
using SmartAssembly.Attributes;


namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Defines C1DescriptionAttribute that is used for localization.
	/// </summary>
	[AttributeUsage(AttributeTargets.All), Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
	internal class C1DescriptionAttribute : Win.Localization.C1DescriptionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1DescriptionAttribute"/> class.
		/// </summary>
		/// <param name="key">Key for description attribute.</param>
		/// <param name="description">Description for description attribute.</param>
		public C1DescriptionAttribute(string key, string description) : base(typeof(GroupPanelDesignStrings), key, description)
		{
		}
	}

	/// <summary>
	/// Defines C1CategoryAttribute that is used for localization.
	/// </summary>
	[AttributeUsage(AttributeTargets.All), Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
	internal class C1CategoryAttribute : Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1CategoryAttribute"/> class.
		/// </summary>
		/// <param name="categoryName">Category name.</param>
        public C1CategoryAttribute(string categoryName)
            : base(typeof(GroupPanelDesignStrings), categoryName)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1CategoryAttribute"/> class.
		/// </summary>
        /// <param name="key">Key for description attribute.</param>
		/// <param name="categoryName">Category name.</param>
        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(GroupPanelDesignStrings), key, categoryName)
		{
		}
	}
}
