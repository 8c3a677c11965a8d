using System.Drawing;
using System.ComponentModel;
using C1.Framework;
using C1.Win.Themes;
using static C1.Win.Themes.StyledPropertyCollection;

namespace C1.Win.Accordion.Styles
{
    /// <summary>
    /// Header state style. Its border color is hidden from the designer and is never serialized.
    /// </summary>
    public class BasePageHeaderStyle : BaseTextItemStyle
    {
        internal BasePageHeaderStyle()
        {
        }

        /// <summary>
        /// Gets or sets the Color used to draw the border around the element.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BorderColor
        {
            get { return (Color)GetProperty("BorderColor"); }
            set { SetProperty(value, "BorderColor"); }
        }

        /// <summary>
        /// Called when property has no initialized value.
        /// </summary>
        protected override object OnGetUninitializedProperty(string name)
        {
            // These fallbacks are used when no value is set and nothing is inherited.
            switch (name)
            {
                case "BackColor":
                    return SystemColors.Window;
                case "BorderColor":
                    return SystemColors.WindowFrame;
                case "ForeColor":
                    return Color.Black;
                default:
                    return base.OnGetUninitializedProperty(name);
            }
        }

        private string c_default = "Default";
        /// <summary>
        /// Active page header states inherit from the matching page header state; other states inherit from the "Default" style of the same owner.
        /// </summary>
        [StyledPropertyCollection.ExcludeFromStyledProperty]
        protected override StyledPropertyCollection Parent
        {
            get
            {
                if (Owner != null)
                {
                    // An active page header state inherits from the same-named state of the page
                    // header, so Hot follows the page header's Hot. This works only once the
                    // header is inside an AccordionTheme.
                    if (Owner is ActiveAccordionPageHeaderStyle)
                    {
                        var currentTheme = TopOwner as AccordionTheme;
                        if (currentTheme != null)
                        {
                            return (StyledPropertyCollection)currentTheme.Pages.Header.GetProperty(Name);
                        }
                    }
                    // If TopOwner is not an AccordionTheme, the lookup falls back to the owner's
                    // Default state.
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
