// Members of the element layer that the schedule and calendar controls (081) use, which no part holds:
// text measuring in the element's style, invalidating with the children, a plain panel and image with a
// style, grid row spans, the scroll bar of no panel (its own Minimum/Maximum/Value), the round-rectangle
// path of a style's corners, hyperlink markers of HTML text, and the scroll-bar API of a view.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Framework
{
    public partial class Element
    {
        /// <summary>The size of the text in the element's render style, on one line.</summary>
        public Size Measure(Graphics g, string text)
        {
            return Measure(Style == null ? null : RenderStyle, g, text, int.MaxValue / 2);
        }

        /// <summary>The size of the value, formatted by the element's style, on one line.</summary>
        public Size Measure(Graphics g, object value)
        {
            string text = value == null ? string.Empty : Style != null ? Style.FormatValue(value) : value.ToString();
            return Measure(g, text);
        }

        /// <summary>Redraws the element; the children are redrawn with it, as they lie inside its bounds.</summary>
        public void Invalidate(bool invalidateChildren)
        {
            Invalidate();
        }

        /// <summary>The modifier keys held now.</summary>
        protected static Keys ModifierKeys
        {
            get { return Control.ModifierKeys; }
        }

        /// <summary>
        /// Adds to <paramref name="path"/> the outline of <paramref name="r"/>, less <paramref name="inset"/>,
        /// with the style's rounded corners.
        /// </summary>
        protected static void BuildRoundRectPath(Style style, GraphicsPath path, Rectangle r, Thickness inset)
        {
            r = new Rectangle(r.X + inset.Left, r.Y + inset.Top, r.Width - inset.Left - inset.Right, r.Height - inset.Top - inset.Bottom);
            using (GraphicsPath round = RoundRect(r, style.Corners))
                path.AddPath(round, false);
        }
    }

    public partial class BasePanel
    {
        public BasePanel()
        {
        }

        public BasePanel(Style style)
        {
            Style = style;
        }
    }

    public partial class StackPanel
    {
        /// <summary>A panel with the given style whose children stand side by side (horizontal) or one under another.</summary>
        public StackPanel(Style style, bool horizontal) : this(style)
        {
            SetFlags(ElementFlags.Orientation, horizontal);
        }
    }

    public partial class ImageElement
    {
        public ImageElement(Style style, Image image) : this(image)
        {
            Style = style;
        }
    }

    public partial class Style
    {
        /// <summary>The left indent of the content, in pixels.</summary>
        public int Indent { get; set; }
    }

    public partial class GridRow
    {
        /// <summary>How many rows the cells of this row span; -1 spans to the last row.</summary>
        public int SpanHeight { get; set; } = 1;
    }

    public partial class GridPanel
    {
        /// <summary>The number of rows.</summary>
        public int RowCount
        {
            get { return Rows.Count; }
        }

        /// <summary>Whether every row takes the height of the highest one.</summary>
        public bool UniformRowHeights { get; set; }
    }

    public partial class ScrollBarElement
    {
        private int _standaloneValue;
        private int _standaloneMaximum;

        /// <summary>
        /// A scroll bar of no panel: it keeps its own <see cref="Value"/> from 0 to <see cref="Maximum"/>,
        /// which its buttons and thumb change, and tells <see cref="ValueChanged"/>.
        /// </summary>
        public ScrollBarElement(bool horizontal) : this(null, !horizontal)
        {
        }

        private int StandaloneViewLength
        {
            get { return Math.Max(1, _vertical ? Height : Width); }
        }

        /// <summary>Sets the largest value of a bar of no panel; the value is kept within it.</summary>
        private void SetStandaloneMaximum(int maximum)
        {
            _standaloneMaximum = Math.Max(0, maximum);
            if (_standaloneValue > _standaloneMaximum)
                SetStandaloneValue(_standaloneMaximum);
            SetDirty();
        }

        /// <summary>Sets the value of a bar of no panel (within 0 and Maximum) and tells ValueChanged.</summary>
        private void SetStandaloneValue(int value)
        {
            value = Math.Max(0, Math.Min(_standaloneMaximum, value));
            if (_standaloneValue == value)
                return;
            _standaloneValue = value;
            SetDirty();
            _valueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Moves the panel's content by <paramref name="panelDelta"/>, or the bar's own value by <paramref name="valueDelta"/>.</summary>
        private void ScrollBy(int panelDelta, int valueDelta)
        {
            if (_owner != null)
                _owner.Scroll(_vertical, panelDelta);
            else
                SetStandaloneValue(_standaloneValue + valueDelta);
        }
    }

    public partial class XView
    {
        /// <summary>Window messages a view handles itself.</summary>
        protected enum WM
        {
            HSCROLL = Win32.WM_HSCROLL,
            VSCROLL = Win32.WM_VSCROLL
        }

        /// <summary>Scroll-bar request codes of WM_VSCROLL / WM_HSCROLL.</summary>
        protected enum SB
        {
            SB_LINEUP = Win32.SB_LINEUP,
            SB_LINEDOWN = Win32.SB_LINEDOWN,
            SB_PAGEUP = Win32.SB_PAGEUP,
            SB_PAGEDOWN = Win32.SB_PAGEDOWN,
            SB_THUMBPOSITION = Win32.SB_THUMBPOSITION,
            SB_THUMBTRACK = Win32.SB_THUMBTRACK,
            SB_TOP = Win32.SB_TOP,
            SB_BOTTOM = Win32.SB_BOTTOM
        }

        /// <summary>The position of the window's scroll bar (0 horizontal, 1 vertical, as <see cref="Orientation"/>).</summary>
        protected int GetScrollPos(int bar)
        {
            return IsHandleCreated ? Win32.GetScrollPos(Handle, (uint)bar) : 0;
        }

        /// <summary>Sets the position of the window's scroll bar.</summary>
        protected void SetScrollPos(int bar, int pos)
        {
            if (IsHandleCreated)
                Win32.SetScrollPos(Handle, (uint)bar, pos);
        }

        /// <summary>The position the thumb of the window's scroll bar is being dragged to.</summary>
        protected int GetTrackPos(int bar)
        {
            return IsHandleCreated ? Win32.GetTrackPos(Handle, (uint)bar) : 0;
        }
    }

    /// <summary>
    /// The scroll settings of a view (the schedule casts its view to this): the themed scroll bars, the scroll
    /// bars shown and the scrolled area, which <see cref="XView"/> holds.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class ScrollableControl : XViewLight
    {
        private XView View
        {
            get { return (XView)this; }
        }

        /// <summary>Themed scroll bars of the view.</summary>
        [Browsable(false)]
        public ThemeScrollBars ThemeScrollBars
        {
            get { return View.ThemeScrollBars; }
        }

        /// <summary>The scroll bars the view shows.</summary>
        public ScrollBars ScrollBars
        {
            get { return View.ScrollBars; }
            set { View.ScrollBars = value; }
        }

        /// <summary>The part of the client area the content scrolls in.</summary>
        [Browsable(false)]
        public Rectangle ScrollableRectangle
        {
            get { return View.ScrollableRectangle; }
        }
    }
}

namespace C1.Framework.Html
{
    public partial class HtmlElement
    {
        /// <summary>Whether the element reacts to the mouse as part of its owner (hyperlinks of the text).</summary>
        public bool Connected { get; set; }
    }

    /// <summary>
    /// A marker among the children of HTML text where a hyperlink starts (<see cref="Start"/>) or ends; the
    /// text elements after a start marker belong to the link.
    /// </summary>
    public class HyperlinkElement : Element
    {
        public HyperlinkElement(bool start, string href, string target)
        {
            Start = start;
            HRef = href;
            Target = target;
            Visible = false;
        }

        /// <summary>True for the start of a link, false for its end.</summary>
        public bool Start { get; }

        /// <summary>The link's address.</summary>
        public string HRef { get; }

        /// <summary>The link's target frame.</summary>
        public string Target { get; }
    }
}
