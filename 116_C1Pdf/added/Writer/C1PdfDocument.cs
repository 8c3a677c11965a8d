// Written for the build from its callers (the metafile converter, notes, fields, viewer preferences and
// the report exporters): the PDF document a program draws on and saves. No part holds it. Coordinates
// are in points from the top-left corner of the page; text uses the standard PDF fonts (see PdfFont).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;

using C1.Pdf.Internal;

namespace C1.Pdf.Internal
{
    /// <summary>
    /// One page being drawn: its size and its content stream (the page that fields are placed on).
    /// </summary>
    internal class PdfPage
    {
        internal PdfPage(SizeF size)
        {
            Size = size;
        }

        internal SizeF Size;
        internal readonly MemoryStream Content = new MemoryStream();
    }
}

namespace C1.Pdf
{
    /// <summary>
    /// Creates PDF documents: draw text and graphics on its pages, add bookmarks, then save.
    /// </summary>
    [Designer(typeof(Design.PdfDocumentDesigner))]
    public partial class C1PdfDocument : C1PdfDocumentBase
    {
        /// <summary>Line spacing of the standard fonts, as a multiple of the font size.</summary>
        internal const float LineSpacing = 1.15f;

        readonly List<PdfPage> _pages = new List<PdfPage>();
        internal readonly PdfImageCollection _images;
        readonly List<PdfAnnot> _annots = new List<PdfAnnot>();
        readonly PdfDocumentInfo _documentInfo = new PdfDocumentInfo();
        PdfViewerPreferences _viewerPreferences;
        SizeF _pageSize = new SizeF(612, 792);
        int _currentPage;

        /// <summary>
        /// Initializes a new document with one empty Letter-size page.
        /// </summary>
        public C1PdfDocument()
        {
            _viewerPreferences = new PdfViewerPreferences(this);
            _images = new PdfImageCollection(this);
            _pages.Add(new PdfPage(_pageSize));
        }

        #region object model

        internal List<PdfPage> Pages
        {
            get { return _pages; }
        }

