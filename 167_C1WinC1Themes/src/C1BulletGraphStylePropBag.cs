/*
 * Root theme item for a bullet graph. InitChildren builds a four-branch tree of Common, Labels,
 * Marks and Ranges, and each branch is a bag whose own InitChildren adds its nested properties.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Contains a property bag with properties for <see cref="C1.Win.C1Gauge.C1BulletGraph"/> control.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1BulletGraphStylePropBag : ThemeItem
    {
        protected override void InitChildren()
        {
            // The names given here are the keys used to reach each branch.
            Children.AddInt(new C1BulletGraphCommonStylePropBag()
            {
                Name = "Common",
            });
            Children.AddInt(new C1BulletGraphLabelsStylePropBag()
            {
                Name = "Labels",
            });
            Children.AddInt(new C1BulletGraphMarksStylePropBag()
            {
                Name = "Marks",
            });
            Children.AddInt(new C1BulletGraphRangesStylePropBag()
            {
                Name = "Ranges",
            });
        }

        /// <summary>
        ///  Gets the <see cref="ThemeItemAttrs.InitChildren"/> attribute.
        /// </summary>
        public override ThemeItemAttrs Attrs
        {
            // Returns the InitChildren flag, as each style bag in this group does.
            get { return ThemeItemAttrs.InitChildren; }
        }
    }
}
