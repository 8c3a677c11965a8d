using System;
using System.IO;
using C1.ElbeLio.Objects;
using C1.Zip;
using Rect = C1.Win.Interop.Rect;
using Size = C1.Win.Interop.Size;

namespace C1.ElbeLio
{
    /// <summary>
    /// What the export filters (095's RtfFilter, GsWordFilter) call on the document: the current section's margins,
    /// the drawing canvas shapes are put on, page breaks, merging another document, measuring text for the fit modes
    /// and saving in a file format.
    /// </summary>
    internal partial class ElbeLioDocument
    {
        private RtfDrawingCanvas _canvas;
        private bool _newPage;
        private bool _pageAdded;

        #region margins

        /// <summary>The left margin of the current section, in points.</summary>
        public float LeftMargin
        {
            get { return CurrentSection.LeftMargin; }
            set { CurrentSection.LeftMargin = value; }
        }

        /// <summary>The right margin of the current section, in points.</summary>
        public float RightMargin
        {
            get { return CurrentSection.RightMargin; }
            set { CurrentSection.RightMargin = value; }
        }

        /// <summary>The top margin of the current section, in points.</summary>
        public float TopMargin
        {
            get { return CurrentSection.TopMargin; }
            set { CurrentSection.TopMargin = value; }
        }

        /// <summary>The bottom margin of the current section, in points.</summary>
        public float BottomMargin
        {
            get { return CurrentSection.BottomMargin; }
            set { CurrentSection.BottomMargin = value; }
        }

        #endregion

        #region canvas and breaks

        /// <summary>
        /// The drawing canvas shapes are put on now: made over the current section's client area when first asked for;
        /// it joins the section's content when a page break or saving ends it, if it holds shapes.
        /// </summary>
        public RtfDrawingCanvas CurrentCanvas
        {
            get
            {
                if (_canvas == null)
                    _canvas = CreateCanvas();
                return _canvas;
            }
            set { _canvas = value; }
        }

        /// <summary>A canvas over the client area of the current section; its inner coordinates start at 0,0.</summary>
        internal RtfDrawingCanvas CreateCanvas()
        {
            var rc = ClientRectangle;
            return new RtfDrawingCanvas(CurrentSection)
            {
                Left = 0,
                Top = 0,
                Right = (float)rc.Width,
                Bottom = (float)rc.Height,
                GroupLeft = 0,
                GroupTop = 0,
                GroupRight = (float)rc.Width,
                GroupBottom = (float)rc.Height,
            };
        }

        /// <summary>Adds the current canvas to the current section (after the page break one asked for) when it holds
        /// shapes and is not there yet; with <paramref name="create"/> a new canvas follows.</summary>
        internal void AddCurrentCanvas(bool create)
        {
            if (_canvas != null && _canvas.Shapes.Count > 0 && !CurrentSection.Contains(_canvas))
                Add(_canvas);
            if (create)
                _canvas = null;
        }

        /// <summary>
        /// Ends the page: the current canvas joins the content and a new one begins. Unless <paramref name="light"/>,
        /// the next object added starts a new page (a page break is put before it).
        /// </summary>
        public void PageBreak(bool light = false)
        {
            AddCurrentCanvas(true);
            if (!light)
                _newPage = true;
        }

        /// <summary>Puts the page break a <see cref="PageBreak"/> asked for before the object about to be added.</summary>
        private void BeforeAdd(RtfObject obj)
        {
            // The first object opens page one, and each page break a new page: RtfPageAdded tells of both.
            bool first = !_pageAdded && !(obj is RtfSection);
            if (first)
                _pageAdded = true;
            if (!_newPage || obj is RtfSection)
            {
                if (first)
                    OnRtfPageAdded(new RtfPageAddedArgs(CurrentSection));
                return;
            }
            _newPage = false;
            CurrentSection.Add(new RtfPageBreak());
            // An empty paragraph between the break and a table keeps the table from following the break directly.
            if (obj is RtfTable)
                CurrentSection.Add(new RtfParagraph());
            OnRtfPageAdded(new RtfPageAddedArgs(CurrentSection));
        }

