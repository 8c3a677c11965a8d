using System.ComponentModel;
using C1.Framework;
using C1.Win.Accordion.Localization;
using C1.Win.Themes;

namespace C1.Win.Accordion.Styles
{
    /// <summary>
    /// Style of the active page. It has a header, Default and Hot, but no Disabled state.
    /// </summary>
    public class ActiveAccordionPageStyle : BaseC1FrameworkStyle
    {
        internal ActiveAccordionPageStyle()
        {
            // The header is created here without an owner argument, unlike the page header in
            // AccordionPageStyle.
            Header = new ActiveAccordionPageHeaderStyle();
            Default = new BasePageStyle();
            Hot = new BasePageStyle();
        }

        // Properties

        /// <summary>
        /// Gets <see cref="AccordionPageHeaderStyle"/> containing display attributes that determine the general appearance of the control header on the screen.
        /// </summary>
        [C1Description("AccordionTheme.PageHeader")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ActiveAccordionPageHeaderStyle Header
        {
            get { return (ActiveAccordionPageHeaderStyle)GetProperty("Header"); }
            internal set { SetProperty(value, "Header"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="Header"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="Header"/> property should be persisted.</returns>
        protected bool ShouldSerializeHeader()
        {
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
        /// Gets style containing display attributes that determine the general appearance of element on the screen.
        /// </summary>
        [C1Description("Style.Hot")]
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

        override public bool ApplyToStyle(Framework.Style dst)
        {
            if (dst == null)
                return false;

            base.ApplyToStyle(dst);

            // Default is applied directly to the target itself, and Hot is applied to the target's
            // Hot style. No shared font, border or margin values are copied in.
            Default.ApplyToStyle(dst);
            // dst.Hot is passed without a null check, so whether a null Hot style is allowed
            // depends on BasePageStyle.ApplyToStyle.
            Hot.ApplyToStyle(dst.Hot);
            return true;
        }
    }
}
