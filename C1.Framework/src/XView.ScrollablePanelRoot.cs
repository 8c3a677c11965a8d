// The scrolling of a view whose root element is a ScrollablePanel (the tree view, 010/122): the
// panel takes its content's size (at least the client area's) and the window's scroll bars move it
// (XView.ScrollPosition), as the tree's callers expect: points are turned into content points by
// subtracting ScrollPosition, and the client area narrows while the vertical bar is shown.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Framework
{
    public partial class XView
    {
        private bool _settingScrollBars;

        /// <summary>
        /// Sizes a root <see cref="ScrollablePanel"/> to its content and sets the window's scroll
        /// bars to the content; false for any other root, which takes the client area's size.
        /// </summary>
        internal bool FitScrollableRoot()
        {
            var panel = Element as ScrollablePanel;
            if (panel == null)
                return FitScrollSize(); // a root given a ScrollSize keeps it (XView.Layout.cs)
            if (_settingScrollBars)
                return true;
            _settingScrollBars = true;
            try
            {
                for (int pass = 0; pass < 3; pass++)
                {
                    Size client = ClientSize;
                    // The content is laid out against the client area first, then the panel grows to it.
                    SetElementSize(panel, client);
                    if (panel.IsDirty)
                        panel.Layout();
                    Size content = panel.ContentElement?.Size ?? Size.Empty;
                    SetElementSize(panel, new Size(Math.Max(client.Width, content.Width), Math.Max(client.Height, content.Height)));
                    if (!IsHandleCreated)
                        break;
                    // A bar shows while the content exceeds the client area; its page is the client area.
                    Win32.UpdateScrollSize(Handle, Win32.SB_VERT, content.Height > client.Height ? content.Height : 0, client.Height + 1, false);
                    Win32.UpdateScrollSize(Handle, Win32.SB_HORZ, content.Width > client.Width ? content.Width : 0, client.Width + 1, false);
                    if (ClientSize == client)
                        break;
                }
                // A smaller content or a larger client area can leave the old position out of range.
                ScrollPosition = ScrollPosition;
                if (IsHandleCreated)
                {
                    if (Win32.GetScrollPos(Handle, Win32.SB_VERT) != -ScrollPosition.Y)
                        Win32.SetScrollPos(Handle, Win32.SB_VERT, -ScrollPosition.Y);
                    if (Win32.GetScrollPos(Handle, Win32.SB_HORZ) != -ScrollPosition.X)
                        Win32.SetScrollPos(Handle, Win32.SB_HORZ, -ScrollPosition.X);
                }
            }
            finally
            {
                _settingScrollBars = false;
            }
            return true;
        }

        private static void SetElementSize(Element e, Size size)
        {
            if (e.Width != size.Width || e.AutoWidth)
                e.Width = size.Width;
            if (e.Height != size.Height || e.AutoHeight)
                e.Height = size.Height;
        }

        /// <summary>The distance one line of a scroll bar or of the mouse wheel moves the content.</summary>
        private int ScrollLineSize => Math.Max(1, Font.Height + 4);

        /// <summary>The lines a wheel turn scrolls: the system's lines a notch, at least one.</summary>
        internal static int WheelLines(MouseEventArgs e)
        {
            int lines = e.Delta * SystemInformation.MouseWheelScrollLines / 120;
            return lines != 0 ? lines : Math.Sign(e.Delta);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // The element under the pointer takes the wheel first, then its parents, until one uses it; a wheel none
            // used raises the MouseWheel event, then a scrolled root (a ScrollablePanel, or one given a ScrollSize,
            // XView.Layout.cs) scrolls the view. The pointer is found on the screen: Mono passes a focused child's
            // wheel on to the view at the child's point.
            for (Element element = HitTest(); element != null; element = element.Parent)
                if (element.IsEnabled && element.OnMouseWheel(e))
                {
                    if (e is HandledMouseEventArgs used)
                        used.Handled = true;
                    return;
                }
            base.OnMouseWheel(e);
            if (Element == null || !(Element is ScrollablePanel) && Element != _scrollSizeElement || Element.Height <= ClientSize.Height)
                return;
            Point p = ScrollPosition;
            ScrollPosition = new Point(p.X, p.Y + WheelLines(e) * ScrollLineSize);
            if (e is HandledMouseEventArgs handled && ScrollPosition != p)
                handled.Handled = true;
        }

        protected override void WndProc(ref Message m)
        {
            if ((m.Msg == Win32.WM_VSCROLL || m.Msg == Win32.WM_HSCROLL) && Element is ScrollablePanel && !_settingScrollBars)
            {
                OnScrollBar(m);
                return;
            }
            if (m.Msg == Win32.WM_VSCROLL || m.Msg == Win32.WM_HSCROLL) { HandleScrollMessage(m); return; } // other roots: XView.ScrollMessages.cs
            base.WndProc(ref m);
        }

        /// <summary>Moves the content as a scroll bar's message (WM_VSCROLL / WM_HSCROLL) asks: a line, a page, to the thumb, to either end.</summary>
        private void OnScrollBar(Message m)
        {
            uint bar = m.Msg == Win32.WM_VSCROLL ? Win32.SB_VERT : Win32.SB_HORZ;
            int code = (int)((long)m.WParam & 0xFFFF);
            int pos = Win32.GetScrollPos(Handle, bar);
            int max = Win32.GetScrollRange(Handle, bar);
            int page = bar == Win32.SB_VERT ? ClientSize.Height : ClientSize.Width;
            switch (code)
            {
                case Win32.SB_LINEUP: pos -= ScrollLineSize; break;
                case Win32.SB_LINEDOWN: pos += ScrollLineSize; break;
                case Win32.SB_PAGEUP: pos -= page; break;
                case Win32.SB_PAGEDOWN: pos += page; break;
                case Win32.SB_THUMBTRACK:
                case Win32.SB_THUMBPOSITION: pos = Win32.GetTrackPos(Handle, bar); break;
                case Win32.SB_TOP: pos = 0; break;
                case Win32.SB_BOTTOM: pos = max; break;
                default: return;
            }
            pos = Math.Max(0, Math.Min(pos, max));
            Win32.SetScrollPos(Handle, bar, pos);
            Point p = ScrollPosition;
            ScrollPosition = bar == Win32.SB_VERT ? new Point(p.X, -pos) : new Point(-pos, p.Y);
        }
    }

    public partial class ScrollablePanel
    {
        /// <summary>
        /// Scrolls the content by the wheel's lines, down while it is taller than the panel, else across; true when it
        /// moved. A ScrollBarPanel's panel leaves the wheel to the ScrollBarPanel, whose bars follow it.
        /// </summary>
        public override bool OnMouseWheel(MouseEventArgs e)
        {
            Element c = ContentElement;
            if (c == null || Parent is ScrollBarPanel)
                return false;
            int step = XView.WheelLines(e) * ((HostControl?.Font ?? Control.DefaultFont).Height + 4);
            Point p = ScrollPosition;
            ScrollPosition = c.Height > ContentBounds.Height ? new Point(p.X, p.Y + step) : new Point(p.X + step, p.Y);
            return ScrollPosition != p;
        }
    }
}
