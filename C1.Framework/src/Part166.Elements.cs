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
