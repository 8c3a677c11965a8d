using C1.Framework;
using System.ComponentModel;
using C1.Win.Input.Styles;
using C1.Win.Themes;

namespace C1.Win.Input.Pickers.Styles
{
    /// <summary>
    /// Lets you get or set style for the PickerButtonStyle.
    /// </summary>
    public class PickerButtonStyle : ButtonStyles
    {
        /// <summary>
        /// The parent is the owning style and not the normal inherited parent, so unset values
        /// resolve against the owner. The property is kept out of the styled property list and the
        /// designer.
        /// </summary>
        [Browsable(false)]
        [C1.Win.Themes.StyledPropertyCollection.ExcludeFromStyledPropertyAttribute]
        protected override C1.Win.Themes.StyledPropertyCollection Parent
        {
            get { return Owner; }
        }
    }
}
