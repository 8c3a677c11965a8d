using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Globalization;

namespace C1.Win.Chart.Localization
{
	/// <summary>
	/// Descriptions are looked up in DesignStrings by key, with the English text as the fallback.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		/// <summary>
		/// Provides localized descriptive information about an object.
		/// </summary>
		/// <param name="key">Key of the resource string for the description.</param>
		/// <param name="description">English description of the member.</param>
		public C1DescriptionAttribute(string key, string description)
			: base(typeof(DesignStrings), key, description)
		{
		}

		public C1DescriptionAttribute(string key)
			: this(key, string.Empty)
		{
		}
	}

	/// <summary>
	/// Both constructors resolve category names through DesignStrings; the second takes a resource
	/// key separate from the displayed name.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// Gets the localized category name of a property or event using the current UI culture.
		/// </summary>
		/// <param name="categoryName">Unlocalized category name of a property or event.</param>
		public C1CategoryAttribute(string categoryName)
			: base(typeof(DesignStrings), categoryName)
		{
		}

		/// <summary>
		/// Gets the localized category name of a property or event using the current UI culture.
		/// </summary>
		/// <param name="key">Key of the resource string for the category name.</param>
		/// <param name="categoryName">Unlocalized Category Name.</param>
		public C1CategoryAttribute(string key, string categoryName)
			: base(typeof(DesignStrings), key, categoryName)
		{
		}
    }
}

namespace C1.Win.Chart.Localization
{
    /// <summary>
    /// Provides designtime strings for the chart controls.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        private static System.Resources.ResourceManager _rm;
        private static System.Globalization.CultureInfo _ci;

        /// <summary>
        /// Gets ResourceManager for the current localizable text.
        /// </summary>
        public static System.Resources.ResourceManager ResourceManager
        {
            // Can be replaced at runtime to redirect every lookup that uses this resource manager.
            get { return DesignStrings._rm; }
            set { DesignStrings._rm = value; }
        }

        /// <summary>
        /// Gets CultureInfo for current localization.
        /// </summary>
        public static System.Globalization.CultureInfo UICulture
        {
            get
            {
                // The culture is captured on first access and kept, so later changes to
                // CurrentUICulture are not seen here.
                if (DesignStrings._ci == null)
                {
                    DesignStrings._ci = System.Globalization.CultureInfo.CurrentUICulture;
                }
                return DesignStrings._ci;
            }
        }



		/// <summary>
		/// Looks up a localized string similar to "About {0}...".
		/// </summary>
		public static string AboutChartVerb 
		{
			get
			{
				// The lookup key comes from the calling property getter via reflection, so
				// renaming the property changes the key. The English text is used when no
				// localized string is found.
				return C1.Win.Localization.StringsManager.GetString( MethodBase.GetCurrentMethod(), "About {0}..." );
			}
		}

	}
}
