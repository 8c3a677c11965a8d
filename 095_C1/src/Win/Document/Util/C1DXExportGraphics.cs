using System;
using System.Drawing;
using C1.Util;
using System.Runtime.InteropServices;
using C1.Win.Interop;
using C1.Win.Document;
using C1.Win;
using C1.Util.DX.DirectWrite;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Color = System.Drawing.Color;

namespace C1.Win.Document.Util
{
    /// <summary>
    /// Hidden class for internal purposes.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract partial class C1DXExportGraphics : C1Graphics, IC1DXTextLayoutOwner
    {
        #region fields

        private protected C1DXGraphics m_DXGraphics;

        #endregion

        /// <summary>
        /// Initializes a new instance of <see cref="C1DXExportGraphics"/>.
        /// </summary>
        public C1DXExportGraphics()
        {
            // The text layout is the one owned by m_DXGraphics rather than a separate instance, so
            // both fields refer to the same layout object.
            m_DXGraphics = new C1DXGraphics();
            m_TextLayout = m_DXGraphics.TextLayout;
        }

        #region Utils

        /// <summary>
        /// Calculates bounds representation for another resolution.
        /// </summary>
        /// <param name="value">Source bounds.</param>
        /// <param name="fromDpiX">Source horizontal resolution.</param>
        /// <param name="fromDpiY">Source vertical resolution.</param>
        /// <param name="toDpiX">Destination horizontal resolution.</param>
        /// <param name="toDpiY">Destination vertical resolution.</param>
        /// <returns>Destination bounds</returns>
        protected Rect Convert(Rect value, double fromDpiX, double fromDpiY, double toDpiX, double toDpiY)
        {
            // Each coordinate is divided by the source DPI and multiplied by the target DPI: X =
            // 96 at 96 DPI becomes 72 at 72 DPI. A zero source DPI yields infinity or NaN rather
            // than an exception, since this is double arithmetic.
            return new Rect(
                value.X / fromDpiX * toDpiX,
                value.Y / fromDpiY * toDpiY,
                value.Width / fromDpiX * toDpiX,
                value.Height / fromDpiY * toDpiY);
        }
        #endregion

        #region RenderFragment support

        /// <summary>
        /// Allows to get the RenderFragment background color.
        /// </summary>
        /// <param name="rf">The fragment to process.</param>
        /// <returns>Fragment RenderFragment color.</returns>
        protected System.Drawing.Color GetBackColor(RenderFragment rf)
        {
            // The walk starts at the parent, so the fragment's own style is never consulted; a
            // fragment without a parent yields transparent at once.
            while (rf.ParentFragment != null)
            {
                rf = rf.ParentFragment;

                Style style = rf.RenderObject.Style;
                Color res = style.BackColor;
                // For each ancestor, a visible BackColor wins over its brush.
                if (!C1Colors.IsTransparent(res))
                    return res;
                else
                {
                    // A solid brush counts only if its color is visible; otherwise the walk goes
                    // on to the next ancestor.
                    var br = style.Brush as C1SolidBrush;
                    if (null != br)
                    {
                        if (!C1Colors.IsTransparent(br.Color))
                            return br.Color;
                    }
                    else if (null != style.Brush)
                    {
                        // Any other brush type has no single color, so the search stops here and
                        // reports transparent instead of looking further up.
                        return C1Colors.Transparent;
                    }
                }
            }

            return C1Colors.Transparent;
        }

        /// <summary>
        /// Returns image to be rendered instead of rich text.
        /// </summary>
        /// <param name="measurementGraphics">The source image for text measurements only.</param>
        /// <param name="rtf">Source rich text.</param>
        /// <param name="firstCharIndex">The index of the first character to be included.</param>
        /// <param name="length">Text length to calculate inclusive.</param>
        /// <param name="bounds">The bounds of the Rtf representation.</param>
        /// <param name="detectUrls">true if URLs should be detected in the text.</param>
        /// <returns>Png bytes representing source rich text.</returns>
        protected C1Image GetRtfImage(Graphics measurementGraphics, string rtf, int firstCharIndex, int length, Rect bounds, bool detectUrls)
        {
            byte[] bytes = C1RichText.GetRtfMetafileBytes(measurementGraphics, rtf, firstCharIndex, length, bounds, detectUrls);
            // A null byte array means no metafile was produced, and the caller gets null instead
            // of an image.
            return bytes == null ? null : new C1Image(bytes, C1ImageFormat.Emf);
        }
        #endregion

        #region Objects Creation

        /// <summary>
        /// Returns an image filled with the specified brush.
        /// </summary>
        /// <param name="brush">The brush.</param>
        /// <param name="dpi">The dpi.</param>
        /// <param name="size">The size.</param>
        /// <returns></returns>
        protected C1Image GetBrushImage(C1Brush brush, Point dpi, Size size)
        {
            C1Image image;
            // DirectX rendering is preferred; GDI+ fills a bitmap only when DX is unavailable.
            if (Utils.IsDXAvailable())
            {
                using (var dxgr = new C1DXGraphics())
                {
                    dxgr.BeginGetImage(size, dpi);
                    dxgr.FillRectangle(brush, new Rect(Utils.ZeroPoint, size));
                    image = dxgr.EndGetImage(false);
                } // dxgr.Dispose()
            }
            else
            {
                // Fractional sizes are rounded to the nearest pixel: 10.4 becomes 10 and 10.5
                // becomes 11. A size below 0.5 rounds to zero, which the Bitmap constructor
                // rejects with ArgumentException.
                using (var bitmap = new Bitmap((int)(size.Width + 0.5), (int)(size.Height + 0.5)))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        using (var gdigr = new C1GdiGraphics(g))
                            gdigr.FillRectangle(brush, new Rect(Utils.ZeroPoint, size));
                    } // g.Dispose()
                    // The image is built while the bitmap is still alive, before the using block
                    // disposes it.
                    image = new C1Image(bitmap);
                } // bitmap.Dispose()
            }
            return image;
        }
        #endregion

        #region Dispose support

        /// <summary>
        /// Releases the unmanaged resources used and optionally releases the managed
        /// resources.
        /// </summary>
        /// <param name="disposing">
        /// Indicates whether to release both unmanaged and managed resources or just 
        /// the unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The base is disposed first. The DX graphics object is released only on explicit
            // disposal, and the field is nulled so a second call does nothing.
            base.Dispose(disposing);

            if (disposing)
            {
                if (m_DXGraphics != null)
                {
                    m_DXGraphics.Dispose();
                    m_DXGraphics = null;
                }
            }
        }
        #endregion

        #region Other utils
        internal static int MakeOpenTypeTag(string tag)
        {
            // The tag must be exactly four characters, such as "head" or "OS/2"; any other length
            // throws.
            if (tag.Length != 4)
                throw new ArgumentException();

            return MakeOpenTypeTag(tag[0], tag[1], tag[2], tag[3]);
        }

        internal static int MakeOpenTypeTag(char a, char b, char c, char d)
        {
            // The first character goes into the lowest byte: "OS/2" ('O' 0x4F, 'S' 0x53, '/' 0x2F,
            // '2' 0x32) packs to 0x322F534F. Each character is expected to fit in one byte; wider
            // values overlap the neighbouring bytes.
            return ((int)d << 24) | ((int)c << 16) | ((int)b << 8) | ((int)a);
        }
        #endregion

        #region Drawing x DirectWrite

        /// <summary>
        /// Called by the C1TextLayout in the end of the engine methods to draw glyph info.
        /// </summary>
        /// <param name="baselineOriginX">The x-coordinate of the baseline origin.</param>
        /// <param name="baselineOriginY">The y-coordinate of the baseline origin.</param>
        /// <param name="glyphCount">Number of glyphs to be rendered at the time</param>
        /// <param name="glyphIndices">A pointer to the UINT16 array of glyph indices.
        /// This array can be null if glyph advances and offset are also null.</param>
        /// <param name="glyphAdvances">A pointer to the FLOAT array of glyph advances in the same font size
        /// units as the glyph metrics.NOTE: These are absolute values; not relative like
        /// GlyphOffset defined below. This will only be null if both glyphAdvances and
        /// glyphOffsets are both null.</param>
        /// <param name="glyphOffsets">A pointer to the C1FontGlyphOffset array. This allows the
        /// glyphs to be offset from their natural position. This information can come from font
        /// variations, stretching, hinting effects, OpenType GPOS information or manual
        /// adjustment.
        /// Positive offsets progress in the positive x and y directions, which are right and
        /// down, respectively, for left-to-right text; and right and up for right-to-left text.
        /// This array can be set to null if no glyphs are offset from their original position.
        /// </param>
        /// <param name="charMap">A pointer to an array of UTF-16 code units, each of which might or might not be null-terminated.</param>
        /// <param name="foreColor">The foreground color.</param>
        /// <param name="format">Formatting info.</param>
        /// <param name="textLayout">The <see cref="C1TextLayout"/> obect calling.</param>
        /// <param name="text">The string text.</param>
        public override unsafe void DrawGlyphRun(double baselineOriginX, double baselineOriginY, int glyphCount, IntPtr glyphIndices, IntPtr glyphAdvances, IntPtr glyphOffsets, IntPtr charMap,
            System.Drawing.Color foreColor, IC1TextRange format, C1TextLayout textLayout, string text)
        {
            // The subset is fetched without glyph tables; only its names, style flags and Panose
            // are used below.
            var fontSubset = DXFontSubSet.GetFontSubSet(format.GetFontFace(), false);

            bool italic = format.DWFontStyle == C1FontStyle.Italic || format.DWFontStyle == C1FontStyle.Oblique;
            // Medium, DemiBold, Bold and ExtraBold count as bold; every other weight is treated as
            // regular.
            bool bold = false;
            switch (format.DWFontWeight)
            {
                case C1FontWeight.Medium:
                case C1FontWeight.DemiBold:
                case C1FontWeight.Bold:
                case C1FontWeight.ExtraBold:
                    bold = true;
                    break;
            }

            // When the requested style differs from the face's own flags, the subset's FontKey is
            // replaced with one carrying the requested bold and italic values.
            if (italic != fontSubset.FontItalic || bold != fontSubset.FontBold)
                fontSubset.FontKey = new FontKey(fontSubset.FontName, bold, italic);

            float[] advances = new float[glyphCount];
            // glyphAdvances must point to at least glyphCount floats; the copy reads exactly that
            // many.
            Marshal.Copy(glyphAdvances, advances, 0, glyphCount);

            var t = new Point(baselineOriginX, baselineOriginY);

            // Decorations are not passed through on this path.
            C1TextDecoration decor = C1TextDecoration.None;

            string strFontFamily = fontSubset.FontFamilyName;
            float fontEmSize = format.FontEmSize;
            C1FontWeight fontWeight = format.DWFontWeight;
            C1FontStretch fontStretch = format.DWFontStretch;
            // Italic comes from the subset's flags, while weight and stretch come from the format.
            bool isItalic = fontSubset.FontItalic || fontSubset.CoreFontItalic;
            byte[] panose = fontSubset.Panose;
            bool isSideways = format.IsSideways;
            // The trailing 0 sits where DrawGlyphs passes its offsetX.
            DrawText(t, text, strFontFamily, fontEmSize, fontWeight, fontStretch, isItalic, decor, foreColor, advances, panose, isSideways, format.BidiLevel, 0);
        }

        /// <summary>
        /// Called by the C1TextLayout in the end of the engine methods to draw glyph info.
        /// </summary>
        /// <param name="pt">The start point of the text (Used top-left as default for this engine)</param>
        /// <param name="glyphRun">Glyph run description.</param>
        /// <param name="glyphRunDescription">Characters into the original string.</param>
        /// <param name="color">The color.</param>
        /// <param name="measuringMode">Measuring mode.</param>
        /// <param name="fontName">Font family Name to use</param>
        protected virtual void DrawGlyphs(Point pt, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, Color color, MeasuringMode measuringMode, string fontName)
        {
            var fontSubset = DXFontSubSet.GetFontSubSet(glyphRun.FontFace, false);
            
            string text = glyphRunDescription.Text;
            float[] advances = glyphRun.Advances;

            C1TextDecoration decor = C1TextDecoration.None;

            // A null or empty name falls back to the face's family name.
            fontName = string.IsNullOrEmpty(fontName) ? fontSubset.FontFamilyName : fontName;
            float fontEmSize = glyphRun.FontSize;
            // Only Bold or Normal is produced here, from the subset flags; stretch is always
            // Normal.
            C1FontWeight fontWeight = fontSubset.FontBold || fontSubset.CoreFontBold ? C1FontWeight.Bold : C1FontWeight.Normal;
            C1FontStretch fontStretch = C1FontStretch.Normal;
            bool isItalic = fontSubset.FontItalic || fontSubset.CoreFontItalic;
            byte[] panose = fontSubset.Panose;
            bool isSideways = glyphRun.IsSideways;
            // Only the last glyph's AdvanceOffset is used; with no offsets the value is zero.
            float offsetX = (glyphRun.Offsets != null && glyphRun.Offsets.Length > 0) ? glyphRun.Offsets[glyphRun.Offsets.Length - 1].AdvanceOffset : 0;
            DrawText(pt, text, fontName, fontEmSize, fontWeight, fontStretch, isItalic, decor, color, advances, panose, isSideways, glyphRun.BidiLevel, offsetX);
        }
        #endregion

        #region Abstract overrides

        /// <summary>
        /// Creates a new instance of <see cref="C1TextLayout"/> class.
        /// </summary>
        /// <returns>Creates a new instance of <see cref="C1TextLayout"/> class.</returns>
        public override C1TextLayout CreateTextLayout()
        {
            // Each call creates a new layout with this object as its owner.
            return new C1DXTextLayout(this);
        }

        /// <summary>
        /// Renders the text that is formatted using rich text format.
        /// </summary>
        /// <param name="measurementGraphics">The source image for text measurements only.</param>
        /// <param name="rtf">Source rich text.</param>
        /// <param name="firstCharIndex">The index of the first character to be included.</param>
        /// <param name="length">Text length to calculate inclusive.</param>
        /// <param name="bounds">The bounds of the image.</param>
        /// <param name="detectUrls">true if URLs should be detected in the text.</param>
        /// <param name="backColor">The background color of the text.</param>
        public override void DrawRtf(Graphics measurementGraphics, string rtf, int firstCharIndex, int length, Rect bounds, bool detectUrls, System.Drawing.Color backColor)
        {
            C1Image img = GetRtfImage(measurementGraphics, rtf, firstCharIndex, length, bounds, detectUrls);
            if (img != null)
            {
                // note: DPI of the image corresponds to system dpi
                float x, y;
                Utils.GetSystemResolutionScaleFactors(out x, out y);
                // Only width and height are scaled; the origin stays as given. With a factor of
                // 1.5, a 100-wide bounds is drawn 150 wide. A null image draws nothing.
                Rect rect = new Rect(bounds.X, bounds.Y, bounds.Width * x, bounds.Height * y);
                DrawImage(img, rect, null, C1.Win.Document.ImageAlign.StretchImage);
            }
        }

        /// <summary>
        /// Gets graphics DPI in x direction.
        /// </summary>
        public override double DpiX => 96d;

        /// <summary>
        /// Gets graphics DPI in y direction.
        /// </summary>
        public override double DpiY => 96d;

        /// <summary>
        /// Gets the DirectWrite factory.
        /// </summary>
        public Factory Factory => m_DXGraphics.DWFactory;

        /// <summary>
        /// The explicit interface members return the same factory as the public property, and the
        /// default font matches C1DXTextMeasurementContext.DefaultFont.
        /// </summary>
        Factory IC1DXTextLayoutOwner.Factory => m_DXGraphics.DWFactory;

        string IC1DXTextLayoutOwner.DefaultFont => "Arial";

        /// <summary>
        /// This is a shared static array, so any change to its elements affects every owner using
        /// it.
        /// </summary>
        string[] IC1DXTextLayoutOwner.FallbackFonts => C1DXTextMeasurementContext.FallbackFonts;

        #endregion
    }
}
