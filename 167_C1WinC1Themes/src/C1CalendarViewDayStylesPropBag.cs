using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Contains a property bag with properties for <see cref="C1.Win.CalviNix.CalendarViewDayStyles"/> class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1CalendarViewDayStylesPropBag : C1CalendarViewBaseStylesPropBag
    {
        /// <inheritdoc />
        protected override void InitChildren()
        {
            // The base children come first, followed by a Font for each day category.
            base.InitChildren();
            Children.AddInt(new FontProp()
            {
                Name = "Font"
            });
        }

        /// <summary>
        /// Gets the <see cref="ThemeItemAttrs.InitChildren"/> attribute.
        /// </summary>
        public override ThemeItemAttrs Attrs
        {
            // This returns the InitChildren attribute, the same as the other bags.
            get { return C1.Win.C1Themes.ThemeItemAttrs.InitChildren; }
        }
    }
}
