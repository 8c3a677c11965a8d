using System;
using System.IO;
using System.Xml;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace C1.ElbeLio.Objects
{
    /// <summary>
    /// A row of a table: its definition (RTF \trowd and the \tr* words: left edge, height,
    /// alignment, cell spacing, borders, shading), its cells' definitions and their content.
    /// Written as \trowd, the row words, the cell definitions, the cells' content and \row.
    /// </summary>
    internal class RtfRow : RtfDiagonalObject
    {
        /// <summary>The width of a cell made with the row when none is given (one inch).</summary>
        private const float DefaultCellWidth = 72;

        private RtfCellCollection _cells;
        private float _left;
        private float _height;
        private int _widthPercent = 100;
        private ContentAlignment _alignment = ContentAlignment.TopLeft;
        private float _gap;
        private float _leftCellSpacing;
        private float _topCellSpacing;
        private float _rightCellSpacing;
        private float _bottomCellSpacing;
        private bool _header;

        internal RtfRow(RtfObject owner)
            : base(owner)
        {
            _cells = new RtfCellCollection(this);
        }

        /// <summary>A row of the given rows with the given number of empty cells, one inch wide each.</summary>
        internal RtfRow(RtfRowCollection rows, int columns)
            : this(rows)
        {
            for (int i = 0; i < columns; i++)
            {
                var cell = new RtfCell(_cells);
                cell.WidthInternal = DefaultCellWidth;
                _cells.Add(cell);
            }
        }

        #region object model

        public RtfCellCollection Cells
        {
            get { return _cells; }
        }

        /// <summary>The table of the row (the owner of the row collection).</summary>
        public RtfTable Table
        {
            get { return Owner == null ? null : Owner.Owner as RtfTable; }
        }

        /// <summary>The row's place in its table.</summary>
        public int Index
        {
            get
            {
                var rows = Owner as RtfCollection;
                return rows == null ? -1 : rows.IndexOf(this);
            }
        }

        /// <summary>The left edge of the row's first cell (\trleft), in points.</summary>
        internal float Left
        {
            get { return _left; }
            set { _left = value; }
        }

        /// <summary>The row height in points (\trrh: at least this high; negative: exactly).</summary>
        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>The row's width in percent of the table's (100 when not given).</summary>
        public int WidthPercent
        {
            get { return _widthPercent; }
            set { _widthPercent = value; }
        }

        /// <summary>Where the row sits between the margins (\trql, \trqc, \trqr).</summary>
        public ContentAlignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; }
        }

        public float LeftCellSpacing
        {
            get { return _leftCellSpacing; }
            set { _leftCellSpacing = value; }
        }

        public float TopCellSpacing
        {
            get { return _topCellSpacing; }
            set { _topCellSpacing = value; }
        }

        public float RightCellSpacing
        {
            get { return _rightCellSpacing; }
            set { _rightCellSpacing = value; }
        }

        public float BottomCellSpacing
        {
            get { return _bottomCellSpacing; }
            set { _bottomCellSpacing = value; }
        }

        /// <summary>The number of cells whose content was read to its end (\cell).</summary>
        internal int CompleteCells
        {
            get
            {
                int count = 0;
                for (int i = 0; i < _cells.Count; i++)
                    if (_cells[i].IsCompleted)
                        count++;
                return count;
            }
        }

        public override bool IsEmpty
        {
            get { return _cells.Count == 0; }
        }

        internal override string FillingPrefix
        {
            get { return "tr"; }
        }

        #endregion

        #region RTF

        /// <summary>
        /// Reads the row from its \trowd: the row words, then the cells' definitions and (in a
        /// table that is not nested) their content, to the last cell's end.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            do
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.NameAttribure:
                    case RtfElementType.NumberAttribure:
                        string name = reader.Name;
                        var num = reader.Element as RtfNumberElement;
                        int value = num != null ? num.Number : 0;
                        if (name.StartsWith("cl", StringComparison.Ordinal))
                        {
                            _cells.Read(reader);
                            return;
                        }
                        switch (name)
                        {
                            case "trowd":
                            case "intbl":
                            case "nesttableprops":
                                break;
                            case "trleft":
                                _left = value / 20f;
                                break;
                            case "trgaph":
                                _gap = value / 20f;
                                break;
                            case "trrh":
                                _height = value / 20f;
                                break;
                            case "trhdr":
                                _header = true;
                                break;
                            case "trql":
                                _alignment = ContentAlignment.TopLeft;
                                break;
                            case "trqc":
                                _alignment = ContentAlignment.TopCenter;
                                break;
                            case "trqr":
                                _alignment = ContentAlignment.TopRight;
                                break;
                            case "trspdl":
                                _leftCellSpacing = value / 20f;
                                break;
                            case "trspdt":
                                _topCellSpacing = value / 20f;
                                break;
                            case "trspdr":
                                _rightCellSpacing = value / 20f;
                                break;
                            case "trspdb":
                                _bottomCellSpacing = value / 20f;
                                break;
                            case "trwWidth":
                                break;
                            case "trftsWidth":
                                break;
                            case "trbrdrt":
                            case "trbrdrl":
                            case "trbrdrb":
                            case "trbrdrr":
                            case "trbrdrh":
                            case "trbrdrv":
                                ReadBorder(reader, name);
                                break;
                            case "cellx":
                                // A cell defined by its boundary alone.
                                var cell = new RtfCell(_cells);
                                cell.Read(reader);
                                _cells.Add(cell);
                                break;
                            default:
                                if (ReadFilling(reader) || ReadPattern(reader))
                                    break;
                                if (!name.StartsWith("tr", StringComparison.Ordinal) && !name.StartsWith("ts", StringComparison.Ordinal)
                                    && !name.StartsWith("tbl", StringComparison.Ordinal) && name != "irow" && name != "irowband" && name != "lastrow")
                                {
                                    // The cells' content starts: the cells were defined by their boundaries alone.
                                    var table = Table;
                                    if (table == null || table.NestedLevel <= 1)
                                        _cells.ReadContent(reader);
                                    return;
                                }
                                break;
                        }
                        break;
                    case RtfElementType.TextAttribute:
                        if (!reader.IsSpace && _cells.Count > 0)
                        {
                            var table = Table;
                            if (table == null || table.NestedLevel <= 1)
                                _cells.ReadContent(reader);
                            return;
                        }
                        break;
                }
            }
            while (reader.Read(false, false));
        }

        /// <summary>Writes the row: its definition, its cells' definitions and content, and \row.</summary>
        internal override void Write(RtfWriter writer)
        {
            var table = Table;
            bool nested = table != null && table.NestedLevel > 1;
            if (!nested)
            {
                WriteDefinition(writer);
                for (int i = 0; i < _cells.Count; i++)
                    _cells[i].WriteContent(writer);
                writer.WriteName("row");
            }
            else
            {
                // A nested table writes its cells' content first, then the definition in \nesttableprops.
                WriteDefinition(writer);
                writer.WriteName("nestrow");
            }
        }

        private void WriteDefinition(RtfWriter writer)
        {
            writer.WriteName("trowd");
            if (_gap > 0)
                writer.WriteNumber("trgaph", _gap);
            if (_left != 0)
                writer.WriteNumber("trleft", _left);
            if (_height != 0)
                writer.WriteNumber("trrh", _height);
            if (_header)
                writer.WriteName("trhdr");
            switch (_alignment)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    writer.WriteName("trqc");
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    writer.WriteName("trqr");
                    break;
            }
            WriteSpacing(writer, "l", _leftCellSpacing);
            WriteSpacing(writer, "t", _topCellSpacing);
            WriteSpacing(writer, "r", _rightCellSpacing);
            WriteSpacing(writer, "b", _bottomCellSpacing);
            WriteBorders(writer);
            WriteFilling(writer);
            for (int i = 0; i < _cells.Count; i++)
                _cells[i].Write(writer);
        }

        private static void WriteSpacing(RtfWriter writer, string side, float spacing)
        {
            if (spacing <= 0)
                return;
            writer.WriteNumber("trspd" + side, spacing);
            writer.WriteNumber("trspdf" + side, 3);
        }

        internal override void WriteBorders(RtfWriter writer)
        {
            WriteBorder(writer, "trbrdrt");
            WriteBorder(writer, "trbrdrl");
            WriteBorder(writer, "trbrdrb");
            WriteBorder(writer, "trbrdrr");
            WriteBorder(writer, "trbrdrh");
            WriteBorder(writer, "trbrdrv");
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

        /// <summary>Writes the row's cells' text, separated by tabs, and a line end.</summary>
        internal override void Write(TextWriter writer)
        {
            for (int i = 0; i < _cells.Count; i++)
            {
                if (i > 0)
                    writer.Write('\t');
                _cells[i].Write(writer);
            }
            writer.WriteLine();
        }

        #endregion

        public override RtfObject Clone()
        {
            var clone = (RtfRow)base.Clone();
            clone.SetCells(this);
            return clone;
        }

        private void SetCells(RtfRow source)
        {
            // The memberwise copy shares the source's cells; the clone gets copies in a collection of its own.
            _cells = new RtfCellCollection(this);
            source._cells.Clone(this);
        }

        /// <summary>
        /// Lays out the widths of the cells that have none set (217's RTF exporter): they share equally what the cells
        /// with a width leave of the document's client width from the row's left edge; with nothing left they keep theirs.
        /// </summary>
        internal void Calculate(ElbeLioDocument document)
        {
            float set = 0;
            int free = 0;
            for (int i = 0; i < _cells.Count; i++)
            {
                if (_cells[i].IsFixedWidth)
                    set += _cells[i].Width;
                else
                    free++;
            }
            float share = free > 0 ? ((float)document.ClientRectangle.Width - Left - set) / free : 0;
            if (share <= 0)
                return;
            for (int i = 0; i < _cells.Count; i++)
                if (!_cells[i].IsFixedWidth)
                    _cells[i].WidthInternal = share;
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            for (int i = 0; i < _cells.Count; i++)
                _cells[i].BeforeWrite(document);
            base.BeforeWrite(document);
        }
    }
}