        /// <summary>
        /// Gets or sets the index of the page that drawing goes to.
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                if (value < 0 || value >= _pages.Count)
                    throw new ArgumentOutOfRangeException("value");
                _currentPage = value;
            }
        }

        /// <summary>
        /// Gets or sets the size in points of the current page; new pages take this size.
        /// </summary>
        public SizeF PageSize
        {
            get { return _pages[_currentPage].Size; }
            set
            {
                _pageSize = value;
                _pages[_currentPage].Size = value;
            }
        }

        /// <summary>
        /// Gets the rectangle of the current page, in points.
        /// </summary>
        public RectangleF PageRectangle
        {
            get { return new RectangleF(PointF.Empty, PageSize); }
        }

        /// <summary>
        /// Gets the information (title, author, ...) written to the file.
        /// </summary>
        public PdfDocumentInfo DocumentInfo
        {
            get { return _documentInfo; }
        }

        /// <summary>
        /// Gets or sets the settings that tell the viewer how to show the document (null sets the defaults).
        /// </summary>
        public PdfViewerPreferences ViewerPreferences
        {
            get { return _viewerPreferences; }
            set { _viewerPreferences = value ?? new PdfViewerPreferences(this); }
        }

        /// <summary>
        /// Adds a page of the current page size and makes it the current page.
        /// </summary>
        public void NewPage()
        {
            _pages.Add(new PdfPage(_pageSize));
            _currentPage = _pages.Count - 1;
        }

        /// <summary>
        /// Adds a bookmark to a position on the current page.
        /// </summary>
        /// <param name="text">The text of the bookmark.</param>
        /// <param name="level">The outline level; 0 is the top.</param>
        /// <param name="position">The distance in points from the top of the page.</param>
        public void AddBookmark(string text, int level, double position)
        {
            AddBookmark(text, level, _currentPage, position);
        }

        /// <summary>
        /// Adds a bookmark to a position on a page.
        /// </summary>
        public void AddBookmark(string text, int level, int page, double position)
        {
            if (text == null)
                throw new ArgumentNullException("text");
            Bookmarks.Add(new PdfBookmark(text, Math.Max(0, level), page, position));
        }

        #endregion

        /// <summary>
        /// Shows the product's About box.
        /// </summary>
        public void ShowAboutBox()
        {
            global::C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        #region drawing

        /// <summary>
        /// The point in PDF page space (origin at the bottom left) of a point on the current page.
        /// </summary>
        internal PointF ConvertCoordinates(PointF point)
        {
            return new PointF(point.X, PageSize.Height - point.Y);
        }

        void BeginDraw()
        {
            _output = _pages[_currentPage].Content;
            Write("q\r\n");
        }

        void EndDraw()
        {
            Write("Q\r\n");
        }

        void WriteColor(Color color, bool stroke)
        {
            Write(color, stroke);
        }

        static Color BrushColor(Brush brush)
        {
            var solid = brush as SolidBrush;
            return solid != null ? solid.Color : Color.Black;
        }

        void WritePen(Pen pen)
        {
            WriteColor(pen.Color, true);
            Write("{0} w\r\n", FmtDouble(pen.Width));
        }

        void WriteRectanglePath(RectangleF rc)
        {
            Write("{0} {1} {2} {3} re\r\n", FmtDouble(rc.X), FmtDouble(PageSize.Height - rc.Bottom), FmtDouble(rc.Width), FmtDouble(rc.Height));
        }

        /// <summary>
        /// Draws the outline of a rectangle.
        /// </summary>
        public void DrawRectangle(Pen pen, RectangleF rc)
        {
            // In a path under construction the rectangle is added to it (C1PdfDocument.Paths.cs); a null pen draws nothing.
            if (AddRectangleToPath(rc) || pen == null)
                return;
            BeginDraw();
            WritePen(pen);
            WriteRectanglePath(rc);
            Write("S\r\n");
            EndDraw();
        }

        /// <summary>
        /// Fills the interior of a rectangle.
        /// </summary>
        public void FillRectangle(Brush brush, RectangleF rc)
        {
            // In a path under construction a fill adds nothing; a null brush fills nothing.
            if (_pathState == PdfPathState.Building || brush == null)
                return;
            BeginDraw();
            WriteColor(BrushColor(brush), false);
            WriteRectanglePath(rc);
            Write("f\r\n");
            EndDraw();
        }

        /// <summary>
        /// Draws a line between two points.
        /// </summary>
        public void DrawLine(Pen pen, PointF pt1, PointF pt2)
        {
            // In a path under construction the line is added to it; a null pen draws nothing.
            if (_pathState == PdfPathState.Building)
            {
                DrawLines(pen, new[] { pt1, pt2 });
                return;
            }
            if (pen == null)
                return;
            BeginDraw();
            WritePen(pen);
            PointF p1 = ConvertCoordinates(pt1), p2 = ConvertCoordinates(pt2);
            Write("{0} {1} m\r\n{2} {3} l\r\nS\r\n", FmtDouble(p1.X), FmtDouble(p1.Y), FmtDouble(p2.X), FmtDouble(p2.Y));
            EndDraw();
        }

        /// <summary>
        /// Draws an image stretched to a rectangle. Equal images are stored once.
        /// </summary>
        public void DrawImage(Image image, RectangleF rc)
        {
            var pdfImage = new PdfImage((Image)image.Clone());
            int index = _images.IndexOf(pdfImage);
            if (index < 0)
            {
                _images.Add(pdfImage);
                index = _images.Count - 1;
            }
            else
                pdfImage.Dispose();
            BeginDraw();
            Write("{0} 0 0 {1} {2} {3} cm\r\n/I{4} Do\r\n", FmtDouble(rc.Width), FmtDouble(rc.Height), FmtDouble(rc.X), FmtDouble(PageSize.Height - rc.Bottom), index);
            EndDraw();
        }

        internal PdfFont GetFont(Font font)
        {
            // With a FontType of TrueType or Embedded, a non-standard font is written as TrueType (PdfFont.TrueType.cs).
            PdfFont trueType = GetTrueTypeFont(font);
            if (trueType != null)
                return trueType;
            string name = PdfFont.GetBaseFontName(font);
            foreach (PdfFont pdfFont in _fonts)
            {
                if (pdfFont.FaceName == name)
                    return pdfFont;
            }
            var result = new PdfFont(font);
            _fonts.Add(result);
            return result;
        }

        internal int FontIndex(PdfFont font)
        {
            return _fonts.IndexOf(font);
        }

        internal void WriteFontResources()
        {
            if (_fonts.Count == 0)
                return;
            Write("/Font <<");
            for (int f = 0; f < _fonts.Count; f++)
                Write(" /F{0} {1}", f, FmtReference(_fonts[f]._objID));
            Write(" >>\r\n");
        }

        /// <summary>
        /// Adds a note (annotation) over a rectangle of the current page; a line note is given its
        /// Rectangle. The note draws its own appearance when the document is saved.
        /// </summary>
        public void AddNote(PdfNoteBase note, RectangleF rc)
        {
            if (note == null)
                throw new ArgumentNullException("note");
            _annots.Add(new PdfAnnot(note, _currentPage, new RectangleF(rc.X, PageSize.Height - rc.Bottom, rc.Width, rc.Height)));
        }

        /// <summary>
        /// Splits text into lines at line breaks and, with a width above 0, between words so that
        /// each line fits the width (a word wider than the width keeps a line of its own).
        /// </summary>
        internal List<string> BreakLines(string text, PdfFont font, float size, float width)
        {
            var lines = new List<string>();
            foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                if (width <= 0)
                {
                    lines.Add(paragraph);
                    continue;
                }
                string line = null;
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = line == null ? word : line + " " + word;
                    if (line != null && font.MeasureWidth(candidate, size) > width)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                        line = candidate;
                }
                lines.Add(line ?? string.Empty);
            }
            return lines;
        }

        /// <summary>
        /// Measures text drawn on one line per line break.
        /// </summary>
        public SizeF MeasureString(string text, Font font)
        {
            return MeasureString(text, font, 0);
        }

        /// <summary>
        /// Measures text wrapped to a width in points (0: no wrapping).
        /// </summary>
        public SizeF MeasureString(string text, Font font, float width)
        {
            PdfFont pdfFont = GetFont(font);
            float size = font.SizeInPoints;
            List<string> lines = BreakLines(text, pdfFont, size, width);
            float max = 0;
            foreach (string line in lines)
                max = Math.Max(max, pdfFont.MeasureWidth(line, size));
            return new SizeF(max, lines.Count * size * LineSpacing);
        }

        /// <summary>
        /// Draws text with its top-left corner at a point, one line per line break.
        /// </summary>
        public void DrawString(string text, Font font, Brush brush, PointF point)
        {
            DrawLines(BreakLines(text, GetFont(font), font.SizeInPoints, 0), font, brush, new RectangleF(point, SizeF.Empty), StringAlignment.Near, StringAlignment.Near);
        }

        /// <summary>
        /// Draws text wrapped in a rectangle; lines below the rectangle are not drawn.
        /// </summary>
        public void DrawString(string text, Font font, Brush brush, RectangleF rc)
        {
            using (var sf = new StringFormat())
                DrawString(text, font, brush, rc, sf);
        }

        /// <summary>
        /// Draws text in a rectangle with the format's alignments; wrapped unless the format says NoWrap.
        /// </summary>
        public void DrawString(string text, Font font, Brush brush, RectangleF rc, StringFormat sf)
        {
            float width = (sf.FormatFlags & StringFormatFlags.NoWrap) != 0 ? 0 : rc.Width;
            List<string> lines = BreakLines(text, GetFont(font), font.SizeInPoints, width);
            float lineHeight = font.SizeInPoints * LineSpacing;
            // The first line is always drawn; the others while they fit the height.
            int fit = rc.Height > 0 ? Math.Max(1, (int)(rc.Height / lineHeight + 0.001f)) : lines.Count;
            if (fit < lines.Count)
                lines.RemoveRange(fit, lines.Count - fit);
            DrawLines(lines, font, brush, rc, sf.Alignment, sf.LineAlignment);
        }

        void DrawLines(List<string> lines, Font font, Brush brush, RectangleF rc, StringAlignment align, StringAlignment lineAlign)
        {
            PdfFont pdfFont = GetFont(font);
            float size = font.SizeInPoints;
            float lineHeight = size * LineSpacing;
            float top = rc.Y;
            if (lineAlign == StringAlignment.Center)
                top += (rc.Height - lines.Count * lineHeight) / 2;
            else if (lineAlign == StringAlignment.Far)
                top += rc.Height - lines.Count * lineHeight;

            BeginDraw();
            WriteColor(BrushColor(brush), false);
            Write("BT\r\n/F{0} {1} Tf\r\n", FontIndex(pdfFont), FmtDouble(size));
            // A width scale (DrawString with a width coefficient) stretches the characters.
            if (_textScale != 100)
                Write("{0} Tz\r\n", FmtDouble(_textScale));
            // Each line moves relative to the one before (Td), starting at the first baseline.
            float lastX = 0, lastY = 0;
            for (int i = 0; i < lines.Count; i++)
            {
                float x = rc.X;
                if (align != StringAlignment.Near)
                {
                    float free = rc.Width - pdfFont.MeasureWidth(lines[i], size) * _textScale / 100;
                    x += align == StringAlignment.Center ? free / 2 : free;
                }
                float y = PageSize.Height - (top + i * lineHeight + pdfFont.Ascent * size / 1000f);
                Write("{0} {1} Td\r\n", FmtDouble(x - lastX), FmtDouble(y - lastY));
                Write("{0} Tj\r\n", FmtString(pdfFont.TextToBytes(lines[i])));
                lastX = x;
                lastY = y;
            }
            Write("ET\r\n");
            EndDraw();
        }

        #endregion

        #region saving

        /// <summary>
        /// Saves the document to a file.
        /// </summary>
        public void Save(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                Save(stream);
        }

        /// <summary>
        /// Saves the document to a stream; the document can be drawn on and saved again afterwards.
        /// </summary>
        public void Save(Stream stream)
        {
            var file = new MemoryStream();
            BeginSave();
            try
            {
                // A signature asks for a second pass once the file's length is known (its byte
                // range names it); that pass writes over the first one's bytes, which it reads.
                for (int pass = 0; pass < 2; pass++)
                {
                    _pass.PassRequest = false;
                    file.Position = 0;
                    _sw = new StreamWriter(file);
                    _objects.Clear();
                    WriteDocument();
                    if (!_pass.PassRequest)
                        break;
                    _pass.FileLength = file.Position;
                }
                file.SetLength(file.Position);
            }
            finally
            {
                _sw = null;
            }
            // The catalog's entries may raise the version (SetMinPdfVersion) after the header is
            // written: the header's version, always of the same length, is set last.
            file.Position = "%PDF-".Length;
            file.Write(AnsiEncoding.GetBytes(PdfVersion), 0, PdfVersion.Length);
            file.WriteTo(stream);
            stream.Flush();
        }

        void WriteDocument()
        {
            Bookmarks.Validate(_pages.Count);
            _viewerPreferences.PdfDocument = this;
            Write("%PDF-{0}\r\n%", PdfVersion);
            // A comment of bytes above 127 marks the file as binary.
            WriteData(new byte[] { 0xE2, 0xE3, 0xCF, 0xD3 });
            Write("\r\n");

            int catalogID = NewObjID();
            int pagesID = NewObjID();
            var pageIDs = new int[_pages.Count];
            for (int i = 0; i < pageIDs.Length; i++)
                pageIDs[i] = NewObjID();
            _pageIDs = pageIDs;

            // Text notes' fonts join first, so that every font has its number before any stream names it.
            foreach (PdfAnnot annot in _annots)
            {
                if (annot._note is PdfTextNote)
                    GetFont(annot.NoteFont);
                annot._note.Prepare(this);
                // Text notes also write their text color.
                SetGraphicsState(annot._note.ForeColor);
            }
            PrepareFields();
            PrepareLinks();
            foreach (PdfFont font in _fonts)
                font._objID = NewObjID();

            var contentIDs = new int[_pages.Count];
            for (int i = 0; i < _pages.Count; i++)
            {
                contentIDs[i] = NewObjID();
                WriteStreamObject(contentIDs[i], _pages[i].Content.ToArray());
            }
            foreach (PdfFont font in _fonts)
                font.Write(this);
            foreach (PdfGraphicsState gs in _graphicsStates)
                gs.Write(this);
            foreach (PdfImage image in _images)
                image.Write(this);
            // Line notes convert their points on their own page.
            int currentPage = _currentPage;
            foreach (PdfAnnot annot in _annots)
            {
                _currentPage = annot._page;
                annot.Write(this, pageIDs[annot._page]);
            }
            _currentPage = currentPage;
            WriteFields();
            WriteLinks(pageIDs);

            for (int i = 0; i < _pages.Count; i++)
            {
                BeginObj(pageIDs[i]);
                BeginDict();
                AddDictEntry("Type", "/Page");
                AddDictEntry("Parent", FmtReference(pagesID));
                AddDictEntry("MediaBox", string.Format("[0 0 {0} {1}]", FmtDouble(_pages[i].Size.Width), FmtDouble(_pages[i].Size.Height)));
                Write("/Resources <<\r\n/ProcSet [/PDF /Text /ImageC]\r\n");
                WriteFontResources();
                if (_images.Count > 0)
                {
                    Write("/XObject <<");
                    _images.Write();
                    Write(" >>\r\n");
                }
                _graphicsStates.Write();
                Write(">>\r\n");
                AddDictEntry("Contents", FmtReference(contentIDs[i]));
                var annotIDs = new List<string>();
                foreach (PdfAnnot annot in _annots)
                {
                    if (annot._page == i)
                        annotIDs.Add(FmtReference(annot._objID));
                }
                foreach (PdfAcrofield field in _acrofields)
                {
                    if (field._page == _pages[i])
                        annotIDs.Add(FmtReference(field._objID));
                }
                annotIDs.AddRange(LinkReferences(i));
                if (annotIDs.Count > 0)
                    AddDictEntry("Annots", "[" + string.Join(" ", annotIDs) + "]");
                EndDict();
                EndObj();
            }

            BeginObj(pagesID);
            BeginDict();
            AddDictEntry("Type", "/Pages");
            AddDictEntry("Kids", "[" + string.Join(" ", Array.ConvertAll(pageIDs, FmtReference)) + "]");
            AddDictEntry("Count", _pages.Count);
            EndDict();
            EndObj();

            int outlinesID = WriteOutlines(pageIDs);

            int infoID = BeginObj("Info");
            BeginDict();
            AddDictEntry("Title", _documentInfo.Title, true);
            AddDictEntry("Author", _documentInfo.Author, true);
            AddDictEntry("Subject", _documentInfo.Subject, true);
            AddDictEntry("Keywords", _documentInfo.Keywords, true);
            AddDictEntry("Creator", _documentInfo.Creator, true);
            AddDictEntry("Producer", _documentInfo.Producer, true);
            AddDictEntry("CreationDate", "D:" + Security.SignedTime.ToString("yyyyMMddHHmmss"), true);
            EndDict();
            EndObj();

            _viewerPreferences.WriteDictionary();
            int acroFormID = WriteAcroForm();

            BeginObj(catalogID);
            BeginDict();
            AddDictEntry("Type", "/Catalog");
            AddDictEntry("Pages", FmtReference(pagesID));
            if (outlinesID > 0)
                AddDictEntry("Outlines", FmtReference(outlinesID));
            if (acroFormID > 0)
                AddDictEntry("AcroForm", FmtReference(acroFormID));
            _viewerPreferences.WriteRootEntries();
            EndDict();
            EndObj();

            WriteXRefAndTrailer(catalogID, infoID);
        }

        /// <summary>
        /// Writes the outline tree of the valid bookmarks: each entry is a child of the nearest
        /// earlier entry of a lower level. Returns the outline root's number, or 0 when there is none.
        /// </summary>
        int WriteOutlines(int[] pageIDs)
        {
            List<PdfBookmark> items = Bookmarks._valid;
            if (items.Count == 0)
                return 0;
            int outlinesID = NewObjID();
            foreach (PdfBookmark item in items)
                item._objID = NewObjID();

            // parent index per item (-1: the root), and the children of each item and of the root
            var parents = new int[items.Count];
            var children = new List<int>[items.Count + 1];
            for (int i = 0; i <= items.Count; i++)
                children[i] = new List<int>();
            for (int i = 0; i < items.Count; i++)
            {
                int parent = i - 1;
                while (parent >= 0 && items[parent].Level >= items[i].Level)
                    parent = parents[parent];
                parents[i] = parent;
                children[parent < 0 ? items.Count : parent].Add(i);
            }

            BeginObj(outlinesID);
            BeginDict();
            AddDictEntry("Type", "/Outlines");
            List<int> top = children[items.Count];
            AddDictEntry("First", FmtReference(items[top[0]]._objID));
            AddDictEntry("Last", FmtReference(items[top[top.Count - 1]]._objID));
            AddDictEntry("Count", items.Count);
            EndDict();
            EndObj();

            for (int i = 0; i < items.Count; i++)
            {
                PdfBookmark item = items[i];
                List<int> siblings = children[parents[i] < 0 ? items.Count : parents[i]];
                int at = siblings.IndexOf(i);
                BeginObj(item._objID);
                BeginDict();
                AddDictEntry("Title", item.Text, true);
                AddDictEntry("Parent", FmtReference(parents[i] < 0 ? outlinesID : items[parents[i]]._objID));
                if (at > 0)
                    AddDictEntry("Prev", FmtReference(items[siblings[at - 1]]._objID));
                if (at < siblings.Count - 1)
                    AddDictEntry("Next", FmtReference(items[siblings[at + 1]]._objID));
                if (children[i].Count > 0)
                {
                    AddDictEntry("First", FmtReference(items[children[i][0]]._objID));
                    AddDictEntry("Last", FmtReference(items[children[i][children[i].Count - 1]]._objID));
                    AddDictEntry("Count", CountDescendants(children, i));
                }
                double destinationTop = _pages[item.Page].Size.Height - item.Position;
                AddDictEntry("Dest", string.Format("[{0} /XYZ 0 {1} 0]", FmtReference(pageIDs[item.Page]), FmtDouble(destinationTop)));
                EndDict();
                EndObj();
            }
            return outlinesID;
        }

        static int CountDescendants(List<int>[] children, int index)
        {
            int count = 0;
            foreach (int child in children[index])
                count += 1 + CountDescendants(children, child);
            return count;
        }

        #endregion
    }
}
