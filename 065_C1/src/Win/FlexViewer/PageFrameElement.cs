/*
 * Wraps a page in a content element centered horizontally and aligned to the top, creating its
 * PageElement and updating the holder's target size before setting it as content.
 */
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Win.DxToolkit;

namespace C1.Win.FlexViewer
{
    class PageFrameElement : DxContentElement
    {
        public PageFrameElement(C1PageHolder pageHolder)
        {
            this.HorizontalAlignment = DxAlignment.Center;
            this.VerticalAlignment = DxAlignment.Near;
            var e = new PageElement(pageHolder);
            pageHolder.UpdateTargetSize();
            this.Content = e;
        }
    }
}
