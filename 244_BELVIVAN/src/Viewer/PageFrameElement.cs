/*
 * Draws one document page in a Direct2D-based viewer. PageFrameElement wraps a PageElement, which
 * links itself and a C1PageHolder in both directions; Dispose breaks that link. On each render
 * PageElement clips to its on-screen bounds and fills the page colour. It then builds a scale,
 * rotate and translate transform for the viewer's rotation, maps the clip back into unrotated,
 * unzoomed page space, and hands it to the holder to draw.
 */
using C1.Util;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using BELVIVAN.Document;
using BELVIVAN.DxToolkit;

namespace BELVIVAN.Viewer
{
    sealed class PageFrameElement : DxContentElement
    {
        public PageFrameElement(C1PageHolder pageHolder)
        {

            // The page is centred horizontally and placed at the near edge vertically inside its
            // frame.
            this.HorizontalAlignment = DxAlignment.Center;
            this.VerticalAlignment = DxAlignment.Near;

            // The PageElement constructor sets pageHolder.PageElement, so the holder already
            // points at the new element when UpdateTargetSize runs.
            var page = new PageElement(pageHolder);
            pageHolder.UpdateTargetSize();

            Content = page;
        }
    }

    sealed class PageElement : DxElement
    {
        private C1PageHolder _pageHolder;

        internal PageElement(C1PageHolder pageHolder)
        {
            _pageHolder = pageHolder;
            pageHolder.PageElement = this;
        }

        public override void Dispose()
        {
            // Clearing the back-reference stops the holder from pointing at a disposed element.
            _pageHolder.PageElement = null;
            base.Dispose();
        }

        internal C1PageHolder PageHolder
        {
            get
            {
                return _pageHolder;
            }
        }

        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            RectF b = this.Bounds;
            // The offsets move the parent-relative bounds into host coordinates before they are
            // clipped.
            b.Offset(offsetX, offsetY);

            clipRect.IntersectFast(ref b);
            // Nothing is drawn when no part of the page is visible.
            if (clipRect.HasSpace)
            {
                var host = this.HostControl;
                var fv = (FlexViewerPane)host;
                var dc = host.DeviceContext;

                // This clip is popped and the transform reset at the end of the block, which
                // leaves the device context as found for the next element.
                dc.PushAxisAlignedClip(clipRect, AntialiasMode.Aliased);

                // A fully transparent page colour skips the fill.
                if (fv.PageFillColor.A != 0)
                {
                    //fill background
                    var brush = host.SolidBrush;
                    brush.SetColor(new ColorF(fv.PageFillColor));
                    dc.FillRectangle(clipRect, brush);
                }

                // page transformation
                float zoom = base.ActualZoom;
                var scale = Matrix3x2.Scale(zoom);
                var m2 = Matrix3x2.Identity;
                var m3 = Matrix3x2.Identity;
                var width = b.Width;
                var height = b.Height;
                // From here on clipRect is relative to the top-left corner of the page bounds.
                clipRect.Offset(-b.Left, -b.Top);
                var viewportSize = new RectF(0, 0, width, height);

                // Each branch picks the corner the rotated page is anchored to, the rotation, the
                // clip in unrotated page coordinates and the page's unrotated extent. The default
                // branch covers no rotation and any other value.
                switch (fv.EffectiveRotateView)
                {
                    default:
                        m2 = Matrix3x2.Translation(b.Left, b.Top);
                        viewportSize = new RectF(0, 0, width, height);
                        break;

                    case FlexViewerRotateView.Rotation90Clockwise:
                        // A clockwise quarter turn about the origin places the page to its left,
                        // so translating to the right edge brings it back inside the bounds.
                        m2 = Matrix3x2.Translation(b.Right, b.Top);
                        m3 = Matrix3x2.Rotation(90);
                        // Screen point (x, y) maps to page point (y, width - x). For bounds 200
                        // wide, a clip with left 150, right 200, top 0 and bottom 50 becomes page
                        // rect (0, 0, 50, 50): the page's top-left corner, shown at the right.
                        clipRect = new RectF(clipRect.Top, width - clipRect.Right, clipRect.Height, clipRect.Width);
                        viewportSize = new RectF(0, 0, height, width);
                        break;

                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        m2 = Matrix3x2.Translation(b.Left, b.Bottom);
                        m3 = Matrix3x2.Rotation(-90);
                        // Mirror of the clockwise case: screen (x, y) maps to page (height - y,
                        // x), and the page is anchored at the bottom-left corner.
                        clipRect = new RectF(height - clipRect.Bottom, clipRect.Left, clipRect.Height, clipRect.Width);
                        viewportSize = new RectF(0, 0, height, width);
                        break;

                    case FlexViewerRotateView.Rotation180:
                        m2 = Matrix3x2.Translation(b.Right, b.Bottom);
                        m3 = Matrix3x2.Rotation(180);
                        // A half turn keeps the size; the clip is mirrored on both axes.
                        clipRect = new RectF(width - clipRect.Right, height - clipRect.Bottom, clipRect.Width, clipRect.Height);
                        viewportSize = new RectF(0, 0, width, height);
                        break;
                }

                // The multiplication order applies the zoom first, then the rotation, then the
                // move to the anchor corner.
                var m1 = Matrix3x2.Multiply(ref scale, ref m3);

                dc.Transform = Matrix3x2.Multiply(ref m1, ref m2);

                // Dividing by the zoom converts the clip to unzoomed page units: at zoom 2, a clip
                // 100 units wide covers 50 page units.
                clipRect.Scale(1 / zoom);

                _pageHolder.DrawPage(fv.PageViewer.GdiCompatible, dc, host, ref clipRect, viewportSize.Left / zoom, viewportSize.Top / zoom);

                dc.Transform = Matrix3x2.Identity;
                dc.PopAxisAlignedClip();
            }
        }
    }
}
