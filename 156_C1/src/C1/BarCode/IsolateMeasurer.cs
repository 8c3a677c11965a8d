/*
 * Wraps another drawing device so text can be measured without drawing anything. MeasureString
 * forwards to the wrapped device, and every drawing call is an empty method.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
    /// <summary>
    /// Class IsolateMeasurer is able to measure strings.
    /// </summary>
    internal class IsolateMeasurer : IDrawingDevice
    {
        private readonly IDrawingDevice _device;

        public IsolateMeasurer(IDrawingDevice device)
        {
            // A null device is rejected at once, since MeasureString would otherwise fail later.
            if (device == null)
                throw new ArgumentNullException("device");
            _device = device;
        }

        public Size MeasureString(string text)
        {
            return _device.MeasureString(text);
        }

        public void FillRectangle(Rect bounds) { }

        public void DrawString(string text, Point point) { }

        public void FillPolygon(Point[] bounds) { }

        public void DrawEllipse(Point center, double rx, double ry, double width) { }

        public void DrawRectangle(Rect bounds, int strokeThickness, Color stroke) { }
    }
}
