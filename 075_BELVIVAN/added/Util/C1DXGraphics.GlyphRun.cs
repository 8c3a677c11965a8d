// The glyph-run part of this edition's Direct2D back end (C1DXGraphics), in no part: the override of
// C1Graphics.DrawGlyphRun that the text layout (C1DXTextLayout) calls for each run of shaped glyphs, written from that
// caller and from the back end's DrawGlyphs (which builds the same DWRITE_GLYPH_RUN for a font cache face), after the
// WinForms edition's (095_C1/added/Util/C1DXGraphics.GlyphRun.cs) with this edition's colour. The run is drawn on the
// device context with the run's DirectWrite font face at the run's em size, its baseline raised by the range's
// baseline offset (super/subscript), as the GDI+ back end places it.
using System;
using C1.Util.DX;
using C1.Util.DX.Direct2D;

namespace BELVIVAN.Document.Util
{
    public partial class C1DXGraphics
    {
        /// <summary>
        /// Draws a series of glyphs with its baseline origin at the specified location.
        /// </summary>
        public override unsafe void DrawGlyphRun(double baselineOriginX, double baselineOriginY, int glyphCount, IntPtr glyphIndices, IntPtr glyphAdvances, IntPtr glyphOffsets, IntPtr clusterMap,
            System.Windows.Media.Color foreColor, IC1TextRange range, C1TextLayout textLayout, string text)
        {
            if (glyphCount <= 0)
                return;
            DWRITE_GLYPH_RUN glyphRun = new DWRITE_GLYPH_RUN
            {
                FontFace = range.GetFontFacePtr(),
                FontEmSize = range.FontEmSize,
                GlyphCount = glyphCount,
                GlyphIndices = glyphIndices,
                GlyphAdvances = glyphAdvances,
                GlyphOffsets = glyphOffsets,
                IsSideways = (Bool)range.IsSideways,
                BidiLevel = range.BidiLevel
            };
            uint argb = ((uint)foreColor.A << 24) | ((uint)foreColor.R << 16) | ((uint)foreColor.G << 8) | foreColor.B;
            SolidBrush.SetColor(WpfDirect2D.ToColorF(argb));
            Point2F origin = new Point2F((float)baselineOriginX, (float)(baselineOriginY - range.GetBaseLineOffset()));
            _context.DrawGlyphRun(origin, new IntPtr(&glyphRun), SolidBrush, C1.Util.DX.DirectWrite.MeasuringMode.Natural);
        }
    }
}
