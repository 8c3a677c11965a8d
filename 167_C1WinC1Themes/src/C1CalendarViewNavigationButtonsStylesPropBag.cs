/*
 * Styles for a calendar view's navigation buttons. There are two image properties for the next and
 * previous arrows, and two arrow style bags with the same pair of names.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Contains a property bag with properties for <see cref="C1.Win.CalviNix.CalendarViewNavigationButtonsStyles"/> class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1CalendarViewNavigationButtonsStylesPropBag : ThemeItem
    {
        /// <inheritdoc />
        protected override void InitChildren()
        {
            // These two entries hold images, while ArrowNext and ArrowPrevious below are nested
            // style bags, so they are distinct children.
            Children.AddInt(new ImageProp()
            {
                Name = "ImageArrowNext"
            });
            Children.AddInt(new ImageProp()
            {
                Name = "ImageArrowPrevious"
            });
            Children.AddInt(new C1CalendarViewArrowStylesPropBag()
            {
                Name = "ArrowNext"
            });
            Children.AddInt(new C1CalendarViewArrowStylesPropBag()
            {
                Name = "ArrowPrevious"
            });
        }

        /// <summary>
        /// Gets the <see cref="ThemeItemAttrs.InitChildren"/> attribute.
        /// </summary>
        public override ThemeItemAttrs Attrs
        {
            // Returns the InitChildren flag, as each style bag in this group does.
            get { return C1.Win.C1Themes.ThemeItemAttrs.InitChildren; }
        }
    }
}
