using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Child list of an element; adding sets the child's parent, removing clears it.
    /// </summary>
    public class ElementList : ArrayList
    {
        private readonly Element _owner;

        public ElementList(Element owner)
        {
            _owner = owner;
        }

        public new Element this[int index]
        {
            get => (Element)base[index];
            set
            {
                if (base[index] is Element old && old.Parent == _owner)
                    old.Parent = null;
                value.Parent = _owner;
                base[index] = value;
                _owner.SetDirty();
            }
        }

        public Element Owner => _owner;

        /// <summary>Enumerates the children as elements.</summary>
        public new System.Collections.Generic.IEnumerator<Element> GetEnumerator()
        {
            foreach (object o in (ArrayList)this)
                yield return (Element)o;
        }

        public Element Last => Count > 0 ? this[Count - 1] : null;

        public override int Add(object value)
        {
            var e = (Element)value;
            e.Parent = _owner;
            int i = base.Add(e);
            _owner.SetDirty();
            return i;
        }

        public override void Insert(int index, object value)
        {
            ((Element)value).Parent = _owner;
            base.Insert(index, value);
            _owner.SetDirty();
        }

        /// <summary>Adds each element as Add does, so each gets its parent.</summary>
        public override void AddRange(ICollection c)
        {
            foreach (object o in c)
                Add(o);
        }

        public override void Remove(object obj)
        {
            if (obj is Element e && e.Parent == _owner)
                e.Parent = null;
            base.Remove(obj);
            _owner.SetDirty();
        }

        public override void RemoveAt(int index)
        {
            // ArrayList.Remove calls RemoveAt, so this must not call Remove back.
            var e = this[index];
            if (e.Parent == _owner)
                e.Parent = null;
            base.RemoveAt(index);
            _owner.SetDirty();
        }

        public override void Clear()
        {
            foreach (Element e in this)
                if (e.Parent == _owner)
                    e.Parent = null;
            base.Clear();
            _owner.SetDirty();
        }
    }

    /// <summary>
    /// A rectangle of a host control's surface with a style, children, state (hot, pressed,
    /// focused) and mouse/keyboard handlers. Bounds are relative to the parent's outer top-left
    /// corner; a width or height of -1 means the element sizes itself to its content.
    /// </summary>
    public partial class Element
    {
        private static readonly Style s_emptyStyle = new Style();

        protected internal ElementList _children;
        private Style _style;
        private int _x, _y, _width, _height;
        private bool _autoWidth = true, _autoHeight = true;
        private bool _visible = true, _enabled = true;
        private bool _hot, _pressed;
        private bool _dirty = true;
        internal Control _host;
        internal Element _parentElement;

        public Element Parent
        {
            get => _parentElement;
            internal set
            {
                if (_parentElement == value)
                    return;
                _parentElement = value;
                OnShownChanged();
            }
        }

        /// <summary>
        /// Called on the element and its descendants when the element joins or leaves a view or is
        /// shown or hidden; an element hosting a control moves or hides it (XViewHost.cs).
        /// </summary>
        internal virtual void OnShownChanged()
        {
            if (_children != null)
                foreach (Element e in _children)
                    e.OnShownChanged();
        }

        public ElementList Children => _children ?? (_children = new ElementList(this));

        public bool HasChildren => _children != null && _children.Count > 0;

        public Control HostControl => _host ?? Parent?.HostControl;

        #region style

        public Style Style
        {
            get => _style;
            set { _style = value; SetDirty(); }
        }

        /// <summary>
        /// The style for the current state: Disabled, HotPressed, Pressed or Hot where the element
        /// is in that state and the style has it, else the style itself.
        /// </summary>
        public Style RenderStyle
        {
            get
            {
                var s = _style;
                if (s == null)
                    return s_emptyStyle;
                if (!IsEnabled)
                    return s.Disabled ?? s;
                if (_pressed && _hot && s.HotPressed != null)
                    return s.HotPressed;
                if (_pressed && s.Pressed != null)
                    return s.Pressed;
                if (_hot && s.Hot != null)
                    return s.Hot;
                return s;
            }
        }

        internal Font EffectiveFont
        {
            get
            {
                for (var e = this; e != null; e = e.Parent)
                    if (e._style != null && e.RenderStyle.Font != null)
                        return e.RenderStyle.Font;
                return HostControl?.Font ?? Control.DefaultFont;
            }
        }

        internal Color EffectiveForeColor
        {
            get
            {
                for (var e = this; e != null; e = e.Parent)
                    if (!e._dynamicForeColor.IsEmpty)
                        return e._dynamicForeColor;
                    else if (e._style != null && e.RenderStyle.HasForeColor)
                        return e.RenderStyle.ForeColor;
                return HostControl?.ForeColor ?? Control.DefaultForeColor;
            }
        }

        #endregion

        #region size and position

        public int X => _x;
        public int Y => _y;

        public int Width
        {
            get => _width;
            set
            {
                _autoWidth = value < 0;
                if (value >= 0) _width = value;
                SetDirty();
            }
        }

        public int Height
        {
            get => _height;
            set
            {
                _autoHeight = value < 0;
                if (value >= 0) _height = value;
                SetDirty();
            }
        }

        public Size Size
        {
            get => new Size(_width, _height);
            set
            {
                // An unchanged fixed size changes nothing (the ribbon's combo list sizes its scroll arrows as it lays out:
                // marking it changed again repainted it without end).
                if (value == Size && !_autoWidth && !_autoHeight)
                    return;
                Width = value.Width;
                Height = value.Height;
            }
        }

        public bool AutoWidth
        {
            get => _autoWidth;
            set { _autoWidth = value; SetDirty(); }
        }

        public bool AutoHeight
        {
            get => _autoHeight;
            set { _autoHeight = value; SetDirty(); }
        }

        /// <summary>Sets the width while keeping automatic sizing as it is.</summary>
        public void SetWidth(int width) => _width = Math.Max(0, width);

        /// <summary>Sets the height while keeping automatic sizing as it is.</summary>
        public void SetHeight(int height) => _height = Math.Max(0, height);

        public Rectangle Bounds { get => new Rectangle(_x, _y, _width, _height); set { SetLocation(value.X, value.Y); SetWidth(value.Width); SetHeight(value.Height); } } // set: the schedule's in-place editor (081)

        /// <summary>The area inside margins, border and padding, in the element's own coordinates.</summary>
        public Rectangle ContentBounds
        {
            get
            {
                var r = new Rectangle(0, 0, _width, _height);
                return _style == null ? r : RenderStyle.Deflate(r);
            }
        }

        internal void SetLocation(int x, int y)
        {
            _x = x;
            _y = y;
        }

        /// <summary>
        /// Places the element in its parent and arranges its children in the new size; automatic
        /// sizing stays as it is.
        /// </summary>
        public void SetBounds(Graphics g, Rectangle r)
        {
            _x = r.X;
            _y = r.Y;
            _width = Math.Max(0, r.Width);
            _height = Math.Max(0, r.Height);
            AlignChildren(g);
        }

        /// <summary>
        /// Bounds in the host control (relativeTo null) or in the given ancestor, optionally the
        /// content area only and clipped by the ancestors.
        /// </summary>
        public Rectangle GetBounds(Element relativeTo, bool contentArea = false, bool clip = false)
        {
            Rectangle r = contentArea ? ContentBounds : new Rectangle(0, 0, _width, _height);
            r.Offset(_x, _y);
            Element top = this;
            for (var p = Parent; p != null && p != relativeTo; p = p.Parent)
            {
                if (clip)
                    r.Intersect(new Rectangle(0, 0, p._width, p._height));
                r.Offset(p._x, p._y);
                top = p;
            }
            if (top._host is XViewLight view)
                r.Offset(view._scrollPosition); // a view's root is drawn that far off the client area's origin
            return r;
        }

        #endregion

        #region state

        public bool Visible
        {
            get => _visible;
            set
            {
                if (_visible != value)
                {
                    var old = StateFlags;
                    _visible = value;
                    SetDirty();
                    OnShownChanged();
                    OnStateChanged(old);
                }
            }
        }

        public bool IsVisible => _visible && (Parent == null || Parent.IsVisible);

        public bool Enabled
        {
            get => _enabled;
            set
            {
                if (_enabled != value)
                {
                    var old = (StateFlags & ~(ElementFlags.Enabled | ElementFlags.DesignBlocksInput)) | (value ? ElementFlags.DesignBlocksInput : ElementFlags.Enabled);
                    _enabled = value;
                    OnStateChanged(old);
                    Invalidate();
                }
            }
        }

        public virtual bool IsEnabled => _enabled && (Parent == null || Parent.IsEnabled);

        public bool HitTestable { get; set; }

        public bool Focusable { get; set; }

        public bool Focused => HostControl is XViewLight v && v.FocusedElement == this;

        public bool IsHot
        {
            get => _hot;
            set
            {
                if (_hot != value)
                {
                    var old = StateFlags;
                    _hot = value;
                    OnStateChanged(old);
                    Invalidate();
                }
            }
        }

        public bool IsPressed
        {
            get => _pressed;
            set
            {
                if (_pressed != value)
                {
                    var old = StateFlags;
                    _pressed = value;
                    OnStateChanged(old);
                    Invalidate();
                }
            }
        }

        public bool IsDirty => _dirty;

        public void SetDirty() => SetDirty(true, true);

        public void SetDirty(bool dirty) => SetDirty(dirty, true);

        /// <summary>
        /// Marks the element for a new layout; with propagate the ancestors are marked too and
        /// the host repaints.
        /// </summary>
        public void SetDirty(bool dirty, bool propagate)
        {
            _dirty = dirty;
            if (dirty && propagate)
            {
                for (var p = Parent; p != null; p = p.Parent)
                    p._dirty = true;
                Invalidate();
            }
        }

        public void Invalidate()
        {
            var host = HostControl;
            if (host != null && !host.IsDisposed)
                host.Invalidate();
        }

        /// <summary>Moves the view's focus to the element; true when it has the focus then (173 reads the result).</summary>
        public bool Focus()
        {
            if (HostControl is XViewLight v)
                v.FocusedElement = this;
            return Focused;
        }

        #endregion

        #region DPI

        private static int s_dpi;

        /// <summary>
        /// Pixels per inch of the screen, read once from a screen graphics (Control.DeviceDpi is
        /// not on every runtime).
        /// </summary>
        private static int Dpi
        {
            get
            {
                if (s_dpi == 0)
                {
                    try
                    {
                        using (var g = Graphics.FromHwnd(IntPtr.Zero))
                            s_dpi = (int)Math.Round(g.DpiX);
                    }
                    catch (Exception)
                    {
                        s_dpi = 96;
                    }
                }
                return s_dpi;
            }
        }

        public int ScaleToDeviceDPI(int value) => value <= 0 ? value : (int)Math.Round(value * Dpi / 96.0);

        public Size ScaleToDeviceDPI(Size value) => new Size(ScaleToDeviceDPI(value.Width), ScaleToDeviceDPI(value.Height));

        public Thickness ScaleToDeviceDPI(Thickness value) =>
            new Thickness(ScaleToDeviceDPI(value.Left), ScaleToDeviceDPI(value.Top), ScaleToDeviceDPI(value.Right), ScaleToDeviceDPI(value.Bottom));

        #endregion

        #region layout

        /// <summary>
        /// Measures and arranges the element and its children when it is dirty.
        /// </summary>
        public virtual void Layout(Graphics g)
        {
            if (IsDirty)
            {
                LayoutChildren(g);
                AlignChildren(g);
            }
            SetDirty(false);
        }

        public virtual void Layout()
        {
            using (var bmp = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bmp))
                Layout(g);
        }

        /// <summary>
        /// Lays out the children, then takes the automatic width and height from the content
        /// (see <see cref="MeasureContent"/>) and the children.
        /// </summary>
        protected virtual void LayoutChildren(Graphics g)
        {
            Size content = MeasureContent(g);
            if (HasChildren)
            {
                foreach (Element e in Children)
                {
                    if (!e.Visible) continue;
                    e.Layout(g);
                    content.Width = Math.Max(content.Width, e.Width);
                    content.Height = Math.Max(content.Height, e.Height);
                }
            }
            FitContent(content);
        }

        /// <summary>Grows the content size by the style frame into the automatic sizes.</summary>
        protected void FitContent(Size content)
        {
            var r = _style == null ? new Rectangle(Point.Empty, content) : RenderStyle.Inflate(new Rectangle(Point.Empty, content));
            if (_autoWidth) _width = r.Width;
            if (_autoHeight) _height = (_flags & ElementFlags.Dock) != 0 && Parent != null ? Parent.ContentBounds.Height : r.Height; // Dock: the parent's height (081)
        }

        /// <summary>Size of the element's own content (text, image), without the style frame.</summary>
        protected virtual Size MeasureContent(Graphics g) => Size.Empty;

        /// <summary>
        /// Places the children in the content area by the style's alignment; an unset alignment
        /// stretches the child over the content area.
        /// </summary>
        protected virtual void AlignChildren(Graphics g) => AlignInContent(g);

        internal void AlignInContent(Graphics g)
        {
            if (!HasChildren)
                return;
            Rectangle c = ContentBounds;
            Style s = RenderStyle;
            foreach (Element e in Children)
            {
                if (!e.Visible) continue;
                Rectangle r = new Rectangle(c.X, c.Y, e.Width, e.Height);
                if (s.HasHorizontalAlignment && s.HorizontalAlignment != Alignment.Spread)
                    r.X = Align(c.X, c.Width, e.Width, s.HorizontalAlignment);
                else
                    r.Width = c.Width;
                if (s.HasVerticalAlignment && s.VerticalAlignment != Alignment.Spread)
                    r.Y = Align(c.Y, c.Height, e.Height, s.VerticalAlignment);
                else
                    r.Height = c.Height;
                e.SetBounds(g, r);
            }
        }

        internal static int Align(int start, int space, int size, Alignment a)
        {
            switch (a)
            {
                case Alignment.Center: return start + (space - size) / 2;
                case Alignment.Far:
                case Alignment.Right:
                case Alignment.Bottom:
                case Alignment.FarAway: return start + space - size;
                default: return start;
            }
        }

        /// <summary>
        /// Measures text in the style's font (or the inherited one) wrapped at the given width.
        /// </summary>
        public Size Measure(Style style, Graphics g, string text, int width)
        {
            Font font = style?.Font ?? EffectiveFont;
            using (var sf = CreateStringFormat(style))
            {
                SizeF sz = g.MeasureString(string.IsNullOrEmpty(text) ? " " : text, font, width, sf);
                return new Size((int)Math.Ceiling(sz.Width), (int)Math.Ceiling(sz.Height));
            }
        }

        internal StringFormat CreateStringFormat(Style style)
        {
            var sf = new StringFormat(StringFormat.GenericDefault);
            if (style != null)
                sf.HotkeyPrefix = style.HotkeyPrefix;
            StringTrimming trimming = StringTrimming.None;
            bool wrap = false;
            TextDirection dir = TextDirection.Normal;
            for (var e = this; e != null; e = e.Parent)
            {
                var s = e == this && style != null ? style : (e._style != null ? e.RenderStyle : null);
                if (s == null) continue;
                if (s.HasTrimming) { trimming = s.Trimming; break; }
            }
            if (style != null)
            {
                wrap = style.WordWrap;
                dir = style.TextDirection;
            }
            sf.Trimming = trimming;
            if (!wrap)
                sf.FormatFlags |= StringFormatFlags.NoWrap;
            if (dir == TextDirection.Down || dir == TextDirection.Up)
                sf.FormatFlags |= StringFormatFlags.DirectionVertical;
            return sf;
        }

        #endregion

        #region rendering

        /// <summary>
        /// Draws the element into r (its bounds in host coordinates): background and border from
        /// the render style, the content, then the visible children.
        /// </summary>
        public virtual void Render(Graphics g, Rectangle r)
        {
            // A named style takes the colors its ancestors compute for it (Element.UpdateStyle).
            if (_style?.Name != null)
                ApplyDynamicStyle(g, r);
            Rectangle content = r;
            if (_style != null)
            {
                Style s = RenderStyle;
                RenderFrame(g, s.Margins.Deflate(r), s);
                content = s.Deflate(r);
            }
            RenderContent(g, content);
            RenderChildren(g, r);
            if (ShowFocusRectangle && Focused && HostControl.Focused)
                ControlPaint.DrawFocusRectangle(g, r);
        }

        /// <summary>
        /// Draws the visible children, each in its bounds offset by r's origin, clipped to r.
        /// </summary>
        public virtual void RenderChildren(Graphics g, Rectangle r)
        {
            if (HasChildren)
            {
                var state = g.Save();
                g.SetClip(r, CombineMode.Intersect);
                foreach (Element e in Children)
                    if (e.Visible)
                        e.Render(g, new Rectangle(r.X + e._x, r.Y + e._y, e._width, e._height));
                g.Restore(state);
            }
        }

        private static void RenderFrame(Graphics g, Rectangle r, Style s)
        {
            if (r.Width <= 0 || r.Height <= 0)
                return;
            using (GraphicsPath path = s.Corners.IsEmpty ? null : RoundRect(r, s.Corners))
            {
                if (s.BackBrush != null || !s.BackColor.IsEmpty && s.BackColor.A > 0)
                {
                    using (var own = s.BackBrush == null ? new SolidBrush(s.BackColor) : null)
                    {
                        Brush b = s.BackBrush ?? own;
                        if (path == null) g.FillRectangle(b, r);
                        else g.FillPath(b, path);
                    }
                }
                if (s.BackImage != null)
                    RenderImage(g, r, s.BackImage, s.BackImageScaling, s.BackImageAlignment);
                Thickness t = s.Border;
                if (t.IsEmpty || s.BorderColor.IsEmpty || s.BorderColor.A == 0)
                    return;
                using (var b = new SolidBrush(s.BorderColor))
                {
                    if (path != null)
                    {
                        using (var pen = new Pen(s.BorderColor, Math.Max(1, t.Left)))
                        using (var inner = RoundRect(new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1), s.Corners))
                            g.DrawPath(pen, inner);
                        return;
                    }
                    g.FillRectangle(b, r.X, r.Y, r.Width, t.Top);
                    g.FillRectangle(b, r.X, r.Bottom - t.Bottom, r.Width, t.Bottom);
                    g.FillRectangle(b, r.X, r.Y, t.Left, r.Height);
                    g.FillRectangle(b, r.Right - t.Right, r.Y, t.Right, r.Height);
                }
            }
        }

        private static GraphicsPath RoundRect(Rectangle r, Corners c)
        {
            var p = new GraphicsPath();
            void corner(int d, int x, int y, float start)
            {
                if (d <= 0) p.AddLine(x, y, x, y);
                else p.AddArc(x, y, d * 2, d * 2, start, 90);
            }
            corner(c.LeftTop, r.X, r.Y, 180);
            corner(c.RightTop, c.RightTop > 0 ? r.Right - 2 * c.RightTop : r.Right, r.Y, 270);
            corner(c.RightBottom, c.RightBottom > 0 ? r.Right - 2 * c.RightBottom : r.Right, c.RightBottom > 0 ? r.Bottom - 2 * c.RightBottom : r.Bottom, 0);
            corner(c.LeftBottom, r.X, c.LeftBottom > 0 ? r.Bottom - 2 * c.LeftBottom : r.Bottom, 90);
            p.CloseFigure();
            return p;
        }

        /// <summary>Draws an image into r by the given scaling and alignment.</summary>
        internal static void RenderImage(Graphics g, Rectangle r, Image img, ImageScaling scaling, ImageAlignment align)
        {
            Size sz = img.Size;
            switch (scaling)
            {
                case ImageScaling.Stretched:
                    g.DrawImage(img, r);
                    return;
                case ImageScaling.Tiled:
                    using (var tb = new TextureBrush(img))
                    {
                        tb.TranslateTransform(r.X, r.Y);
                        g.FillRectangle(tb, r);
                    }
                    return;
                case ImageScaling.UniformContained:
                case ImageScaling.UniformCovered:
                case ImageScaling.UniformHorizontal:
                case ImageScaling.UniformVertical:
                    double fx = (double)r.Width / sz.Width, fy = (double)r.Height / sz.Height;
                    double f = scaling == ImageScaling.UniformContained ? Math.Min(fx, fy)
                        : scaling == ImageScaling.UniformCovered ? Math.Max(fx, fy)
                        : scaling == ImageScaling.UniformHorizontal ? fx : fy;
                    sz = new Size((int)(sz.Width * f), (int)(sz.Height * f));
                    break;
                case ImageScaling.Auto:
                    if (sz.Width > r.Width || sz.Height > r.Height)
                        goto case ImageScaling.UniformContained;
                    break;
                case ImageScaling.HorSides:
                case ImageScaling.EdgesBoth:
                    RenderImageEdges(g, r, img, scaling == ImageScaling.EdgesBoth);
                    return;
                case ImageScaling.NearestMiltiple:
                    sz = ScaleByNearestMultiple(sz, r.Size);
                    break;
            }
            int i = (int)align;
            int x = Align(r.X, r.Width, sz.Width, (Alignment)(i % 3 == 0 ? 0 : i % 3 == 1 ? 1 : 2));
            int y = Align(r.Y, r.Height, sz.Height, (Alignment)(i / 3 == 0 ? 0 : i / 3 == 1 ? 1 : 2));
            var state = g.Save();
            g.SetClip(r, CombineMode.Intersect);
            g.DrawImage(img, new Rectangle(x, y, sz.Width, sz.Height));
            g.Restore(state);
        }

        /// <summary>Draws the element's own content (text, image) into its content area.</summary>
        public virtual void RenderContent(Graphics g, Rectangle r)
        {
        }

        /// <summary>Called when the element is taken down; releases what it holds.</summary>
        protected virtual void FinalizeUI()
        {
            if (HasChildren)
                foreach (Element e in Children)
                    e.FinalizeUI();
        }

        #endregion

        #region hit testing and events

        /// <summary>
        /// The deepest visible hit-testable element at a point given in this element's parent
        /// coordinates.
        /// </summary>
        public virtual Element HitTest(Point p)
        {
            if (!_visible || !Bounds.Contains(p))
                return null;
            if (HasChildren)
            {
                var local = new Point(p.X - _x, p.Y - _y);
                for (int i = Children.Count - 1; i >= 0; i--)
                {
                    var hit = Children[i].HitTest(local);
                    if (hit != null)
                        return hit;
                }
            }
            return HitTestable ? this : null;
        }

        public virtual void OnClick(EventArgs e) { }
        public virtual void OnDoubleClick(EventArgs e) { }
        public virtual void OnMouseEnter(EventArgs e) { }
        public virtual void OnMouseLeave(EventArgs e) { }

        /// <summary>Makes the element hot when the mouse comes over it.</summary>
        public virtual void OnMouseEnterHover(EventArgs e) => IsHot = true;

        /// <summary>Makes the element cold when the mouse leaves it.</summary>
        public virtual void OnMouseLeaveHover(EventArgs e) => IsHot = false;

        public virtual void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                IsPressed = true;
                if (Focusable)
                    Focus();
            }
        }

        public virtual void OnMouseUp(MouseEventArgs e)
        {
            IsPressed = false;
        }

        public virtual void OnMouseMove(MouseEventArgs e) { }
        public virtual void OnGotFocus(EventArgs e) => Invalidate();
        public virtual void OnLostFocus(EventArgs e) => Invalidate();
        public virtual void OnKeyPress(KeyPressEventArgs e) { }

        #endregion
    }
}
