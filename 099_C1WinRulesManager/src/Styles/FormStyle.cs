using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using C1.Win.RulesManager.Localization;
using SmartAssembly.Attributes;
using C1.Framework;
using C1.Win.Themes;

namespace C1.Win.RulesManager.Styles
{
	/// <summary>
	/// Defines the style applied to forms of C1RulesManager.
	/// </summary>
	public class FormStyle : BaseC1FrameworkStyle
	{
		internal FormStyle()
			: base()
		{
			// set default values
			Padding = Thickness.Empty;
			BackColor = Color.Empty;
			BorderColor = Color.Empty;
			Line = 0;
			LineColor = Color.Empty;
		}

		/// <summary>
		/// Applies the style described by this object to the <see cref="C1.Framework.Style" />.
		/// </summary>
		/// <param name="dst">The C1.Framework.Style to be filled.</param>
		/// <returns>
		/// Returns true if successful or false if the <see cref="C1.Framework.Style" /> passed is null.
		/// </returns>
		public override bool ApplyToStyle(C1.Framework.Style dst)
		{
			// A null target returns false and nothing is written.
			if (dst == null)
			{
				return false;
			}
			// The base attributes are written first and Padding is set after, so the scaled
			// padding is the value the target ends up with.
			base.ApplyToStyle(dst);
			// Padding is stored in logical units and scaled for the current DPI when applied, so
			// saved themes stay the same across screen scales.
			dst.Padding = Util.HighDpi.Scale(Padding);
			return true;
		}

		#region FormStyle properties

		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		[C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Thickness Padding
		{
			get { return (Thickness)GetProperty("Padding"); }
			set { SetProperty(value, "Padding"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializePadding()
		{
			return !IsDefaultProperty("Padding");
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetPadding()
		{
			ResetProperty("Padding");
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
				// While a back brush provider is set, its colour wins; setting BackColor clears
				// the provider.
				if (BackBrushProvider != null)
				{
					return BackBrushProvider.BackColor;
				}
				return (Color)GetProperty("BackColor");
			}
			set
			{
				BackBrushProvider = null;
				SetProperty(value, "BackColor");
			}
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeBackColor()
		{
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

		/// <summary>
		/// Gets or sets the thickness of the lines and separators.
		/// </summary>
		[C1Description("Style.Line", "Gets or sets the thickness of the lines and separators.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual int Line
		{
			// Line is an int thickness; 0 is the default set in the constructor.
			get { return (int)GetProperty("Line"); }
			set { SetProperty(value, "Line"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeLine()
		{
			return !IsDefaultProperty("Line");
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetLine()
		{
			ResetProperty("Line");
		}

		/// <summary>
		/// Gets or sets the <see cref="Color" /> used to draw the lines and separators.
		/// </summary>
		[C1Description("Style.LineColor", "Gets or sets the System.Drawing.Color used to draw the lines and separators.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Color LineColor
		{
			get { return (Color)GetProperty("LineColor"); }
			set { SetProperty(value, "LineColor"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeLineColor()
		{
			return !IsDefaultProperty("LineColor");
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetLineColor()
		{
			ResetProperty("LineColor");
		}
		#endregion
	}
}
