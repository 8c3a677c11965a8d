using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using C1.Win.RulesManager.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.RulesManager.Styles
{
	/// <summary>
	/// Defines a style used to paint text.
	/// </summary>
	public class TextStyle : BaseElementStyle
	{
		/// <summary>
		/// The three colors start as Color.Empty, so empty counts as default and is not saved. Font
		/// is not set here.
		/// </summary>
		internal TextStyle()
		{
            ForeColor = System.Drawing.Color.Empty;
            BackColor = System.Drawing.Color.Empty;
            BorderColor = System.Drawing.Color.Empty;
        }

		/// <summary>
		/// Gets or sets text font of element.
		/// </summary>
		[C1Description("Style.Font", "Gets or sets text font of element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get { return (Font)GetProperty("Font"); }
			set { SetProperty(value, "Font"); }
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal bool ShouldSerializeFont()
		{
			return !IsDefaultProperty("Font");
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal void ResetFont()
		{
			ResetProperty("Font");
		}

		/// <summary>
		/// Gets or sets the <see cref="Color"/> used to paint the text.
		/// </summary>
		[C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get { return (Color)GetProperty("ForeColor"); }
			set { SetProperty(value, "ForeColor"); } 
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal bool ShouldSerializeForeColor()
		{
			return !IsDefaultProperty("ForeColor");
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal void ResetForeColor()
		{
			ResetProperty("ForeColor");
		}

		/// <summary>
		/// Gets or sets the <see cref="Color"/> used to paint the background.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
		public new Color BackColor
		{
            // When a back brush provider is set, its color takes priority over the stored value.
            get { return (BackBrushProvider != null) ? BackBrushProvider.BackColor : (Color)GetProperty("BackColor"); }
            // Setting a color clears the brush provider first. Without that, the getter would keep
            // returning the provider's color and the new value would not be seen.
            set { BackBrushProvider = null; SetProperty(value, "BackColor"); } 
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal bool ShouldSerializeBackColor()
		{
			// Only the stored value is checked here. A color that comes from a brush provider does
			// not make this return true.
			return !IsDefaultProperty("BackColor");
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal void ResetBackColor()
		{
			// Resets only the stored color; the brush provider is left as it is.
			ResetProperty("BackColor");
		}

		///<summary>
		/// Gets or sets the <see cref="Color"/> used to draw the border around the element.
		///</summary>
		[C1Description("Style.BorderColor", "Gets or sets the System.Drawing.Color used to draw the border around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Color BorderColor
		{
			// The property is virtual, so a derived style may override how the border color is
			// read or stored.
			get { return (Color)GetProperty("BorderColor"); }
			set { SetProperty(value, "BorderColor"); }
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal bool ShouldSerializeBorderColor()
		{
			return !IsDefaultProperty("BorderColor");
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal void ResetBorderColor()
		{
			ResetProperty("BorderColor");
		}
	}
}
