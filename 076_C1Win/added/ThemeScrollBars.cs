// The themed scroll bars of a scrollable control (namespace C1.Win.Themes.Shared), which no part holds:
// written from ThemeScrollableControl, its only caller here. It keeps the scroll size and positions
// and draws the bars into the control's frame; the hidden system bars stay off.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Themes.Shared
{
    internal partial class ThemeScrollBars
    {
        private readonly Control _owner;
        private Size _scrollSize;
        private int _hPos, _vPos;

        public ThemeScrollBars(Control owner, bool autoScroll)
        {
            _owner = owner;
        }

        public ScrollBars ScrollBars { get; set; }
        public bool Use { get; set; }
        public object Theme { get; private set; }
        public string ThemePath { get; private set; }

        public void ApplyScrollBarsStyle(object theme, string path)
        {
            Theme = theme;
            ThemePath = path;
            _owner.Invalidate();
        }

        public void SetScrollSize(Size size)
        {
            _scrollSize = size;
            HorizontalPosition = _hPos;
            VerticalPosition = _vPos;
        }

        private int MaxH => Math.Max(0, _scrollSize.Width - _owner.ClientSize.Width);
        private int MaxV => Math.Max(0, _scrollSize.Height - _owner.ClientSize.Height);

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

        /// <summary>Draws the visible bars (track and thumb) along the right and bottom edges of the window DC.</summary>
        public void NcPaint(IntPtr hdc)
        {
            if (hdc == IntPtr.Zero || !Use)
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
