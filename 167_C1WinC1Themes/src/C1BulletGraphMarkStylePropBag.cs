using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Contains a property bag with properties for <see cref="C1.Win.C1Gauge.BulletGraphMark"/> class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1BulletGraphMarkStylePropBag : ThemeItem
    {
        /// <summary>
        /// Thickness and Width are stored as doubles.
        /// </summary>
        protected override void InitChildren()
        {
            Children.AddInt(new ColorProp()
            {
                Name = "Color"
            });
            Children.AddInt(new DoubleProp()
            {
                Name = "Thickness"
            });
            Children.AddInt(new DoubleProp()
            {
                Name = "Width"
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
