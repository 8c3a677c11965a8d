using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using C1.Win.Calendar.Localization;
using C1.Win.Themes;
using C1.Win.Calendar;
using C1.Win.Calendar.UI;
using C1.Framework;

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// Defines a theme for the next- and pre- arrow buttons of the 
	/// <see cref="DayTitle"/> element of the <see cref="C1Calendar"/>.
	/// </summary>
	public class NavigationButtonsTheme : BaseC1FrameworkStyle
	{
		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="NavigationButtonsTheme"/> class.
		/// </summary>
		internal NavigationButtonsTheme() : base()
		{
			//// set default values
			this.ArrowNext = new ArrowStyle();
			// Both arrow styles are created up front so the ShouldSerialize and Reset methods
			// below can use them without a null check.
			this.ArrowPrevious = new ArrowStyle();
		}
		#endregion

		#region ** properties
		/// <summary>
		/// Gets or sets image for arrow next button.
		/// </summary>
		[C1Description("NavigationButtonsTheme.ImageArrowNext", "Gets or sets image for arrow next button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Image ImageArrowNext
		{
			get
			{
				// The image is read from the styled property store under the literal name
				// "ImageArrowNext", which must match the setter.
				return (Image)this.GetProperty("ImageArrowNext");
			}
			set
			{
				this.SetProperty(value, "ImageArrowNext");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the ImageArrowNext property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeImageArrowNext()
		{
			// Persisted only when an image other than the default has been set.
			return !this.IsDefaultProperty("ImageArrowNext");
		}

		/// <summary>
		/// Resets the ImageArrowNext property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetImageArrowNext()
		{
			// Resetting clears the image to null, which is its default.
			this.ResetProperty("ImageArrowNext", null);
		}

		/// <summary>
		/// Gets or sets image for arrow previous button.
		/// </summary>
		[C1Description("NavigationButtonsTheme.ImageArrowPrevious", "Gets or sets image for arrow previous button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Image ImageArrowPrevious
		{
			get
			{
				// The image is read from the styled property store under the literal name
				// "ImageArrowPrevious", which must match the setter.
				return (Image)this.GetProperty("ImageArrowPrevious");
			}
			set
			{
				this.SetProperty(value, "ImageArrowPrevious");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the ImageArrowPrevious property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeImageArrowPrevious()
		{
			// Persisted only when an image other than the default has been set.
			return !this.IsDefaultProperty("ImageArrowPrevious");
		}

		/// <summary>
		/// Resets the ImageArrowPrevious property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetImageArrowPrevious()
		{
			// Resetting clears the image to null, which is its default.
			this.ResetProperty("ImageArrowPrevious", null);
		}

		/// <summary>
		/// Gets or sets style for arrow next button.
		/// </summary>
		[C1Description("NavigationButtonsTheme.ArrowNext", "Gets or sets style for arrow next button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ArrowStyle ArrowNext
		{
			get
			{
				return (ArrowStyle)this.GetProperty("ArrowNext");
			}
			set
			{
				this.SetProperty(value, "ArrowNext");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the ArrowNext property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeArrowNext()
		{
			// ArrowNext is persisted only when one of its own properties, including its hot state,
			// differs from default.
			return !this.ArrowNext.IsDefault;
		}
		/// <summary>
		/// Resets the ArrowNext property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetArrowNext()
		{
			// Resets the existing arrow style in place instead of assigning a new object.
			this.ArrowNext.Reset();
		}

		/// <summary>
		/// Gets or sets style for arrow previous button.
		/// </summary>
		[C1Description("NavigationButtonsTheme.ArrowPrevious", "Gets or sets style for arrow previous button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ArrowStyle ArrowPrevious
		{
			get
			{
				return (ArrowStyle)this.GetProperty("ArrowPrevious");
			}
			set
			{
				this.SetProperty(value, "ArrowPrevious");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the ArrowPrevious property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeArrowPrevious()
		{
			// ArrowPrevious is persisted only when one of its own properties differs from default.
			return !this.ArrowPrevious.IsDefault;
		}
		/// <summary>
		/// Resets the ArrowPrevious property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetArrowPrevious()
		{
			// Resets the existing arrow style in place instead of assigning a new object.
			this.ArrowPrevious.Reset();
		}
		#endregion
	}
}
