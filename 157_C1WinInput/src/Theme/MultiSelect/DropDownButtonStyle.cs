/*
 * Themed settings for the drop-down button. It holds Padding, Margins, Corners and Image, plus
 * four state sub-styles: Hot, Pressed, HotPressed and Disabled. ApplyToStyle writes these into a
 * C1.Framework.Style. The colors and the fixed image layout come first, then the shape settings go
 * into the normal state and each of the four states. After that, each state's own style is laid
 * over its shape settings. BaseDropDownButtonStyle adds the colors from BaseContentStyle and
 * always turns word wrap off and centers the back image without scaling it.
 */
using System.Drawing;
using System.ComponentModel;
using C1.Framework;
using C1.Win.C1Themes;
using System.Diagnostics.CodeAnalysis;
using C1.Win.Input.MultiSelect.Localization;

namespace C1.Win.Input.Theme.MultiSelect
{
    public class DropDownButtonStyle : BaseDropDownButtonStyle
    {
        /// <summary>
        /// Base constructors have already set BackColor white, an empty Border, BorderColor black
        /// and ForeColor black; this adds the shape defaults.
        /// </summary>
        internal DropDownButtonStyle()
        {
            Padding = Thickness.Empty;
            Margins = Thickness.Empty;
            Corners = 0;
            Image = null;
            // Each state gets its own fresh sub-style, so the ShouldSerialize, Reset and
            // ApplyToStyle members below can use them without null checks.
            Hot = new BaseDropDownButtonStyle();
            Pressed = new BaseDropDownButtonStyle();
            HotPressed = new BaseDropDownButtonStyle();
            Disabled = new BaseDropDownButtonStyle();
        }

        /// <summary>
        /// Applies a style to the another style.
        /// </summary>
        /// <param name="dst">Target style to apply into.</param>
        /// <returns></returns>
        public override bool ApplyToStyle(C1.Framework.Style dst)
        {
            // Because this class derives from BaseDropDownButtonStyle, the base call also applies
            // its colors, word wrap and image placement.
            base.ApplyToStyle(dst);
            BaseApplyToStyle(dst);

            // A new target Style may lack state styles, so each one is created before anything is
            // written to it.
            if (dst.Hot == null)
                dst.Hot = new C1.Framework.Style();
            // Shape settings go in first, then the state's own style, so anything the state writes
            // wins for that state. Example: dst.Hot gets Padding from this object and ForeColor
            // from Hot.
            BaseApplyToStyle(dst.Hot);
            Hot.ApplyToStyle(dst.Hot);

            if (dst.Pressed == null)
                dst.Pressed = new C1.Framework.Style();
            BaseApplyToStyle(dst.Pressed);
            Pressed.ApplyToStyle(dst.Pressed);

            if (dst.HotPressed == null)
                dst.HotPressed = new C1.Framework.Style();
            BaseApplyToStyle(dst.HotPressed);
            HotPressed.ApplyToStyle(dst.HotPressed);

            if (dst.Disabled == null)
                dst.Disabled = new C1.Framework.Style();
            BaseApplyToStyle(dst.Disabled);
            Disabled.ApplyToStyle(dst.Disabled);

            // It returns true on every path.
            return true;
        }

        /// <summary>
        /// The values are read from this object only, never from a sub-style, so all four states
        /// share one set of Corners, Padding, Margins and Image.
        /// </summary>
        void BaseApplyToStyle(C1.Framework.Style dst)
        {
            dst.Corners = (C1.Framework.Corners)Corners;
            dst.Padding = Padding;
            dst.Margins = Margins;
            // A null Image still overwrites the target's BackImage with null.
            dst.BackImage = Image;
        }

