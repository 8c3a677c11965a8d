using System.ComponentModel;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Contains a property bag with properties for <see cref="C1.Win.C1Gauge.BulletGraphLabels"/> class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1BulletGraphLabelsStylePropBag : ThemeItem
    {
        /// <summary>
        /// All three labels share the same bag, made up of Color, Font and FontSize.
        /// </summary>
        protected override void InitChildren()
        {
            Children.AddInt(new C1BulletGraphLabelStylePropBag()
            {
                Name = "Caption",
            });
            Children.AddInt(new C1BulletGraphLabelStylePropBag()
            {
                Name = "Scale",
            });
            Children.AddInt(new C1BulletGraphLabelStylePropBag()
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
