/*
 * A round touch handle that a PageGridPanel drags to move a grip position. StartManipulation saves
 * the grip's bounds and touch origin and sets the panel's MovingGrip1 or MovingGrip2 flag
 * according to _isGrip2. Each later ProcessManipulation moves the saved bounds by the touch's
 * travel and reports the grip's top-center to the panel, and the final one clears the flag. Render
 * draws a filled ellipse with an inner ring and short tick, and hides the grip once it leaves the
 * parent's visible area.
 */
using C1.Win.DxToolkit;
using C1.Win.Touch;
using C1.Util.DX;
using C1.Util.DX.Direct2D;

namespace C1.Win.FlexViewer
{
    class TouchGripElement : DxElement, ITouchDestination
    {
        /// <summary>
        /// Inner ring radius before DPI scaling; Render also uses it as the margin for hiding the
        /// grip.
        /// </summary>
        private const float GripInnerRadius = 9;
        /// <summary>
        /// Bounds at touch start; each move offsets these, so movement does not pile up between
        /// updates.
        /// </summary>
        private RectF _srcBounds;
        /// <summary>
        /// Touch origin at start, scaled by DxConst.DpiK into element units.
        /// </summary>
        private float _clickedX, _clickedY;
        private bool _isGrip2;

        public TouchGripElement(bool isGrip2)
        {
            _isGrip2 = isGrip2;
        }

        internal bool IsGrip2
        {
            get { return _isGrip2; }
            set { _isGrip2 = value; }
        }

        // Input

        internal override bool HitTestable
        {
            get { return true; }
        }

        internal override bool CanCapture
        {
            get { return true; }
        }

        #region ITouchDestination

        void ITouchDestination.StartManipulation(TouchManipulation mp)
        {
            // Acts only when the parent is a PageGridPanel.
            if (this.Parent is PageGridPanel panel)
            {
                _srcBounds = this.Bounds;
                _clickedX = (float)(mp.OriginX * DxConst.DpiK);
                _clickedY = (float)(mp.OriginY * DxConst.DpiK);
                // Only translation is allowed, so the grip can be dragged but not scaled or
                // rotated.
                mp.Configuration.SupportedManipulations = Manipulations.TranslateX | Manipulations.TranslateY;
                if (!_isGrip2)
                    panel.MovingGrip1 = true;
                else
                    panel.MovingGrip2 = true;
            }
        }

        void ITouchDestination.ProcessManipulation(TouchManipulation mp)
        {
            var hc = this.HostControl;
            if (this.Parent is PageGridPanel panel)
            {
                if (mp.End)
                {
                    if (!_isGrip2)
                        panel.MovingGrip1 = false;
                    else
                        panel.MovingGrip2 = false;
                }
                else
                {
                    // Travel since the start: an origin that was 100 and is now 130 moves the grip
                    // 30 units from _srcBounds.
                    float deltaX = (float)(mp.OriginX * DxConst.DpiK - _clickedX);
                    float deltaY = (float)(mp.OriginY * DxConst.DpiK - _clickedY);
                    this.Bounds = RectF.Offset(_srcBounds, deltaX, deltaY);
                    // Reports the grip's top-center in pixels.
                    panel.OnGripMoved(_isGrip2, (this.PixelLeft + this.PixelRight) / 2, this.PixelTop);
                }
                hc.Invalidate();
            }
        }
        #endregion

        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            // Consumes pointer events; dragging goes through touch manipulation instead.
            e.Handled = true;
        }

        // Rendering

        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            var bounds = this.Bounds;
            bounds.Offset(offsetX, offsetY);

            var hc = this.HostControl;
            // The parent's visible rectangle is checked only when the grip reaches past the clip.
            if (bounds.Bottom > clipRect.Bottom || bounds.Top < clipRect.Top)
            {
                if (this.Parent is PageGridPanel panel && panel.Parent != null)
                {
                    this.HostControl.GetElementBounds(panel.Parent, false, out RectF vrect);
                    // Hidden once its top is above the visible top, or once the ring's lower edge
                    // passes the visible bottom: a grip 40 tall with DpiK 1 gives d = 20 − 9 = 11,
                    // that is its center coming within 9 of that bottom.
                    double d = bounds.Height * 0.5 - GripInnerRadius * DxConst.DpiK;
                    if (bounds.Bottom > vrect.Bottom + d || bounds.Top < vrect.Top) return;
                }
            }

            clipRect.IntersectFast(ref bounds);
            if (clipRect.HasSpace)
            {
                var fvp = (SelbeVexPane)hc;
                var dc = hc.DeviceContext;
                var aliasedBrush = hc.SolidBrush;

                var center = bounds.Center;
                // Fill ellipse
                if (fvp.TouchGripBackColor.A != 0)
                {
                    aliasedBrush.SetColor(new ColorF(fvp.TouchGripBackColor));
                    var e = new Ellipse(center, bounds.Width / 2, bounds.Height / 2);
                    dc.FillEllipse(e, aliasedBrush);
                }
                if (fvp.TouchGripBorderColor.A != 0)
                {
                    // Draw border
                    aliasedBrush.SetColor(new ColorF(fvp.TouchGripBorderColor));
                    // Ring radius and the 2-unit stroke scale with DpiK.
                    float radius = (float)(GripInnerRadius * DxConst.DpiK);
                    var e = new Ellipse(center, radius, radius);
                    float strokeWidth = (float)(DxConst.DpiK * 2);
                    dc.DrawEllipse(e, aliasedBrush, strokeWidth);
                    // Draw line
                    var p1 = new Point2F(center.X, bounds.Top);
                    var p2 = new Point2F(center.X, (float)(bounds.Top + DxConst.DpiK * 3));
                    dc.DrawLine(p1, p2, aliasedBrush, strokeWidth);
                }
            }
        }
    }
}
