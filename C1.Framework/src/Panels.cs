using System;
using System.Drawing;

namespace C1.Framework
{
    /// <summary>An element that only holds and places children; a panel places them in its LayoutChildren.</summary>
    public partial class BasePanel : Element
    {
        protected override void AlignChildren(Graphics g) { }

        /// <summary>Lays the children out side by side (a row) or one under another (a column): see <see cref="LinePanel"/>.</summary>
        internal void LayoutLine(Graphics g, bool row)
        {
            int spacing = Style == null ? 0 : (row ? RenderStyle.ChildSpacing.Width : RenderStyle.ChildSpacing.Height);
            int along = 0, across = 0, count = 0;
            Rectangle c = ContentBounds;
            bool stretch = !row && Style != null && RenderStyle.HasHorizontalAlignment && RenderStyle.HorizontalAlignment == Alignment.Stretch;
            foreach (Element e in Children)
            {
                if (!e.Visible) continue;
                // A child the column stretches is laid out at the width it gets (a flowing check list takes its columns from it).
                if (stretch && e.AutoWidth)
                    e.SetWidth(c.Width);
                e.Layout(g);
                along += count++ > 0 ? spacing : 0;
                // Placed here too, side by side: a panel that replaces AlignChildren (099's button bar) only moves them.
                e.SetLocation(row ? c.X + along : c.X, row ? c.Y : c.Y + along);
                along += row ? e.Width : e.Height;
                across = Math.Max(across, row ? e.Height : e.Width);
            }
            FitContent(row ? new Size(along, across) : new Size(across, along));
        }

        internal void AlignLine(Graphics g, bool row)
        {
            Rectangle c = ContentBounds;
            Style s = RenderStyle;
            int spacing = row ? s.ChildSpacing.Width : s.ChildSpacing.Height;
            int pos = row ? c.X : c.Y;
            foreach (Element e in Children)
            {
                if (!e.Visible) continue;
                // Stretch across: the child takes the content's height in a row, its width in a column.
                if (row && s.HasVerticalAlignment && s.VerticalAlignment == Alignment.Stretch)
                    e.SetBounds(g, new Rectangle(pos, c.Y, e.Width, c.Height));
                else if (!row && s.HasHorizontalAlignment && s.HorizontalAlignment == Alignment.Stretch)
                    e.SetBounds(g, new Rectangle(c.X, pos, c.Width, e.Height));
                else if (row)
                    e.SetLocation(pos, Align(c.Y, c.Height, e.Height, s.HasVerticalAlignment ? s.VerticalAlignment : Alignment.Center));
                else
                    e.SetLocation(Align(c.X, c.Width, e.Width, s.HasHorizontalAlignment ? s.HorizontalAlignment : Alignment.Center), pos);
                pos += row ? e.Width + spacing : e.Height + spacing;
            }
        }
    }

    /// <summary>
    /// Children one after another in the panel's Orientation, as a line panel places them; a lone child is placed in the
    /// content area by the panel's alignment, as an element places its children.
    /// </summary>
    public partial class StackPanel : BasePanel
    {
        protected override void LayoutChildren(Graphics g)
        {
            if (Stacks) LayoutLine(g, Orientation == System.Windows.Forms.Orientation.Horizontal);
            else base.LayoutChildren(g);
        }

        protected override void AlignChildren(Graphics g)
        {
            if (Stacks) AlignLine(g, Orientation == System.Windows.Forms.Orientation.Horizontal);
            else AlignInContent(g);
        }

        /// <summary>True while more than one child is visible.</summary>
        private bool Stacks
        {
            get
            {
                int count = 0;
                if (HasChildren)
                    foreach (Element e in Children)
                        if (e.Visible && ++count > 1)
                            return true;
                return false;
            }
        }
    }

    /// <summary>
    /// Children side by side (a row) or one under another (a column), ChildSpacing apart; the
    /// cross direction follows the panel's alignment.
    /// </summary>
    public abstract partial class LinePanel : BasePanel
    {
        private bool _row;

        protected LinePanel(bool row)
        {
            _row = row;
        }

        /// <summary>True for a row (children side by side), false for a column.</summary>
        internal bool IsRow => _row;

        protected override void LayoutChildren(Graphics g) => LayoutLine(g, _row);

        protected override void AlignChildren(Graphics g) => AlignLine(g, _row);
    }

    public class RowPanel : LinePanel
    {
        public RowPanel() : base(true) { }
        public RowPanel(Style style) : base(true) { Style = style; }
    }

    public class ColumnPanel : LinePanel
    {
        public ColumnPanel() : base(false) { }
    }
}
