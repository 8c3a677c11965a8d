/*
 * Draws one PDF page inside a document fragment and makes its text hit-testable, selectable and
 * searchable. The page's text map and link map are built on first use in 96-DPI page coordinates
 * and then cached. ToMap and FromMap move points between the document's measurement units and that
 * space, and every query subtracts the content origin before asking the maps. DrawContent picks a
 * Direct2D path, a raster path or a direct draw, and then fills any highlights. Positions are
 * TextPosition objects. A range on one line is a DocumentRange, and any other range is a
 * DocumentRangeEx that holds one TextMapFragment per page fragment.
 */
namespace BELVIVAN.Document
{
    using GcBitmap = GrapeCity.Documents.Imaging.GcBitmap;
    using GcBitmapGraphics = GrapeCity.Documents.Imaging.GcBitmapGraphics;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Media;
    using BELVIVAN.Core;
    using GrapeCity.Documents.Common;
    using GrapeCity.Documents.Drawing;
    using GrapeCity.Documents.Imaging.Windows;
    using GrapeCity.Documents.Pdf;
    using GrapeCity.Documents.Pdf.Annotations;
    using GrapeCity.Documents.Pdf.Renderer;
    using GrapeCity.Documents.Pdf.TextMap;
    using BELVIVAN.Document.Util;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class RenderPdfFragment : RenderFragment, IC1TextFragment
    {
        /// <summary>
        /// Source page for drawing, the text map and the annotation map, assigned through PdfPage.
        /// It is read without null checks, so it has to be set before any of those are used.
        /// </summary>
        GrapeCity.Documents.Pdf.Page _pdfPage;
        /// <summary>
        /// Cached by the TextMap getter on first access; it is never rebuilt afterwards.
        /// </summary>
        ITextMap _textMap;
        /// <summary>
        /// Cached by the AnnotationsMap getter on first access.
        /// </summary>
        PdfPageAnnotationsMap _annotationsMap;
        /// <summary>
        /// Filled on the first Direct2D draw and reused afterwards to choose between the direct
        /// path and the offscreen-bitmap path.
        /// </summary>
        TransparencyFeatures? _transparencyFeatures; //null - not initialized

        public RenderPdfFragment(RenderPdf renderObject)
            : base(renderObject)
        {
        }

#region Units conversion

        /// <summary>
        /// Maps a rectangle from document units into the 96-DPI space in which the text map and the
        /// annotation map keep their coordinates.
        /// </summary>
        Rect ToMap(Rect r, UnitTypeEnum units)
        {
            return new Rect(
                Unit.Convert(r.X, units, 96),
                Unit.Convert(r.Y, units, 96),
                Unit.Convert(r.Width, units, 96),
                Unit.Convert(r.Height, units, 96));
        }

        Point ToMap(Point p, UnitTypeEnum units)
        {
            return new Point(
                Unit.Convert(p.X, units, 96),
                Unit.Convert(p.Y, units, 96));
        }

        /// <summary>
        /// Inverse of ToMap. It brings caret points from text-map results back into document units.
        /// </summary>
        Point FromMap(Point p, UnitTypeEnum units)
        {
            return new Point(
                Unit.Convert(p.X, 96, units),
                Unit.Convert(p.Y, 96, units));
        }

        /// <summary>
        /// Converts both caret ends; the result has no page offset yet, so callers still call
        /// Offset on it.
        /// </summary>
        C1CaretCoords FromMap(C1CaretCoords c, UnitTypeEnum units)
        {
            return new C1CaretCoords(FromMap(c.Min, units), FromMap(c.Max, units));
        }

        /// <summary>
        /// Builds caret coordinates from two map points, such as the left edge (B, A) or the right
        /// edge (C, D) of a word or line quadrilateral.
        /// </summary>
        C1CaretCoords FromMap(Point min, Point max, UnitTypeEnum units)
        {
            return new C1CaretCoords(FromMap(min, units), FromMap(max, units));
        }

#endregion

        /// <summary>
        /// An opaque color gets alpha 0x80 so the page text stays visible under the fill, while a
        /// translucent color is kept as given. For example, opaque red becomes ARGB(0x80, 255, 0,
        /// 0).
        /// </summary>
        Color GetHighlightColor(Color c)
        {
            return c.IsOpaque() ? ColorEx.FromArgb(0x80, c.R, c.G, c.B) : c;
        }

        /// <summary>
        /// Text position nearest the top-left corner of the page content; DocumentRangeEx uses it
        /// to find where a page's text starts. It is null when the page has no text or no line is
        /// hit.
        /// </summary>
        TextPosition GetTopLeftTextPosition()
        {
            var part = GetPageBounds();
            return ((IC1TextFragment)this).GetNearestTextPosition(null, new Point(part.X, part.Y), part.X, part.Y) as TextPosition;
        }

        /// <summary>
        /// Text position nearest the bottom-right corner of the content, used as the end of a
        /// whole-page or whole-document range.
        /// </summary>
        TextPosition GetBottomRightTextPosition()
        {
            var part = GetPageBounds();
            return ((IC1TextFragment)this).GetNearestTextPosition(null, new Point(part.Right, part.Bottom), part.X, part.Y) as TextPosition;
        }

        /// <summary>
        /// If the text map is empty, the call goes to the base implementation, so links on a page
        /// without text are not hit-tested here. Otherwise a point inside the clipped content fills
        /// the hit info with a text position and a link.
        /// </summary>
        protected internal override void CalcHitTest(IC1TextMeasurementContext tmc, HitTestInfo hti, Point ptPage, Rect clipRectPage, double xOffs, double yOffs)
        {
            var tm = this.TextMap;
            if (tm.Count > 0)
            {
                // The content bounds are shifted by the offsets into page coordinates, the same
                // space as ptPage.
                Rect bounds = GetContentBounds();
                bounds.X += xOffs;
                bounds.Y += yOffs;
                // Clipping to clipRectPage keeps hidden parts of the page from answering the hit
                // test.
                var cr = clipRectPage;
                cr.Intersect(bounds);
                if (cr.Contains(ptPage))
                {
                    UnitTypeEnum units = this.Document.MeasurementUnits;
                    Rect contentRect = ToMap(bounds, units);
                    Point p = ToMap(ptPage, units);

                    hti.Hyperlink = null;

                    // The point is made relative to the content origin in 96-DPI space, since the
                    // text map is built with its origin at the page's top-left.
                    var hit = tm.HitTest((float)(p.X - contentRect.X), (float)(p.Y - contentRect.Y));
                    // A negative line index means no text line was found; the text position is
                    // then not set, but the link and the fragment still are.
                    if (hit.Pos.LineIndex >= 0)
                    {
                        hti.IsInsideText = hit.IsInside;
                        // Caret coordinates come back in document units relative to the content
                        // and are then shifted to page coordinates.
                        C1CaretCoords caretCoords = FromMap(HitTestInfoExt.GetCaretCoords(hit), units);
                        caretCoords.Offset(bounds.X, bounds.Y);

                        hti.TextPosition = new TextPosition() { Fragment = this, Pos = hit.Pos, CaretCoords = caretCoords };
                    }
                    // The annotation map is built in 96-DPI coordinates of the page content, so
                    // it receives the point made relative to contentRect, as the text hit test.
                    hti.Hyperlink = this.AnnotationsMap.HitTest(new Point(p.X - contentRect.X, p.Y - contentRect.Y));

                    // The fragment is set even when the point missed every text line and every
                    // link.
                    hti.Fragment = this;
                }
                else
                    base.CalcHitTest(tmc, hti, ptPage, clipRectPage, xOffs, yOffs);
            }
            else
                base.CalcHitTest(tmc, hti, ptPage, clipRectPage, xOffs, yOffs);
        }

#region Drawing

        /// <summary>
        /// Draws the page into ContentBoundsPx and then fills the highlight quadrilaterals for this
        /// fragment over it.
        /// </summary>
        protected override void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
        {
            // GcPdf's Draw takes the target rectangle as a System.Drawing.RectangleF in pixels.
            var rcDest = new System.Drawing.RectangleF((float)fdp.ContentBoundsPx.X, (float)fdp.ContentBoundsPx.Y, (float)fdp.ContentBoundsPx.Width, (float)fdp.ContentBoundsPx.Height);

            // On Direct2D the GcPdf DX wrappers are created over the native pointers of the
            // current context and factory, so the page draws onto the same surface after a white
            // background fill.
            if (graphics is C1DXGraphics dxgraphics)
            {
                graphics.FillRectangle(ColorEx.White, fdp.ContentBoundsPx);
                var context = new GrapeCity.Documents.DX.Direct2D.DeviceContext(dxgraphics.Context.NativePointer);
                var factory = new GrapeCity.Documents.DX.Direct2D.Factory1(dxgraphics.Factory.NativePointer);
                try
                {
                    // The transparency features are found once per fragment; later draws reuse the
                    // cached value.
                    _transparencyFeatures ??= _pdfPage.GetTransparencyFeatures(noop: true, pixelMapping: true);
                    //fast rendering
                    if (_transparencyFeatures == TransparencyFeatures.NoTransparency)
                    {
                        // Without transparency the page is drawn straight into the device context
                        // through a glyph-capable wrapper.
                        using (var brush = context.CreateSolidColorBrush(GrapeCity.Documents.DX.ColorF.Black))
                        using (var pathCache = new GlyphPathCache())
                        using (var glyphdx = new GcDXGraphics(context, factory, default, dxgraphics.FontCache, brush, pathCache, false))
                            _pdfPage.Draw(glyphdx, rcDest, true, true, this.RenderObject.RenderingCache, false, true);
                    }
                    else
                    {
                        //slow rendering but with transparency
                        var trans = context.GetTransform();
                        //convert
                        var mx = new System.Numerics.Matrix3x2(
                                    trans.M11, trans.M12,
                                    trans.M21, trans.M22,
                                    trans.M31, trans.M32);

                        // rcDest in device pixels, found through the current transform.
                        var rect = mx.Transform(rcDest).ToRect();
                        // The origin is floored and the far edge is ceiled so the bitmap covers
                        // every pixel the page touches. For example, X 10.4 and Right 50.2 give X
                        // 10 and Width 51 - 10 = 41.
                        var bounds = new System.Drawing.Rectangle
                        {
                            X = (int)Math.Floor(rect.X),
                            Y = (int)Math.Floor(rect.Y)
                        };
                        bounds.Width = (int)Math.Ceiling(rect.Right) - bounds.X;
                        bounds.Height = (int)Math.Ceiling(rect.Bottom) - bounds.Y;

                        //render to the bitmap then draw the bitmap
                        //only need to overwrite this part of the rendering to not lose any other contents
                        var pixelFormat = context.GetPixelFormat();
                        context.GetDpi(out float dpiX, out float dpiY);
                        var renderBitmapProp = new GrapeCity.Documents.DX.Direct2D.BitmapProperties1(pixelFormat, dpiX, dpiY, GrapeCity.Documents.DX.Direct2D.BitmapOptions.Target);
                        using (var device = context.GetDevice())
                        using (var renderBitmap = new GcD2DBitmap(device, factory))
                        using (var pathCache = new GlyphPathCache())
                        {
                            renderBitmap.SetFontCache(dxgraphics.FontCache);
                            renderBitmap.GlyphPathCache = pathCache;
                            renderBitmap.CreateImage(bounds.Width, bounds.Height, renderBitmapProp);
                            // The bitmap is cleared to ARGB 0, so only page content lands over the
                            // white fill.
                            var gc = renderBitmap.CreateGraphics(System.Drawing.Color.FromArgb(0));

                            // Same transform as the device, moved by minus the bitmap origin so
                            // the page lands at the bitmap's (0, 0).
                            var renderTransform = mx;
                            renderTransform.M31 -= bounds.X;
                            renderTransform.M32 -= bounds.Y;
                            gc.Transform = renderTransform;
                            _pdfPage.Draw(gc, rcDest, true, true, this.RenderObject.RenderingCache, false, true);

                            // Drawing into the bitmap must end before the bitmap is used as an
                            // image.
                            gc.EndDraw();

                            // The bitmap already holds device-scaled pixels, so it is drawn with
                            // only a translation to its device origin. Reusing the full transform
                            // would apply the scale a second time.
                            var newTransform = GrapeCity.Documents.DX.Matrix3x2.Identity;
                            newTransform.M31 = bounds.X;
                            newTransform.M32 = bounds.Y;
                            context.SetTransform(newTransform);

                            context.DrawImage(renderBitmap.Bitmap, GrapeCity.Documents.DX.Direct2D.InterpolationMode.Linear, GrapeCity.Documents.DX.Direct2D.CompositeMode.SourceOver);
                            // The original transform is put back so the highlights drawn later use
                            // the fragment's coordinates.
                            context.SetTransform(trans);
                        }
                    }
                }
                finally
                {
                    // Zeroing the pointers detaches the wrappers from the native context and
                    // factory, which belong to dxgraphics.
                    context.NativePointer = IntPtr.Zero;
                    factory.NativePointer = IntPtr.Zero;
                }
            }
            else if (graphics.NativeGraphics == null)
            {
                // The oversampling factor shrinks as the target grows. For example, 400 + 600 =
                // 1000 gives round(2) + 1 = 3, a 1200x1800 bitmap; 100 + 100 gives 11; 3000 gives
                // round(0.67) + 1 = 2.
                int iRes = (int)Math.Round(2000f / (rcDest.Width + rcDest.Height)) + 1;
                var rcMetafile = new System.Drawing.RectangleF(0, 0, iRes * rcDest.Width, iRes * rcDest.Height);
                float dpiX, dpiY;
                // The bitmap takes the DPI reported by the graphics holder.
                using (var sf = GraphicsHolder.FromBitmap())
                {
                    dpiX = sf.DpiX;
                    dpiY = sf.DpiY;
                }
                using (var bmp = new GcBitmap((int)rcMetafile.Width, (int)rcMetafile.Height,
                    hasAlpha: false, dpiX: dpiX, dpiY: dpiY, premultipliedAlpha: false))
                using (var gbmp = bmp.CreateGraphics())
                {
                    using (var ng = new C1GcGraphics(gbmp))
                    {
                        // This draw gets no rendering cache, unlike the other two paths.
                        _pdfPage.Draw(ng.NativeGraphics, rcMetafile, true, true, null, false, true);
                    }

                    // The whole oversampled bitmap is scaled down into the destination rectangle.
                    graphics.DrawImage(bmp, rcDest, rcMetafile, ImageAlign.StretchImage, 1);
                }
            }
            else
            {
                // Native graphics are available, so the page draws on them directly.
                _pdfPage.Draw(graphics.NativeGraphics, rcDest, true, true, this.RenderObject.RenderingCache, false, true);
            }

            // нарисуем подсветку
            // draw highlight
            if (fdp.HighlightingManager != null)
            {
                IList<C1FragmentHighlight> list = fdp.HighlightingManager.GetFragmentHighlight(this);
                if (list != null && list.Count >= 0)
                {
                    ITextMap tm = this.TextMap;
                    foreach (var item in list)
                    {
                        // Highlight ranges for this fragment are the TextMapFragment objects
                        // returned by GetFragmentRange of DocumentRange, DocumentRangeEx or
                        // FoundPosition.
                        TextMapFragment mapFragment = (TextMapFragment)item.Range;
                        using (var path = graphics.CreatePath())
                        using (var s = path.Open())
                        {
                            foreach (TextLineFragment line in mapFragment)
                            {
                                // Each line of the range adds one closed figure, traced B, C, D,
                                // A. All lines of one highlight are filled with a single call.
                                Quadrilateral coords = tm.GetCoords(line);

                                s.BeginFigure(coords.B.ToC1Point(), FigureBegin.Filled);
                                s.AddLine(coords.C.ToC1Point());
                                s.AddLine(coords.D.ToC1Point());
                                s.AddLine(coords.A.ToC1Point());
                                s.EndFigure(FigureEnd.Closed);
                            }
                            s.Close();

                            graphics.FillPath(GetHighlightColor(item.Attrs.BackColor), path);
                        }
                    }
                }
            }
        }

#endregion

#region Auxillary items

        /// <summary>
        /// Захватывает текст и кэширует его по первому обращению
        /// </summary>
        internal ITextMap TextMap
        {
            // Any exception from GetTextMap leaves an empty map, and that empty map is cached too.
            // Callers then see Count 0 instead of an error, and the page is not read again.
            get
            {
                if (_textMap == null)
                {
                    try
                    {
                        _textMap = _pdfPage.GetTextMap(96, 96, true);
                    }
                    catch
                    {
                        _textMap = GrapeCity.Documents.Pdf.Page.CreateEmptyTextMap();
                    }
                }
                return _textMap;
            }
        }

        internal PdfPageAnnotationsMap AnnotationsMap
        {
            // Built from the page once; later hit tests reuse the list.
            get
            {
                if (_annotationsMap == null)
                {
                    _annotationsMap = new PdfPageAnnotationsMap();
                    _annotationsMap.Build(this._pdfPage);
                }
                return _annotationsMap;
            }
        }

        internal GrapeCity.Documents.Pdf.Page PdfPage
        {
            get { return _pdfPage; }
            set { _pdfPage = value; }
        }

        /// <summary>
        /// The new fragment shares the render object, but its PdfPage is not copied and has to be
        /// assigned again.
        /// </summary>
        public override RenderFragment CreateSame()
        {
            return new RenderPdfFragment(this.RenderObject);
        }

        /// <summary>
        /// Hides the base property with a typed view; the cast throws if the base object is not a
        /// RenderPdf.
        /// </summary>
        public new RenderPdf RenderObject
        {
            get { return (RenderPdf)base.RenderObject; }
        }

#endregion

#region IC1TextFragment

        RenderFragment IC1TextFragment.Fragment
        {
            get { return this; }
        }

        bool IC1TextFragment.HasText(IC1TextMeasurementContext tmc)
        {
            // The page counts as having text only when its text map has at least one entry, so a
            // page whose text map could not be read has none.
            return this.TextMap.Count > 0;
        }

        /// <summary>
        /// Same mapping as CalcHitTest but with no clip test. It returns null for an empty text
        /// map, empty content bounds, or a point that hits no line.
        /// </summary>
        C1DocumentTextPosition IC1TextFragment.GetNearestTextPosition(IC1TextMeasurementContext tmc, Point ptPage, double xOffs, double yOffs)
        {
            var tm = this.TextMap;
            if (tm.Count <= 0)
                return null;

            Rect bounds = GetContentBounds();
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return null;
            bounds.X += xOffs;
            bounds.Y += yOffs;

            UnitTypeEnum units = this.Document.MeasurementUnits;
            Rect contentRect = ToMap(bounds, units);
            Point p = ToMap(ptPage, units);

            var hit = tm.HitTest((float)(p.X - contentRect.X), (float)(p.Y - contentRect.Y));
            if (hit.Pos.LineIndex < 0)
                return null;

            C1CaretCoords caretCoords = FromMap(HitTestInfoExt.GetCaretCoords(hit), units);
            caretCoords.Offset(bounds.X, bounds.Y);

            return new TextPosition() { Fragment = this, Pos = hit.Pos, CaretCoords = caretCoords };
        }

        /// <summary>
        /// Both positions must be TextPositions on the same fragment. A range on one line becomes a
        /// DocumentRange, which is null when the two character positions are equal. Any other range
        /// becomes a DocumentRangeEx; since the fragments match, it takes the single-fragment
        /// branch and needs no document source.
        /// </summary>
        C1DocumentRange IC1TextFragment.GetDocumentRange(C1DocumentTextPosition start, C1DocumentTextPosition end, IC1TextMeasurementContext tmc)
        {
            var sp = start as TextPosition;
            var ep = end as TextPosition;
            if (sp == null || ep == null || sp.Fragment != ep.Fragment)
                return null;

            if (sp.Pos.LineIndex == ep.Pos.LineIndex)
                return DocumentRange.Create(sp, ep);
            return DocumentRangeEx.Create(sp, ep, null);
        }

        C1DocumentRange IC1TextFragment.GetWordDocumentRange(C1DocumentTextPosition position, IC1TextMeasurementContext tmc)
        {
            var tp = position as TextPosition;
            if (tp == null || tp.Fragment != this)
                return null;

            // GetWord yields the word's first character, its length and its quadrilateral in map
            // space.
            this.TextMap.GetWord(tp.Pos, out int wordStart, out int wordLength, out Quadrilateral wordBounds);
            UnitTypeEnum units = this.Document.MeasurementUnits;
            // Carets here are offset by the fragment's top-left children offset rather than by the
            // content bounds used in hit testing.
            Point offset = GetTopLeftChildrenOffsetRelativeToPage();

            var startPosition = new TextPosition() { Fragment = this };
            startPosition.Pos = new MapPos() { LineIndex = tp.Pos.LineIndex, CharIndex = wordStart, IsTrailing = false };
            startPosition.CaretCoords = FromMap(wordBounds.B.ToC1Point(), wordBounds.A.ToC1Point(), units);
            startPosition.CaretCoords.Offset(offset.X, offset.Y);

            // The end position is the word's last character, marked trailing. For example,
            // wordStart 4 and wordLength 3 give CharIndex 6.
            var endPosition = new TextPosition()
            {
                Fragment = this,
                Pos = new MapPos() { LineIndex = tp.Pos.LineIndex, CharIndex = wordStart + wordLength - 1, IsTrailing = true },
                CaretCoords = FromMap(wordBounds.C.ToC1Point(), wordBounds.D.ToC1Point(), units)
            };
            endPosition.CaretCoords.Offset(offset.X, offset.Y);

            return DocumentRange.Create(startPosition, endPosition);
        }

        /// <summary>
        /// Each match becomes a FoundPosition that is passed to the callback, and the first line of
        /// each match goes into the result. When there are no matches the result is null.
        /// </summary>
        object IC1TextFragment.FindText(IC1TextMeasurementContext tmc, C1FindTextParams findTextParams, FindTextCallback callback)
        {
            var result = new TextMapFragment();
            UnitTypeEnum units = this.Document.MeasurementUnits;
            Point offset = GetTopLeftChildrenOffsetRelativeToPage();
            // The search runs at 96 DPI so match bounds share the text map's coordinate space.
            var ftp = new GrapeCity.Documents.Pdf.FindTextParams(findTextParams.Text, findTextParams.WholeWord, findTextParams.MatchCase, 96, 96, true, false);
            this.TextMap.FindText(ftp, fp =>
            {
                // A match may span several lines; its start comes from the first line and bounds,
                // its end from the last.
                TextLineFragment firstLine = fp.TextMapFragment[0];
                TextLineFragment lastLine = fp.TextMapFragment[fp.TextMapFragment.Count - 1];
                Quadrilateral firstBounds = fp.Bounds[0];
                Quadrilateral lastBounds = fp.Bounds[fp.Bounds.Length - 1];

                var startPosition = new TextPosition()
                {
                    Fragment = this,
                    Pos = new MapPos() { LineIndex = firstLine.LineIndex, CharIndex = firstLine.StartIndex, IsTrailing = false },
                    CaretCoords = FromMap(firstBounds.B.ToC1Point(), firstBounds.A.ToC1Point(), units)
                };
                startPosition.CaretCoords.Offset(offset.X, offset.Y);
                var endPosition = new TextPosition()
                {
                    Fragment = this,
                    Pos = new MapPos() { LineIndex = lastLine.LineIndex, CharIndex = lastLine.StartIndex + lastLine.Length - 1, IsTrailing = true },
                    CaretCoords = FromMap(lastBounds.C.ToC1Point(), lastBounds.D.ToC1Point(), units)
                };
                endPosition.CaretCoords.Offset(offset.X, offset.Y);

                var found = new FoundPosition(Page, startPosition, endPosition, fp.NearText, fp.PositionInNearText, fp.TextMapFragment);
                callback(found);
                // Only the match's first line segment is added to the combined result.
                result.Add(found.Range[0]);
            });

            if (result.Count <= 0)
                return null;
            return result;
        }

#endregion

#region Auxillary classes

        /// <summary>
        /// One link region: the annotation, its rectangle in 96-DPI page space, and the hyperlink
        /// made for it.
        /// </summary>
        internal class PdfPageAnnotationMapItem
        {
            public AnnotationBase Annotation;
            public Rect Bounds;
            public C1Hyperlink Hyperlink;
        }

        internal class PdfPageAnnotationsMap : List<PdfPageAnnotationMapItem>
        {
            /// <summary>
            /// Only link annotations whose action or destination resolves to a target are kept.
            /// Their rectangles come from the full 96-DPI render size, matching the space
            /// CalcHitTest queries with.
            /// </summary>
            public void Build(GrapeCity.Documents.Pdf.Page page)
            {
                var rendSize = page.GetRenderSize(96, 96);
                foreach (var annot in page.GetAnnotations(new System.Drawing.RectangleF(0, 0, rendSize.Width, rendSize.Height), 96, 96))
                {
                    if (annot.Item1 is LinkAnnotation la)
                    {
                        var target = C1PdfDocumentSource.CreateLinkTarget(page.Doc, la.Action, la.Dest);
                        if (target != null)
                        {
                            var hyperlink = new C1Hyperlink(target, la.Contents);
                            this.Add(new PdfPageAnnotationMapItem() { Annotation = la, Bounds = annot.Item2.ToC1Rect(), Hyperlink = hyperlink });
                        }
                    }
                }
            }

            /// <summary>
            /// Items are checked in list order, so where links overlap the first one added wins. A
            /// miss returns null.
            /// </summary>
            public C1Hyperlink HitTest(Point pt)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    var item = this[i];
                    if (item != null && FC.Contains(item.Bounds, pt))
                        return item.Hyperlink;
                }
                return null;
            }
        }

        /// <summary>
        /// A position in one fragment's text map, plus its caret in page coordinates.
        /// </summary>
        internal class TextPosition : C1DocumentTextPosition
        {
            public RenderPdfFragment Fragment;
            public MapPos Pos;
            public C1CaretCoords CaretCoords;

            /// <summary>
            /// Equal only for the same fragment instance, the same map position and the same caret
            /// coordinates; GetHashCode combines the same three values with XOR.
            /// </summary>
            public override bool Equals(object obj)
            {
                var tp = obj as TextPosition;
                if (tp == null)
                    return false;
                return this.Fragment == tp.Fragment && this.Pos.Equals(tp.Pos) && this.CaretCoords.Equals(tp.CaretCoords);
            }

            public override int GetHashCode()
            {
                return Fragment.GetHashCode() ^ Pos.GetHashCode() ^ CaretCoords.GetHashCode();
            }

            public override RenderFragment RenderFragment
            {
                get { return this.Fragment; }
            }

            public override C1CaretCoords PageCoords
            {
                get { return this.CaretCoords; }
            }
        }

