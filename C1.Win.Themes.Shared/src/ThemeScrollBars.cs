// The themed scroll bars of a scrollable control (namespace C1.Win.Themes.Shared), which no part
// holds: written from its callers (the split container's ThemeScrollableControl, the grid). It keeps
// the scroll size and positions and draws the bars into the control's frame; the frame's other
// messages are left to the system bars (the same result as unthemed bars).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Themes.Shared
{
    public class ThemeScrollBars
    {
        private readonly Control _owner;
        private Size _scrollSize;
        private int _hPos, _vPos;

        public ThemeScrollBars(Control owner, bool ownerDrawsFrame)
        {
            _owner = owner;
        }

        public ScrollBars ScrollBars { get; set; }
        public bool Use { get; set; }
        public bool ForceVerticalScrollBar { get; set; }
        public bool ForceHorizontalScrollBar { get; set; }
        public object Theme { get; private set; }
        public string ThemePath { get; private set; }

        public void ApplyScrollBarsStyle(object theme, string path, params object[] args)
        {
            Theme = theme;
            ThemePath = path;
            _owner?.Invalidate();
        }

        public void ResetScrollBarsStyle()
        {
            Theme = null;
            ThemePath = null;
        }

        public void SetScrollSize(Size size)
        {
            _scrollSize = size;
            HorizontalPosition = _hPos;
            VerticalPosition = _vPos;
        }

        private int MaxH => Math.Max(0, _scrollSize.Width - (_owner?.ClientSize.Width ?? 0));
        private int MaxV => Math.Max(0, _scrollSize.Height - (_owner?.ClientSize.Height ?? 0));

        public int HorizontalPosition
        {
            get => _hPos;
            set => _hPos = Math.Max(0, Math.Min(value, MaxH));
        }

        public int VerticalPosition
        {
            get => _vPos;
            set => _vPos = Math.Max(0, Math.Min(value, MaxV));
        }

        public int HorizontalTrackPosition => _hPos;
        public int VerticalTrackPosition => _vPos;
        public bool HorizontalScrollBarIsVisible => ForceHorizontalScrollBar || (ScrollBars & ScrollBars.Horizontal) != 0 && _scrollSize.Width > 0;
        public bool VerticalScrollBarIsVisible => ForceVerticalScrollBar || (ScrollBars & ScrollBars.Vertical) != 0 && _scrollSize.Height > 0;
        public int VerticalScrollBarWidth => SystemInformation.VerticalScrollBarWidth;

        public void NcCalcSize(ref Message m) { }
        public void NcHitTest(ref Message m) { }
        public void NcMouseHover(ref Message m) { }
        public void MouseMove(ref Message m) { }
        public void NcMouseMove(ref Message m) { }
        public void NcMouseLeave(ref Message m) { }
        public void NcLButtonDown(ref Message m) { }
        public void LButtonUp(ref Message m) { }

        /// <summary>Draws the visible bars (track and thumb) along the right and bottom edges of the window DC.</summary>
        public void NcPaint(IntPtr hdc)
        {
            if (hdc == IntPtr.Zero || !Use || _owner == null)
                return;
            int w = SystemInformation.VerticalScrollBarWidth, h = SystemInformation.HorizontalScrollBarHeight;
            Size size = _owner.Size;
            using (Graphics g = Graphics.FromHdc(hdc))
            {
                if ((ScrollBars & ScrollBars.Vertical) != 0 && MaxV > 0)
                    DrawBar(g, new Rectangle(size.Width - w, 0, w, size.Height), _vPos, MaxV, _owner.ClientSize.Height, true);
                if ((ScrollBars & ScrollBars.Horizontal) != 0 && MaxH > 0)
                    DrawBar(g, new Rectangle(0, size.Height - h, size.Width, h), _hPos, MaxH, _owner.ClientSize.Width, false);
            }
        }

        private static void DrawBar(Graphics g, Rectangle r, int pos, int max, int page, bool vertical)
        {
            g.FillRectangle(SystemBrushes.ScrollBar, r);
            int length = vertical ? r.Height : r.Width;
            int thumb = Math.Max(8, length * page / (page + max));
            int offset = (length - thumb) * pos / max;
            Rectangle t = vertical ? new Rectangle(r.X + 2, r.Y + offset, r.Width - 4, thumb) : new Rectangle(r.X + offset, r.Y + 2, thumb, r.Height - 4);
            g.FillRectangle(SystemBrushes.ControlDark, t);
        }
    }
}
