/*
 * Wraps another drawing device and works in a scaled coordinate space. Measured sizes are
 * multiplied by the X and Y scales, and coordinates passed to drawing calls are divided by them
 * before forwarding, so a measured size drawn back lands at device size.
 */
using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
    internal sealed class ScalingDrawingDevice : IDrawingDevice
    {
        private readonly IDrawingDevice _dc;
        private readonly double _scaleX;
        private readonly double _scaleY;

        public ScalingDrawingDevice(IDrawingDevice dc, double scaleX, double scaleY)
        {
            _dc = dc;
            _scaleX = scaleX;
            _scaleY = scaleY;
        }

        public Size MeasureString(string text)
        {
            Size size = _dc.MeasureString(text);
            return new Size(size.Width * _scaleX, size.Height * _scaleY);
        }

        public void FillRectangle(Rect bounds)
        {
            // Here a zero X scale is treated as 1 for both X and width.
            _dc.FillRectangle(new Rect(bounds.X /(_scaleX == 0 ? 1 : _scaleX), bounds.Y / _scaleY, bounds.Width / (_scaleX == 0 ? 1 : _scaleX), bounds.Height / _scaleY));
        }

        public void DrawString(string text, Point point)
        {
            _dc.DrawString(text, new Point(point.X / _scaleX, point.Y / _scaleY));
        }

        public void FillPolygon(Point[] bounds)
        {
            Point[] scaledBounds = new Point[bounds.Length];
            for (int i = 0; i < bounds.Length; i++)
            {
                Point b = bounds[i];
                scaledBounds[i] = new Point(b.X / _scaleX, b.Y / _scaleY);
            }
            _dc.FillPolygon(scaledBounds);
        }

        public void DrawEllipse(Point center, double rx, double ry, double width)
        {
            // The stroke width is divided by the mean of the two scales; for example, scales 2 and
            // 4 turn width 3 into 1.
            _dc.DrawEllipse(new Point(center.X / _scaleX, center.Y / _scaleY), rx / _scaleX, ry / _scaleY, width / ((_scaleX + _scaleY) / 2));
        }

        public void DrawRectangle(Rect bounds, int strokeThickness, Color stroke)
        {
            _dc.DrawRectangle(new Rect(bounds.X / _scaleX, bounds.Y / _scaleY, bounds.Width / _scaleX, bounds.Height / _scaleY), strokeThickness, stroke);
        }

        /// <summary>
        /// Nothing is released, and the wrapped device is not disposed here.
        /// </summary>
        public void Dispose() { }
    }
}
