// Written for the build from the form-field writer's calls (src/PdfAcrofield.cs, src/PdfSignature.cs) and
// the form export's (062's PdfExportUtils: doc.AddField(field, area)): placing form fields on the pages,
// laying out their text, and writing the widgets and the form (/AcroForm) when the document is saved.
// No part holds them.
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Pdf.Internal;

namespace C1.Pdf
{
    public partial class C1PdfDocument
    {
        /// <summary>
        /// The numbers of the pages' objects in the file being written (the actions that go to a page name them).
        /// </summary>
        internal int[] _pageIDs = new int[0];

        /// <summary>
        /// Adds a form field (text box, check box, radio button, combo or list box, push button or
        /// signature) over a rectangle of the current page. Radio buttons of one name form one group.
        /// A field without a name is given one, unique in the document.
        /// </summary>
        public void AddField(PdfFieldBase field, RectangleF rc)
        {
            if (field == null)
                throw new ArgumentNullException("field");
            if (field._af != null)
                throw new ArgumentException("The field is already placed in a document.", "field");
            var acrofield = new PdfAcrofield(field, _pages[_currentPage], new RectangleF(rc.X, PageSize.Height - rc.Bottom, rc.Width, rc.Height));
            if (string.IsNullOrEmpty(field.Name))
                field.Name = GetUniqueFieldName(field);
            // Check boxes and radio buttons draw with ZapfDingbats; the others with the field's font.
            if (!(field is PdfRadioCheckBase))
                acrofield._font = GetFont(field.Font);

            var button = field as PdfPushButton;
            if (button != null && button.Image != null && button.Layout != ButtonLayout.TextOnly)
                button._img = AddFieldImage(button.Image, out button._imageIndex);
            var signature = field as PdfSignature;
            if (signature != null && signature.Image != null)
                signature._img = AddFieldImage(signature.Image, out signature._imageIndex);

            field._af = acrofield;
            _acrofields.Add(acrofield);
        }

        string GetUniqueFieldName(PdfFieldBase field)
        {
            for (int n = _acrofields.Count + 1; ; n++)
            {
                string name = field.FieldType.ToString() + n.ToString(System.Globalization.CultureInfo.InvariantCulture);
                bool used = false;
                foreach (PdfAcrofield acrofield in _acrofields)
                    used |= acrofield.Name == name;
                if (!used)
                    return name;
            }
        }

        /// <summary>
        /// Registers an image a field's appearance shows; equal images are stored once.
        /// </summary>
        PdfImage AddFieldImage(Image image, out int index)
        {
            var pdfImage = new PdfImage((Image)image.Clone());
            index = _images.IndexOf(pdfImage);
            if (index >= 0)
            {
                pdfImage.Dispose();
                return _images[index];
            }
            _images.Add(pdfImage);
            index = _images.Count - 1;
            return pdfImage;
        }

        #region text layout for the fields' appearances

        /// <summary>
        /// Selects a font for the text that follows: _cmdFont is its Tf command.
        /// </summary>
        internal void SetFont(Font font)
        {
            PdfFont pdfFont = GetFont(font);
            _cmdFont = string.Format("/F{0} {1} Tf\r\n", FontIndex(pdfFont), FmtDouble(font.SizeInPoints));
        }

        /// <summary>
        /// The distance between the baselines of two lines of a font, in points.
        /// </summary>
        internal float GetLineSpacing(Font font)
        {
            return font.SizeInPoints * LineSpacing;
        }

        /// <summary>
        /// The lines text falls into from a start index: at line breaks and, unless the format says
        /// NoWrap, between words so that each line fits the rectangle's width (a word wider than the
        /// width keeps a line of its own). Each point gives a line's first index (X) and its length
        /// (Y); line breaks and the spaces where a line wraps belong to no line.
        /// </summary>
        internal PointF[] BreakLines(string text, Font font, RectangleF rc, StringFormat sf, int start)
        {
            PdfFont pdfFont = GetFont(font);
            float size = font.SizeInPoints;
            bool wrap = (sf.FormatFlags & StringFormatFlags.NoWrap) == 0 && rc.Width > 0;
            var lines = new List<PointF>();
            int index = Math.Max(0, Math.Min(start, text.Length));
            while (true)
            {
                int breakAt = text.IndexOf('\n', index);
                int paragraphEnd = breakAt < 0 ? text.Length : breakAt;
                int end = paragraphEnd > index && text[paragraphEnd - 1] == '\r' ? paragraphEnd - 1 : paragraphEnd;
                int lineStart = index;
                do
                {
                    int length = end - lineStart;
                    if (wrap && pdfFont.MeasureWidth(text.Substring(lineStart, length), size) > rc.Width)
                        length = FitLength(text, lineStart, end, pdfFont, size, rc.Width);
                    lines.Add(new PointF(lineStart, length));
                    lineStart += length;
                    while (lineStart < end && text[lineStart] == ' ')
                        lineStart++;
                }
                while (lineStart < end);
                if (breakAt < 0)
                    break;
                index = breakAt + 1;
            }
            return lines.ToArray();
        }

        /// <summary>
        /// How many characters from start fit the width when the line ends before a space: the most
        /// words that fit, at least the first word.
        /// </summary>
        static int FitLength(string text, int start, int end, PdfFont font, float size, float width)
        {
            int fit = -1;
            for (int i = start + 1; i < end; i++)
            {
                if (text[i] != ' ' || text[i - 1] == ' ')
                    continue;
                if (font.MeasureWidth(text.Substring(start, i - start), size) > width)
                    break;
                fit = i - start;
            }
            if (fit > 0)
                return fit;
            int space = text.IndexOf(' ', start, end - start);
            return space > start ? space - start : end - start;
        }

