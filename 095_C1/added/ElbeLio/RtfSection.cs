using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Rect = C1.Win.Interop.Rect;
using Size = C1.Win.Interop.Size;

namespace C1.ElbeLio.Objects
{
    /// <summary>
    /// The content of a section: what a section holds in order (paragraphs, tables, nested
    /// sections...). Loose inline objects are written inside paragraphs (RtfContent.Write).
    /// </summary>
    internal class RtfSectionContent : RtfContent
    {
        internal RtfSectionContent(RtfSection owner)
            : base(owner)
        {
        }

        public override RtfCollection Clone(RtfObject owner)
        {
            var clone = new RtfSectionContent((RtfSection)owner);
            for (int i = 0; i < Count; i++)
                clone.Add(this[i].Clone());
            return clone;
        }
    }

    /// <summary>
    /// A section of the document: its page (size, margins, columns, header and footer distances,
    /// page borders, the kind of break that starts it), its header and footer and its content.
    /// In RTF the section words (\paperw, \margl, \cols, \sbk..., \headery...) stand before the
    /// content; \sect ends a section.
    /// </summary>
    internal class RtfSection : RtfBorderObject, IRtfContent, IRtfContainer, IEnumerable, IDocumentContent, IContent
    {
        /// <summary>The page size when none is given: A4, in points.</summary>
        private static readonly Size DefaultPageSize = new Size(595.3, 841.9);

        private RtfSectionContent _content;
        private Size _pageSize;
        private float _leftMargin = 90;
        private float _topMargin = 72;
        private float _rightMargin = 90;
        private float _bottomMargin = 72;
        private float _headerY = 36;
        private float _footerY = 36;
        private float _columnsX = 36;
        private RtfColumnCollection _columns;
        private int _currentColumn = -1;
        private RtfSectionBreak _sectionBreak = RtfSectionBreak.Default;
        private RtfHeader _header;
        private RtfFooter _footer;

        internal RtfSection()
            : this(null)
        {
        }

        internal RtfSection(RtfObject owner)
            : base(owner)
        {
            _content = new RtfSectionContent(this);
            _columns = new RtfColumnCollection(this);
            var section = owner as RtfSection;
            _pageSize = section != null ? section.PageSize : DefaultPageSize;
            if (section != null)
            {
                _leftMargin = section.LeftMargin;
                _topMargin = section.TopMargin;
                _rightMargin = section.RightMargin;
                _bottomMargin = section.BottomMargin;
            }
        }

        #region object model

        /// <summary>The objects of the section, in order.</summary>
        public RtfContent Content
        {
            get { return _content; }
        }

        public RtfObject Current
        {
            get { return _content.Current; }
        }

        public int Count
        {
            get { return _content.Count; }
        }

        public void Add(RtfObject obj)
        {
            _content.Add(obj);
        }

        public bool Contains(RtfObject obj)
        {
            return _content.Contains(obj);
        }

        public void Clear()
        {
            _content.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _content.GetEnumerator();
        }

        public override bool IsEmpty
        {
            get { return false; }
        }

