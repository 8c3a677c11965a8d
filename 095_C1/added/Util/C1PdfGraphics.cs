// The PDF graphics back end, in no part: written from its callers (C1PdfFilter: created over a C1PdfDocument,
// told the page's scale, reset for each page, handed to C1Page.Draw; C1Graphics's abstract members). It writes PDF
// content operators into the current page of 116's C1PdfDocument. It works in device-independent units (1/96 inch):
// the filter wraps each page in a scale from those units to points, with the page's origin at the bottom left,
// so this back end turns y over about the page's height in points (as the document's own drawing does).
// Text goes out in the writer's standard fonts (WinAnsi: other characters are written as '?'), each character
// placed at the advance the text layout gave its glyphs; gradient brushes, metafiles and rich text go out as images.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using C1.Pdf;
using C1.Win.Interop;
using Color = System.Drawing.Color;
using Matrix = C1.Win.Interop.Matrix;
using Point = C1.Win.Interop.Point;
using Rect = C1.Win.Interop.Rect;
using Size = C1.Win.Interop.Size;

namespace C1.Win.Document.Util
{
    /// <summary>
    /// Draws the document engine's pages into a <see cref="C1PdfDocument"/>.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class C1PdfGraphics : C1Graphics, IC1DXTextLayoutOwner
    {
        private C1PdfDocument _pdf;
        private C1.Util.DX.DirectWrite.Factory _dwFactory;
        private Matrix _transform = Matrix.Identity;
        private double _scaleX = 1, _scaleY = 1;
        private SmoothingMode _smoothingMode;

        /// <summary>
        /// Creates the back end over a document; drawing goes to the document's current page.
        /// </summary>
        public C1PdfGraphics(C1PdfDocument pdf)
        {
            if (pdf == null)
                throw new ArgumentNullException("pdf");
            _pdf = pdf;
            _dwFactory = C1.Util.DX.DirectWrite.Factory.Create(C1.Util.DX.DirectWrite.FactoryType.Shared);
            m_TextLayout = (C1DXTextLayout)CreateTextLayout();
        }

        /// <summary>Gets the document drawn into.</summary>
        public C1PdfDocument PdfDocument
        {
            get { return _pdf; }
        }

        /// <summary>
        /// Sets the scale from this back end's units to the page's points (0.75 for 96 units an inch).
        /// </summary>
        public void PageScale(double scaleX, double scaleY)
        {
            _scaleX = scaleX;
            _scaleY = scaleY;
        }

        /// <summary>
        /// Starts a page: the transform goes back to identity.
        /// </summary>
        public void Reset()
        {
            _transform = Matrix.Identity;
            _smoothingMode = default(SmoothingMode);
        }

        #region ** writing

        private string Fmt(double value)
        {
            return _pdf.FmtDouble(value);
        }

        /// <summary>A point of this back end's space in the page's space: transformed, then y turned over.</summary>
        private Point ToPage(double x, double y)
        {
            Point p = _transform.Transform(x, y);
            return new Point(p.X, _pdf.PageSize.Height - p.Y);
        }

        private string FmtPoint(double x, double y)
        {
            Point p = ToPage(x, y);
            return Fmt(p.X) + " " + Fmt(p.Y);
        }

        /// <summary>The scale the transform gives lengths (the square root of its determinant's size).</summary>
        private double TransformScale
        {
            get { return Math.Sqrt(Math.Abs(_transform.M11 * _transform.M22 - _transform.M12 * _transform.M21)); }
        }

        private void WriteRectanglePath(Rect r)
        {
            _pdf.Write("{0} m\r\n{1} l\r\n{2} l\r\n{3} l\r\nh\r\n",
                FmtPoint(r.Left, r.Top), FmtPoint(r.Right, r.Top), FmtPoint(r.Right, r.Bottom), FmtPoint(r.Left, r.Bottom));
        }

        /// <summary>An ellipse as four Bezier curves (the control points at 0.5523 of the radii).</summary>
        private void WriteEllipsePath(Rect r)
        {
            const double k = 0.5522847498;
            double cx = r.Left + r.Width / 2, cy = r.Top + r.Height / 2, rx = r.Width / 2, ry = r.Height / 2;
            _pdf.Write("{0} m\r\n", FmtPoint(cx + rx, cy));
            _pdf.Write("{0} {1} {2} c\r\n", FmtPoint(cx + rx, cy + ry * k), FmtPoint(cx + rx * k, cy + ry), FmtPoint(cx, cy + ry));
            _pdf.Write("{0} {1} {2} c\r\n", FmtPoint(cx - rx * k, cy + ry), FmtPoint(cx - rx, cy + ry * k), FmtPoint(cx - rx, cy));
            _pdf.Write("{0} {1} {2} c\r\n", FmtPoint(cx - rx, cy - ry * k), FmtPoint(cx - rx * k, cy - ry), FmtPoint(cx, cy - ry));
            _pdf.Write("{0} {1} {2} c\r\nh\r\n", FmtPoint(cx + rx * k, cy - ry), FmtPoint(cx + rx, cy - ry * k), FmtPoint(cx + rx, cy));
        }

        private void WritePen(Color color, double lineWidth, PenStyle penStyle)
        {
            _pdf.Write(color, true);
            double width = lineWidth * TransformScale;
            _pdf.Write("{0} w\r\n{1} J\r\n{2} j\r\n", Fmt(width), LineCap(penStyle.StartCap), LineJoin(penStyle.LineJoin));
            if (penStyle.LineJoin == Util.LineJoin.Miter || penStyle.LineJoin == Util.LineJoin.MiterOrBevel)
                _pdf.Write("{0} M\r\n", Fmt(Math.Max(1, penStyle.MiterLimit)));
            float[] dashes = DashPattern(penStyle);
            if (dashes != null)
            {
                // The pattern is in line widths, as GDI+'s is.
                var sb = new StringBuilder("[");
                foreach (float d in dashes)
                    sb.Append(Fmt(d * width)).Append(' ');
                _pdf.Write("{0}] {1} d\r\n", sb.ToString().TrimEnd(), Fmt(penStyle.DashOffset * width));
            }
        }

        private static int LineCap(CapStyle cap)
        {
            switch (cap)
            {
                case CapStyle.Round: return 1;
                case CapStyle.Square: return 2;
                default: return 0;
            }
        }

        private static int LineJoin(LineJoin join)
        {
            switch (join)
            {
                case Util.LineJoin.Round: return 1;
                case Util.LineJoin.Bevel: return 2;
                default: return 0;
            }
        }

        /// <summary>The dash pattern in line widths (as GDI+'s named styles are), or null for a solid line.</summary>
        private static float[] DashPattern(PenStyle penStyle)
        {
            if (penStyle.DashPattern != null && penStyle.DashPattern.Length > 0)
                return penStyle.DashPattern;
            switch (penStyle.DashStyle)
            {
                case DashStyle.Dash: return new float[] { 3, 1 };
                case DashStyle.Dot: return new float[] { 1, 1 };
                case DashStyle.DashDot: return new float[] { 3, 1, 1, 1 };
                case DashStyle.DashDotDot: return new float[] { 3, 1, 1, 1, 1, 1 };
                default: return null;
            }
        }

        private void Fill(Color color, Action writePath, bool evenOdd)
        {
            _pdf.Write("q\r\n");
            _pdf.Write(color, false);
            writePath();
            _pdf.Write(evenOdd ? "f*\r\n" : "f\r\n");
            _pdf.Write("Q\r\n");
        }

        private void Stroke(Color color, double lineWidth, PenStyle penStyle, Action writePath)
        {
            _pdf.Write("q\r\n");
            WritePen(color, lineWidth, penStyle);
            writePath();
            _pdf.Write("S\r\n");
            _pdf.Write("Q\r\n");
        }

        #endregion

        #region ** shapes

        public override void FillRectangle(Color color, Rect bounds)
        {
            if (!C1Colors.IsTransparent(color))
                Fill(color, () => WriteRectanglePath(bounds), false);
        }

        public override void FillEllipse(Color color, Rect bounds)
        {
            if (!C1Colors.IsTransparent(color))
                Fill(color, () => WriteEllipsePath(bounds), false);
        }

        public override void FillPath(Color color, IPath path)
        {
            var p = (Path)path;
            if (!C1Colors.IsTransparent(color))
                Fill(color, () => p.Write(this), p.FillMode == Util.FillMode.Alternate);
        }

        protected override void InternalFillRectangle(C1Brush brush, Rect bounds)
        {
            DrawBrushImage(brush, bounds, () => WriteRectanglePath(bounds));
        }

        protected override void InternalFillEllipse(C1Brush brush, Rect bounds)
        {
            DrawBrushImage(brush, bounds, () => WriteEllipsePath(bounds));
        }

        protected override void InternalFillPath(C1Brush brush, IPath path)
        {
            var p = (Path)path;
            DrawBrushImage(brush, p.GetBounds(), () => p.Write(this));
        }

        /// <summary>
        /// A gradient brush is drawn by GDI+ into a bitmap of the area (at 2 pixels a unit), which is drawn
        /// clipped to the shape.
        /// </summary>
        private void DrawBrushImage(C1Brush brush, Rect bounds, Action writeClipPath)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;
            const double pixelsPerUnit = 2;
            int w = Math.Max(1, (int)Math.Ceiling(bounds.Width * pixelsPerUnit));
            int h = Math.Max(1, (int)Math.Ceiling(bounds.Height * pixelsPerUnit));
            using (var bitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.ScaleTransform((float)pixelsPerUnit, (float)pixelsPerUnit);
                    using (var gdi = new C1GdiGraphics(g))
                        gdi.FillRectangle(brush, new Rect(0, 0, bounds.Width, bounds.Height));
                }
                _pdf.Write("q\r\n");
                writeClipPath();
                _pdf.Write("W n\r\n");
                WriteImage(bitmap, bounds);
                _pdf.Write("Q\r\n");
            }
        }

        protected override void InternalDrawLine(double x1, double y1, double x2, double y2, Color lineColor, double lineWidth, PenStyle penStyle)
        {
            Stroke(lineColor, lineWidth, penStyle, () => _pdf.Write("{0} m\r\n{1} l\r\n", FmtPoint(x1, y1), FmtPoint(x2, y2)));
        }

        protected override void InternalDrawRectangle(Rect bounds, Color color, double lineWidth, PenStyle penStyle)
        {
            Stroke(color, lineWidth, penStyle, () => WriteRectanglePath(bounds));
        }

        protected override void InternalDrawEllipse(Rect bounds, Color color, double lineWidth, PenStyle penStyle)
        {
            Stroke(color, lineWidth, penStyle, () => WriteEllipsePath(bounds));
        }

        /// <summary>
        /// A path whose last figure was begun as filled is filled with the colour (as the GDI+ back end does).
        /// </summary>
        protected override void InternalDrawPath(IPath path, Color color, double lineWidth, PenStyle penStyle)
        {
            var p = (Path)path;
            if (p.Filled)
                FillPath(color, path);
            else
                Stroke(color, lineWidth, penStyle, () => p.Write(this));
        }

        public override IPath CreatePath()
        {
            return new Path();
        }

        #endregion

        #region ** clipping

        public override IClipRegion CreateClipRegion(IPath graphicsPath)
        {
            return new ClipRegion(() => ((Path)graphicsPath).Write(this), ((Path)graphicsPath).FillMode == Util.FillMode.Alternate);
        }

        public override IClipRegion CreateClipRegion(Rect bounds)
        {
            return new ClipRegion(() => WriteRectanglePath(bounds), false);
        }

        /// <summary>A clip saves the graphics state, so regions are removed in the reverse order they were set.</summary>
        protected override void InternalSetClip(IClipRegion clipRegion)
        {
            var clip = (ClipRegion)clipRegion;
            _pdf.Write("q\r\n");
            clip.WritePath();
            _pdf.Write(clip.EvenOdd ? "W* n\r\n" : "W n\r\n");
        }

        protected internal override void InternalRemoveClip(IClipRegion clipRegion)
        {
            _pdf.Write("Q\r\n");
        }

        private class ClipRegion : IClipRegion
        {
            public ClipRegion(Action writePath, bool evenOdd)
            {
                WritePath = writePath;
                EvenOdd = evenOdd;
            }

            public Action WritePath { get; private set; }

            public bool EvenOdd { get; private set; }

            public void Dispose()
            {
            }
        }

        #endregion

        #region ** images

        internal override INativeImage InternalCreateImage(C1Image image)
        {
            return new NativeImage(this, Image.FromStream(image.GetData()));
        }

        internal override INativeImage InternalCreateImage(GrapeCity.Documents.Imaging.GcBitmap image)
        {
            throw new NotImplementedException();
        }

        internal override void InternalDrawImage(INativeImage image, Rect dstRect)
        {
            _pdf.Write("q\r\n");
            WriteImage(((NativeImage)image).Image, dstRect);
            _pdf.Write("Q\r\n");
        }

        /// <summary>
        /// Draws an image stretched over a rectangle of this back end's space, through the document's image
        /// drawing (which places it on the page in points): the transform and the turn-over are put before it
        /// so that the document's rectangle, taken as points from the top, lands on the rectangle.
        /// </summary>
        private void WriteImage(Image image, Rect r)
        {
            // The document draws in (x, H - y); this transform maps that space onto this back end's page space.
            double h = _pdf.PageSize.Height;
            Matrix m = new Matrix(1, 0, 0, -1, 0, h).Multiply(_transform).Multiply(new Matrix(1, 0, 0, -1, 0, h));
            _pdf.Write("{0} {1} {2} {3} {4} {5} cm\r\n", Fmt(m.M11), Fmt(m.M12), Fmt(m.M21), Fmt(m.M22), Fmt(m.OffsetX), Fmt(m.OffsetY));
            if (image is Metafile)
            {
                // The writer stores bitmaps: a metafile is drawn into one at 2 pixels a unit.
                int w = Math.Max(1, (int)Math.Ceiling(r.Width * 2)), hpx = Math.Max(1, (int)Math.Ceiling(r.Height * 2));
                using (var bitmap = new Bitmap(w, hpx, PixelFormat.Format32bppArgb))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                        g.DrawImage(image, 0, 0, w, hpx);
                    _pdf.DrawImage(bitmap, new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height));
                }
            }
            else
                _pdf.DrawImage(image, new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height));
        }

        private class NativeImage : INativeImage
        {
            private C1PdfGraphics _owner;

            public NativeImage(C1PdfGraphics owner, Image image)
            {
                _owner = owner;
                Image = image;
            }

            public Image Image { get; private set; }

            /// <summary>The image's size in this back end's units (at its own resolution).</summary>
            public Size GetSize()
            {
                return new Size(Image.Width / Image.HorizontalResolution * _owner.DpiX, Image.Height / Image.VerticalResolution * _owner.DpiY);
            }

            public void Dispose()
            {
                if (Image != null)
                {
                    Image.Dispose();
                    Image = null;
                }
            }
        }

        /// <summary>Rich text is drawn as the image of its metafile.</summary>
        public override void DrawRtf(Graphics measurementGraphics, string rtf, int firstCharIndex, int length, Rect bounds, bool detectUrls, Color backColor)
        {
            byte[] bytes = C1RichText.GetRtfMetafileBytes(measurementGraphics, rtf, firstCharIndex, length, bounds, detectUrls);
            if (bytes == null)
                return;
            using (var image = Image.FromStream(new MemoryStream(bytes)))
            {
                _pdf.Write("q\r\n");
                WriteImage(image, bounds);
                _pdf.Write("Q\r\n");
            }
        }

        #endregion

        #region ** text

        public override C1TextLayout CreateTextLayout()
        {
            return new C1DXTextLayout(this);
        }

        /// <summary>
        /// Writes a run in the writer's standard font of its family and style: each cluster's characters are
        /// placed at the advances the layout gave its glyphs (TJ's adjustments make up the difference between
        /// the standard font's widths and the layout's).
        /// </summary>
        public unsafe override void DrawGlyphRun(double baselineOriginX, double baselineOriginY, int glyphCount, IntPtr glyphIndices,
            IntPtr glyphAdvances, IntPtr glyphOffsets, IntPtr clusterMap, Color foreColor, IC1TextRange format, C1TextLayout textLayout, string text)
        {
            if (string.IsNullOrEmpty(text) || glyphCount <= 0)
                return;
            var cm = (short*)clusterMap;
            var ga = (float*)glyphAdvances;
            float size = format.FontEmSize;
            if (size <= 0)
                return;

            Point origin = ToPage(baselineOriginX, baselineOriginY);
            // Text space: x along the run, y up; the transform's rotation and scale apply to it.
            double a = _transform.M11, b = -_transform.M12, c = -_transform.M21, d = _transform.M22;
            if (format.IsSideways)
            {
                // Sideways glyphs are turned a quarter clockwise.
                double a1 = c, b1 = d, c1 = -a, d1 = -b;
                a = a1; b = b1; c = c1; d = d1;
            }
            bool rtl = format.BidiLevel % 2 != 0;

            using (var font = CreateFont(format.GdiFontName, format.GdiFontStyle))
            {
                var tj = new StringBuilder("[");
                int i = 0;
                // The cluster map holds glyph indexes of the whole line; the run's glyphs start at its first one.
                int glyphBase = cm[0];
                var pieces = new List<KeyValuePair<string, float>>();
                while (i < text.Length)
                {
                    int first = cm[i] - glyphBase, j = i + 1;
                    while (j < text.Length && cm[j] - glyphBase == first)
                        j++;
                    int end = j < text.Length ? cm[j] - glyphBase : glyphCount;
                    float advance = 0;
                    for (int g = first; g < end && g < glyphCount; g++)
                        advance += ga[g];
                    pieces.Add(new KeyValuePair<string, float>(text.Substring(i, j - i), advance));
                    i = j;
                }
                if (rtl)
                    pieces.Reverse();

                var pdfFont = _pdf.GetFont(font);
                foreach (var piece in pieces)
                {
                    string s = piece.Key;
                    float standard = pdfFont.MeasureWidth(s, size);
                    tj.Append(C1PdfDocumentBase.FmtString(pdfFont.TextToBytes(s)));
                    // TJ's numbers move the next glyph back by thousandths of the size.
                    double adjust = (standard - piece.Value) * 1000 / size;
                    if (Math.Abs(adjust) > 0.01)
                        tj.Append(' ').Append(Fmt(adjust)).Append(' ');
                }
                tj.Append(']');

                double startX = 0;
                if (rtl)
                {
                    // The run's origin is its right end; the text starts its width to the left.
                    float total = 0;
                    foreach (var piece in pieces)
                        total += piece.Value;
                    startX = -total;
                }

                _pdf.Write("q\r\n");
                _pdf.Write(foreColor, false);
                _pdf.Write("BT\r\n/F{0} {1} Tf\r\n{2} {3} {4} {5} {6} {7} Tm\r\n",
                    _pdf.FontIndex(pdfFont), Fmt(size), Fmt(a), Fmt(b), Fmt(c), Fmt(d),
                    Fmt(origin.X + a * startX), Fmt(origin.Y + b * startX));
                _pdf.Write("{0} TJ\r\nET\r\n", tj.ToString());
                _pdf.Write("Q\r\n");
            }
        }

        /// <summary>
        /// The GDI+ font the writer's standard font is chosen by (its family and style; the size is set by Tf). A
        /// family that lacks the style is replaced by the generic sans serif one in that style.
        /// </summary>
        private static Font CreateFont(string familyName, FontStyle style)
        {
            try
            {
                return new Font(string.IsNullOrEmpty(familyName) ? "Arial" : familyName, 10f, style, GraphicsUnit.Point);
            }
            catch (ArgumentException)
            {
                return new Font(FontFamily.GenericSansSerif, 10f, style, GraphicsUnit.Point);
            }
        }

        #endregion

        #region ** properties

        public override Matrix Transform
        {
            get { return _transform; }
            set { _transform = value; }
        }

        /// <summary>This back end works in device-independent units, 96 an inch.</summary>
        public override double DpiX
        {
            get { return 96; }
        }

        public override double DpiY
        {
            get { return 96; }
        }

        public override void SetSmoothingMode(SmoothingMode mode)
        {
            _smoothingMode = mode;
        }

        public override SmoothingMode GetSmoothingMode()
        {
            return _smoothingMode;
        }

        /// <summary>
        /// Names the place of a bookmark on the current page (its top in points), for the outline entries that
        /// go to it.
        /// </summary>
        public override void WriteBookmark(string bookmark, Rect bounds)
        {
            if (string.IsNullOrEmpty(bookmark))
                return;
            Point topLeft = _transform.Transform(bounds.Left, bounds.Top);
            _pdf.AddTarget(bookmark, new RectangleF((float)(topLeft.X * _scaleX), (float)(topLeft.Y * _scaleY), (float)(bounds.Width * _scaleX), (float)(bounds.Height * _scaleY)));
        }

        C1.Util.DX.DirectWrite.Factory IC1DXTextLayoutOwner.Factory
        {
            get { return _dwFactory; }
        }

        string IC1DXTextLayoutOwner.DefaultFont
        {
            get { return "Arial"; }
        }

        string[] IC1DXTextLayoutOwner.FallbackFonts
        {
            get { return C1DXTextMeasurementContext.FallbackFonts; }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && _dwFactory != null)
            {
                _dwFactory.Dispose();
                _dwFactory = null;
            }
        }

        #region ** path

        /// <summary>
        /// A path kept as its figures' points in this back end's space; written with the transform current
        /// when it is drawn.
        /// </summary>
        private class Path : IPath
        {
            internal readonly List<Figure> Figures = new List<Figure>();

            public bool Filled { get; set; }

            public FillMode FillMode { get; set; }

            public IPathSink Open()
            {
                return new PathSink(this);
            }

            internal Rect GetBounds()
            {
                return GetBounds(Matrix.Identity);
            }

            public Rect GetBounds(Matrix matrix)
            {
                double l = double.MaxValue, t = double.MaxValue, r = double.MinValue, b = double.MinValue;
                foreach (Figure f in Figures)
                    foreach (Segment s in f.Segments)
                        foreach (Point p in s.Points)
                        {
                            Point q = matrix.Transform(p);
                            l = Math.Min(l, q.X); t = Math.Min(t, q.Y); r = Math.Max(r, q.X); b = Math.Max(b, q.Y);
                        }
                return l > r ? new Rect(0, 0, 0, 0) : new Rect(l, t, r - l, b - t);
            }

            internal void Write(C1PdfGraphics g)
            {
                foreach (Figure f in Figures)
                {
                    foreach (Segment s in f.Segments)
                    {
                        if (s.Points.Length == 1)
                            g._pdf.Write("{0} {1}\r\n", g.FmtPoint(s.Points[0].X, s.Points[0].Y), s.Move ? "m" : "l");
                        else
                            g._pdf.Write("{0} {1} {2} c\r\n", g.FmtPoint(s.Points[0].X, s.Points[0].Y),
                                g.FmtPoint(s.Points[1].X, s.Points[1].Y), g.FmtPoint(s.Points[2].X, s.Points[2].Y));
                    }
                    if (f.Closed)
                        g._pdf.Write("h\r\n");
                }
            }

            public void Dispose()
            {
            }
        }

        private class Figure
        {
            internal readonly List<Segment> Segments = new List<Segment>();
            internal bool Closed;
        }

        private struct Segment
        {
            internal bool Move;
            internal Point[] Points;
        }

        private class PathSink : IPathSink
        {
            private Path _path;
            private Figure _figure;
            private Point _pt;

            public PathSink(Path path)
            {
                _path = path;
            }

            public void SetFillMode(FillMode fillMode)
            {
                _path.FillMode = fillMode;
            }

            public void BeginFigure(Point point, FigureBegin figureBegin)
            {
                _figure = new Figure();
                _figure.Segments.Add(new Segment { Move = true, Points = new[] { point } });
                _path.Figures.Add(_figure);
                _path.Filled = figureBegin == FigureBegin.Filled;
                _pt = point;
            }

            public void EndFigure(FigureEnd figureEnd)
            {
                if (_figure != null)
                    _figure.Closed = figureEnd == FigureEnd.Closed;
            }

            public void AddLine(Point pointTo)
            {
                _figure.Segments.Add(new Segment { Points = new[] { pointTo } });
                _pt = pointTo;
            }

            public void AddBeizer(Point p1, Point p2, Point endPoint)
            {
                _figure.Segments.Add(new Segment { Points = new[] { p1, p2, endPoint } });
                _pt = endPoint;
            }

            /// <summary>A quadratic curve as the cubic one of the same shape (control points 2/3 of the way to p1).</summary>
            public void AddQuadraticBeizer(Point p1, Point p2)
            {
                var c1 = new Point(_pt.X + 2.0 / 3 * (p1.X - _pt.X), _pt.Y + 2.0 / 3 * (p1.Y - _pt.Y));
                var c2 = new Point(p2.X + 2.0 / 3 * (p1.X - p2.X), p2.Y + 2.0 / 3 * (p1.Y - p2.Y));
                AddBeizer(c1, c2, p2);
            }

            /// <summary>
            /// An elliptical arc from the current point to the segment's point, turned into its centre form and
            /// written as cubic curves of at most a quarter turn each.
            /// </summary>
            public void AddArc(ArcSegment arc)
            {
                Point from = _pt, to = arc.Point;
                double rx = Math.Abs(arc.Size.Width), ry = Math.Abs(arc.Size.Height);
                if (from.X == to.X && from.Y == to.Y)
                    return;
                if (rx == 0 || ry == 0)
                {
                    AddLine(to);
                    return;
                }
                double phi = arc.RotationAngle * Math.PI / 180, cos = Math.Cos(phi), sin = Math.Sin(phi);
                double dx = (from.X - to.X) / 2, dy = (from.Y - to.Y) / 2;
                double x1 = cos * dx + sin * dy, y1 = -sin * dx + cos * dy;
                // Radii too small to reach the end point grow until they do.
                double lambda = x1 * x1 / (rx * rx) + y1 * y1 / (ry * ry);
                if (lambda > 1)
                {
                    rx *= Math.Sqrt(lambda);
                    ry *= Math.Sqrt(lambda);
                }
                double num = rx * rx * ry * ry - rx * rx * y1 * y1 - ry * ry * x1 * x1;
                double den = rx * rx * y1 * y1 + ry * ry * x1 * x1;
                double root = num <= 0 || den == 0 ? 0 : Math.Sqrt(num / den);
                bool large = arc.ArcSize == ArcSize.Large, clockwise = arc.SweepDirection == SweepDirection.Clockwise;
                if (large == clockwise)
                    root = -root;
                double cxp = root * rx * y1 / ry, cyp = -root * ry * x1 / rx;
                double cx = cos * cxp - sin * cyp + (from.X + to.X) / 2, cy = sin * cxp + cos * cyp + (from.Y + to.Y) / 2;
                double theta1 = Math.Atan2((y1 - cyp) / ry, (x1 - cxp) / rx);
                double theta2 = Math.Atan2((-y1 - cyp) / ry, (-x1 - cxp) / rx);
                double sweep = theta2 - theta1;
                if (clockwise && sweep < 0)
                    sweep += 2 * Math.PI;
                else if (!clockwise && sweep > 0)
                    sweep -= 2 * Math.PI;
                int n = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweep) / (Math.PI / 2) - 1e-9));
                double delta = sweep / n, t = 4.0 / 3 * Math.Tan(delta / 4);
                double th = theta1;
                for (int k = 0; k < n; k++)
                {
                    double c1 = Math.Cos(th), s1 = Math.Sin(th), c2 = Math.Cos(th + delta), s2 = Math.Sin(th + delta);
                    Point p1 = ArcPoint(cx, cy, rx, ry, cos, sin, c1 - t * s1, s1 + t * c1);
                    Point p2 = ArcPoint(cx, cy, rx, ry, cos, sin, c2 + t * s2, s2 - t * c2);
                    Point p3 = k == n - 1 ? to : ArcPoint(cx, cy, rx, ry, cos, sin, c2, s2);
                    AddBeizer(p1, p2, p3);
                    th += delta;
                }
            }

            private static Point ArcPoint(double cx, double cy, double rx, double ry, double cos, double sin, double ux, double uy)
            {
                return new Point(cx + rx * ux * cos - ry * uy * sin, cy + rx * ux * sin + ry * uy * cos);
            }

            public void Close()
            {
            }

            public void Dispose()
            {
            }
        }

        #endregion
    }
}