        /// <summary>
        /// Gets or sets the radii of the element corners.
        /// </summary>
        [C1Description("Style.Corners", "Gets or sets the radii of the element corners.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual int Corners
        {
            // The stored value is unboxed to int, and a value of another type throws.
            get { return (int)GetProperty("Corners"); }
            set { SetProperty(value, "Corners"); }
        }
        /// <summary>
        /// The default of 0 here must match the constructor and ResetCorners.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeCorners() { return !IsDefaultProperty("Corners"); }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetCorners() { ResetProperty("Corners", 0); }

        /// <summary>
        /// Gets or sets the Image for the element.
        /// </summary>
        [C1Description("Style.Image", "Gets or sets the Image for the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Image Image
        {
            get { return (Image)GetProperty("Image"); }
            set { SetProperty(value, "Image"); }
        }
        /// <summary>
        /// Null is the default Image, as in the constructor.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeImage() { return !IsDefaultProperty("Image"); }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetImage() { ResetProperty("Image", null); }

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
        /// <summary>
        /// Thickness.Empty is the default for both Padding and Margins.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializePadding() { return !IsDefaultProperty("Padding"); }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetPadding() { ResetProperty("Padding", Thickness.Empty); }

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
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeMargins() { return !IsDefaultProperty("Margins"); }
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetMargins() { ResetProperty("Margins", Thickness.Empty); }

        /// <summary>
        /// Gets or sets the style to be used when the element is hot.
        /// </summary>
        [C1Description("Style.Hot", "Gets or sets the style to be used when the element is hot.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseDropDownButtonStyle Hot
        {
            get { return (BaseDropDownButtonStyle)GetProperty("Hot"); }
            set { SetProperty(value, "Hot"); }
        }
        /// <summary>
        /// This reads Hot.IsDefault, so Hot must not be null. ResetHot resets the existing
        /// sub-style in place rather than replacing it.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeHot() { return !Hot.IsDefault; }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetHot() { Hot.Reset(); }

        /// <summary>
        /// Gets or sets the style to be used when the element is pressed.
        /// </summary>
        [C1Description("Style.Pressed", "Gets or sets the style to be used when the element is pressed.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseDropDownButtonStyle Pressed
        {
            get { return (BaseDropDownButtonStyle)GetProperty("Pressed"); }
            set { SetProperty(value, "Pressed"); }
        }
        /// <summary>
        /// The same pattern applies: Pressed must be non-null, and it is reset in place.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializePressed() { return !Pressed.IsDefault; }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetPressed() { Pressed.Reset(); }

        /// <summary>
        /// Gets or sets the style to be used when the element is  hot and pressed.
        /// </summary>
        [C1Description("Style.HotPressed", "Gets or sets the style to be used when the element is  hot and pressed.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseDropDownButtonStyle HotPressed
        {
            get { return (BaseDropDownButtonStyle)GetProperty("HotPressed"); }
            set { SetProperty(value, "HotPressed"); }
        }
        /// <summary>
        /// HotPressed is checked and reset in place, like Hot.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeHotPressed() { return !HotPressed.IsDefault; }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetHotPressed() { HotPressed.Reset(); }

        /// <summary>
        /// Gets or sets the style to be used when the element is disabled.
        /// </summary>
        [C1Description("Style.Disabled", "Gets or sets the style to be used when the element is disabled.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseDropDownButtonStyle Disabled
        {
            get { return (BaseDropDownButtonStyle)GetProperty("Disabled"); }
            set { SetProperty(value, "Disabled"); }
        }
        /// <summary>
        /// Disabled is checked and reset in place, like Hot.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeDisabled() { return !Disabled.IsDefault; }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetDisabled() { Disabled.Reset(); }

		
    }

    /// <summary>
    /// Represents a container for style elements applied to the ButtonElement child elements.
    /// </summary>
    public class BaseDropDownButtonStyle : BaseContentStyle
    {
		/// <summary>
		/// Applies a style to the another style.
		/// </summary>
		/// <param name="dst">Target style to apply into.</param>
		/// <returns></returns>
		public override bool ApplyToStyle(C1.Framework.Style dst)
		{
			// These three fixed values are set after the base call, so they override anything it
			// wrote.
			base.ApplyToStyle(dst);
			dst.WordWrap = false;
			dst.BackImageAlignment = ImageAlignment.CenterCenter;
			dst.BackImageScaling = ImageScaling.None;
			return true;
		}
	}
}
