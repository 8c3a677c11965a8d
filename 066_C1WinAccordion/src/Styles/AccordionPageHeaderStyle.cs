using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.Accordion.Localization;

namespace C1.Win.Accordion.Styles
{
    /// <summary>
    /// The <see cref="AccordionPageHeaderStyle"/> class provides style to render header of the <see cref="C1AccordionPage"/> at the three predefined states.
    /// </summary>
    public class AccordionPageHeaderStyle : StateElementBaseStyle
    {
        /// <summary>
        /// The page style the header belongs to; used to treat a Font equal to the page font as
        /// default. May be null.
        /// </summary>
        private AccordionPageStyle _pageStyle;
        #region ctor

        /// <summary>
        /// Creates a header style with no owning page, so Font checks fall back to the base rules.
        /// </summary>
        internal AccordionPageHeaderStyle() : this(null)
        {

        }

        /// <summary>
        /// Defaults are set here; icons go to the far horizontal and far vertical corner.
        /// </summary>
        internal AccordionPageHeaderStyle(AccordionPageStyle pageStyle)
        {
            _pageStyle = pageStyle;
            // This value must match ResetPadding, or a reset would not be seen as default.
            Padding = Consts.HeaderItemsPadding;
            // Far here must match ResetHorizontalAlignment and ResetVerticalAlignment and the
            // FarFar fallback in GetImageAlignment.
            HorizontalAlignment = Alignment.Far;
            VerticalAlignment = Alignment.Far;
            HeaderText = new HeaderTextItemStyle();
            // Each state gets its own style instance so state looks can differ.
            Default = new BasePageHeaderStyle();
            Hot = new BasePageHeaderStyle();
            Disabled = new BasePageHeaderStyle();
        }

        #endregion

        #region Horizontal Alignment

