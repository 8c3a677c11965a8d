// Element-framework members the tree view (010/122) uses: a grid panel of columns and rows, an
// image element, per-state styles that an ancestor computes for a descendant (DynamicStyle), and
// the view hooks the tree overrides.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>Colors an ancestor sets for one descendant while it renders (see <see cref="Element.UpdateStyle"/>).</summary>
    public partial class DynamicStyle
    {
        public IBrushProvider BackBrushProvider { get; set; }
        public Color ForeColor { get; set; }
    }

    public partial class Element
    {
        internal Color _dynamicForeColor;

        /// <summary>
        /// Lets an ancestor set the colors of <paramref name="targetElement"/> for its current
        /// state; true when it did.
        /// </summary>
        protected virtual bool UpdateStyle(DynamicStyle ds, Element targetElement) => false;

        /// <summary>Asks the ancestors, nearest first, for this element's dynamic style.</summary>
        internal DynamicStyle GetDynamicStyle()
        {
            // A frozen style (BrushProvidersAndFrozenStyles.cs) starts from its own dynamic style and owner.
            var frozen = Style?.FrozenDynamicStyle;
            var ds = DynamicStyle.For(this);
            // An element whose style belongs to a style set (173) is asked first itself (its UpdateStyle styles it too).
            for (var p = Style?.Owner != null && !(Style.Owner is Element) ? this : Parent; p != null; p = p.Parent)
                if (p.UpdateStyle(ds, this))
                    return ds;
            return frozen != null && frozen != DynamicStyle.Empty ? ds : null;
        }

        /// <summary>Paints the dynamic background and sets the dynamic fore color for the content.</summary>
        internal void ApplyDynamicStyle(Graphics g, Rectangle r)
        {
            var ds = GetDynamicStyle();
            _dynamicForeColor = ds?.ForeColor ?? Color.Empty;
            ds?.RenderBackground(g, _style == null ? r : RenderStyle.Margins.Deflate(r)); // inside the margins, as the style's own frame
        }

        /// <summary>The nearest ancestor of the given type.</summary>
        public Element GetParentOfType(Type type)
        {
            for (var p = Parent; p != null; p = p.Parent)
                if (type.IsInstanceOfType(p)) return p;
            return null;
        }

        /// <summary>A copy of the element with its style; children are not copied.</summary>
        public virtual Element Clone()
        {
            var e = (Element)MemberwiseClone();
            e._parentElement = null; // not Parent: the copy's hosted control is the original's
            e._children = null;
            e._host = null;
            e._style = _style?.Clone();
            return e;
        }
    }

    /// <summary>Draws an image in its content area; its automatic size is the image size.</summary>
    public partial class ImageElement : Element
    {
        private Image _image;

        public ImageElement() { }

        public ImageElement(Image image)
        {
            _image = image;
        }

        public Image Image
        {
            get => _image;
            set
            {
                if (_image == value) return;
                _image = value;
                SetDirty();
            }
        }

        protected override Size MeasureContent(Graphics g) => _image?.Size ?? Size.Empty;

        /// <summary>Draws the image; a disabled element's grayed, as a disabled control draws its image.</summary>
        public override void RenderContent(Graphics g, Rectangle r)
        {
            if (_image != null && r.Width > 0 && r.Height > 0)
                using (Image disabled = IsEnabled ? null : GetDisabledImage(_image))
                    RenderImage(g, r, disabled ?? _image, Style?.ImageScaling ?? ImageScaling.Auto, Style?.ImageAlignment ?? ImageAlignment.MiddleCenter);
        }

        private static Image GetDisabledImage(Image image)
        {
            var disabled = new Bitmap(image.Width, image.Height);
            using (var g = Graphics.FromImage(disabled))
                ControlPaint.DrawImageDisabled(g, image, 0, 0, Color.Transparent);
            return disabled;
        }
    }

    /// <summary>A column of a grid: a fixed width, or (AutoWidth) the widest cell.</summary>
    public class GridColumn : Element
    {
    }

    public partial class GridColumnCollection : List<GridColumn>
    {
        private readonly GridPanel _owner;

        internal GridColumnCollection(GridPanel owner)
        {
            _owner = owner;
        }

        public GridColumn Last => Count > 0 ? this[Count - 1] : null;

        /// <summary>Adds a column of the grid: a change of its width or visibility lays the grid out again.</summary>
        public new void Add(GridColumn column)
        {
            base.Add(column);
            column.Parent = _owner;
        }
    }

    /// <summary>The cell of a row in one column.</summary>
    public partial class GridCell
    {
        private readonly GridRow _row;
        private readonly int _index;

        internal GridCell(GridRow row, int index)
        {
            _row = row;
            _index = index;
        }

        public Element Element
        {
            get => _index < _row.Children.Count && !(_row.Children[_index] is GridPlaceholder) ? _row.Children[_index] : null;
            set
            {
                if (value == null)
                    value = new GridPlaceholder(); // an emptied cell (the schedule's calendar months, 081)
                if (_index < _row.Children.Count)
                {
                    _row.Children.RemoveAt(_index);
                    _row.Children.Insert(_index, value);
                }
                else
                {
                    while (_row.Children.Count < _index)
                        _row.Children.Add(new GridPlaceholder()); // cells set out of order keep their columns
                    _row.Children.Add(value);
                }
            }
        }
    }

    /// <summary>A row of a <see cref="GridPanel"/>; its children are the cells, in column order.</summary>
    public partial class GridRow : BasePanel
    {
        public GridCell this[int index] => new GridCell(this, index);

        public override void Render(Graphics g, Rectangle r)
        {
            // Only a row with a style of its own takes the colors its ancestors compute.
            if (Style != null)
                ApplyDynamicStyle(g, r);
            var panel = Parent as GridPanel;
            for (int i = 0; i < Children.Count; i++)
            {
                Element e = Children[i];
                if (e.Visible && (panel == null || i >= panel.Columns.Count || panel.Columns[i].Visible))
                    e.Render(g, new Rectangle(r.X + e.X, r.Y + e.Y, e.Width, e.Height));
            }
        }
    }

    public partial class GridRowCollection : List<GridRow>
    {
        private readonly GridPanel _owner;

        internal GridRowCollection(GridPanel owner)
        {
            _owner = owner;
        }

        public new void Add(GridRow row)
        {
            base.Add(row);
            _owner.Children.Add(row);
        }
    }

    /// <summary>Places its rows one under another and each row's cells in the panel's columns.</summary>
    public partial class GridPanel : BasePanel
    {
        private readonly GridColumnCollection _columns;
        private GridRowCollection _rows;

        public GridColumnCollection Columns => _columns;

        public GridRowCollection Rows => _rows ?? (_rows = new GridRowCollection(this));

        private bool CellVisible(int column) => column < _columns.Count ? _columns[column].Visible : true;

        protected override void LayoutChildren(Graphics g)
        {
            foreach (var c in _columns)
                if (c.AutoWidth) c.SetWidth(0);
            int height = 0;
            foreach (GridRow row in Rows)
            {
                if (!row.Visible) continue;
                int rowHeight = 0;
                for (int i = 0; i < row.Children.Count; i++)
                {
                    Element e = row.Children[i];
                    bool visible = CellVisible(i) && e.Visible;
                    if (!visible) continue;
                    e.Layout(g);
                    Size span = row.GetSpan(i);
                    if (i < _columns.Count && _columns[i].AutoWidth && span.Width <= 1)
                        _columns[i].SetWidth(Math.Max(_columns[i].Width, e.Width));
                    if (span.Height <= 1)
                        rowHeight = Math.Max(rowHeight, e.Height);
                }
                if (row.AutoHeight) // a row whose height was set (the schedule's slot rows, 081) keeps it
                    row.SetHeight(row.Style == null ? rowHeight : row.RenderStyle.Inflate(new Rectangle(0, 0, 0, rowHeight)).Height);
                height += row.Height;
            }
            // A cell spanning columns widens its auto-sized ones evenly when it is wider than they are together (the
            // calendar's month caption and buttons above its seven day columns).
            foreach (GridRow row in Rows)
                for (int i = 0; row.Visible && i < row.Children.Count && i < _columns.Count; i++)
                {
                    int span = Math.Min(row.GetSpan(i).Width, _columns.Count - i), sum = 0, autos = 0, k = 0;
                    if (span <= 1 || !CellVisible(i) || !row.Children[i].Visible) continue;
                    for (int c = i; c < i + span; c++)
                        if (_columns[c].Visible) { sum += _columns[c].Width; if (_columns[c].AutoWidth) autos++; }
                    int extra = row.Children[i].Width - sum;
                    for (int c = i; c < i + span && extra > 0; c++)
                        if (_columns[c].Visible && _columns[c].AutoWidth)
                            _columns[c].SetWidth(_columns[c].Width + extra * (k + 1) / autos - extra * k++ / autos);
                }
            int width = 0;
            foreach (var c in _columns)
                if (c.Visible) width += c.Width;
            FitContent(new Size(width, height));
        }

        protected override void AlignChildren(Graphics g)
        {
            Rectangle content = ContentBounds;
            int sum = 0;
            GridColumn stretch = null;
            foreach (var c in _columns)
                if (c.Visible)
                {
                    sum += c.Width;
                    if (c.AutoWidth) stretch = c;
                }
            if (stretch != null && content.Width > sum)
                stretch.SetWidth(stretch.Width + content.Width - sum);
            int y = content.Y;
            // The height the rows leave in the content area is shared among them (stacked up/down buttons).
            int visibleRows = 0, rowsHeight = 0, shared = 0;
            foreach (GridRow row in Rows)
                if (row.Visible)
                {
                    visibleRows++;
                    rowsHeight += row.Height;
                }
            int extra = Math.Max(0, content.Height - rowsHeight);
            foreach (GridRow row in Rows)
            {
                if (!row.Visible) continue;
                int rowHeight = row.Height;
                if (extra > 0)
                {
                    shared++;
                    rowHeight += extra * shared / visibleRows - extra * (shared - 1) / visibleRows;
                }
                row.SetLocation(content.X, y);
                row.SetWidth(content.Width);
                row.SetHeight(rowHeight);
                Rectangle rc = row.Style == null ? new Rectangle(0, 0, content.Width, rowHeight) : row.RenderStyle.Deflate(new Rectangle(0, 0, content.Width, rowHeight));
                int x = RightToLeft ? rc.Right : rc.X;
                for (int i = 0; i < row.Children.Count; i++)
                {
                    Element e = row.Children[i];
                    if (!CellVisible(i))
                    {
                        e.SetBounds(g, new Rectangle(x, rc.Y, 0, 0));
                        continue;
                    }
                    int w = i < _columns.Count ? _columns[i].Width : e.Width;
                    Size span = row.GetSpan(i);
                    int sw = SpanWidth(i, span.Width, w);
                    if (RightToLeft) x -= w;
                    e.SetBounds(g, new Rectangle(RightToLeft ? x + w - sw : x, rc.Y, sw, SpanHeight(row, span.Height, rc.Height)));
                    if (!RightToLeft) x += w;
                }
                y += rowHeight;
            }
        }
    }
}

