// The top tool bar (202's XRibbonTopToolBar, a stack panel of the element framework, which lays its children over one
// another) shows its items side by side, each where the bar's style aligns it across.
using System.Drawing;
using C1.Framework;

namespace C1.Win.Ribbon
{
    internal partial class XRibbonTopToolBar
    {
        protected override void LayoutChildren(Graphics g)
        {
            int width = 0, height = 0;
            foreach (Element e in Children)
            {
                if (!e.Visible) continue;
                e.Layout(g);
                width += e.Width;
                height = System.Math.Max(height, e.Height);
            }
            FitContent(new Size(width, height));
        }

        protected override void AlignChildren(Graphics g)
        {
            Rectangle c = ContentBounds;
            Style s = RenderStyle;
            int x = c.X;
            foreach (Element e in Children)
            {
                if (!e.Visible) continue;
                e.SetLocation(x, Align(c.Y, c.Height, e.Height, s.HasVerticalAlignment ? s.VerticalAlignment : Alignment.Near));
                x += e.Width;
            }
        }
    }
}
