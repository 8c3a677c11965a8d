/*
 * Style for one state of an accordion page; its only added logic is choosing which style supplies
 * the values it leaves unset.
 */
using C1.Framework;
using C1.Win.Accordion.Localization;
using C1.Win.Themes;
using static C1.Win.Themes.StyledPropertyCollection;

namespace C1.Win.Accordion.Styles
{
    public class BasePageStyle : BaseTextItemStyle
    {
        internal BasePageStyle()
        {
        }

        private string c_default = "Default";
        /// <summary>
        /// Active page states inherit from the matching page state; other states inherit from the "Default" style of the same owner.
        /// </summary>
        [StyledPropertyCollection.ExcludeFromStyledProperty]
        protected override StyledPropertyCollection Parent
        {
            get
            {
                if (Owner != null)
                {
                    // When the owner is the active page style, the state inherits from the state
                    // of the theme's Pages with the same name, e.g. ActivePage.Hot falls back to
                    // Pages.Hot.
                    if (Owner is ActiveAccordionPageStyle)
                    {
                        var currentTheme = TopOwner as AccordionTheme;
                        if (currentTheme != null)
                        {
                            return (StyledPropertyCollection)currentTheme.Pages.GetProperty(Name);
                        }
                    }
                    // Otherwise, or when the top owner is not an AccordionTheme, a non-Default
                    // state falls back to its owner's Default; Default itself returns null.
                    if (Name != c_default)
                    {
                        return (StyledPropertyCollection)Owner.GetProperty(c_default);
                    }
                }
                return null;
            }
        }
    }
}
