/*
 * Root theme item for a calendar view. It registers the Common, Day, NavigationButtons and Titles
 * style bags in that order.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Contains a property bag with properties for <see cref="C1.Win.CalviNix.C1CalendarView"/> control.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1CalendarViewStylesPropBag : ThemeItem
    {
        protected override void InitChildren()
        {
            Children.AddInt(new C1CalendarViewCommonStylesPropBag()
            {
                Name = "Common"
            });
            // The child registered as Day is the days bag, which holds the seven per-kind day
            // styles.
            Children.AddInt(new C1CalendarViewDaysStylesPropBag()
            {
                Name = "Day"
            });
            Children.AddInt(new C1CalendarViewNavigationButtonsStylesPropBag()
            {
                Name = "NavigationButtons"
            });
            Children.AddInt(new C1CalendarViewTitlesStylesPropBag()
            {
                Name = "Titles"
            });
        }

        /// <summary>
        ///  Gets the <see cref="ThemeItemAttrs.InitChildren"/> attribute.
        /// </summary>
        public override ThemeItemAttrs Attrs
        {
            // Returns the InitChildren flag, as each style bag in this group does.
            get { return C1.Win.C1Themes.ThemeItemAttrs.InitChildren; }
        }
    }
}
