// The text output of the DirectWrite export surface (C1DXExportGraphics), in no part: written from its callers
// (DrawGlyphRun and DrawGlyphs, which hand each run over with its font, style, colour and advances) and its
// override in the HTML back end (C1HtmlGraphics.DrawText). Each export back end that writes text writes the run in its
// own format.
using C1.Util.DX.DirectWrite;
using Point = C1.Win.Interop.Point;
using Color = System.Drawing.Color;

namespace C1.Win.Document.Util
{
    public abstract partial class C1DXExportGraphics
    {
        /// <summary>
        /// Writes a run of text.
        /// </summary>
        /// <param name="pt">The baseline origin of the run.</param>
        /// <param name="text">The text.</param>
        /// <param name="fontName">The font family name.</param>
        /// <param name="fontSize">The em size.</param>
        /// <param name="weight">The font weight.</param>
        /// <param name="stretch">The font stretch.</param>
        /// <param name="italic">Whether the text is italic.</param>
        /// <param name="decor">The text decorations.</param>
        /// <param name="color">The text colour.</param>
        /// <param name="advances">The advances of the glyphs.</param>
        /// <param name="panose">The PANOSE classification of the font.</param>
        /// <param name="vertical">Whether the glyphs are rotated sideways.</param>
        /// <param name="bidiLevel">The bidirectional level (odd for right-to-left).</param>
        /// <param name="offset">The horizontal offset of the run.</param>
        /// <remarks>A back end that writes glyph runs itself (GcPdf's, which overrides DrawGlyphs) has no text output.</remarks>
        protected virtual void DrawText(Point pt, string text, string fontName, float fontSize, C1FontWeight weight, C1FontStretch stretch, bool italic, C1TextDecoration decor, Color color, float[] advances, byte[] panose, bool vertical, int bidiLevel, double offset)
        {
            throw new System.NotSupportedException(GetType().Name + " draws glyph runs, not text.");
        }
    }
}