namespace C1.Framework
{
    public partial class Element
    {
        /// <summary>Where the scrolled part of the element starts (the part above or left of it stays in place).</summary>
        public virtual Point GetScrollOrigin() => Point.Empty;

        /// <summary>True when the key is input for the element rather than a command of the view.</summary>
        public virtual bool IsInputKey(Keys keyData) => false;
    }

    public partial class XView
    {
        /// <summary>True when the view mirrors its scrolling for right-to-left.</summary>
        protected virtual bool IsRtlScrollingSupported => false;
    }
}

namespace C1.Framework
{
    public partial class BackgroundBrushProvider
    {
        public Color GradientColor { get; set; }

        /// <summary>The theme layer's GradientMode (C1.Win.Themes.Shared), which this assembly cannot reference.</summary>
        public Enum GradientMode { get; set; }

        public System.Drawing.Drawing2D.ColorBlend InterpolationColors { get; set; }
        public System.Drawing.Drawing2D.Blend Blend { get; set; }
        public Point Center { get; set; }
        public bool GammaCorrection { get; set; }
    }

    public partial class Style
    {
        public Style() { }

        /// <summary>A style for the given element (the owner is not kept).</summary>
        public Style(Element owner) { Owner = owner; }

        private BackgroundBrushProvider _backBrushProvider;

