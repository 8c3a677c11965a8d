using System.ComponentModel;
using C1.Framework;
using C1.Win.Accordion.Localization;
using C1.Win.Themes;

namespace C1.Win.Accordion.Styles
{
    /// <summary>
    /// Root theme object holding the Common, Pages and ActivePage styles of the accordion.
    /// </summary>
    public class AccordionTheme : BaseStyle
    {
        // Constructors
        internal AccordionTheme(AccordionThemeProvider provider) : base(provider, null) 
        {
            // This root name identifies this theme for the accordion control.
            Root = "C1Accordion";
            Common = new AccordionStyle();
            Pages = new AccordionPageStyle();
            ActivePage = new ActiveAccordionPageStyle();
        }

        internal AccordionThemeProvider GetThemeProvider()
        {
            // The cast holds only because the single constructor takes an AccordionThemeProvider.
            return (AccordionThemeProvider)ThemeProvider;
        }

        // Properties
        /// <summary>
        /// Gets <see cref="AccordionStyle"/> containing display attributes that determine the general appearance of the control on the screen.
        /// </summary>
        [C1Description("AccordionTheme.Common")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AccordionStyle Common
        {
            get { return (AccordionStyle)GetProperty("Common"); }
            private set { SetProperty(value, "Common"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="Common"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="Common"/> property should be persisted.</returns>
        protected bool ShouldSerializeCommon()
        {
            // Each child style is persisted only when it differs from its defaults, and Reset
            // works on the existing object, so the child instances are never replaced.
            return !Common.IsDefault;
        }

        /// <summary>
        /// Resets the <see cref="Common"/> property to its default value.
        /// </summary>
        protected void ResetCommon()
        {
            Common.Reset();
        }

        /// <summary>
        /// Gets <see cref="AccordionPageStyle"/> containing display attributes that determine the general appearance of the accordion pages on the screen.
        /// </summary>
        [C1Description("AccordionTheme.Pages")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AccordionPageStyle Pages
        {
            get { return (AccordionPageStyle)GetProperty("Pages"); }
            private set { SetProperty(value, "Pages"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="Pages"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="Pages"/> property should be persisted.</returns>
        protected bool ShouldSerializePages()
        {
            return !Pages.IsDefault;
        }

        /// <summary>
        /// Resets the <see cref="Pages"/> property to its default value.
        /// </summary>
        protected void ResetPages()
        {
            Pages.Reset();
        }

        /// <summary>
        /// Gets  <see cref="ActiveAccordionPageStyle"/> containing display attributes that determine the general appearance of the active Accordion Page on the screen.
        /// </summary>
        [C1Description("AccordionTheme.ActivePage")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ActiveAccordionPageStyle ActivePage
        {
            get { return (ActiveAccordionPageStyle)GetProperty("ActivePage"); }
            private set { SetProperty(value, "ActivePage"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="ActivePage"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="ActivePage"/> property should be persisted.</returns>
        protected bool ShouldSerializeActivePage()
        {
            return !ActivePage.IsDefault;
        }
        /// <summary>
        /// Resets the <see cref="ActivePage"/> property to its default value.
        /// </summary>
        protected void ResetActivePage()
        {
            ActivePage.Reset();
        }
    }
}
