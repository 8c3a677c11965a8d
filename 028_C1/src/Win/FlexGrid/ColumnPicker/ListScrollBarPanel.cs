/*
 * Scroll panel that stretches its content to the panel width minus the width of Children[1] and
 * the content's horizontal padding, with scroll steps tied to the scroll range.
 */
namespace C1.Win.FlexGrid.ColumnPicker
{
    using C1.Framework;
    using System.Drawing;

    internal class ListScrollBarPanel : ScrollBarPanel
    {
        public override void Layout(Graphics g)
        {
            if (IsDirty && ContentElement != null)
            {
                const int space = 20;
                if (ContentElement.Height > 0)
                {
                    // The small step is 1/20 and the large step 1/10 of Maximum, e.g. Maximum 400
                    // gives 20 and 40.
                    ScrollBarVertical.SmallChange = ScrollBarVertical.Maximum / space;
                    ScrollBarVertical.LargeChange = ScrollBarVertical.Maximum / (space / 2);
                }
                ContentElement.Width = Width - Children[1].Width - ContentElement.RenderStyle.Padding.Width;
            }
            base.Layout(g);
        }
    }
}
