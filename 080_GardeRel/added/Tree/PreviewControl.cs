// The background editors' preview (ThemeGradientDropDownEditor, 074's BackgroundEditor), in no part, written from
// its callers: a control split in two halves, the initial background and the current one, each drawn by its event
// (DrawInitial, DrawCurrent) over a checkerboard, so that a transparent background shows as such.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GardeRel.Controls
{
    [ToolboxItem(true)]
    public class PreviewControl : Control
    {
        private const int c_CheckerSize = 8;
        private PreviewOrientation _orientation = PreviewOrientation.Horizontal;
        private DrawPreviewEventHandler _drawInitial;
        private DrawPreviewEventHandler _drawCurrent;

        public PreviewControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>How the two halves are laid: initial left (top), current right (bottom).</summary>
        [DefaultValue(PreviewOrientation.Horizontal)]
        public PreviewOrientation Orientation
        {
            get { return _orientation; }
            set
            {
                if (_orientation == value) return;
                _orientation = value;
                Invalidate();
            }
        }

        /// <summary>Draws the initial background in <see cref="InitialBounds"/>.</summary>
        public event DrawPreviewEventHandler DrawInitial
        {
            add { _drawInitial += value; }
            remove { _drawInitial -= value; }
        }

        /// <summary>Draws the current background in <see cref="CurrentBounds"/>.</summary>
        public event DrawPreviewEventHandler DrawCurrent
        {
            add { _drawCurrent += value; }
            remove { _drawCurrent -= value; }
        }

        /// <summary>The half of the client area where the initial background is drawn.</summary>
        [Browsable(false)]
        public Rectangle InitialBounds
        {
            get
            {
                Rectangle r = GetInnerBounds();
                if (_orientation == PreviewOrientation.Horizontal)
                    return new Rectangle(r.X, r.Y, r.Width / 2, r.Height);
                return new Rectangle(r.X, r.Y, r.Width, r.Height / 2);
            }
        }

        /// <summary>The other half, where the current background is drawn.</summary>
        [Browsable(false)]
        public Rectangle CurrentBounds
        {
            get
            {
                Rectangle r = GetInnerBounds();
                Rectangle initial = InitialBounds;
                if (_orientation == PreviewOrientation.Horizontal)
                    return new Rectangle(initial.Right, r.Y, r.Right - initial.Right, r.Height);
                return new Rectangle(r.X, initial.Bottom, r.Width, r.Bottom - initial.Bottom);
            }
        }

        private Rectangle GetInnerBounds()
        {
            Rectangle r = ClientRectangle;
            r.Inflate(-1, -1);
            return r;
        }

        protected virtual void OnDrawInitial(DrawPreviewEventArgs e)
        {
            if (_drawInitial != null)
                _drawInitial(this, e);
        }

        protected virtual void OnDrawCurrent(DrawPreviewEventArgs e)
        {
            if (_drawCurrent != null)
                _drawCurrent(this, e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle inner = GetInnerBounds();
            DrawChecker(g, inner);
            DrawPart(g, InitialBounds, OnDrawInitial);
            DrawPart(g, CurrentBounds, OnDrawCurrent);
            using (Pen pen = new Pen(SystemColors.ControlDark))
                g.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }

        private static void DrawPart(Graphics g, Rectangle bounds, Action<DrawPreviewEventArgs> draw)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;
            System.Drawing.Drawing2D.GraphicsState state = g.Save();
            try
            {
                g.SetClip(bounds);
                draw(new DrawPreviewEventArgs(g, bounds));
            }
            finally
            {
                g.Restore(state);
            }
        }

        private static void DrawChecker(Graphics g, Rectangle bounds)
        {
            g.FillRectangle(Brushes.White, bounds);
            for (int y = bounds.Top; y < bounds.Bottom; y += c_CheckerSize)
            {
                for (int x = bounds.Left; x < bounds.Right; x += c_CheckerSize)
                {
                    if ((((x - bounds.Left) / c_CheckerSize) + ((y - bounds.Top) / c_CheckerSize)) % 2 == 0)
                        continue;
                    g.FillRectangle(Brushes.LightGray, x, y, Math.Min(c_CheckerSize, bounds.Right - x), Math.Min(c_CheckerSize, bounds.Bottom - y));
                }
            }
        }
    }
}
