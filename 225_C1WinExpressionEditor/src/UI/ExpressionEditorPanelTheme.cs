using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using C1.Framework;
using C1.Win.Themes;
using C1.Win.ExpressionEditor.Localization;

namespace C1.Win.ExpressionEditor.UI
{
	/// <summary>
	/// Defines necessary attributes and styles for expression editor panel.
	/// </summary>
	public class ExpressionEditorPanelTheme : BaseStyle
	{
		/// <summary>
		/// Only the theme provider may create a theme this way; the four child styles are built
		/// here so that their getters never return null for a new theme.
		/// </summary>
		internal ExpressionEditorPanelTheme(PanelThemeProvider provider)
			: base(provider)
		{
			// Root names the theme node under which these styles are stored and looked up, so it
			// must stay in step with the theme files that carry these settings.
			Root = "C1ExpressionEditor\\C1ExpressionEditorPanelStyles";

			ImageButton = new ImageButtonStyle();
			ButtonPanel = new ButtonPanelStyle();
			Description = new DescriptionStyle();
			Operands = new OperandsStyle();
		}

		/// <summary>
		/// Creates a new instance of the <see cref="ExpressionEditorPanelTheme"/> class based on
		/// the <see cref="ExpressionEditorPanelTheme"/> object.
		/// </summary>
		/// <param name="prototype">A <see cref="ExpressionEditorPanelTheme"/> object from 
		/// which to copy initial values to the new instance.</param>
		public ExpressionEditorPanelTheme(ExpressionEditorPanelTheme prototype)
			: this((PanelThemeProvider)prototype.ThemeProvider)
		{
			// Copying after the chained constructor overwrites the freshly created child styles
			// with the prototype's values, so the new theme starts as a copy and not with
			// defaults.
			this.Copy(prototype);
		}

