/*
 * Theme item for a bullet graph's ranges. InitChildren registers four shape-style bags, each
 * carrying a color, a width and a nested border bag.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Contains a property bag with properties for <see cref="C1.Win.C1Gauge.BulletGraphRanges"/> class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1BulletGraphRangesStylePropBag : ThemeItem
    {
        protected override void InitChildren()
        {
            // Each child is the same bag type, so only the name (Bar, Bad, Good or Value) tells
            // them apart. A property is found through that name, as FontProp does with
            // Children["Name"].
            Children.AddInt(new C1BulletGraphShapeStylePropBag()
            {
                Name = "Bar",
            });
            Children.AddInt(new C1BulletGraphShapeStylePropBag()
            {
                Name = "Bad",
            });
            Children.AddInt(new C1BulletGraphShapeStylePropBag()
            {
                Name = "Good",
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
            // Returns the InitChildren flag, as each style bag in this group does.
            get { return ThemeItemAttrs.InitChildren; }
        }
    }
}
