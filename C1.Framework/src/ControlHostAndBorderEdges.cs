// Element-layer members the calendar (240_C1, C1.Win.Calendar) uses and no part holds.
using System;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>An element that hosts a Windows Forms control over its content area.</summary>
    public interface IControlHostElement
    {
        Control Control { get; }
    }

    public partial class TextBoxElement : IControlHostElement
    {
        /// <summary>The hosted text box.</summary>
        public Control Control => TextBox;

        /// <summary>Places the text box on the host control over the content area.</summary>
        public virtual void UpdateControlBounds() => Place();

        /// <summary>Copies the element's style to the text box.</summary>
        public virtual void ApplyStyle() => UpdateAlignment();

        /// <summary>Aligns the text in the box as the style aligns the element's content horizontally.</summary>
        public void UpdateAlignment()
        {
            switch (RenderStyle.HorizontalAlignment)
            {
                case Alignment.Center: TextBox.TextAlign = HorizontalAlignment.Center; break;
                case Alignment.Far:
                case Alignment.Right:
                case Alignment.FarAway: TextBox.TextAlign = HorizontalAlignment.Right; break;
                default: TextBox.TextAlign = HorizontalAlignment.Left; break;
            }
        }
    }

    /// <summary>
    /// A button that clicks when the left mouse button presses it and, held down, clicks again and again
    /// after a short delay (the keyboard's repeat delay and rate) until it is released; the release clicks
    /// no more.
    /// </summary>
    public partial class RepeatButtonElement : ButtonElement
    {
        private Timer _timer;

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            if (_timer == null)
            {
                _timer = new Timer();
                _timer.Tick += (s, a) =>
                {
                    // After the first delay the button repeats at the keyboard rate.
                    _timer.Interval = Interval > 0 ? Interval : Math.Max(1, 400 - SystemInformation.KeyboardSpeed * 12);
                    if (IsPressed && IsEnabled)
                        OnClick(EventArgs.Empty);
                    else
                        _timer.Stop();
                };
            }
            _timer.Interval = Delay > 0 ? Delay : (SystemInformation.KeyboardDelay + 1) * 250;
            _timer.Start();
            // Through the view's entry, which runs an override of the parameterless OnClick once (ButtonElement.ParameterlessClick.cs).
            OnClick(EventArgs.Empty);
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            _timer?.Stop();
            base.OnMouseUp(e);
            // The click came with the press: the view, seeing a click raised, raises none on release.
            ClicksRaised++;
        }
    }
}

