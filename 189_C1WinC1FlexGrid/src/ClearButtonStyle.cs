/*
 * Exposes the clear button's corner radius, image, padding and margins over a framework style,
 * with hot and disabled substates. The normal state owns these layout values. UpdateHotStyle and
 * UpdateDisabledStyle copy them into the substates after construction, after a substate is
 * assigned and after a theme is applied. Each ShouldSerialize/Reset pair compares against, or
 * restores from, the ClearButton style of the provider's default theme, and IsDefault combines all
 * of them. ApplyTheme first themes the base and both substates, then reads the layout values under
 * Root, and finally copies them into the substates again.
 */
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// Class ClearButtonStyle contains clearbutton style which defined display attributes for element.
    /// </summary>
    public class ClearButtonStyle : BaseClearButtonStyle
    {
        /// <summary>
        /// Creates an instance.
        /// </summary>
        /// <param name="name">The name of the Style.</param>
        internal ClearButtonStyle(string name)
            : base(name)
        {
            // The substates must exist before init runs, because init writes image settings into
            // them and copies layout into them.
            Style.Hot = new C1.Framework.Style(Name + "\\Hot");
            Style.Disabled = new C1.Framework.Style(Name + "\\Disabled");
            init();
        }

        /// <summary>
        /// Creates an instance of ClearButtonStyle with the characteristics of the specified Style.
        /// </summary>
        /// <param name="style">Style instance.</param>
        internal ClearButtonStyle(C1.Framework.Style style)
            : base(style)
        {
            // The given style must already carry Hot and Disabled styles, because init writes to
            // both.
            init();
        }

        /// <summary>
        /// Creates an instance of ClearButtonStyle with the characteristics of the specified Style and name.
        /// </summary>
        /// <param name="style">Style instance.</param>
        /// <param name="name">The name of the Style.</param>
        internal ClearButtonStyle(C1.Framework.Style style, string name)
            : base(style, name)
        {
            // Renames the existing substates to follow this style's name; "ClearButton" gives
            // "ClearButton\Hot" and "ClearButton\Disabled".
            Style.Hot.Name = Name + "\\Hot";
            Style.Disabled.Name = Name + "\\Disabled";
            init();
        }

        /// <summary>
        /// Centers the content vertically and centers the image in all three states with automatic
        /// scaling, then copies the normal state's layout into the substates.
        /// </summary>
        private void init()
        {
            Style.VerticalAlignment = C1.Framework.Alignment.Center;
            Style.BackImageAlignment = C1.Framework.ImageAlignment.Center;
            Style.BackImageScaling = C1.Framework.ImageScaling.Auto;

            Style.Hot.BackImageAlignment = C1.Framework.ImageAlignment.Center;
            Style.Hot.BackImageScaling = C1.Framework.ImageScaling.Auto;

            Style.Disabled.BackImageAlignment = C1.Framework.ImageAlignment.Center;
            Style.Disabled.BackImageScaling = C1.Framework.ImageScaling.Auto;

            UpdateHotStyle();
            UpdateDisabledStyle();
        }

        #region ** Properties

        /// <summary>
        /// Gets or sets the radii of the element corners.
        /// </summary>
        [C1Description("Style.Corners", "Gets or sets the radii of the element corners.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual int Corners
        {
            // Only the left-top radius is read back, while the setter builds a Corners from the
            // single value. A style whose radii differ therefore reports only its left-top one.
            get { return Style.Corners.LeftTop; }
            set { Style.Corners = new C1.Framework.Corners(value); }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeCorners()
        {
            // DefaultClearButtonStyle is null when no ThemeProvider is set; the value is then
            // always serialized.
            return DefaultClearButtonStyle == null || (!Corners.Equals(DefaultClearButtonStyle.Corners));
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetCorners()
        {
            // Without a provider there is no default to restore, so the value stays as it is.
            if (DefaultClearButtonStyle != null) Corners = DefaultClearButtonStyle.Corners;
        }

        /// <summary>
        /// Gets or sets the Image for the element.
        /// </summary>
        [C1Description("Style.Image", " Gets or sets the Image for the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Image Image
        {
            get { return Style.BackImage; }
            set { Style.BackImage = value; }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeImage()
        {
            // The image has no themed default in these checks: any non-null image is serialized,
            // and Reset clears it to null.
            return Image != null;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetImage()
        {
            Image = null;
        }

        /// <summary>
        /// Gets or sets the thickness of the padding between the element edges and its content.
        /// </summary>
        [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual C1.Framework.Thickness Padding
        {
            get { return Style.Padding; }
            set { Style.Padding = value; }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializePadding()
        {
            return DefaultClearButtonStyle == null || (!Padding.Equals(DefaultClearButtonStyle.Padding));
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetPadding()
        {
            if (DefaultClearButtonStyle != null) Padding = DefaultClearButtonStyle.Padding;
        }

        /// <summary>
        /// Gets or sets the thickness of the margins around the element.
        /// </summary>
        [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual C1.Framework.Thickness Margins
        {
            get { return Style.Margins; }
            set { Style.Margins = value; }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeMargins()
        {
            return DefaultClearButtonStyle == null || (!Margins.Equals(DefaultClearButtonStyle.Margins));
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetMargins()
        {
            if (DefaultClearButtonStyle != null) Margins = DefaultClearButtonStyle.Margins;
        }

        /// <summary>
        /// Gets or sets the style to be used when the element is hot.
        /// </summary>
        [C1Description("Style.Hot", "Gets or sets the style to be used when the element is hot.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseClearButtonStyle Hot
        {
            // Each read builds a new wrapper over the same Style.Hot object, so edits made through
            // it land in this style's hot state. The fixed name makes DefaultStyle resolve to the
            // default theme's ClearButton.Hot.
            get { return new BaseClearButtonStyle(Style.Hot, "ClearButton\\Hot") { ThemeProvider = ThemeProvider }; }
            set
            {
                if (Hot != null)
                {
                    // The incoming settings are merged into the existing hot style rather than
                    // replacing it. UpdateHotStyle then overwrites image, corners, padding,
                    // margins and vertical alignment with the normal state's values.
                    Hot.Merge(value.Style);
                }
                UpdateHotStyle();
            }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeHot()
        {
            return !Hot.IsDefault;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetHot()
        {
            Hot.Reset();
        }

        /// <summary>
        /// Gets or sets the style to be used when the element is disabled.
        /// </summary>
        [C1Description("Style.Disabled", "Gets or sets the style to be used when the element is disabled.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseClearButtonStyle Disabled
        {
            // Same pattern as Hot, over Style.Disabled, resolving to the default theme's
            // ClearButton.Disabled.
            get { return new BaseClearButtonStyle(Style.Disabled, "ClearButton\\Disabled") { ThemeProvider = ThemeProvider }; }
            set
            {
                if (Disabled != null)
                {
                    Disabled.Merge(value.Style);
                }
                UpdateDisabledStyle();
            }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeDisabled()
        {
            return !Disabled.IsDefault;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetDisabled()
        {
            Disabled.Reset();
        }

        #endregion

        #region ** Implementation
        /// <summary>
        /// The hot state takes these five values from the normal state. A later change to the
        /// normal style reaches the hot style only when this method runs again.
        /// </summary>
        private void UpdateHotStyle()
        {
            Style.Hot.BackImage = Style.BackImage;
            Style.Hot.Corners = Style.Corners;
            Style.Hot.Padding = Style.Padding;
            Style.Hot.Margins = Style.Margins;
            Style.Hot.VerticalAlignment = Style.VerticalAlignment;
        }

        private void UpdateDisabledStyle()
        {
            Style.Disabled.BackImage = Style.BackImage;
            Style.Disabled.Corners = Style.Corners;
            Style.Disabled.Padding = Style.Padding;
            Style.Disabled.Margins = Style.Margins;
            Style.Disabled.VerticalAlignment = Style.VerticalAlignment;
        }

        /// <summary>
        /// Null when no ThemeProvider is set; the Corners, Padding and Margins checks and resets
        /// guard against that.
        /// </summary>
        private ClearButtonStyle DefaultClearButtonStyle => (ClearButtonStyle)DefaultStyle;

        #endregion

        #region ** Theme
        internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
        {
            // The substates are themed before the normal layout is read, so the closing updates
            // replace any layout values the substates' themes set.
            base.ApplyTheme(tp);
            this.Hot.ApplyTheme(tp);
            this.Disabled.ApplyTheme(tp);

            ClearButtonStyle defaultStyle = DefaultClearButtonStyle;
            // Without a provider no default exists, and the layout values are left as they are.
            if (defaultStyle != null)
            {
                // Keys hang off Root, for example
                // C1FlexGrid\C1FlexGridGroupPanel\ClearButton\Corners, and each read also passes
                // in the default theme's value.
                this.Corners = tp.GetInt(Root + "\\Corners", defaultStyle.Corners);
                this.Image = tp.GetImage(Root + "\\Image", defaultStyle.Image);
                this.Margins = GetThickness(tp, Root + "\\Margins", defaultStyle.Margins);
                this.Padding = GetThickness(tp, Root + "\\Padding", defaultStyle.Padding);
            }

            UpdateHotStyle();
            UpdateDisabledStyle();
        }
        #endregion

        #region ** override
        internal override void Merge(Framework.Style style)
        {
            base.Merge(style);
            Hot.Merge(style.Hot);
            Disabled.Merge(style.Disabled);
            // Only the source's left-top radius is carried over.
            this.Corners = style.Corners.LeftTop;
            // The image is cloned, so this style does not share the Image instance with the source
            // style.
            this.Image = style.BackImage == null ? null : (Image)style.BackImage.Clone();
            this.Margins = style.Margins;
            this.Padding = style.Padding;
        }

        internal override bool IsDefault
        {
            get
            {
                // The style counts as default only when the base properties, every property above
                // and both substates match their defaults.
                return base.IsDefault && !ShouldSerializeMargins() && !ShouldSerializePadding() &&
                    !ShouldSerializeCorners() && !ShouldSerializeImage() && !ShouldSerializeHot() &&
                    !ShouldSerializeDisabled();
            }
        }

        internal override BasePropStyle DefaultStyle
        {
            get
            {
                if (ThemeProvider != null)
                {
                    return ((GroupPanelStyles)ThemeProvider.DefaultTheme).ClearButton;
                }

                return null;
            }
        }
        #endregion
    }
}
