using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using C1.ElbeLio.Objects;
using Rect = C1.Win.Interop.Rect;
using Size = C1.Win.Interop.Size;

namespace C1.ElbeLio
{
    // The members this part shares with 075's ElbeLioDocument (the theme colours, the alignment, list and indent state,
    // the RTF/XML format checks, the statistics, the border style words, the colour names, indexes and tints) are read
    // from 075's file by the project's step (ElbeLioSource with Members).
    /// <summary>
    /// The document's model: its main section (which holds the font, colour and style tables),
    /// the current section and the state the model objects read and write with (alignment, list
    /// level, indents, colour schemas); RTF text in and out.
    /// </summary>
    internal partial class ElbeLioDocument : IRtfContent, IEnumerable
    {
        private RtfInnerDocument _mainSection;
        private RtfSection _section;
        private RtfHorizontalAlignment _alignment = RtfHorizontalAlignment.Undefined;
        private int _listLevel;
        private int _listId;
        private float _indentLeft;
        private float _indentRight;
        private float _indentListLevel = 36;
        private CultureInfo _defaultCulture = CultureInfo.InstalledUICulture;
        private readonly Dictionary<string, Color[]> _colorSchemas = new Dictionary<string, Color[]>();
        private bool _shapesWord2007Compatible = true;

        #region sections

        /// <summary>The main section: the first section and the holder of the document's tables.</summary>
        internal RtfInnerDocument Inner
        {
            get
            {
                if (_mainSection == null)
                    InitMainSection();
                return _mainSection;
            }
        }

        public RtfSection MainSection
        {
            get { return Inner; }
        }

        /// <summary>The section objects are added to now.</summary>
        public RtfSection CurrentSection
        {
            get { return _section ?? Inner; }
            internal set { _section = value; }
        }

        private void InitMainSection()
        {
            _section = _mainSection = new RtfInnerDocument(this);
            // Black and white take the first two places of the colour table.
            GetColorIndex(Color.FromArgb(255, 0, 0, 0));
            GetColorIndex(Color.FromArgb(255, 255, 255, 255));
            // The styles every new document carries: normal paragraph, default paragraph font,
            // normal table and no list.
            var normal = new RtfParagraphStyle(_mainSection.Styles);
            normal.Name = "Normal";
            _mainSection.Styles.Add(normal);
            var defaultFont = new RtfCharacterStyle(_mainSection.Styles);
            defaultFont.Name = "DefaultParagraphFont";
            defaultFont.Title = "Default Paragraph Font";
            defaultFont.Priority = 1;
            _mainSection.Styles.Add(defaultFont);
            var normalTable = new RtfTableStyle(_mainSection.Styles);
            normalTable.Name = "TableNormal";
            normalTable.Title = "Normal Table";
            normalTable.Priority = 99;
            normalTable.Cell.LeftPadding = 5.4f;
            normalTable.Cell.RightPadding = 5.4f;
            _mainSection.Styles.Add(normalTable);
            var noList = new RtfListStyle(_mainSection.Styles);
            noList.Name = "NoList";
            noList.Title = "No List";
            noList.Priority = 99;
            _mainSection.Styles.Add(noList);
        }

        /// <summary>The page size of the current section, in points.</summary>
        public SizeF PageSize
        {
            get
            {
                var size = CurrentSection.PageSize;
                return new SizeF((float)size.Width, (float)size.Height);
            }
            set { CurrentSection.PageSize = new Size(value.Width, value.Height); }
        }

        /// <summary>The part of the current section's page inside its margins, in points.</summary>
        public RectangleF ClientRectangle
        {
            get
            {
                var rc = CurrentSection.ClientRectangle;
                return new RectangleF((float)rc.X, (float)rc.Y, (float)rc.Width, (float)rc.Height);
            }
        }

        /// <summary>The information of the document (title, author...).</summary>
        public IC1WordInfo Info
        {
            get { return Inner.Info; }
        }

        /// <summary>The application that made the document.</summary>
        public string Creator
        {
            get { return Inner.Generator; }
            set { Inner.Generator = value; }
        }

