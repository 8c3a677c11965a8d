using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    // Members the accordion's design server reads from the view.
    public partial class XView
    {
        /// <summary>Bounds of an element in the view's client coordinates.</summary>
        public Rectangle GetBounds(Element element) => element.GetBounds(null);

        /// <summary>Size of the scrolled content: the root element, or the client area while there is none.</summary>
        [System.ComponentModel.Browsable(false)]
        public virtual Size ScrollSize
        {
            get => Element?.Size ?? ClientSize;
            set => SetScrollSize(value); // kept for this root (or the next while there is none), with scroll bars (XView.Layout.cs)
        }

        /// <summary>The part of the client area the content scrolls in; the view draws no scroll bars of its own, so all of it.</summary>
        [System.ComponentModel.Browsable(false)]
        public Rectangle ScrollableRectangle => ClientRectangle;
    }

    public partial class ThemeScrollBars
    {
        /// <summary>Height of the horizontal scroll bar.</summary>
        public int HorizontalScrollBarHeight => SystemInformation.HorizontalScrollBarHeight;
    }
}
