using System;
using System.Collections;
using System.IO;
using System.Xml;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace C1.ElbeLio.Objects
{
    /// <summary>
    /// A cell of a table row: its definition (RTF \cl* words ended by \cellxN: merging, vertical
    /// alignment, text flow, paddings, borders, shading, preferred width, right boundary) and its
    /// content (paragraphs and nested tables, ended by \cell, \nestcell in a nested table).
    /// A cell covered by a merge is not visible: its MergedCell is the cell that covers it.
    /// </summary>
    internal class RtfCell : RtfDiagonalObject, IRtfContent
    {
        private RtfInnerContent _content;
        private float _width;
        private float _widthInternal;
        private float _rightInternal;
        private RtfMergeCellType _merge;
        private RtfMergeCellType _readMerge;
        private int _mergedRows = 1;
        private int _mergedColumns = 1;
        private RtfCell _mergedCell;
        private ContentAlignment _alignment = ContentAlignment.TopLeft;
        private RtfTextFlow _textFlow = RtfTextFlow.LeftToRight;
        private float _leftPadding;
        private float _topPadding;
        private float _rightPadding;
        private float _bottomPadding;
        private bool _completed;

        internal RtfCell(RtfObject owner)
            : base(owner)
        {
            _content = new RtfInnerContent(this);
        }

        #region object model

        /// <summary>The row of the cell (the owner of the cell collection).</summary>
        public RtfRow Row
        {
            get { return Owner == null ? null : Owner.Owner as RtfRow; }
        }

        public RtfTable Table
        {
            get { return Row == null ? null : Row.Table; }
        }

        /// <summary>The column of the cell in its row.</summary>
        public int Index
        {
            get
            {
                var cells = Owner as RtfCollection;
                return cells == null ? -1 : cells.IndexOf(this);
            }
        }

        /// <summary>The paragraphs and tables of the cell.</summary>
        public RtfInnerContent Content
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

        public IEnumerator GetEnumerator()
        {
            return _content.GetEnumerator();
        }

        public override bool IsEmpty
        {
            get { return false; }
        }

        /// <summary>The width of the cell in points: the one set, else the one its boundaries give.</summary>
        public float Width
        {
            get { return _width > 0 ? _width : _widthInternal; }
            set { _width = value; }
        }

        /// <summary>True when a width was set for the cell (it keeps it when the table is laid out).</summary>
        internal bool IsFixedWidth
        {
            get { return _width > 0; }
        }

        /// <summary>The width the cell's boundaries give, in points.</summary>
        internal float WidthInternal
        {
            get { return _widthInternal; }
            set { _widthInternal = value; }
        }

        /// <summary>The right boundary of the cell from the row's left edge (\cellx), in points.</summary>
        internal float RightInternal
        {
            get { return _rightInternal; }
            set { _rightInternal = value; }
        }

        /// <summary>The cell's place in a merge.</summary>
        public RtfMergeCellType Merge
        {
            get { return _merge; }
            set { _merge = value; }
        }

        /// <summary>The merge the RTF definition gave (\clmgf, \clmrg, \clvmgf, \clvmrg).</summary>
        internal RtfMergeCellType ReadMerge
        {
            get { return _readMerge; }
        }

        public int MergedRows
        {
            get { return _mergedRows; }
        }

        public int MergedColumns
        {
            get { return _mergedColumns; }
        }

        /// <summary>The cell whose merge covers this one, null when none does.</summary>
        public RtfCell MergedCell
        {
            get { return _mergedCell; }
        }

        /// <summary>False for a cell covered by another cell's merge.</summary>
        public bool IsVisible
        {
            get { return _mergedCell == null; }
        }

        public bool IsMerged
        {
            get { return _merge != RtfMergeCellType.None; }
        }

        /// <summary>Where the content sits in the cell (the vertical part is \clvertal*).</summary>
        public ContentAlignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; }
        }

        public RtfTextFlow TextFlow
        {
            get { return _textFlow; }
            set { _textFlow = value; }
        }

        public float LeftPadding
        {
            get { return _leftPadding; }
            set { _leftPadding = value; }
        }

        public float TopPadding
        {
            get { return _topPadding; }
            set { _topPadding = value; }
        }

        public float RightPadding
        {
            get { return _rightPadding; }
            set { _rightPadding = value; }
        }

        public float BottomPadding
        {
            get { return _bottomPadding; }
            set { _bottomPadding = value; }
        }

        /// <summary>True when the cell's content was read to its \cell.</summary>
        internal bool IsCompleted
        {
            get { return _completed; }
        }

        #endregion

        #region merging

        /// <summary>Makes the cell cover the given numbers of rows and columns from itself.</summary>
        internal void SetMerged(int rows, int columns)
        {
            SetMerged(rows, columns, true);
        }

        /// <summary>
        /// Makes the cell cover the given numbers of rows and columns from itself: the covered
        /// cells are hidden behind it (with <paramref name="hide"/>), the cell's Merge tells the
        /// directions.
        /// </summary>
        internal void SetMerged(int rows, int columns, bool hide)
        {
            _mergedRows = Math.Max(1, rows);
            _mergedColumns = Math.Max(1, columns);
            if (_mergedRows > 1 && _mergedColumns > 1)
                _merge = RtfMergeCellType.BothFirst;
            else if (_mergedRows > 1)
                _merge = RtfMergeCellType.VerticalFirst;
            else if (_mergedColumns > 1)
                _merge = RtfMergeCellType.HorizontalFirst;
            else
                _merge = RtfMergeCellType.None;
            var table = Table;
            var row = Row;
            if (!hide || table == null || row == null)
                return;
            int first = row.Index;
            int column = Index;
            for (int r = first; r < first + _mergedRows && r < table.Rows.Count; r++)
            {
                for (int c = column; c < column + _mergedColumns; c++)
                {
                    if (r == first && c == column)
                        continue;
                    var cell = table[r, c];
                    if (cell == null)
                        continue;
                    cell._mergedCell = this;
                    cell._mergedRows = cell._mergedColumns = 1;
                    cell._merge = r == first ? RtfMergeCellType.HorizontalPrevious
                        : (c == column ? RtfMergeCellType.VerticalPrevious : RtfMergeCellType.BothPrevious);
                }
            }
        }

        #endregion

        #region RTF

        /// <summary>
        /// Reads the cell's definition from its first \cl word to its \cellx, which stays the
        /// reader's element.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            int preferredType = 0;
            float preferredWidth = 0;
            do
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.NameAttribure:
                    case RtfElementType.NumberAttribure:
                        string name = reader.Name;
                        var num = reader.Element as RtfNumberElement;
                        int value = num != null ? num.Number : 0;
                        switch (name)
                        {
                            case "cellx":
                                _rightInternal = value / 20f;
                                var cells = Owner as RtfCollection;
                                int index = cells == null ? -1 : cells.IndexOf(this);
                                if (index < 0 && cells != null)
                                    index = cells.Count;
                                float left = index > 0 ? ((RtfCell)cells[index - 1]).RightInternal
                                    : (Row != null ? Row.Left : 0);
                                _widthInternal = _rightInternal - left;
                                if (preferredType == 3 && preferredWidth > 0)
                                    _width = preferredWidth;
                                return;
                            case "clmgf":
                                _readMerge = _readMerge == RtfMergeCellType.VerticalFirst ? RtfMergeCellType.BothFirst : RtfMergeCellType.HorizontalFirst;
                                break;
                            case "clmrg":
                                _readMerge = RtfMergeCellType.HorizontalPrevious;
                                break;
                            case "clvmgf":
                                _readMerge = _readMerge == RtfMergeCellType.HorizontalFirst ? RtfMergeCellType.BothFirst : RtfMergeCellType.VerticalFirst;
                                break;
                            case "clvmrg":
                                _readMerge = RtfMergeCellType.VerticalPrevious;
                                break;
                            case "clvertalt":
                                _alignment = ContentAlignment.TopLeft;
                                break;
                            case "clvertalc":
                                _alignment = ContentAlignment.MiddleLeft;
                                break;
                            case "clvertalb":
                                _alignment = ContentAlignment.BottomLeft;
                                break;
                            case "cltxlrtb":
                                _textFlow = RtfTextFlow.LeftToRight;
                                break;
                            case "cltxtbrl":
                            case "cltxtbrlv":
                                _textFlow = RtfTextFlow.TopToBottom;
                                break;
                            case "cltxbtlr":
                                _textFlow = RtfTextFlow.BottomToTop;
                                break;
                            case "clpadl":
                                _leftPadding = value / 20f;
                                break;
                            case "clpadt":
                                _topPadding = value / 20f;
                                break;
                            case "clpadr":
                                _rightPadding = value / 20f;
                                break;
                            case "clpadb":
                                _bottomPadding = value / 20f;
                                break;
                            case "clwWidth":
                                preferredWidth = value / 20f;
                                break;
                            case "clftsWidth":
                                preferredType = value;
                                break;
                            case "clbrdrt":
                            case "clbrdrl":
                            case "clbrdrb":
                            case "clbrdrr":
                            case "cldglu":
                            case "cldgll":
                                ReadBorder(reader, name);
                                break;
                            default:
                                if (ReadFilling(reader) || ReadPattern(reader))
                                    break;
                                if (!name.StartsWith("cl", StringComparison.Ordinal))
                                {
                                    // Not a word of the cell's definition: the caller reads it.
                                    reader.Repeat();
                                    return;
                                }
                                break;
                        }
                        break;
                }
            }
            while (reader.Read(false, false));
        }

        /// <summary>
        /// Reads the cell's content from the reader's element to the cell's end (\cell or
        /// \nestcell, which stays the reader's element); a row end (\row, \trowd,
        /// \nesttableprops) met before it ends the content too, the cell is then not completed.
        /// </summary>
        internal void ReadContent(RtfReader reader)
        {
            RtfParagraphContent paragraphContent = null;
            _completed = false;
            // The element the reader stands on is the first of the content.
            reader.Repeat();
            while (reader.Read(false, false))
            {
                if (reader.ElementType == RtfElementType.NameAttribure || reader.ElementType == RtfElementType.NumberAttribure)
                {
                    switch (reader.Name)
                    {
                        case "cell":
                        case "nestcell":
                            _completed = true;
                            return;
                        case "row":
                        case "nestrow":
                        case "trowd":
                        case "nesttableprops":
                            return;
                    }
                }
                if (RtfContent.Read(reader, this, ref paragraphContent))
                    continue;
            }
        }

        /// <summary>Writes the cell's content and its end (\cell, \nestcell in a nested table).</summary>
        internal void WriteContent(RtfWriter writer)
        {
            bool nested = GetCountOwners(typeof(RtfCell)) > 0;
            if (_content.Count == 0)
            {
                writer.WriteName("pard");
                writer.WriteName("intbl");
                if (nested)
                    writer.WriteNumber("itap", GetCountOwners(typeof(RtfCell)) + 1);
            }
            else
                _content.Write(writer);
            writer.WriteName(nested ? "nestcell" : "cell");
        }

        /// <summary>Writes the cell's definition, ended by its right boundary (\cellx, in twips).</summary>
        internal override void Write(RtfWriter writer)
        {
            switch (_merge)
            {
                case RtfMergeCellType.HorizontalFirst:
                    writer.WriteName("clmgf");
                    break;
                case RtfMergeCellType.VerticalFirst:
                    writer.WriteName("clvmgf");
                    break;
                case RtfMergeCellType.BothFirst:
                    writer.WriteName("clmgf");
                    writer.WriteName("clvmgf");
                    break;
                case RtfMergeCellType.HorizontalPrevious:
                    writer.WriteName("clmrg");
                    break;
                case RtfMergeCellType.VerticalPrevious:
                    writer.WriteName("clvmrg");
                    break;
                case RtfMergeCellType.BothPrevious:
                    writer.WriteName("clmrg");
                    writer.WriteName("clvmrg");
                    break;
            }
            // The vertical alignment is always written: it starts the definition with a \cl word.
            switch (_alignment)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    writer.WriteName("clvertalc");
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    writer.WriteName("clvertalb");
                    break;
                default:
                    writer.WriteName("clvertalt");
                    break;
            }
            WriteBorders(writer);
            WriteFilling(writer);
            switch (_textFlow)
            {
                case RtfTextFlow.TopToBottom:
                    writer.WriteName("cltxtbrl");
                    break;
                case RtfTextFlow.BottomToTop:
                    writer.WriteName("cltxbtlr");
                    break;
                default:
                    writer.WriteName("cltxlrtb");
                    break;
            }
            if (_leftPadding > 0)
            {
                writer.WriteNumber("clpadl", _leftPadding);
                writer.WriteNumber("clpadfl", 3);
            }
            if (_topPadding > 0)
            {
                writer.WriteNumber("clpadt", _topPadding);
                writer.WriteNumber("clpadft", 3);
            }
            if (_rightPadding > 0)
            {
                writer.WriteNumber("clpadr", _rightPadding);
                writer.WriteNumber("clpadfr", 3);
            }
            if (_bottomPadding > 0)
            {
                writer.WriteNumber("clpadb", _bottomPadding);
                writer.WriteNumber("clpadfb", 3);
            }
            if (IsFixedWidth)
            {
                writer.WriteNumber("clftsWidth", 3);
                writer.WriteNumber("clwWidth", _width);
            }
            writer.WriteNumber("cellx", GetRight());
        }

        /// <summary>The right boundary to write: the one read, else the previous cell's plus the width.</summary>
        private float GetRight()
        {
            if (_rightInternal > 0)
                return _rightInternal;
            var cells = Owner as RtfCollection;
            int index = cells == null ? -1 : cells.IndexOf(this);
            float left = index > 0 ? ((RtfCell)cells[index - 1]).GetRight() : (Row != null ? Row.Left : 0);
            return left + Width;
        }

        internal override void WriteBorders(RtfWriter writer)
        {
            WriteBorder(writer, "clbrdrt");
            WriteBorder(writer, "clbrdrl");
            WriteBorder(writer, "clbrdrb");
            WriteBorder(writer, "clbrdrr");
            WriteDiagonals(writer);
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

        /// <summary>Writes the cell's text, its paragraphs one a line.</summary>
        internal override void Write(TextWriter writer)
        {
            _content.Write(writer);
        }

        #endregion

        public override RtfObject Clone()
        {
            var clone = (RtfCell)base.Clone();
            clone.CopyContent(this);
            return clone;
        }

        private void CopyContent(RtfCell source)
        {
            // The memberwise copy shares the source's content; the clone takes copies of its items.
            _content = new RtfInnerContent(this);
            _mergedCell = null;
            foreach (RtfObject obj in source._content)
                _content.Add(obj.Clone());
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            foreach (RtfObject obj in _content)
                obj.BeforeWrite(document);
            base.BeforeWrite(document);
        }
    }
}