        /// <summary>The page size in points.</summary>
        public Size PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; }
        }

        public float LeftMargin
        {
            get { return _leftMargin; }
            set { _leftMargin = value; }
        }

        public float TopMargin
        {
            get { return _topMargin; }
            set { _topMargin = value; }
        }

        public float RightMargin
        {
            get { return _rightMargin; }
            set { _rightMargin = value; }
        }

        public float BottomMargin
        {
            get { return _bottomMargin; }
            set { _bottomMargin = value; }
        }

        /// <summary>The part of the page inside the margins, in points.</summary>
        public Rect ClientRectangle
        {
            get
            {
                double width = Math.Max(0, _pageSize.Width - _leftMargin - _rightMargin);
                double height = Math.Max(0, _pageSize.Height - _topMargin - _bottomMargin);
                return new Rect(_leftMargin, _topMargin, width, height);
            }
        }

        /// <summary>The distance of the header from the page's top edge (\headery), in points.</summary>
        public float HeaderY
        {
            get { return _headerY; }
            set { _headerY = value; }
        }

        /// <summary>The distance of the footer from the page's bottom edge (\footery), in points.</summary>
        public float FooterY
        {
            get { return _footerY; }
            set { _footerY = value; }
        }

        /// <summary>The text columns of the section's pages (none: one column).</summary>
        public RtfColumnCollection Columns
        {
            get { return _columns; }
        }

        /// <summary>The space between text columns (\colsx), in points.</summary>
        public float ColumnsX
        {
            get { return _columnsX; }
            set { _columnsX = value; }
        }

        /// <summary>The break that starts the section (\sbkpage, \sbkodd, \sbkeven, \sbknone).</summary>
        public RtfSectionBreak SectionBreak
        {
            get { return _sectionBreak; }
            set { _sectionBreak = value; }
        }

        /// <summary>Whether the section starts on a new page (a continuous section, \sbknone, does not).</summary>
        public bool AutoNewPage
        {
            get { return _sectionBreak != RtfSectionBreak.None; }
            set { _sectionBreak = value ? RtfSectionBreak.Default : RtfSectionBreak.None; }
        }

        /// <summary>The table of contents the section holds, null when it holds none.</summary>
        public RtfTocField TocField { get; set; }

        /// <summary>The page header, made when it is first asked for.</summary>
        public RtfHeader Header
        {
            get
            {
                if (_header == null)
                    _header = new RtfHeader(this);
                return _header;
            }
        }

        /// <summary>The page footer, made when it is first asked for.</summary>
        public RtfFooter Footer
        {
            get
            {
                if (_footer == null)
                    _footer = new RtfFooter(this);
                return _footer;
            }
        }

        #endregion

        #region RTF

        /// <summary>Takes a section word (page size, margins, columns, break, header/footer distance); false for other words.</summary>
        bool IRtfContainer.IsAttribure(RtfReader reader)
        {
            return ReadSectionWord(reader);
        }

        internal bool ReadSectionWord(RtfReader reader)
        {
            var num = reader.Element as RtfNumberElement;
            int value = num != null ? num.Number : 0;
            switch (reader.Name)
            {
                case "paperw":
                case "pgwsxn":
                    _pageSize = new Size(value / 20.0, _pageSize.Height);
                    return true;
                case "paperh":
                case "pghsxn":
                    _pageSize = new Size(_pageSize.Width, value / 20.0);
                    return true;
                case "margl":
                case "marglsxn":
                    _leftMargin = value / 20f;
                    return true;
                case "margr":
                case "margrsxn":
                    _rightMargin = value / 20f;
                    return true;
                case "margt":
                case "margtsxn":
                    _topMargin = value / 20f;
                    return true;
                case "margb":
                case "margbsxn":
                    _bottomMargin = value / 20f;
                    return true;
                case "headery":
                    _headerY = value / 20f;
                    return true;
                case "footery":
                    _footerY = value / 20f;
                    return true;
                case "cols":
                    _columns.Clear();
                    for (int i = 0; i < value && value > 1; i++)
                        _columns.Add(new RtfColumn());
                    return true;
                case "colno":
                    // The words of column N follow (1-based).
                    while (_columns.Count < value)
                        _columns.Add(new RtfColumn());
                    _currentColumn = value - 1;
                    return true;
                case "colw":
                    if (_currentColumn >= 0 && _currentColumn < _columns.Count)
                        _columns[_currentColumn].WidthInternal = value / 20f;
                    return true;
                case "colsr":
                    if (_currentColumn >= 0 && _currentColumn < _columns.Count)
                        _columns[_currentColumn].RightSpacing = value / 20f;
                    return true;
                case "colsx":
                    _columnsX = value / 20f;
                    return true;
                case "sbknone":
                    _sectionBreak = RtfSectionBreak.None;
                    return true;
                case "sbkpage":
                case "sbkcol":
                    _sectionBreak = RtfSectionBreak.Default;
                    return true;
                case "sbkodd":
                    _sectionBreak = RtfSectionBreak.Odd;
                    return true;
                case "sbkeven":
                    _sectionBreak = RtfSectionBreak.Even;
                    return true;
                case "sectd":
                case "landscape":
                case "lndscpsxn":
                case "pgnstarts":
                case "linex":
                case "endnhere":
                case "sectlinegrid":
                case "sectdefaultcl":
                case "sftnbj":
                    return true;
                case "pgbrdrt":
                case "pgbrdrl":
                case "pgbrdrb":
                case "pgbrdrr":
                    ReadBorder(reader, reader.Name);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the section from the reader's element: section words, the header and footer
        /// groups and the content, to the end of the enclosing group or to \sect.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;
            RtfParagraphContent paragraphContent = null;
            while (reader.Read(false, false))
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
                            continue;
                        }
                        if (ReadDestination(reader, group))
                            continue;
                        continue;
                    case RtfElementType.NameAttribure:
                    case RtfElementType.NumberAttribure:
                        if (reader.Name == "sect")
                        {
                            // The section ends; the next one goes on with its page.
                            paragraphContent = null;
                            OnSectionEnd(reader);
                            continue;
                        }
                        if (ReadSectionWord(reader))
                            continue;
                        break;
                }
                if (RtfContent.Read(reader, this, ref paragraphContent))
                    continue;
            }
        }

        /// <summary>Called at \sect; the main document starts a new section there.</summary>
        internal virtual void OnSectionEnd(RtfReader reader)
        {
        }

        /// <summary>
        /// Reads a group that is a destination of the section (header, footer, or an unknown
        /// "{\*" group, which is skipped); false for other groups, whose content is the section's.
        /// </summary>
        internal virtual bool ReadDestination(RtfReader reader, RtfGroupElement group)
        {
            if (!reader.Read(false, false))
                return true;
            switch (reader.Name)
            {
                case "header":
                case "headerl":
                case "headerr":
                case "headerf":
                    Header.Read(reader);
                    return true;
                case "footer":
                case "footerl":
                case "footerr":
                case "footerf":
                    Footer.Read(reader);
                    return true;
            }
            if (group is RtfSpecificGroupElement && !IsContentDestination(reader.Name))
            {
                // An ignorable destination this model does not read.
                RtfContent.GroupIgnore(reader);
                return true;
            }
            reader.Repeat();
            return false;
        }

        /// <summary>The "{\*" destinations that hold content the model reads (bookmarks, shapes, lists' text).</summary>
        private static bool IsContentDestination(string name)
        {
            switch (name)
            {
                case "bkmkstart":
                case "bkmkend":
                case "shppict":
                case "listtext":
                case "fldinst":
                case "shpinst":
                    return true;
            }
            return false;
        }

        /// <summary>Writes the section words, the header and footer, then the content.</summary>
        internal override void Write(RtfWriter writer)
        {
            WriteSectionWords(writer);
            if (_header != null && _header.Count > 0)
                _header.Write(writer);
            if (_footer != null && _footer.Count > 0)
                _footer.Write(writer);
            _content.Write(writer);
        }

        internal void WriteSectionWords(RtfWriter writer)
        {
            writer.WriteName("sectd");
            writer.WriteNumber("pgwsxn", (float)_pageSize.Width);
            writer.WriteNumber("pghsxn", (float)_pageSize.Height);
            writer.WriteNumber("marglsxn", _leftMargin);
            writer.WriteNumber("margrsxn", _rightMargin);
            writer.WriteNumber("margtsxn", _topMargin);
            writer.WriteNumber("margbsxn", _bottomMargin);
            writer.WriteNumber("headery", _headerY);
            writer.WriteNumber("footery", _footerY);
            if (_columns.Count > 1)
            {
                writer.WriteNumber("cols", _columns.Count);
                writer.WriteNumber("colsx", _columnsX);
                for (int i = 0; i < _columns.Count; i++)
                {
                    var column = _columns[i];
                    if (column.Width == -1f)
                        continue;
                    writer.WriteNumber("colno", i + 1);
                    writer.WriteNumber("colw", column.Width);
                    writer.WriteNumber("colsr", column.RightSpacing);
                }
            }
            switch (_sectionBreak)
            {
                case RtfSectionBreak.None:
                    writer.WriteName("sbknone");
                    break;
                case RtfSectionBreak.Odd:
                    writer.WriteName("sbkodd");
                    break;
                case RtfSectionBreak.Even:
                    writer.WriteName("sbkeven");
                    break;
            }
            WriteBorder(writer, "pgbrdrt");
            WriteBorder(writer, "pgbrdrl");
            WriteBorder(writer, "pgbrdrb");
            WriteBorder(writer, "pgbrdrr");
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
            _content.Write(writer);
        }

        internal override void Read(TextReader reader)
        {
            // Each line of the text is a paragraph.
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var paragraph = new RtfParagraph(this);
                paragraph.Add(new RtfString(line));
                _content.Add(paragraph);
            }
        }

        internal override void Write(TextWriter writer)
        {
            _content.Write(writer);
        }

        #endregion

        internal override void Reset()
        {
            base.Reset();
            _content.Clear();
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            if (_header != null)
                _header.BeforeWrite(document);
            if (_footer != null)
                _footer.BeforeWrite(document);
            _content.BeforeWrite(document);
            base.BeforeWrite(document);
        }

        public override RtfObject Clone()
        {
            var clone = (RtfSection)base.Clone();
            clone._content = (RtfSectionContent)_content.Clone(clone);
            clone._columns = new RtfColumnCollection(clone);
            _columns.Clone(clone);
            clone._header = null;
            clone._footer = null;
            return clone;
        }
    }

    /// <summary>A text column of a section's pages: its width and the space on its right, in points.</summary>
    internal class RtfColumn : RtfObject
    {
        private float _width = -1f;
        private float _rightSpacing;

        internal RtfColumn()
        {
        }

        /// <summary>The column width; -1 when the columns share the page equally.</summary>
        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        internal float WidthInternal
        {
            get { return _width; }
            set { _width = value; }
        }

        public float RightSpacing
        {
            get { return _rightSpacing; }
            set { _rightSpacing = value; }
        }

        internal override void Read(RtfReader reader)
        {
        }

        internal override void Write(RtfWriter writer)
        {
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
    }

    /// <summary>The text columns of a section (written by the section with its words).</summary>
    internal class RtfColumnCollection : RtfCollection
    {
        internal RtfColumnCollection(RtfSection owner)
            : base(owner)
        {
        }

        public new RtfColumn this[int index]
        {
            get { return (RtfColumn)base[index]; }
            set { base[index] = value; }
        }

        internal override void Read(RtfReader reader)
        {
        }

        internal override void Write(RtfWriter writer)
        {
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

        /// <summary>Fills the given section's columns with copies of these and returns them.</summary>
        public override RtfCollection Clone(RtfObject owner)
        {
            var section = owner as RtfSection;
            if (section == null)
                throw new FormatException("The owner is RTF section only.");
            var clone = section.Columns;
            clone.Clear();
            for (int i = 0; i < Count; i++)
                clone.Add(this[i].Clone());
            return clone;
        }

        internal override bool OnValidate(RtfObject obj)
        {
            if (!(obj is RtfColumn))
                throw new ArgumentException("Need RTF column object.");
            return base.OnValidate(obj);
        }
    }
}