        /// <summary>
        /// A line as it is drawn in a width: the whole line when it is the text's last (complete) and
        /// fits; otherwise, unless the format says StringTrimming.None, cut to the characters that fit
        /// with an ellipsis after them, which tells that the text goes on.
        /// </summary>
        internal string GetTrimmedString(string text, bool complete, Font font, int width, StringFormat sf)
        {
            PdfFont pdfFont = GetFont(font);
            float size = font.SizeInPoints;
            if (complete && pdfFont.MeasureWidth(text, size) <= width)
                return text;
            if (sf.Trimming == StringTrimming.None)
                return text;
            const string ellipsis = "...";
            string trimmed = text.TrimEnd();
            while (trimmed.Length > 0 && pdfFont.MeasureWidth(trimmed + ellipsis, size) > width)
                trimmed = trimmed.Substring(0, trimmed.Length - 1).TrimEnd();
            return trimmed + ellipsis;
        }

        /// <summary>
        /// The size of an image in points, from its pixels and resolution.
        /// </summary>
        internal static SizeF GetImageSizeInPoints(Image image)
        {
            float dpiX = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96;
            float dpiY = image.VerticalResolution > 0 ? image.VerticalResolution : 96;
            return new SizeF(image.Width * 72f / dpiX, image.Height * 72f / dpiY);
        }

        /// <summary>
        /// Text with each tab character written as four spaces (the standard fonts have no tab glyph).
        /// </summary>
        internal static string Tabulation(string text)
        {
            return text.IndexOf('\t') < 0 ? text : text.Replace("\t", "    ");
        }

        #endregion

        #region saving the fields

        /// <summary>
        /// Before the numbers of the fonts and graphics states are given: each pass starts the fields
        /// afresh (no radio group parent, no ZapfDingbats font written yet), puts the buttons of a
        /// radio group next to each other (the group is written in one run) and registers the colors.
        /// </summary>
        void PrepareFields()
        {
            _acrofields._zadbObjID = 0;
            var ordered = new List<PdfAcrofield>();
            foreach (PdfAcrofield acrofield in _acrofields)
            {
                if (ordered.Contains(acrofield))
                    continue;
                if (acrofield._field is PdfRadioButton)
                    ordered.AddRange(GetRadioGroup(acrofield));
                else
                    ordered.Add(acrofield);
            }
            _acrofields.Clear();
            _acrofields.AddRange(ordered);
            foreach (PdfAcrofield acrofield in _acrofields)
            {
                acrofield._parentID = -1;
                acrofield.Prepare(this);
            }
        }

        /// <summary>
        /// The fields of the radio buttons that share a field's name, in the order they were added.
        /// </summary>
        List<PdfAcrofield> GetRadioGroup(PdfAcrofield acrofield)
        {
            var group = new List<PdfAcrofield>();
            foreach (PdfAcrofield other in _acrofields)
            {
                if (other._field is PdfRadioButton && other.Name == acrofield.Name)
                    group.Add(other);
            }
            return group;
        }

        /// <summary>
        /// Writes every field's widget with its appearances; a radio button is written with the
        /// buttons of its group.
        /// </summary>
        void WriteFields()
        {
            foreach (PdfAcrofield acrofield in _acrofields)
            {
                PdfRadioButton[] buttons = null;
                if (acrofield._field is PdfRadioButton)
                {
                    List<PdfAcrofield> group = GetRadioGroup(acrofield);
                    buttons = new PdfRadioButton[group.Count];
                    for (int i = 0; i < buttons.Length; i++)
                        buttons[i] = (PdfRadioButton)group[i]._field;
                }
                acrofield.Write(this, buttons);
            }
        }

        /// <summary>
        /// Writes the form dictionary: the top fields (radio groups by their parent), the fonts the
        /// fields' /DA strings name, and the signature flags. Returns its number, or 0 without fields.
        /// </summary>
        int WriteAcroForm()
        {
            if (_acrofields.Count == 0)
                return 0;
            var fields = new List<string>();
            var fonts = new List<PdfFont>();
            bool signed = false;
            foreach (PdfAcrofield acrofield in _acrofields)
            {
                int topID = acrofield._field is PdfRadioButton ? acrofield._parentID : acrofield._objID;
                string reference = FmtReference(topID);
                if (!fields.Contains(reference))
                    fields.Add(reference);
                if (acrofield._font != null && !fonts.Contains(acrofield._font))
                    fonts.Add(acrofield._font);
                var signature = acrofield._field as PdfSignature;
                signed |= signature != null && signature.Certificate != null;
            }

            int acroFormID = BeginObj("AcroForm");
            BeginDict();
            AddDictEntry("Fields", "[" + string.Join(" ", fields.ToArray()) + "]");
            Write("/DR <<\r\n/Font <<");
            foreach (PdfFont font in fonts)
                Write(" {0} {1}", font.GetBaseFontName(), FmtReference(font._objID));
            if (_acrofields._zadbObjID > 0)
                Write(" /ZaDb {0}", FmtReference(_acrofields._zadbObjID));
            Write(" >>\r\n>>\r\n");
            // 1: the document has signatures; 2: it is to be saved only by appending to it.
            if (signed)
                AddDictEntry("SigFlags", 3);
            EndDict();
            EndObj();
            return acroFormID;
        }

        #endregion
    }
}
