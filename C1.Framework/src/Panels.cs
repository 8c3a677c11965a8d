using System;
using System.Drawing;

namespace C1.Framework
{
    /// <summary>An element that only holds and places children; a panel places them in its LayoutChildren.</summary>
    public partial class BasePanel : Element
    {
        protected override void AlignChildren(Graphics g) { }
    }

    /// <summary>Children overlap in the content area, placed by the panel's alignment.</summary>
    public partial class StackPanel : BasePanel
    {
        protected override void AlignChildren(Graphics g) => AlignInContent(g);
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

        protected override void LayoutChildren(Graphics g)
        {
            int spacing = Style == null ? 0 : (_row ? RenderStyle.ChildSpacing.Width : RenderStyle.ChildSpacing.Height);
            int along = 0, across = 0, count = 0;
            Rectangle c = ContentBounds;
            bool stretch = !_row && Style != null && RenderStyle.HasHorizontalAlignment && RenderStyle.HorizontalAlignment == Alignment.Stretch;
            foreach (Element e in Children)
            {
                if (!e.Visible) continue;
                // A child the column stretches is laid out at the width it gets (a flowing check list takes its columns from it).
                if (stretch && e.AutoWidth)
                    e.SetWidth(c.Width);
                e.Layout(g);
                along += count++ > 0 ? spacing : 0;
                // Placed here too, side by side: a panel that replaces AlignChildren (099's button bar) only moves them.
                e.SetLocation(_row ? c.X + along : c.X, _row ? c.Y : c.Y + along);
                along += _row ? e.Width : e.Height;
                across = Math.Max(across, _row ? e.Height : e.Width);
            }
            FitContent(_row ? new Size(along, across) : new Size(across, along));
        }

        protected override void AlignChildren(Graphics g)
        {
            Rectangle c = ContentBounds;
            Style s = RenderStyle;
            int spacing = _row ? s.ChildSpacing.Width : s.ChildSpacing.Height;
            int pos = _row ? c.X : c.Y;
            foreach (Element e in Children)
            {
                if (!e.Visible) continue;
                // Stretch across: the child takes the content's height in a row, its width in a column.
                if (_row && s.HasVerticalAlignment && s.VerticalAlignment == Alignment.Stretch)
                    e.SetBounds(g, new Rectangle(pos, c.Y, e.Width, c.Height));
                else if (!_row && s.HasHorizontalAlignment && s.HorizontalAlignment == Alignment.Stretch)
                    e.SetBounds(g, new Rectangle(c.X, pos, c.Width, e.Height));
                else if (_row)
                    e.SetLocation(pos, Align(c.Y, c.Height, e.Height, s.HasVerticalAlignment ? s.VerticalAlignment : Alignment.Center));
                else
                    e.SetLocation(Align(c.X, c.Width, e.Width, s.HasHorizontalAlignment ? s.HorizontalAlignment : Alignment.Center), pos);
                pos += _row ? e.Width + spacing : e.Height + spacing;
            }
        }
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
