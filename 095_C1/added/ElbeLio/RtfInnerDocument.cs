using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;

namespace C1.ElbeLio.Objects
{
    /// <summary>
    /// The main section of a document: the first section, and the holder of the document's tables
    /// (fonts, colours, styles, lists, bookmarks, information). Read from a whole RTF document
    /// ({\rtf1 header tables, section words, content}) and written as one.
    /// </summary>
    internal partial class RtfInnerDocument : RtfSection
    {
        private readonly ElbeLioDocument _document;
        private readonly RtfFontCollection _fonts;
        private readonly RtfColorCollection _colors;
        private readonly RtfStyleCollection _styles;
        private readonly RtfBookmarkCollection _bookmarks;
        private RtfListTable _listTable;
        private RtfInfo _info;
        private int _version = 1;
        private string _generator;
        private CultureInfo _culture;
        private RtfSection _readSection;

        internal RtfInnerDocument(ElbeLioDocument document)
            : base(null)
        {
            _document = document;
            _fonts = new RtfFontCollection(this);
            _colors = new RtfColorCollection(this);
            _styles = new RtfStyleCollection(this);
            _bookmarks = new RtfBookmarkCollection();
            _culture = CultureInfo.InstalledUICulture;
        }

        #region object model

        /// <summary>The document this section is the main section of.</summary>
        public override ElbeLioDocument Document
        {
            get { return _document; }
        }

        /// <summary>The font table: the fonts the document's text uses, by number (\fN).</summary>
        internal RtfFontCollection Fonts
        {
            get { return _fonts; }
        }

        /// <summary>The colour table (\cfN, \cbN... count from 1 in it; 0 is the automatic colour).</summary>
        internal RtfColorCollection Colors
        {
            get { return _colors; }
        }

        internal RtfStyleCollection Styles
        {
            get { return _styles; }
        }

        /// <summary>The list definitions; null until the document has a list.</summary>
        internal RtfListTable ListTable
        {
            get { return _listTable; }
            set { _listTable = value; }
        }

        internal RtfBookmarkCollection Bookmarks
        {
            get { return _bookmarks; }
        }

        /// <summary>The document information (title, author, dates...).</summary>
        internal RtfInfo Info
        {
            get
            {
                if (_info == null)
                    _info = new RtfInfo(this);
                return _info;
            }
        }

        /// <summary>The RTF version (\rtfN).</summary>
        internal int Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>The application that made the document ({\*\generator ...}).</summary>
        internal string Generator
        {
            get { return _generator ?? string.Empty; }
            set { _generator = value; }
        }

        /// <summary>The culture (language) of the document's text.</summary>
        internal CultureInfo Culture
        {
            get { return _culture; }
            set { _culture = value ?? CultureInfo.InvariantCulture; }
        }

        #endregion

        #region RTF

        /// <summary>
        /// An element the reading object does not know: RTF readers skip what they don't
        /// understand, so it is left out of the model.
        /// </summary>
        internal static void RtfFormat(RtfReader reader)
        {
        }

        /// <summary>
        /// Reads a whole RTF document into the main section: the header tables and the
        /// content; a \sect starts a new section in the content.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            _readSection = this;
            base.Read(reader);
            _readSection = null;
        }

        internal override void OnSectionEnd(RtfReader reader)
        {
            // The next section takes its page from the one that ends, and stands in the main content.
            var section = new RtfSection(this);
            Add(section);
            section.Read(reader);
        }

        internal override bool ReadDestination(RtfReader reader, RtfGroupElement group)
        {
            if (!reader.Read(true, false))
                return true;
            switch (reader.Name)
            {
                case "rtf":
                    var num = reader.Element as RtfNumberElement;
                    if (num != null)
                        _version = num.Number;
                    return true;
                case "fonttbl":
                    // The file's table replaces the fonts entered so far (the new document's default font): its
                    // runs name its fonts by their numbers.
                    _fonts.Clear();
                    _fonts.Read(reader);
                    return true;
                case "colortbl":
                    _colors.Read(reader);
                    return true;
                case "stylesheet":
                    _styles.Read(reader);
                    return true;
                case "listtable":
                case "listoverridetable":
                    if (_listTable == null)
                        _listTable = new RtfListTable(this);
                    _listTable.Read(reader);
                    return true;
                case "info":
                    Info.Read(reader);
                    return true;
                case "generator":
                    var generator = new System.Text.StringBuilder();
                    int depth = reader.Depth;
                    while (reader.Read(true, true))
                    {
                        if (reader.IsClosedGroup && reader.Depth < depth)
                            break;
                        if (reader.ElementType == RtfElementType.TextAttribute)
                            generator.Append(reader.Value);
                    }
                    _generator = generator.ToString().Trim().TrimEnd(';');
                    return true;
            }
            reader.Repeat();
            return base.ReadDestination(reader, group);
        }

