// Unit conversions the fragments, pages and graphics call on a text measurement context (C1Graphics is
// one): document units to device pixels at the context's resolution and back; and the rectangle deflation
// by spacing, padding and borders. Written from their callers; the conversions are 075's Unit.Convert.
using C1.Win.Interop;
using C1.Win.Document.Util;

namespace C1.Win.Document
{
    internal static partial class MeasurementExtensions
    {
        public static double ToPixelsX(this IC1TextMeasurementContext tmc, double value, UnitTypeEnum units)
        {
            return Unit.Convert(value, units, tmc.DpiX);
        }

        public static double ToPixelsY(this IC1TextMeasurementContext tmc, double value, UnitTypeEnum units)
        {
            return Unit.Convert(value, units, tmc.DpiY);
        }

        public static double FromPixelsX(this IC1TextMeasurementContext tmc, double value, UnitTypeEnum units)
        {
            return Unit.Convert(value, tmc.DpiX, units);
        }

        public static double FromPixelsY(this IC1TextMeasurementContext tmc, double value, UnitTypeEnum units)
        {
            return Unit.Convert(value, tmc.DpiY, units);
        }

        public static Point ToPixels(this IC1TextMeasurementContext tmc, Point value, UnitTypeEnum units)
        {
            return new Point(tmc.ToPixelsX(value.X, units), tmc.ToPixelsY(value.Y, units));
        }

        public static Rect ToPixels(this IC1TextMeasurementContext tmc, Rect value, UnitTypeEnum units)
        {
            return new Rect(tmc.ToPixelsX(value.X, units), tmc.ToPixelsY(value.Y, units), tmc.ToPixelsX(value.Width, units), tmc.ToPixelsY(value.Height, units));
        }

        public static Thickness ToPixels(this IC1TextMeasurementContext tmc, Thickness value, UnitTypeEnum units)
        {
            return new Thickness(tmc.ToPixelsX(value.Left, units), tmc.ToPixelsY(value.Top, units), tmc.ToPixelsX(value.Right, units), tmc.ToPixelsY(value.Bottom, units));
        }

        public static Point FromPixels(this IC1TextMeasurementContext tmc, Point value, UnitTypeEnum units)
        {
            return new Point(tmc.FromPixelsX(value.X, units), tmc.FromPixelsY(value.Y, units));
        }

        public static Rect FromPixels(this IC1TextMeasurementContext tmc, Rect value, UnitTypeEnum units)
        {
            return new Rect(tmc.FromPixelsX(value.X, units), tmc.FromPixelsY(value.Y, units), tmc.FromPixelsX(value.Width, units), tmc.FromPixelsY(value.Height, units));
        }

        public static C1CaretCoords FromPixels(this IC1TextMeasurementContext tmc, C1CaretCoords value, UnitTypeEnum units)
        {
            return new C1CaretCoords(tmc.FromPixels(value.Min, units), tmc.FromPixels(value.Max, units));
        }

        /// <summary>Shrinks the rectangle by the thickness on each side (not below zero size).</summary>
        public static void Deflate(this ref Rect rect, Thickness thickness)
        {
            rect.X += thickness.Left;
            rect.Y += thickness.Top;
            rect.Width = System.Math.Max(0, rect.Width - thickness.Left - thickness.Right);
            rect.Height = System.Math.Max(0, rect.Height - thickness.Top - thickness.Bottom);
        }
    }

    /// <summary>The colour test the shapes (075's RenderShape.cs) call.</summary>
    internal static class ColorEx
    {
        public static bool IsTransparent(System.Drawing.Color color)
        {
            return C1Colors.IsTransparent(color);
        }
    }
}
