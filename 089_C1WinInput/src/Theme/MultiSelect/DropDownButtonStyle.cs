/*
 * The drop-down button style. It adds Corners, Image, Padding and Margins, plus four state
 * substyles: Hot, Pressed, HotPressed and Disabled. ApplyToStyle first writes the normal
 * appearance into the target Style. Then, for each state, it makes sure the target has a
 * sub-Style, copies this style's corners, padding, margins and image into it, and applies that
 * state's own substyle on top. As a result, every state shares its geometry and image with the
 * normal look. The states can differ only in what BaseDropDownButtonStyle carries: colors, border,
 * and the word-wrap and image-placement settings.
 */
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using C1.Framework;
using C1.Win.Input.MultiSelect.Localization;

namespace C1.Win.Input.Theme.MultiSelect
{
	/// <summary>
	/// Defines the appearance of a button.
	/// </summary>
	public class DropDownButtonStyle : BaseDropDownButtonStyle
	{
		/// <summary>
		/// Sets the defaults that the Reset methods restore. It also creates one substyle instance
		/// per state, which the ShouldSerialize and Reset state methods dereference.
		/// </summary>
		internal DropDownButtonStyle()
		{
			// Defaults
			this.Padding = Thickness.Empty;
			this.Margins = Thickness.Empty;
			// The radius is 0 by default, so corners are not rounded.
			this.Corners = 0;
			this.Image = null;

			// Each state gets its own instance, so changing one state never alters another.
			this.Hot = new BaseDropDownButtonStyle();
			this.Pressed = new BaseDropDownButtonStyle();
			this.HotPressed = new BaseDropDownButtonStyle();
			this.Disabled = new BaseDropDownButtonStyle();
		}

		//----------------------------------------------------------------------
		#region ** public overridden methods
		public override bool ApplyToStyle(Style dst)
		{
			// Applies colors, border, word wrap and image placement first. The geometry and image
			// from BaseApplyToStyle follow.
			base.ApplyToStyle(dst);
			BaseApplyToStyle(dst);

			// A missing sub-Style is created once, and later calls reuse and overwrite it.
			if (dst.Hot == null)
				dst.Hot = new Style();
			// The geometry is copied before the state's substyle is applied, so the substyle's
			// values win wherever both set the same property.
			BaseApplyToStyle(dst.Hot);
			this.Hot.ApplyToStyle(dst.Hot);
			if (dst.Pressed == null)
				dst.Pressed = new Style();
			BaseApplyToStyle(dst.Pressed);
			this.Pressed.ApplyToStyle(dst.Pressed);
			if (dst.HotPressed == null)
				dst.HotPressed = new Style();
			this.BaseApplyToStyle(dst.HotPressed);
			this.HotPressed.ApplyToStyle(dst.HotPressed);
			if (dst.Disabled == null)
				dst.Disabled = new Style();
			BaseApplyToStyle(dst.Disabled);
			this.Disabled.ApplyToStyle(dst.Disabled);
			return true;
		}

		/// <summary>
		/// Copies only this style's geometry and image, never the state substyles' values. It is
		/// therefore the one source of these values for every state.
		/// </summary>
		private void BaseApplyToStyle(Style dst)
		{
			// Corners is stored as an int and converted to the framework Corners type here.
			dst.Corners = (C1.Framework.Corners)this.Corners;
			dst.Padding = this.Padding;
			dst.Margins = this.Margins;
			// A null Image also sets the target's BackImage to null, clearing any image already
			// there.
			dst.BackImage = this.Image;
			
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
			get { return (int)this.GetProperty("Corners"); }
			set { this.SetProperty(value, "Corners"); }
		}
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal bool ShouldSerializeCorners()
		{
			// True only when the stored value differs from the default, so the designer persists
			// only changed values.
			return (!this.IsDefaultProperty("Corners"));
		}
	
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal void ResetCorners()
		{
			// Resets to 0, matching the constructor's default.
			this.ResetProperty("Corners", 0);
		}