        /// <summary>Shapes are written in the Word 2007 form rather than Word 2010's.</summary>
        public bool ShapesWord2007Compatible
        {
            get { return _shapesWord2007Compatible; }
            set { _shapesWord2007Compatible = value; }
        }

        #endregion

        #region content (IRtfContent)

        public RtfObject Current
        {
            get { return CurrentSection.Current; }
        }

        public int Count
        {
            get { return Inner.Count; }
        }

        /// <summary>Adds an object to the current section (a section added becomes the current one).</summary>
        public void Add(RtfObject obj)
        {
            var section = obj as RtfSection;
            if (section != null)
            {
                Inner.Add(section);
                _section = section;
                // A section that starts with a break starts a new page.
                if (section.SectionBreak != RtfSectionBreak.None)
                    OnRtfPageAdded(new RtfPageAddedArgs(section));
                return;
            }
            BeforeAdd(obj);
            CurrentSection.Add(obj);
        }

        public IEnumerator GetEnumerator()
        {
            return Inner.GetEnumerator();
        }

        public void Clear()
        {
            Inner.Clear();
            _section = _mainSection;
        }

        #endregion

        #region RTF text

        /// <summary>Reads RTF text (7-bit: other characters come as RTF escapes) into the main section.</summary>
        public void ParseRtfText(string text)
        {
            using (var stream = new MemoryStream(Encoding.ASCII.GetBytes(text), false))
            using (var reader = new RtfReader(this, stream))
                Inner.Read(reader);
        }

        /// <summary>The document as RTF text.</summary>
        public string ToRtfText()
        {
            Inner.BeforeWrite(this);
            return Inner.ToString();
        }

        /// <summary>Replaces the content by the RTF document read from a stream.</summary>
        public void LoadFromRtf(Stream stream)
        {
            Inner.Clear();
            using (var reader = new RtfReader(this, stream))
                Inner.Read(reader);
        }

        /// <summary>Writes the document as RTF to a stream, which stays open.</summary>
        internal void SaveToRtf(Stream stream)
        {
            Inner.BeforeWrite(this);
            using (var writer = new RtfWriter(this, stream, false))
                Inner.Write(writer);
        }

        /// <summary>Writes the document's text to a stream.</summary>
        public void SaveToText(Stream stream)
        {
            Inner.BeforeWrite(this);
            var writer = new StreamWriter(stream, Encoding.UTF8);
            Inner.Write(writer);
            writer.Flush();
        }

        /// <summary>The size of a text in a font, in points.</summary>
        internal static Size MeasureText(string text, Font font)
        {
            using (var bitmap = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.PageUnit = GraphicsUnit.Point;
                var size = g.MeasureString(text ?? string.Empty, font, PointF.Empty, StringFormat.GenericTypographic);
                return new Size(size.Width, size.Height);
            }
        }

        /// <summary>The installed culture of a Windows language number; the UI culture when none is.</summary>
        internal static CultureInfo GetCultureInfo(int langId)
        {
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
                if (culture.LCID == langId)
                    return culture;
            return CultureInfo.CurrentUICulture;
        }

        #endregion

        #region colours

        /// <summary>The place of a colour in the colour table, added when it is not there; -1 for a transparent colour.</summary>
        internal int GetColorIndex(Color clr)
        {
            if (RtfColor.IsTransparent(clr))
                return -1;
            var colors = Inner.Colors;
            int count = colors.Count;
            for (int i = 0; i < count; i++)
            {
                var color = colors[i].Color;
                if (color.A == clr.A && color.R == clr.R && color.G == clr.G && color.B == clr.B)
                    return i;
            }
            colors.Add(new RtfColor(clr));
            return count;
        }

        /// <summary>The colour at a place of the colour table; black for a place out of it.</summary>
        internal Color GetColorByIndex(int index)
        {
            var colors = Inner.Colors;
            if (index >= 0 && index < colors.Count)
                return colors[index].Color;
            return Color.FromArgb(255, 0, 0, 0);
        }

        #endregion
    }
}
