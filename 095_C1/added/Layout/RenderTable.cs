// A table of the document model, in no part: rows of cells, each cell an area that holds other render
// objects. The cells are the table's child objects, row after row, so that the owner chain (styles, the document,
// FindChildObject) and the exports that walk child objects treat them as areas. C1DocumentLayout lays a table out
// with its columns sharing the table's width, each row as high as its highest cell, and breaks it between rows.
using System;
using System.ComponentModel;
using System.Text;

namespace C1.Win.Document
{
    /// <summary>
    /// A table: rows of <see cref="RenderTableCell"/>s, all rows having <see cref="ColumnCount"/> cells.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderTable : RenderArea
    {
        private int _columnCount;
        private RenderTableCells _cells;

        public RenderTable()
        {
            _cells = new RenderTableCells(this);
        }

        /// <summary>Creates a table of the given number of columns (its rows come with the cells used).</summary>
        public RenderTable(int columnCount) : this()
        {
            ColumnCount = columnCount;
        }

        /// <summary>
        /// Gets or sets the number of columns; it can be set while the table has no cells.
        /// </summary>
        public int ColumnCount
        {
            get { return _columnCount; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                if (ChildObjects.Count > 0 && value != _columnCount)
                    throw new InvalidOperationException("The column count of a table that has cells can't be changed.");
                _columnCount = value;
            }
        }

        /// <summary>Gets the number of rows.</summary>
        public int RowCount
        {
            get { return _columnCount == 0 ? 0 : ChildObjects.Count / _columnCount; }
        }

        /// <summary>Gets the cells: Cells[row, column]; a row past the last adds rows up to it.</summary>
        public RenderTableCells Cells
        {
            get { return _cells; }
        }

        internal RenderTableCell GetCell(int row, int column)
        {
            if (row < 0)
                throw new ArgumentOutOfRangeException("row");
            if (column < 0 || column >= _columnCount)
                throw new ArgumentOutOfRangeException("column");
            while (RowCount <= row)
                for (int c = 0; c < _columnCount; c++)
                    ChildObjects.Add(new RenderTableCell());
            return (RenderTableCell)ChildObjects[row * _columnCount + column];
        }

        public override object CreateSame()
        {
            return new RenderTable();
        }

        public override void AssignFrom(object source)
        {
            RenderTable table = source as RenderTable;
            if (table != null)
            {
                // The cells come with the child objects (base), after the column count they are read by.
                ChildObjects.Clear();
                _columnCount = table._columnCount;
            }
            base.AssignFrom(source);
        }
    }

    /// <summary>The cells of a <see cref="RenderTable"/>, by row and column.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderTableCells
    {
        private readonly RenderTable _table;

        internal RenderTableCells(RenderTable table)
        {
            _table = table;
        }

        public RenderTableCell this[int row, int column]
        {
            get { return _table.GetCell(row, column); }
        }
    }

    /// <summary>A cell of a <see cref="RenderTable"/>: an area whose objects are laid out in the cell's column.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderTableCell : RenderArea
    {
        /// <summary>
        /// Gets or sets the text of the cell: the text of its paragraphs, one a line; setting it replaces the
        /// cell's objects with one paragraph of that text.
        /// </summary>
        public string Text
        {
            get
            {
                var text = new StringBuilder();
                foreach (RenderObject ro in ChildObjects)
                {
                    RenderParagraph paragraph = ro as RenderParagraph;
                    if (paragraph == null)
                        continue;
                    if (text.Length > 0)
                        text.Append('\n');
                    foreach (RenderParagraphObject po in paragraph.Content)
                        text.Append(po.TextContent);
                }
                return text.ToString();
            }
            set
            {
                ChildObjects.Clear();
                var paragraph = new RenderParagraph();
                paragraph.Content.Add(new RenderParagraphText { Text = value });
                ChildObjects.Add(paragraph);
            }
        }

        public override object CreateSame()
        {
            return new RenderTableCell();
        }
    }

    /// <summary>The part of a table on a page: the fragments of the cells of its rows there.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderTableFragment : RenderContainerFragment
    {
        private int _firstRow;

        public RenderTableFragment(RenderTable renderObject)
            : base(renderObject)
        {
        }

        /// <summary>Gets or sets the table's row that the fragment's first cells are of.</summary>
        public int FirstRow
        {
            get { return _firstRow; }
            set { _firstRow = value; }
        }

        public override RenderFragment CreateSame()
        {
            return new RenderTableFragment(RenderObject);
        }

        public override void AssignFrom(RenderFragment source)
        {
            base.AssignFrom(source);
            RenderTableFragment tf = source as RenderTableFragment;
            if (tf != null)
                _firstRow = tf._firstRow;
        }

        public new RenderTable RenderObject
        {
            get { return (RenderTable)base.RenderObject; }
        }
    }
}