        /// <summary>Writes the whole document: {\rtf1, the tables, the section words and the content}.</summary>
        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteNumber("rtf", _version);
            writer.WriteName("ansi");
            writer.WriteNumber("ansicpg", 1252);
            writer.WriteNumber("deff", 0);
            if (_culture != null && _culture.LCID != CultureInfo.InvariantCulture.LCID)
                writer.WriteNumber("deflang", _culture.LCID);
            _fonts.Write(writer);
            _colors.Write(writer);
            if (_styles.Count > 0)
                _styles.Write(writer);
            if (_listTable != null && _listTable.Count > 0)
                _listTable.Write(writer);
            if (!string.IsNullOrEmpty(_generator))
            {
                writer.WriteStartSpecificGroup();
                writer.WriteName("generator");
                writer.WriteText(_generator);
                writer.WriteSemicolon();
                writer.WriteEndGroup();
            }
            if (_info != null)
                _info.Write(writer);
            writer.WriteNumber("paperw", (float)PageSize.Width);
            writer.WriteNumber("paperh", (float)PageSize.Height);
            writer.WriteNumber("margl", LeftMargin);
            writer.WriteNumber("margr", RightMargin);
            writer.WriteNumber("margt", TopMargin);
            writer.WriteNumber("margb", BottomMargin);
            base.Write(writer);
            writer.WriteEndGroup();
        }

        #endregion

        internal override void Reset()
        {
            base.Reset();
            _fonts.Clear();
            _colors.Clear();
            _styles.Clear();
        }
    }

    /// <summary>The font table of a document ({\fonttbl {\f0 ...;}...}): its fonts by number.</summary>
    internal class RtfFontCollection : RtfCollection
    {
        internal RtfFontCollection(RtfInnerDocument owner)
            : base(owner)
        {
        }

        public new RtfFont this[int index]
        {
            get { return (RtfFont)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>The place of the entry that matches a font, -1 when none does.</summary>
        public int IndexOf(Font font)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Matches(font))
                    return i;
            return -1;
        }

        /// <summary>The number (\fN) of the entry that matches a font, -1 when none does.</summary>
        internal int GetNumberByFont(Font font)
        {
            int index = IndexOf(font);
            return index < 0 ? -1 : this[index].Number;
        }

        /// <summary>The entry of the given number (\fN), null when there is none.</summary>
        internal RtfFont GetFontByNumber(int number)
        {
            foreach (RtfFont font in this)
                if (font.Number == number)
                    return font;
            return null;
        }

        /// <summary>Reads the table's entries ({\fN ... name;} each, or bare entries ended by ';') to the end of its group.</summary>
        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;
            while (reader.Read(true, false))
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.OrdinaryGroup:
                    case RtfElementType.SpecificGroup:
                        var group = (RtfGroupElement)reader.Element;
                        if (group.Closed)
                        {
                            if (depth > reader.Depth)
                                return;
                            break;
                        }
                        var entry = new RtfFont();
                        entry.Read(reader);
                        Add(entry);
                        break;
                    case RtfElementType.NumberAttribure:
                        if (reader.Name == "f")
                        {
                            // An entry without its own group: it ends with its ';'.
                            reader.Repeat();
                            var bare = new RtfFont();
                            bare.Read(reader);
                            Add(bare);
                        }
                        break;
                }
            }
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("fonttbl");
            foreach (RtfFont font in this)
                font.Write(writer);
            writer.WriteEndGroup();
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
        }

        public override RtfCollection Clone(RtfObject owner)
        {
            var document = owner as RtfInnerDocument;
            if (document == null)
                throw new FormatException("The owner is RTF document main section only.");
            var clone = document.Fonts;
            clone.Clear();
            foreach (RtfFont font in this)
                clone.Add(font.Clone());
            return clone;
        }

        internal override bool OnValidate(RtfObject obj)
        {
            if (!(obj is RtfFont))
                throw new ArgumentException("Need RTF font object.");
            return base.OnValidate(obj);
        }
    }
}
