using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Contains a property bag with properties for <see cref="C1.Win.C1Gauge.BulletGraphShape"/> class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1BulletGraphShapeStylePropBag : ThemeItem
    {
        /// <summary>
        /// Border is a nested bag, so the border settings sit one level below the shape.
        /// </summary>
        protected override void InitChildren()
        {
            Children.AddInt(new ColorProp()
            {
                Name = "Color"
            });
            Children.AddInt(new DoubleProp()
            {
                Name = "Width"
            });
            Children.AddInt(new C1BulletGraphBorderStylePropBag()
            {
                Name = "Border"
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
