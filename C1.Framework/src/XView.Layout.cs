// The scrolled size of a view whose root is not a ScrollablePanel (the schedule's month and week views, 081):
// a size set through XView.ScrollSize stays the root element's size while that element is the root (the
// view's sizing to its client area would undo it; a size set while there is no root is the next root's), and the window's scroll bars that XView.ScrollBars
// names show the part beyond the client area; their messages reach HandleScrollMessage.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Framework
{
    public partial class XView
    {
        private Size _scrollSize;
        private Element _scrollSizeElement;
        private bool _scrollSizeBars;

        /// <summary>Keeps the size set through <see cref="ScrollSize"/> for the current root element.</summary>
        private void SetScrollSize(Size size)
        {
            _scrollSize = size;
            _scrollSizeElement = Element;
            FitScrollSize();
        }

        /// <summary>
        /// Sizes the root element to the set <see cref="ScrollSize"/> (at least the client area in each direction
        /// a bar of <see cref="ScrollBars"/> scrolls, the client area in the others) and sets the window's bars
        /// to it; false when no size was set for this root (the root then takes the client area's size).
        /// </summary>
        internal bool FitScrollSize()
        {
            Element root = Element;
            // A size set while the view had no root (the month view sets it while it is being made) is the next root's.
            if (root != null && _scrollSizeElement == null && !_scrollSize.IsEmpty)
                _scrollSizeElement = root;
            if (root == null || root != _scrollSizeElement)
            {
                if (_scrollSizeBars && IsHandleCreated)
                {
                    // The root that set the size is gone: its bars go with it.
                    _scrollSizeBars = false;
                    Win32.UpdateScrollSize(Handle, Win32.SB_VERT, 0, ClientSize.Height + 1, false);
                    Win32.UpdateScrollSize(Handle, Win32.SB_HORZ, 0, ClientSize.Width + 1, false);
                }
                return false;
            }
            if (_settingScrollBars)
                return true;
            _settingScrollBars = true;
            try
            {
                bool vertical = ScrollBars == ScrollBars.Vertical || ScrollBars == ScrollBars.Both;
                bool horizontal = ScrollBars == ScrollBars.Horizontal || ScrollBars == ScrollBars.Both;
                for (int pass = 0; pass < 3; pass++)
                {
                    Size client = ClientSize;
                    int width = horizontal ? Math.Max(client.Width, _scrollSize.Width) : client.Width;
                    int height = vertical ? Math.Max(client.Height, _scrollSize.Height) : client.Height;
                    SetElementSize(root, new Size(width, height));
                    if (!IsHandleCreated)
                        break;
                    // A bar shows while the content exceeds the client area; its page is the client area.
                    Win32.UpdateScrollSize(Handle, Win32.SB_VERT, height > client.Height ? height : 0, client.Height + 1, false);
                    Win32.UpdateScrollSize(Handle, Win32.SB_HORZ, width > client.Width ? width : 0, client.Width + 1, false);
                    _scrollSizeBars = true;
                    if (ClientSize == client)
                        break;
                }
                // A smaller content or a larger client area can leave the old position out of range.
                ScrollPosition = ScrollPosition;
                SyncScrollSizeBars();
            }
            finally
            {
                _settingScrollBars = false;
            }
            return true;
        }

        /// <summary>Moves the thumbs of the bars set by <see cref="FitScrollSize"/> to the scroll position.</summary>
        private void SyncScrollSizeBars()
        {
            if (!_scrollSizeBars || !IsHandleCreated || Element == null)
                return;
            if (Win32.GetScrollPos(Handle, Win32.SB_VERT) != -ScrollPosition.Y)
                Win32.SetScrollPos(Handle, Win32.SB_VERT, -ScrollPosition.Y);
            if (Win32.GetScrollPos(Handle, Win32.SB_HORZ) != -ScrollPosition.X)
                Win32.SetScrollPos(Handle, Win32.SB_HORZ, -ScrollPosition.X);
        }
    }

    public partial class XViewLight
    {
        /// <summary>
        /// Draws the root element at its scroll position; the part of it above its scroll origin
        /// (<see cref="Element.GetScrollOrigin"/> of the root or of a root panel's content: the month view's day names,
        /// the tree's column headers) is drawn unscrolled over it.
        /// </summary>
        private void RenderRootElement(Graphics g)
        {
            Rectangle bounds = _element.Bounds;
            bounds.Offset(_scrollPosition);
            int origin = RootScrollOrigin();
            if (origin <= 0 || bounds.Y >= 0)
            {
                _element.Render(g, bounds);
                return;
            }
            GraphicsState state = g.Save();
            g.IntersectClip(new Rectangle(0, origin, ClientSize.Width, Math.Max(0, ClientSize.Height - origin)));
            _element.Render(g, bounds);
            g.Restore(state);
            state = g.Save();
            g.IntersectClip(new Rectangle(0, 0, ClientSize.Width, origin));
            _element.Render(g, new Rectangle(bounds.X, 0, bounds.Width, bounds.Height));
            g.Restore(state);
        }

        /// <summary>The height of the root's unscrolled top part (the tree's column headers); the view scrolls beneath it.</summary>
        internal int RootScrollOrigin()
        {
            int origin = _element?.GetScrollOrigin().Y ?? 0;
            Element content = (_element as ScrollablePanel)?.ContentElement;
            if (origin <= 0 && content != null && content.GetScrollOrigin().Y > 0)
                origin = content.Y + content.GetScrollOrigin().Y; // a scrolled panel's content gives its own (the tree's column headers)
            return origin;
        }
    }
}
