/*
 * Draws one document page inside the viewer, clipped to the page's on-screen bounds. The
 * constructor registers the element on its C1PageHolder and Dispose clears that link, so the
 * holder can reach the element that shows it. Render fills the page background, builds a transform
 * of zoom, then rotation for the pane's view setting, then translation to the page's screen
 * position. It maps the clip rectangle into unrotated, unzoomed page coordinates and has the
 * holder draw only that part.
 */
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Win.DxToolkit;

namespace C1.Win.FlexViewer
{
    class PageElement : DxElement
    {
        private C1PageHolder _pageHolder;

        internal PageElement(C1PageHolder pageHolder)
        {
            _pageHolder = pageHolder;
            // Back-link to this element; Dispose sets it to null so the holder does not keep a
            // disposed element.
            pageHolder.PageElement = this;
        }

        public override void Dispose()
        {
            _pageHolder.PageElement = null;
            base.Dispose();
        }

        internal C1PageHolder PageHolder
        {
            get { return _pageHolder; }
        }

        // Rendering

        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            var bounds = this.Bounds;
            bounds.Offset(offsetX, offsetY);
            clipRect.IntersectFast(ref bounds);
            // Nothing is drawn when the page and the clip do not overlap.
            if (clipRect.HasSpace)
            {
                var host = this.HostControl;
                var fvp = (SelbeVexPane)host;
                var dc = host.DeviceContext;
                dc.PushAxisAlignedClip(clipRect, AntialiasMode.Aliased);

                // A fully transparent fill color skips the background fill.
                if (fvp.PageFillColor.A != 0)
                {
                    var aliasedBrush = host.SolidBrush;
                    aliasedBrush.SetColor(new ColorF(fvp.PageFillColor));
                    dc.FillRectangle(clipRect, aliasedBrush);
                }

                float zoom = this.ActualZoom;

                Matrix3x2 zoomTransform = Matrix3x2.Scale(zoom);
                Matrix3x2 t = Matrix3x2.Identity;
                Matrix3x2 r = Matrix3x2.Identity;

                float w = bounds.Width;
                float h = bounds.Height;

                // Makes the clip relative to the page's top-left corner before it is mapped for
                // rotation.
                clipRect.Offset(-bounds.Left, -bounds.Top);
                switch (fvp.EffectiveRotateView)
                {
                    case FlexViewerRotateView.NoRotation:
                        t = Matrix3x2.Translation(bounds.Left, bounds.Top);
                        bounds = new RectF(0, 0, w, h);
                        break;
                    case FlexViewerRotateView.Rotation90Clockwise:
                        t = Matrix3x2.Translation(bounds.Right, bounds.Top);
                        r = Matrix3x2.Rotation(90);
                        // Turned 90° clockwise, the page's origin sits at its top-right corner on
                        // screen and the unrotated page is h wide and w tall. The clip's screen
                        // top becomes its left, and its distance from the right edge becomes its
                        // top: with w = 100, a relative clip from (10,20) to (30,60) becomes left
                        // 20, top 70, width 40, height 20.
                        clipRect = new RectF(clipRect.Top, w - clipRect.Right, clipRect.Height, clipRect.Width);
                        bounds = new RectF(0, 0, h, w);
                        break;
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        t = Matrix3x2.Translation(bounds.Left, bounds.Bottom);
                        r = Matrix3x2.Rotation(-90);
                        clipRect = new RectF(h - clipRect.Bottom, clipRect.Left, clipRect.Height, clipRect.Width);
                        bounds = new RectF(0, 0, h, w);
                        break;
                    case FlexViewerRotateView.Rotation180:
                        t = Matrix3x2.Translation(bounds.Right, bounds.Bottom);
                        r = Matrix3x2.Rotation(180);
                        clipRect = new RectF(w - clipRect.Right, h - clipRect.Bottom, clipRect.Width, clipRect.Height);
                        bounds = new RectF(0, 0, w, h);
                        break;
                }
                // Combines scale, then rotation, then the move to the page's screen position.
                var matrix = Matrix3x2.Multiply(ref zoomTransform, ref r);
                dc.Transform = Matrix3x2.Multiply(ref matrix, ref t);
                // Brings the clip into page units to match the coordinates DrawPage gets; the
                // origin passed below is zero in each rotation case listed.
                clipRect.Scale(1 / zoom);

                _pageHolder.DrawPage(fvp.PageViewer.GdiCompatible, dc, host,
                    ref clipRect, bounds.Left / zoom, bounds.Top / zoom);

                // Resets the transform and pops the clip pushed above so later elements draw
                // unaffected; push and pop must stay paired.
                dc.Transform = Matrix3x2.Identity;
                dc.PopAxisAlignedClip();
            }
        }
    }
}