		/// <summary>
		/// Gets style contains display attributes that determine the appearance of <see cref="ImageButton"/> on the screen.
		/// </summary>
		[C1Description("ExpressionEditorTheme.ImageButton", "Gets style contains display attributes that determine the appearance of ImageButton on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public ImageButtonStyle ImageButton
		{
			// The value lives in the base property store under this key; the cast throws if
			// something else was stored under the same name.
			get { return (ImageButtonStyle)GetProperty("ImageButton"); }
			set { SetProperty(value, "ImageButton"); }
		}

		/// <summary>
		/// The designer writes this style only when it differs from its defaults, which keeps
		/// unchanged themes out of generated code.
		/// </summary>
		internal bool ShouldSerializeImageButton() { return !ImageButton.IsDefault; }
		/// <summary>
		/// Resetting clears the existing child style in place, so references already handed out
		/// stay valid.
		/// </summary>
		internal void ResetImageButton() { ImageButton.Reset(); }

        /// <summary>
        /// Gets or sets style contains display attributes that determine the appearance of button panel element on the screen.
        /// </summary>
        [C1Description("ExpressionEditorTheme.ButtonPanel", "Gets or sets style contains display attributes that determine the appearance of button panel element on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ButtonPanelStyle ButtonPanel
        {
			get { return (ButtonPanelStyle)GetProperty("ButtonPanel"); }
			set { SetProperty(value, "ButtonPanel"); }
		}

		internal bool ShouldSerializeButtonPanel() { return !ButtonPanel.IsDefault; }
		internal void ResetButtonPanel() { ButtonPanel.Reset(); }

        /// <summary>
        /// Gets or sets style contains display attributes that determine the appearance of <see cref="DescriptionStyle"/> element on the screen.
        /// </summary>
        [C1Description("ExpressionEditorTheme.Description", "Gets or sets style contains display attributes that determine the appearance of description element on the screen.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public DescriptionStyle Description
		{
			get { return (DescriptionStyle)GetProperty("Description"); }
			set { SetProperty(value, "Description"); }
		}

		internal bool ShouldSerializeDescription() { return !Description.IsDefault; }
		internal void ResetDescription() { Description.Reset(); }

        /// <summary>
        /// Gets or sets style contains display attributes that determine the appearance of <see cref="OperandsStyle"/> element on the screen.
        /// </summary>
        [C1Description("ExpressionEditorTheme.Operands", "Gets or sets style contains display attributes that determine the appearance of operands panel element on the screen.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public OperandsStyle Operands
		{
			get { return (OperandsStyle)GetProperty("Operands"); }
			set { SetProperty(value, "Operands"); }
		}

		internal bool ShouldSerializeOperands() { return !Operands.IsDefault; }
		internal void ResetOperands() { Operands.Reset(); }
	}

	/// <summary>
	/// Defines a style with present <see cref="ImageButtonStyle"/>.
	/// 
	/// This class explains attributes and styles of the expression editor in the <see cref="ExpressionEditorPanelTheme"/> class. 
	/// </summary>
	public class ImageButtonStyle : BaseImageButtonStyle
	{
		/// <summary>
		/// These starting values must agree with the Reset methods below: Padding and Margins
		/// empty, Border one pixel on each side.
		/// </summary>
		internal ImageButtonStyle()
		{
			Padding = Thickness.Empty;
			Margins = Thickness.Empty;
			Border = new Thickness(1);

			// Hot and Pressed are created up front because ApplyToStyle and ShouldSerialize
			// dereference them without a null check.
			Hot = new BaseImageButtonStyle();
			Pressed = new BaseImageButtonStyle();
		}

        /// <summary>
        /// Apply style to layout.
        /// </summary>
        /// <param name="dst">Style to fill.</param>
		public override bool ApplyToStyle(Style dst)
		{
			// The base runs first so the layout values set below win over anything it writes to
			// the same fields.
			base.ApplyToStyle(dst);

			// Only margins are scaled for the current DPI; padding and border are copied unscaled.
			// The scaled value is computed once and reused for all three states.
			var margins = Util.HighDpiHelper.Scale(Margins);

			// Apply normal properties
			dst.Padding = Padding;
			// The destination receives the scaled margins, while this style keeps the unscaled
			// value it was given.
			dst.Margins = margins;
			dst.Border = Border;

			// Apply hot style
			if (dst.Hot == null)
				dst.Hot = new Style();
			// The hot substyle supplies colours only; the layout values are then forced to the
			// normal state's values so that hovering never changes the button size.
			Hot.ApplyToStyle(dst.Hot);

			dst.Hot.Padding = Padding;
			dst.Hot.Margins = margins;
			dst.Hot.Border = Border;

			// Apply pressed style
			if (dst.Pressed == null)
				dst.Pressed = new Style();
			// Pressed follows the same rule as hot, so a pressed button keeps the same padding,
			// margins and border.
			Pressed.ApplyToStyle(dst.Pressed);

			dst.Pressed.Padding = Padding;
			dst.Pressed.Margins = margins;
			dst.Pressed.Border = Border;

			// Returns true for every input, so callers cannot use the result to detect a failed
			// apply.
			return true;
		}

		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		[C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public virtual Thickness Padding
		{
			get { return (Thickness)GetProperty("Padding"); }
			set { SetProperty(value, "Padding"); }
		}

		internal bool ShouldSerializePadding() { return !IsDefaultProperty("Padding"); }
		internal void ResetPadding() { ResetProperty("Padding", Thickness.Empty); }

		/// <summary>
		/// Gets or sets the thickness of the margins around the element.
		/// </summary>
		[C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public virtual Thickness Margins
		{
			get { return (Thickness)GetProperty("Margins"); }
			set { SetProperty(value, "Margins"); }
		}

		internal bool ShouldSerializeMargins() { return !IsDefaultProperty("Margins"); }
		internal void ResetMargins() { ResetProperty("Margins", Thickness.Empty); }

		/// <summary>
		/// Gets or sets the thickness of the border around the element.
		/// </summary>
		[C1Description("Style.Border", "Gets or sets the thickness of the border around the element.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public virtual Thickness Border
		{
			get { return (Thickness)GetProperty("Border"); }
			set { SetProperty(value, "Border"); }
		}

		internal bool ShouldSerializeBorder() { return !IsDefaultProperty("Border"); }
		/// <summary>
		/// The reset value here must match the one-pixel border set in the constructor, or reset
		/// and default serialization will disagree.
		/// </summary>
		internal void ResetBorder() { ResetProperty("Border", new Thickness(1)); }

		/// <summary>
		/// Gets or sets the style to be used when the element is hot.
		/// </summary>
		[C1Description("Style.Hot", "Gets or sets the style to be used when the element is hot.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public BaseImageButtonStyle Hot
		{
			get { return (BaseImageButtonStyle)GetProperty("Hot"); }
			set { SetProperty(value, "Hot"); }
		}

		internal bool ShouldSerializeHot() { return !Hot.IsDefault; }
		internal void ResetHot() { Hot.Reset(); }

		/// <summary>
		/// Gets or sets the style to be used when the element is pressed.
		/// </summary>
		[C1Description("Style.Pressed", "Gets or sets the style to be used when the element is pressed.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public BaseImageButtonStyle Pressed
		{
			get { return (BaseImageButtonStyle)GetProperty("Pressed"); }
			set { SetProperty(value, "Pressed"); }
		}

		internal bool ShouldSerializePressed() { return !Pressed.IsDefault; }
		internal void ResetPressed() { Pressed.Reset(); }
	}

	/// <summary>
	/// Defines a style with present <see cref="ImageButtonStyle"/>.
	/// </summary>
	public class BaseImageButtonStyle : BaseItemStyle
	{
        public override bool ApplyToStyle(Style dst)
        {
            base.ApplyToStyle(dst);
			// Image button text always stays on one line regardless of what the base style sets.
			dst.WordWrap = false;
			return true;
        }
	}

    /// <summary>
    /// Defines a style with present <see cref="OperandsStyle"/>.
    /// 
    /// This class explains attributes and styles of the expression editor in the <see cref="ExpressionEditorPanelTheme"/> class. 
    /// </summary>
    public class OperandsStyle : BaseOperandsStyle
	{
		/// <summary>
		/// Unlike image buttons, the operand list defaults to having no border, and it has an extra
		/// HotPressed state.
		/// </summary>
		internal OperandsStyle()
		{
			Padding = Thickness.Empty;
			Margins = Thickness.Empty;
			Border = Thickness.Empty;
			// The rows are measured with this font (TextRenderer), so it starts at the value ResetFont gives.
			Font = SystemFonts.DefaultFont;

			// All three state styles are created here because ApplyToStyle and the ShouldSerialize
			// methods use them without null checks.
			Hot = new BaseOperandsStyle();
			Pressed = new BaseOperandsStyle();
			HotPressed = new BaseOperandsStyle();
		}

		/// <summary>
		/// Fills in style properties with default values - e.g. without copying style attributes
		/// and local UI.
		/// </summary>
		/// <param name="dst">Style to fill.</param>
		public override bool ApplyToStyle(Style dst)
		{
			base.ApplyToStyle(dst);

			// Only Margins is written onto the destination here, scaled for DPI; Padding, Border
			// and Font are not copied in this method.
			dst.Margins = Util.HighDpiHelper.Scale(Margins);

			// Apply hot style
			if (dst.Hot == null)
				dst.Hot = new Style();
			// Unlike image buttons, the state styles here are not given the normal layout values,
			// so each state keeps whatever layout its own apply produced.
			Hot.ApplyToStyle(dst.Hot);

			// Apply pressed style
			if (dst.Pressed == null)
				dst.Pressed = new Style();
			Pressed.ApplyToStyle(dst.Pressed);

			// Apply hotpressed style
			if (dst.HotPressed == null)
				dst.HotPressed = new Style();
			HotPressed.ApplyToStyle(dst.HotPressed);

			return true;
		}

		/// <summary>
		/// Gets or sets text font of element.
		/// </summary>
		[C1Description("Style.Font", "Gets or sets text font of element.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public virtual Font Font
		{
			get { return (Font)GetProperty("Font"); }
			set { SetProperty(value, "Font"); }
		}

		internal bool ShouldSerializeFont() { return !IsDefaultProperty("Font"); }
		/// <summary>
		/// Resetting falls back to the system default font, so a font that equals it counts as
		/// default and is not serialized.
		/// </summary>
		internal void ResetFont() { ResetProperty("Font", SystemFonts.DefaultFont); }

		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		[C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public virtual Thickness Padding
		{
			get { return (Thickness)GetProperty("Padding"); }
			set { SetProperty(value, "Padding"); }
		}

		internal bool ShouldSerializePadding() { return !IsDefaultProperty("Padding"); }
		internal void ResetPadding() { ResetProperty("Padding", Thickness.Empty); }

		/// <summary>
		/// Gets or sets the thickness of the margins around the element.
		/// </summary>
		[C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public virtual Thickness Margins
		{
			get { return (Thickness)GetProperty("Margins"); }
			set { SetProperty(value, "Margins"); }
		}

		internal bool ShouldSerializeMargins() { return !IsDefaultProperty("Margins"); }
		internal void ResetMargins() { ResetProperty("Margins", Thickness.Empty); }

		/// <summary>
		/// Gets or sets the thickness of the border around the element.
		/// </summary>
		[C1Description("Style.Border", "Gets or sets the thickness of the border around the element.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public virtual Thickness Border
		{
			get { return (Thickness)GetProperty("Border"); }
			set { SetProperty(value, "Border"); }
		}

		internal bool ShouldSerializeBorder() { return !IsDefaultProperty("Border"); }
		/// <summary>
		/// This reset value must match the empty border set in the constructor.
		/// </summary>
		internal void ResetBorder() { ResetProperty("Border", Thickness.Empty); }

		/// <summary>
		/// Gets or sets the style to be used when the element is hot.
		/// </summary>
		[C1Description("Style.Hot", "Gets or sets the style to be used when the element is hot.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public BaseOperandsStyle Hot
		{
			get { return (BaseOperandsStyle)GetProperty("Hot"); }
			set { SetProperty(value, "Hot"); }
		}

		internal bool ShouldSerializeHot() { return !Hot.IsDefault; }
		internal void ResetHot() { Hot.Reset(); }

		/// <summary>
		/// Gets or sets the style to be used when the element is pressed.
		/// </summary>
		[C1Description("Style.Pressed", "Gets or sets the style to be used when the element is pressed.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public BaseOperandsStyle Pressed
		{
			get { return (BaseOperandsStyle)GetProperty("Pressed"); }
			set { SetProperty(value, "Pressed"); }
		}

		internal bool ShouldSerializePressed() { return !Pressed.IsDefault; }
		internal void ResetPressed() { Pressed.Reset(); }

        /// <summary>
        /// Gets or sets the style to be used when item is hot (the cursor is over it) and pressed (the mouse button is down).
        /// </summary>
        [C1Description("OperandsStyle.HotPressed", "Gets or sets the style to be used when item is hot and pressed.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BaseOperandsStyle HotPressed
		{
			get { return (BaseOperandsStyle)GetProperty("HotPressed"); }
			set { SetProperty(value, "HotPressed"); }
		}

		internal bool ShouldSerializeHotPressed() { return !HotPressed.IsDefault; }
		internal void ResetHotPressed() { HotPressed.Reset(); }
	}

    /// <summary>
    /// Defines a styles with present <see cref="OperandsStyle"/>.
    /// </summary>
    public class BaseOperandsStyle: BaseItemStyle
    {
        public override bool ApplyToStyle(Style dst)
        {
            base.ApplyToStyle(dst);
			// Operand item text always stays on one line.
			dst.WordWrap = false;
			return true;
        }
    }
}