        /// <summary>The background brush settings of the style.</summary>
        // A provider made on first use starts from the style's own background.
        public BackgroundBrushProvider BackBrushProvider => _backBrushProvider ?? (_backBrushProvider = new BackgroundBrushProvider { BackColor = BackColor, BackColor2 = BackColor2, BackImage = BackImage });

        /// <summary>Format string for <see cref="FormatValue"/>.</summary>
        public string Format { get; set; }

        /// <summary>Text-renderer flags matching the style's wrapping.</summary>
        public TextFormatFlags TFormatFlags => WordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine;

        /// <summary>The value as text in <see cref="Format"/>.</summary>
        public string FormatValue(object value)
        {
            if (value == null) return string.Empty;
            if (!string.IsNullOrEmpty(Format) && value is IFormattable f)
                return f.ToString(Format, null);
            return value.ToString();
        }
    }

    public partial class Element
    {
        protected Element _parent
        {
            get => Parent;
            set => Parent = value;
        }

        /// <summary>Draws the focus rectangle over the element while it is focused.</summary>
        public bool ShowFocusRectangle { get; set; }

        /// <summary>True when the element or one of its descendants has the focus.</summary>
        public bool ContainsFocus
        {
            get
            {
                var f = (HostControl as XViewLight)?.FocusedElement;
                for (; f != null; f = f.Parent)
                    if (f == this) return true;
                return false;
            }
        }

