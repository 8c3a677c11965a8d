/*
 * Writes one document page as SVG markup through an XmlWriter, turning each drawing call from the
 * base export graphics into one element, with the current transform added as a transform attribute
 * whenever it is not the identity. The rectangle and ellipse helpers leave their element open so
 * the caller can add a style and then close it. Clipping opens a group element that
 * InternalRemoveClip later closes, so clip calls must be paired and nested. Glyph runs become text
 * elements when a matching font is found, and paths otherwise. Images are saved next to the page
 * or embedded as data URIs, and hyperlinks are queued until WriteLinks writes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Numerics;
using System.Text;
using System.Xml;
using C1.Util;
using C1.Util.DX;
using GrapeCity.Documents.Text;
using Rect = C1.Win.Interop.Rect;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Matrix = C1.Win.Interop.Matrix;
using C1Colors = C1.Win.Interop.C1Colors;
using Matrix3x2 = C1.Util.DX.Matrix3x2;
using Font = GrapeCity.Documents.Text.Font;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Bitmap = System.Drawing.Bitmap;

// ReSharper disable once CheckNamespace
namespace C1.Win.Document.Util
{
    /// <summary>
    /// Class that represents the HTML graphics.
    /// </summary>
    public class C1HtmlGraphics : C1DXExportGraphics
    {
        /// <summary>
        /// Counters for clip paths, saved images and brush definitions. Each one is combined with
        /// the page number in ids and file names, so ids are unique within this instance's page;
        /// for example, the third clip on page 2 is clipPath_p2_3.
        /// </summary>
        private int _clipPathOrdinal;
        private int _imageOrdinal;
        private int _defOrdinal;

        /// <summary>
        /// Output writer shared by every drawing call. Elements nest in the order of the calls, so
        /// every start must be matched by an end in the same order.
        /// </summary>
        private XmlWriter _doc;
        private int _pageNo;
        /// <summary>
        /// Current transform. Every element written while it differs from the identity gets a
        /// matching transform attribute. Glyph and symbol drawing change it for a moment and
        /// restore it afterwards.
        /// </summary>
        private Matrix3x2 _matrix = Matrix3x2.Identity;
        /// <summary>
        /// Maps each bookmark name to the page number it was first written on. Later writes of the
        /// same name keep the first page.
        /// </summary>
        private Dictionary<string, int> _bookmarks = new Dictionary<string, int>();
        private List<string> _clipPathElementIds = new List<string>();
        /// <summary>
        /// Hyperlinks queued by WriteHyperlink as pairs of URL string and Rect. They are written to
        /// the output only when WriteLinks runs.
        /// </summary>
        private List<object[]> _links = new List<object[]>();
        private string _imageFolder;
        /// <summary>
        /// Full names of fonts whose glyphs failed the text-matching check. UsePath sends later
        /// runs of these fonts straight to the path branch.
        /// </summary>
        private Dictionary<string, int> _ignoredFont = new Dictionary<string, int>();

        /// <summary>
        /// Constructor flags: draw shapes in place of single Wingdings symbols, embed images as
        /// data URIs instead of files, and write every glyph run as paths.
        /// </summary>
        private bool _drawSpecialSymbols;
        private bool _singleFile;
        private bool _svgGlyphs;

        //---------------------------------------------------------------------
        #region ** constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HtmlGraphics"/> class.
        /// </summary>
        /// <param name="doc">XML writer that accumulates the target document.</param>
        /// <param name="page">Data for drawing (page index and size).</param>
        /// <param name="imageFolder">Path to image file folder.</param>
        /// <param name="singleFile">Indicates that need save images in html file.</param>
        /// <param name="drawSpecialSymbols">Indicates that need draw check or crosses instead of Wingdings symbols.</param>
        /// <param name="svgGlyphs">If this flag is true, the font is not written as text. The text is written as a path by glyph data.</param>
        public C1HtmlGraphics(XmlWriter doc, C1Page page, string imageFolder, bool singleFile,
            bool drawSpecialSymbols = false, bool svgGlyphs = false)
        {
            _doc = doc;
            // Falls back to the zero-based page index plus one when no positive page number is
            // set; for example, PageNo 0 and PageIndex 4 give 5. This number labels every
            // generated id and image file.
            _pageNo = page.PageNo > 0 ? page.PageNo : 1 + page.PageIndex;
            _imageFolder = imageFolder;
            _drawSpecialSymbols = drawSpecialSymbols;
            _singleFile = singleFile;
            _svgGlyphs = svgGlyphs;
        }
        #endregion

        #region ** Public fields
        /// <summary>
        /// Gets Bookmarks
        /// </summary>
        internal Dictionary<string, int> Bookmarks
        {
            get { return _bookmarks; }
        }
        #endregion

        #region ** Public methods

        /// <summary>
        /// Writes links to the HTML document.
        /// </summary>
        public void WriteLinks()
        {
            // Each entry is the url and bounds pair stored by WriteHyperlink. A null URL from an
            // unmatched link target is passed through unchanged.
            foreach (var link in _links)
            {
                WriteLink((string)link[0], (Rect)link[1]);
            }
        }
        
        /// <summary>
        /// Writes link to the HTML document.
        /// </summary>
        /// <param name="url">A link url.</param>
        /// <param name="bounds">A link bounds.</param>
        public void WriteLink(string url, Rect bounds)
        {
            // The anchor wraps a transparent rectangle that covers the link bounds, so the
            // clickable area matches the given rectangle.
            _doc.WriteStartElement("a");
            _doc.WriteAttributeString("xlink", "href", null, url);
            IntDrawRectangle(bounds);
            _doc.WriteAttributeString("style", CreateFillStyle(C1Colors.Transparent));
            // The first end call closes the rect that IntDrawRectangle left open, and the second
            // closes the anchor.
            _doc.WriteEndElement();
            _doc.WriteEndElement();
        }

        #endregion

        #region ** Override methods

        //---------------------------------------------------------------------
        #region ** drawing
        protected override void InternalDrawLine(double x1, double y1, double x2, double y2, Color lineColor, double lineWidth, PenStyle penStyle)
        {
            // Coordinates go through ConvertToString, which uses the invariant culture, so decimal
            // separators stay periods whatever the current locale is.
            _doc.WriteStartElement("line");
            _doc.WriteAttributeString("x1", ConvertToString(x1));
            _doc.WriteAttributeString("x2", ConvertToString(x2));
            _doc.WriteAttributeString("y1", ConvertToString(y1));
            _doc.WriteAttributeString("y2", ConvertToString(y2));
            _doc.WriteAttributeString("style", CreateLineStyle(lineColor, lineWidth, penStyle));
            if (_matrix != Matrix3x2.Identity)
            {
                _doc.WriteAttributeString("transform", GetHTMLMatrix());
            }
            _doc.WriteEndElement();
        }

        protected override void InternalDrawRectangle(Rect bounds, Color color, double lineWidth, PenStyle penStyle)
        {
            // IntDrawRectangle leaves the rect open; the style is added and the element closed
            // here. The transparent fill leaves only the outline visible.
            IntDrawRectangle(bounds);
            _doc.WriteAttributeString("style", CreateLineStyle(color, lineWidth, penStyle) + CreateFillStyle(C1Colors.Transparent));
            _doc.WriteEndElement();
        }

        protected override void InternalDrawPath(IPath path, Color color, double lineWidth, PenStyle penStyle)
        {
            // The cast requires a Path made by this class's CreatePath. The d attribute joins the
            // SVG commands recorded by its sink, and fill none stops the stroked outline from
            // being filled.
            Path p = (Path)path;
            _doc.WriteStartElement("path");
            _doc.WriteAttributeString("d", string.Join(" ", p.Commands));
            _doc.WriteAttributeString("style", CreateLineStyle(color, lineWidth, penStyle) + (CreateFillStyle("none")));
            if (_matrix != Matrix3x2.Identity)
            {
                _doc.WriteAttributeString("transform", GetHTMLMatrix());
            }
            _doc.WriteEndElement();
        }

        protected override void InternalDrawEllipse(Rect bounds, Color color, double lineWidth, PenStyle penStyle)
        {
            IntDrawEllipse(bounds);
            _doc.WriteAttributeString("style", CreateLineStyle(color, lineWidth, penStyle) + CreateFillStyle(C1Colors.Transparent));
            _doc.WriteEndElement();
        }
        #endregion

        #region ** clipping
        protected override void InternalSetClip(IClipRegion clipRegion)
        {
            // Writes a clipPath definition and then opens a group that refers to it, so everything
            // drawn until InternalRemoveClip lands inside that group. The ordinal is incremented
            // first, so the first clip on page 1 gets the id clipPath_p1_1.
            _doc.WriteStartElement("clipPath");
            _clipPathOrdinal++;
            string id = string.Format("clipPath_p{0}_{1}", _pageNo, _clipPathOrdinal);
            _doc.WriteAttributeString("id", id);
            if (clipRegion is ClipPathRegion)
            {
                var clipPathRegion = clipRegion as ClipPathRegion;
                _doc.WriteStartElement("path");
                _doc.WriteAttributeString("d", string.Join(" ", clipPathRegion.Path.Commands));
                if (_matrix != Matrix3x2.Identity)
                {
                    _doc.WriteAttributeString("transform", GetHTMLMatrix());
                }
                // Maps the path's fill mode to the SVG clip rule: Alternate becomes evenodd, and
                // any other mode becomes nonzero.
                _doc.WriteAttributeString("clip-rule", clipPathRegion.Path.PathSink.FillMode == FillMode.Alternate ? "evenodd" : "nonzero");
            }
            else
            {
                var clipRectRegion = (ClipRectRegion)clipRegion;
                // The rect stays open after IntDrawRectangle; the first end call below closes it,
                // or closes the path element in the other branch.
                IntDrawRectangle(clipRectRegion.Bounds);
            }
            _doc.WriteEndElement();
            // Closes the clipPath itself. The group opened next stays open for the drawing that
            // follows.
            _doc.WriteEndElement();
            _doc.WriteStartElement("g");
            _doc.WriteAttributeString("clip-path", string.Format("url(#{0})", id));
        }

        protected internal override void InternalRemoveClip(IClipRegion clipRegion)
        {
            // Closes the group opened by InternalSetClip. Only the innermost open element is
            // closed, so removals must come in the reverse order of the clips that were set.
            _doc.WriteEndElement();
        }

        #endregion

        #region ** image
        internal override void InternalDrawImage(INativeImage image, Rect dstRect)
        {
            NativeImage nativeImage = (NativeImage)image;
            // The ordinal is incremented before use, so the first image on a page is numbered 1.
            // Save returns either a folder-relative file path or a data URI, which is used as the
            // href.
            string href = nativeImage.Save(_imageFolder, _pageNo, ++_imageOrdinal, _singleFile);
            _doc.WriteStartElement("image");
            _doc.WriteAttributeString("x", ConvertToString(dstRect.X));
            _doc.WriteAttributeString("y", ConvertToString(dstRect.Y));
            _doc.WriteAttributeString("width", ConvertToString(dstRect.Width));
            _doc.WriteAttributeString("height", ConvertToString(dstRect.Height));
            _doc.WriteAttributeString("xlink", "href", null, href);
            // Stretches the picture to fill dstRect exactly, ignoring its own aspect ratio.
            _doc.WriteAttributeString("preserveAspectRatio", "none");
            if (_matrix != Matrix3x2.Identity)
            {
                _doc.WriteAttributeString("transform", GetHTMLMatrix());
            }
            _doc.WriteEndElement();
        }
        #endregion

        #region ** Factory methods
        internal override INativeImage InternalCreateImage(C1Image image)
        {
            return new NativeImage(image);
        }

        internal override INativeImage InternalCreateImage(GrapeCity.Documents.Imaging.GcBitmap image)
        {
            // Converts the bitmap to a System.Drawing image; its format is recorded as Unknown.
            return new NativeImage(GrapeCity.Documents.Imaging.GcBitmapExt.ToImage(image), C1ImageFormat.Unknown);
        }

        /// <summary>
        /// Creates <see cref="IClipRegion"/> from graphics path. 
        /// </summary>
        /// <param name="graphicsPath">Graphics path.</param>
        /// <returns></returns>
        public override IClipRegion CreateClipRegion(IPath graphicsPath)
        {
            return new ClipPathRegion(graphicsPath);
        }

        /// <summary>
        /// Creates <see cref="IClipRegion"/> from rectangle. 
        /// </summary>
        /// <param name="bounds">Rectangle.</param>
        /// <returns></returns>
        public override IClipRegion CreateClipRegion(Rect bounds)
        {
            return new ClipRectRegion(bounds);
        }

        /// <summary>
        /// Creates new <see cref="Path"/> object.
        /// </summary>
        /// <returns>Path object.</returns>
        public override IPath CreatePath()
        {
            // Each path wraps a path from the underlying DX graphics, which supplies bounds,
            // alongside the SVG commands it records.
            return new Path(this);
        }
        #endregion

        #region ** text draw
        /// <summary>
        /// Draws a square box in place of a Wingdings symbol, plus a filled tick shape when check
        /// is set. The box side h is three quarters of size, and its top sits 0.9 size above the
        /// baseline point; for size 12, h is 9 and the top is 10.8 above pt.Y.
        /// </summary>
        void DrawCheck(Point pt, float size, C1FontWeight weight, bool italic, Color color, bool check)
        {
            double x = pt.X;
            double h = size * 0.75;
            double y = pt.Y - size * 0.9;
            // Pen width scales with h and with the integer quotient of the weight over Normal, so
            // the factor is 0.5 plus a whole number. At Normal weight the factor is 1.5, which
            // gives 0.81 for h 9.
            double penWidth = h * 0.09 * (0.5 + (int)weight / (int)C1FontWeight.Normal);

            // The transform is saved here and restored at the end, because the italic skew is
            // applied by changing _matrix, and every later element would otherwise inherit it.
            var mtx = _matrix;
            if (italic)
            {
                // Skews by -21 degrees around the symbol's origin point, so the box leans the way
                // italic text does.
                var trans = Matrix3x2.Skew(-21 * (float)Math.PI / 180, 0, new Point2F(pt));
                _matrix = Matrix3x2.Multiply(ref _matrix, ref trans);
            }

            DrawRectangle(new Rect(x, y, h, h), color, penWidth);
            if (check)
            {
                using (var br = CreatePath())
                {
                    using (var sink = br.Open())
                    {
                        sink.BeginFigure(new Point(x + h * 0.1, y + h * 0.3), FigureBegin.Filled);
                        sink.AddLine(new Point(x + h * 0.5, y + h * 0.5));
                        // The tick's long stroke reaches 1.2 h to the right and 0.2 h above the
                        // box top, so it extends past the box outline.
                        sink.AddLine(new Point(x + h * 1.2, y - h * 0.2));
                        sink.AddLine(new Point(x + h * 0.5, y + h * 0.8));
                        sink.EndFigure(FigureEnd.Closed);
                        FillPath(color, br);
                    }
                }
            }

            _matrix = mtx;
        }

        /// <summary>
        /// Uses the same box geometry as DrawCheck. When check is set, two diagonal lines form a
        /// cross inside the middle 40 percent of the box, drawn with a pen one unit wider than the
        /// outline.
        /// </summary>
        void DrawCross(Point pt, float size, C1FontWeight weight, bool italic, Color color, bool check)
        {
            double x = pt.X;
            double h = size * 0.75;
            double y = pt.Y - size * 0.9;
            double penWidth = h * 0.09 * (0.5 + (int)weight / (int)C1FontWeight.Normal);

            var mtx = _matrix;
            if (italic)
            {
                var trans = Matrix3x2.Skew(-21 * (float)Math.PI / 180, 0, new Point2F(pt));
                _matrix = Matrix3x2.Multiply(ref _matrix, ref trans);
            }

            DrawRectangle(new Rect(x, y, h, h), color, penWidth);
            if (check)
            {
                penWidth++;
                DrawLine(x + h * 0.3, y + h * 0.3, x + h * 0.7, y + h * 0.7, color, penWidth);
                DrawLine(x + h * 0.7, y + h * 0.3, x + h * 0.3, y + h * 0.7, color, penWidth);
            }
            _matrix = mtx;
        }

        /// <summary>
        /// Circle variant of the same box. When check is set, a filled dot 0.42 h wide is centred
        /// inside it, since 0.29 + 0.42 / 2 = 0.5.
        /// </summary>
        void DrawRadio(Point pt, float size, C1FontWeight weight, bool italic, Color color, bool check)
        {
            double x = pt.X;
            double h = size * 0.75;
            double y = pt.Y - size * 0.9;
            double penWidth = h * 0.09 * (0.5 + (int)weight / (int)C1FontWeight.Normal);

            var mtx = _matrix;
            if (italic)
            {
                var trans = Matrix3x2.Skew(-21 * (float)Math.PI / 180, 0, new Point2F(pt));
                _matrix = Matrix3x2.Multiply(ref _matrix, ref trans);
            }

            DrawEllipse(new Rect(x, y, h, h), color, penWidth);

            if (check)
            {
                FillEllipse(color, new Rect(x + h * 0.29, y + h * 0.29, h * 0.42, h * 0.42));
            }
            _matrix = mtx;
        }

        protected override void DrawText(Point pt, string text, string fontName, float fontSize, C1FontWeight weight, C1FontStretch stretch, bool italic, C1TextDecoration decor, Color color, float[] advances, byte[] panose, bool vertical, int bidiLevel, double offset)
        {
            // Symbol replacement applies only to the exact font name Wingdings and a single
            // character. Anything else, including characters not listed below, falls through to
            // normal text output.
            if (_drawSpecialSymbols && fontName.Equals("Wingdings") && text.Length == 1)
            {
                // The first advance serves as the symbol size, with three quarters of the font
                // size as the fallback when no advances are given.
                var adv = advances != null && advances.Length > 0
                      ? advances[0]
                      : fontSize * 0.75f;
                switch (text[0])
                {
                    case '\xF0FE': // wingdings 2, check
                        DrawCheck(pt, adv, weight, italic, color, true);
                        return;
                    case '\xF0A8': // wingdings, uncheck
                        DrawCheck(pt, adv, weight, italic, color, false);
                        return;
                    case '\xF0FD': //wingdings 2, check
                        DrawCross(pt, adv, weight, italic, color, true);
                        return;
                    case '\xF0A4': // wingdings, checked radio
                        DrawRadio(pt, adv, weight, italic, color, true);
                        return;
                    case '\xF0A1': // wingdings, unchecked radio
                        DrawRadio(pt, adv, weight, italic, color, false);
                        return;
                }
            }

            StringBuilder sb = new StringBuilder(text);
            // Leading and trailing spaces become no-break spaces so that whitespace handling in
            // the output does not drop them; inner spaces are left to HtmlEncoding. For example,
            // two spaces, ab and one space become two no-break spaces, ab and one no-break space.
            if (text.StartsWith(" ") || text.EndsWith(" "))
            {
                int start = 0;
                int end = text.Length - 1;
                // The start < end bound stops the leading pass one short of the last character.
                // The trailing pass then converts that character if it is a space, so a string of
                // only spaces is fully converted.
                while (start < end && sb[start] == ' ')
                {
                    sb[start++] = '\xA0';
                }
                start = end;
                while (start >= 0 && sb[start] == ' ')
                {
                    sb[start--] = '\xA0';
                }
            }
            // Walking backwards lets characters be removed from the builder without shifting the
            // indices still to be checked. The indices match text because the space replacement
            // keeps the length unchanged.
            for (int i = text.Length - 1; i >= 0; i--)
            {
                if (!IsValidXmlChar(text[i]))
                {
                    sb.Remove(i, 1);
                }
            }
            text = sb.ToString();

            _doc.WriteStartElement("text");
            var x = pt.X;
            var y = pt.Y;
            // The textLength attribute is the offset plus the sum of all advances; for example,
            // offset 0 and advances 5, 6 and 5 give 16, which stretches the run to the measured
            // width.
            var lineWidth = offset;
            if (advances != null)
            {
                foreach (var advance in advances)
                {
                    double dAdvance = advance;
                    lineWidth += dAdvance;
                }
            }
            _doc.WriteAttributeString("style", CreateTextStyle(fontName, fontSize, weight, stretch, italic, decor) + CreateFillStyle(color));
            // Only a bidi level of exactly 1 anchors the text at its end; every other level keeps
            // the default start anchor.
            if (bidiLevel == 1)
            {
                _doc.WriteAttributeString("text-anchor", "end");
            }
            if (vertical)
            {
                _doc.WriteAttributeString("writing-mode", "vertical-rl");
            }
            if (_matrix != Matrix3x2.Identity)
            {
                _doc.WriteAttributeString("transform", GetHTMLMatrix());
            }
            _doc.WriteAttributeString("x", ConvertToString(x));
            _doc.WriteAttributeString("y", ConvertToString(y));
            if (advances != null)
            {
                _doc.WriteAttributeString("textLength", ConvertToString(lineWidth));
            }
            // Written raw because HtmlEncoding has already escaped the markup characters; a normal
            // string write would escape the produced entities a second time.
            _doc.WriteRaw(HtmlEncoding(text));
            _doc.WriteEndElement();
        }

        internal static string HtmlEncoding(string text)
        {
            // Turns every pair of spaces into a space plus nbsp so that runs of spaces survive
            // whitespace collapsing. Example: four spaces become " &nbsp; &nbsp;".
            return WebUtility.HtmlEncode(text).Replace("  ", " &nbsp;");
        }
        #endregion

        #region ** filling
        public override void FillRectangle(Color color, Rect bounds)
        {
            IntDrawRectangle(bounds);
            _doc.WriteAttributeString("style", CreateFillStyle(color));
            _doc.WriteEndElement();
        }

        protected override void InternalFillRectangle(C1Brush brush, Rect bounds)
        {
            // Solid brushes take the plain colour route. Other brushes get a definition written
            // before the shape, which then refers to it by id.
            if (brush is C1SolidBrush)
            {
                FillRectangle((brush as C1SolidBrush).Color, bounds);
                return;
            }
            var successId = AddBrushDefinition(brush, bounds);
            IntDrawRectangle(bounds);
            // When AddBrushDefinition returns null, as it does for brush types other than linear
            // and radial, the rect is closed without a fill attribute.
            if (successId != null)
                _doc.WriteAttributeString("fill", string.Format("url(#{0})", successId));
            _doc.WriteEndElement();
        }

        public override void FillEllipse(Color color, Rect bounds)
        {
            IntDrawEllipse(bounds);
            _doc.WriteAttributeString("style", CreateFillStyle(color));
            _doc.WriteEndElement();
        }

        protected override void InternalFillEllipse(C1Brush brush, Rect bounds)
        {
            if (brush is C1SolidBrush)
            {
                FillEllipse((brush as C1SolidBrush).Color, bounds);
                return;
            }
            var successId = AddBrushDefinition(brush, bounds);
            IntDrawEllipse(bounds);
            if (successId != null)
                _doc.WriteAttributeString("fill", string.Format("url(#{0})", successId));
            _doc.WriteEndElement();
        }

        /// <summary>
        /// Used by DrawCheck for the tick shape. Like InternalDrawPath, it needs a Path from
        /// CreatePath.
        /// </summary>
        public override void FillPath(Color color, IPath path)
        {
            Path p = (Path)path;
            _doc.WriteStartElement("path");
            _doc.WriteAttributeString("d", string.Join(" ", p.Commands));
            _doc.WriteAttributeString("style", CreateFillStyle(color));
            if (_matrix != Matrix3x2.Identity)
            {
                _doc.WriteAttributeString("transform", GetHTMLMatrix());
            }
            _doc.WriteEndElement();
        }

        protected override void InternalFillPath(C1Brush brush, IPath path)
        {
            Path p = (Path)path;
            _doc.WriteStartElement("path");
            _doc.WriteAttributeString("d", string.Join(" ", p.Commands));
            // Uses the overload without bounds, so a path never gets the image pattern that
            // single-colour linear brushes get on rectangles and ellipses.
            var successId = AddBrushDefinition(brush);
            if (successId != null)
                _doc.WriteAttributeString("fill", string.Format("url(#{0})", successId));
            if (_matrix != Matrix3x2.Identity)
            {
                _doc.WriteAttributeString("transform", GetHTMLMatrix());
            }
            _doc.WriteEndElement();
        }
        #endregion

        #region ** properties

        /// <summary>
        /// Gets or sets a value indicating a transform that is applied to graphics.
        /// </summary>
        public override Matrix Transform
        {
            get
            {
                var mtx = _matrix;
                return new Matrix(mtx.M11, mtx.M12, mtx.M21, mtx.M22, mtx.M31, mtx.M32);
            }
            set
            {
                // Values pass through float in both directions, so any precision beyond single
                // precision is lost when the transform is set.
                var matrix = new Matrix3x2((float)value.M11, (float)value.M12, (float)value.M21, (float)value.M22, (float)value.OffsetX, (float)value.OffsetY);
                _matrix = matrix;
            }
        }
        #endregion

        #region ** navigation
        public override void WriteBookmark(string bookmark, Rect bounds)
        {
            // The bookmark target is a transparent rectangle that carries the bookmark name as its
            // id, which gives links an element to point at.
            IntDrawRectangle(bounds);
            _doc.WriteAttributeString("style", CreateFillStyle(C1Colors.Transparent));
            _doc.WriteAttributeString("id", bookmark);
            _doc.WriteEndElement();

            // Only the first page that writes a bookmark is recorded. A repeated name keeps its
            // original page and does not throw.
            if (!_bookmarks.ContainsKey(bookmark))
            {
                _bookmarks.Add(bookmark, _pageNo);
            }
        }

        public override void WriteHyperlink(C1Hyperlink hyperlink, Rect bounds)
        {
            string url = null;
            // Link targets are checked in order. A document action is encoded directly. A bookmark
            // target or a page target becomes a navigate call, with pages named by their one-based
            // number, so index 2 gives page3. A file target uses the file name. Any other target
            // leaves the URL null.
            if (hyperlink.LinkTarget.DocumentAction != null)
            {
                url = hyperlink.LinkTarget.Encode();
            }
            else if (hyperlink.LinkTarget is C1LinkTarget)
            {
                url = string.Format("javascript:navigate('{0}')", ((C1LinkTarget)hyperlink.LinkTarget).Bookmark);
            }
            else if (hyperlink.LinkTarget is C1LinkTargetPage)
            {
                url = string.Format("javascript:navigate('page{0}')", ((C1LinkTargetPage)hyperlink.LinkTarget).PageIndex + 1);
            }
            else if (hyperlink.LinkTarget is C1LinkTargetFile)
            {
                url = ((C1LinkTargetFile)hyperlink.LinkTarget).FileName;
            }

            // Links are only queued here; nothing is written until WriteLinks runs.
            _links.Add(new object[] { url, bounds });
        }
        #endregion
        #endregion

        /// <summary>
        /// Paints the fragment background into the temporary bitmap. Rectangles are shifted by
        /// offset so that the area starts at the bitmap origin, then converted from this graphics'
        /// DPI to the bitmap's DPI.
        /// </summary>
        private void CustomDrawBackground(C1GdiGraphics gdiGraphics, RenderFragment rf, ref FragmentDrawParams fdp, Size gs, Point offset, float dpiX, float dpiY)
        {
            var bgBounds = Convert(Rect.Offset(fdp.BackgroundBoundsPx, offset), DpiX, DpiY, dpiX, dpiY);
            Rect? clipRect = null;
            if (fdp.BackgroundClipRectPx != null)
            {
                var cr = Convert(Rect.Offset(fdp.BackgroundClipRectPx.Value, offset), DpiX, DpiY, dpiX, dpiY);
                clipRect = cr;
            }
            // A styled background is drawn within the optional clip. Otherwise the whole bitmap is
            // filled with the fragment's back colour.
            if (rf.RenderObject.Style.HasBackground())
            {
                gdiGraphics.DrawBackground(bgBounds, clipRect, rf.RenderObject.Style);
            }
            else
            {
                var bgColor = GetBackColor(rf);
                if (C1Colors.IsTransparent(bgColor))
                    bgColor = C1Colors.White; // For the bmp, we assume that the background is white by default on HTML export
                gdiGraphics.FillRectangle(bgColor, new Rect(0, 0, gs.Width, gs.Height));
            }
        }

        private void CustomDrawRenderImage(RenderImageFragment rif, C1Image image, ref FragmentDrawParams fdp)
        {
            // The bitmap covers the background clip rectangle when there is one, and the full
            // background bounds otherwise. offset is the negated origin, so shifting by it makes
            // that area start at 0,0.
            Size cbSize;
            Point offset;
            if (fdp.BackgroundClipRectPx != null)
            {
                cbSize = fdp.BackgroundClipRectPx.Value.Size;
                offset = new Point(-fdp.BackgroundClipRectPx.Value.X, -fdp.BackgroundClipRectPx.Value.Y);
            }
            else
            {
                cbSize = fdp.BackgroundBoundsPx.Size;
                offset = new Point(-fdp.BackgroundBoundsPx.X, -fdp.BackgroundBoundsPx.Y);
            }

            float dpiXImg, dpiYImg;
            // NOTE: HorizontalResolution is not reliable:
            using (var hdc = GraphicsHolder.FromBitmap())
            {
                dpiXImg = hdc.DpiX;
                dpiYImg = hdc.DpiY;
            }

            // Converts the area from this graphics' DPI to the bitmap's DPI; for example, a width
            // of 200 with DpiX 72 and a bitmap DPI of 96 gives 266.67, which is rounded to a
            // 267-pixel bitmap.
            var gs = new Size(cbSize.Width / DpiX * dpiXImg, cbSize.Height / DpiY * dpiYImg);
            using (var bmp = new Bitmap((int)Math.Round(gs.Width), (int)Math.Round(gs.Height)))
            {
                using (var gr = Graphics.FromImage(bmp))
                    using (var gdiGraphics = new C1GdiGraphics(gr, this.Factory))
                    {
                        CustomDrawBackground(gdiGraphics, rif, ref fdp, gs, offset, dpiXImg, dpiYImg);
                        var bounds = Convert(Rect.Offset(fdp.ContentBoundsPx, offset), DpiX, DpiY, dpiXImg, dpiYImg);
                        // The image is stretched into the content bounds, which are shifted and
                        // converted the same way as the background.
                        gdiGraphics.DrawImage(image, bounds, null, ImageAlign.StretchImage);
                    }
                // The finished bitmap is written as a PNG image element at the area's original
                // position and size in page units.
                using (var ni = new NativeImage(bmp, C1ImageFormat.Png))
                {
                    Rect bgBounds = new Rect(-offset.X, -offset.Y, cbSize.Width, cbSize.Height);
                    InternalDrawImage(ni, bgBounds);
                }
            }
        }

        /// <summary>
        /// RTF variant: uses the same bitmap setup as CustomDrawRenderImage, but draws through a
        /// device context of the bitmap.
        /// </summary>
        private void CustomDrawRenderRtf(RenderRtfFragment rrf, ref FragmentDrawParams fdp)
        {
            Size cbSize;
            Point offset;
            if (fdp.BackgroundClipRectPx != null)
            {
                cbSize = fdp.BackgroundClipRectPx.Value.Size;
                offset = new Point(-fdp.BackgroundClipRectPx.Value.X, -fdp.BackgroundClipRectPx.Value.Y);
            }
            else
            {
                cbSize = fdp.BackgroundBoundsPx.Size;
                offset = new Point(-fdp.BackgroundBoundsPx.X, -fdp.BackgroundBoundsPx.Y);
            }

            float dpiXImg, dpiYImg;
            // NOTE: HorizontalResolution is not reliable:
            using (var hdc = GraphicsHolder.FromBitmap())
            {
                dpiXImg = hdc.DpiX;
                dpiYImg = hdc.DpiY;
            }

            var gs = new Size(cbSize.Width / DpiX * dpiXImg, cbSize.Height / DpiY * dpiYImg);
            using (var bmp = new Bitmap((int)Math.Round(gs.Width), (int)Math.Round(gs.Height)))
            {
                using (var gr = Graphics.FromImage(bmp))
                {
                    // The Graphics built on the device context must be disposed before ReleaseHdc
                    // is called; the using blocks end before that call, which keeps this order.
                    using (var hdc = Graphics.FromHdc(gr.GetHdc()))
                        using (var gdiGraphics = new C1GdiGraphics(hdc, this.Factory))
                        {
                            CustomDrawBackground(gdiGraphics, rrf, ref fdp, gs, offset, dpiXImg, dpiYImg);
                            var bounds = Convert(Rect.Offset(fdp.ContentBoundsPx, offset), DpiX, DpiY, dpiXImg, dpiYImg);
                            // The style's background colour is also passed to DrawRtf.
                            var bgColor = ((IC1Background)rrf.RenderObject.Style).GetColor();
                            gdiGraphics.DrawRtf(gdiGraphics.Graphics, rrf.RenderObject.Rtf, rrf.FirstCharIndex, rrf.Length, bounds, rrf.RenderObject.DetectUrls, bgColor);
                        }
                    gr.ReleaseHdc();
                }
                using (var ni = new NativeImage(bmp, C1ImageFormat.Png))
                {
                    Rect bgBounds = new Rect(-offset.X, -offset.Y, cbSize.Width, cbSize.Height);
                    InternalDrawImage(ni, bgBounds);
                }
            }
        }

        /// <summary>
        /// Returns true only for the fragments it turns into bitmaps: EMF images and RTF fragments.
        /// Other image formats and other fragment types return false so the default drawing runs.
        /// </summary>
        public override bool CustomDraw(RenderFragment rf, ref FragmentDrawParams fdp)
        {
            var rif = rf as RenderImageFragment;
            if (rif != null)
            {
                var image = rif.RenderObject.Image;
                if (image == null || image.Format != C1ImageFormat.Emf)
                    return false; // use default draw method

                CustomDrawRenderImage(rif, image, ref fdp);
                return true;
            }

            var rrf = rf as RenderRtfFragment;
            if (rrf != null)
            {
                CustomDrawRenderRtf(rrf, ref fdp);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Draws a glyph run as real text when possible, and otherwise as glyph paths through the
        /// base class. The path branch is taken when svgGlyphs is set or UsePath rejects the run.
        /// The text branch also needs the font to be found and each character to map to the same
        /// glyph id.
        /// </summary>
        internal override void DrawGlyphs(Font font, ushort[] glyphs, float[] glyphAdvances, string[] glyphUtf16, int length, Color color, System.Numerics.Matrix3x2 matrix)
        {
            // The transform is saved before the run and restored after it, so any change made
            // while drawing does not reach later elements.
            var mtx = _matrix;
            if (_svgGlyphs || UsePath(font, glyphAdvances, glyphUtf16, length, matrix, out var advances, out string text, out Point pt, out float fontSize))
            {
                base.DrawGlyphs(font, glyphs, glyphAdvances, glyphUtf16, length, color, matrix);
            }
            else
            {
                var fss = GetFontSubSet(font, out var bold, out var italic);
                if (IsText(fss, text, glyphs))
                {
                    // When the lookup gives no family name, the font's family class name is used
                    // as the CSS font family.
                    var fontName = string.IsNullOrEmpty(fss.FontFamilyName)
                        ? font.FamilyClass.ToString()
                        : fss.FontFamilyName;
                    var weight = bold ? C1FontWeight.Bold : C1FontWeight.Normal;
                    var stretch = C1FontStretch.Normal;
                    var decor = C1TextDecoration.None;
                    var panose = fss.Panose;
                    DrawText(pt, text, fontName, fontSize, weight, stretch, italic, decor, Color.FromArgb(color.A, color.R, color.G, color.B), advances, panose, false, 0, 0);
                }
                else
                {
                    base.DrawGlyphs(font, glyphs, glyphAdvances, glyphUtf16, length, color, matrix);
                    // A font that fails the glyph check is remembered by its full name. UsePath
                    // then sends its later runs to paths before this branch is reached, so the
                    // same name is not added twice.
                    if (font.FullFontName != null)
                        _ignoredFont.Add(font.FullFontName, text.Length);
                }
            }
            _matrix = mtx;
        }

        internal override void DrawGlyphs(CffTable font, ushort[] glyphs, float[] glyphAdvances, string[] glyphUtf16, int length, Color color, System.Numerics.Matrix3x2 matrix)
        {
            var mtx = _matrix;
            if (_svgGlyphs || UsePath(font, glyphAdvances, glyphUtf16, length, matrix, out var advances, out string text, out Point pt, out float fontSize))
            {
                base.DrawGlyphs(font, glyphs, glyphAdvances, glyphUtf16, length, color, matrix);
            }
            else
            {
                var fss = GetFontSubSet(font, out var bold, out var italic);
                if (IsText(fss, text, glyphs))
                {
                    // Unlike the other overload, there is no fallback when the family name is
                    // empty, and fonts that fail the check are not recorded.
                    var fontName = fss.FontFamilyName;
                    var weight = bold ? C1FontWeight.Bold : C1FontWeight.Normal;
                    var stretch = C1FontStretch.Normal;
                    var decor = C1TextDecoration.None;
                    var panose = fss.Panose;
                    DrawText(pt, text, fontName, fontSize, weight, stretch, italic, decor, Color.FromArgb(color.A, color.R, color.G, color.B), advances, panose, false, 0, 0);
                }
                else
                {
                    base.DrawGlyphs(font, glyphs, glyphAdvances, glyphUtf16, length, color, matrix);
                }
            }
            _matrix = mtx;
        }

        internal override void DrawVertGlyphs(Font font, ushort[] glyphs, float[] glyphAdvances, float[] glyphVx, float[] glyphVy, string[] glyphUtf16, int length, Color color, System.Numerics.Matrix3x2 matrix)
        {
            var mtx = _matrix;
            float fontSize = 0;
            if (_svgGlyphs || UsePath(font, glyphAdvances, glyphUtf16, length, matrix, out var advances, out string text, out Point pt, out fontSize))
            {
                // Runs drawn as paths are shifted left by half the font size and down by one font
                // size; size 12 moves the origin by -6 and +12. When svgGlyphs short-circuits the
                // test, fontSize stays 0 and no shift happens.
                matrix.M31 -= fontSize / 2;
                matrix.M32 += fontSize;
                base.DrawVertGlyphs(font, glyphs, glyphAdvances, glyphVx, glyphVy, glyphUtf16, length, color, matrix);
            }
            else
            {
                var fss = GetFontSubSet(font, out var bold, out var italic);
                if (IsText(fss, text, glyphs, true))
                {
                    var fontName = string.IsNullOrEmpty(fss.FontFamilyName)
                        ? font.FamilyClass.ToString()
                        : fss.FontFamilyName;
                    var weight = bold ? C1FontWeight.Bold : C1FontWeight.Normal;
                    var stretch = C1FontStretch.Normal;
                    var decor = C1TextDecoration.None;
                    var panose = fss.Panose;
                    DrawText(pt, text, fontName, fontSize, weight, stretch, italic, decor, Color.FromArgb(color.A, color.R, color.G, color.B), advances, panose, true, 0, 0);
                }
                else
                {
                    base.DrawVertGlyphs(font, glyphs, glyphAdvances, glyphVx, glyphVy, glyphUtf16, length, color, matrix);
                }
            }
            _matrix = mtx;
        }

        internal override void DrawVertGlyphs(CffTable font, ushort[] glyphs, float[] glyphAdvances, float[] glyphVx, float[] glyphVy, string[] glyphUtf16, int length, Color color, System.Numerics.Matrix3x2 matrix)
        {
            var mtx = _matrix;
            float fontSize = 0;
            // Runs longer than one glyph always go to paths here, so only single-glyph vertical
            // runs of CFF fonts can become text. That short-circuit also leaves fontSize at 0.
            if (_svgGlyphs || length > 1 || UsePath(font, glyphAdvances, glyphUtf16, length, matrix, out var advances, out string text, out Point pt, out fontSize))
            {
                matrix.M31 -= fontSize / 2;
                matrix.M32 += fontSize;
                base.DrawVertGlyphs(font, glyphs, glyphAdvances, glyphVx, glyphVy, glyphUtf16, length, color, matrix);
            }
            else
            {
                var fss = GetFontSubSet(font, out var bold, out var italic);
                if (IsText(fss, text, glyphs, true))
                {
                    var fontName = fss.FontFamilyName;
                    var weight = bold ? C1FontWeight.Bold : C1FontWeight.Normal;
                    var stretch = C1FontStretch.Normal;
                    var decor = C1TextDecoration.None;
                    var panose = fss.Panose;
                    DrawText(pt, text, fontName, fontSize, weight, stretch, italic, decor, Color.FromArgb(color.A, color.R, color.G, color.B), advances, panose, true, 0, 0);
                }
                else
                {
                    base.DrawVertGlyphs(font, glyphs, glyphAdvances, glyphVx, glyphVy, glyphUtf16, length, color, matrix);
                }
            }
            _matrix = mtx;
        }
        #region ** Font info
        /// <summary>
        /// Prefers the font's embedded data; if parsing it throws, the lookup falls back to the
        /// font name. Returns null when there is neither usable data nor a name.
        /// </summary>
        FontSubSet GetFontSubSet(Font font, out bool bold, out bool italic)
        {
            italic = font.FontItalic || font.FontOblique;
            bold = font.FontBold;

            if (font.FontData != null)
            {
                try
                {
                    return RawFontSubSet.GetFontSubSet(font.FontData);
                }
                catch
                {
                    // fall back to the lookup by font name
                }
            }
            if (string.IsNullOrEmpty(font.FullFontName))
            {
                return null;
            }

            string fontName = font.FullFontName.Trim();
            // A subset prefix before a plus sign is removed when at least four characters follow
            // it; for example, ABCDEF+Arial becomes Arial.
            int index = fontName.IndexOf('+');
            if (index >= 0 && index <= fontName.Length - 5)
            {
                fontName = fontName.Substring(index + 1);
            }
            // Italic is checked before bold, so "Arial Bold Italic" loses Italic and then Bold and
            // is looked up as Arial with both flags set. Flags taken from the name only add to
            // those read from the font.
            if (fontName.ToLower().EndsWith("italic"))
            {
                fontName = fontName.Substring(0, fontName.Length - 7).TrimEnd(' ', '-');
                italic = true;
            }
            if (fontName.ToLower().EndsWith("bold"))
            {
                fontName = fontName.Substring(0, fontName.Length - 4).TrimEnd(' ', '-');
                bold = true;
            }
            return FontSubSet.GetFontSubSet(fontName, bold, italic);
        }

        /// <summary>
        /// CFF fonts have no embedded-data path; the family and style come only from the font name
        /// and the italic angle.
        /// </summary>
        FontSubSet GetFontSubSet(CffTable font, out bool bold, out bool italic)
        {
            italic = bold = false;
            string fontName = font.FontName;
            int index = fontName.IndexOf('+');
            if (index >= 0 && index <= fontName.Length - 5)
            {
                fontName = fontName.Substring(index + 1);
            }

            // Names of five or more characters that are mostly digits are rejected; F1234567 has
            // seven digits out of eight, which is more than four, so null is returned.
            if (fontName.Length >= 5)
            {
                int countOfDigit = 0;
                for (int i = 0; i < fontName.Length; i++)
                {
                    if (char.IsDigit(fontName, i))
                    {
                        countOfDigit++;
                    }
                }
                // Exclude the subset of fonts with garbled names, such as CBEAGP+F11.
                if (countOfDigit > fontName.Length / 2)
                    return null;
            }
            // Drops any style suffix after a dash, so "Arial-BoldMT" matches as "Arial". Bold and
            // italic are detected from the full name, including the suffix.
            string fullName = fontName.ToLower();
            index = fontName.IndexOf('-');
            if (index >= 0)
                fontName = fontName.Substring(0, index);

            string fName = fontName.ToLower();
            // An italic angle above 20 counts as italic even when the name has no style word.
            italic = font.ItalicAngle > 20 || (fullName.Contains("italic") || fullName.Contains("oblique"));
            bold = fullName.Contains("bold");
            var fss = FontSubSet.GetFontSubSet(fontName, bold, italic);
            // The lookup result is accepted only when its family name appears in the requested
            // name. Two names are special-cased. A failed lookup where fss is null returns null.
            if (fss == null)
                return null;
            if (!fName.Contains(fss.FontFamilyName.ToLower()) && !(fontName == "MyriadPro"))
            {
                if (fontName == "ProximaNova")
                {
                    fss = FontSubSet.GetFontSubSet("Verdana", bold, italic);
                }
                else
                {
                    return null;
                }
            }
            return fss;
        }

        /// <summary>
        /// A font can be used for text only when every character has metrics whose glyph index
        /// equals the glyph actually drawn. A null lookup or any mismatch sends the run to paths.
        /// For "Hi", the lookups for H and i must return the ids in glyphs[0] and glyphs[1].
        /// </summary>
        bool IsText(FontSubSet fss, string text, ushort[] glyphs, bool vertical = false)
        {
            if (fss == null)
                return false;
            for (int i = 0; i < text.Length; i++)
            {
                var metrics = fss.GetMetrics(text[i], vertical);
                if (metrics.IsEmpty)
                    return false;
                if (metrics.Index != glyphs[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the run's text, start point, font size and scaled advances from the glyph matrix,
        /// and returns true when the run must be drawn as paths. The point is the matrix
        /// translation, the size is the absolute vertical scale, and each advance is multiplied by
        /// the horizontal scale, so M11 12 and an advance of 0.5 give 6.
        /// </summary>
        private bool UsePath(object font, float[] glyphAdvances, string[] glyphUtf16, int length, System.Numerics.Matrix3x2 matrix, out float[] advances, out string text, out Point pt, out float fontSize)
        {
            pt = new Point(matrix.M31, matrix.M32);
            fontSize = Math.Abs(matrix.M22);
            var lenExtent = 0.0f;
            advances = new float[length];
            var sb = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                sb.Append(glyphUtf16[i]);
                advances[i] = matrix.M11 * glyphAdvances[i];
                lenExtent += advances[i];
            }

            text = sb.ToString();

            // When the text length is 0 or the character is aligned from right to left, it is drawn as a path
            if (text.Length == 0 || IsRightToLeft(text))
            {
                return true;
            }

            if (font is Font _font)
            {
                string fullFontName = _font.FullFontName;
                // Fonts already marked as failing, and fonts whose family class is unclassified or
                // symbolic, are drawn as paths. A null full name is checked as an empty string.
                if (_ignoredFont.ContainsKey(fullFontName ?? string.Empty) || _font.FamilyClass == FontFamilyClass.NoClassification || _font.FamilyClass == FontFamilyClass.Symbolic)
                {
                    return true;
                }

                // The family name EUDC forces paths. A missing family name does so only when there
                // is no embedded font data to identify the font.
                switch (_font.FontFamilyName)
                {
                    case "EUDC":
                        return true;
                    case "":
                    case null:
                        return _font.FontData == null;
                }
            }
            
            // Combined character drawing is not currently supported.
            if (matrix.M12 != 0 || matrix.M21 != 0)
                return true;
            // Mirroring on both axes is drawn as a path, while a flip on only one axis still
            // produces text; fontSize already uses the absolute vertical scale.
            if (matrix.M11 < 0 && matrix.M22 < 0)
                return true;
            return false;
        }

        /// <summary>
        /// Covers the Arabic block and the two Arabic presentation forms blocks.
        /// </summary>
        static bool IsArabicChar(char ch)
        {
            if ((ch >= '\u0600' && ch <= '\u06FF') || (ch >= '\uFB50' && ch <= '\uFDFF') || (ch >= '\uFE70' && ch <= '\uFEFE'))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// A character from the Hebrew block or any Arabic character counts as right to left.
        /// </summary>
        static bool IsRightToLeft(char ch)
        {
            if (ch >= '\u0590' && ch <= '\u05FF')
            {
                return true;
            }
            if (IsArabicChar(ch))
            {
                return true;
            }
            return false;
        }

        static bool IsRightToLeft(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            int textLen = 0;
            // A left-to-right embedding mark at the start decides left to right, and a
            // right-to-left embedding mark decides right to left, but only in strings longer than
            // one character.
            if (text.Length > 1 && text[0] == '\u202A')
            {
                return false;
            }
            if (text.Length > 1 && text[0] == '\u202B')
            {
                return true;
            }
            for (int i = 0; i < text.Length; i++)
            {
                if (IsRightToLeft(text[i]))
                {
                    textLen++;
                }
            }
            // Otherwise a strict majority decides: 3 right-to-left characters out of 5 give true,
            // while 2 out of 4 give false because 2 > 2 fails.
            return textLen > text.Length / 2;
        }
        #endregion
        #region ** draw helpers
        /// <summary>
        /// Opens a rect element and leaves it open so the caller can add a style, fill or id before
        /// closing it. Every caller must end the element itself.
        /// </summary>
        private void IntDrawRectangle(Rect bounds)
        {
            _doc.WriteStartElement("rect");
            _doc.WriteAttributeString("x", ConvertToString(bounds.Left));
            _doc.WriteAttributeString("y", ConvertToString(bounds.Top));
            _doc.WriteAttributeString("width", ConvertToString(bounds.Width));
            _doc.WriteAttributeString("height", ConvertToString(bounds.Height));
            if (_matrix != Matrix3x2.Identity)
            {
                _doc.WriteAttributeString("transform", GetHTMLMatrix());
            }
        }

        /// <summary>
        /// Like IntDrawRectangle, this leaves the ellipse element open for the caller to style and
        /// close.
        /// </summary>
        private void IntDrawEllipse(Rect bounds)
        {
            _doc.WriteStartElement("ellipse");

            // The centre and radii are rounded to whole units with Math.Round's default
            // round-to-even rule; bounds at 10,10 of size 25 by 15 give cx 22, cy 18, rx 12 and ry
            // 8.
            var cx = Math.Round((bounds.Right + bounds.Left) / 2);
            var cy = Math.Round((bounds.Bottom + bounds.Top) / 2);
            var rx = Math.Round((bounds.Right - bounds.Left) / 2);
            var ry = Math.Round((bounds.Bottom - bounds.Top) / 2);   

            _doc.WriteAttributeString("cx", ConvertToString(cx));
            _doc.WriteAttributeString("cy", ConvertToString(cy));
            _doc.WriteAttributeString("rx", ConvertToString(rx));
            _doc.WriteAttributeString("ry", ConvertToString(ry));
            if (_matrix != Matrix3x2.Identity)
            {
                _doc.WriteAttributeString("transform", GetHTMLMatrix());
            }
        }

        /// <summary>
        /// For a non-empty area filled with a linear brush whose two colours are equal, writes a
        /// pattern tile exactly the size of the bounds holding a rasterized brush image, so the
        /// shape shows that image once. All other cases go to the gradient overload.
        /// </summary>
        private string AddBrushDefinition(C1Brush brush, Rect bounds)
        {
            if (!bounds.IsEmpty
                && brush is C1LinearBrush
                && ((C1LinearBrush)brush).Color1 == ((C1LinearBrush)brush).Color2
             )
            {
                _defOrdinal++;
                string id = String.Format("def_p{0}_{1}", _pageNo, _defOrdinal);
                _doc.WriteStartElement("defs");
                _doc.WriteStartElement("pattern");
                _doc.WriteAttributeString("id", id);
                _doc.WriteAttributeString("patternUnits", "userSpaceOnUse");
                _doc.WriteAttributeString("width", ConvertToString(bounds.Width));
                _doc.WriteAttributeString("height", ConvertToString(bounds.Height));
                using (C1Image image = GetBrushImage(brush, new Point(96, 96), new Size(bounds.Width, bounds.Height)))
                {
                    using (NativeImage nativeImage = new NativeImage(image))
                    {
                        // The image element goes inside the pattern and uses up an image ordinal,
                        // plus a saved file when images are not embedded.
                        InternalDrawImage(nativeImage, bounds);
                    }
                }
                // Closes the pattern and then the defs element. The returned id is used by the
                // caller's fill attribute.
                _doc.WriteEndElement();
                _doc.WriteEndElement();
                return id;
            }
            else
                return AddBrushDefinition(brush);
        }

        /// <summary>
        /// Writes a linear or radial gradient inside its own defs element and returns its id; other
        /// brush types return null and write nothing. Positions are written as percentages of the
        /// shape's bounding box, so a start X of 0.25 becomes 25%.
        /// </summary>
        private string AddBrushDefinition(C1Brush brush)
        {
            bool isLinear = brush is C1LinearBrush;
            if (!isLinear && !(brush is C1RadialBrush))
                return null;

            string successId = null;
            _doc.WriteStartElement("defs");

            GradientStopCollection stops = null;
            if (isLinear)
            {
                var linearBrush = brush as C1LinearBrush;
                _doc.WriteStartElement("linearGradient");
                _doc.WriteAttributeString("x1", ConvertToPercents(linearBrush.StartPoint.X));
                _doc.WriteAttributeString("y1", ConvertToPercents(linearBrush.StartPoint.Y));
                _doc.WriteAttributeString("x2", ConvertToPercents(linearBrush.EndPoint.X));
                _doc.WriteAttributeString("y2", ConvertToPercents(linearBrush.EndPoint.Y));
                stops = linearBrush.GradientStops;
            }
            else
            {
                var radialBrush = brush as C1RadialBrush;
                _doc.WriteStartElement("radialGradient");
                _doc.WriteAttributeString("cx", ConvertToPercents(radialBrush.Center.X));
                _doc.WriteAttributeString("cy", ConvertToPercents(radialBrush.Center.Y));
                stops = radialBrush.GradientStops;
            }
            // Shares the definition counter with the pattern overload, so gradient and pattern ids
            // never collide on a page.
            _defOrdinal++;
            successId = string.Format("def_p{0}_{1}", _pageNo, _defOrdinal);
            _doc.WriteAttributeString("id", successId);
            if (stops != null)
            {
                foreach (var stop in stops)
                {
                    _doc.WriteStartElement("stop");
                    _doc.WriteAttributeString("offset", ConvertToPercents(stop.Position));
                    // A transparent stop is written as white at zero opacity.
                    if (stop.Color == C1Colors.Transparent)
                    {
                        _doc.WriteAttributeString("stop-color", "#FFFFFF");
                        _doc.WriteAttributeString("stop-opacity", "0");
                    }
                    else
                        _doc.WriteAttributeString("stop-color", GetHtmlColor(stop.Color));
                    _doc.WriteEndElement(); // stop
                }
            }
            _doc.WriteEndElement(); // linearGradient or radialGradient
            _doc.WriteEndElement(); // defs
            return successId;
        }

        /// <summary>
        /// Builds the stroke part of a style attribute. An explicit dash pattern takes precedence
        /// over the dash style; a 2-unit dashed pen yields stroke-width:2px and
        /// stroke-dasharray:12,4. Opacity is added only for partly transparent colours other than
        /// Transparent itself.
        /// </summary>
        private string CreateLineStyle(Color color, double width, PenStyle style)
        {
            string s = string.Format("stroke:{0};stroke-width:{1}px;",  C1Colors.ColorToHTML(color), ConvertToString(width));
            if (style.DashPattern != null)
            {
                s += string.Format("stroke-dasharray:{0};", ConvertPatternToDashArray(style.DashPattern, width));
            }
            else if (style.DashStyle != DashStyle.Solid)
            {
                s += string.Format("stroke-dasharray:{0};", ConvertLineStyleToDashArray(style.DashStyle));
            }
            if (style.DashCap == CapStyle.Round)
            {
                s += "stroke-linecap:round;";
            }
            else if (style.DashCap == CapStyle.Square)
            {
                s += "stroke-linecap:square;";
            }
            if (color != C1Colors.Transparent && color.A < 255)
            {
                s += string.Format("stroke-opacity:{0};", GetHtmlColorOpacity(color));
            }
            return s;
        }

        /// <summary>
        /// Fully opaque colours and Transparent get no fill-opacity; an alpha of 128 adds
        /// fill-opacity:0.5.
        /// </summary>
        private string CreateFillStyle(Color color)
        {
            string s = string.Format("fill:{0};", GetHtmlColor(color));
            if (color != C1Colors.Transparent && color.A < 255)
            {
                s += string.Format("fill-opacity:{0};", GetHtmlColorOpacity(color));
            }
            return s;
        }

        private string CreateFillStyle(string name)
        {
            string s = string.Format("fill:{0};", name);
            return s;
        }

        /// <summary>
        /// Normal weight, normal stretch, no italic and no decoration add nothing beyond the family
        /// and size.
        /// </summary>
        private string CreateTextStyle(string fontName, float fontSize, C1FontWeight weight, C1FontStretch stretch, bool italic, C1TextDecoration decor)
        {
            string s = string.Format("font-family:{0};font-size:{1}px;", fontName, ConvertToString(fontSize));
            if (weight != C1FontWeight.Normal)
            {
                s += String.Format("font-weight:{0};", GetHtmlFontWeight(weight));
            }
            if (stretch != C1FontStretch.Normal)
            {
                s += String.Format("font-stretch:{0};", GetHtmlFontStretch(stretch));
            }
            if (italic)
            {
                s += "font-style:italic;";
            }
            if (decor != C1TextDecoration.None)
            {
                s += String.Format("text-decoration:{0};", GetHtmlFontDecoration(decor));
            }
            return s;
        }

        private string GetHtmlColor(Color color)
        {
            return C1Colors.ColorToHTML(color);
        }

        /// <summary>
        /// Divides alpha by 255 and keeps at most two decimals, so 128 gives 0.5 because 0.50196
        /// rounds to 0.5.
        /// </summary>
        private string GetHtmlColorOpacity(Color color)
        {
            return String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.##}", color.A / 255f);
        }

        /// <summary>
        /// Only Bold, ExtraBold and Light have their own mappings, and the last two map to relative
        /// keywords. Every other weight is written as normal.
        /// </summary>
        private string GetHtmlFontWeight(C1FontWeight weight)
        {
            switch (weight)
            {
                case C1FontWeight.Bold:
                    return "bold";
                case C1FontWeight.ExtraBold:
                    return "bolder";
                case C1FontWeight.Light:
                    return "lighter";
                default:
                    return "normal";
            }
        }

        private string GetHtmlFontStretch(C1FontStretch stretch)
        {
            switch (stretch)
            {
                case C1FontStretch.UltraCondensed:
                    return "ultra-condensed";
                case C1FontStretch.ExtraCondensed:
                    return "extra-condensed";
                case C1FontStretch.Condensed:
                    return "condensed";
                case C1FontStretch.SemiCondensed:
                    return "semi-condensed";
                case C1FontStretch.SemiExpanded:
                    return "semi-expanded";
                case C1FontStretch.Expanded:
                    return "expanded";
                case C1FontStretch.ExtraExpanded:
                    return "extra-expanded";
                case C1FontStretch.UltraExpanded:
                    return "ultra-expanded";
                default:
                    return "normal";
            }
        }

        private string GetHtmlFontDecoration(C1TextDecoration decor)
        {
            switch (decor)
            {
                case C1TextDecoration.Underline:
                    return "underline";
                case C1TextDecoration.Strikeout:
                    return "line-through";
            }
            return "none";
        }

        /// <summary>
        /// Follows the SVG matrix(a, b, c, d, e, f) order: the two rows of the linear part, then
        /// the translation.
        /// </summary>
        private string GetHTMLMatrix()
        {
            return String.Format(System.Globalization.CultureInfo.InvariantCulture.NumberFormat, "matrix({0}, {1}, {2}, {3}, {4}, {5})",
                ConvertToString(_matrix.M11),
                ConvertToString(_matrix.M12),
                ConvertToString(_matrix.M21),
                ConvertToString(_matrix.M22),
                ConvertToString(_matrix.M31),
                ConvertToString(_matrix.M32)
                );
        }

        // DashStyles only available for scalled 1px line width
        // dash 16,8  - scaled to 12,4 
        // dashdot 16,8,8,8  - scaled to 12,4,4,4
        // dashdotdot 16,8,8,3,3,3  - scaled to 12,4,4,4,4,4 
        // dot 8,8 - scaled to 4,4
        private string ConvertLineStyleToDashArray(DashStyle style)
        {
            // These fixed arrays do not scale with the pen width, unlike explicit dash patterns.
            // An unlisted style returns an empty string.
            if (style == DashStyle.Dash)
            {
                return "12,4";
            }
            if (style == DashStyle.DashDot)
            {
                return "12,4,4,4";
            }
            if (style == DashStyle.DashDotDot)
            {
                return "12,4,4,4,4,4";
            }
            if (style == DashStyle.Dot)
            {
                return "4,4";
            }
            return "";
        }

        //svg dashpattern - actual line width * pdf dashpattern
        private string ConvertPatternToDashArray(float[] pattern, double width)
        {
            // Each pattern entry is multiplied by the line width, with a floor of 0.5; pattern 3,1
            // at width 2 gives 6,2, and 0.1 at width 1 gives 0.5.
            StringBuilder sb = new StringBuilder();
            foreach (var p in pattern)
            {
                var val = Math.Max(0.5, p * width);
                sb.Append(ConvertToString(val) + ",");
            }
            return sb.ToString().TrimEnd(',');
        }
        #endregion

        #region ** utils

        private string ConvertToPercents(double value)
        {
            return ConvertToString(value * 100) + "%";
        }

        /// <summary>
        /// Zero and NaN become 0. Otherwise it uses the smallest number of decimals that lifts the
        /// absolute value above 10000, which gives about five significant digits: 12.345678 needs
        /// three decimals and becomes 12.346, 0.5 needs five and stays 0.5, and values above 10000
        /// get none. Values that stay too small after ten decimals use the default invariant
        /// format.
        /// </summary>
        internal static string ConvertToString(double value)
        {
            if (value == 0 || double.IsNaN(value))
            {
                return "0";
            }
            var digits = 0;
            var absValue = Math.Abs(value);
            for (; digits < 10; digits++)
            {
                if (absValue * Math.Pow(10, digits) > 10000)
                {
                    return value.ToString("0." + new String('#', digits), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                }
            }
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
        }

        /// <summary>
        /// Checks one UTF-16 code unit with XmlConvert.IsXmlChar; tab, line feed and carriage
        /// return pass, while other control characters fail.
        /// </summary>
        internal static bool IsValidXmlChar(char ch)
        {
            return System.Xml.XmlConvert.IsXmlChar(ch);
        }

        /// <summary>
        /// Null or empty input returns an empty string; otherwise characters that fail
        /// IsValidXmlChar are dropped and the rest keep their order.
        /// </summary>
        internal static string RemoveInvalidXmlChars(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char ch in s)
            {
                if (IsValidXmlChar(ch))
                {
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }
        #endregion

        #region ** nested classes

        /// <summary>
        /// GraphicsPath wrapper for html export.
        /// </summary>
        private class Path : IPath
        {
            /// <summary>
            /// Records SVG path commands through its sink, while a parallel path in the underlying
            /// DX graphics keeps the geometry that GetBounds uses.
            /// </summary>
            private C1HtmlGraphics  _owner;
            private PathSink        _pathSink;
            private IPath           _dxPath;

            public Path(C1HtmlGraphics owner)
            {
                _owner = owner;
                _dxPath = _owner.m_DXGraphics.CreatePath();
            }

            public PathSink PathSink
            {
                get { return _pathSink; }
            }

            public IPathSink Open()
            {
                // Each call to Open replaces the sink, so commands recorded before a second Open
                // are no longer returned.
                return _pathSink = new PathSink(_dxPath.Open());
            }

            public Rect GetBounds(Matrix matrix)
            {
                return _dxPath.GetBounds(matrix);
            }

            public string[] Commands
            {
                get
                {
                    // Returns null until Open has been called.
                    if (_pathSink != null)
                        return _pathSink.Commands;
                    return null;
                }
            }

            public void Dispose()
            {
                if (_dxPath != null)
                {
                    _dxPath.Dispose();
                    _dxPath = null;
                }
            }
        }

        /// <summary>
        /// GraphicsPathSink wrapper for html export.
        /// </summary>
        private class PathSink : IPathSink
        {
            /// <summary>
            /// Each figure call appends the matching SVG command and also forwards the call to the
            /// DX sink, so both keep the same geometry.
            /// </summary>
            private List<string> _commands = new List<string>();
            /// <summary>
            /// Stays at the enum default until SetFillMode is called; InternalSetClip reads it to
            /// choose the clip rule.
            /// </summary>
            private FillMode _fillMode;
            private IPathSink _dxPathSink;

            public PathSink(IPathSink dxPathSink)
            {
                _dxPathSink = dxPathSink;
            }

            public string[] Commands
            {
                get { return _commands.ToArray(); }
            }

            public FillMode FillMode
            {
                get { return _fillMode; }
            }

            public void SetFillMode(FillMode fillMode)
            {
                _fillMode = fillMode;
                _dxPathSink.SetFillMode(fillMode);
            }

            public void BeginFigure(Point point, FigureBegin figureBegin)
            {
                _commands.Add(string.Format("M {0:D} {1}", ConvertToString(point.X), ConvertToString(point.Y)));
                _dxPathSink.BeginFigure(point, figureBegin);
            }

            public void EndFigure(FigureEnd figureEnd)
            {
                // Only a closed figure adds Z; an open figure adds no command.
                if (figureEnd == FigureEnd.Closed)
                {
                    _commands.Add("Z");
                }
                _dxPathSink.EndFigure(figureEnd);
            }

            /// <summary>
            /// Rotation is fixed at 0, Small maps to large-arc 0, and clockwise maps to sweep 1; a
            /// small clockwise arc of radius 5 ending at 10,0 gives A 5 5 0 0 1 10 0.
            /// </summary>
            public void AddArc(ArcSegment arcSegment)
            {
                // arc command: rx ry x-axis-rotation large-arc sweep end
                _commands.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture.NumberFormat, "A {0} {1} {2} {3} {4} {5} {6}", 
                    ConvertToString(arcSegment.Size.Width),
                    ConvertToString(arcSegment.Size.Height), 
                    0,        
                    arcSegment.ArcSize == ArcSize.Small? 0 : 1,
                    arcSegment.SweepDirection == SweepDirection.Clockwise ? 1 : 0,
                    ConvertToString(arcSegment.Point.X), // end x
                    ConvertToString(arcSegment.Point.Y)) // end y
                    );
                _dxPathSink.AddArc(arcSegment);
            }

            public void AddLine(Point pointTo)
            {
                _commands.Add(string.Format("L {0} {1}", ConvertToString(pointTo.X), ConvertToString(pointTo.Y)));
                _dxPathSink.AddLine(pointTo);
            }

            public void AddBeizer(Point p1, Point p2, Point endPoint)
            {
                // A cubic curve: two control points, then the end point.
                _commands.Add(string.Format("C {0} {1} {2} {3} {4} {5}", ConvertToString(p1.X), ConvertToString(p1.Y), 
                    ConvertToString(p2.X), ConvertToString(p2.Y), ConvertToString(endPoint.X), ConvertToString(endPoint.Y)));
                _dxPathSink.AddBeizer(p1, p2, endPoint);
            }

            public void AddQuadraticBeizer(Point p1, Point p2)
            {
                // A quadratic curve: one control point, then the end point.
                _commands.Add(string.Format("Q {0} {1} {2} {3}", ConvertToString(p1.X), ConvertToString(p1.Y), 
                    ConvertToString(p2.X), ConvertToString(p2.Y)));
                _dxPathSink.AddQuadraticBeizer(p1, p2);
            }

            /// <summary>
            /// CloseFigure() is not supported in DXGraphics. 
            /// Close() should be used instead.
            /// </summary>
            public void Close()
            {
                // Adds no command, so only EndFigure decides whether Z is written.
                _dxPathSink.Close();
            }

            public void Dispose()
            {
                if (_dxPathSink != null)
                {
                    _dxPathSink.Dispose();
                    _dxPathSink = null;
                }
            }
        }

        /// <summary>
        /// GraphicsPath clip region wrapper for html export.
        /// </summary>
        private class ClipPathRegion : IClipRegion
        {
            private IPath _path;

            public ClipPathRegion(IPath path)
            {
                _path = path;
            }

            /// <summary>
            /// Gets native path.
            /// </summary>
            public Path Path
            {
                get { return (Path)_path; }
            }

            /// <summary>
            /// Does nothing, so the wrapped path is not disposed along with the region.
            /// </summary>
            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Rectangle clip region wrapper for html export.
        /// </summary>
        private class ClipRectRegion : IClipRegion
        {
            private Rect _bounds;

            public ClipRectRegion(Rect bounds)
            {
                _bounds = bounds;
            }

            /// <summary>
            /// Gets area of clip region.
            /// </summary>
            public Rect Bounds
            {
                get { return _bounds; }
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Image wrapper for html export.
        /// </summary>
        private class NativeImage : INativeImage
        {
            /// <summary>
            /// Holds a System.Drawing image plus its source format, which decides the file
            /// extension and whether an EMF is turned into a bitmap before saving.
            /// </summary>
            private Image _image;
            private C1ImageFormat _format;
            private bool _empty;

            public NativeImage(C1Image image)
            { 
                // Decodes the image from the stream returned by GetData.
                _image = Image.FromStream(image.GetData());
                _format = image.Format;
                _empty = image.Empty;
            }

            public NativeImage(Image image, C1ImageFormat format)
            {
                _image = image;
                _format = format;
                _empty = false;
            }

            /// <summary>
            /// Gets a size of image defined in points.
            /// </summary>
            public Size GetSize()
            {
                // A metafile reports its raw width and height. A bitmap's pixel size is converted
                // to 96 units per inch, with a resolution of 0 treated as 96, so 300 pixels at 150
                // dpi give 192.
                if (_image == null)
                    return new Size(0, 0);
                if (_image is Metafile)
                {
                    return new Size(_image.Width, _image.Height);
                }

                var horizontalResolution = _image.HorizontalResolution;
                var verticalResolution = _image.VerticalResolution;
                var rawWidth = _image.Width;
                var rawHeight = _image.Height;
                if (horizontalResolution == 0)
                    horizontalResolution = 96;
                if (verticalResolution == 0)
                    verticalResolution = 96;

                var width = Math.Round(rawWidth * 96.0 / horizontalResolution, 4);
                var height = Math.Round(rawHeight * 96.0 / verticalResolution, 4);

                return new Size(width, height);
            }

            /// <summary>
            /// Saves the image and returns the reference to it.
            /// </summary>
            public string Save(string folder, int pageNo, int ordinal, bool singleFile)
            {
                var img = GetImage();
                // When embedding, converts the image to bytes with ImageConverter and returns a
                // base64 data URI. Otherwise saves it as image_p{page}_{ordinal}.{ext} with a
                // three-digit ordinal, creating the folder first if needed; page 2, ordinal 7, PNG
                // gives image_p2_007.png.
                if (singleFile)
                {
                    ImageConverter ic = new ImageConverter();
                    var imageBytes = (byte[])ic.ConvertTo(img, typeof(byte[]));
                    return string.Format("data:image/gif;base64,{0}", System.Convert.ToBase64String(imageBytes));
                }
                else
                {
                    var imgFileName = string.Format("image_p{0}_{1:D3}.{2}", pageNo, ordinal, GetExtension());
                    // The returned reference uses the folder's last name with a forward slash,
                    // relative to a page that sits next to that folder.
                    var imgFilePath = System.IO.Path.Combine(folder, imgFileName);
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    img.Save(imgFilePath);
                    return string.Format("{0}/{1}", System.IO.Path.GetFileName(folder), imgFileName);
                }
            }

            public void Dispose()
            {
                if (_image != null)
                {
                    _image.Dispose();
                    _image = null;
                }
            }

            private Image GetImage()
            {
                // Images that are not EMF are returned as they are. An EMF is drawn into a bitmap
                // four times its size in each direction, so 100 by 50 becomes 400 by 200.
                if (_format != C1ImageFormat.Emf)
                {
                    return _image;
                }

                var width = _image.Width * 4;
                var height = _image.Height * 4;
                Image img = new Bitmap(width, height);
                using (var gr = Graphics.FromImage(img))
                {
                    gr.DrawImage(_image, 0, 0, width, height);
                }
                return img;
            }

            private string GetExtension()
            {
                // EMF images are saved as png because GetImage turns them into bitmaps; other
                // formats use the enum member name as the extension.
                if (_format == C1ImageFormat.Emf)
                {
                    return "png";
                }
                return _format.ToString();
            }
        }
        #endregion
    }
}
