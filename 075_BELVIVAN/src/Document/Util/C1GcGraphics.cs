/*
 * Maps the export-graphics drawing calls onto a GcGraphics surface held in NativeGraphics. The
 * class keeps its own world matrix and copies it onto the native transform when a surface is
 * attached, when Transform is set and before each shape or image is drawn. Shapes with solid
 * colours go straight to the native calls. Paths are built through PdfPathSink, which feeds the
 * native path and also records a flattened list of points and type bytes in PdfPath. Clip regions
 * are pushed on the native surface and their handles are kept for later disposal. Images are
 * wrapped as PdfBitmap and freed on Dispose, so NativeGraphics must be assigned before drawing or
 * creating paths.
 */
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Win.DX.Helpers;
using GlyphRunDescription = C1.Util.DX.DirectWrite.GlyphRunDescription;
using BELVIVAN.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Drawing.Internal;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf;
using GrapeCity.Documents.Text;
using DrawingColor = System.Drawing.Color;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;
using BELVIVAN.Document.Util;
using BELVIVAN.Document;
using C1.BarCode;

namespace BELVIVAN.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1GcGraphics : C1DXExportGraphics
    {
        private const double RadiansPerDegree = Math.PI / 180.0;
        private const double DoublePI = Math.PI * 2.0;
        /// <summary>
        /// Font faces held by this instance; Dispose disposes every key and then empties the map.
        /// </summary>
        private Dictionary<C1.Util.DX.DirectWrite.FontFace, GrapeCity.Documents.Text.Font> _fontFaces;
        /// <summary>
        /// Every PdfBitmap returned by InternalCreateImage, kept so Dispose can release its GDI+
        /// image; entries stay until Dispose.
        /// </summary>
        private List<INativeImage> _bitmaps;
        /// <summary>
        /// Current world matrix as set through Transform. The NativeGraphics setter, BeginTransform
        /// and DrawGlyphs copy it to the native side, and Reset returns it to identity.
        /// </summary>
        private C1.Util.DX.Matrix3x2 _matrix;
        /// <summary>
        /// Transform only applies a new matrix while this is zero; assigning an identity matrix
        /// first resets it to zero, so identity always goes through.
        /// </summary>
        private float _rotateAngle;
        private double _xScale;
        private double _yScale;
        /// <summary>
        /// Maps each clip region object to the handle that PushClip returned for it, so
        /// InternalRemoveClip can dispose the matching native clip.
        /// </summary>
        private Dictionary<object, GcGraphics.Clip> _dic = new Dictionary<object, GcGraphics.Clip>();
        internal C1GcGraphics(GcGraphics graphics = null)
        {
            _fontFaces = new Dictionary<FontFace, GrapeCity.Documents.Text.Font>();
            _bitmaps = new List<INativeImage>();
            // The NativeGraphics setter below reads _matrix, so it must already hold the identity
            // before a graphics passed here is attached.
            _matrix = Matrix3x2.Identity;
            _xScale = _yScale = 1d;

            // With no graphics given, NativeGraphics stays unset and must be assigned before
            // drawing or CreatePath, since both call into it.
            if (graphics != null)
            {
                NativeGraphics = graphics;
            }
        }

        internal override GcGraphics NativeGraphics
        {
            get => base.NativeGraphics;
            // A newly attached surface immediately takes the stored matrix, so switching surfaces
            // keeps the current transform.
            set
            {
                base.NativeGraphics = value;
                NativeGraphics.Transform = new System.Numerics.Matrix3x2(
                    _matrix.M11, _matrix.M12, _matrix.M21, _matrix.M22, _matrix.M31, _matrix.M32);
            }
        }

        /// <summary>
        /// Drops only leading zero entries and keeps every later value, zeros included: {0, 0, 3,
        /// 0, 2} gives {3, 0, 2}. An all-zero or empty array gives an empty array, and null stays
        /// null.
        /// </summary>
        private static float[] ToDashArray(float[] value)
        {
            if (value == null)
            {
                return null;
            }

            List<float> dashList = new List<float>();
            for (int i = 0; i < value.Length; i++)
            {
                if (dashList.Count == 0 && value[i] == 0)
                {
                    continue;
                }

                dashList.Add(value[i]);
            }

            return dashList.ToArray();
        }

        /// <summary>
        /// Maps the five named styles one to one; any other value throws NotImplementedException.
        /// </summary>
        private static System.Drawing.Drawing2D.DashStyle ToDashStyle(BELVIVAN.Document.Util.DashStyle lineStyle)
        {
            switch (lineStyle)
            {
                case BELVIVAN.Document.Util.DashStyle.Dash:         return System.Drawing.Drawing2D.DashStyle.Dash;
                case BELVIVAN.Document.Util.DashStyle.DashDot:      return System.Drawing.Drawing2D.DashStyle.DashDot;
                case BELVIVAN.Document.Util.DashStyle.DashDotDot:   return System.Drawing.Drawing2D.DashStyle.DashDotDot;
                case BELVIVAN.Document.Util.DashStyle.Dot:          return System.Drawing.Drawing2D.DashStyle.Dot;
                case BELVIVAN.Document.Util.DashStyle.Solid:        return System.Drawing.Drawing2D.DashStyle.Solid;
                default:                                          throw new NotImplementedException();
            }
        }

        private Rect ToScaledRectangle(Rect bounds)
        {
            return new Rect(bounds.X * _xScale, bounds.Y * _yScale, bounds.Width * _xScale, bounds.Height * _yScale);
        }

        private static Rect ToRectangle(Rect bounds)
        {
            return bounds;
        }

        /// <summary>
        /// The base class is disposed first; images and font faces are released only on the
        /// disposing path, not when called with false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // disposing native objects.
                foreach (PdfBitmap image in _bitmaps)
                {
                    image?.Clear();
                }
                foreach (var fontFace in _fontFaces.Keys)
                {
                    fontFace.Dispose();
                }
                _fontFaces.Clear();
                _bitmaps.Clear();
            }
        }

        /// <summary>
        /// Expects a path made by CreatePath: the cast throws InvalidCastException for any other
        /// IPath, and the fill uses the GcGraphics path built alongside the point list.
        /// </summary>
        protected override void InternalFillPath(C1Brush brush, IPath path)
        {
            BeginTransform();
            if (brush is C1SolidBrush solidBrush)
            {
                PdfPath p = (PdfPath)path;
                NativeGraphics.FillPath(p._gcIPath, new SolidBrush(solidBrush.Color.ToDrawingColor()));
            }

            EndTransform();
        }

        protected override void InternalFillEllipse(C1Brush brush, Rect bounds)
        {
            BeginTransform();

            // Solid brushes go straight to the native ellipse fill with a matching System.Drawing
            // colour.
            if (brush is C1SolidBrush solidBrush)
            {
                NativeGraphics.FillEllipse(bounds.ToRectangleF(), new SolidBrush(solidBrush.Color.ToDrawingColor()));
            }
            else
            {
                using var path = new PdfPath(NativeGraphics);
                using IPathSink pathSink = path.Open();
                pathSink.BeginFigure(new Point(bounds.Left, bounds.Top + bounds.Height / 2), FigureBegin.Filled);
                pathSink.AddArc(EllipsePartShape.GetArcSegment(bounds, 0, 90));
                pathSink.AddArc(EllipsePartShape.GetArcSegment(bounds, 90, 180));
                pathSink.AddArc(EllipsePartShape.GetArcSegment(bounds, 180, 270));
                pathSink.AddArc(EllipsePartShape.GetArcSegment(bounds, 270, 360));
                pathSink.EndFigure(FigureEnd.Closed);

                using C1Image ci = GetBrushImage(brush, new Point(96, 96), new Size(bounds.Width, bounds.Height));
                DrawImage(ci, bounds, bounds, ImageAlign.Default);
            }

            EndTransform();
        }

        protected override void InternalFillRectangle(C1Brush brush, Rect bounds)
        {
            BeginTransform();

            // Solid brushes are filled natively. Other brushes are rendered by GetBrushImage into
            // an image the size of the rectangle, which is drawn over bounds and disposed by the
            // using declaration.
            if (brush is C1SolidBrush solidBrush)
            {
                NativeGraphics.FillRectangle(bounds.ToRectangleF(), new SolidBrush(solidBrush.Color.ToDrawingColor()));
            }
            else
            {
                using C1Image surface = GetBrushImage(brush, new Point(96, 96), new Size(bounds.Width, bounds.Height));
                DrawImage(surface, bounds, bounds, ImageAlign.Default);
            }

            EndTransform();
        }

        protected override void InternalDrawLine(double x1, double y1, double x2, double y2, System.Windows.Media.Color lineColor, double lineWidth, PenStyle penStyle)
        {
            BeginTransform();

            var pen = new System.Drawing.Pen(lineColor.ToDrawingColor(), (float)lineWidth);
            if (penStyle.DashPattern != null)
            {
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                pen.DashPattern = penStyle.DashPattern;
            }
            else
            {
                pen.DashStyle = ToDashStyle(penStyle.DashStyle);
            }

            NativeGraphics.DrawLine(Convert.ToSingle(x1), Convert.ToSingle(y1),
                Convert.ToSingle(x2), Convert.ToSingle(y2),
                lineColor.ToDrawingColor(),
                Convert.ToSingle(lineWidth));

            EndTransform();
        }

        protected override void InternalDrawEllipse(Rect bounds, System.Windows.Media.Color color, double lineWidth, PenStyle penStyle)
        {
            BeginTransform();

            var pen = new System.Drawing.Pen(color.ToDrawingColor(), (float)lineWidth);
            if (penStyle.DashPattern != null)
            {
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                pen.DashPattern = ToDashArray(penStyle.DashPattern);
            }
            else
            {
                pen.DashStyle = ToDashStyle(penStyle.DashStyle);
            }

            NativeGraphics.DrawEllipse(bounds.ToRectangleF(), color.ToDrawingColor(), Convert.ToSingle(lineWidth), penStyle.DashPattern);

            EndTransform();
        }

        protected override void InternalDrawRectangle(Rect bounds, System.Windows.Media.Color color, double lineWidth, PenStyle penStyle)
        {
            BeginTransform();

            var pen = new System.Drawing.Pen(color.ToDrawingColor(), (float)lineWidth);
            if (penStyle.DashPattern != null)
            {
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                pen.DashPattern = penStyle.DashPattern;
            }
            else
            {
                pen.DashStyle = ToDashStyle(penStyle.DashStyle);
            }

            NativeGraphics.DrawRectangle(bounds.ToRectangleF(), color.ToDrawingColor(), (float)lineWidth, penStyle.DashPattern);

            EndTransform();
        }

        protected override void InternalDrawPath(IPath path, System.Windows.Media.Color color, double lineWidth, PenStyle penStyle)
        {
            BeginTransform();

            var pen = new System.Drawing.Pen(color.ToDrawingColor(), (float)lineWidth);
            if (penStyle.DashPattern != null)
            {
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                pen.DashPattern = ToDashArray(penStyle.DashPattern);
            }
            else
            {
                pen.DashStyle = ToDashStyle(penStyle.DashStyle);
            }

            // The "as" cast yields null for a path not made by CreatePath, so the member access
            // then throws NullReferenceException; the native path is stroked in the given colour.
            NativeGraphics.DrawPath((path as PdfPath)._gcIPath, color.ToDrawingColor());
            EndTransform();
        }

        /// <summary>
        /// Copies the stored matrix onto the native transform before a drawing call. An identity
        /// matrix is not re-applied, so after Reset the native transform stays at the identity that
        /// Reset set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginTransform()
        {
            if (_matrix != Matrix3x2.Identity)
            {
                NativeGraphics.Transform = new System.Numerics.Matrix3x2(
                    _matrix.M11, _matrix.M12, _matrix.M21, _matrix.M22, _matrix.M31, _matrix.M32);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EndTransform()
        {
        }

        protected override void InternalSetClip(IClipRegion clipRegion)
        {
            // Only path and rectangle regions are pushed; a region of any other type is ignored
            // and gets no entry in _dic.
            if (clipRegion is PathClipRegion pathClipRegion)
            {
                PdfPath path = pathClipRegion.Path;
                // Dictionary.Add throws ArgumentException if this region object already has an
                // entry.
                _dic.Add(clipRegion, NativeGraphics.PushClip(path._gcIPath));
                var points = new Point[path.Points.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    Point p = path.Points[i];
                    points[i] = new Point(p.X, p.Y);
                }
                if (_matrix != Matrix3x2.Identity)
                {
                    System.Windows.Media.Matrix m = new System.Windows.Media.Matrix(_matrix.M11, _matrix.M12, _matrix.M21, _matrix.M22, _matrix.M31, _matrix.M32);

                    for (int i = 0; i < points.Length; i++)
                    {
                        points[i] = m.Transform(points[i]);
                    }
                }
                return;
            }
            if (clipRegion is RectClipRegion rectClipRegion)
            {
                var bounds = rectClipRegion.Bounds;
                var points = new PointF[5];
                points[0] = bounds.TopLeft.ToPointF();
                points[1] = bounds.TopRight.ToPointF();
                points[2] = bounds.BottomRight.ToPointF();
                points[3] = bounds.BottomLeft.ToPointF();
                points[4] = bounds.TopLeft.ToPointF();
                var types = new byte[] { 0x00, 0x01, 0x01, 0x01, 0x81 };
                // The rectangle is rebuilt from its corners: width is TopRight.X minus TopLeft.X
                // and height is BottomLeft.Y minus TopLeft.Y. For example, bounds (10, 20, 30, 40)
                // give corners (10, 20), (40, 20) and (10, 60), so RectangleF(10, 20, 30, 40) is
                // pushed.
                _dic.Add(clipRegion, NativeGraphics.PushClip(new RectangleF(points[0].X, points[0].Y, points[1].X - points[0].X, points[3].Y - points[0].Y)));
            }
        }


        /// <summary>
        /// Disposes the native clip pushed for this region; the indexer throws KeyNotFoundException
        /// for a region that InternalSetClip never pushed.
        /// </summary>
        protected internal override void InternalRemoveClip(IClipRegion clipRegion)
        {
            _dic[clipRegion].Dispose();
        }

        internal override void InternalDrawImage(INativeImage image, Rect dstRect)
        {
            // The cast holds for images from InternalCreateImage, which returns PdfBitmap. Any
            // other INativeImage throws InvalidCastException.
            BeginTransform();
            ((NativeImage)image).Draw(NativeGraphics, dstRect);
            EndTransform();
        }

        internal override INativeImage InternalCreateImage(C1Image image)
        {
            // Registered in _bitmaps so Dispose clears it; the C1Image itself is only read while
            // the constructor decodes it.
            var ret = new PdfBitmap(image);
            _bitmaps.Add(ret);
            return ret;
        }

        internal override INativeImage InternalCreateImage(GcBitmap image)
        {
            throw new NotImplementedException();
        }

        protected override void DrawGlyphs(Point pt, C1.Util.DX.DirectWrite.GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, System.Windows.Media.Color color, C1.Util.DX.DirectWrite.MeasuringMode measuringMode, string fontName)
        {
            // If the subset for this face is invalid, a subset is looked up by name, bold and
            // italic. When that lookup returns null, the invalid one is kept.
            FontSubSet fontSubSet = DXFontSubSet.GetFontSubSet(glyphRun.FontFace, false);
            if (fontSubSet.IsInvalid)
            {
                FontSubSet substitute = FontSubSet.GetFontSubSet(fontSubSet.FontName, fontSubSet.FontBold, fontSubSet.FontItalic);
                if (substitute != null)
                {
                    fontSubSet = substitute;
                }
            }

            short[] indices = glyphRun.Indices;
            // Glyph space is one em, y up: the advances are given in ems and the transform scales
            // by the font size, flips y and moves the run to its origin before the current matrix.
            float[] advances = Array.ConvertAll(glyphRun.Advances, advance => advance / glyphRun.FontSize);

            // System.Numerics multiplies row vectors, so the leftmost matrix acts first. With size
            // 12 and pt (100, 200), the glyph-space point (0.5, 1) becomes (6, -12), then (106,
            // 188), and the stored matrix is applied last.
            System.Numerics.Matrix3x2 transform = System.Numerics.Matrix3x2.CreateScale(glyphRun.FontSize, -glyphRun.FontSize)
                * System.Numerics.Matrix3x2.CreateTranslation((float)pt.X, (float)pt.Y)
                * (_matrix != Matrix3x2.Identity
                    ? new System.Numerics.Matrix3x2(_matrix.M11, _matrix.M12, _matrix.M21, _matrix.M22, _matrix.M31, _matrix.M32)
                    : System.Numerics.Matrix3x2.Identity);

            // Each short index is reinterpreted as ushort, so a value such as -1 becomes 65535 and
            // glyph ids above 32767 keep their value.
            var glyphIndices = new List<ushort>();
            foreach (short index in indices)
            {
                glyphIndices.Add((ushort)index);
            }

            // A new Font is built from the subset's family name on each call, carrying its bold
            // and italic flags.
            var font = new GrapeCity.Documents.Text.Font(fontSubSet.FontFamilyName) { FontBold = fontSubSet.FontBold, FontItalic = fontSubSet.FontItalic };
            NativeGraphics.DrawGlyphs(font, glyphIndices.ToArray(), advances, (string[])null, indices.Length, color.ToDrawingColor(), transform);
        }

        /// <summary>
        /// Solid-colour fill of a CreatePath path; the cast throws InvalidCastException for any
        /// other IPath.
        /// </summary>
        public override void FillPath(System.Windows.Media.Color color, IPath path)
        {
            BeginTransform();
            PdfPath p = (PdfPath)path;
            NativeGraphics.FillPath(p._gcIPath, new SolidBrush(color.ToDrawingColor()));
            EndTransform();
        }

        /// <summary>
        /// Stores the factors that ToScaledRectangle multiplies by. Neither the matrix nor the
        /// native transform changes.
        /// </summary>
        public void PageScale(double sx, double sy)
        {
            _xScale = sx;
            _yScale = sy;
        }

        /// <summary>
        /// Clears both the stored and the native transform. _rotateAngle is left as it is.
        /// </summary>
        public void Reset()
        {
            _matrix = Matrix3x2.Identity;
            NativeGraphics.Transform = System.Numerics.Matrix3x2.Identity;
        }

        public override IClipRegion CreateClipRegion(IPath graphicsPath)
        {
            return new PathClipRegion(graphicsPath);
        }

        public override IClipRegion CreateClipRegion(Rect bounds)
        {
            return new RectClipRegion(bounds);
        }

        /// <summary>
        /// The new PdfPath asks NativeGraphics for its native path, so a surface must be attached
        /// first.
        /// </summary>
        public override IPath CreatePath()
        {
            return new PdfPath(NativeGraphics);
        }

        public override void FillEllipse(System.Windows.Media.Color color, Rect bounds)
        {
            BeginTransform();
            NativeGraphics.FillEllipse(bounds.ToRectangleF(), new SolidBrush(color.ToDrawingColor()));
            EndTransform();
        }

        public override void FillRectangle(System.Windows.Media.Color color, Rect bounds)
        {
            BeginTransform();
            NativeGraphics.FillRectangle(bounds.ToRectangleF(), new SolidBrush(color.ToDrawingColor()));
            EndTransform();
        }

        public override System.Windows.Media.Matrix Transform
        {
            get
            {
                C1.Util.DX.Matrix3x2 m = _matrix;
                // M31 and M32 become the WPF matrix's OffsetX and OffsetY, so the translation
                // round-trips through the setter.
                return new System.Windows.Media.Matrix(m.M11, m.M12, m.M21, m.M22, m.M31, m.M32);
            }
            set
            {
                // Doubles are narrowed to float. For example, WPF Matrix(2, 0, 0, 2, 10, 5) scales
                // by 2 and then offsets by (10, 5).
                var m = new C1.Util.DX.Matrix3x2((float)value.M11, (float)value.M12, (float)value.M21, (float)value.M22, (float)value.OffsetX, (float)value.OffsetY);
                if (_rotateAngle != 0f && m == Matrix3x2.Identity)
                {
                    _rotateAngle = 0f;
                }
                if (_rotateAngle == 0f)
                {
                    _matrix = m;
                    NativeGraphics.Transform = new System.Numerics.Matrix3x2(m.M11, m.M12, m.M21, m.M22, m.M31, m.M32);
                }
            }
        }

        public override void WriteBookmark(string bookmark, Rect bounds)
        {
        }

        public override void WriteHyperlink(C1Hyperlink hyperlink, Rect bounds)
        {
            if (hyperlink.LinkTarget is C1LinkTarget linkTarget)
            {
                string bookmark = linkTarget.Bookmark;
                return;
            }
            if (hyperlink.LinkTarget is C1LinkTargetFile linkTargetFile)
            {
                string fileName = linkTargetFile.FileName;
                if (linkTargetFile.Directory == null)
                {
                    bool open = linkTargetFile.Command.ToLower().Contains("open");
                }
            }
        }

        /// <summary>
        /// Measures how the stored matrix turns the x axis. It maps the unit point (1, 0) through
        /// _matrix and returns the angle between (1, 0) and the result, as Vector2.AngleBetween
        /// computes it.
        /// </summary>
        internal double Angle
        {
            get
            {
                var unitX = new C1.Util.DX.Point2F(1f, 0f);
                C1.Util.DX.Point2F transformed = C1.Util.DX.Matrix3x2.TransformPoint(ref _matrix, unitX);
                return C1.Util.DX.Vector2.AngleBetween(new C1.Util.DX.Vector2(1f, 0f), new C1.Util.DX.Vector2(transformed.X, transformed.Y));
            }
        }

        /// <summary>
        /// Common base so InternalDrawImage can size and draw any wrapped image through one
        /// GcGraphics-based Draw call.
        /// </summary>
        abstract class NativeImage : INativeImage
        {
            public abstract Size GetSize();
            public abstract void Dispose();
            public abstract void Draw(GcGraphics graphics, Rect dstRect);
        }

        class PdfBitmap : NativeImage
        {
            System.Drawing.Image _img;
            Size _size;

            public PdfBitmap(C1Image image)
            {
                // EMF data is first loaded as a Metafile. If loading or the cast fails, the data
                // is decoded again as an image, and the original pixel size is kept in _size. It
                // is then redrawn at twice the width and height onto a transparent 32-bit ARGB
                // bitmap, so 200x100 becomes 400x200 while _size stays 200x100.
                if (image.Format == C1ImageFormat.Emf)
                {
                    try
                    {
                        _img = (System.Drawing.Imaging.Metafile)System.Drawing.Image.FromStream(image.GetData());
                        _size = new Size(_img.Width, _img.Height);
                    }
                    catch
                    {
                        System.Drawing.Image img = System.Drawing.Image.FromStream(image.GetData());
                        _size = new Size(img.Width, img.Height);

                        int width = img.Width * 2, height = img.Height * 2;
                        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
                        {
                            System.Drawing.Brush bg_b = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0, 255, 255, 255));
                            g.FillRectangle(bg_b, 0, 0, width, height);
                            g.DrawImage(img, 0, 0, width, height);
                        }
                        _img = bitmap;
                    }
                    
                }
                else
                {
                    // Other formats are decoded directly, and _size holds the pixel size.
                    _img = System.Drawing.Image.FromStream(image.GetData());
                    _size = new Size(_img.Width, _img.Height);
                }                
            }

            /// <summary>
            /// Disposes and drops the image. Afterwards GetSize returns 0 by 0 and Draw does
            /// nothing, and a second call is harmless.
            /// </summary>
            internal void Clear()
            {
                if(_img != null)
                {
                    _img.Dispose();
                }
                _img = null;
            }

            /// <summary>
            /// Metafiles report _size unchanged. Bitmaps convert pixels to 96-per-inch units using
            /// the image resolution, with a resolution of 0 read as 96. For example, 300 pixels at
            /// 300 dpi give 96, rounded to four decimals.
            /// </summary>
            public override Size GetSize()
            {
                if (_img == null)
                {
                    return new Size(0, 0);
                }

                if (_img is System.Drawing.Imaging.Metafile)
                {
                    return _size;
                }
                else
                {
                    float hr = _img.HorizontalResolution;
                    float vr = _img.VerticalResolution;
                    var width = _size.Width;
                    var height = _size.Height;
                    if (hr == 0.0f)
                    {
                        hr = 96;
                    }
                    if (vr == 0.0f)
                    {
                        vr = 96;
                    }

                    double width_pt = Math.Round(width * 96 / hr, 4);
                    double height_pt = Math.Round(height * 96 / vr, 4);
                    return new Size(width_pt, (height_pt));
                }
            }

            public override void Dispose()
            {
            }

            /// <summary>
            /// Re-encodes the image into memory, saving EMF as PNG and other formats in their own
            /// raw format. The result is loaded as a GrapeCity image and drawn scaled into dstRect.
            /// </summary>
            public override void Draw(GcGraphics graphics, Rect dstRect)
            {
                RectangleF dstRectF = dstRect.ToRectangleF();
                if (_img != null)
                {
                    MemoryStream ms = new MemoryStream();
                    _img.Save(ms, System.Drawing.Imaging.ImageFormat.Emf.Equals(_img.RawFormat) ? 
                        System.Drawing.Imaging.ImageFormat.Png : _img.RawFormat);
                    ms.Position = 0;
                    var image = GrapeCity.Documents.Drawing.Image.FromStream(ms);
                    graphics.DrawImage(image, dstRect.ToRectangleF(), dstRect.ToRectangleF(), GrapeCity.Documents.Drawing.ImageAlign.ScaleImage);
                }
            }
        }

        /// <summary>
        /// Holds the path that InternalSetClip pushes as the clip.
        /// </summary>
        class PathClipRegion : IClipRegion
        {
            IPath _path;

            public PathClipRegion(IPath path)
            {
                _path = path;
            }

            public PdfPath Path
            {
                // The cast throws InvalidCastException unless the region was created from a
                // CreatePath path.
                get { return (PdfPath)_path; }
            }

            public void Dispose()
            {
            }
        }

        class RectClipRegion : IClipRegion
        {
            Rect _bounds;

            public RectClipRegion(Rect bounds)
            {
                _bounds = bounds;
            }

            public Rect Bounds
            {
                get { return _bounds; }
            }

            public void Dispose()
            {
                if (_bounds != Rect.Empty)
                {
                    _bounds = Rect.Empty;
                }
            }
        }

        /// <summary>
        /// Pairs a native GrapeCity path with a parallel record of points and type bytes. Add is
        /// the only writer of the record, so both lists always have the same length.
        /// </summary>
        class PdfPath : IPath
        {
            private List<Point> _points;
            private List<byte> _types;
            internal GrapeCity.Documents.Drawing.IPath _gcIPath;

            /// <summary>
            /// The native path is created at once from the given graphics, so null throws
            /// NullReferenceException here.
            /// </summary>
            public PdfPath(GcGraphics gcGraphics)
            {
                _points = new List<Point>();
                _types = new List<byte>();
                _gcIPath = gcGraphics.CreatePath();
            }

            public byte[] Types
            {
                // Returns a copy, so changes to the array do not reach the path; the same holds
                // for Points.
                get { return _types.ToArray(); }
            }

            public FillMode FillMode
            {
                get;
                internal set;
            }

            public IPathSink Open()
            {
                return new PdfPathSink(this);
            }

            public Point[] Points
            {
                get { return _points.ToArray(); }
            }

            public bool Fill
            {
                get;
                internal set;
            }

            public Rect GetBounds(System.Windows.Media.Matrix matrix)
            {
                throw new NotImplementedException();
            }

            public void Dispose()
            {
                _points.Clear();
                _types.Clear();
                _gcIPath.Dispose();
            }

            public void Add(Point pt, byte type)
            {
                _points.Add(pt);
                _types.Add(type);
            }

            /// <summary>
            /// Marks the last entry as closing its figure by changing 0x01 to 0x81 or 0x03 to 0x83.
            /// With two or fewer entries, or any other last type, nothing changes: Add type 0x01
            /// last gives 0x81.
            /// </summary>
            public void Close()
            {
                if (_types.Count > 2)
                {
                    var index = _types.Count - 1;
                    if (_types[index] == 0x01)
                    {
                        _types[index] = 0x81;
                    }
                    else if (_types[index] == 0x03)
                    {
                        _types[index] = 0x83;
                    }
                }
            }
        }

        /// <summary>
        /// Tracks the figure start in _ptStart and the current point in _pt. _type is the type byte
        /// given to the next point that starts a segment: 0 right after BeginFigure, 0x01 after a
        /// line, and 0x03 while curve points are written.
        /// </summary>
        class PdfPathSink : IPathSink
        {
            Point _ptStart, _pt;
            const double RadiansPerDegree = Math.PI / 180.0;
            PdfPath _path;
            byte _type;
            GrapeCity.Documents.Drawing.IPath _gcIPath;

            const double DoublePI = Math.PI * 2.0;
            public PdfPathSink(PdfPath path)
            {
                _path = path;
                _gcIPath = path._gcIPath;
            }

            public void SetFillMode(FillMode fillMode)
            {
                _path.FillMode = fillMode;
                _gcIPath?.SetFillMode(fillMode);
            }

            public void BeginFigure(Point point, FigureBegin figureBegin)
            {
                Point pt = point;
                // Resetting to 0 makes the first segment write the figure's start point with type
                // 0. The figure's fill flag is stored on the path.
                _type = 0;
                _ptStart = _pt = pt;
                _path.Fill = figureBegin == FigureBegin.Filled;
                _gcIPath?.BeginFigure(point.ToPointF());
            }

            public void EndFigure(FigureEnd figureEnd)
            {
                // An open figure only marks its last point and resets _type. A closed figure first
                // appends a type 0x01 point back at the start, then marks it. Both then end the
                // native figure.
                if (figureEnd == FigureEnd.Open)
                {
                    _path.Close();
                    _type = 0;
                }
                else if (figureEnd == FigureEnd.Closed)
                {
                    _path.Add(_ptStart, 0x01);
                    _path.Close();
                }
                _gcIPath?.Close();
                _gcIPath?.EndFigure(figureEnd);
            }

            /// <summary>
            /// Returns the counter-clockwise angle from u to v in the range 0 to 2π. For u along +x
            /// and v along +y it returns π/2; swapping them gives 2π - π/2 = 3π/2.
            /// </summary>
            private static double CalculateVectorAngle(double ux, double uy, double vx, double vy)
            {
                double ta = Math.Atan2(uy, ux);
                double tb = Math.Atan2(vy, vx);

                if (tb >= ta)
                    return tb - ta;

                return DoublePI - (ta - tb);
            }

            /// <summary>
            /// Converts the endpoint form of the arc to a centre and start angle, splits the sweep
            /// into pieces of at most a quarter turn, and records each piece as a cubic curve in
            /// the point list. The native path receives the arc parameters unchanged.
            /// </summary>
            public void AddArc(ArcSegment arcSegment)
            {
                Point pt1 = _pt;
                Point pt2 = arcSegment.Point;
                double r1 = arcSegment.Size.Width;
                double r2 = arcSegment.Size.Height;

                // Coincident endpoints add nothing. Both radii zero record a straight line to the
                // endpoint and return.
                if (pt1 == pt2)
                {
                    return;
                }

                if (r1 == 0.0 && r2 == 0.0)
                {
                    _path.Add(pt2, 0x01);
                    return;
                }

                double cosphi = Math.Cos(arcSegment.RotationAngle * RadiansPerDegree);
                double sinphi = Math.Sin(arcSegment.RotationAngle * RadiansPerDegree);

                // Half the chord from end to start, rotated by minus the arc's rotation into the
                // ellipse's own axes. From (10, 0) to (0, 10) with rotation 0, this gives (5, -5).
                double prx = cosphi * (pt1.X - pt2.X) / 2 + sinphi * (pt1.Y - pt2.Y) / 2;
                double pry = -sinphi * (pt1.X - pt2.X) / 2 + cosphi * (pt1.Y - pt2.Y) / 2;
                
                float mr = (float)r1, nr = (float)r2;
                // d is r1²r2²(1 - λ) with λ = prx²/r1² + pry²/r2². When d is negative, the radii
                // are too small to span the chord, so both are scaled by √λ and the centre falls
                // on the chord's midpoint with s = 0.
                var d = r1 * r1 * r2 * r2 - r1 * r1 * pry * pry - r2 * r2 * prx * prx;
                double s;
                if(d < 0)
                {
                    float k = (float)Math.Sqrt(1 - d / (r1 * r1 * r2 * r2));
                    mr *= k;
                    nr *= k;
                    s = 0;
                }
                else
                {
                    // The centre's offset sign is negative for large clockwise and small
                    // counter-clockwise arcs and positive otherwise. With r = 10 and the half
                    // chord (5, -5), d = 5000, the root is 1, and a small clockwise arc gets s =
                    // 1.
                    s = ((arcSegment.ArcSize == ArcSize.Large) && (arcSegment.SweepDirection == SweepDirection.Clockwise) ||
                        (arcSegment.ArcSize == ArcSize.Small) && (arcSegment.SweepDirection == SweepDirection.Counterclockwise)
                        ? -1 : 1) * Math.Sqrt(d / (r1 * r1 * pry * pry + r2 * r2 * prx * prx));
                }

                // The centre is found in the ellipse frame, then rotated back and moved to the
                // chord's midpoint. In the example it is (-5, -5) in that frame, which gives (0,
                // 0).
                double cx = s * mr * pry / nr;
                double cy = -s * nr * prx / mr;

                double sx = cosphi * cx - sinphi * cy + (pt1.X + pt2.X) / 2;
                double sy = sinphi * cx + cosphi * cy + (pt1.Y + pt2.Y) / 2;

                // theta is the start angle and delta is the sweep; in the example they are 0 and
                // π/2.
                double theta = CalculateVectorAngle(1.0, 0.0, (prx - cx) / mr, (pry - cy) / nr);
                double delta = CalculateVectorAngle((prx - cx) / mr, (pry - cy) / nr, (-prx - cx) / mr, (-pry - cy) / nr);

                // Forces the sweep sign to match the direction, so a counter-clockwise arc runs
                // negative and a clockwise one positive.
                if ((arcSegment.SweepDirection == SweepDirection.Counterclockwise) && (delta > 0))
                {
                    delta -= 2 * Math.PI;
                }
                else if ((arcSegment.SweepDirection == SweepDirection.Clockwise) && (delta < 0))
                {
                    delta += 2 * Math.PI;
                }

                // One curve per started quarter turn: a sweep of 3π/2 gives 3 curves of π/2 each,
                // and π/2 gives 1.
                int segments = (int)Math.Ceiling(Math.Abs(delta / (Math.PI * 0.5)));

                double deltaTheta = delta / segments;
                // 8/3·sin²(Δ/4)/sin(Δ/2) equals 4/3·tan(Δ/4), the control-arm length of a cubic
                // Bézier matching a circular arc of angle Δ, scaled here by the radii.
                double t = 2.66666666666666666 * Math.Sin(deltaTheta / 4) * Math.Sin(deltaTheta / 4) / Math.Sin(deltaTheta / 2);
                double x1 = pt1.X, y1 = pt1.Y, x3 = 0.0, y3 = 0.0, cosTheta1, sinTheta1, theta2, cosTheta2, sinTheta2, x2, y2, x4, y4;
                for (int i = 0; i < segments; ++i)
                {
                    cosTheta1 = Math.Cos(theta);
                    sinTheta1 = Math.Sin(theta);
                    theta2 = theta + deltaTheta;
                    cosTheta2 = Math.Cos(theta2);
                    sinTheta2 = Math.Sin(theta2);
                    x3 = cosphi * mr * cosTheta2 - sinphi * nr * sinTheta2 + sx;
                    y3 = sinphi * mr * cosTheta2 + cosphi * nr * sinTheta2 + sy;

                    x2 = t * (-cosphi * mr * sinTheta1 - sinphi * nr * cosTheta1);
                    y2 = t * (-sinphi * mr * sinTheta1 + cosphi * nr * cosTheta1);
                    x4 = t * (cosphi * mr * sinTheta2 + sinphi * nr * cosTheta2);
                    y4 = t * (sinphi * mr * sinTheta2 - cosphi * nr * cosTheta2);

                    // The segment's start point is written unless it is already the current point
                    // and the last entry was a line point. After BeginFigure it is written with
                    // type 0.
                    Point pt = new Point((float)x1, (float)y1);
                    if (_pt != pt || _type != 0x01)
                    {
                        _path.Add(pt, _type);
                    }

                    // The two control points and the end point are written with type 0x03; _type
                    // then returns to 0x01 for the next segment's start check.
                    _type = 0x03;
                    _path.Add(new Point((float)(x1 + x2), (float)(y1 + y2)), _type);
                    _path.Add(new Point((float)(x3 + x4), (float)(y3 + y4)), _type);
                    _path.Add(new Point((float)x3, (float)y3), _type);

                    _type = 0x01;
                    theta = theta2;

                    // Rounded to float so the next start matches the float point just written.
                    x1 = (float)x3;
                    y1 = (float)y3;
                }
                // The current point becomes the computed end, which after rounding can differ
                // slightly from arcSegment.Point.
                _pt = new Point(x1, y1);
                _gcIPath.AddArc(new GrapeCity.Documents.Drawing.ArcSegment()
                {
                    ArcSize = arcSegment.ArcSize,
                    Point = arcSegment.Point.ToPointF(),
                    RotationAngle = arcSegment.RotationAngle,
                    Size = new System.Drawing.SizeF((float)arcSegment.Size.Width, (float)arcSegment.Size.Height),
                    SweepDirection = arcSegment.SweepDirection
                });
            }



            /// <summary>
            /// Writes the current point first unless it equals the target and the last type was a
            /// line. The target is then written with type 0x01 and becomes the current point.
            /// </summary>
            public void AddLine(Point pointTo)
            {
                Point pt = pointTo;
                if (_pt != pt || _type != 0x01)
                {
                    _path.Add(_pt, _type);
                }
                _type = 0x01;
                _path.Add(pt, _type);
                _pt = pt;
                _gcIPath.AddLine(pointTo.ToPointF());
            }

            /// <summary>
            /// The start check compares the current point with the first control point. Both
            /// control points and the end are written with type 0x03, and the end becomes the
            /// current point.
            /// </summary>
            public void AddBeizer(Point p1, Point p2, Point endPoint)
            {
                Point pt = p1;
                if (_pt != pt || _type != 0x01)
                {
                    _path.Add(_pt, _type);
                }
                _type = 0x03;
                _path.Add(p1, _type);
                _path.Add(p2, _type);
                _path.Add(endPoint, _type);
                _pt = endPoint;
                _gcIPath.AddBezier(p1.ToPointF(), p2.ToPointF(), endPoint.ToPointF());
            }

            /// <summary>
            /// Writes the current point, the control point and the end, all with type 0x03. The end
            /// becomes the current point.
            /// </summary>
            public void AddQuadraticBeizer(Point p1, Point p2)
            {
                _type = 0x03;
                _path.Add(_pt, _type);
                _path.Add(p1, _type);
                _path.Add(p2, _type);
                _pt = p2;
                _gcIPath.AddQuadraticBezier(p1.ToPointF(), p2.ToPointF());
            }

            /// <summary>
            /// Marks the last recorded point as closing and closes the native figure.
            /// </summary>
            public void Close()
            {
                _path.Close();
                _gcIPath.Close();
            }

            public void Dispose()
            {
                // The native path belongs to the PdfPath, which is filled or drawn after its sink
                // is closed and disposes it itself; the sink only lets go of it.
                _gcIPath = null;
            }
        }
    }
}