		/// <summary>
		/// Gets or sets the Image for the element.
		/// </summary>
		[C1Description("Style.Image", "Gets or sets the Image for the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Image Image
		{
			get { return (Image)this.GetProperty("Image"); }
			set { this.SetProperty(value, "Image"); }
		}
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal bool ShouldSerializeImage()
		{
			return (!this.IsDefaultProperty("Image"));
		}
	
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal void ResetImage()
		{
			// Resets to null, the constructor's default, which leaves the button without a back
			// image.
			this.ResetProperty("Image", null);
		}

		/// <summary>
		/// Gets or sets the padding on each side of the element.
		/// </summary>
		[C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Thickness Padding
		{
			get { return (Thickness)this.GetProperty("Padding"); }
			set { this.SetProperty(value, "Padding"); }
		}
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal bool ShouldSerializePadding()
		{
			return (!this.IsDefaultProperty("Padding"));
		}
	
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal void ResetPadding()
		{
			// Resets to Thickness.Empty, the constructor's default.
			this.ResetProperty("Padding", Thickness.Empty);
		}

		/// <summary>
		/// Gets or sets the margins on each side of the element.
		/// </summary>
		[C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Thickness Margins
		{
			get { return (Thickness)this.GetProperty("Margins"); }
			set { this.SetProperty(value, "Margins"); }
		}
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal bool ShouldSerializeMargins()
		{
			return (!this.IsDefaultProperty("Margins"));
		}
	
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal void ResetMargins()
		{
			// Resets to Thickness.Empty, the constructor's default.
			this.ResetProperty("Margins", Thickness.Empty);
		}

		/// <summary>
		/// Style to be used when the element is hot.
		/// </summary>
		[C1Description("Style.Hot", "Gets or sets the style to be used when the element is hot.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new BaseDropDownButtonStyle Hot
		{
			// The new modifier hides an inherited Hot member. Code holding a base-typed reference
			// reaches the inherited member, not this one. The same holds for Pressed, HotPressed
			// and Disabled.
			get { return (BaseDropDownButtonStyle)this.GetProperty("Hot"); }
			set { this.SetProperty(value, "Hot"); }
		}
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal bool ShouldSerializeHot()
		{
			// Tests the whole substyle's content through IsDefault, not the reference.
			return (!this.Hot.IsDefault);
		}
	
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal void ResetHot()
		{
			// Resets the existing substyle in place instead of replacing the object.
			this.Hot.Reset();
		}

		/// <summary>
		/// Style to be used when the element is pressed.
		/// </summary>
		[C1Description("Style.Pressed", "Gets or sets the style to be used when the element is pressed.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new BaseDropDownButtonStyle Pressed
		{
			get { return (BaseDropDownButtonStyle)this.GetProperty("Pressed"); }
			set { this.SetProperty(value, "Pressed"); }
		}
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal bool ShouldSerializePressed()
		{
			return (!this.Pressed.IsDefault);
		}
	
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal void ResetPressed()
		{
			// Resets in place, like ResetHot.
			this.Pressed.Reset();
		}

		/// <summary>
		/// Style to be used when the element is hot and pressed.
		/// </summary>
		[C1Description("Style.HotPressed", "Gets or sets the style to be used when the element is	 hot and pressed.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new BaseDropDownButtonStyle HotPressed
		{
			get { return (BaseDropDownButtonStyle)this.GetProperty("HotPressed"); }
			set { this.SetProperty(value, "HotPressed"); }
		}
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal bool ShouldSerializeHotPressed()
		{
			return (!this.HotPressed.IsDefault);
		}
	
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal void ResetHotPressed()
		{
			// Resets in place, like ResetHot.
			this.HotPressed.Reset();
		}

		/// <summary>
		/// Style to be used when the element is disabled.
		/// </summary>
		[C1Description("Style.Disabled", "Gets or sets the style to be used when the element is disabled.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new BaseDropDownButtonStyle Disabled
		{
			get { return (BaseDropDownButtonStyle)this.GetProperty("Disabled"); }
			set { this.SetProperty(value, "Disabled"); }
		}
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal bool ShouldSerializeDisabled()
		{
			return (!this.Disabled.IsDefault);
		}
	
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal void ResetDisabled()
		{
			// Resets in place, like ResetHot.
			this.Disabled.Reset();
		}
		#endregion
	}
}
