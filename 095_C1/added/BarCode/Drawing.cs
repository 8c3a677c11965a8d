// The WinForms edition of the barcode engine's drawing contract and caption alignment, as the document
// engine's barcode renderer (BarcodeExRenderer, BarcodeOptions) uses them: the same device as 156's WPF
// edition, over the document geometry (C1.Win.Interop) and GDI+ colour instead of WPF's.
using Color = System.Drawing.Color;
using Point = C1.Win.Interop.Point;
using Rect = C1.Win.Interop.Rect;
using Size = C1.Win.Interop.Size;

namespace C1.BarCode
{
    /// <summary>
    /// The surface the barcode engine measures captions on and draws bars, modules and captions to.
    /// </summary>
    public interface IDrawingDevice
    {
        Size MeasureString(string text);
        void FillRectangle(Rect bounds);
        void DrawRectangle(Rect bounds, int strokeThickness, Color stroke);
        void DrawString(string text, Point point);
        void FillPolygon(Point[] bounds);
        void DrawEllipse(Point center, double rx, double ry, double width);
    }

    /// <summary>
    /// Horizontal alignment of the barcode caption.
    /// </summary>
    public enum TextAlignment
    {
        Left,
        Center,
        Right
    }
}
