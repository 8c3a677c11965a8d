// The GDI+ back end's smoothing mode as this edition's C1Graphics takes it (Util.SmoothingMode, whose values are
// GDI+'s): C1GdiGraphics' Set/GetSmoothingMode (075's file, written where the base took GDI+'s mode) read and set the
// graphics' mode through this property (the build step reads "_graphics.SmoothingMode" there as GdiSmoothingMode).
namespace BELVIVAN.Document.Util
{
    public partial class C1GdiGraphics
    {
        private SmoothingMode GdiSmoothingMode
        {
            get { return (SmoothingMode)(int)_graphics.SmoothingMode; }
            set { _graphics.SmoothingMode = (System.Drawing.Drawing2D.SmoothingMode)(int)value; }
        }
    }
}
