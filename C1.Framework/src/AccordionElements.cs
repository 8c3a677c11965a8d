// Element-framework members the accordion (066) uses: docking panel, button element,
// right-to-left flag, auto-size and scroll hooks of the view.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>Text placement of a style template.</summary>
    public enum TextAlignment
    {
        MiddleLeft,
        BottomLeft,
    }

    /// <summary>Which dimension of a view follows the size of its element.</summary>
    public enum AutoSizeElement
    {
        None,
        Width,
        Height,
        /// <summary>Neither follows the content: the element takes the view's size (views that fill their control, and controls that size themselves around the element).</summary>
        Both,
        /// <summary>The element takes the view's size (the view is kept at least as large as the element needs).</summary>
        MinimumSize,
        /// <summary>A scrolled column: the element takes the view's width, its height follows the content.</summary>
        Column,
        /// <summary>The pickers' name (166) of Column.</summary>
        VertBounds = Column,
        /// <summary>The ribbon's (202) name of Column: it spans the view's width and its height follows its content.</summary>
        Horizontal = Column,
        /// <summary>The rules manager's name (099) of Column.</summary>
        VisibleChildren = Column,
    }

    public partial class Element
    {
        private bool _rightToLeft;
        private ElementFlags _flags;

        internal static int ScreenDpi => Dpi;

        /// <summary>State bits of an element; AutoWidth and AutoHeight are the automatic sizing settings.</summary>
        [Flags]
        public enum ElementFlags : long
        {
            None = 0,
            /// <summary>Children are stacked horizontally.</summary>
            Orientation = 1,
            /// <summary>The element keeps to its minimum and maximum size when stretched.</summary>
            MinMax = 2,
            AutoWidth = 4,
            AutoHeight = 8,
            HeightAuto = AutoHeight,
            /// <summary>The parent does not align the element vertically (it is stretched instead).</summary>
            NoVerticalAlignment = 16,
            /// <summary>The mouse is over the element (state, see OnStateChanged).</summary>
            Hot = 32,
            /// <summary>The element is pressed (state, see OnStateChanged).</summary>
            Pressed = 64,
            /// <summary>Layout directions the element supports, and its focus settings (225's editor host).</summary>
            LeftToRight = 128,
            RightToLeft = 256,
            Focusable = 512,
            IsFocused = 1024,
            TabStop = 2048,
            /// <summary>Only the children in view need layout (081's date list picker).</summary>
            Virtualized = 4096,
            /// <summary>The element takes input (see Enabled); DesignBlocksInput is its opposite (028's column picker).</summary>
            Enabled = 8192, DesignBlocksInput = 16384,
            /// <summary>The input panel's (173) flags: visibility (state), stretching in the parent, a pending layout; and its names of the states above.</summary>
            Visible = 32768, StretchHorizontal = 65536, StretchVertical = 131072, Dirty = 262144, ForceLayout = Dirty,
            IsHot = Hot, HotTrack = Hot, IsPressed = Pressed, Active = Pressed, Focused = IsFocused, Disabled = DesignBlocksInput,
            /// <summary>The ribbon's (202) names of the states and sizing above (its Flag4/Flag8 are the automatic width and height bits).</summary>
            HotCore = Hot, MouseWithin = Hot, Flag512 = Hot, PressedCore = Pressed, IsDirty = Dirty, DoLayout = Dirty,
            AutoSize = AutoWidth | AutoHeight, Stretch = StretchHorizontal | StretchVertical, Flag4 = AutoWidth, Flag8 = AutoHeight, Selectable = Focusable,
            /// <summary>The ribbon's (202) own marks: an image not mirrored in right-to-left layout, elements holding text or an image,
            /// right-to-left handling of its own, system (not user) items, list and page markers, and layout and hit-test settings.</summary>
            NotFlippedImgRtl = 1L << 32, NotFlippedRtl = NotFlippedImgRtl, HasText = 1L << 33, HasImage = 1L << 34, RenderOnUIPhase = 1L << 35,
            System = 1L << 36, SpecifiesHRTL = 1L << 37, SpecifiesVRTL = 1L << 38, OmitSelectableInListItem = 1L << 39, KeepPress = 1L << 40,
            IsMainPageLevel = 1L << 41, IsListItemButton = 1L << 42, Custom = 1L << 43, Ignored = 1L << 44, HitTestable = 1L << 45,
            ClientLayout = 1L << 46, Hidden = 1L << 47,
            /// <summary>The schedule's (081) marks: an appointment in in-place editing, an element drawn untransformed, a docked child.</summary>
            Editing = 1L << 48, NoTransform = 1L << 49, Dock = 1L << 50,
        }

        public bool GetFlags(ElementFlags flags)
        {
            if (_autoWidth) _flags |= ElementFlags.AutoWidth; else _flags &= ~ElementFlags.AutoWidth;
            if (_autoHeight) _flags |= ElementFlags.AutoHeight; else _flags &= ~ElementFlags.AutoHeight;
            _flags = Enabled ? (_flags | ElementFlags.Enabled) & ~ElementFlags.DesignBlocksInput : (_flags | ElementFlags.DesignBlocksInput) & ~ElementFlags.Enabled;
            return (_flags & flags) == flags;
        }

        /// <summary>Sets or clears the flags; true when that changed them (then the element is made dirty if asked).</summary>
        public bool SetFlags(ElementFlags flags, bool value, bool setDirty = false)
        {
            bool all = GetFlags(flags), none = (_flags & flags) == 0;
            if (value ? all : none)
                return false;
            _flags = value ? _flags | flags : _flags & ~flags;
            if ((flags & ElementFlags.AutoWidth) != 0) _autoWidth = value;
            if ((flags & ElementFlags.AutoHeight) != 0) _autoHeight = value;
            if (setDirty || (value && (flags & ElementFlags.Dirty) != 0)) { _flags &= ~ElementFlags.Dirty; SetDirty(); } // Dirty (173) is a request, not kept
            return true;
        }

        /// <summary>Position in the parent's coordinates.</summary>
        public Point Location
        {
            get => new Point(_x, _y);
            set => SetLocation(value.X, value.Y);
        }

        public int Left { get => _x; set => _x = value; }
        public int Top { get => _y; set => _y = value; }

        /// <summary>True when either dimension follows the content.</summary>
        public bool AutoSize => _autoWidth || _autoHeight;

        /// <summary>The nearest ancestor of the given type.</summary>
        public T GetParent<T>() where T : Element
        {
            for (var p = Parent; p != null; p = p.Parent)
                if (p is T t) return t;
            return null;
        }

        /// <summary>
        /// Takes the automatic width and height from the given content size (and, when
        /// <paramref name="measure"/> is set, the element's own measured content) plus the style frame.
        /// </summary>
        protected void SizeToContent(Graphics g, bool measure, Size content)
        {
            if (measure)
            {
                Size own = MeasureContent(g);
                content = new Size(Math.Max(own.Width, content.Width), Math.Max(own.Height, content.Height));
            }
            FitContent(content);
        }

        /// <summary>Mirrors the element; children follow their parent's value.</summary>
        public bool RightToLeft
        {
            get => _rightToLeft;
            set
            {
                if (_rightToLeft == value) return;
                _rightToLeft = value;
                OnRightToLeftChanged();
                SetDirty();
            }
        }

        protected virtual void OnRightToLeftChanged() { }
    }

    public partial class Style
    {
        private static Style s_default;

        /// <summary>The style used where an element has none of its own.</summary>
        public static Style DefaultStyle => s_default ?? (s_default = new Style());
    }

    /// <summary>
    /// A panel that places each child on a side (Top, Bottom, Left, Right) in the order they were
    /// added; Fill children take the rest.
    /// </summary>
    public class DockPanel : BasePanel
    {
        private readonly Dictionary<Element, DockStyle> _docks = new Dictionary<Element, DockStyle>();

        public DockPanel() { }

        public DockPanel(Style style)
        {
            Style = style;
        }

        public void SetDock(Element e, DockStyle dock)
        {
            _docks[e] = dock;
            SetDirty();
        }

        /// <summary>Adds a child docked on the given side.</summary>
        public void AddChild(Element e, DockStyle dock)
        {
            Children.Add(e);
            SetDock(e, dock);
        }

        public DockStyle GetDock(Element e) => _docks.TryGetValue(e, out var d) ? d : DockStyle.Fill;

        protected override void LayoutChildren(Graphics g)
        {
            // Side children take their width (height) from what the earlier ones left; Fill takes the rest.
            int usedW = 0, usedH = 0, w = 0, h = 0;
            foreach (Element e in Children)
            {
                if (!e.Visible) continue;
                e.Layout(g);
                switch (GetDock(e))
                {
                    case DockStyle.Top:
                    case DockStyle.Bottom:
                        w = Math.Max(w, usedW + e.Width); usedH += e.Height; break;
                    case DockStyle.Left:
                    case DockStyle.Right:
                        h = Math.Max(h, usedH + e.Height); usedW += e.Width; break;
                    default:
                        w = Math.Max(w, usedW + e.Width); h = Math.Max(h, usedH + e.Height); break;
                }
            }
            w = Math.Max(w, usedW);
            h = Math.Max(h, usedH);
            FitContent(new Size(w, h));
        }

        protected override void AlignChildren(Graphics g)
        {
            Rectangle c = ContentBounds;
            // Fill children take what the docked ones leave, whatever their order.
            var order = new List<Element>();
            foreach (Element e in Children)
                if (GetDock(e) != DockStyle.Fill) order.Add(e);
            foreach (Element e in Children)
                if (GetDock(e) == DockStyle.Fill) order.Add(e);
            foreach (Element e in order)
            {
                if (!e.Visible) continue;
                if (e.IsDirty && g != null)
                    e.Layout(g); // a child not measured yet (placed by a grid that only sets bounds, 081) takes its size first
                DockStyle d = GetDock(e);
                if (RightToLeft && d == DockStyle.Left) d = DockStyle.Right;
                else if (RightToLeft && d == DockStyle.Right) d = DockStyle.Left;
                Rectangle r;
                switch (d)
                {
                    case DockStyle.Top: r = new Rectangle(c.X, c.Y, c.Width, e.Height); c.Y += e.Height; c.Height -= e.Height; break;
                    case DockStyle.Bottom: r = new Rectangle(c.X, c.Bottom - e.Height, c.Width, e.Height); c.Height -= e.Height; break;
                    case DockStyle.Left: r = new Rectangle(c.X, c.Y, e.Width, c.Height); c.X += e.Width; c.Width -= e.Width; break;
                    case DockStyle.Right: r = new Rectangle(c.Right - e.Width, c.Y, e.Width, c.Height); c.Width -= e.Width; break;
                    default: r = c; break;
                }
                e.SetLocation(r.X, r.Y);
                bool resized = e.Width != Math.Max(0, r.Width) || e.Height != Math.Max(0, r.Height);
                e.SetWidth(Math.Max(0, r.Width));
                e.SetHeight(Math.Max(0, r.Height));
                // A child measured in another size (a content view arranges its text for its own size) is laid out again.
                if (resized && g != null)
                    e.LayoutInBounds(g);
            }
        }
    }

    public partial class StackPanel
    {
        public StackPanel() { }

        public StackPanel(Style style)
        {
            Style = style;
        }
    }

    public partial class TextElement
    {
        public TextElement(Style style)
        {
            Style = style;
        }
    }

    /// <summary>A clickable element that shows a text.</summary>
    public partial class ButtonElement : BasePanel, IToolTipElement
    {
        private TextElement _text;
        protected string _toolTipText;

        /// <summary>Raised when the button is clicked.</summary>
        public event EventHandler Click;

        /// <summary>The text of the button's text element.</summary>
        public string Text
        {
            get => GetTextElement(false)?.Text ?? string.Empty;
            set { GetTextElement(true).Text = value; SetDirty(); }
        }

        public virtual string ToolTipText
        {
            get => _toolTipText;
            set => _toolTipText = value;
        }

        protected override void AlignChildren(Graphics g) { if (_orientation == null) AlignInContent(g); else AlignStacked(g); }

        public override void OnClick(EventArgs e)
        {
            // A button that overrides the parameterless OnClick (ButtonElement.ParameterlessClick.cs) gets the view's click there.
            if (RouteClick())
                return;
            ClicksRaised++;
            base.OnClick(e);
            Click?.Invoke(this, e);
        }

        public ButtonElement()
        {
            HitTestable = true;
        }

        /// <summary>The button's text element; created when <paramref name="force"/> is set.</summary>
        public virtual TextElement GetTextElement(bool force)
        {
            if (_text == null && force)
            {
                _text = new TextElement();
                Children.Add(_text);
            }
            return _text;
        }

        public TextElement GetTextElement() => GetTextElement(false);
    }

    public partial class XView
    {
        private Color _borderColor = SystemColors.ControlDark;

        /// <summary>Pixels per inch of the screen the view draws on (Control.DeviceDpi is not on every runtime).</summary>
        [System.ComponentModel.Browsable(false)]
        public new int DeviceDpi => C1.Framework.Element.ScreenDpi;

        /// <summary>When set, a click moves the focus to the nearest focusable element under the mouse.</summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool HandleElementFocus { get; set; }

        /// <summary>Color of the single-line frame (BorderStyle.FixedSingle).</summary>
        public Color BorderColor
        {
            get => _borderColor;
            set { _borderColor = value; Invalidate(); }
        }

        /// <summary>Themed scroll bars of the view; none while the view draws no scroll bars of its own.</summary>
        [System.ComponentModel.Browsable(false)]
        public ThemeScrollBars ThemeScrollBars { get; protected set; }

        /// <summary>
        /// Offset of the element from the client area's origin: zero or negative, down to the part of
        /// the element that does not fit. The element itself stays at the origin (its own coordinates are the
        /// content's); the view draws and hit-tests it this far off.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public virtual Point ScrollPosition
        {
            get => Element == null ? Point.Empty : _scrollPosition;
            set
            {
                if (Element == null) return;
                FitScrollableRoot(); // a scrolled root takes its content's current size first (XView.ScrollablePanelRoot.cs)
                var p = new Point(Math.Min(0, Math.Max(value.X, ClientSize.Width - Element.Width)),
                    Math.Min(0, Math.Max(value.Y, ClientSize.Height - Element.Height)));
                if (p == _scrollPosition) return;
                ScrollBars sb = p.X != _scrollPosition.X ? (p.Y != _scrollPosition.Y ? ScrollBars.Both : ScrollBars.Horizontal) : ScrollBars.Vertical;
                _scrollPosition = p;
                SyncScrollSizeBars(); // the window's bars of a set ScrollSize follow (XView.Layout.cs)
                OnScroll(sb);
            }
        }

        /// <summary>Scrolls so the element's bounds lie in the client area (its top-left corner when it is larger).</summary>
        public void ScrollIntoView(Element e)
        {
            if (Element == null || e == null) return;
            if (Element.IsDirty) Element.Layout();
            Rectangle r = e.GetBounds(null);
            int dx = 0, dy = 0;
            if (r.Right > ClientSize.Width) dx = ClientSize.Width - r.Right;
            if (r.X + dx < 0) dx = -r.X;
            if (r.Bottom > ClientSize.Height) dy = ClientSize.Height - r.Bottom;
            if (r.Y + dy < 0) dy = -r.Y;
            Point s = ScrollPosition;
            s.Offset(dx, dy);
            ScrollPosition = s;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (HandleElementFocus)
            {
                var el = HitTest(e.Location);
                while (el != null && !el.Focusable)
                    el = el.Parent;
                if (el != null)
                    FocusedElement = el;
            }
            base.OnMouseDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = TextRenderingHint;
            base.OnPaint(e);
            if (BorderStyle == BorderStyle.FixedSingle)
                using (var pen = new Pen(_borderColor))
                    e.Graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }

        /// <summary>Which dimension of the element follows the view.</summary>
        public AutoSizeElement AutoSizeElement { get; set; }

        /// <summary>Called after the content was scrolled by the given bars.</summary>
        protected virtual void OnScroll(ScrollBars sb) => Invalidate();
    }
}

namespace C1.Framework
{
    /// <summary>
    /// The theme set on a view's scroll bars: the theme object and the path of the scroll bar
    /// settings in it; the view's scroll bars read them when they draw.
    /// </summary>
    public partial class ThemeScrollBars
    {
        public object Theme { get; private set; }
        public string Path { get; private set; }

        public void ApplyScrollBarsStyle(object theme, string path)
        {
            Theme = theme;
            Path = path;
        }

        public void ResetScrollBarsStyle()
        {
            Theme = null;
            Path = null;
        }
    }
}
