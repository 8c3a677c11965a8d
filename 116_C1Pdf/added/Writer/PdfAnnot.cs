// Written for the build from the note classes' calls (src/PdfRectNote.cs, PdfSquareNote.cs, PdfCircleNote.cs,
// PdfLineNote.cs): a note placed on a page, written as an annotation whose appearance the note draws.
// No part holds it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace C1.Pdf
{
    internal class PdfAnnot
    {
        /// <summary>
        /// The note's rectangle in PDF page space (origin at the bottom left; Top is the lower edge).
        /// </summary>
        internal RectangleF _rc;
        internal PdfNoteBase _note;
        internal int _page;
        internal int _objID;

        /// <summary>
        /// The font of text notes that set none.
        /// </summary>
        internal static readonly Font DefaultFont = new Font("Arial", 10);

        internal PdfAnnot(PdfNoteBase note, int page, RectangleF rc)
        {
            _note = note;
            _page = page;
            _rc = rc;
        }

        /// <summary>
        /// The rectangle that two points span, whatever their order.
        /// </summary>
        internal static RectangleF GetRectangle(PointF pt1, PointF pt2)
        {
            return RectangleF.FromLTRB(Math.Min(pt1.X, pt2.X), Math.Min(pt1.Y, pt2.Y), Math.Max(pt1.X, pt2.X), Math.Max(pt1.Y, pt2.Y));
        }

        internal Font NoteFont
        {
            get
            {
                var textNote = _note as PdfTextNote;
                return textNote != null && textNote._font != null ? textNote._font : DefaultFont;
            }
        }

        StringAlignment Alignment
        {
            get
            {
                var textNote = _note as PdfTextNote;
                return textNote != null ? textNote._align : StringAlignment.Near;
            }
        }

        /// <summary>
        /// Writes text inside BT/ET: the lines wrapped to the rectangle (PDF page space), from its top,
        /// aligned as the note says; with drawFont the font is selected first.
        /// </summary>
        internal void DrawText(C1PdfDocument doc, RectangleF rc, string text, bool drawFont)
        {
            Font font = NoteFont;
            PdfFont pdfFont = doc.GetFont(font);
            float size = font.SizeInPoints;
            if (drawFont)
                doc.Write("/F{0} {1} Tf\r\n", doc.FontIndex(pdfFont), doc.FmtDouble(size));
            List<string> lines = doc.BreakLines(text, pdfFont, size, rc.Width);
            float lineHeight = size * C1PdfDocument.LineSpacing;
            float lastX = 0, lastY = 0;
            for (int i = 0; i < lines.Count; i++)
            {
                float x = rc.X;
                if (Alignment != StringAlignment.Near)
                {
                    float free = rc.Width - pdfFont.MeasureWidth(lines[i], size);
                    x += Alignment == StringAlignment.Center ? free / 2 : free;
                }
                float y = rc.Bottom - i * lineHeight - pdfFont.Ascent * size / 1000f;
                doc.Write("{0} {1} Td\r\n", doc.FmtDouble(x - lastX), doc.FmtDouble(y - lastY));
                doc.Write("{0} Tj\r\n", C1PdfDocumentBase.FmtString(pdfFont.TextToBytes(lines[i])));
                lastX = x;
                lastY = y;
            }
        }

        /// <summary>
        /// Writes the appearance stream (a form the note draws, with the note's opacity as graphics
        /// state R0) and the annotation dictionary.
        /// </summary>
        internal void Write(C1PdfDocument doc, int pageID)
        {
            string bbox = string.Format("[{0} {1} {2} {3}]", doc.FmtDouble(_rc.Left), doc.FmtDouble(_rc.Top), doc.FmtDouble(_rc.Right), doc.FmtDouble(_rc.Bottom));
            float opacity = Math.Min(_note.Opacity, 100) / 100f;

            Stream output = doc._output;
            var content = new MemoryStream();
            doc._output = content;
            _note.DrawView(doc, this);
            doc._output = output;

            int appearanceID = doc.BeginObj("Appearance");
            doc.BeginDict();
            doc.AddDictEntry("Type", "/XObject");
            doc.AddDictEntry("Subtype", "/Form");
            doc.AddDictEntry("BBox", bbox);
            int lastID;
            doc.Write("/Resources <<\r\n/ExtGState << /R0 << /Type /ExtGState /CA {0} /ca {0} >> {1} >>\r\n", doc.FmtDouble(opacity), doc._graphicsStates.GetTextList(out lastID));
            doc.WriteFontResources();
            doc.Write(">>\r\n");
            doc.AddDictEntry("Length", content.Length);
            doc.EndDict();
            doc.WriteStream(appearanceID, content.ToArray());
            doc.EndObj();

            _objID = doc.BeginObj("Annotation");
            doc.BeginDict();
            doc.AddDictEntry("Type", "/Annot");
            doc.AddDictEntry("Subtype", "/" + _note.TextType);
            doc.AddDictEntry("Rect", bbox);
            doc.AddDictEntry("P", doc.FmtReference(pageID));
            doc.AddDictEntry("Contents", _note._contents, true);
            doc.AddDictEntry("Subj", _note.Subject, true);
            doc.AddDictEntry("C", "[" + doc.FmtColor(_note._foreColor) + "]");
            var rectNote = _note as PdfRectNote;
            if (rectNote != null && rectNote._fillColor.A != 0)
                doc.AddDictEntry("IC", "[" + doc.FmtColor(rectNote._fillColor) + "]");
            var lineNote = _note as PdfLineNote;
            if (lineNote != null)
            {
                PointF begin = doc.ConvertCoordinates(lineNote.Begin), end = doc.ConvertCoordinates(lineNote.End);
                doc.AddDictEntry("L", string.Format("[{0} {1} {2} {3}]", doc.FmtDouble(begin.X), doc.FmtDouble(begin.Y), doc.FmtDouble(end.X), doc.FmtDouble(end.Y)));
            }
            var textNote = _note as PdfTextNote;
            if (textNote != null)
                doc.AddDictEntry("DA", string.Format("/F{0} {1} Tf {2} rg", doc.FontIndex(doc.GetFont(NoteFont)), doc.FmtDouble(NoteFont.SizeInPoints), doc.FmtColor(textNote._foreColor)), true);
            doc.AddDictEntry("CA", opacity);
            doc.AddDictEntry("BS", string.Format("<< /W {0} >>", _note.Thickness));
            doc.AddDictEntry("F", 4);
            doc.AddDictEntry("AP", string.Format("<< /N {0} >>", doc.FmtReference(appearanceID)));
            doc.EndDict();
            doc.EndObj();
        }
    }
}
