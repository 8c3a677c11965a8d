using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Contains a property bag with properties for <see cref="C1.Win.C1Gauge.BulletGraphMarks"/> class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1BulletGraphMarksStylePropBag : ThemeItem
    {
        /// <summary>
        /// Scale and Target use the mark bag, and Value uses the shape bag, so Value has a Border
        /// child instead of Thickness.
        /// </summary>
        protected override void InitChildren()
        {
            Children.AddInt(new C1BulletGraphMarkStylePropBag()
            {
                Name = "Scale",
            });
            Children.AddInt(new C1BulletGraphMarkStylePropBag()
            {
                Name = "Target",
            });
            Children.AddInt(new C1BulletGraphShapeStylePropBag()
            {
                Name = "Value",
            });
        }

        /// <summary>
        ///  Gets the <see cref="ThemeItemAttrs.InitChildren"/> attribute.
        /// </summary>
        public override ThemeItemAttrs Attrs
        {
            // This returns the InitChildren attribute, the same as the other bags.
            get { return ThemeItemAttrs.InitChildren; }
        }
    }
}
