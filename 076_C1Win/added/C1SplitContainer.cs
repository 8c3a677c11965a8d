// The split container and its panels, which no part holds: written from their callers (the theme
// designer's forms, the dashboard layout and the design-time server) and from this part's own files
// (ThemeScrollableControl, SplitterWindow, the Strings and DesignStrings tables).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Licensing;
using C1.Win.SplitContainer.Localization;

namespace C1.Win.SplitContainer
{
    /// <summary>Side of the remaining space a <see cref="C1SplitterPanel"/> docks to.</summary>
    public enum PanelDockStyle
    {
        Left,
        Top,
        Right,
        Bottom,
    }

    /// <summary>Alignment of the panel header text.</summary>
    public enum PanelTextAlign
    {
        Left,
        Center,
        Right,
    }

    /// <summary>
    /// A container split into panels; each panel but the last docks to a side of the space the
    /// panels before it leave, the last fills the rest. Splitters between them resize and collapse them.
    /// </summary>
    [Designer("C1.Win.SplitContainer.Design.C1SplitContainerDesigner")]
    public class C1SplitContainer : XView, ISupportInitialize, C1.Win.Themes.Shared.IC1ThemeControl
    {
        private readonly C1SplitterPanelCollection _panels;
        private int _splitterWidth = 4;
        private int _headerHeight = 21;
        private Color _splitterColor = SystemColors.ControlDark;
        private Color _fixedLineColor = SystemColors.ControlDark;
        private Color _collapsingAreaColor = SystemColors.ControlLight;
        private bool _lineBelowHeader = true;
        private int _initializing;

        public C1SplitContainer()
        {
            ProviderInfo.Validate(typeof(C1SplitContainer), this);
            _panels = new C1SplitterPanelCollection(this);
            Element = new SplitRoot();
        }

        /// <summary>The panels, in docking order.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1SplitterPanelCollection Panels => _panels;

        /// <summary>Width of the splitters between resizable panels.</summary>
        [DefaultValue(4)]
        public int SplitterWidth
        {
            get => _splitterWidth;
            set { _splitterWidth = Math.Max(1, value); PerformLayout(); }
        }

        public Color SplitterColor
        {
            get => _splitterColor;
            set { _splitterColor = value; PerformLayout(); }
        }

        /// <summary>Color of the one-pixel line after a panel that cannot be resized.</summary>
        public Color FixedLineColor
        {
            get => _fixedLineColor;
            set { _fixedLineColor = value; PerformLayout(); }
        }

        /// <summary>Color of the collapsing handle in the splitter of a collapsible panel.</summary>
        public Color CollapsingAreaColor
        {
            get => _collapsingAreaColor;
            set { _collapsingAreaColor = value; Invalidate(); }
        }

        /// <summary>Whether the collapsing handles show their tool tips.</summary>
        [DefaultValue(true)]
        public override bool ShowToolTips { get; set; } = true;

        /// <summary>Tool tip of the collapsing handle; {0} is the panel text.</summary>
        public string CollapsingToolTip { get; set; }

        /// <summary>Tool tip of the collapsing handle of a collapsed panel; {0} is the panel text.</summary>
        public string CollapsedToolTip { get; set; }

        /// <summary>Height of the header of a panel with text.</summary>
        [DefaultValue(21)]
        public int HeaderHeight
        {
            get => _headerHeight;
            set { _headerHeight = Math.Max(0, value); PerformLayout(); }
        }

        [DefaultValue(true)]
        public bool LineBelowHeader
        {
            get => _lineBelowHeader;
            set { _lineBelowHeader = value; Invalidate(); }
        }

        /// <summary>Shows the about box of the control.</summary>
        public virtual void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }

        /// <summary>The visible panel at a point of the client area, header included.</summary>
        public C1SplitterPanel HitTestPanel(Point p)
        {
            foreach (C1SplitterPanel panel in _panels)
                if (panel.Shown && panel.OuterBounds.Contains(p))
                    return panel;
            return null;
        }

