// Written for the build from the callers of the metafile drawing: 217's PDF exporter (src/FenleVel/Export/PDF.cs),
// which draws each page metafile with DrawMetafile and looks at its comment records through CustomCallback, and the
// metafile converter (src/PdfMetafileConverter.cs), which draws a metafile nested in another the same way and plays
// records against the document's reference DC. The converter plays the records in points at the metafile's own
// resolution; DrawMetafile scales them to the rectangle (the converter's factors) and moves them there (a "cm" on the
// page, and the same offset for the rectangles of links and bookmarks, which lie outside the page's content).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using C1.Win.Parsing;

namespace C1.Pdf
{
    /// <summary>
    /// Looks at a record of a metafile being drawn before the converter plays it; true when it handled the record.
    /// </summary>
    internal delegate bool PdfMetafileCallback(C1PdfDocument doc, PdfMetafileConverter converter, EmfPlusRecordType recordType, int flags, BinaryReader br);

    public partial class C1PdfDocument
    {
        /// <summary>The device context metafiles are converted against (null: the screen's, for each metafile).</summary>
        internal ReferenceDC _refDC;

        /// <summary>Gets or sets what looks at each record of a metafile being drawn before it is played (null: nothing).</summary>
        internal PdfMetafileCallback CustomCallback { get; set; }

        /// <summary>
        /// Gets or sets whether the EMF+ records of a metafile that has them are played; otherwise such a metafile is
        /// converted to plain EMF first. False by default.
        /// </summary>
        public bool ParseEmfPlus { get; set; }

        /// <summary>
        /// Draws a metafile's records as PDF drawing, stretched to a rectangle and clipped to <paramref name="clip"/>
        /// (none when empty).
        /// </summary>
        /// <param name="mf">The metafile.</param>
        /// <param name="rc">Where the metafile's frame goes, in points from the top-left corner of the page.</param>
        /// <param name="clip">The area drawing is kept to.</param>
        /// <param name="emfPlus">Whether the metafile has EMF+ records (played when <see cref="ParseEmfPlus"/> is set).</param>
        /// <param name="unit">The unit the metafile's page is in.</param>
        public void DrawMetafile(Metafile mf, RectangleF rc, RectangleF clip, bool emfPlus, GraphicsUnit unit)
        {
            if (mf == null)
                throw new ArgumentNullException("mf");
            MetafileHeader header = mf.GetMetafileHeader();
            float dpiX = header.DpiX > 0 ? header.DpiX : 96, dpiY = header.DpiY > 0 ? header.DpiY : 96;
            var size = new SizeF(header.Bounds.Width * 72 / dpiX, header.Bounds.Height * 72 / dpiY);
            if (size.Width <= 0 || size.Height <= 0 || rc.Width == 0 || rc.Height == 0)
                return;
            var converter = new PdfMetafileConverter(this);
            converter._xFactor = rc.Width / size.Width;
            converter._yFactor = rc.Height / size.Height;
            converter.SetPageUnit(unit);
            // The frame's top-left corner goes to the rectangle's: in PDF space, x moves right and y down the page.
            float dx = rc.X - header.Bounds.X * 72 / dpiX * converter._xFactor;
            float dy = -(rc.Y - header.Bounds.Y * 72 / dpiY * converter._yFactor);
            BeginDraw();
            if (!clip.IsEmpty)
            {
                RectangleF c = ConvertCoordinates(clip);
                Write("{0} {1} {2} {3} re\r\nW\r\nn\r\n", FmtDouble(c.X), FmtDouble(c.Y), FmtDouble(c.Width), FmtDouble(c.Height));
            }
            Write("1 0 0 1 {0} {1} cm\r\n", FmtDouble(dx), FmtDouble(dy));
            try
            {
                converter.Render(mf, false, new float[] { 1, 1, dx, dy }, emfPlus && ParseEmfPlus);
            }
            finally
            {
                // A path the metafile left unpainted is dropped, and a clip path it left in force is closed.
                FillStrokeInternal(false, false, false, System.Drawing.Drawing2D.FillMode.Alternate, false);
                if (_stopPathClip)
                {
                    Write("Q EMC\r\n");
                    _stopPathClip = false;
                }
                EndDraw();
            }
        }
    }
}
