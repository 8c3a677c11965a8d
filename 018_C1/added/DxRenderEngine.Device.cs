// The members of the Direct2D render engine (src/Win/Chart/DxRenderEngine.cs) that no part holds: making
// the device resources for the control's window, and the pie and donut segments of IRenderEngine.
using System;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using DXPixelFormat = C1.Util.DX.DXGI.Format;

namespace C1.Win.Chart
{
    internal partial class DxRenderEngine
    {
        /// <summary>
        /// Makes the device, its context and the swap chain of the window hwnd, whose back buffer (the
        /// control's size) becomes the context's target.
        /// </summary>
        private void CreateDeviceResources(IntPtr hwnd)
        {
            // A second call (the handle came after a lazy creation in BeginDraw) replaces the first.
            this.DiscardDeviceResources();

            _d2dDevice = C1.Util.DX.Direct2D.Device.Create(_d2dFactory);
            _d2dContext = _d2dDevice.CreateDeviceContext();
            _swapChain = _dxgiFactory.CreateSwapChainForHwnd(hwnd, _ctrl.Width, _ctrl.Height, DXPixelFormat.B8G8R8A8Unorm);

            // ResizeContent builds the target on the back buffer only for a size other than the stored one.
            _vpWidth = -1;
            ResizeContent(_ctrl.Width, _ctrl.Height);
            _contentResized = false;
            _deviceResourcesCreated = true;
        }

        public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
        {
            if (radius < 1)
                return;
            // A full circle is an ellipse, with no radius line.
            if (Math.Abs(sweep) >= 2 * Math.PI)
            {
                DrawEllipse(cx, cy, radius, radius);
                return;
            }
            var path = _d2dFactory.CreatePathGeometry();
            var skn = path.Open();
            skn.BeginFigure(new Point2F((float)cx, (float)cy), FigureBegin.Filled);
            skn.AddLines(Arc(cx, cy, radius, angle, sweep));
            skn.EndFigure(FigureEnd.Closed);
            skn.Close();
            DXUtil.Dispose(ref skn);
            FillAndStroke(path);
            DXUtil.Dispose(ref path);
        }

        public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep)
        {
            if (radius < 1)
                return;
            // The outer arc forward, then the inner arc back.
            var outer = Arc(cx, cy, radius, angle, sweep);
            var inner = Arc(cx, cy, innerRadius, angle + sweep, -sweep);
            var pts = new Point2F[outer.Length + inner.Length];
            outer.CopyTo(pts, 0);
            inner.CopyTo(pts, outer.Length);

            var path = _d2dFactory.CreatePathGeometry();
            var skn = path.Open();
            skn.BeginFigure(new Point2F((float)(cx + innerRadius * Math.Cos(angle)), (float)(cy + innerRadius * Math.Sin(angle))), FigureBegin.Filled);
            skn.AddLines(pts);
            skn.EndFigure(FigureEnd.Closed);
            skn.Close();
            DXUtil.Dispose(ref skn);
            FillAndStroke(path);
            DXUtil.Dispose(ref path);
        }

        /// <summary>
        /// Points of an arc of the circle (cx, cy, radius) from angle over sweep (radians, clockwise on
        /// the screen), about one every two degrees.
        /// </summary>
        private static Point2F[] Arc(double cx, double cy, double radius, double angle, double sweep)
        {
            int n = Math.Max(2, (int)Math.Ceiling(Math.Abs(sweep) / (Math.PI / 90)));
            var pts = new Point2F[n + 1];
            for (int i = 0; i <= n; i++)
            {
                double a = angle + sweep * i / n;
                pts[i] = new Point2F((float)(cx + radius * Math.Cos(a)), (float)(cy + radius * Math.Sin(a)));
            }
            return pts;
        }

        // Segments are filled first and outlined over the fill, as the GDI+ engine draws them.
        private void FillAndStroke(PathGeometry path)
        {
            if (_fill != null)
                _d2dContext.FillGeometry(path, _fill);
            if (_stroke != null)
                _d2dContext.DrawGeometry(path, _stroke, _strokeThickness, _strokeStyle);
        }
    }
}
