using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.Calendar.Localization;
using C1.Win.Themes;

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// Defines the display style of day element.
	/// </summary>
	public class DayStyle : BaseStyle, ITextStyle
	{
		#region ** fields

		/// <summary>
		/// Identification name of ordinary day style.
		/// </summary>
		const string c_ordinary = "Ordinary";

		/// <summary>
		/// Identification name of bolded day style.
		/// </summary>
		const string c_bolded = "Bolded";

		/// <summary>
		/// Caches interval bolded day styles by base fonts.
		/// </summary>
		private KeyValuePair<Font, Font>? _boldFont = null;
		#endregion

		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="DayStyle"/> class.
		/// </summary>
		internal DayStyle()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DayStyle"/> class.
		/// </summary>
		internal DayStyle(C1.Framework.Style style)
			: base(style.Name)
		{
			// Copies each visual setting one by one from the framework style, taking its name
			// through the base constructor; these are the same nine fields the two Equals
			// overloads compare.
			this.Padding = style.Padding;
			this.Margins = style.Margins;
			this.BackColor = style.BackColor;
			this.Border = style.Border;
			this.BorderColor = style.BorderColor;
			this.HorizontalAlignment = style.HorizontalAlignment;
			this.VerticalAlignment = style.VerticalAlignment;
			this.Font = style.Font;
			this.ForeColor = style.ForeColor;
		}
		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets text font of day element.
		/// </summary>
		[C1Description("DayStyle.Font", "Gets or sets text font of day element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual System.Drawing.Font Font
		{
			get
			{
				Font result = (Font)this.GetProperty("Font");
				// Only the style named "Bolded" derives a font; all other styles return the stored
				// value unchanged.
				if (this.Name == c_bolded)
				{
					DayStyle parent = this.Parent as DayStyle;
					// The days draw with the control's font while the Ordinary style sets none, so
					// the bold font is then derived from the control's.
					Font ordinary = parent == null ? null : parent.Font ?? ThemeProvider?.Control?.Font;
					// A derived bold font is produced only while this style has no font of its own
					// and the parent (the Ordinary style) is known.
					if (ordinary != null && !this.IsInitialized("Font"))
					{
						if (_boldFont.HasValue)
						{
							// Reuse is keyed on the parent's font reference, so a parent font that
							// is equal but a different object causes a rebuild.
							if (_boldFont.Value.Key == ordinary)
							{
								return _boldFont.Value.Value;
							}
						}
						// create bold font from default ordinary font
						if (ordinary != null && !ordinary.Bold)
						{
							// The previously derived font is not disposed when it is replaced:
							// day elements' styles may still hold it until they are laid out again.
							// Example: a parent font of Segoe UI 9pt regular yields Segoe UI 9pt
							// bold, cached against that parent font object.
							Font bfont = new Font(ordinary, FontStyle.Bold);
							_boldFont = new KeyValuePair<Font, Font>(ordinary, bfont);
							return bfont;
						}
					}
				}
				// Reached when the parent font is already bold, so the stored value, possibly
				// null, is returned instead of a derived one.
				return result;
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
		/// Gets or sets the <see cref="System.Drawing.Color"/> used to paint the text of a day element.
		/// </summary>
		[C1Description("DayStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of a day element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Color ForeColor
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
			// On reset the default text colour is black.
			this.ResetProperty("ForeColor", Color.Black);
		}

		#endregion

		#region ** interface

		/// <summary>
		/// Specified whether this instance and specified object are equal.
		/// </summary>
		/// <param name="style">A object to test.</param>
		/// <returns>True if this instance and specified object are equal.</returns>
		[C1Description("DayStyle.Equals", "Specified whether this instance and specified object are equal.")]
		public bool Equals(DayStyle style)
		{
			// Throws if style is null; fonts are compared with object.Equals so two null fonts
			// count as equal.
			return this.Padding == style.Padding
				&& this.Margins == style.Margins
				&& this.BackColor == style.BackColor
				&& this.Border == style.Border
				&& this.BorderColor == style.BorderColor
				&& this.HorizontalAlignment == style.HorizontalAlignment
				&& this.VerticalAlignment == style.VerticalAlignment
				&& Equals(this.Font, style.Font)
				&& this.ForeColor == style.ForeColor;
		}

		/// <summary>
		/// Specified whether this instance and specified object are equal.
		/// </summary>
		/// <param name="style">A object to test.</param>
		/// <returns>True if this instance and specified object are equal.</returns>
		[C1Description("DayStyle.Equals", "Specified whether this instance and specified object are equal.")]
		public bool Equals(C1.Framework.Style style)
		{
			return this.Padding == style.Padding
				&& this.Margins == style.Margins
				&& this.BackColor == style.BackColor
				&& this.Border == style.Border
				&& this.BorderColor == style.BorderColor
				&& this.HorizontalAlignment == style.HorizontalAlignment
				&& this.VerticalAlignment == style.VerticalAlignment
				&& Equals(this.Font, style.Font)
				&& this.ForeColor == style.ForeColor;
		}
		#endregion

		#region ** overrides
		/// <summary>
		/// Provides access to parent properties collection.
		/// </summary>
		[ExcludeFromStyledProperty()]
		protected override StyledPropertyCollection Parent
		{
			get
			{
				// Every day style except Ordinary inherits unset values from the owning theme's
				// Ordinary style; Ordinary itself has no parent, which keeps the chain from
				// looping.
				if (this.Name != c_ordinary)
				{
					DayTheme owner = this.Owner as DayTheme;
					if (owner != null)
					{
						return owner.Ordinary;
					}
				}
				// Also returned when the owner is not a DayTheme, so the style then has nothing to
				// inherit from.
				return null;
			}
		}

		/// <summary>
		/// Copies properties of another style guide.
		/// </summary>
		/// <param name="prototype">Value of style guide to be copied.</param>
		public override void Copy(C1.Win.Themes.BaseStyle prototype)
		{
			base.Copy(prototype);
			//// store bold theme font for ordinary theme
			if (this.Name == c_bolded)
			{
				DayStyle style = prototype as DayStyle;
				if (style != null)
				{
					// Stores the prototype's resolved font keyed by this style's own stored font,
					// so the getter reuses it while that key matches the parent font.
					_boldFont = new KeyValuePair<Font, Font>((Font)this.GetProperty("Font"), style.Font);
				}
			}
		}

		/// <summary>
		/// Apply properties of this object to style.
		/// </summary>
		/// <param name="dst">Style to be applied.</param>
		/// <returns>True if all properties were applied successfully.</returns>
		public override bool ApplyToStyle(C1.Framework.Style dst)
		{
			base.ApplyToStyle(dst);
			if (this.Name != c_ordinary)
			{
				// Styles other than Ordinary write their resolved font explicitly, so the derived
				// bold font reaches the destination style even when no font is stored.
				dst.Font = this.Font;
			}
			return true;
		}

		/// <summary>
		/// Dispose the allocated resources.
		/// </summary>
		/// <param name="disposing">True if this method called from Dispose and False if it from destructor.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && _boldFont.HasValue)
			{
				// Only the derived bold font is disposed here; the parent font used as the key
				// belongs to another style.
				_boldFont.Value.Value.Dispose();
				_boldFont = null;
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
