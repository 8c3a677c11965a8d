using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Contains a property bag with properties for <see cref="C1.Win.C1Gauge.C1BulletGraph"/> control.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1BulletGraphCommonStylePropBag : ThemeItem
    {
        /// <summary>
        /// These are the settings for the whole control: a background colour and the integer
        /// GraphOffset.
        /// </summary>
        protected override void InitChildren()
        {
            Children.AddInt(new ColorProp()
            {
                Name = "BackColor"
            });
            Children.AddInt(new IntProp
            {
                Name = "GraphOffset"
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
