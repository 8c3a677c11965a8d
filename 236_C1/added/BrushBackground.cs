using System.Drawing;
using C1.Win.Document;
using C1.Win.Document.Util;

namespace C1.Win.FlexReport.FlexDesigner
{
    // A background given by a brush alone, as the document's graphics draw it (C1Graphics.DrawBackground): no colour of
    // its own, so the brush fills the bounds; no image. The designer draws a report object's background brush through it
    // (VisualObjectDesigner), where the other edition's graphics took the brush itself.
    internal sealed class BrushBackground : IC1Background
    {
        private readonly C1Brush _brush;

        public BrushBackground(C1Brush brush)
        {
            _brush = brush;
        }

        public Color GetColor()
        {
            return Color.Empty;
        }

        public C1Brush GetBrush()
        {
            return _brush;
        }

        public C1Image GetImage()
        {
            return null;
        }

        public IImageAlign GetImageAlign()
        {
            return null;
        }
    }
}
