using System.Windows.Forms;

namespace C1.Framework
{
    public partial class Element
    {
        /// <summary>Called when the element loses the mouse capture it held.</summary>
        public virtual void OnMouseLostCapture(MouseEventArgs e) { }
    }

    public partial class ButtonElement
    {
        /// <summary>A button holding the given elements (the first text element is the button's text) or text.</summary>
        public ButtonElement(params object[] content) : this()
        {
            // Its content stands side by side (the pickers' items: a swatch and its name, an icon and a font name).
            _orientation = Orientation.Horizontal;
            foreach (object item in content)
            {
                if (item is Element e)
                {
                    if (_text == null && e is TextElement t)
                        _text = t;
                    Children.Add(e);
                }
                else if (item is string s)
                    Text = s;
            }
        }
    }

    public partial class TextElement
    {
        public TextElement(Style style, string text) : this(text)
        {
            Style = style;
        }
    }

    public partial class Style
    {
        /// <summary>The margins as they apply to the laid-out element (styles are not mirrored).</summary>
        public Thickness MarginsRtl => Margins;

        /// <summary>The padding as it applies to the laid-out element (styles are not mirrored).</summary>
        public Thickness PaddingRtl => Padding;
    }

    public partial class XView
    {
        /// <summary>The element under the mouse pointer.</summary>
        public Element HitTest() => HitTest(PointToClient(MousePosition));
    }

    public partial class C1IconTemplate
    {
        // The font picker's font-kind marks (12 by 12): TrueType's two T's and OpenType's O.
        public const string TrueTypeFont = "M0 1 L7 1 L7 3 L4.5 3 L4.5 10 L2.5 10 L2.5 3 L0 3 Z M5 5 L12 5 L12 7 L9.5 7 L9.5 12 L7.5 12 L7.5 7 L5 7 Z";
        public const string OpenTypeFont = "M6 1 C9 1 11 3.2 11 6 C11 8.8 9 11 6 11 C3 11 1 8.8 1 6 C1 3.2 3 1 6 1 Z M6 3 C4.3 3 3 4.3 3 6 C3 7.7 4.3 9 6 9 C7.7 9 9 7.7 9 6 C9 4.3 7.7 3 6 3 Z";
    }
}

namespace C1.Framework
{
    using System.Drawing;

    // The colour picker's element pieces (166): its channel grid, previews, icon colour and button stacking.
    public partial class Style
    {
        /// <summary>The size left inside margins, border and padding.</summary>
        public Size Deflate(Size size) => Deflate(new Rectangle(Point.Empty, size)).Size;
    }

    public partial class GridPanel
    {
        /// <summary>A grid of the given rows and columns with the given style.</summary>
        public GridPanel(Style style, int rows, int columns) : this(rows, columns)
        {
            Style = style;
        }
    }

    public partial class IconElement
    {
        /// <summary>The colour the icon is drawn in; empty draws it in the element's fore colour.</summary>
        public Color Color
        {
            get => _color;
            set
            {
                _color = value;
                Invalidate();
            }
        }

        private Color _color = Color.Empty;
    }

    public partial class ButtonElement
    {
        private Orientation? _orientation;

        /// <summary>
        /// The direction the button stacks its children in (a label over a swatch); while unset they are drawn over
        /// each other in the content area.
        /// </summary>
        public Orientation Orientation
        {
            get => _orientation ?? Orientation.Horizontal;
            set
            {
                _orientation = value;
                SetDirty();
            }
        }

        protected override void LayoutChildren(Graphics g)
        {
            if (_orientation == null)
            {
                base.LayoutChildren(g);
                return;
            }
            bool row = _orientation == Orientation.Horizontal;
            int spacing = Style == null ? 0 : (row ? RenderStyle.ChildSpacing.Width : RenderStyle.ChildSpacing.Height);
            Size content = MeasureContent(g);
            int along = 0, across = 0, count = 0;
            foreach (Element e in Children)
            {
                if (!e.Visible) continue;
                e.Layout(g);
                along += (row ? e.Width : e.Height) + (count++ > 0 ? spacing : 0);
                across = System.Math.Max(across, row ? e.Height : e.Width);
            }
            FitContent(row ? new Size(System.Math.Max(along, content.Width), System.Math.Max(across, content.Height))
                           : new Size(System.Math.Max(across, content.Width), System.Math.Max(along, content.Height)));
        }

        /// <summary>Stacks the children in the set direction, each centred across it.</summary>
        private void AlignStacked(Graphics g)
        {
            bool row = _orientation == Orientation.Horizontal;
            Rectangle c = ContentBounds;
            int spacing = Style == null ? 0 : (row ? RenderStyle.ChildSpacing.Width : RenderStyle.ChildSpacing.Height);
            int pos = row ? c.X : c.Y;
            foreach (Element e in Children)
            {
                if (!e.Visible) continue;
                if (row)
                    e.SetBounds(g, new Rectangle(pos, c.Y, e.Width, c.Height));
                else
                    e.SetBounds(g, new Rectangle(c.X, pos, c.Width, e.Height));
                pos += (row ? e.Width : e.Height) + spacing;
            }
        }
    }
}
