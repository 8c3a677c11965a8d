using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using C1.Win.C1Themes;
using C1.Framework;

namespace C1.Win.Input.Theme.MultiSelect
{
	/// <summary>
	/// This class represents the theme supplied with the application.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public abstract class BaseTheme : BaseStyle
    {
		internal BaseTheme(C1Themes.BaseThemeProvider provider) : base(provider) { }

		internal BaseTheme(C1Themes.BaseThemeProvider provider, string name, params StyledPropertyInfo[] props) : base(provider, name, props)
		{ }

		/// <summary>
		/// This property is obsolete. Do not use it.
		/// </summary>
		[System.Obsolete("This property is obsolete. Do not use it."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), StyledPropertyCollection.ExcludeFromStyledProperty]
		protected string ComponentType
		{
			// Constant component name, whatever the actual theme type.
			get { return "C1MultiSelect"; }
		}

		/// <summary>
		/// This method is obsolete. Do not use it.
		/// </summary>
		[System.Obsolete("This property is obsolete. Do not use it."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected virtual void SubscribeOnStyleChanged(C1.Framework.Style item)
        {}

		/// <summary>
		/// This method is obsolete. Do not use it.
		/// </summary>
		[System.Obsolete("This property is obsolete. Do not use it."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected virtual void UnsubscribeOnStyleChanged(C1.Framework.Style item)
        {}

		/// <summary>
		/// This method is obsolete. Use 'GetProperty' method instead.
		/// </summary>
		[System.Obsolete("Use 'GetProperty' method instead."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected C1.Framework.Style GetStyle(String name)
        {
			// If the property holds a BaseC1FrameworkStyle, a new Style named after it is built
			// and filled from it each call. Edits to the returned Style do not flow back into the
			// theme.
			object o = GetProperty(name);
			BaseC1FrameworkStyle s1fx = o as BaseC1FrameworkStyle;
			if (s1fx != null)
			{
				C1.Framework.Style s2fx = new C1.Framework.Style(s1fx.Name);
				s1fx.ApplyToStyle(s2fx);
				return s2fx;
			}
			// Any other value gives null unless it already is a Style.
			return o as C1.Framework.Style;
        }

		/// <summary>
		/// This method is obsolete. Use 'SetProperty' method instead.
		/// </summary>
		[System.Obsolete("Use 'SetProperty' method instead."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected void SetStyle(C1.Framework.Style value, String name)
        {
			// A property that currently holds a BaseStyle is never overwritten by this method.
			if (GetProperty(name) is BaseStyle)
				return;
			SetProperty(name, value);
        }
    }
}
