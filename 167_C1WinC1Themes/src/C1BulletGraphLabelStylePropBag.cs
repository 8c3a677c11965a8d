using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Contains a property bag with properties for <see cref="C1.Win.C1Gauge.BulletGraphLabel"/> class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1BulletGraphLabelStylePropBag : ThemeItem
    {
        /// <summary>
        /// FontSize is a separate DoubleProp from the Font property's own Size child.
        /// </summary>
        protected override void InitChildren()
        {
            Children.AddInt(new ColorProp()
            {
                Name = "Color"
            });
            Children.AddInt(new FontProp()
            {
                Name = "Font"
            });
            Children.AddInt(new DoubleProp()
            {
                Name = "FontSize"
            });
        }

        /// <summary>
        /// Gets the <see cref="ThemeItemAttrs.InitChildren"/> attribute.
        /// </summary>
        public override ThemeItemAttrs Attrs
        {
            // This returns the InitChildren attribute, the same as the other bags.
            get { return ThemeItemAttrs.InitChildren; }
        }
    }
}
