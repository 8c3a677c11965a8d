using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.Accordion.Localization;
using C1.Win.Themes;

namespace C1.Win.Accordion.Styles
{
    /// <summary>
    /// Page style with shared font, border and margins plus a header style and separate Default,
    /// Hot and Disabled state styles.
    /// </summary>
    public class AccordionPageStyle : StateElementBaseStyle
    {
        internal AccordionPageStyle()
        {
            // These initial values must match the values passed to ResetBorder and ResetMargins,
            // or a reset would not return the style to its constructed state.
            Border = new Thickness(1);
            Margins = new Thickness(5);
            // The header is created with this page style as its argument, so the header is bound
            // to this page style from the start.
            Header = new AccordionPageHeaderStyle(this);
            Default = new BasePageStyle();
            Hot = new BasePageStyle();
            Disabled = new BasePageStyle();
        }

        /// <summary>
        /// Copies the shared font, border and margins into one target state before the state's own
        /// settings are applied. The state style therefore takes precedence over the shared values.
        /// </summary>
        private void BaseApplyToStyle(Framework.Style dst, BaseC1FrameworkStyle src)
        {
            // A null target state is skipped without reporting it, so a target with no Hot or
            // Disabled style still receives the default state.
            if (dst != null)
            {
                dst.Font = Font;
                dst.Border = Border;
                dst.Margins = Margins;
                src.ApplyToStyle(dst);
            }
        }

        override public bool ApplyToStyle(Framework.Style dst)
        {
            if (dst == null)
                return false;

            // The base values are written first, so the per-state settings below overwrite them.
            base.ApplyToStyle(dst);
            BaseApplyToStyle(dst, Default);
            // Hot and Disabled each receive the same font, border and margins as Default, so the
            // shared values appear in every state.
            BaseApplyToStyle(dst.Hot, Hot);
            BaseApplyToStyle(dst.Disabled, Disabled);
            return true;
        }

        /// <summary>
        /// Gets or sets the thickness of the border around the element.
        /// </summary>
        [C1Description("Style.Border")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Border
        {
            get { return (Thickness)GetProperty("Border"); }
            set { SetProperty(value, "Border"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="Border"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="Border"/> property should be persisted.</returns>
        protected bool ShouldSerializeBorder()
        {
            return !IsDefaultProperty("Border");
        }

        /// <summary>
        /// Resets the <see cref="Border"/> property to its default value.
        /// </summary>
        protected void ResetBorder()
        {
            ResetProperty("Border", new Thickness(1));
        }

        /// <summary>
        /// Text font of C1AccordionPage.
        /// </summary>
        [C1Description("Style.Pages.Font")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public new Font Font
        {
            get { return (Font)GetProperty("Font"); }
            set
            {
                // The header follows the page font only while its own font is still at its
                // default. Once a header font has been set, later page font changes leave it
                // alone.
                if (Header.IsDefaultProperty("Font"))
                {
                    Header.Font = value;
                }
                // The header check runs before the page value is stored, so the header's default
                // status is read before this assignment.
                SetProperty(value, "Font");
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="Font"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="Font"/> property should be persisted.</returns>
        protected bool ShouldSerializeFont()
        {
            return !IsDefaultProperty("Font");
        }

        /// <summary>
        /// Resets the <see cref="Font"/> property to its default value.
        /// </summary>
        protected void ResetFont()
        {
            // A reset stores null, so the page has no font of its own after a reset.
            ResetProperty("Font", null);
        }

        /// <summary>
        /// Gets or sets the thickness of the margins around the element.
        /// </summary>
        [C1Description("Style.Margins")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Margins
        {
            get { return (Thickness)GetProperty("Margins"); }
            set { SetProperty(value, "Margins"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="Margins"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="Margins"/> property should be persisted.</returns>
        protected bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }

        /// <summary>
        /// Resets the <see cref="Margins"/> property to its default value.
        /// </summary>
        protected void ResetMargins()
        {
            ResetProperty("Margins", new Thickness(5));
        }

        /// <summary>
        /// Gets <see cref="AccordionPageHeaderStyle"/> containing display attributes that determine the general appearance of the control header on the screen.
        /// </summary>
        [C1Description("AccordionTheme.PageHeader")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AccordionPageHeaderStyle Header
        {
            get { return (AccordionPageHeaderStyle)GetProperty("Header"); }
            internal set { SetProperty(value, "Header"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="Header"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="Header"/> property should be persisted.</returns>
        protected bool ShouldSerializeHeader()
        {
            // The header object is always kept. It is persisted only when some of its values
            // differ from their defaults.
            return !Header.IsDefault;
        }

        /// <summary>
        /// Resets the <see cref="Header"/> property to its default value.
        /// </summary>
        protected void ResetHeader()
        {
            Header.Reset();
        }

        /// <summary>
        /// Gets style containing display attributes that determine the default appearance of element on the screen.
        /// </summary>
        [C1Description("Style.Default")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BasePageStyle Default
        {
            get { return (BasePageStyle)GetProperty("Default"); }
            internal set { SetProperty(value, "Default"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="Default"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="Default"/> property should be persisted.</returns>
        protected bool ShouldSerializeDefault()
        {
            return !Default.IsDefault;
        }

        /// <summary>
        /// Resets the <see cref="Default"/> property to its default value.
        /// </summary>
        protected void ResetDefault()
        {
            Default.Reset();
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of disabled element on the screen.
        /// </summary>
        [C1Description("Style.Disabled")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BasePageStyle Disabled
        {
            get { return (BasePageStyle)GetProperty("Disabled"); }
            internal set { SetProperty(value, "Disabled"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="Disabled"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="Disabled"/> property should be persisted.</returns>
        protected bool ShouldSerializeDisabled()
        {
            return !Disabled.IsDefault;
        }

        /// <summary>
        /// Resets the <see cref="Disabled"/> property to its default value.
        /// </summary>
        protected void ResetDisabled()
        {
            Disabled.Reset();
        }


        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BasePageStyle Hot
        {
            get { return (BasePageStyle)GetProperty("Hot"); }
            internal set { SetProperty(value, "Hot"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="Hot"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="Hot"/> property should be persisted.</returns>
        protected bool ShouldSerializeHot()
        {
            return !Hot.IsDefault;
        }

        /// <summary>
        /// Resets the <see cref="Hot"/> property to its default value.
        /// </summary>
        protected void ResetHot()
        {
            Hot.Reset();
        }
    }
}
