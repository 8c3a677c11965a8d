/*
 * Groups seven day-style bags, one for each kind of calendar day: Selected, Bolded, Disabled,
 * Weekend, Ordinary, Today and Trail. Each bag is the base calendar-view style bag plus a font.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Contains a property bag with properties for <see cref="C1.Win.CalviNix.CalendarViewDayStyles"/> class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1CalendarViewDaysStylesPropBag : ThemeItem
    {
        /// <inheritdoc />
        protected override void InitChildren()
        {
            // Every child has the same type, so only its name separates, for example, the Today
            // style from the Ordinary style. The name is therefore the key a caller has to use.
            Children.AddInt(new C1CalendarViewDayStylesPropBag()
            {
                Name = "Selected"
            });
            Children.AddInt(new C1CalendarViewDayStylesPropBag()
            {
                Name = "Bolded"
            });
            Children.AddInt(new C1CalendarViewDayStylesPropBag()
            {
                Name = "Disabled"
            });
            Children.AddInt(new C1CalendarViewDayStylesPropBag()
            {
                Name = "Weekend"
            });
            Children.AddInt(new C1CalendarViewDayStylesPropBag()
            {
                Name = "Ordinary"
            });
            Children.AddInt(new C1CalendarViewDayStylesPropBag()
            {
                Name = "Today"
            });
            Children.AddInt(new C1CalendarViewDayStylesPropBag()
            {
                Name = "Trail"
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
