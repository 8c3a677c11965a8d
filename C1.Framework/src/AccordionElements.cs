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
    }

    public partial class Element
    {
        private bool _rightToLeft;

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

        public DockStyle GetDock(Element e) => _docks.TryGetValue(e, out var d) ? d : DockStyle.Fill;

        protected override void LayoutChildren(Graphics g)
        {
            int w = 0, h = 0;
            foreach (Element e in Children)
            {
                if (!e.Visible) continue;
                e.Layout(g);
                switch (GetDock(e))
                {
                    case DockStyle.Top:
                    case DockStyle.Bottom:
                        h += e.Height; w = Math.Max(w, e.Width); break;
                    case DockStyle.Left:
                    case DockStyle.Right:
                        w += e.Width; h = Math.Max(h, e.Height); break;
                    default:
                        w = Math.Max(w, e.Width); h = Math.Max(h, e.Height); break;
                }
            }
            FitContent(new Size(w, h));
        }

        protected override void AlignChildren(Graphics g)
        {
            Rectangle c = ContentBounds;
            foreach (Element e in Children)
            {
                if (!e.Visible) continue;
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
                e.SetWidth(Math.Max(0, r.Width));
                e.SetHeight(Math.Max(0, r.Height));
            }
        }
    }

    /// <summary>A clickable element that shows a text.</summary>
    public class ButtonElement : BasePanel
    {
        private TextElement _text;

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
        /// <summary>Which dimension of the element follows the view.</summary>
        public AutoSizeElement AutoSizeElement { get; set; }

        /// <summary>Called after the content was scrolled by the given bars.</summary>
        protected virtual void OnScroll(ScrollBars sb) => Invalidate();
    }
}
