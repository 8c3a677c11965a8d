using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Contains a property bag with properties for <see cref="C1.Win.C1Gauge.BulletGraphBorder"/> class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1BulletGraphBorderStylePropBag : ThemeItem
    {
        /// <summary>
        /// LineStyle holds a C1GaugeBorderStyle enum value.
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
            Children.AddInt(new EnumProp<C1GaugeBorderStyle>()
            {
                Name = "LineStyle"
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
