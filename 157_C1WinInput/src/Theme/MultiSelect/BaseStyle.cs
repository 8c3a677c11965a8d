using C1.Win.C1Themes;
using System.ComponentModel;

namespace C1.Win.Input.Theme.MultiSelect
{
	/// <summary>
	/// ExpandableObjectConverter lets the property grid show each style as an expandable node of
	/// its properties.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public abstract class BaseStyle : BaseC1FrameworkStyle
	{
		/// <summary>
		/// The constructor used to create a new instance of the BaseStyle object.
		/// </summary>
		protected BaseStyle(C1.Win.C1Themes.BaseThemeProvider provider, string name, params StyledPropertyInfo[] props)
			: this()
		{ }

		internal BaseStyle()
		{ }

		internal BaseStyle(C1.Win.C1Themes.BaseThemeProvider provider)
			: base(provider, null)
		{ }


		/// <summary>
		/// Cast helper for the theme provider held by the base style.
		/// </summary>
		internal BaseThemeProvider GetThemeProvider()
		{
			return (BaseThemeProvider)this.ThemeProvider;
		}

	}
}