        /// <summary>
        /// Gets or sets the <see cref="Alignment"/> of the icons in the page header.
        /// </summary>
        [C1Description("Style.HorizontalAlignment", "Gets or sets the HorizontalAlignment of the icons in the page header.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Alignment HorizontalAlignment
        {
            get => (Alignment)GetProperty("HorizontalAlignment");
            set => SetProperty(value, "HorizontalAlignment");
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="HorizontalAlignment"/> property value needs to be serialized.
        /// </summary>
        /// <remarks>
        /// This property is used at design time by the designer serializer to determine if the property value needs to
        /// be serialized.
        /// </remarks>
        /// <returns><b>true</b> if the <see cref="HorizontalAlignment"/> property value is different from default value.</returns>
        protected bool ShouldSerializeHorizontalAlignment()
        {
            // IsDefaultProperty is the overload below, so the Font rule applies there too.
            return !IsDefaultProperty(nameof(HorizontalAlignment));
        }

        /// <summary>
        /// Resets <see cref="HorizontalAlignment"/> property to default value.
        /// </summary>
        protected void ResetHorizontalAlignment()
        {
            // Must match the constructor value, or a reset property would be serialized.
            ResetProperty(nameof(HorizontalAlignment), Alignment.Far);
        }

        #endregion

        #region Vertical Alignment
        /// <summary>
        /// Gets or sets the <see cref="Alignment"/> of the icons in the page header.
        /// </summary>
        [C1Description("Style.VerticalAlignment", "Gets or sets the VerticalAlignment of the icons in the page header.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Alignment VerticalAlignment
        {
            get => (Alignment)GetProperty("VerticalAlignment");
            set => SetProperty(value, "VerticalAlignment");
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="VerticalAlignment"/> property value needs to be serialized.
        /// </summary>
        /// <remarks>
        /// This property is used at design time by the designer serializer to determine if the property value needs to
        /// be serialized.
        /// </remarks>
        /// <returns><b>true</b> if the <see cref="VerticalAlignment"/> property value is different from default value.</returns>
        protected bool ShouldSerializeVerticalAlignment()
        {
            return !IsDefaultProperty(nameof(VerticalAlignment));
        }

        /// <summary>
        /// Resets <see cref="VerticalAlignment"/> property to default value.
        /// </summary>
        protected void ResetVerticalAlignment()
        {
            // Must match the constructor value.
            ResetProperty(nameof(VerticalAlignment), Alignment.Far);
        }
        #endregion

        /// <summary>
        /// Maps the two alignment axes to one combined value. Left and Bottom are treated as Near
        /// and Far, so both naming schemes work on either axis.
        /// </summary>
        internal ImageAlignment GetImageAlignment()
        {
            switch (HorizontalAlignment)
            {
                case Alignment.Near:
                case Alignment.Left:
                    switch (VerticalAlignment)
                    {
                        case Alignment.Near:
                        case Alignment.Left:
                            return ImageAlignment.NearNear;
                        case Alignment.Far:
                        case Alignment.Bottom:
                            return ImageAlignment.NearFar;
                        case Alignment.Center:
                            return ImageAlignment.NearCenter;
                    }
                    // An unmatched vertical value leaves the outer switch and falls back to FarFar
                    // below.
                    break;
                case Alignment.Far:
                case Alignment.Right:
                    switch (VerticalAlignment)
                    {
                        case Alignment.Near:
                        case Alignment.Left:
                            return ImageAlignment.FarNear;
                        case Alignment.Far:
                        case Alignment.Bottom:
                            return ImageAlignment.FarFar;
                        case Alignment.Center:
                            return ImageAlignment.FarCenter;
                    }
                    break;
                case Alignment.Center:
                    switch (VerticalAlignment)
                    {
                        case Alignment.Near:
                        case Alignment.Left:
                            return ImageAlignment.CenterNear;
                        case Alignment.Far:
                        case Alignment.Bottom:
                            return ImageAlignment.CenterFar;
                        case Alignment.Center:
                            return ImageAlignment.CenterCenter;
                    }
                    break;
            }

            // Any other alignment pair gives FarFar, the same corner the constructor uses.
            return ImageAlignment.FarFar;
        }

        #region Padding

        /// <summary>
        /// Gets or sets the <see cref="IStyle.Padding" /> width on all sides of an element.
        /// </summary>
        [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Padding
        {
            get => (Thickness)GetProperty("Padding");
            set => SetProperty(value, "Padding");
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Padding"/> property value needs to be serialized.
        /// </summary>
        /// <remarks>
        /// This property is used at design time by the designer serializer to determine if the property value needs to
        /// be serialized.
        /// </remarks>
        /// <returns><b>true</b> if the <see cref="Padding"/> property value is different from default value.</returns>
        protected bool ShouldSerializePadding()
        {
            return !IsDefaultProperty("Padding");
        }

        /// <summary>
        /// Resets <see cref="Padding"/> property to default value.
        /// </summary>
        protected void ResetPadding()
        {
            // Reset uses the shared constant so it equals the constructor value.
            ResetProperty("Padding", Consts.HeaderItemsPadding);
        }
        #endregion

        #region HeaderText
        /// <summary>
        /// Gets or sets a <see cref="AccordionPageHeaderStyle.HeaderText"/> determines the appearance of the <see cref="C1AccordionPage.HeaderText"/> on the screen.
        /// </summary>
        [C1Description("Style.HeaderText", "Gets or sets a style determines the appearance of the C1AccordionPage.HeaderText on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public HeaderTextItemStyle HeaderText
        {
            get => (HeaderTextItemStyle)GetProperty("HeaderText");
            set => SetProperty(value, "HeaderText");
        }
        /// <summary>
        /// Gets a value indicating whether the <see cref="HeaderText"/> property value needs to be serialized.
        /// </summary>
        /// <remarks>
        /// This property is used at design time by the designer serializer to determine if the property value needs to
        /// be serialized.
        /// </remarks>
        /// <returns><b>true</b> if the <see cref="HeaderText"/> property value is different from default value.</returns>
        protected bool ShouldSerializeHeaderText()
        {
            // HeaderText is a nested style; it is serialized only when one of its own values
            // differs from its defaults.
            return !HeaderText.IsDefault;
        }

        /// <summary>
        /// Resets <see cref="HeaderText"/> property to default value.
        /// </summary>
        protected void ResetHeaderText()
        {
            // Resets the values of the existing nested style rather than replacing it.
            HeaderText.Reset();
        }

        /// <summary>
        /// Gets or sets the <see cref="Font"/> of text of the C1AccordionPage's header.
        /// </summary>
        [C1Description("Style.Header.Font", "Text font of the C1AccordionPage's header.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
            get => (Font)GetProperty("Font");
            set => SetProperty(value, "Font");
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether the <see cref="Font"/> property value needs to be serialized.
        /// </summary>
        /// <remarks>
        /// This property is used at design time by the designer serializer to determine if the property value needs to
        /// be serialized.
        /// </remarks>
        /// <returns><b>true</b> if the <see cref="Font"/> property value is different from default value.</returns>
        protected bool ShouldSerializeFont()
        {
            return !IsDefaultProperty("Font");
        }

        /// <summary>
        /// Resets <see cref="Font"/> property to default value.
        /// </summary>
        protected void ResetFont()
        {
            // This overload goes through the override below, which copies the page font when a
            // page style is set.
            ResetProperty("Font");
        }

        #region Default

        /// <summary>
        /// Gets a <see cref="BasePageHeaderStyle"/> object that determines the default style of the element on the screen.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BasePageHeaderStyle Default
        {
            // The setter is internal; designers and users change values inside the state style,
            // not the object.
            get => (BasePageHeaderStyle)GetProperty("Default");
            internal set => SetProperty(value, "Default");
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Default"/> property value needs to be serialized.
        /// </summary>
        /// <remarks>
        /// This property is used at design time by the designer serializer to determine if the property value needs to
        /// be serialized.
        /// </remarks>
        /// <returns><b>true</b> if the <see cref="Default"/> property value is different from default value.</returns>
        protected bool ShouldSerializeDefault()
        {
            // Serialized only when the state style has non-default values.
            return !Default.IsDefault;
        }

        /// <summary>
        /// Resets <see cref="Default"/> property to default value.
        /// </summary>
        protected void ResetDefault()
        {
            Default.Reset();
        }
        #endregion

        #region Hot

        /// <summary>
        /// Gets a <see cref="BasePageHeaderStyle"/> object that determines the style of the element on the screen when pointer is over the element.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BasePageHeaderStyle Hot
        {
            get => (BasePageHeaderStyle)GetProperty("Hot");
            internal set => SetProperty(value, "Hot");
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Hot"/> property value needs to be serialized.
        /// </summary>
        /// <remarks>
        /// This property is used at design time by the designer serializer to determine if the property value needs to
        /// be serialized.
        /// </remarks>
        /// <returns><b>true</b> if the <see cref="Hot"/> property value is different from default value.</returns>
        protected bool ShouldSerializeHot()
        {
            return !Hot.IsDefault;
        }

        /// <summary>
        /// Resets <see cref="Hot"/> property to default value.
        /// </summary>
        protected void ResetHot()
        {
            Hot.Reset();
        }
        #endregion

        #region Disabled

        /// <summary>
        /// Gets a <see cref="BasePageHeaderStyle"/> object that determines the style of the element on the screen when it is disabled.
        /// </summary>
        [C1Description("Style.Disabled", "Gets style containing display attributes that determine the general appearance of disabled element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BasePageHeaderStyle Disabled
        {
            get => (BasePageHeaderStyle)GetProperty("Disabled");
            internal set => SetProperty(value, "Disabled");
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Disabled"/> property value needs to be serialized.
        /// </summary>
        /// <remarks>
        /// This property is used at design time by the designer serializer to determine if the property value needs to
        /// be serialized.
        /// </remarks>
        /// <returns><b>true</b> if the <see cref="Disabled"/> property value is different from default value.</returns>
        protected bool ShouldSerializeDisabled()
        {
            return !Disabled.IsDefault;
        }

        /// <summary>
        /// Resets <see cref="Disabled"/> property to default value.
        /// </summary>
        protected void ResetDisabled()
        {
            Disabled.Reset();
        }
        #endregion

        /// <summary>
        /// Copies the shared header values into one state of dst and then applies that state's own
        /// look. State values are applied last, so they override the shared ones.
        /// </summary>
        private void BaseApplyToStyle(Framework.Style dst, Themes.BaseC1FrameworkStyle src)
        {
            // Null state styles on dst are skipped.
            if (dst == null)
                return;

            dst.Font = Font;
            dst.Padding = Padding;
            dst.VerticalAlignment = VerticalAlignment;
            dst.HorizontalAlignment = HorizontalAlignment;
            // The header border is always zero in every state.
            dst.Border = 0;

            src.ApplyToStyle(dst);
        }
        /// <summary>
        /// Applies this style attributes to specified <see cref="Framework.Style"/>.
        /// </summary>
        /// <param name="dst">The <see cref="Framework.Style"/> to which style attributes will be applied.</param>
        /// <returns><b>true</b>if style attributes was successfully applied.</returns>
        public override bool ApplyToStyle(Framework.Style dst)
        {
            // Null dst returns false, so callers can tell nothing was applied.
            if (dst == null)
                return false;

            // Base values are applied first so the per-state values below override them.
            base.ApplyToStyle(dst);

            // Default fills dst itself; Hot and Disabled fill dst's nested state styles.
            BaseApplyToStyle(dst, Default);
            BaseApplyToStyle(dst.Hot, Hot);
            BaseApplyToStyle(dst.Disabled, Disabled);
            return true;
        }

        /// <summary>
        /// A Font equal to the page style's font counts as default, so each page's header does not
        /// store its own copy of the same font.
        /// </summary>
        internal bool IsDefaultProperty(string name)
        {
            //Check do we need to serialize the property in-order to resolve issue when designer serialize the style to similar styles for every C1AccordionPage component 
            if (name == nameof(Font) && _pageStyle != null)
                return Font.Equals(_pageStyle.Font);

            return base.IsDefaultProperty(name);
        }

        /// <summary>
        /// Reset a property to default value.
        /// </summary>
        /// <param name="name">The property name.</param>
        protected override void ResetProperty(string name)
        {
            // Copying the page font is skipped when disposed or when there is no page style, and
            // base reset is used instead.
            if (name == "Font" && !IsDisposed && _pageStyle != null)
            {
                Font = _pageStyle.Font;
                return;
            }

            base.ResetProperty(name);
        }
    }
}
