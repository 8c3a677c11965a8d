using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using C1.Win.Calendar.Localization;
using C1.Win.Themes;
using C1.Win.Calendar;
using C1.Win.Calendar.UI;
using C1.Framework;

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// Defines appearance of the base arrow.
	/// </summary>
	public class BaseArrowStyle : BaseStyle
	{
		/// <summary>
		/// Gets a reference to the parent style.
		/// </summary>
		[ExcludeFromStyledProperty()]
		protected override StyledPropertyCollection Parent
		{
			get
			{
				// A base arrow style inherits from the ArrowStyle that owns it, such as the hot
				// state taking values from its arrow; it has no parent when the owner is of any
				// other type.
				return this.Owner as ArrowStyle;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="System.Drawing.Color"/> used to paint the arrow.
		/// </summary>
		[C1Description("BaseArrowStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the arrow.")]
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
			// Persisted only when the colour differs from its default.
			return !this.IsDefaultProperty("ForeColor");
		}
		/// <summary>
		/// Resets the ForeColor property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetForeColor()
		{
			// On reset the default arrow colour is black.
			this.ResetProperty("ForeColor", Color.Black);
		}

		/// <summary>
		/// Gets or sets the background image for the ArrowButton element.
		/// </summary>
		[C1Description("BaseArrowStyle.BackImage", "Gets or sets the background image for the ArrowButton element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Image BackImage
		{
			get
			{
				return (Image)this.GetProperty("BackImage");
			}
			set
			{
				this.SetProperty(value, "BackImage");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the BackImage property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBackImage()
		{
			// Persisted only when an image has been set.
			return !this.IsDefaultProperty("BackImage");
		}

		/// <summary>
		/// Resets the BackImage property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetBackImage()
		{
			// Resetting clears the background image to null.
			this.ResetProperty("BackImage", null);
		}

		/// <summary>
		/// Gets or sets the alignment used to render the background image of ArrowButton.
		/// </summary>
		[C1Description("BaseArrowStyle.BackImageAlignment", "Gets or sets the alignment used to render the background image of ArrowButton.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public ImageAlignment BackImageAlignment
		{
			get
			{
				return (ImageAlignment)this.GetProperty("BackImageAlignment");
			}
			set
			{
				this.SetProperty(value, "BackImageAlignment");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the BackImageAlignment property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBackImageAlignment()
		{
			return !this.IsDefaultProperty("BackImageAlignment");
		}

		/// <summary>
		/// Resets the BackImageAlignment property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetBackImageAlignment()
		{
			// Resetting uses the enum's zero value as the default alignment.
			this.ResetProperty("BackImageAlignment", default(ImageAlignment));
		}

		/// <summary>
		/// Gets or sets the scaling used to render the background image of ArrowButton.
		/// </summary>
		[C1Description("BaseArrowStyle.BackImageScaling", "Gets or sets the scaling used to render the background image of ArrowButton.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public ImageScaling BackImageScaling
		{
			get
			{
				return (ImageScaling)this.GetProperty("BackImageScaling");
			}
			set
			{
				this.SetProperty(value, "BackImageScaling");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the BackImageScaling property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBackImageScaling()
		{
			return !this.IsDefaultProperty("BackImageScaling");
		}

		/// <summary>
		/// Resets the BackImageScaling property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetBackImageScaling()
		{
			// Resetting sets scaling to None, so the image is drawn without scaling by default.
			this.ResetProperty("BackImageScaling", ImageScaling.None);
		}
	}
}
