/*
 * Exposes the group panel's common settings over a framework style, with hot and disabled
 * substates. These settings are drag marker color, font, padding, margins and the background image
 * options. The normal state owns font, padding and margins. UpdateHotStyle and UpdateDisabledStyle
 * copy them into the substates after construction, after a substate is assigned and after a theme
 * is applied. ShouldSerialize/Reset pairs compare against, or restore from, the Common style of
 * the provider's default theme, and IsDefault combines them. Background image, scaling and
 * alignment are hidden from designer serialization and have no default checks here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using C1.Win.C1Themes.Shared;
using SmartAssembly.Attributes;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// Class GroupPanelCommonStyle contains common style which defined display attributes for C1FlexGridGroupPanel element.
    /// </summary>
    public class GroupPanelCommonStyle : BaseGroupPanelCommonStyle
    {
        #region ** ctor

        /// <summary>
        /// Creates an instance of GroupPanelCommonStyle.
        /// </summary>
        /// <param name="name">The name of the Style.</param>
        internal GroupPanelCommonStyle(string name)
            : base(name)
        {
            // The substates must exist before Init copies font, padding and margins into them.
            Style.Hot = new C1.Framework.Style(Name + "\\Hot");
            Style.Disabled = new C1.Framework.Style(Name + "\\Disabled");
            Init();
        }

        /// <summary>
        /// Creates an instance of GroupPanelCommonStyle with the characteristics of the specified Style.
        /// </summary>
        /// <param name="style">Style instance.</param>
        internal GroupPanelCommonStyle(C1.Framework.Style style)
            : base(style)
        {
            // The given style must already carry Hot and Disabled styles for Init to copy into.
            Init();
        }

        /// <summary>
        /// Creates an instance of GroupPanelCommonStyle with the characteristics of the specified Style and name.
        /// </summary>
        /// <param name="style">Style instance.</param>
        /// <param name="name">The name of the Style.</param>
        internal GroupPanelCommonStyle(C1.Framework.Style style, string name)
            : base(style, name)
        {
            // Renames the existing substates to follow this style's name; "Common" gives
            // "Common\Hot" and "Common\Disabled".
            Style.Hot.Name = Name + "\\Hot";
            Style.Disabled.Name = Name + "\\Disabled";
            Init();
        }

        private void Init()
        {
            UpdateHotStyle();
            UpdateDisabledStyle();
        }

        #endregion

        #region ** Properties

        /// <summary>
        /// Gets or sets the color of drag marker.
        /// </summary>
        [C1Description("Style.DragMarkerColor", "Gets or sets the color of drag marker.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color DragMarkerColor
        {
            // Needs Style to be a CommonGroupPanelStyle, as created by the base class's name-only
            // constructor. With any other style the as-cast yields null and the access throws.
            get { return (Style as CommonGroupPanelStyle).DragMarkerColor; }
            set { (Style as CommonGroupPanelStyle).DragMarkerColor = value; }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeDragMarkerColor()
        {
            // Reads the default theme's Common style, so a ThemeProvider must be set. The same
            // holds for the Font, Padding and Margins checks and resets.
            return (!DragMarkerColor.Equals(DefaultGroupPanelCommonStyle.DragMarkerColor));
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetDragMarkerColor()
        {
            DragMarkerColor = DefaultGroupPanelCommonStyle.DragMarkerColor;
        }

        /// <summary>
        /// Gets or sets text font of element.
        /// </summary>
        [C1Description("Style.Font", "Gets or sets text font of element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Font Font
        {
            get { return Style.Font; }
            set { Style.Font = value; }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeFont()
        {
            // A null font is serialized only when the default has a font. Otherwise Equals against
            // the default's font decides.
            if (Font == null)
                return (DefaultGroupPanelCommonStyle.Font != null);
            else
                return (!Font.Equals(DefaultGroupPanelCommonStyle.Font));
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetFont()
        {
            // Reset clears the font to null rather than copying the default font.
            Font = null;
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
            return (!Padding.Equals(DefaultGroupPanelCommonStyle.Padding));
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetPadding()
        {
            Padding = DefaultGroupPanelCommonStyle.Padding;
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
            return (!Margins.Equals(DefaultGroupPanelCommonStyle.Margins));
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetMargins()
        {
            Margins = DefaultGroupPanelCommonStyle.Margins;
        }

        /// <summary>
        /// Gets or sets the style to be used when the element is hot.
        /// </summary>
        [C1Description("Style.Hot", "Gets or sets the style to be used when the element is hot.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseGroupPanelCommonStyle Hot
        {
            // Each read wraps the shared Style.Hot object in a new wrapper named Common\Hot.
            // DefaultStyle therefore resolves it to the default theme's Common.Hot, and edits made
            // through it reach this style.
            get { return new BaseGroupPanelCommonStyle(Style.Hot, @"Common\Hot") { ThemeProvider = ThemeProvider }; }
            set
            {
                if (Hot != null)
                {
                    // Merges into the existing hot style. UpdateHotStyle then sets font, padding
                    // and margins back to the normal state's values.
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
        public BaseGroupPanelCommonStyle Disabled
        {
            // Same pattern as Hot, over Style.Disabled, resolving to the default theme's
            // Common.Disabled.
            get { return new BaseGroupPanelCommonStyle(Style.Disabled, @"Common\Disabled") { ThemeProvider = ThemeProvider }; }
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

        /// <summary>
        /// Gets or sets the background image displayed in the control.
        /// </summary>
        [C1Description("Style.BackgroundImage", "Gets or sets the background image displayed in the control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Image BackgroundImage
        {
            get { return Style.BackImage; }
            set { Style.BackImage = value; }
        }

        /// <summary>
        /// Gets or sets the scaling used to render the background image.
        /// </summary>
        [C1Description("Style.BackImageScaling", "Gets or sets the scaling used to render the background image.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual C1.Framework.ImageScaling BackImageScaling
        {
            get { return Style.BackImageScaling; }
            set
            {
                // Position is never stored: it is replaced by Uniform, so setting Position and
                // reading the property back gives Uniform.
                if (value == C1.Framework.ImageScaling.Position)
                {
                    Style.BackImageScaling = C1.Framework.ImageScaling.Uniform;
                }
                else
                {
                    Style.BackImageScaling = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the alignment used to render the background image.
        /// </summary>
        [C1Description("Style.BackImageAlignment", "Gets or sets the alignment used to render the background image.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1.Framework.ImageAlignment BackImageAlignment
        {
            get { return Style.BackImageAlignment; }
            set { Style.BackImageAlignment = value; }
        }

        #endregion

        #region ** Implementation
        /// <summary>
        /// The hot state's font, padding and margins are overwritten with the normal state's. A
        /// later change to the normal style reaches the hot style only when this method runs again.
        /// </summary>
        private void UpdateHotStyle()
        {
            Style.Hot.Font = Style.Font;
            Style.Hot.Padding = Style.Padding;
            Style.Hot.Margins = Style.Margins;
        }

        private void UpdateDisabledStyle()
        {
            Style.Disabled.Font = Style.Font;
            Style.Disabled.Padding = Style.Padding;
            Style.Disabled.Margins = Style.Margins;
        }

        /// <summary>
        /// Null when no ThemeProvider is set.
        /// </summary>
        private GroupPanelCommonStyle DefaultGroupPanelCommonStyle => (GroupPanelCommonStyle)DefaultStyle;

        #endregion

        #region ** override
        internal override BasePropStyle DefaultStyle
        {
            get
            {
                if (ThemeProvider != null)
                {
                    return ((GroupPanelStyles)ThemeProvider.DefaultTheme).Common;
                }

                return null;
            }
        }

        internal override bool IsDefault
        {
            get
            {
                // True only when the base properties, every setting above that has a
                // ShouldSerialize check and both substates match their defaults.
                return base.IsDefault && !ShouldSerializeDragMarkerColor() &&
                    !ShouldSerializeMargins() && !ShouldSerializePadding() &&
                    !ShouldSerializeFont() && !ShouldSerializeHot() &&
                    !ShouldSerializeDisabled();
            }
        }

        internal override void Merge(Framework.Style style)
        {
            base.Merge(style);
            // The substates are merged from the source's own Hot and Disabled styles. Font,
            // margins and padding are then taken from the source's normal state.
            Hot.Merge(style.Hot);
            Disabled.Merge(style.Disabled);
            this.Font = style.Font;
            this.Margins = style.Margins;
            this.Padding = style.Padding;
        }
        #endregion
        #region ** theming
        internal override void ApplyTheme(C1ThemeProxy tp)
        {
            // The substates are themed first, so the closing updates replace any font, padding or
            // margins their themes set.
            base.ApplyTheme(tp);

            Hot.ApplyTheme(tp);
            Disabled.ApplyTheme(tp);

            GroupPanelCommonStyle defaultStyle = DefaultGroupPanelCommonStyle;
            // Without a provider there is no default, and these values are left untouched.
            if (defaultStyle != null)
            {
                // Keys hang off Root, for example
                // C1FlexGrid\C1FlexGridGroupPanel\Common\DragMarkerColor, and each read also
                // passes in the default theme's value.
                this.DragMarkerColor = GetThemedColor(tp, Root + "\\DragMarkerColor", defaultStyle.DragMarkerColor);
                this.Font = GetThemedFont(tp, Root + "\\Font", defaultStyle.Font);
                this.Margins = GetThickness(tp, Root + "\\Margins", defaultStyle.Margins);
                this.Padding = GetThickness(tp, Root + "\\Padding", defaultStyle.Padding);
            }

            UpdateHotStyle();
            UpdateDisabledStyle();
        }
        #endregion
    }
}
