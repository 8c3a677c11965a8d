/*
 * Describes a tag's remove button in two layers. RemoveButtonStyle holds the layout values shared
 * by every state (corners, padding, margins, image) plus Hot and Disabled sub-styles. ApplyToStyle
 * copies all of this onto a framework Style: first the base content values, then the shared
 * layout, and then, for each state slot, the shared layout followed by that state's sub-style.
 * Every property is stored by name through GetProperty and SetProperty. The
 * ShouldSerializeX/ResetX pairs are the component-model naming pattern that property grids and
 * designer serialization find by reflection. BaseRemoveButtonStyle turns word wrap off and centers
 * an unscaled back image.
 */
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using C1.Framework;
using C1.Win.Input.MultiSelect.Localization;

namespace C1.Win.Input.Theme.MultiSelect
{
	/// <summary>
	/// Style defines the appearance of a remove button element.
	/// </summary>
	public class RemoveButtonStyle : BaseRemoveButtonStyle
	{
		#region ** constructor
		/// <summary>
		/// These starting values match what the Reset methods restore: empty padding and margins,
		/// zero corners, no image.
		/// </summary>
		internal RemoveButtonStyle()
		{
			this.Padding = Thickness.Empty;
			this.Margins = Thickness.Empty;
			this.Corners = 0;
			this.Image = null;

			// Both state sub-styles are created up front. ShouldSerializeHot/Disabled,
			// ResetHot/Disabled and ApplyToStyle use them without a null check.
			this.Hot = new BaseRemoveButtonStyle();
			this.Disabled = new BaseRemoveButtonStyle();
		}
		#endregion ** constructor


		#region ** slave apply styles to style
		/// <summary>
		/// Order matters: base values first, then the shared layout on top. Each state then gets
		/// the shared layout first and its own sub-style last, so state settings win over shared
		/// ones.
		/// </summary>
		public override bool ApplyToStyle(C1.Framework.Style dst)
		{
			base.ApplyToStyle(dst);
			BaseApplyToStyle(dst);
			// If the destination has no Hot slot yet, a fresh Style is created so the state values
			// have somewhere to go.
			if (dst.Hot == null)
				dst.Hot = new C1.Framework.Style();
			// The shared layout is copied into the Hot slot before the Hot sub-style is applied.
			// Without this copy, the hot state would lose the corners, padding, margins and image.
			BaseApplyToStyle(dst.Hot);
			this.Hot.ApplyToStyle(dst.Hot);

			if (dst.Disabled == null)
				dst.Disabled = new C1.Framework.Style();
			BaseApplyToStyle(dst.Disabled);
			// The Disabled slot follows the same order as Hot: create if missing, copy shared
			// layout, then apply the state sub-style.
			this.Disabled.ApplyToStyle(dst.Disabled);
			return true;
		}

		private void BaseApplyToStyle(C1.Framework.Style dst)
		{
			// Corners is kept as an int and cast to the framework's Corners type when copied.
			dst.Corners = (C1.Framework.Corners)Corners;
			dst.Padding = Padding;
			dst.Margins = Margins;
			// Image is copied to BackImage. A null Image therefore sets BackImage to null in the
			// destination too.
			dst.BackImage = Image;
		}

		#endregion

		#region ** properties
		/// <summary>
		/// Gets or sets the radii of the element corners.
		/// </summary>
		[C1Description("Style.Corners", "Gets or sets the radii of the element corners.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual int Corners
		{
			// GetProperty returns object, so the value is unboxed to int here.
			get { return (int)GetProperty("Corners"); }
			set { SetProperty(value, "Corners"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeCorners()
		{
			return !this.IsDefaultProperty("Corners");
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetCorners()
		{
			// Resets to 0, the same value the constructor sets.
			ResetProperty("Corners", 0);
		}

		/// <summary>
		/// Gets or sets the Image for the element.
		/// </summary>
		[C1Description("Style.Image", "Gets or sets the Image for the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual System.Drawing.Image Image
		{
			get { return (System.Drawing.Image)GetProperty("Image"); }
			set { SetProperty(value, "Image"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeImage()
		{
			return !this.IsDefaultProperty("Image");
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetImage()
		{
			// Resets to null, so the default has no image.
			ResetProperty("Image", null);
		}

		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		[C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Thickness Padding
		{
			get { return (Thickness)GetProperty("Padding"); }
			set { SetProperty(value, "Padding"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializePadding()
		{
			return !this.IsDefaultProperty("Padding");
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetPadding()
		{
			ResetProperty("Padding", Thickness.Empty);
		}

		/// <summary>
		/// Gets or sets the thickness of the margins around the element.
		/// </summary>
		[C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Thickness Margins
		{
			get { return (Thickness)GetProperty("Margins"); }
			set { SetProperty(value, "Margins"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeMargins()
		{
			return !this.IsDefaultProperty("Margins");
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetMargins()
		{
			ResetProperty("Margins", Thickness.Empty);
		}

		/// <summary>
		/// Gets or sets the style to be used when the element is hot.
		/// </summary>
		[C1Description("Style.Hot", "Gets or sets the style to be used when the element is hot.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseRemoveButtonStyle Hot
		{
			// Content serialization writes out the sub-style's members instead of replacing the
			// object.
			get { return (BaseRemoveButtonStyle)GetProperty("Hot"); }
			set { SetProperty(value, "Hot"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeHot()
		{
			// The sub-style is serialized only when one of its own values differs from its
			// default.
			return !Hot.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetHot()
		{
			// Resets the existing sub-style's values in place; the Hot object itself is kept.
			Hot.Reset();
		}

		/// <summary>
		/// Gets or sets the style to be used when the element is disabled.
		/// </summary>
		[C1Description("Style.Disabled", "Gets or sets the style to be used when the element is disabled.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseRemoveButtonStyle Disabled
		{
			get { return (BaseRemoveButtonStyle)GetProperty("Disabled"); }
			set { SetProperty(value, "Disabled"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeDisabled()
		{
			return !Disabled.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetDisabled()
		{
			Disabled.Reset();
		}
		#endregion ** properties
	}

	/// <summary>
	/// Style defines the base properties of a remove button element
	/// </summary>
	public class BaseRemoveButtonStyle : BaseContentStyle
	{
		#region ** slave apply styles to style
		/// <summary>
		/// This runs on each state slot after the shared layout is copied. It forces no word wrap
		/// and a centered, unscaled back image, whatever the base style set.
		/// </summary>
		public override bool ApplyToStyle(C1.Framework.Style dst)
		{
			base.ApplyToStyle(dst);

			dst.WordWrap = false;

			dst.BackImageAlignment = C1.Framework.ImageAlignment.Center;
			dst.BackImageScaling = C1.Framework.ImageScaling.None;
			return true;
		}
		#endregion
	}
}
