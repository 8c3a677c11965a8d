/*
 * Places an empty image element inside each line button of the scroll bars, vertical and
 * horizontal, and exposes the four elements so their images can be set from outside.
 */
using C1.Framework;

namespace C1.Win.ExpressionEditor.UI
{
    class ThemedScrollBarPanel : C1.Framework.ScrollBarPanel
    {
        private ImageElement _scrollUpArrow;
        private ImageElement _scrollDownArrow;
        private ImageElement _scrollLeftArrow;
        private ImageElement _scrollRightArrow;
        public ThemedScrollBarPanel() : base()
        {
            _scrollUpArrow = new ImageElement();
            _scrollDownArrow = new ImageElement();
            _scrollLeftArrow = new ImageElement();
            _scrollRightArrow = new ImageElement();

            var vScrollBar = this.ScrollBarVertical;
            vScrollBar.LineUpButton.Children.Add(this._scrollUpArrow);
            vScrollBar.LineDownButton.Children.Add(this._scrollDownArrow);

            var hScrollBar = this.ScrollBarHorizontal;
            // On the horizontal bar, the line-up button is the left end and line-down is the right
            // end, which is why the left and right arrows go there.
            hScrollBar.LineUpButton.Children.Add(this._scrollLeftArrow);
            hScrollBar.LineDownButton.Children.Add(this._scrollRightArrow);
        }

        public ImageElement ArrowUp
        {
            get
            {
                return _scrollUpArrow;
            }
        }

        public ImageElement ArrowDown
        {
            get
            {
                return _scrollDownArrow;
            }
        }

        public ImageElement ArrowRight
        {
            get
            {
                return _scrollRightArrow;
            }
        }

        public ImageElement ArrowLeft
        {
            get
            {
                return _scrollLeftArrow;
            }
        }

    }
}