namespace C1.Framework
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Text;

    /// <summary>Colours of a style's border edges; an empty colour leaves that edge in the border colour
    /// (the schedule's slots, the command bars and the themes' readers set them edge by edge).</summary>
    public class BorderEdges
    {
        public Color Left { get; set; }
        public Color Top { get; set; }
        public Color Right { get; set; }
        public Color Bottom { get; set; }
        public bool IsEmpty => Left.IsEmpty && Top.IsEmpty && Right.IsEmpty && Bottom.IsEmpty;
        public BorderEdges Clone() => (BorderEdges)MemberwiseClone();
    }

    public partial class Style
    {
        /// <summary>The style's name; ancestors pick the dynamic style of a descendant by it.</summary>
        public string Name { get; set; }

        /// <summary>A brush that paints the background instead of BackColor.</summary>
        public Brush BackBrush { get; set; }

        /// <summary>The second background color of a gradient.</summary>
        public Color BackColor2 { get; set; }

        /// <summary>A brush that paints the border instead of BorderColor; unset, a brush of BorderColor.</summary>
        public Brush BorderBrush
        {
            get => _borderBrush ?? (BorderColor.IsEmpty ? null : _borderColorBrush?.Color == BorderColor ? _borderColorBrush : (_borderColorBrush = new SolidBrush(BorderColor)));
            set => _borderBrush = value;
        }
        private Brush _borderBrush;
        private SolidBrush _borderColorBrush;

        /// <summary>The edges the border is drawn on.</summary>
        public BorderEdges BorderEdges { get; set; } = new BorderEdges();

        /// <summary>Whether text is measured with the font's own padding.</summary>
        public bool FontPadding { get; set; }

        /// <summary>Whether an ampersand in the text underlines the next character.</summary>
        public HotkeyPrefix HotkeyPrefix { get; set; }

        /// <summary>Whether text reads right to left.</summary>
        public bool RightToLeft { get; set; }
    }

    public partial class DynamicStyle
    {
        /// <summary>The name of the element's own style.</summary>
        public string Name { get; set; }

        /// <summary>The element the style is computed for.</summary>
        public object Owner { get; set; }

        public Thickness Border { get; set; }
        public Image BackImage { get; set; }
        public Brush BorderBrush { get; set; }
    }

    public partial class Element
    {
        public Element() { }

        public Element(Style style)
        {
            Style = style;
        }
    }

    public partial class ButtonElement
    {
        public ButtonElement(string text) : this()
        {
            Text = text;
        }

        /// <summary>Clicks the button: raises <see cref="Click"/> through OnClick(EventArgs).</summary>
        protected virtual void OnClick() => OnClick(EventArgs.Empty);
    }

    public partial class StackPanel
    {
        /// <summary>The direction the panel stacks its children in: vertical unless set (the Orientation flag marks horizontal).</summary>
        public Orientation Orientation
        {
            get => GetFlags(ElementFlags.Orientation) ? Orientation.Horizontal : Orientation.Vertical;
            set => SetFlags(ElementFlags.Orientation, value == Orientation.Horizontal, true);
        }
    }

    /// <summary>Fills a grid cell that holds no element.</summary>
    internal class GridPlaceholder : Element
    {
        public GridPlaceholder()
        {
            Visible = false;
        }
    }

    public partial class GridColumnCollection
    {
        public GridColumn Add()
        {
            var c = new GridColumn();
            Add(c);
            return c;
        }
    }

    public partial class GridRowCollection
    {
        public GridRow Add()
        {
            var r = new GridRow();
            Add(r);
            return r;
        }
    }

    public partial class GridRow
    {
        private Dictionary<int, Size> _spans;

        /// <summary>Columns (Width) and rows (Height) the cell in the given column spans.</summary>
        internal Size GetSpan(int column) => _spans != null && _spans.TryGetValue(column, out var s) ? s : new Size(1, 1);

        internal void SetSpan(int column, Size span)
        {
            (_spans ?? (_spans = new Dictionary<int, Size>()))[column] = span;
            SetDirty();
        }

        /// <summary>A cell spanning rows is drawn below the row too, and takes the clicks there.</summary>
        public override Element HitTest(Point p)
        {
            if (Visible && _spans != null)
                foreach (var s in _spans)
                    if (s.Value.Height > 1 && s.Key < Children.Count && Children[s.Key].HitTest(new Point(p.X - X, p.Y - Y)) is Element hit)
                        return hit;
            return base.HitTest(p);
        }
    }

    public partial class GridCell
    {
        public int ColSpan
        {
            get => _row.GetSpan(_index).Width;
            set => _row.SetSpan(_index, new Size(value, RowSpan));
        }

        public int RowSpan
        {
            get => _row.GetSpan(_index).Height;
            set => _row.SetSpan(_index, new Size(ColSpan, value));
        }
    }

    public partial class GridPanel
    {
        public GridPanel()
        {
            _columns = new GridColumnCollection(this);
        }

        public GridPanel(int rows, int columns) : this()
        {
            for (int i = 0; i < rows; i++)
                Rows.Add();
            for (int i = 0; i < columns; i++)
                Columns.Add();
        }

        /// <summary>The cell at the row and column; the grid gets rows and columns, the row empty cells, up to it.</summary>
        public GridCell this[int row, int column]
        {
            get
            {
                while (Rows.Count <= row)
                    Rows.Add();
                while (_columns.Count <= column)
                    _columns.Add();
                GridRow r = Rows[row];
                while (r.Children.Count <= column)
                    r.Children.Add(new GridPlaceholder());
                return r[column];
            }
        }

        /// <summary>Width of a cell spanning <paramref name="span"/> columns from <paramref name="column"/>.</summary>
        private int SpanWidth(int column, int span, int width)
        {
            for (int i = column + 1; i < column + span && i < _columns.Count; i++)
                if (_columns[i].Visible)
                    width += _columns[i].Width;
            return width;
        }

        /// <summary>Height of a cell of <paramref name="row"/> spanning <paramref name="span"/> rows.</summary>
        private int SpanHeight(GridRow row, int span, int height)
        {
            int index = Rows.IndexOf(row);
            for (int i = index + 1; i < index + span && i < Rows.Count; i++)
                if (Rows[i].Visible)
                    height += Rows[i].Height;
            return height;
        }
    }

    /// <summary>Shows its content element through its content area, moved by the scroll position.</summary>
    public partial class ScrollablePanel
    {
        private Point _scroll;

        public Element ContentElement
        {
            get => Children.Count > 0 ? Children[0] : null;
            set
            {
                Children.Clear();
                if (value != null)
                    Children.Add(value);
                _scroll = Point.Empty;
            }
        }

        /// <summary>The content's offset: zero or negative, down to the content's overhang.</summary>
        public Point ScrollPosition
        {
            get => _scroll;
            set
            {
                Element c = ContentElement;
                Rectangle b = ContentBounds;
                var p = c == null ? Point.Empty : new Point(
                    Math.Min(0, Math.Max(value.X, b.Width - c.Width)),
                    Math.Min(0, Math.Max(value.Y, b.Height - c.Height)));
                if (p == _scroll)
                    return;
                _scroll = p;
                if (c != null)
                    c.SetLocation(b.X + p.X, b.Y + p.Y);
                ScrollPositionChanged?.Invoke(this, EventArgs.Empty);
                Invalidate();
            }
        }

        /// <summary>Scrolls so the given descendant of the content is in view.</summary>
        public void ScrollIntoView(Element e)
        {
            Element c = ContentElement;
            if (c == null || e == null)
                return;
            int top = 0, left = 0;
            for (Element p = e; p != null && p != c; p = p.Parent)
            {
                top += p.Y;
                left += p.X;
            }
            Rectangle b = ContentBounds;
            int y = _scroll.Y, x = _scroll.X;
            if (top + y < 0) y = -top;
            else if (top + e.Height + y > b.Height) y = b.Height - top - e.Height;
            if (left + x < 0) x = -left;
            else if (left + e.Width + x > b.Width) x = b.Width - left - e.Width;
            ScrollPosition = new Point(x, y);
        }

        protected override void LayoutChildren(Graphics g)
        {
            Element c = ContentElement;
            if (c == null)
            {
                FitContent(Size.Empty);
                return;
            }
            c.Layout(g);
            FitContent(c.Size);
        }

        protected override void AlignChildren(Graphics g)
        {
            Element c = ContentElement;
            if (c == null)
                return;
            Rectangle b = ContentBounds;
            c.SetBounds(g, new Rectangle(b.X + _scroll.X, b.Y + _scroll.Y, Math.Max(c.Width, b.Width), c.Height));
        }

        public override void Render(Graphics g, Rectangle r)
        {
            var state = g.Save();
            g.IntersectClip(r);
            base.Render(g, r);
            g.Restore(state);
        }
    }

    public partial class XView
    {
        /// <summary>The text rendering quality the view paints with.</summary>
        public TextRenderingHint TextRenderingHint { get; set; }
    }
}

namespace C1.Framework.Accessibility
{
    /// <summary>Accessible object of a drop-down list view.</summary>
    public class DropDownAccessibleObject : C1ControlAccessibleObject
    {
        public DropDownAccessibleObject(Control owner) : base(owner)
        {
        }

        public override AccessibleRole Role => AccessibleRole.List;

        public override IAccessibleElementsHolder ElementsHolder => (Owner as XViewLight)?.Element as IAccessibleElementsHolder;
    }
}
