using System.Drawing;
using C1.Framework;
using C1.Win.Accordion.Localization;
using C1.Win.Themes;

namespace C1.Win.Accordion.Styles
{
    /// <summary>
    /// C1Accordion Styles
    /// </summary>
    public class BaseAccordionStyle : BaseItemStyle
    {
        internal BaseAccordionStyle()
        {
            BorderColor = Color.Black;
            BackColor = Color.Empty;
        }

        /// <summary>
        /// Name of the state that all other states of the same owner inherit from.
        /// </summary>
        private string c_default = "Default";
        /// <summary>
        /// Every state other than "Default" inherits from the "Default" style of the same owner.
        /// </summary>
        [StyledPropertyCollection.ExcludeFromStyledProperty]
        protected override StyledPropertyCollection Parent
        {
            get
            {
                // The Default state and a style with no owner have no parent.
                if (Owner != null && (Name != c_default))
                {
                    return (StyledPropertyCollection)Owner.GetProperty(c_default);
                }
                else return null;
            }
        }
    }
}
