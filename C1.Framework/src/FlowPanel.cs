// FlowPanel, the element panel that flows its children in lines and wraps them at its width (or height), which no
// part holds; written from its callers: the colour picker's palette (166) and the input panel's flow panel (173).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Places its children side by side (Horizontal) or one under another (Vertical), ChildSpacing apart, and starts
    /// a new line where the next child would pass the panel's set width (height); with an automatic width (height)
    /// all children stand in one line.
    /// </summary>
    public class FlowPanel : BasePanel
    {
        private Orientation _orientation = Orientation.Horizontal;

        public FlowPanel()
        {
        }

        /// <summary>A panel flowing its children side by side (true) or one under another (false); the rules manager's (099) form.</summary>
        public FlowPanel(bool horizontal)
        {
            _orientation = horizontal ? Orientation.Horizontal : Orientation.Vertical;
        }

        /// <summary>The direction the children flow in before a line wraps.</summary>
        public Orientation Orientation
        {
            get => _orientation;
            set
            {
                _orientation = value;
                SetDirty();
            }
        }

        protected override void LayoutChildren(Graphics g)
        {
            foreach (Element e in Children)
                if (e.Visible)
                    e.Layout(g);
            bool row = _orientation == Orientation.Horizontal;
            int limit = int.MaxValue;
            if (row ? !AutoWidth : !AutoHeight)
            {
                var inner = Style == null ? new Rectangle(0, 0, Width, Height) : RenderStyle.Deflate(new Rectangle(0, 0, Width, Height));
                limit = row ? inner.Width : inner.Height;
            }
            FitContent(Flow(new Rectangle(0, 0, row ? limit : 0, row ? 0 : limit), false));
        }

        protected override void AlignChildren(Graphics g)
        {
            Flow(ContentBounds, true);
        }

        /// <summary>Runs the children into lines within the area's width (height); places them when asked.</summary>
        /// <returns>The size the lines take.</returns>
        private Size Flow(Rectangle area, bool place)
        {
            bool row = _orientation == Orientation.Horizontal;
            Size spacing = Style == null ? Size.Empty : RenderStyle.ChildSpacing;
            int gapAlong = row ? spacing.Width : spacing.Height;
            int gapAcross = row ? spacing.Height : spacing.Width;
            int limit = row ? area.Width : area.Height;
            int along = 0, lineStart = 0, lineSize = 0, longest = 0;
            bool lineEmpty = true;
            foreach (Element e in Children)
            {
                if (!e.Visible) continue;
                int size = row ? e.Width : e.Height;
                if (!lineEmpty && along + gapAlong + size > limit)
                {
                    lineStart += lineSize + gapAcross;
                    along = 0;
                    lineSize = 0;
                    lineEmpty = true;
                }
                int pos = lineEmpty ? 0 : along + gapAlong;
                if (place)
                    e.SetLocation(row ? area.X + pos : area.X + lineStart, row ? area.Y + lineStart : area.Y + pos);
                along = pos + size;
                lineSize = Math.Max(lineSize, row ? e.Height : e.Width);
                longest = Math.Max(longest, along);
                lineEmpty = false;
            }
            int across = lineStart + lineSize;
            return row ? new Size(longest, across) : new Size(across, longest);
        }
    }
}