        /// <summary>The cursor over a splitter element, or null where the element does not resize a panel.</summary>
        public static Cursor GetSplitterCursor(Element splitter)
            => (splitter as Splitter)?.CanResize == true ? splitter.Style.Cursor : null;

        /// <summary>Whether the splitter element is being dragged.</summary>
        public static bool GetSplitterResizeMode(Element splitter) => (splitter as Splitter)?.Dragging == true;

        /// <summary>Passes a new theme on to the panels.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            foreach (C1SplitterPanel panel in _panels)
                panel.ThemeChanged(newTheme);
        }

        void ISupportInitialize.BeginInit() => _initializing++;

        void ISupportInitialize.EndInit()
        {
            if (--_initializing == 0)
                PerformLayout();
        }

        internal bool Initializing => _initializing > 0;

        protected override void OnParentChanged(EventArgs e)
        {
            // Placed in another parent (as a dashboard places its split layout, filled while apart), the
            // panels take their shares anew from their sizes at the next layout.
            foreach (C1SplitterPanel panel in _panels)
                panel.ResetDerivedShare();
            base.OnParentChanged(e);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            LayoutPanels();
            base.OnLayout(e);
        }

        /// <summary>Docks the panels in order into the client area and puts a splitter after each but the last.</summary>
        internal void LayoutPanels()
        {
            if (Element == null || Initializing || _layingOut || _panels.Updating)
                return;
            _layingOut = true;
            try { LayoutPanelsCore(); }
            finally { _layingOut = false; }
            Invalidate();
        }

        private bool _layingOut;

        private void LayoutPanelsCore()
        {
            Element.Children.Clear();
            Rectangle rest = ClientRectangle;
            rest = new Rectangle(rest.X + Padding.Left, rest.Y + Padding.Top,
                Math.Max(0, rest.Width - Padding.Horizontal), Math.Max(0, rest.Height - Padding.Vertical));
            C1SplitterPanel last = null;
            foreach (C1SplitterPanel p in _panels)
                if (p.Shown)
                    last = p;
            foreach (C1SplitterPanel panel in _panels)
            {
                if (!panel.Shown)
                    continue;
                if (panel == last)
                {
                    panel.Place(rest);
                    break;
                }
                bool horizontal = panel.Dock == PanelDockStyle.Left || panel.Dock == PanelDockStyle.Right;
                int gap = panel.Resizable || panel.Collapsible ? _splitterWidth : 1;
                int avail = Math.Max(0, (horizontal ? rest.Width : rest.Height) - gap);
                int size = Math.Min(avail, panel.Collapsed ? 0 : panel.GetExtent(avail));
                Rectangle r = rest, s = rest;
                switch (panel.Dock)
                {
                    case PanelDockStyle.Left:
                        r.Width = size; s.X = r.Right; s.Width = gap;
                        rest.X = s.Right; rest.Width -= size + gap;
                        break;
                    case PanelDockStyle.Right:
                        r.X = rest.Right - size; r.Width = size; s.X = r.X - gap; s.Width = gap;
                        rest.Width -= size + gap;
                        break;
                    case PanelDockStyle.Top:
                        r.Height = size; s.Y = r.Bottom; s.Height = gap;
                        rest.Y = s.Bottom; rest.Height -= size + gap;
                        break;
                    default:
                        r.Y = rest.Bottom - size; r.Height = size; s.Y = r.Y - gap; s.Height = gap;
                        rest.Height -= size + gap;
                        break;
                }
                panel.Place(r);
                var splitter = new Splitter(this, panel, avail);
                Element.Children.Add(splitter);
                splitter.Size = s.Size;
                splitter.SetBounds(null, s);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (C1SplitterPanel panel in _panels)
                if (panel.Shown)
                    panel.PaintFrame(e.Graphics);
        }

        /// <summary>A click on a panel's close button hides the panel.</summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            foreach (C1SplitterPanel panel in _panels)
                if (panel.Shown && panel.CloseButtonBounds.Contains(e.Location))
                {
                    panel.Visible = false;
                    break;
                }
        }

        /// <summary>The root element: the splitters keep the bounds LayoutPanels gives them.</summary>
        private class SplitRoot : Element
        {
            protected override void LayoutChildren(Graphics g) { }
            protected override void AlignChildren(Graphics g) { }
        }

        /// <summary>
        /// The bar after a panel: drags to resize it (live, or with a translucent splitter window
        /// until the mouse is released) and, for a collapsible panel, collapses or expands it with a
        /// click on its handle.
        /// </summary>
        internal class Splitter : Element, IToolTipElement
        {
            private readonly C1SplitContainer _owner;
            private readonly int _avail;
            private Point _start;
            private int _startSize, _size;
            private bool _moved;
            private SplitterWindow _window;

            public Splitter(C1SplitContainer owner, C1SplitterPanel panel, int avail)
            {
                _owner = owner;
                Panel = panel;
                _avail = avail;
                HitTestable = true;
                Style = new Style
                {
                    BackColor = CanResize || panel.Collapsible ? owner.SplitterColor : owner.FixedLineColor,
                    Cursor = CanResize ? (Horizontal ? Cursors.VSplit : Cursors.HSplit) : null,
                };
            }

            public C1SplitterPanel Panel { get; }
            public bool Dragging { get; private set; }
            public bool CanResize => Panel.Resizable && !Panel.Collapsed;
            private bool Horizontal => Panel.Dock == PanelDockStyle.Left || Panel.Dock == PanelDockStyle.Right;

            /// <summary>The middle of the bar, where a click collapses or expands a collapsible panel.</summary>
            private Rectangle Handle
            {
                get
                {
                    Rectangle r = Bounds;
                    int len = ScaleToDeviceDPI(40);
                    return Horizontal ? new Rectangle(r.X, r.Y + (r.Height - len) / 2, r.Width, len)
                        : new Rectangle(r.X + (r.Width - len) / 2, r.Y, len, r.Height);
                }
            }

            public string ToolTipText => Panel.Collapsible
                ? string.Format((Panel.Collapsed ? _owner.CollapsedToolTip ?? Strings.Expand : _owner.CollapsingToolTip ?? Strings.Minimize), Panel.Text)
                : null;

            public override void RenderContent(Graphics g, Rectangle r)
            {
                if (!Panel.Collapsible)
                    return;
                Rectangle h = Handle;
                h.Offset(r.X - X, r.Y - Y);
                using (var b = new SolidBrush(_owner.CollapsingAreaColor))
                    g.FillRectangle(b, h);
            }

            public override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                if (e.Button != MouseButtons.Left)
                    return;
                _start = e.Location;
                _startSize = _size = Horizontal ? Panel.Width : Panel.Height;
                _moved = false;
                Dragging = CanResize && !(Panel.Collapsible && Handle.Contains(e.Location));
                if (Dragging && !Panel.ResizeWhileDragging)
                {
                    // A popup window without a parent: its handle is made here, then it is shown over the splitter.
                    _window = new SplitterWindow(_owner.SplitterColor, 0.5) { Bounds = _owner.RectangleToScreen(Bounds) };
                    if (_window.Handle != IntPtr.Zero)
                        _window.Visible = true;
                }
            }

            public override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                if (!Dragging)
                    return;
                int delta = Horizontal ? e.X - _start.X : e.Y - _start.Y;
                if (Panel.Dock == PanelDockStyle.Right || Panel.Dock == PanelDockStyle.Bottom)
                    delta = -delta;
                int min = Horizontal ? Panel.MinWidth : Panel.MinHeight;
                _size = Math.Max(min, Math.Min(_avail, _startSize + delta));
                _moved |= _size != _startSize;
                if (Panel.ResizeWhileDragging)
                    Panel.SetExtent(_size);
                else if (_window != null)
                {
                    Rectangle r = Bounds;
                    int shift = _size - _startSize;
                    if (Panel.Dock == PanelDockStyle.Right || Panel.Dock == PanelDockStyle.Bottom)
                        shift = -shift;
                    if (Horizontal) r.X += shift; else r.Y += shift;
                    _window.Bounds = _owner.RectangleToScreen(r);
                }
            }

            public override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                bool dragging = Dragging;
                Dragging = false;
                if (_window != null)
                {
                    _window.Dispose();
                    _window = null;
                }
                if (dragging && _moved)
                    Panel.SetExtent(_size);
                else if (!dragging && e.Button == MouseButtons.Left && Panel.Collapsible && Handle.Contains(e.Location))
                    Panel.Collapsed = !Panel.Collapsed;
            }
        }
    }

    /// <summary>The panels of a <see cref="C1SplitContainer"/>; adding one puts it into the container.</summary>
    public class C1SplitterPanelCollection : Collection<C1SplitterPanel>
    {
        private readonly C1SplitContainer _owner;
        private int _updating;

        internal C1SplitterPanelCollection(C1SplitContainer owner)
        {
            _owner = owner;
        }

        /// <summary>Holds the layout of the container until the matching <see cref="EndUpdate"/>.</summary>
        public void BeginUpdate() => _updating++;

        public void EndUpdate()
        {
            if (_updating > 0 && --_updating == 0)
                _owner.PerformLayout();
        }

        internal bool Updating => _updating > 0;

        private void Relayout()
        {
            if (_updating == 0)
                _owner.PerformLayout();
        }

        protected override void InsertItem(int index, C1SplitterPanel item)
        {
            base.InsertItem(index, item);
            item.SplitContainer = _owner;
            if (!_owner.Controls.Contains(item))
                _owner.Controls.Add(item);
            Relayout();
        }

        protected override void RemoveItem(int index)
        {
            C1SplitterPanel item = this[index];
            base.RemoveItem(index);
            item.SplitContainer = null;
            _owner.Controls.Remove(item);
            Relayout();
        }
    }

    /// <summary>
    /// A panel of a <see cref="C1SplitContainer"/>, with a header when it has text. Width and Height
    /// are its outer size, header included.
    /// </summary>
    [ToolboxItem(false)]
    [Designer("C1.Win.SplitContainer.Design.C1SplitterPanelDesigner")]
    public class C1SplitterPanel : ThemeScrollableControl
    {
        private PanelDockStyle _dock = PanelDockStyle.Top;
        private int _width = 100, _height = 100;
        private double _sizeRatio;
        private bool _derivedShare;
        private bool _keepRelativeSize = true, _resizable = true, _collapsed;
        private int _minWidth, _minHeight;
        private Color _headerBackColor = SystemColors.ControlDark;
        private Color _headerForeColor = SystemColors.ControlText;
        private Color _headerLineColor = SystemColors.ControlDarkDark;
        private PanelTextAlign _headerTextAlign;
        private int _avail;
        private bool _shown = true;
        private int _borderWidth;
        private bool _showCloseButton;

        /// <summary>The container that holds the panel.</summary>
        [Browsable(false)]
        public C1SplitContainer SplitContainer { get; internal set; }

        [DefaultValue(PanelDockStyle.Top)]
        public new PanelDockStyle Dock
        {
            get => _dock;
            set { _dock = value; Relayout(); }
        }

        /// <summary>Outer width as laid out; set, the size the panel keeps when docked left or right.</summary>
        public new int Width
        {
            get => LaidOut ? OuterBounds.Width : _width;
            set { _width = value; SizeSet(value, true); }
        }

        /// <summary>Outer height as laid out; set, the size the panel keeps when docked top or bottom.</summary>
        public new int Height
        {
            get => LaidOut ? OuterBounds.Height : _height;
            set { _height = value; SizeSet(value, false); }
        }

        /// <summary>Size of the panel in percent of the space left to it, used while KeepRelativeSize is on.</summary>
        public double SizeRatio
        {
            get => _sizeRatio;
            set { _sizeRatio = Math.Max(0, Math.Min(100, value)); _derivedShare = false; Relayout(); }
        }

        [DefaultValue(true)]
        public bool KeepRelativeSize
        {
            get => _keepRelativeSize;
            set { _keepRelativeSize = value; Relayout(); }
        }

        /// <summary>Whether the splitter after the panel resizes it.</summary>
        [DefaultValue(true)]
        public bool Resizable
        {
            get => _resizable;
            set { _resizable = value; Relayout(); }
        }

        /// <summary>Whether the panel follows the splitter while it is dragged, rather than when it is released.</summary>
        [DefaultValue(false)]
        public bool ResizeWhileDragging { get; set; }

        /// <summary>Whether a click on the splitter's handle collapses and expands the panel.</summary>
        [DefaultValue(false)]
        public bool Collapsible { get; set; }

        /// <summary>Whether the panel is collapsed to nothing but its splitter.</summary>
        [DefaultValue(false)]
        public bool Collapsed
        {
            get => _collapsed;
            set { if (_collapsed == value) return; _collapsed = value; Relayout(); }
        }

        [DefaultValue(0)]
        public int MinWidth
        {
            get => _minWidth;
            set { _minWidth = Math.Max(0, value); Relayout(); }
        }

        [DefaultValue(0)]
        public int MinHeight
        {
            get => _minHeight;
            set { _minHeight = Math.Max(0, value); Relayout(); }
        }

        public Color HeaderBackColor
        {
            get => _headerBackColor;
            set { _headerBackColor = value; SplitContainer?.Invalidate(); }
        }

        public Color HeaderForeColor
        {
            get => _headerForeColor;
            set { _headerForeColor = value; SplitContainer?.Invalidate(); }
        }

        public Color HeaderLineColor
        {
            get => _headerLineColor;
            set { _headerLineColor = value; SplitContainer?.Invalidate(); }
        }

        [DefaultValue(PanelTextAlign.Left)]
        public PanelTextAlign HeaderTextAlign
        {
            get => _headerTextAlign;
            set { _headerTextAlign = value; SplitContainer?.Invalidate(); }
        }

        /// <summary>Width of the frame drawn around the panel below its header, in its BorderColor.</summary>
        [DefaultValue(0)]
        public int BorderWidth
        {
            get => _borderWidth;
            set { _borderWidth = Math.Max(0, value); Relayout(); }
        }

        /// <summary>Whether the header shows a button that hides the panel.</summary>
        [DefaultValue(false)]
        public bool ShowCloseButton
        {
            get => _showCloseButton;
            set { _showCloseButton = value; SplitContainer?.Invalidate(); }
        }

        [Browsable(true)]
        public override string Text
        {
            get => base.Text;
            set { base.Text = value; Relayout(); }
        }

        /// <summary>Whether the panel was made visible, whatever its parent's visibility.</summary>
        internal bool Shown => _shown;

        protected override void SetVisibleCore(bool value)
        {
            _shown = value;
            base.SetVisibleCore(value);
            Relayout();
        }

        /// <summary>Bounds in the container, header included.</summary>
        internal Rectangle OuterBounds { get; private set; }

        private bool LaidOut => !_collapsed && OuterBounds.Width > 0 && OuterBounds.Height > 0;

        internal bool HasHeader => !string.IsNullOrEmpty(Text) && SplitContainer != null && SplitContainer.HeaderHeight > 0;

        private int HeaderHeight => HasHeader ? Math.Min(SplitContainer.HeaderHeight, OuterBounds.Height) : 0;

        private void Relayout() => SplitContainer?.PerformLayout();

        private void SizeSet(int value, bool width)
        {
            bool horizontal = _dock == PanelDockStyle.Left || _dock == PanelDockStyle.Right;
            if (horizontal == width && _avail > 0 && SplitContainer != null && !SplitContainer.Initializing)
            {
                _sizeRatio = Math.Min(100, value * 100.0 / _avail);
                _derivedShare = false;
            }
            Relayout();
        }

        /// <summary>The size along the docking direction, out of the space left to the panel.</summary>
        internal int GetExtent(int avail)
        {
            _avail = avail;
            bool horizontal = _dock == PanelDockStyle.Left || _dock == PanelDockStyle.Right;
            int size = horizontal ? _width : _height;
            if (_keepRelativeSize)
            {
                if (_sizeRatio <= 0 && avail > 0)
                {
                    _sizeRatio = Math.Min(100, size * 100.0 / avail);
                    _derivedShare = true;
                }
                size = (int)Math.Round(avail * _sizeRatio / 100);
            }
            return Math.Max(horizontal ? _minWidth : _minHeight, size);
        }

        /// <summary>Forgets a share taken from the layout (not one set or dragged), so the next layout takes it again.</summary>
        internal void ResetDerivedShare()
        {
            if (_derivedShare)
                _sizeRatio = 0;
            _derivedShare = false;
        }

        /// <summary>Sets the size along the docking direction, as a drag of the splitter does.</summary>
        internal void SetExtent(int size)
        {
            if (_dock == PanelDockStyle.Left || _dock == PanelDockStyle.Right)
                Width = size;
            else
                Height = size;
        }

        /// <summary>Takes the given outer bounds; the control itself lies below the header.</summary>
        internal void Place(Rectangle outer)
        {
            OuterBounds = outer;
            int h = HeaderHeight;
            // A collapsed or squeezed panel is hidden, not sized to nothing (Mono keeps no empty windows).
            int b = _borderWidth;
            base.SetVisibleCore(_shown && outer.Width > 2 * b && outer.Height > h + 2 * b);
            SetBounds(outer.X + b, outer.Y + h + b, Math.Max(0, outer.Width - 2 * b), Math.Max(0, outer.Height - h - 2 * b));
        }

        /// <summary>The close button at the right end of the header; empty without one.</summary>
        internal Rectangle CloseButtonBounds
        {
            get
            {
                int h = HeaderHeight;
                if (!_showCloseButton || h <= 0)
                    return Rectangle.Empty;
                return new Rectangle(OuterBounds.Right - h, OuterBounds.Top, h, h);
            }
        }

        /// <summary>Paints the header and the frame of BorderWidth.</summary>
        internal void PaintFrame(Graphics g)
        {
            if (HasHeader)
                PaintHeader(g);
            if (_borderWidth > 0 && LaidOut)
            {
                Rectangle r = OuterBounds;
                r.Y += HeaderHeight;
                r.Height -= HeaderHeight;
                using (var b = new SolidBrush(BorderColor.IsEmpty ? _headerLineColor : BorderColor))
                using (var inner = new Region(r))
                {
                    inner.Exclude(Rectangle.Inflate(r, -_borderWidth, -_borderWidth));
                    g.FillRegion(b, inner);
                }
            }
        }

        internal void PaintHeader(Graphics g)
        {
            Rectangle r = OuterBounds;
            r.Height = HeaderHeight;
            if (r.Width <= 0 || r.Height <= 0)
                return;
            using (var b = new SolidBrush(_headerBackColor))
                g.FillRectangle(b, r);
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine
                | (_headerTextAlign == PanelTextAlign.Center ? TextFormatFlags.HorizontalCenter
                : _headerTextAlign == PanelTextAlign.Right ? TextFormatFlags.Right : TextFormatFlags.Left);
            Rectangle close = CloseButtonBounds, text = r;
            if (!close.IsEmpty)
            {
                text.Width -= close.Width;
                TextRenderer.DrawText(g, "\u00D7", Font, close, _headerForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            TextRenderer.DrawText(g, Text, Font, Rectangle.Inflate(text, -4, 0), _headerForeColor, flags);
            if (SplitContainer.LineBelowHeader)
                using (var p = new Pen(_headerLineColor))
                    g.DrawLine(p, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
        }
    }
}
