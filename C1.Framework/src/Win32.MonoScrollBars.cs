// Mono: the window scroll bars that SetScrollInfo shows on Windows. Mono's windows have no frame
// scroll bars, so a window whose bar gets a range larger than its page is given one here: the bar
// takes its room from the client area (WM_NCCALCSIZE), is drawn in the frame (WM_NCPAINT), and a
// click or a thumb drag on it sends the window the WM_VSCROLL / WM_HSCROLL messages that Windows
// sends. The ranges and positions are the ones Win32.ScrollBars.cs keeps per window.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        private const int HTHSCROLL = 6;
        private const int HTVSCROLL = 7;
        private const int WM_NCDESTROY = 0x0082;

        /// <summary>
        /// Mono: shows or hides the window's frame bar after its values were set; a new range and page
        /// tell whether the bar is forced (shown disabled without a range), a new position keeps that.
        /// </summary>
        private static void MonoScrollInfoChanged(IntPtr hWnd, uint nBar, bool? disableNoScroll)
        {
            if (nBar != SB_HORZ && nBar != SB_VERT)
                return;
            MonoScrollBars.For(hWnd)?.Update(nBar, disableNoScroll);
        }

        /// <summary>Mono: the WS_VSCROLL / WS_HSCROLL style bits of the frame bars the window shows.</summary>
        private static int MonoScrollStyle(IntPtr hWnd)
        {
            MonoScrollBars bars;
            lock (MonoScrollBars.Windows)
                MonoScrollBars.Windows.TryGetValue(hWnd, out bars);
            if (bars == null)
                return 0;
            return (bars.IsShown(SB_VERT) ? WS_VSCROLL : 0) | (bars.IsShown(SB_HORZ) ? WS_HSCROLL : 0);
        }

        /// <summary>The frame scroll bars of one window on Mono.</summary>
        private sealed class MonoScrollBars : NativeWindow
        {
            private static readonly Dictionary<IntPtr, MonoScrollBars> s_windows = new Dictionary<IntPtr, MonoScrollBars>();

            public static Dictionary<IntPtr, MonoScrollBars> Windows => s_windows;
            private static readonly Type s_xplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");

            private readonly Control _control;
            private readonly bool[] _shown = new bool[2];
            private readonly bool[] _forced = new bool[2];
            // The values each bar was last drawn with: a bar is drawn again only when they change.
            private readonly SCROLLINFO[] _painted = new SCROLLINFO[2];
            // The bar whose thumb is dragged (-1: none), where the drag began and the position then.
            private int _dragBar = -1;
            private Point _dragStart;
            private int _dragStartPos;

            private MonoScrollBars(Control control)
            {
                _control = control;
                AssignHandle(control.Handle);
            }

            /// <summary>The bars of the window, made on first use; null for a window that is not a control.</summary>
            public static MonoScrollBars For(IntPtr hWnd)
            {
                lock (s_windows)
                {
                    if (s_windows.TryGetValue(hWnd, out MonoScrollBars bars))
                        return bars;
                    Control c = Control.FromHandle(hWnd);
                    if (c == null || c.Handle != hWnd)
                        return null;
                    bars = new MonoScrollBars(c);
                    s_windows[hWnd] = bars;
                    return bars;
                }
            }

            /// <summary>A bar is shown while its range is larger than its page, or while it is forced (shown disabled).</summary>
            private static bool HasRange(SCROLLINFO si) => si.nMax - si.nMin + 1 > si.nPage && si.nPage > 0 || si.nMax > si.nMin && si.nPage == 0;

            public bool IsShown(uint nBar) => _shown[nBar];

            public void Update(uint nBar, bool? disableNoScroll)
            {
                SCROLLINFO si = GetInfo(Handle, nBar);
                if (disableNoScroll != null)
                    _forced[nBar] = disableNoScroll.Value && si.nMax > si.nMin;
                bool shown = _forced[nBar] || HasRange(si);
                if (shown != _shown[nBar])
                {
                    _shown[nBar] = shown;
                    // The frame is measured again, which gives the bar its room out of the client area.
                    Invoke("RequestNCRecalc", Handle);
                }
                else if (shown && !SameValues(si, _painted[nBar]))
                    Invoke("InvalidateNC", Handle);
            }

            private static bool SameValues(SCROLLINFO a, SCROLLINFO b)
                => a.nMin == b.nMin && a.nMax == b.nMax && a.nPage == b.nPage && a.nPos == b.nPos;

            private static void Invoke(string method, IntPtr hWnd)
            {
                s_xplatUI?.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr) }, null)
                    ?.Invoke(null, new object[] { hWnd });
            }

            /// <summary>Sends the window a message as Windows would, through its own message handling.</summary>
            private void Send(int msg, int wParam)
            {
                Type msgType = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
                MethodInfo send = s_xplatUI?.GetMethod("SendMessage", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null,
                    new[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null);
                send?.Invoke(null, new object[] { Handle, Enum.ToObject(msgType, msg), (IntPtr)wParam, IntPtr.Zero });
            }

            #region geometry (window coordinates: the whole window, frame included)

            private int BarWidth => SystemInformation.VerticalScrollBarWidth;
            private int BarHeight => SystemInformation.HorizontalScrollBarHeight;

            /// <summary>The client area in window coordinates (the frame's border is the same on each side).</summary>
            private Rectangle ClientInWindow
            {
                get
                {
                    Size client = _control.ClientSize;
                    int bx = (_control.Width - client.Width - (_shown[SB_VERT] ? BarWidth : 0)) / 2;
                    int by = (_control.Height - client.Height - (_shown[SB_HORZ] ? BarHeight : 0)) / 2;
                    return new Rectangle(Math.Max(0, bx), Math.Max(0, by), client.Width, client.Height);
                }
            }

            private Rectangle BarBounds(uint nBar)
            {
                if (!_shown[nBar])
                    return System.Drawing.Rectangle.Empty;
                Rectangle c = ClientInWindow;
                return nBar == SB_VERT ? new Rectangle(c.Right, c.Top, BarWidth, c.Height) : new Rectangle(c.Left, c.Bottom, c.Width, BarHeight);
            }

            private int ArrowLength(uint nBar, Rectangle bar)
            {
                int arrow = nBar == SB_VERT ? SystemInformation.VerticalScrollBarArrowHeight : SystemInformation.HorizontalScrollBarArrowWidth;
                int length = nBar == SB_VERT ? bar.Height : bar.Width;
                return Math.Min(arrow, length / 2);
            }

            /// <summary>The thumb's offset in the track and its length; a bar without a range has no thumb.</summary>
            private void GetThumb(uint nBar, Rectangle bar, out int trackLength, out int thumbOffset, out int thumbLength)
            {
                SCROLLINFO si = GetInfo(Handle, nBar);
                trackLength = Math.Max(0, (nBar == SB_VERT ? bar.Height : bar.Width) - 2 * ArrowLength(nBar, bar));
                int range = si.nMax - si.nMin + 1;
                int maxPos = si.nMax - Math.Max(si.nPage - 1, 0);
                if (!HasRange(si) || range <= 0)
                {
                    thumbOffset = thumbLength = 0;
                    return;
                }
                thumbLength = si.nPage > 0 ? (int)((long)trackLength * si.nPage / range) : trackLength / 8;
                thumbLength = Math.Min(trackLength, Math.Max(thumbLength, Math.Min(8, trackLength)));
                thumbOffset = maxPos > si.nMin ? (int)((long)(trackLength - thumbLength) * (si.nPos - si.nMin) / (maxPos - si.nMin)) : 0;
            }

            #endregion

            // Mono hands each message to every window procedure of the handle in turn: the control's
            // own has already handled it (default processing included), so this one only adds the bars.
            protected override void WndProc(ref Message m)
            {
                switch (m.Msg)
                {
                    case WM_NCCALCSIZE:
                        // The first RECT of lParam (NCCALCSIZE_PARAMS or a RECT) is the client area.
                        if (m.LParam != IntPtr.Zero)
                        {
                            if (_shown[SB_VERT])
                                Marshal.WriteInt32(m.LParam, 8, Marshal.ReadInt32(m.LParam, 8) - BarWidth);
                            if (_shown[SB_HORZ])
                                Marshal.WriteInt32(m.LParam, 12, Marshal.ReadInt32(m.LParam, 12) - BarHeight);
                        }
                        break;
                    case WM_NCPAINT:
                        Paint();
                        break;
                    case WM_NCHITTEST:
                        {
                            uint? bar = BarAt(_control.PointToClient(Control.MousePosition));
                            if (bar != null)
                                m.Result = (IntPtr)(bar == SB_VERT ? HTVSCROLL : HTHSCROLL);
                        }
                        break;
                    case WM_NCLBUTTONDOWN:
                        {
                            Point client = _control.PointToClient(Control.MousePosition);
                            uint? bar = BarAt(client);
                            if (bar != null)
                                Press(bar.Value, ToWindow(client));
                        }
                        break;
                    case WM_MOUSEMOVE:
                        if (_dragBar >= 0)
                            Drag(Control.MousePosition);
                        break;
                    case WM_LBUTTONUP:
                        if (_dragBar >= 0)
                            EndDrag();
                        break;
                    case WM_NCDESTROY:
                        lock (s_windows)
                            s_windows.Remove(Handle);
                        lock (s_monoScroll)
                        {
                            s_monoScroll.Remove(new KeyValuePair<IntPtr, uint>(Handle, SB_HORZ));
                            s_monoScroll.Remove(new KeyValuePair<IntPtr, uint>(Handle, SB_VERT));
                        }
                        ReleaseHandle();
                        break;
                }
            }

            /// <summary>A client point in window coordinates.</summary>
            private Point ToWindow(Point client)
            {
                Rectangle c = ClientInWindow;
                return new Point(client.X + c.X, client.Y + c.Y);
            }

            /// <summary>The bar under a client point (bars lie outside the client area).</summary>
            private uint? BarAt(Point client)
            {
                Point p = ToWindow(client);
                if (BarBounds(SB_VERT).Contains(p))
                    return SB_VERT;
                if (BarBounds(SB_HORZ).Contains(p))
                    return SB_HORZ;
                return null;
            }

            /// <summary>A press on a bar: the arrows step a line, the track a page, the thumb starts a drag.</summary>
            public void Press(uint nBar, Point window)
            {
                Rectangle bar = BarBounds(nBar);
                if (bar.IsEmpty || !HasRange(GetInfo(Handle, nBar)))
                    return;
                int msg = nBar == SB_VERT ? WM_VSCROLL : WM_HSCROLL;
                int along = nBar == SB_VERT ? window.Y - bar.Top : window.X - bar.Left;
                int length = nBar == SB_VERT ? bar.Height : bar.Width;
                int arrow = ArrowLength(nBar, bar);
                GetThumb(nBar, bar, out _, out int thumbOffset, out int thumbLength);
                int code;
                if (along < arrow)
                    code = SB_LINEUP;
                else if (along >= length - arrow)
                    code = SB_LINEDOWN;
                else if (along < arrow + thumbOffset)
                    code = SB_PAGEUP;
                else if (along >= arrow + thumbOffset + thumbLength)
                    code = SB_PAGEDOWN;
                else
                {
                    _dragBar = (int)nBar;
                    _dragStart = Control.MousePosition;
                    _dragStartPos = GetInfo(Handle, nBar).nPos;
                    _control.Capture = true;
                    return;
                }
                Send(msg, code);
                Send(msg, SB_ENDSCROLL);
            }

            /// <summary>Moves the thumb with the mouse: the track position follows and the window is told (SB_THUMBTRACK).</summary>
            private void Drag(Point screen)
            {
                uint nBar = (uint)_dragBar;
                Rectangle bar = BarBounds(nBar);
                GetThumb(nBar, bar, out int trackLength, out _, out int thumbLength);
                SCROLLINFO si = GetInfo(Handle, nBar);
                int maxPos = si.nMax - Math.Max(si.nPage - 1, 0);
                int moved = nBar == SB_VERT ? screen.Y - _dragStart.Y : screen.X - _dragStart.X;
                int free = trackLength - thumbLength;
                int pos = free > 0 ? _dragStartPos + (int)((long)moved * (maxPos - si.nMin) / free) : _dragStartPos;
                pos = Math.Max(si.nMin, Math.Min(pos, maxPos));
                SetTrackPos(nBar, pos);
                Send(nBar == SB_VERT ? WM_VSCROLL : WM_HSCROLL, SB_THUMBTRACK | (pos << 16));
            }

            private void EndDrag()
            {
                uint nBar = (uint)_dragBar;
                _dragBar = -1;
                _control.Capture = false;
                int msg = nBar == SB_VERT ? WM_VSCROLL : WM_HSCROLL;
                int pos = GetInfo(Handle, nBar).nTrackPos;
                Send(msg, SB_THUMBPOSITION | (pos << 16));
                Send(msg, SB_ENDSCROLL);
            }

            private void SetTrackPos(uint nBar, int pos)
            {
                lock (s_monoScroll)
                {
                    var key = new KeyValuePair<IntPtr, uint>(Handle, nBar);
                    s_monoScroll.TryGetValue(key, out SCROLLINFO si);
                    si.nTrackPos = pos;
                    s_monoScroll[key] = si;
                }
            }

            /// <summary>Draws the shown bars (arrows, track, thumb) and the corner between two bars into the frame.</summary>
            private void Paint()
            {
                if (!_shown[SB_VERT] && !_shown[SB_HORZ])
                    return;
                using (Graphics g = Graphics.FromHwnd(MonoWholeWindow(Handle)))
                {
                    foreach (uint nBar in new[] { SB_VERT, SB_HORZ })
                        if (_shown[nBar])
                        {
                            _painted[nBar] = GetInfo(Handle, nBar);
                            PaintBar(g, nBar, BarBounds(nBar));
                        }
                    if (_shown[SB_VERT] && _shown[SB_HORZ])
                    {
                        Rectangle c = ClientInWindow;
                        g.FillRectangle(SystemBrushes.Control, c.Right, c.Bottom, BarWidth, BarHeight);
                    }
                }
            }

            private void PaintBar(Graphics g, uint nBar, Rectangle bar)
            {
                bool vertical = nBar == SB_VERT;
                bool enabled = HasRange(GetInfo(Handle, nBar));
                int arrow = ArrowLength(nBar, bar);
                // The classic track: a half-tone of the light and the face colour, under a raised thumb.
                using (var track = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent50, SystemColors.ControlLightLight, SystemColors.Control))
                    g.FillRectangle(track, bar);
                ButtonState state = enabled ? ButtonState.Normal : ButtonState.Inactive;
                if (vertical)
                {
                    ControlPaint.DrawScrollButton(g, bar.X, bar.Y, bar.Width, arrow, ScrollButton.Up, state);
                    ControlPaint.DrawScrollButton(g, bar.X, bar.Bottom - arrow, bar.Width, arrow, ScrollButton.Down, state);
                }
                else
                {
                    ControlPaint.DrawScrollButton(g, bar.X, bar.Y, arrow, bar.Height, ScrollButton.Left, state);
                    ControlPaint.DrawScrollButton(g, bar.Right - arrow, bar.Y, arrow, bar.Height, ScrollButton.Right, state);
                }
                GetThumb(nBar, bar, out _, out int thumbOffset, out int thumbLength);
                if (thumbLength > 0)
                {
                    Rectangle thumb = vertical
                        ? new Rectangle(bar.X, bar.Y + arrow + thumbOffset, bar.Width, thumbLength)
                        : new Rectangle(bar.X + arrow + thumbOffset, bar.Y, thumbLength, bar.Height);
                    ControlPaint.DrawButton(g, thumb, ButtonState.Normal);
                }
            }
        }
    }
}