        /// <summary>Attaches the element to a parent without adding it to the parent's children.</summary>
        public void SetParent(Element parent) => Parent = parent;

        public void SetSize(Size size)
        {
            SetWidth(size.Width);
            SetHeight(size.Height);
        }

        /// <summary>Takes the automatic width and height from the parent's content area.</summary>
        protected void SizeToParent()
        {
            if (Parent == null) return;
            Rectangle c = Parent.ContentBounds;
            if (AutoWidth) SetWidth(c.Width);
            if (AutoHeight) SetHeight(c.Height);
        }
    }

    public partial class ButtonElement
    {
        private ImageElement _image;

        public Image Image
        {
            get => _image?.Image;
            set
            {
                if (_image == null)
                {
                    _image = new ImageElement();
                    Children.Insert(0, _image);
                }
                _image.Image = value;
            }
        }
    }

    public partial class XView
    {
        private int _updateCount;

        /// <summary>Suspends painting until the matching <see cref="EndUpdate"/>.</summary>
        public void BeginUpdate() => _updateCount++;

        public void EndUpdate()
        {
            if (_updateCount > 0 && --_updateCount == 0)
            {
                Element?.SetDirty();
                Invalidate();
            }
        }

        public bool IsUpdating => _updateCount > 0;

        /// <summary>True while the view is setting its scroll bars to its content (see XView.ScrollablePanelRoot.cs).</summary>
        protected bool SettingScrollSize => _settingScrollBars;

        /// <summary>Moves the focus to the element; null takes it off every element.</summary>
        public void Focus(Element element) => FocusedElement = element;

        /// <summary>Scrolls so the rectangle (client coordinates) lies in the client area.</summary>
        public void ScrollIntoView(Rectangle r)
        {
            int dx = 0, dy = 0;
            if (r.Right > ClientSize.Width) dx = ClientSize.Width - r.Right;
            if (r.X + dx < 0) dx = -r.X;
            if (r.Bottom > ClientSize.Height) dy = ClientSize.Height - r.Bottom;
            int top = RootScrollOrigin(); // not under the fixed headers
            if (r.Y + dy < top) dy = top - r.Y;
            Point s = ScrollPosition;
            s.Offset(dx, dy);
            ScrollPosition = s;
        }
    }

    /// <summary>A panel whose content scrolls inside it.</summary>
    public partial class ScrollablePanel : BasePanel
    {
    }
}
