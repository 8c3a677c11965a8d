using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.Calendar.Localization;
using C1.Win.Themes;

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// Defines the display style of TodayCaption element.
	/// </summary>
	public class TodayCaptionStyle : BaseStyle, ITextStyle
	{
		#region ** interface
		/// <summary>
		/// Gets or sets text font of TodayCaption element.
		/// </summary>
		[C1Description("TodayCaptionStyle.Font", "Gets or sets text font of TodayCaption element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get
			{
				// Unlike DayStyle, this getter derives nothing and returns the stored font as it
				// is.
				return (Font)this.GetProperty("Font");
			}
			set
			{
				this.SetProperty(value, "Font");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the Font property should be persisted.
		/// </summary>
		public bool ShouldSerializeFont()
		{
			// Persisted only when the font differs from its default.
			return !this.IsDefaultProperty("Font");
		}
		/// <summary>
		/// Resets the Font property to its default value.
		/// </summary>
		public void ResetFont()
		{
			// On reset the default font is the system default font.
			this.ResetProperty("Font", SystemFonts.DefaultFont);
		}

		/// <summary>
		/// Gets or sets the <see cref="System.Drawing.Color"/> used to paint the text of TodayCaption element.
		/// </summary>
		[C1Description("TodayCaptionStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of TodayCaption element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get
			{
				return (Color)this.GetProperty("ForeColor");
			}
			set
			{
				this.SetProperty(value, "ForeColor");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the ForeColor property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeForeColor()
		{
			return !this.IsDefaultProperty("ForeColor");
		}
		/// <summary>
		/// Resets the ForeColor property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetForeColor()
		{
			// On reset the default caption colour is black.
			this.ResetProperty("ForeColor", Color.Black);
		}
		#endregion
	}
}
