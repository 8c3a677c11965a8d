/*
 * Provides an abstract drawing surface for document rendering. Subclasses implement the primitive
 * fill, stroke, clip, image and text members. This base class adds overloads that convert
 * System.Drawing and GrapeCity types, replace a zero line width with 1, skip invisible colors, and
 * send solid brushes to the color-based fills. Clipping is scoped through Clip objects returned by
 * SetClip and PushClip; disposing a Clip removes its region from the surface and disposes it.
 * DrawBorders computes corner geometry with CalcRoundRectangle, then walks a ring of four reusable
 * Border objects and joins adjacent sides that share a line into one stroked path.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using C1.Win.Interop;
using GrapeCity.Documents.Drawing;
using ColorEx = GrapeCity.Documents.Drawing.ColorExt;
using PointFEx = GrapeCity.Documents.Drawing.PointFExt;
using RectangleFEx = GrapeCity.Documents.Drawing.RectangleFExt;
using GD = GrapeCity.Documents.Drawing;
using GI = GrapeCity.Documents.Imaging;
using FC = C1.Win.Document.FC;

namespace C1.Win.Document.Util
{
    /// <summary>
    /// Mostly provide for internal usage.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class C1Graphics : IC1TextMeasurementContext, IDisposable
    {
        #region ** static fields

        /// <summary>
        /// Maps GrapeCity pen caps to this library's cap styles. PenStyleFromGcPen indexes it
        /// directly, so a cap value with no entry makes the Dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<GD.PenLineCap, CapStyle> GcCapToC1Cap = new Dictionary<GD.PenLineCap, CapStyle>()
        {
            { GD.PenLineCap.Flat, CapStyle.Flat },
            { GD.PenLineCap.Round, CapStyle.Round },
            { GD.PenLineCap.Square, CapStyle.Square },
        };

        /// <summary>
        /// Maps GrapeCity dash styles one to one onto the library's DashStyle values, including
        /// None and Solid.
        /// </summary>
        private static readonly Dictionary<GD.DashStyle, C1.Win.Document.DashStyle> GcDashStyleToC1DashStyle = new Dictionary<GD.DashStyle, C1.Win.Document.DashStyle>()
        {
            { GD.DashStyle.None, C1.Win.Document.DashStyle.None },
            { GD.DashStyle.Dash, C1.Win.Document.DashStyle.Dash },
            { GD.DashStyle.DashDot, C1.Win.Document.DashStyle.DashDot },
            { GD.DashStyle.DashDotDot, C1.Win.Document.DashStyle.DashDotDot },
            { GD.DashStyle.Dot, C1.Win.Document.DashStyle.Dot },
            { GD.DashStyle.Solid, C1.Win.Document.DashStyle.Solid },
        };

        /// <summary>
        /// Maps GrapeCity line joins; only Bevel, Miter and Round have entries, and any other value
        /// throws on lookup.
        /// </summary>
        private static readonly Dictionary<GD.PenLineJoin, LineJoin> GcLineJoinToC1LineJoin = new Dictionary<GD.PenLineJoin, LineJoin>()
        {
            { GD.PenLineJoin.Bevel, LineJoin.Bevel },
            { GD.PenLineJoin.Miter, LineJoin.Miter },
            { GD.PenLineJoin.Round, LineJoin.Round }
        };

        /// <summary>
        /// Builds a PenStyle from a GrapeCity pen for the overloads that take a GD.Pen. The pen's
        /// single LineCap is used for the dash, start and end caps alike, and dash offset, pattern
        /// and miter limit are copied unchanged. Color and width are not part of PenStyle; callers
        /// pass them separately to the Internal* primitive.
        /// </summary>
        private static PenStyle PenStyleFromGcPen(GD.Pen pen)
        {
            PenStyle ps = default;
            var cap = GcCapToC1Cap[pen.LineCap];
            ps.DashCap = cap;
            ps.DashOffset = pen.DashOffset;
            ps.DashPattern = pen.DashPattern;
            ps.DashStyle = GcDashStyleToC1DashStyle[pen.DashStyle];
            ps.EndCap = cap;
            ps.StartCap = cap;
            ps.LineJoin = GcLineJoinToC1LineJoin[pen.LineJoin];
            ps.MiterLimit = pen.MiterLimit;
            return ps;
        }

        #endregion

        #region ** fields

        /// <summary>
        /// Created on first use by GetGlyphPathCache and disposed and cleared in Dispose(true); a
        /// later GetGlyphPathCache call then makes a fresh one.
        /// </summary>
        private GD.GlyphPathCache _glyphPathCache;

        #endregion

        #region ** abstract members

        /// <summary>
        /// Backend primitives implemented by each subclass. The wrappers further down call them
        /// after converting types and normalizing arguments, for example replacing a zero line
        /// width with 1 and skipping lines whose color is not visible.
        /// </summary>
        protected abstract void InternalFillEllipse(C1Brush brush, C1.Win.Interop.Rect bounds);

        protected abstract void InternalFillPath(C1Brush brush, IPath path);

        protected abstract void InternalFillRectangle(C1Brush brush, C1.Win.Interop.Rect bounds);

        protected abstract void InternalDrawLine(double x1, double y1, double x2, double y2, System.Drawing.Color lineColor, double lineWidth, PenStyle penStyle);

        protected abstract void InternalDrawRectangle(C1.Win.Interop.Rect bounds, System.Drawing.Color color, double lineWidth, PenStyle penStyle);

        protected abstract void InternalDrawEllipse(C1.Win.Interop.Rect bounds, System.Drawing.Color color, double lineWidth, PenStyle penStyle);

        protected abstract void InternalDrawPath(IPath path, System.Drawing.Color color, double lineWidth, PenStyle penStyle);

        protected abstract void InternalSetClip(IClipRegion clipRegion);

        /// <summary>
        /// Marked protected internal because Clip.Dispose and PopClip call it to take away a region
        /// that InternalSetClip installed earlier.
        /// </summary>
        protected internal abstract void InternalRemoveClip(IClipRegion clipRegion);

        internal abstract void InternalDrawImage(INativeImage image, C1.Win.Interop.Rect dstRect);

        /// <summary>
        /// Both InternalCreateImage overloads return an INativeImage that the callers in this class
        /// dispose with using once drawing is done.
        /// </summary>
        internal abstract INativeImage InternalCreateImage(C1Image image);

        internal abstract INativeImage InternalCreateImage(GI.GcBitmap image);

        public abstract IClipRegion CreateClipRegion(IPath graphicsPath);

        public abstract IClipRegion CreateClipRegion(C1.Win.Interop.Rect bounds);

        public abstract IPath CreatePath();

        /// <summary>
        /// Solid-color fills. The C1Brush overloads of FillRectangle, FillEllipse and FillPath
        /// forward C1SolidBrush instances here rather than to the Internal* brush fills.
        /// </summary>
        public abstract void FillRectangle(System.Drawing.Color color, C1.Win.Interop.Rect bounds);

        public abstract void FillEllipse(System.Drawing.Color color, C1.Win.Interop.Rect bounds);

        public abstract void FillPath(System.Drawing.Color color, IPath path);

        public abstract void DrawRtf(System.Drawing.Graphics measurementGraphics, string rtf, int firstCharIndex, int length, C1.Win.Interop.Rect bounds, bool detectUrls, System.Drawing.Color backColor);

        public abstract C1TextLayout CreateTextLayout();

        public abstract void DrawGlyphRun(double baselineOriginX, double baselineOriginY, int glyphCount, IntPtr glyphIndices, IntPtr glyphAdvances, IntPtr glyphOffsets, IntPtr clusterMap, System.Drawing.Color foreColor, IC1TextRange range, C1TextLayout textLayout, string text);

        /// <summary>
        /// Read by GetTransform and written by SetTransform, which convert between this matrix and
        /// System.Numerics.Matrix3x2.
        /// </summary>
        public abstract C1.Win.Interop.Matrix Transform { get; set; }

        /// <summary>
        /// DpiX and DpiY scale image pixels in GetImageSize, and DpiX also backs Resolution.
        /// </summary>
        public abstract double DpiX { get; }

        public abstract double DpiY { get; }

        #endregion

        #region ** ctor

        /// <summary>
        /// Links the four border objects into a clockwise ring: left, top, right, bottom and back
        /// to left, with Prev pointing the other way. GetFirstLastBorders relies on this ring to
        /// merge neighbouring sides. DrawBorders re-initializes these same objects on every call
        /// instead of allocating new ones.
        /// </summary>
        public C1Graphics()
        {
            _leftBorder = new LeftBorder();
            _topBorder = new TopBorder();
            _rightBorder = new RightBorder();
            _bottomBorder = new BottomBorder();
            _leftBorder.Prev = _bottomBorder;
            _leftBorder.Next = _topBorder;
            _topBorder.Prev = _leftBorder;
            _topBorder.Next = _rightBorder;
            _rightBorder.Prev = _topBorder;
            _rightBorder.Next = _bottomBorder;
            _bottomBorder.Prev = _rightBorder;
            _bottomBorder.Next = _leftBorder;
        }

        /// <summary>
        /// On the finalizer path Dispose(false) releases nothing in this base class. The text
        /// layout and glyph cache are disposed only when disposing is true.
        /// </summary>
        ~C1Graphics()
        {
            Dispose(false);
        }

        #endregion

        #region ** methods
        /// <summary>
        /// Computes the eight points where straight edges meet corner arcs, clockwise from the left
        /// edge: P1 and P2 at top-left, P3 and P4 at top-right, P5 and P6 at bottom-right, P7 and
        /// P8 at bottom-left. It also computes each corner ellipse's bounding rectangle. Example:
        /// bounds (0,0)-(100,50) with a rounded top-left of radii 10 by 5 give P1 (0,5), P2 (10,0),
        /// and TLE at (0,0) sized 20 by 10.
        /// </summary>
        private RoundRectangle CalcRoundRectangle(BorderParams borders)
        {
            RoundRectangle rr = default;
            // The coordinate that lies on a bounds edge is fixed first; the other coordinate of
            // each point depends on whether its corner is rounded.
            rr.P1.X = rr.P8.X = borders.BoundsPx.Left;
            rr.P2.Y = rr.P3.Y = borders.BoundsPx.Top;
            rr.P4.X = rr.P5.X = borders.BoundsPx.Right;
            rr.P6.Y = rr.P7.Y = borders.BoundsPx.Bottom;
            // corners
            if (borders.RoundTopLeft)
            {
                rr.P1.Y = borders.BoundsPx.Top + borders.CornerRadiusPx.TopLeftY;
                rr.P2.X = borders.BoundsPx.Left + borders.CornerRadiusPx.TopLeftX;
            }
            else
            {
                // A square corner collapses both points onto the bounds corner. Its ellipse
                // rectangle then has zero width and height, and the straight edges run right into
                // the corner.
                rr.P1.Y = rr.P2.Y;
                rr.P2.X = rr.P1.X;
            }
            if (borders.RoundTopRight)
            {
                // Right and bottom corners subtract the radius from the far edge, so the arc stays
                // inside the bounds.
                rr.P3.X = borders.BoundsPx.Right - borders.CornerRadiusPx.TopRightX;
                rr.P4.Y = borders.BoundsPx.Top + borders.CornerRadiusPx.TopRightY;
            }
            else
            {
                rr.P3.X = rr.P4.X;
                rr.P4.Y = rr.P3.Y;
            }
            if (borders.RoundBottomRight)
            {
                rr.P5.Y = borders.BoundsPx.Bottom - borders.CornerRadiusPx.BottomRightY;
                rr.P6.X = borders.BoundsPx.Right - borders.CornerRadiusPx.BottomRightX;
            }
            else
            {
                rr.P5.Y = rr.P6.Y;
                rr.P6.X = rr.P5.X;
            }
            if (borders.RoundBottomLeft)
            {
                rr.P7.X = borders.BoundsPx.Left + borders.CornerRadiusPx.BottomLeftX;
                rr.P8.Y = borders.BoundsPx.Bottom - borders.CornerRadiusPx.BottomLeftY;
            }
            else
            {
                rr.P7.X = rr.P8.X;
                rr.P8.Y = rr.P7.Y;
            }
            // corner ellipses
            rr.TLE = new C1.Win.Interop.Rect(rr.P1.X, rr.P2.Y, (rr.P2.X - rr.P1.X) * 2, (rr.P1.Y - rr.P2.Y) * 2);
            // Each ellipse rectangle is twice the corner radii in size and placed so the corner
            // arc is one quarter of it. TRE, for instance, starts one horizontal radius left of P3
            // at the top edge and ends at the right edge.
            rr.TRE = new C1.Win.Interop.Rect(rr.P3.X - (rr.P4.X - rr.P3.X), rr.P3.Y, (rr.P4.X - rr.P3.X) * 2, (rr.P4.Y - rr.P3.Y) * 2);
            rr.BRE = new C1.Win.Interop.Rect(rr.P6.X - (rr.P5.X - rr.P6.X), rr.P5.Y - (rr.P6.Y - rr.P5.Y), (rr.P5.X - rr.P6.X) * 2, (rr.P6.Y - rr.P5.Y) * 2);
            rr.BLE = new C1.Win.Interop.Rect(rr.P8.X, rr.P8.Y - (rr.P7.Y - rr.P8.Y), (rr.P7.X - rr.P8.X) * 2, (rr.P7.Y - rr.P8.Y) * 2);
            return rr;
        }

        /// <summary>
        /// Finds the run of adjacent sides that can be stroked as one path together with brd. It
        /// walks Next while each neighbour is unprocessed and has the same line, stopping before
        /// returning to brd. It then walks Prev the same way, stopping before reaching last, so the
        /// run never wraps onto itself. Example: if top and left match but right and bottom differ,
        /// starting at top gives last = top and first = left. If all four match, starting at top
        /// gives first = top and last = left.
        /// </summary>
        private void GetFirstLastBorders(Border brd, out Border first, out Border last)
        {
            last = brd;
            while (last.Next != brd) {
                if (last.Next.Processed || !last.Line.IsSame(last.Next.Line))
                    break;
                last = last.Next;
            }
            first = brd;
            while (first.Prev != last) {
                if (first.Prev.Processed || !first.Line.IsSame(first.Prev.Line))
                    break;
                first = first.Prev;
            }
        }

        /// <summary>
        /// Reports whether any tile of an aligned, possibly repeated image reaches outside
        /// clipBounds, so DrawImage can skip setting a clip when every tile fits. Each tile
        /// rectangle is moved one unit up and left and grown by one unit. Its left and top edges
        /// are therefore tested one unit further out, while its right and bottom edges stay where
        /// the tile ends. With zero repeats the loops do not run and the result is false.
        /// </summary>
        private bool IsClipNeeded(C1.Win.Interop.Rect destBounds, C1.Win.Interop.Rect clipBounds, Utils.ImageAlignInfo iai)
        {
            for (var reptX = 0; reptX < iai.RepeatX; ++reptX) {
                for (var reptY = 0; reptY < iai.RepeatY; ++reptY) {
                    var imageRect = new C1.Win.Interop.Rect(
                        destBounds.Left + iai.OffsetX + reptX * iai.ImageSize.Width - 1,
                        destBounds.Top + iai.OffsetY + reptY * iai.ImageSize.Height - 1,
                        iai.ImageSize.Width + 1,
                        iai.ImageSize.Height + 1);
                    if (!clipBounds.Contains(imageRect)) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Strokes the run of sides containing brd as one open path and marks every side in it
        /// Processed, so DrawBorders does not stroke them again. The start point comes from the
        /// first side in the run, and each side's AddPath continues from where the previous side
        /// stopped.
        /// </summary>
        private void DrawBorder(Border brd, ref BorderParams bp, ref RoundRectangle rr)
        {
            Border first, last;
            GetFirstLastBorders(brd, out first, out last);
            using (var path = CreatePath()) {
                using (var ps = path.Open()) {
                    ps.BeginFigure(first.GetFirstPoint(ref bp, ref rr), FigureBegin.Hollow);
                    brd = first;
                    do {
                        // After the loop brd equals last. All sides in the run share a line, so
                        // last's line and width serve for the whole path.
                        brd.AddPath(ps, ref bp, ref rr); brd.Processed = true; if (brd == last) break; else brd = brd.Next;
                    }
                    while (true);
                    ps.EndFigure(FigureEnd.Open);
                    ps.Close();
                }
                // This DrawPath overload returns without drawing when the line style is None or
                // its color is not visible, and it turns a zero width into 1.
                DrawPath(brd.Line.Line, brd.Line.WidthPx, path);
            }
        }

        #endregion

        #region ** internal GDI+ style interface

        /// <summary>
        /// Constant answers for code written against a GDI+-like interface: this surface never
        /// reports itself as vector, and its resolution is the horizontal DPI as a float.
        /// </summary>
        internal bool IsVectorGraphics { get { return false; } }

        internal float Resolution { get { return (float)DpiX; } }

        /// <summary>
        /// The float overloads widen the width to double and go through the public DrawLine
        /// overloads. Those skip invisible colors and replace a zero width with 1.
        /// </summary>
        internal void DrawLine(float x1, float y1, float x2, float y2, System.Drawing.Color lineColor, float lineWidth, DashStyle dashStyle = DashStyle.Solid)
        {
            DrawLine(x1, y1, x2, y2, lineColor, (double)lineWidth, dashStyle);
        }

        internal void DrawLine(float x1, float y1, float x2, float y2, System.Drawing.Color lineColor, float lineWidth, float[] dashPattern)
        {
            DrawLine(x1, y1, x2, y2, lineColor, (double)lineWidth, dashPattern);
        }

        /// <summary>
        /// Unlike the float overloads, this GD.Pen overload calls the Internal* primitive directly.
        /// It performs no visibility check and no zero-width replacement; DrawRectangle and
        /// DrawEllipse with a GD.Pen do the same.
        /// </summary>
        internal void DrawLine(System.Drawing.PointF pt1, System.Drawing.PointF pt2, GD.Pen pen)
        {
            var penStyle = PenStyleFromGcPen(pen);
            InternalDrawLine(pt1.X, pt1.Y, pt2.X, pt2.Y, pen.Color.ToC1Color(), pen.Width, penStyle);
        }

        internal void DrawLine(System.Drawing.PointF pt1, System.Drawing.PointF pt2, System.Drawing.Color lineColor, float lineWidth, float[] dashPattern)
        {
            DrawLine(pt1.X, pt1.Y, pt2.X, pt2.Y, lineColor.ToC1Color(), lineWidth, dashPattern);
        }

        /// <summary>
        /// Converts the System.Drawing types and strokes with width 1 and a solid style.
        /// </summary>
        internal void DrawRectangle(System.Drawing.RectangleF bounds, System.Drawing.Color color)
        {
            DrawRectangle(bounds.ToC1Rect(), color.ToC1Color(), 1, DashStyle.Solid);
        }

        internal void DrawRectangle(System.Drawing.RectangleF bounds, System.Drawing.Color color, float width)
        {
            DrawRectangle(bounds.ToC1Rect(), color.ToC1Color(), width, DashStyle.Solid);
        }

        internal void DrawRectangle(System.Drawing.RectangleF bounds, GD.Pen pen)
        {
            var penStyle = PenStyleFromGcPen(pen);
            InternalDrawRectangle(bounds.ToC1Rect(), pen.Color.ToC1Color(), pen.Width, penStyle);
        }

        internal void FillRectangle(System.Drawing.RectangleF bounds, System.Drawing.Color color)
        {
            FillRectangle(color.ToC1Color(), bounds.ToC1Rect());
        }

        internal void DrawTextLayout(C1TextLayout tl, System.Drawing.PointF pt)
        {
            tl.Draw(this, pt.X, pt.Y);
        }

        /// <summary>
        /// Converts an image's pixel size into this surface's units. Width is scaled by DpiX over
        /// the image's horizontal resolution, and height by DpiY over its vertical resolution. A
        /// resolution of zero or less is treated as the surface DPI, leaving the pixel count
        /// unchanged. Example: 300 pixels at 300 DPI on a 96 DPI surface gives 96 units.
        /// </summary>
        internal System.Drawing.SizeF GetImageSize(GD.IImage image)
        {
            var hr = image.HorizontalResolution <= 0 ? (float)DpiX : image.HorizontalResolution;
            var vr = image.VerticalResolution <= 0 ? (float)DpiY : image.VerticalResolution;
            return new System.Drawing.SizeF(
                image.Width * (float)DpiX / hr,
                image.Height * (float)DpiY / vr);
        }

        /// <summary>
        /// Draws a bitmap with optional uniform opacity. When opacity is not 1, the bitmap is
        /// cloned and only the clone's alpha bytes are scaled, so the caller's bitmap keeps its
        /// pixels. The clone is recognized in the finally block by being a different reference from
        /// image, and is disposed there.
        /// </summary>
        internal unsafe void DrawImage(GI.GcBitmap image, System.Drawing.RectangleF destRect, System.Drawing.RectangleF? clipRect, ImageAlign imageAlign, float opacity = 1f)
        {
            var img = image;
            if (opacity != 1f)
            {
                img = image.Clone(false, false);
                // The loop treats the raw data as four bytes per pixel with alpha in the fourth
                // byte: it starts at offset 3 and steps four bytes. Each alpha is multiplied by
                // opacity, then 0.5 is added before the byte cast truncates. Example: alpha 200 at
                // opacity 0.5 gives 100.5, stored as 100; alpha 255 gives 128.
                var end = (byte*)img.RawData + 3;
                var n = img.PixelWidth * img.PixelHeight;
                for (int i = 0; i < n; ++i)
                {
                    *end = (byte)((*end * opacity) + 0.5f);
                    end += 4;
                }
            }
            try
            {
                // The native image exists only for this call and is disposed once the aligned
                // tiles have been drawn.
                using (var nativeImage = InternalCreateImage(img))
                {
                    DrawImage(nativeImage, destRect.ToC1Rect(), clipRect.ToC1Rect(), imageAlign);
                }
            }
            finally
            {
                if (!ReferenceEquals(img, image))
                {
                    img.Dispose();
                }
            }
        }

        internal void FillEllipse(System.Drawing.RectangleF bounds, System.Drawing.Color color)
        {
            FillEllipse(color.ToC1Color(), bounds.ToC1Rect());
        }

        internal void DrawEllipse(System.Drawing.RectangleF bounds, System.Drawing.Color color, float lineWidth)
        {
            DrawEllipse(bounds.ToC1Rect(), color.ToC1Color(), lineWidth, DashStyle.Solid);
        }

        internal void DrawEllipse(System.Drawing.RectangleF bounds, GD.Pen pen)
        {
            var penStyle = PenStyleFromGcPen(pen);
            InternalDrawEllipse(bounds.ToC1Rect(), pen.Color.ToC1Color(), pen.Width, penStyle);
        }

        internal void DrawEllipse(System.Drawing.RectangleF bounds, System.Drawing.Color color, float lineWidth, float[] dashPattern)
        {
            DrawEllipse(bounds.ToC1Rect(), color.ToC1Color(), lineWidth, dashPattern);
        }

        /// <summary>
        /// Each PathEx overload calls Close on the PathEx before handing its Path to the matching
        /// IPath overload.
        /// </summary>
        internal void FillPath(GD.PathEx path, System.Drawing.Color color)
        {
            path.Close();
            FillPath(color.ToC1Color(), path.Path);
        }

        internal void DrawPath(GD.PathEx path, System.Drawing.Color color, float lineWidth, float[] dashPattern)
        {
            path.Close();
            DrawPath(path.Path, color.ToC1Color(), lineWidth, dashPattern);
        }

        internal void DrawPath(GD.PathEx path, System.Drawing.Color color, float lineWidth, DashStyle dashStyle = DashStyle.Solid)
        {
            path.Close();
            DrawPath(path.Path, color.ToC1Color(), lineWidth, dashStyle);
        }

        /// <summary>
        /// Goes through the public DrawPath with a PenStyle, so a zero pen width is still replaced
        /// by 1 here, unlike the other GD.Pen overloads.
        /// </summary>
        internal void DrawPath(GD.PathEx path, GD.Pen pen)
        {
            path.Close();
            var penStyle = PenStyleFromGcPen(pen);
            DrawPath(path.Path, pen.Color.ToC1Color(), pen.Width, penStyle);
        }

        /// <summary>
        /// Fills the quadrilateral as a closed figure traced B, C, D, A. It returns early when the
        /// color's alpha is 0, so no path is built.
        /// </summary>
        internal void FillPolygon(GrapeCity.Documents.Common.Quadrilateral quadrilateral, System.Drawing.Color color)
        {
            if (color.A == 0)
                return;
            // The path and its sink are both disposed when the method ends. FillPath runs after
            // ps.Close(), still inside the sink's using block.
            using (var path = CreatePath())
            {
                using (var ps = path.Open())
                {
                    ps.BeginFigure(PointFEx.ToC1Point(quadrilateral.B), FigureBegin.Filled);
                    ps.AddLine(PointFEx.ToC1Point(quadrilateral.C));
                    ps.AddLine(PointFEx.ToC1Point(quadrilateral.D));
                    ps.AddLine(PointFEx.ToC1Point(quadrilateral.A));
                    ps.EndFigure(FigureEnd.Closed);
                    ps.Close();
                    FillPath(color.ToC1Color(), path);
                }
            }
        }

        /// <summary>
        /// Strokes the same closed B, C, D, A outline as FillPolygon, and also returns early for a
        /// fully transparent color.
        /// </summary>
        internal void DrawPolygon(GrapeCity.Documents.Common.Quadrilateral quadrilateral, System.Drawing.Color color, float lineWidth, DashStyle dashStyle = DashStyle.Solid)
        {
            if (color.A == 0)
                return;
            using (var path = CreatePath())
            {
                using (var ps = path.Open())
                {
                    ps.BeginFigure(PointFEx.ToC1Point(quadrilateral.B), FigureBegin.Filled);
                    ps.AddLine(PointFEx.ToC1Point(quadrilateral.C));
                    ps.AddLine(PointFEx.ToC1Point(quadrilateral.D));
                    ps.AddLine(PointFEx.ToC1Point(quadrilateral.A));
                    ps.EndFigure(FigureEnd.Closed);
                    ps.Close();
                    DrawPath(path, color.ToC1Color(), lineWidth, dashStyle);
                }
            }
        }

        internal IClipRegion CreateClipRegion(GD.PathEx path)
        {
            return CreateClipRegion(path.Path);
        }

        /// <summary>
        /// The PushClip overloads install a clip through SetClip. The returned Clip removes it
        /// again when disposed; for the IClipRegion overload, PopClip does that.
        /// </summary>
        internal Clip PushClip(GD.PathEx path)
        {
            return SetClip(CreateClipRegion(path));
        }

        internal Clip PushClip(System.Drawing.RectangleF clipRect)
        {
            return SetClip(CreateClipRegion(clipRect.ToC1Rect()));
        }

        /// <summary>
        /// The Clip returned by SetClip is discarded here. The caller must later pass the same
        /// region to PopClip, which removes it from the surface and disposes it.
        /// </summary>
        internal void PushClip(IClipRegion clipRegion)
        {
            SetClip(clipRegion);
        }

        internal void PopClip(IClipRegion clipRegion)
        {
            InternalRemoveClip(clipRegion);
            clipRegion.Dispose();
        }

        internal void FillRectangle(System.Drawing.RectangleF bounds, C1Brush brush)
        {
            FillRectangle(brush, bounds.ToC1Rect());
        }

        /// <summary>
        /// Copies Transform into a System.Numerics.Matrix3x2, casting each double to float. OffsetX
        /// and OffsetY become M31 and M32.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal System.Numerics.Matrix3x2 GetTransform()
        {
            var n = this.Transform;
            return new System.Numerics.Matrix3x2(
                (float)n.M11, (float)n.M12, (float)n.M21, (float)n.M22, (float)n.OffsetX, (float)n.OffsetY);
        }

        /// <summary>
        /// Inverse of GetTransform: M31 and M32 become OffsetX and OffsetY, and the float values
        /// widen back to double.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal void SetTransform(System.Numerics.Matrix3x2 value)
        {
            this.Transform = new C1.Win.Interop.Matrix(
                value.M11, value.M12, value.M21, value.M22, value.M31, value.M32);
        }

        /// <summary>
        /// Gets the single <see cref="GD.IGlyphPathCache"/> instance.
        /// </summary>
        /// <returns>The <see cref="GD.IGlyphPathCache"/> instance.</returns>
        internal virtual GD.IGlyphPathCache GetGlyphPathCache()
        {
            // Lazy creation: the same cache is returned on every call until Dispose clears it.
            if (_glyphPathCache == null)
            {
                _glyphPathCache = new GD.GlyphPathCache();
            }
            return _glyphPathCache;
        }

        /// <summary>
        /// The DrawGlyphs and DrawVertGlyphs overloads pass NativeGraphics to GD.GlyphsRenderer.
        /// They draw through whatever GcGraphics that property holds.
        /// </summary>
        internal virtual void DrawGlyphs(GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] glyphAdvances, string[] glyphUtf16, int length, System.Drawing.Color color, System.Numerics.Matrix3x2 matrix)
        {
            GD.GlyphsRenderer.DrawGlyphs(this.NativeGraphics, font, glyphs, glyphAdvances, glyphUtf16, length, color, matrix);
        }
        internal virtual void DrawGlyphs(GrapeCity.Documents.Text.CffTable font, ushort[] glyphs, float[] glyphAdvances, string[] glyphUtf16, int length, System.Drawing.Color color, System.Numerics.Matrix3x2 matrix)
        {
            GD.GlyphsRenderer.DrawGlyphs(this.NativeGraphics, font, glyphs, glyphAdvances, glyphUtf16, length, color, matrix);
        }

        internal virtual void DrawVertGlyphs(GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] glyphAdvances, float[] glyphVx, float[] glyphVy, string[] glyphUtf16, int length, System.Drawing.Color color, System.Numerics.Matrix3x2 matrix)
        {
            GD.GlyphsRenderer.DrawVertGlyphs(this.NativeGraphics, font, glyphs, glyphAdvances, glyphVx, glyphVy, glyphUtf16, length, color, matrix);
        }
        internal virtual void DrawVertGlyphs(GrapeCity.Documents.Text.CffTable font, ushort[] glyphs, float[] glyphAdvances, float[] glyphVx, float[] glyphVy, string[] glyphUtf16, int length, System.Drawing.Color color, System.Numerics.Matrix3x2 matrix)
        {
            GD.GlyphsRenderer.DrawVertGlyphs(this.NativeGraphics, font, glyphs, glyphAdvances, glyphVx, glyphVy, glyphUtf16, length, color, matrix);
        }

        /// <summary>
        /// Gets or sets the the native object if the <see cref="C1Graphics"/> if designed to render via an instance of native <see cref="GD.GcGraphics"/>.
        /// </summary>
        internal virtual GD.GcGraphics NativeGraphics { get; set; }

        /// <summary>
        /// This base surface reports no optional GcGraphics features. BlendMode always reads
        /// Normal, and its setter discards the value.
        /// </summary>
        internal GD.GcGraphicsFeatures Features => GD.GcGraphicsFeatures.None;

        internal GD.BlendMode BlendMode { get => GD.BlendMode.Normal; set { } }

        /// <summary>
        /// The base class has no transparency support: CreateTransparencyGroup and
        /// CreateTransparencyMask return null, and Composite and SetTransparencyMask do nothing.
        /// All four are virtual, so a subclass can override them.
        /// </summary>
        internal virtual GD.IGcTransparencyGroup CreateTransparencyGroup(System.Drawing.Rectangle size, bool isolated, bool knockout, bool pdfSoftMask)
        {
            return null;
        }

        internal virtual void Composite(GD.IGcTransparencyGroup srcLayer, System.Drawing.Rectangle srcBounds, System.Drawing.Point dstPoint, float? alpha)
        {
        }

        internal virtual object CreateTransparencyMask(GD.IGcTransparencyGroup layer, GD.TransparencyMaskType maskType, System.Drawing.Rectangle maskBounds)
        {
            return null;
        }

        internal virtual void SetTransparencyMask(object mask)
        {
        }

        #endregion

        #region ** public implementation

        /// <summary>
        /// Standard dispose pattern: Dispose(true) releases managed members, and SuppressFinalize
        /// keeps the finalizer from running afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Managed members are released only when disposing is true. Both fields are set to null,
        /// so a second Dispose call finds nothing left to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_TextLayout != null)
                {
                    m_TextLayout.Dispose();
                    m_TextLayout = null;
                }
                if (_glyphPathCache != null)
                {
                    _glyphPathCache.Dispose();
                    _glyphPathCache = null;
                }
            }
        }

        /// <summary>
        /// Bookmark and hyperlink output is a no-op in the base class; both methods are virtual.
        /// </summary>
        public virtual void WriteBookmark(string bookmark, C1.Win.Interop.Rect bounds)
        {
        }

        public virtual void WriteHyperlink(C1Hyperlink hyperlink, C1.Win.Interop.Rect bounds)
        {
        }

        /// <summary>
        /// Builds a closed, filled outline of the border bounds with the corners taken from
        /// CalcRoundRectangle. The figure starts at P1 and runs clockwise, adding an arc only at
        /// rounded corners. At square corners the paired points coincide, so the straight segments
        /// meet in the corner. The returned path is not disposed here, so the caller owns it.
        /// </summary>
        public IPath CreateRoundBordersPath(BorderParams borders)
        {
            var rr = CalcRoundRectangle(borders);
            var path = CreatePath();
            using (var ps = path.Open())
            {
                // The arc's fixed parts are set once: a small, clockwise arc with no rotation.
                // Each rounded corner then sets only the end point and radii.
                ArcSegment arc = default;
                arc.ArcSize = ArcSize.Small;
                arc.RotationAngle = 0;
                arc.SweepDirection = SweepDirection.Clockwise;
                ps.SetFillMode(FillMode.Alternate);
                // P1 is the lower end of the top-left corner on the left edge, so the first arc
                // climbs from there to P2 on the top edge.
                ps.BeginFigure(rr.P1, FigureBegin.Filled);
                if (borders.RoundTopLeft)
                {
                    arc.Point = rr.P2;
                    arc.Size.Width = borders.CornerRadiusPx.TopLeftX;
                    arc.Size.Height = borders.CornerRadiusPx.TopLeftY;
                    ps.AddArc(arc);
                }
                ps.AddLine(rr.P3);
                if (borders.RoundTopRight)
                {
                    arc.Point = rr.P4;
                    arc.Size.Width = borders.CornerRadiusPx.TopRightX;
                    arc.Size.Height = borders.CornerRadiusPx.TopRightY;
                    ps.AddArc(arc);
                }
                ps.AddLine(rr.P5);
                if (borders.RoundBottomRight)
                {
                    arc.Point = rr.P6;
                    arc.Size.Width = borders.CornerRadiusPx.BottomRightX;
                    arc.Size.Height = borders.CornerRadiusPx.BottomRightY;
                    ps.AddArc(arc);
                }
                ps.AddLine(rr.P7);
                if (borders.RoundBottomLeft)
                {
                    arc.Point = rr.P8;
                    arc.Size.Width = borders.CornerRadiusPx.BottomLeftX;
                    arc.Size.Height = borders.CornerRadiusPx.BottomLeftY;
                    ps.AddArc(arc);
                }
                ps.AddLine(rr.P1);
                ps.EndFigure(FigureEnd.Closed);
                ps.Close();
                return path;
            }
        }

        /// <summary>
        /// The public DrawRectangle, DrawEllipse and DrawPath overloads replace a line width of
        /// exactly 0 with 1 before calling the primitive. Negative or fractional widths pass
        /// through unchanged.
        /// </summary>
        public void DrawRectangle(C1.Win.Interop.Rect bounds, System.Drawing.Color color, double lineWidth, float[] dashPattern)
        {
            InternalDrawRectangle(bounds, color, lineWidth == 0 ? 1 : lineWidth, new PenStyle(dashPattern));
        }

        public void DrawRectangle(C1.Win.Interop.Rect bounds, System.Drawing.Color color, double lineWidth, DashStyle style = DashStyle.Solid)
        {
            InternalDrawRectangle(bounds, color, lineWidth == 0 ? 1 : lineWidth, new PenStyle(style));
        }

        /// <summary>
        /// The Line-based overloads also return without drawing when the style is None or the color
        /// is not visible.
        /// </summary>
        public void DrawRectangle(Line line, double lineWidth, C1.Win.Interop.Rect bounds)
        {
            if (line.Style == DashStyle.None || !line.Color.IsVisible())
                return;
            InternalDrawRectangle(bounds, line.Color, lineWidth == 0 ? 1 : lineWidth, new PenStyle(line.Style));
        }

        public void DrawEllipse(C1.Win.Interop.Rect bounds, System.Drawing.Color color, double lineWidth, float[] dashPattern)
        {
            InternalDrawEllipse(bounds, color, lineWidth == 0 ? 1 : lineWidth, new PenStyle(dashPattern));
        }

        public void DrawEllipse(C1.Win.Interop.Rect bounds, System.Drawing.Color color, double lineWidth, DashStyle style = DashStyle.Solid)
        {
            InternalDrawEllipse(bounds, color, lineWidth == 0 ? 1 : lineWidth, new PenStyle(style));
        }

        public void DrawPath(Line line, double lineWidth, IPath path)
        {
            if (line.Style == DashStyle.None || !line.Color.IsVisible())
                return;
            InternalDrawPath(path, line.Color, lineWidth == 0 ? 1 : lineWidth, new PenStyle(line.Style));
        }

        public void DrawPath(IPath path, System.Drawing.Color color, double lineWidth, DashStyle style)
        {
            InternalDrawPath(path, color, lineWidth == 0 ? 1 : lineWidth, new PenStyle(style));
        }

        public void DrawPath(IPath path, System.Drawing.Color color, double lineWidth, float[] dashPattern)
        {
            InternalDrawPath(path, color, lineWidth == 0 ? 1 : lineWidth, new PenStyle(dashPattern));
        }

        public void DrawPath(IPath path, System.Drawing.Color color, double lineWidth, PenStyle penStyle)
        {
            InternalDrawPath(path, color, lineWidth == 0 ? 1 : lineWidth, penStyle);
        }

        /// <summary>
        /// This dash-pattern overload checks only the color, since there is no style value to test.
        /// </summary>
        public void DrawLine(double x1, double y1, double x2, double y2, System.Drawing.Color lineColor, double lineWidth, float[] dashPattern)
        {
            if (lineColor.IsVisible())
                InternalDrawLine(x1, y1, x2, y2, lineColor, lineWidth == 0 ? 1 : lineWidth, new PenStyle(dashPattern));
        }

        public void DrawLine(double x1, double y1, double x2, double y2, System.Drawing.Color lineColor, double lineWidth, DashStyle lineStyle = DashStyle.Solid)
        {
            if (lineStyle == DashStyle.None || !lineColor.IsVisible())
                return;
            InternalDrawLine(x1, y1, x2, y2, lineColor, lineWidth == 0 ? 1 : lineWidth, new PenStyle(lineStyle));
        }

        /// <summary>
        /// Draws the four sides of a border box. When the top width is positive, all sides match
        /// and no corner is rounded, a single rectangle is stroked. Otherwise the corner geometry
        /// is computed, the ring sides are reset with their lines, and sides are visited top,
        /// right, bottom, left. Each unprocessed, non-empty side starts a run that DrawBorder may
        /// extend over matching neighbours, so a side already merged into an earlier run is
        /// skipped.
        /// </summary>
        public void DrawBorders(BorderParams borders)
        {
            if (borders.Top.WidthPx > 0 && borders.IsAllSame() &&
                !borders.RoundTopLeft && !borders.RoundTopRight && !borders.RoundBottomRight && !borders.RoundBottomLeft)
            {
                DrawRectangle(borders.Top.Line, borders.Top.WidthPx, borders.BoundsPx);
                return;
            }

            var rr = CalcRoundRectangle(borders);
            // Init clears Processed. This is required because the same Border objects persist
            // across calls and would otherwise keep the flags from the previous call.
            _leftBorder.Init(ref borders, ref borders.Left);
            _topBorder.Init(ref borders, ref borders.Top);
            _rightBorder.Init(ref borders, ref borders.Right);
            _bottomBorder.Init(ref borders, ref borders.Bottom);

            // Because the visit starts at the top, four equal sides are stroked as one path
            // running top, right, bottom, left.
            if (_topBorder.NeedDraw()) DrawBorder(_topBorder, ref borders, ref rr);
            if (_rightBorder.NeedDraw()) DrawBorder(_rightBorder, ref borders, ref rr);
            if (_bottomBorder.NeedDraw()) DrawBorder(_bottomBorder, ref borders, ref rr);
            if (_leftBorder.NeedDraw()) DrawBorder(_leftBorder, ref borders, ref rr);
        }

        /// <summary>
        /// A C1SolidBrush is drawn through the color overload, and every other brush goes to
        /// InternalFillRectangle. FillEllipse and FillPath route the same way.
        /// </summary>
        public void FillRectangle(C1Brush brush, C1.Win.Interop.Rect bounds)
        {
            var solidBrush = brush as C1SolidBrush;
            if (solidBrush != null) { FillRectangle(solidBrush.Color, bounds); return; }
            InternalFillRectangle(brush, bounds);
        }

        public void FillEllipse(C1Brush brush, C1.Win.Interop.Rect bounds)
        {
            var solidBrush = brush as C1SolidBrush;
            if (solidBrush != null) { FillEllipse(solidBrush.Color, bounds); return; }
            InternalFillEllipse(brush, bounds);
        }

        public void FillPath(C1Brush brush, IPath path)
        {
            var solidBrush = brush as C1SolidBrush;
            if (solidBrush != null) { FillPath(solidBrush.Color, path); return; }
            InternalFillPath(brush, path);
        }

        /// <summary>
        /// Paints a background in layers: a visible color, or else a visible brush, and then the
        /// image on top if one exists. The image is aligned against the original bounds even when
        /// the fill was clipped, because imageBounds is copied before bounds is intersected.
        /// </summary>
        public void DrawBackground(C1.Win.Interop.Rect bounds, C1.Win.Interop.Rect? clipBounds, IC1Background background)
        {
            var color = background.GetColor();
            var imageBounds = bounds;
            if (color.IsVisible())
            {
                if (clipBounds != null)
                    bounds.Intersect(clipBounds.Value);
                FillRectangle(color, bounds);
            }
            else
            {
                var brush = background.GetBrush();
                if (brush != null && brush.IsVisible(bounds))
                {
                    // A simple brush fills the bounds intersected with clipBounds. Any other brush
                    // fills the full bounds under a clip set from clipBounds, which SetClip(Rect?)
                    // turns into Clip.Empty when clipBounds is null.
                    if (brush.IsSimple)
                    {
                        if (clipBounds != null)
                            bounds.Intersect(clipBounds.Value);
                        FillRectangle(brush, bounds);
                    }
                    else using (SetClip(clipBounds))
                    {
                        FillRectangle(brush, bounds);
                    }
                }
            }
            // The image is drawn whether or not a color or brush was painted, with clipBounds
            // passed on unchanged.
            var image = background.GetImage();
            if (image != null)
            {
                var align = background.GetImageAlign();
                DrawImage(image, imageBounds, clipBounds, align);
            }
        }

        /// <summary>
        /// Returns Clip.Empty without creating a region when clipRect already contains
        /// containerRect.
        /// </summary>
        public Clip SetClip(C1.Win.Interop.Rect clipRect, C1.Win.Interop.Rect containerRect)
        {
            if (FC.Contains(clipRect, containerRect))
                return Clip.Empty;
            return SetClip(clipRect);
        }

        /// <summary>
        /// Creates a region for the rectangle and installs it. The returned Clip removes and
        /// disposes that region when it is disposed.
        /// </summary>
        public Clip SetClip(C1.Win.Interop.Rect clipRect)
        {
            var clipRegion = CreateClipRegion(clipRect);
            InternalSetClip(clipRegion);
            return new Clip(this, clipRegion);
        }

        /// <summary>
        /// The null-tolerant overloads return the shared Clip.Empty, whose Dispose does nothing, so
        /// callers can always wrap the result in using.
        /// </summary>
        public Clip SetClip(C1.Win.Interop.Rect? clipRect)
        {
            if (clipRect != null)
                return SetClip(clipRect.Value);
            return Clip.Empty;
        }

        public Clip SetClip(IPath clipPath)
        {
            if (clipPath != null)
                return SetClip(CreateClipRegion(clipPath));
            return Clip.Empty;
        }

        public Clip SetClip(IClipRegion clipRegion)
        {
            if (clipRegion != null)
            {
                InternalSetClip(clipRegion);
                return new Clip(this, clipRegion);
            }
            return Clip.Empty;
        }

        /// <summary>
        /// Draws a native image aligned and possibly tiled inside destBounds. Utils.AlignImage
        /// yields the tile size, starting offsets and repeat counts. A clip is set only when
        /// clipBounds is given and IsClipNeeded finds a tile that crosses it. Tiles step by the
        /// tile size: with a 50 by 40 tile, OffsetX 5 and RepeatX 3, columns start at destBounds.X
        /// plus 5, 55 and 105.
        /// </summary>
        internal void DrawImage(INativeImage nativeImage, C1.Win.Interop.Rect destBounds, C1.Win.Interop.Rect? clipBounds, IImageAlign align)
        {
            var iai = Utils.AlignImage(nativeImage.GetSize(), align, destBounds);
            var clip = clipBounds != null && IsClipNeeded(destBounds, clipBounds.Value, iai)
                ? clipBounds
                : null;
            using (SetClip(clip))
            {
                for (var reptX = 0; reptX < iai.RepeatX; ++reptX)
                {
                    for (var reptY = 0; reptY < iai.RepeatY; ++reptY)
                    {
                        var imageRect = new C1.Win.Interop.Rect(
                            destBounds.X + iai.OffsetX + reptX * iai.ImageSize.Width,
                            destBounds.Y + iai.OffsetY + reptY * iai.ImageSize.Height,
                            iai.ImageSize.Width,
                            iai.ImageSize.Height);
                        InternalDrawImage(nativeImage, imageRect);
                    }
                }
            }
        }

        /// <summary>
        /// Returns without drawing for a null or empty image. Otherwise the native image is created
        /// for this call and disposed afterwards.
        /// </summary>
        public void DrawImage(C1Image image, C1.Win.Interop.Rect destBounds, C1.Win.Interop.Rect? clipBounds, IImageAlign align)
        {
            if (image == null || image.Empty)
                return;
            using (var nativeImage = InternalCreateImage(image))
            {
                DrawImage(nativeImage, destBounds, clipBounds, align);
            }
        }

        /// <summary>
        /// The base class always returns false and draws nothing. Smoothing is likewise ignored and
        /// reported as None.
        /// </summary>
        public virtual bool CustomDraw(RenderFragment rf, ref FragmentDrawParams fdp)
        {
            return false;
        }

        public virtual void SetSmoothingMode(SmoothingMode mode)
        {
        }

        public virtual SmoothingMode GetSmoothingMode()
        {
            return SmoothingMode.None;
        }

        #endregion

        #region ** public properties

        public C1TextLayout TextLayout { get { return m_TextLayout; } }

        public bool Printing { get { return _printing; } set { _printing = value; } }

        #endregion

        #region ** private and internal types

        /// <summary>
        /// Scopes a clip region installed on a C1Graphics. Dispose takes the region away from its
        /// graphics, disposes it and clears the reference, so a second Dispose does nothing.
        /// </summary>
        public class Clip : IDisposable
        {
            #region ** ctor

            /// <summary>
            /// Used only for Empty, which has neither a graphics nor a region.
            /// </summary>
            private Clip()
            {
            }

            public Clip(C1Graphics graphics, IClipRegion clipRegion)
            {
                _graphics = graphics;
                _clipRegion = clipRegion;
            }

            #endregion

            #region ** IDisposable

            public void Dispose()
            {
                if (_clipRegion != null)
                {
                    if (_graphics != null)
                        _graphics.InternalRemoveClip(_clipRegion);
                    _clipRegion.Dispose();
                    _clipRegion = null;
                }
            }

            #endregion

            #region ** fields

            private C1Graphics _graphics;
            private IClipRegion _clipRegion;

            /// <summary>
            /// Shared instance returned wherever no clip is needed; its Dispose is a no-op because
            /// the region is null.
            /// </summary>
            public static readonly Clip Empty = new Clip();

            #endregion
        }

        /// <summary>
        /// Corner geometry produced by CalcRoundRectangle. P1 to P8 are the ends of the straight
        /// edge segments in clockwise order starting on the left edge. TLE, TRE, BRE and BLE are
        /// the corner ellipse rectangles.
        /// </summary>
        internal struct RoundRectangle
        {
            public C1.Win.Interop.Point P1;
            public C1.Win.Interop.Point P2;
            public C1.Win.Interop.Point P3;
            public C1.Win.Interop.Point P4;
            public C1.Win.Interop.Point P5;
            public C1.Win.Interop.Point P6;
            public C1.Win.Interop.Point P7;
            public C1.Win.Interop.Point P8;
            public C1.Win.Interop.Rect TLE;
            public C1.Win.Interop.Rect TRE;
            public C1.Win.Interop.Rect BRE;
            public C1.Win.Interop.Rect BLE;
            /// <summary>
            /// Each Get*EllipseMiddle method starts from its corner ellipse's centre, for example
            /// (P2.X, P1.Y) for the top-left. It steps toward the corner by the radii scaled with
            /// Utils.sCos45 and Utils.sSin45. The border paths use this point to split a rounded
            /// corner between two sides whose lines differ.
            /// </summary>
            public C1.Win.Interop.Point GetTopLeftEllipseMiddle()
            {
                return new C1.Win.Interop.Point(P2.X - (P2.X - P1.X) * Utils.sCos45, P1.Y - (P1.Y - P2.Y) * Utils.sSin45);
            }
            public C1.Win.Interop.Point GetTopRightEllipseMiddle()
            {
                return new C1.Win.Interop.Point(P3.X + (P4.X - P3.X) * Utils.sCos45, P4.Y - (P4.Y - P3.Y) * Utils.sSin45);
            }
            public C1.Win.Interop.Point GetBottomRightEllipseMiddle()
            {
                return new C1.Win.Interop.Point(P6.X + (P5.X - P6.X) * Utils.sCos45, P5.Y + (P6.Y - P5.Y) * Utils.sSin45);
            }
            public C1.Win.Interop.Point GetBottomLeftEllipseMiddle()
            {
                return new C1.Win.Interop.Point(P7.X - (P7.X - P8.X) * Utils.sCos45, P8.Y + (P7.Y - P8.Y) * Utils.sSin45);
            }
        }

        /// <summary>
        /// One side of the border ring. Next and Prev are wired once in the C1Graphics constructor,
        /// while Line and Processed are reset by Init on each DrawBorders call. GetFirstPoint gives
        /// where a run starting at this side begins, and AddPath appends this side's segments from
        /// the current point.
        /// </summary>
        private abstract class Border
        {
            /// <summary>
            /// Reused across AddPath calls. Init fixes the size class, rotation and sweep, and
            /// AddPath sets only the end point and radii before each arc.
            /// </summary>
            protected ArcSegment m_Arc;

            public Border Next, Prev;

            public bool Processed;

            public BorderSide Line;

            public abstract C1.Win.Interop.Point GetFirstPoint(ref BorderParams bp, ref RoundRectangle rr);

            public abstract void AddPath(IPathSink ps, ref BorderParams bp, ref RoundRectangle rr);

            public void Init(ref BorderParams bp, ref BorderSide line)
            {
                Processed = false;
                Line = line;
                m_Arc.ArcSize = ArcSize.Small;
                m_Arc.RotationAngle = 0;
                m_Arc.SweepDirection = SweepDirection.Clockwise;
            }

            /// <summary>
            /// A side needs its own path only if no earlier run included it and its line is not
            /// empty.
            /// </summary>
            public bool NeedDraw()
            {
                return !Processed && !Line.IsEmpty();
            }
        }

        /// <summary>
        /// Left side, drawn upward from the bottom-left corner to the top-left corner.
        /// </summary>
        private class LeftBorder : Border
        {
            /// <summary>
            /// With a rounded bottom-left corner the side starts halfway round that arc. Otherwise
            /// it starts at P8 raised by half the bottom line's width: the inner edge of the bottom
            /// stroke, which itself extends across the corner.
            /// </summary>
            public override C1.Win.Interop.Point GetFirstPoint(ref BorderParams bp, ref RoundRectangle rr)
            {
                if (bp.RoundBottomLeft)
                {
                    return rr.GetBottomLeftEllipseMiddle();
                }
                return new C1.Win.Interop.Point(rr.P8.X, rr.P8.Y - Prev.Line.WidthPx / 2);
            }

            /// <summary>
            /// When the bottom side's line differs, this side draws the upper half of the
            /// bottom-left arc, from its middle to P8. When the lines match, the bottom side's path
            /// has already reached P8.
            /// </summary>
            public override void AddPath(IPathSink ps, ref BorderParams bp, ref RoundRectangle rr)
            {
                if (!Line.IsSame(Prev.Line) && bp.RoundBottomLeft)
                {
                    m_Arc.Size.Width = bp.CornerRadiusPx.BottomLeftX;
                    m_Arc.Size.Height = bp.CornerRadiusPx.BottomLeftY;
                    m_Arc.Point = rr.P8;
                    ps.AddArc(m_Arc);
                }

                // If the top side matches, the path stops at P1 and TopBorder adds the top-left
                // arc. Otherwise it ends halfway round a rounded corner, or at a square corner
                // half the top width below the edge, at the top stroke's inner edge.
                if (Line.IsSame(Next.Line))
                {
                    ps.AddLine(rr.P1);
                }
                else
                {
                    if (bp.RoundTopLeft)
                    {
                        ps.AddLine(rr.P1);
                        m_Arc.Size.Width = bp.CornerRadiusPx.TopLeftX;
                        m_Arc.Size.Height = bp.CornerRadiusPx.TopLeftY;
                        m_Arc.Point = rr.GetTopLeftEllipseMiddle();
                        ps.AddArc(m_Arc);
                    }
                    else
                    {
                        ps.AddLine(new C1.Win.Interop.Point(rr.P1.X, rr.P1.Y + Next.Line.WidthPx / 2));
                    }
                }
            }
        }

        /// <summary>
        /// Top side, drawn rightward. At square corners it extends past each end by half the
        /// neighbouring side's width, so the top stroke covers both corner squares.
        /// </summary>
        private class TopBorder : Border
        {
            /// <summary>
            /// P1 is used when the left side shares the line, because AddPath then adds the
            /// top-left arc in full. Otherwise the start is the arc middle or, at a square corner,
            /// half the left width beyond the left edge.
            /// </summary>
            public override C1.Win.Interop.Point GetFirstPoint(ref BorderParams bp, ref RoundRectangle rr)
            {
                if (Line.IsSame(Prev.Line))
                    return rr.P1;
                if (bp.RoundTopLeft)
                    return rr.GetTopLeftEllipseMiddle();
                return new C1.Win.Interop.Point(rr.P1.X - Prev.Line.WidthPx / 2, rr.P1.Y);
            }

            /// <summary>
            /// The top-left arc always ends at P2 and starts from wherever the path stands: from
            /// the arc middle it draws half the corner, from P1 the whole quarter.
            /// </summary>
            public override void AddPath(IPathSink ps, ref BorderParams bp, ref RoundRectangle rr)
            {
                if (bp.RoundTopLeft)
                {
                    m_Arc.Point = rr.P2; m_Arc.Size.Width = bp.CornerRadiusPx.TopLeftX; m_Arc.Size.Height = bp.CornerRadiusPx.TopLeftY;
                    ps.AddArc(m_Arc);
                }

                // A rounded top-right corner or a matching right side needs the line to P3. The
                // arc then runs the full quarter to P4 when the right side continues the path, or
                // stops at the arc middle, where RightBorder takes over.
                if (bp.RoundTopRight || Line.IsSame(Next.Line))
                {
                    ps.AddLine(rr.P3);
                    if (bp.RoundTopRight)
                    {
                        m_Arc.Size.Width = bp.CornerRadiusPx.TopRightX; m_Arc.Size.Height = bp.CornerRadiusPx.TopRightY;
                        if (Line.IsSame(Next.Line)) m_Arc.Point = rr.P4;
                        else m_Arc.Point = rr.GetTopRightEllipseMiddle();
                        ps.AddArc(m_Arc);
                    }
                }
                else
                {
                    ps.AddLine(new C1.Win.Interop.Point(rr.P3.X + Next.Line.WidthPx / 2, rr.P3.Y));
                }
            }
        }

        /// <summary>
        /// Right side, drawn downward; mirrors LeftBorder. At square corners it starts and ends at
        /// the inner edges of the top and bottom strokes; at rounded corners it uses the arc
        /// middles.
        /// </summary>
        private class RightBorder : Border
        {
            public override C1.Win.Interop.Point GetFirstPoint(ref BorderParams bp, ref RoundRectangle rr)
            {
                if (bp.RoundTopRight)
                {
                    return rr.GetTopRightEllipseMiddle();
                }
                return new C1.Win.Interop.Point(rr.P4.X, rr.P4.Y + Prev.Line.WidthPx / 2);
            }

            public override void AddPath(IPathSink gs, ref BorderParams bp, ref RoundRectangle rr)
            {
                // When the top side's line differs, the lower half of the top-right arc is drawn
                // from its middle to P4. With matching lines, TopBorder has already reached P4.
                if (!Line.IsSame(Prev.Line) && bp.RoundTopRight)
                {
                    m_Arc.Point = rr.P4;
                    m_Arc.Size.Width = bp.CornerRadiusPx.TopRightX;
                    m_Arc.Size.Height = bp.CornerRadiusPx.TopRightY;
                    gs.AddArc(m_Arc);
                }

                // Stopping at P5 when the bottom side matches lets BottomBorder add the whole
                // bottom-right arc.
                if (Line.IsSame(Next.Line))
                {
                    gs.AddLine(rr.P5);
                }
                else
                {
                    if (bp.RoundBottomRight)
                    {
                        gs.AddLine(rr.P5);
                        m_Arc.Point = rr.GetBottomRightEllipseMiddle();
                        m_Arc.Size.Width = bp.CornerRadiusPx.BottomRightX;
                        m_Arc.Size.Height = bp.CornerRadiusPx.BottomRightY;
                        gs.AddArc(m_Arc);
                    }
                    else
                    {
                        gs.AddLine(new C1.Win.Interop.Point(rr.P5.X, rr.P5.Y - Next.Line.WidthPx / 2));
                    }
                }
            }
        }

        /// <summary>
        /// Bottom side, drawn leftward; mirrors TopBorder and likewise extends across square
        /// corners by half the neighbouring side's width.
        /// </summary>
        private class BottomBorder : Border
        {
            /// <summary>
            /// Starts at P5 when the right side shares the line, so AddPath's bottom-right arc
            /// covers the whole corner.
            /// </summary>
            public override C1.Win.Interop.Point GetFirstPoint(ref BorderParams bp, ref RoundRectangle rr)
            {
                if (Line.IsSame(Prev.Line))
                    return rr.P5;
                if (bp.RoundBottomRight)
                    return rr.GetBottomRightEllipseMiddle();
                return new C1.Win.Interop.Point(rr.P6.X + Prev.Line.WidthPx / 2, rr.P6.Y);
            }

            public override void AddPath(IPathSink ps, ref BorderParams bp, ref RoundRectangle rr)
            {
                if (bp.RoundBottomRight)
                {
                    m_Arc.Point = rr.P6;
                    m_Arc.Size.Width = bp.CornerRadiusPx.BottomRightX;
                    m_Arc.Size.Height = bp.CornerRadiusPx.BottomRightY;
                    ps.AddArc(m_Arc);
                }

                // After the line to P7 comes the full bottom-left arc to P8 when the left side
                // continues the path, or otherwise half of it, to the arc middle.
                if (bp.RoundBottomLeft || Line.IsSame(Next.Line))
                {
                    ps.AddLine(rr.P7);
                    if (bp.RoundBottomLeft)
                    {
                        m_Arc.Size.Width = bp.CornerRadiusPx.BottomLeftX; m_Arc.Size.Height = bp.CornerRadiusPx.BottomLeftY;
                        if (Line.IsSame(Next.Line)) m_Arc.Point = rr.P8;
                        else m_Arc.Point = rr.GetBottomLeftEllipseMiddle();
                        ps.AddArc(m_Arc);
                    }
                }
                else
                {
                    ps.AddLine(new C1.Win.Interop.Point(rr.P7.X - Next.Line.WidthPx / 2, rr.P7.Y));
                }
            }
        }

        /// <summary>
        /// The four border objects are owned by this instance and reused by every DrawBorders call.
        /// </summary>
        private LeftBorder _leftBorder;
        private TopBorder _topBorder;
        private RightBorder _rightBorder;
        private BottomBorder _bottomBorder;
        private bool _printing;

        #endregion

        #region ** protected fields

        /// <summary>
        /// Exposed through TextLayout, and disposed and cleared in Dispose(true).
        /// </summary>
        protected C1TextLayout m_TextLayout;

        #endregion

        #region ** public static methods

        /// <summary>
        /// Builds a rotation about (centerX, centerY) from a precomputed cosine and sine. It uses
        /// the row-vector layout that GetTransform maps onto Matrix3x2. A point (x, y) goes to
        /// (centerX + cos·(x − centerX) − sin·(y − centerY), centerY + sin·(x − centerX) + cos·(y −
        /// centerY)), so the centre stays fixed. Example: a 90° turn about (10, 10) sends (20, 10)
        /// to about (10, 20).
        /// </summary>
        public static C1.Win.Interop.Matrix GetRotatedMatrix(double cos, double sin, double centerX, double centerY)
        {
            // Multiplication M in the base: OffsetVector * M * RotationCenterTranslation
            return new C1.Win.Interop.Matrix
            {
                M11 = cos,
                M21 = -sin,
                OffsetX = centerX - cos * centerX + sin * centerY,

                M12 = sin,
                M22 = cos,
                OffsetY = centerY - sin * centerX - cos * centerY,
            };
        }

        public static C1.Win.Interop.Matrix GetRotatedMatrix(float angle, double centerX, double centerY)
        {
            // Degrees become radians before the cosine and sine are taken, so 90 becomes π/2,
            // which gives the quarter turn traced for the other overload.
            var angleInRadians = angle * Math.PI / 180;
            var cos = Math.Cos(angleInRadians);
            var sin = Math.Sin(angleInRadians);
            return GetRotatedMatrix(cos, sin, centerX, centerY);
        }

        #endregion
    }
}