        #endregion

        #region merging

        /// <summary>Copies the fonts, colours, styles, list table and content of another document into this one.</summary>
        public void Merging(ElbeLioDocument other)
        {
            Merging(other, null);
        }

        /// <summary>
        /// Copies another document into this one: its fonts, colours and styles first (so the objects copied find them
        /// in this document's tables), its list table, then its content, into <paramref name="content"/> when given.
        /// </summary>
        public void Merging(ElbeLioDocument other, IRtfContent content)
        {
            foreach (RtfFont rtfFont in other.Inner.Fonts)
                SetFont(rtfFont.Font, false);
            foreach (RtfColor rtfColor in other.Inner.Colors)
                GetColorIndex(rtfColor.Color);
            foreach (RtfStyle rtfStyle in other.Inner.Styles)
                Inner.Styles.Add(rtfStyle);
            if (other.Inner.ListTable != null)
                Inner.ListTable = other.Inner.ListTable;
            other.AddCurrentCanvas(false);
            foreach (RtfObject rtfObject in other.Inner.Content)
            {
                if (content != null)
                    content.Add(rtfObject);
                else
                    Add(rtfObject);
            }
        }

        #endregion

        #region saving

        /// <summary>Writes the document to a stream in a file format (RTF, Open XML or text); the stream stays open.</summary>
        public void Save(Stream stream, FileFormat format)
        {
            AddCurrentCanvas(false);
            switch (format)
            {
                case FileFormat.OpenXml:
                    Inner.BeforeWrite(this);
                    using (var zip = new C1ZipFile(stream, true))
                        new OpenXmlWriter(this).Save(zip);
                    break;
                case FileFormat.Text:
                    SaveToText(stream);
                    break;
                default:
                    SaveToRtf(stream);
                    break;
            }
        }

        #endregion

        #region measuring

        /// <summary>The size of a text on one line, in points.</summary>
        public static Size MeasureString(string text, Font font)
        {
            return MeasureText(text, font);
        }

        /// <summary>The size of a text broken into lines of a width (points); a negative width does not break it.</summary>
        public static Size MeasureString(string text, Font font, double width)
        {
            if (width < 0)
                return MeasureText(text, font);
            if (font == null)
                return Size.Empty;
            using (var bitmap = new System.Drawing.Bitmap(1, 1))
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            using (System.Drawing.Font gdiFont = font)
            {
                graphics.PageUnit = System.Drawing.GraphicsUnit.Point;
                var size = graphics.MeasureString(text ?? string.Empty, gdiFont, (int)Math.Ceiling(width));
                return new Size(width, Math.Ceiling(size.Height));
            }
        }

        /// <summary>The spacing to add after each character so that a text fills a width (points); 0 when it fills it already.</summary>
        public static float MeasureExpand(string text, Font font, double width)
        {
            Size size = MeasureText(text, font);
            if (string.IsNullOrEmpty(text) || width <= size.Width)
                return 0f;
            return (float)(width - size.Width) / text.Length;
        }

        /// <summary>
        /// The font, sized so that a text on one line fills a width (points) to within 0.1 point where the measure
        /// allows: the text's width grows with the size, so each step scales the size by the width wanted over the
        /// width measured. The filters give and take GDI+ fonts.
        /// </summary>
        public static System.Drawing.Font MeasureFontSize(string text, System.Drawing.Font font, double width)
        {
            if (string.IsNullOrEmpty(text) || font == null || width <= 0)
                return font;
            Font result = font;
            // A measure that rounds may never come within 0.1 point; the bound stops the steps then.
            for (int i = 0; i < 20; i++)
            {
                double measured = MeasureText(text, result).Width;
                if (measured <= 0 || Math.Abs(width - measured) < 0.1)
                    break;
                var next = new Font(result.Name, result.Size * width / measured, result.Style);
                next.GdiCharSet = result.GdiCharSet;
                next.GdiVerticalFont = result.GdiVerticalFont;
                result = next;
            }
            return result;
        }

        #endregion
    }
}
