/*
 * A round touch handle that marks one end of a text selection on a PageGridPanel. A drag first
 * records the handle's bounds and start point and sets the panel's matching MovingGrip flag. It
 * then moves the bounds with the finger, passes the handle's top-centre point to the panel's
 * OnGripMoved, and clears the flag when the manipulation ends. Rendering fills the circle and
 * draws a ring with a short tick at its top, skipping the handle when it pokes too far past the
 * viewer vertically.
 */
namespace BELVIVAN.Viewer
{
    using BELVIVAN.DxToolkit;
    using C1.Util.DX;
    using C1.Util.DX.Direct2D;

    class TouchGripElement : DxElement, ITouchDestination
    {
        const float GripInnerRadius = 9;

        RectF _srcBounds;
        float _clickedX;
        float _clickedY;
        /// <summary>
        /// The panel swaps this flag when the selection ends cross; it decides which MovingGrip
        /// flag and which range end a drag updates.
        /// </summary>
        bool _isGrip2;

        public TouchGripElement(bool isGrip2)
        {
            _isGrip2 = isGrip2;
        }

        internal bool IsGrip2
        {
            get { return _isGrip2; }
            set { _isGrip2 = value; }
        }

        internal override bool HitTestable
        {
            get { return true; }
        }

        internal override bool CanCapture
        {
            get { return true; }
        }

        void ITouchDestination.StartManipulation(TouchManipulation mp)
        {
            var pgp = Parent as PageGridPanel;
            if (pgp != null)
            {
                _srcBounds = Bounds;
                // Origins are scaled by DpiK, and each delta is taken between scaled origins.
                _clickedX = mp.OriginX * DxConst.DpiK;
                _clickedY = mp.OriginY * DxConst.DpiK;

                mp.Configuration.SupportedManipulations = Manipulations.Translate;
                if (!_isGrip2)
                    pgp.MovingGrip1 = true;
                else
                    pgp.MovingGrip2 = true;
            }
        }

        void ITouchDestination.ProcessManipulation(TouchManipulation mp)
        {
            var host = HostControl;
            var pgp = Parent as PageGridPanel;
            if (pgp != null)
            {
                if (mp.End)
                {
                    if (!_isGrip2)
                        pgp.MovingGrip1 = false;
                    else
                        pgp.MovingGrip2 = false;
                }
                else
                {
                    var deltaX = mp.OriginX * DxConst.DpiK - _clickedX;
                    var deltaY = mp.OriginY * DxConst.DpiK - _clickedY;
                    // Bounds follow the finger from where the drag began; a finger moved by (5,
                    // -8) offsets the start bounds by (5, -8).
                    Bounds = RectF.Offset(_srcBounds, deltaX, deltaY);
                    pgp.OnGripMoved(_isGrip2, (PixelLeft + PixelRight) / 2, PixelTop);
                }
                host.Invalidate();
            }
        }

        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            // Every pointer event is marked handled; movement arrives through the touch
            // manipulation calls instead.
            e.Handled = true;
        }

        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            var rectS = Bounds;
            rectS.Offset(offsetX, offsetY);

            var host = HostControl;
            // A grip crossing the clip vertically is checked against the panel's parent. It is
            // skipped if its top is above that parent, or if its bottom extends more than half its
            // height minus the inner radius below it; for example, a 25-pixel-tall grip at DpiK 1
            // may extend 3.5.
            if (rectS.Bottom > clipRect.Bottom || rectS.Top < clipRect.Top)
            {
                var pgp = Parent as PageGridPanel;
                if (pgp != null && pgp.Parent != null)
                {
                    RectF rectPgp;
                    host.GetElementBounds(pgp.Parent, false, out rectPgp);
                    float prefBottom = rectS.Height * 0.5f - GripInnerRadius * DxConst.DpiK;
                    if (rectS.Bottom > rectPgp.Bottom + prefBottom || rectS.Top < rectPgp.Top)
                        return;
                }
            }

            clipRect.IntersectFast(ref rectS);
            if (clipRect.HasSpace)
            {
                var fvp = (FlexViewerPane)host;
                var dc = host.DeviceContext;
                var pb = host.SolidBrush;
                Point2F center = rectS.Center;

                // A zero alpha in either colour skips that part of the drawing.
                if (fvp.TouchGripBackColor.A != 0)
                {
                    pb.SetColor(new ColorF(fvp.TouchGripBackColor));
                    Ellipse circle = new Ellipse(center, rectS.Width / 2, rectS.Height / 2);
                    dc.FillEllipse(circle, pb);
                }

                if (fvp.TouchGripBorderColor.A != 0)
                {
                    pb.SetColor(new ColorF(fvp.TouchGripBorderColor));
                    var gripInnerDiameter = GripInnerRadius * DxConst.DpiK;
                    Ellipse circle = new Ellipse(center, gripInnerDiameter, gripInnerDiameter);
                    var strokeWidth = DxConst.DpiK * 2;
                    dc.DrawEllipse(circle, pb, strokeWidth);

                    // The tick runs from the top edge down 3 * DpiK, using the same stroke as the
                    // ring.
                    var p1 = new Point2F(center.X, rectS.Top);
                    var p2 = new Point2F(center.X, rectS.Top + DxConst.DpiK * 3);
                    dc.DrawLine(p1, p2, pb, strokeWidth);
                }
            }
        }
    }
}