#endregion

#region DocumentRange

        /// <summary>
        /// A range inside one text line of one fragment. Its constructor is private, so instances
        /// come only from Create.
        /// </summary>
        internal class DocumentRange : C1DocumentRange
        {
            public TextPosition StartPosition;
            public TextPosition EndPosition;
            public TextMapFragment Range;

            DocumentRange()
            {
            }

            public override object GetFragmentRange(RenderFragment fragment)
            {
                if (fragment != this.StartPosition.Fragment)
                    return null;
                return this.Range;
            }

            /// <summary>
            /// Reads only the single line segment that Create stores.
            /// </summary>
            public override string GetText()
            {
                return this.StartPosition.Fragment.TextMap.GetText(Range[0]);
            }

            public override void GetPositions(out C1DocumentTextPosition start, out C1DocumentTextPosition end)
            {
                start = this.StartPosition;
                end = this.EndPosition;
            }

            /// <summary>
            /// Both positions are assumed to be on the same line, since the line index is taken
            /// from sp. Equal in-line positions give null, meaning an empty selection.
            /// </summary>
            public static DocumentRange Create(TextPosition sp, TextPosition ep)
            {
                var spCharIndex = sp.Pos.PosInLine;
                var epCharIndex = ep.Pos.PosInLine;
                if (spCharIndex == epCharIndex)
                    return null;

                var ret = new DocumentRange();
                // Positions given in reverse order are swapped. For example, sp at 8 and ep at 3
                // give a range starting at 3 with length 5, with ep as the start position.
                if (spCharIndex > epCharIndex)
                {
                    ret.StartPosition = ep;
                    ret.EndPosition = sp;
                    ret.Range = new TextMapFragment(new TextLineFragment() { LineIndex = sp.Pos.LineIndex, StartIndex = epCharIndex, Length = spCharIndex - epCharIndex });
                }
                else
                {
                    ret.StartPosition = sp;
                    ret.EndPosition = ep;
                    ret.Range = new TextMapFragment(new TextLineFragment() { LineIndex = sp.Pos.LineIndex, StartIndex = spCharIndex, Length = epCharIndex - spCharIndex });
                }

                return ret;
            }
        }

        /// <summary>
        /// A search match: its page, its start and end positions, the surrounding text, and the
        /// line segments it covers.
        /// </summary>
        internal class FoundPosition : C1FoundPosition
        {
            readonly C1Page _page;
            readonly TextPosition _start;
            readonly TextPosition _end;
            readonly TextMapFragment _range;
            readonly string _nearText;
            readonly int _positionInNearText;

            public FoundPosition(C1Page page, TextPosition start, TextPosition end, string nearText, int positionInNearText, TextMapFragment range)
            {
                _page = page; _start = start; _end = end; _nearText = nearText; _positionInNearText = positionInNearText; _range = range;
            }

            public override C1Page GetPage()
            {
                return _page;
            }

            public override C1DocumentTextPosition GetStart()
            {
                return _start;
            }

            public override C1DocumentTextPosition GetEnd()
            {
                return _end;
            }

            public override object GetFragmentRange(RenderFragment fragment)
            {
                // The range is given only for the fragment holding the start position; other
                // fragments get null.
                if (_start.RenderFragment != fragment)
                    return null;
                return _range;
            }

            public TextMapFragment Range
            {
                get { return _range; }
            }

            public override string NearText
            {
                get { return _nearText; }
            }

            public override int PositionInNearText
            {
                get { return _positionInNearText; }
            }
        }

        /// <summary>
        /// A range over one or more page fragments, storing each fragment's TextMapFragment and the
        /// text of all of them joined together.
        /// </summary>
        internal class DocumentRangeEx : C1DocumentRange
        {
            TextPosition _startPosition;
            TextPosition _endPosition;

            Dictionary<RenderPdfFragment, TextMapFragment> _fragments = new Dictionary<RenderPdfFragment, TextMapFragment>();
            string _text;

            DocumentRangeEx() { }

            /// <summary>
            /// Casts the first fragment of a page to this type; the cast throws if it is of another
            /// type.
            /// </summary>
            static RenderPdfFragment GetPdfFragment(C1Page page)
            {
                return (RenderPdfFragment)page.Fragments[0];
            }

            public override object GetFragmentRange(RenderFragment fragment)
            {
                TextMapFragment mapFragment;
                if (_fragments.TryGetValue((RenderPdfFragment)fragment, out mapFragment))
                    return mapFragment;
                else
                    return null;
            }

            public override void GetPositions(out C1DocumentTextPosition start, out C1DocumentTextPosition end)
            {
                start = _startPosition;
                end = _endPosition;
            }

            public override string GetText()
            {
                return _text;
            }

            /// <summary>
            /// Stores the positions as passed, before any swap, so GetPositions returns them in the
            /// caller's order. Spanning different fragments needs documentSource to fetch the pages
            /// in between.
            /// </summary>
            public static DocumentRangeEx Create(TextPosition startPosition, TextPosition endPosition, C1PdfDocumentSource documentSource)
            {
                var ret = new DocumentRangeEx();
                ret._startPosition = startPosition;
                ret._endPosition = endPosition;

                if (startPosition.Fragment != endPosition.Fragment)
                {
                    // Positions are put in page order so the loop below runs forward.
                    if (startPosition.Fragment.Page.PageIndex > endPosition.Fragment.Page.PageIndex)
                        Utils.Swap(ref startPosition, ref endPosition);

                    TextMapFragment mapFragment;
                    var fragment = startPosition.Fragment;
                    // The start page contributes everything from the start position onward.
                    fragment.TextMap.GetFragmentFromPos(startPosition.Pos, out mapFragment, out ret._text);
                    ret._fragments.Add(fragment, mapFragment);

                    string text;
                    // Only pages strictly between the two are taken in full. For example, start
                    // page 2 and end page 5 give pages 3 and 4, and adjacent pages give none. Page
                    // texts are joined with no separator.
                    for (int ii = startPosition.Fragment.Page.PageIndex + 1, end = endPosition.Fragment.Page.PageIndex - 1; ii <= end; ii++)
                    {
                        fragment = GetPdfFragment(documentSource.GetPage(ii));
                        fragment.TextMap.GetFragment(out mapFragment, out text);
                        ret._text += text;
                        ret._fragments.Add(fragment, mapFragment);
                    }

                    fragment = endPosition.Fragment;
                    // The end page contributes everything up to the end position.
                    fragment.TextMap.GetFragmentToPos(endPosition.Pos, out mapFragment, out text);
                    ret._text += text;
                    ret._fragments.Add(fragment, mapFragment);
                }
                else
                {
                    var fragment = startPosition.Fragment;
                    TextMapFragment mapFragment;
                    fragment.TextMap.GetFragment(startPosition.Pos, endPosition.Pos, out mapFragment, out ret._text);
                    ret._fragments.Add(fragment, mapFragment);
                }
                return ret;
            }

            /// <summary>
            /// The whole text of one page, or null when the page has no top-left or bottom-right
            /// text position.
            /// </summary>
            public static DocumentRangeEx Create(C1Page page)
            {
                var fragment = GetPdfFragment(page);
                var startPosition = fragment.GetTopLeftTextPosition();
                if (startPosition == null)
                    return null;
                var endPosition = fragment.GetBottomRightTextPosition();
                if (endPosition == null)
                    return null;

                var ret = new DocumentRangeEx();
                ret._startPosition = startPosition;
                ret._endPosition = endPosition;

                TextMapFragment mapFragment;
                fragment.TextMap.GetFragment(out mapFragment, out ret._text);
                ret._fragments.Add(fragment, mapFragment);

                return ret;
            }

            /// <summary>
            /// Covers every page from the first page with text to the last, or returns null when no
            /// page has any.
            /// </summary>
            public static DocumentRangeEx Create(C1PdfDocumentSource documentSource)
            {
                int pageCount = documentSource.PageCount;

                TextPosition startPosition = null;
                // The increment clause assigns before advancing i, so the condition sees the
                // position from the page just read and stops the scan there.
                for (int i = 0; i < pageCount && startPosition == null; startPosition = GetPdfFragment(documentSource.GetPage(i)).GetTopLeftTextPosition(), i++) ;
                if (startPosition == null)
                    return null;

                TextPosition endPosition = null;
                // Scans backward from the last page in the same way to find the end position.
                for (int i = pageCount - 1; i >= 0 && endPosition == null; endPosition = GetPdfFragment(documentSource.GetPage(i)).GetBottomRightTextPosition(), i--) ;
                if (endPosition == null)
                    return null;

                var ret = new DocumentRangeEx();
                ret._startPosition = startPosition;
                ret._endPosition = endPosition;

                string text;
                // Every page in the span is taken whole, including the first and last ones.
                for (int i = startPosition.Fragment.Page.PageIndex; i <= endPosition.Fragment.Page.PageIndex; i++)
                {
                    var fragment = GetPdfFragment(documentSource.GetPage(i));
                    TextMapFragment mapFragment;
                    fragment.TextMap.GetFragment(out mapFragment, out text);
                    ret._fragments.Add(fragment, mapFragment);
                    ret._text += text;
                }

                return ret;
            }
        }

#endregion

    }
}
