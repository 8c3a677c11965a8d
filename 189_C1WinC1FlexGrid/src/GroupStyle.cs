using C1.Framework;
using C1.Win.C1Themes.Shared;
using System;
using System.ComponentModel;

#if GRIDDLL || GROUPPANELDLL || FLEXGRIDMAIN
using SmartAssembly.Attributes;
using System.Reflection;
#endif

#if GRIDDLL
[assembly: DoNotObfuscate]
#endif

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// Defines the appearance and behavior factors of a style to be applied to the <see cref="C1FlexGridGroupPanel"/>.
    /// </summary>
    public class GroupStyle : BaseGroupStyle
    {
        #region ** Constructor

        internal GroupStyle(string name) : base(name)
        {
            Style.Hot = new Style(Name + @"\Hot");
            Style.Pressed = new Style(Name + @"\Pressed");
            Style.Disabled = new Style(Name + @"\Disabled");
            this.init();
        }

        internal GroupStyle(Style style) : base(style)
        {
            this.init();
        }

        internal GroupStyle(Style style, string name) : base(style, name)
        {
            Style.Hot.Name = Name + @"\Hot";
            Style.Pressed.Name = Name + @"\Pressed";
            Style.Disabled.Name = Name + @"\Disabled";
            this.init();
        }

        private void init()
        {
            if (Style != null)
            {
                Style.VerticalAlignment = Alignment.Center;
            }
            UpdateHotStyle();
            UpdatePressedStyle();
            UpdateDisabledStyle();
        }
        #endregion

        #region ** properties
        /// <summary>
        ///  Gets or sets the radii of the element corners.
        /// </summary>
        [C1Description("Style.Corners", "Gets or sets the radii of the element corners.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual int Corners
        {
            get { return this.Style.Corners.LeftTop; }
            set { this.Style.Corners = new Corners(value); }
        }
        [DoNotObfuscate]
        [Obfuscation(Exclude=true)]
        internal bool ShouldSerializeCorners()
        {
            return !this.Corners.Equals(DefaultGroupStyle.Corners);
        }
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal void ResetCorners()
        {
            this.Corners = DefaultGroupStyle.Corners;
        }
        /// <summary>
        /// Gets or sets the thickness of the padding between the element edges and its content.
        /// </summary>
        [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Padding
        {
            get { return this.Style.Padding; }
            set { this.Style.Padding = value; }
        }
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializePadding()
        {
            return !this.Padding.Equals(DefaultGroupStyle.Padding);
        }
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal void ResetPadding()
        {
            this.Padding = DefaultGroupStyle.Padding;
        }
        /// <summary>
        ///  Gets or sets the thickness of the margins around the element.
        /// </summary>
        [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Margins
        {
            get { return this.Style.Margins; }
            set { this.Style.Margins = value; }
        }
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializeMargins()
        {
            return !this.Margins.Equals(DefaultGroupStyle.Margins);
        }
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal void ResetMargins()
        {
            this.Margins = DefaultGroupStyle.Margins;
        }
        /// <summary>
        ///  Gets or sets the style to be used when the element is hot.
        /// </summary>
        [C1Description("Style.Hot", "Gets or sets the style to be used when the element is hot.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseGroupStyle Hot
        {
            get
            {
                return new BaseGroupStyle(this.Style.Hot, @"Group\Hot") { ThemeProvider = this.ThemeProvider };
            }
            set
            {
                Hot?.Merge(value.Style);
                UpdateHotStyle();
            }
        }
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializeHot()
        {
            return !this.Hot.IsDefault;
        }
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal void ResetHot()
        {
            this.Hot.Reset();
        }
        /// <summary>
        ///  Gets or sets the style to be used when the element is pressed.
        /// </summary>
        [C1Description("Style.Pressed", "Gets or sets the style to be used when the element is pressed.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseGroupStyle Pressed
        {
            get
            {
                return new BaseGroupStyle(this.Style.Pressed, @"Group\Pressed") { ThemeProvider = this.ThemeProvider };
            }
            set
            {
                Pressed?.Merge(value.Style);
                UpdatePressedStyle();
            }
        }
        internal bool ShouldSerializePressed()
        {
            return !this.Pressed.IsDefault;
        }
        internal void ResetPressed()
        {
            this.Pressed.Reset();
        }
        /// <summary>
        ///  Gets or sets the style to be used when the element is disabled.
        /// </summary>
        [C1Description("Style.Disabled", "Gets or sets the style to be used when the element is disabled.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseGroupStyle Disabled
        {
            get
            {
                return new BaseGroupStyle(this.Style.Disabled, @"Group\Disabled") { ThemeProvider = this.ThemeProvider };
            }
            set
            {
                Disabled?.Merge(value.Style);
                UpdateDisabledStyle();
            }
        }
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializeDisabled()
        {
            return !this.Disabled.IsDefault;
        }
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal void ResetDisabled()
        {
            this.Disabled.Reset();
        }
        #endregion

        #region ** privates
        private void UpdateHotStyle()
        {
            Style.Hot.Corners = Style.Corners;
            Style.Hot.Padding = Style.Padding;
            Style.Hot.Margins = Style.Margins;
            Style.Hot.VerticalAlignment = Style.VerticalAlignment;
        }
        private void UpdatePressedStyle()
        {
            Style.Pressed.Corners = Style.Corners;
            Style.Pressed.Padding = Style.Padding;
            Style.Pressed.Margins = Style.Margins;
            Style.Pressed.VerticalAlignment = Style.VerticalAlignment;
        }
        private void UpdateDisabledStyle()
        {
            Style.Disabled.Corners = Style.Corners;
            Style.Disabled.Padding = Style.Padding;
            Style.Disabled.Margins = Style.Margins;
            Style.Disabled.VerticalAlignment = Style.VerticalAlignment;
        }

        private GroupStyle DefaultGroupStyle
        {
            get
            {
                return (GroupStyle)DefaultStyle;
            }
        }
        #endregion


        #region ** ITheme

        internal override void ApplyTheme(C1ThemeProxy tp)
        {
            base.ApplyTheme(tp);

            this.Hot.ApplyTheme(tp);
            this.Pressed.ApplyTheme(tp);
            this.Disabled.ApplyTheme(tp);

            GroupStyle def = DefaultGroupStyle;
            if (def != null)
            {
                Margins = GetThickness(tp, Root + @"\Margins", def.Margins);
                Padding = GetThickness(tp, Root + @"\Padding", def.Padding);
                Corners = tp.GetInt(Root + @"\Corners", def.Corners);
            }
            UpdateHotStyle();
            UpdatePressedStyle();
            UpdateDisabledStyle();
        }

        internal override void Merge(Style style)
        {
            base.Merge(style);

            Hot.Merge(style.Hot);
            Pressed.Merge(style.Pressed);
            Disabled.Merge(style.Disabled);
            Margins = style.Margins;
            Padding = style.Padding;
            Corners = style.Corners.LeftTop;
        }

        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault && !ShouldSerializeMargins() && !ShouldSerializePadding() && !ShouldSerializeCorners()
                    && !ShouldSerializeHot() && !ShouldSerializePressed() && !ShouldSerializeDisabled();
            }
        }

        internal override BasePropStyle DefaultStyle
        {
            get
            {
                if (ThemeProvider != null)
                {
                    return ((GroupPanelStyles)ThemeProvider.DefaultTheme).Group;
                }

                return null;
            }
        }
        #endregion
    }
}
