using System.Reflection;
using SmartAssembly.Attributes;
using System.ComponentModel;
using C1.Win.RulesManager.Localization;
using System.Drawing;
using C1.Framework;
using C1.Win.Themes;

namespace C1.Win.RulesManager.Styles
{
	/// <summary>
	/// Defines the style used to paint an element of C1RulesManager in one of its states.
	/// </summary>
	public class StateElementStyle : BaseC1FrameworkStyle
	{
		internal StateElementStyle()
			: base()
		{
			// Color.Empty leaves the colour unset, so a style with no explicit value leaves that
			// attribute to whatever supplies it elsewhere.
			ForeColor = Color.Empty;
			BackColor = Color.Empty;
			BorderColor = Color.Empty;
		}

		#region StateElementStyle properties

		/// <summary>
		/// Gets or sets the <see cref="Color" /> used to paint the text.
		/// </summary>
		[C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get { return (Color)GetProperty("ForeColor"); }
			set { SetProperty(value, "ForeColor"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeForeColor()
		{
			return !IsDefaultProperty("ForeColor");
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetForeColor()
		{
			ResetProperty("ForeColor");
		}

		/// <summary>
		/// Gets or sets the <see cref="Color" /> used to paint the background.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
		public Color BackColor
		{
			get
			{
				// While a back brush provider is set, its colour wins over the stored BackColor
				// value.
				if (BackBrushProvider != null)
				{
					return BackBrushProvider.BackColor;
				}
				return (Color)GetProperty("BackColor");
			}
			set
			{
				// Setting a plain colour drops the brush provider first; without this the getter
				// would keep returning the provider's colour.
				BackBrushProvider = null;
				SetProperty(value, "BackColor");
			}
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeBackColor()
		{
			// Only the stored value is checked; a colour that comes from the brush provider does
			// not by itself make BackColor serialize.
			return !IsDefaultProperty("BackColor");
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetBackColor()
		{
			ResetProperty("BackColor");
		}

		/// <summary>
		/// Gets or sets the <see cref="Color" /> used to draw the border around the element.
		/// </summary>
		[C1Description("Style.BorderColor", "Gets or sets the System.Drawing.Color used to draw the border around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Color BorderColor
		{
			// Virtual so derived styles can supply a different border colour.
			get { return (Color)GetProperty("BorderColor"); }
			set { SetProperty(value, "BorderColor"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeBorderColor()
		{
			return !IsDefaultProperty("BorderColor");
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetBorderColor()
		{
			ResetProperty("BorderColor");
		}
		#endregion
	}
}
