// The page parser's side of PdfGraphicsState (src/_GraphicsState.cs holds the writer's side: blend mode
// and opacity): the rest of the graphics state that q saves and Q restores, written from the parser's calls.
using C1.Pdf.Reader;
using C1.Win.Interop;

namespace C1.Pdf
{
    internal partial class PdfGraphicsState
    {
        public Matrix Matrix = Matrix.Identity;
        public PdfTextState TextState = PdfTextState.Default;
        public PdfColor FillColor = new PdfColor { ColorSpace = ColorSpace.Gray, Color = C1Colors.Black };
        public PdfColor StrokeColor = new PdfColor { ColorSpace = ColorSpace.Gray, Color = C1Colors.Black };
        public double LineWidth = 1;
        public PdfLineCapStyle LineCapStyle;
        public PdfLineJoinStyle LineJoinStyle;
        public double MiterLimit = 10;
        public double LineDashPhase;
        public float[] LineDashPattern;
        public int ClipPathCount;

        public PdfGraphicsState Clone()
        {
            return (PdfGraphicsState)MemberwiseClone();
        }
    }
}
