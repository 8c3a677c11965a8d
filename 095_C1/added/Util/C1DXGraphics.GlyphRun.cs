// The glyph-run part of the Direct2D back end (C1DXGraphics), in no part: the override of C1Graphics.DrawGlyphRun
// that the text layout (C1DXTextLayout) calls for each run of shaped glyphs, written from that caller and from the
// back end's DrawGlyphs (which builds the same DWRITE_GLYPH_RUN for a font cache face). The run is drawn on the
// device context with the run's DirectWrite font face at the run's em size, on the baseline the layout gives (the
// range's baseline offset is its ascent, which only the GDI+ back end subtracts: GDI+ draws text from its top).
using System;
using C1.Util.DX;
using C1.Util.DX.Direct2D;

namespace C1.Win.Document.Util
{
    public partial class C1DXGraphics
    {
        /// <summary>
        /// Draws a series of glyphs with its baseline origin at the specified location.
        /// </summary>
        /// <param name="baselineOriginX">The horizontal coordinate of the glyph run's baseline origin.</param>
        /// <param name="baselineOriginY">The vertical coordinate of the glyph run's baseline origin.</param>
        /// <param name="glyphCount">The number of glyphs to draw.</param>
        /// <param name="glyphIndices">The glyph indices (glyphCount 16-bit values).</param>
        /// <param name="glyphAdvances">The glyph advances (glyphCount floats).</param>
        /// <param name="glyphOffsets">The glyph offsets (glyphCount pairs of floats).</param>
        /// <param name="clusterMap">The cluster map of the run's characters (not needed to draw).</param>
        /// <param name="foreColor">The colour of the glyphs.</param>
        /// <param name="range">The text range that supplies the font face, em size and direction.</param>
        /// <param name="textLayout">The <see cref="C1TextLayout"/> drawing the run.</param>
        /// <param name="text">The text represented by the glyphs.</param>
        public override unsafe void DrawGlyphRun(double baselineOriginX, double baselineOriginY, int glyphCount, IntPtr glyphIndices, IntPtr glyphAdvances, IntPtr glyphOffsets, IntPtr clusterMap,
            System.Drawing.Color foreColor, IC1TextRange range, C1TextLayout textLayout, string text)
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
            SolidBrush.SetColor(new ColorF(foreColor));
            Point2F origin = new Point2F((float)baselineOriginX, (float)baselineOriginY);
            _context.DrawGlyphRun(origin, new IntPtr(&glyphRun), SolidBrush, C1.Util.DX.DirectWrite.MeasuringMode.Natural);
        }
    }
}
