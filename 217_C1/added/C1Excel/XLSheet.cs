// Written from the callers in this folder: a worksheet grid of rows, columns and cells, and the
// worksheet substream (BOF, column widths, row heights, cell records, pictures, window, merged cells,
// EOF) that XLCell writes and reads record by record.
using System.Collections.Generic;

namespace C1.C1Excel
{
  internal class XLSheet
  {
    private C1XLBook _book;
    private XLRowCollection _rows = new XLRowCollection();
    private XLColumnCollection _columns = new XLColumnCollection();
    private XLCellRangeCollection _mergedCells;
    private XLShapeCollection _shapes = new XLShapeCollection();

    public XLSheet(C1XLBook book)
    {
      _book = book;
      _mergedCells = new XLCellRangeCollection(this);
    }

    public C1XLBook Book { get { return _book; } }
    /// <summary>
    /// The sheet's tab name; null gives "Sheet" and the sheet's number when the book is saved.
    /// </summary>
    public string Name { get; set; }
    public XLRowCollection Rows { get { return _rows; } }
    public XLColumnCollection Columns { get { return _columns; } }
    public XLCellRangeCollection MergedCells { get { return _mergedCells; } }
    public XLShapeCollection Shapes { get { return _shapes; } }

    /// <summary>
    /// The column's width in twips (the default width where none is set).
    /// </summary>
    public int GetColumnWidth(int colIndex)
    {
      int width = colIndex >= 0 && colIndex < _columns.Count ? _columns[colIndex].Width : -1;
      return width >= 0 ? width : XLColumn.DefaultWidth;
    }

    /// <summary>
    /// The row's height in twips (the default height where none is set).
    /// </summary>
    public int GetRowHeight(int rowIndex)
    {
      int height = rowIndex >= 0 && rowIndex < _rows.Count ? _rows[rowIndex].Height : -1;
      return height >= 0 ? height : XLRow.DefaultHeight;
    }

    /// <summary>
    /// Gets the cell, creating it and growing the sheet as needed.
    /// </summary>
    public XLCell this[int rowIndex, int colIndex]
    {
      get
      {
        while (_rows.Count <= rowIndex) _rows.Add(new XLRow());
        while (_columns.Count <= colIndex) _columns.Add(new XLColumn());
        var cells = _rows[rowIndex]._cells;
        while (cells.Count <= colIndex) cells.Add(null);
        return cells[colIndex] ?? (cells[colIndex] = new XLCell());
      }
    }

    /// <summary>
    /// Gets the cell, or null where the sheet holds none.
    /// </summary>
    public XLCell GetCell(int rowIndex, int colIndex)
    {
      if (rowIndex < 0 || rowIndex >= _rows.Count) return null;
      var cells = _rows[rowIndex]._cells;
      return colIndex >= 0 && colIndex < cells.Count ? cells[colIndex] : null;
    }

    internal void Save(BiffWriter bw)
    {
      new BiffRecordBOF(StreamType.WORKSHEET).Save(bw);
      // Column widths set (COLINFO: first and last column, width in 1/256 of a character, default cell XF).
      for (int c = 0; c < _columns.Count; c++)
      {
        if (_columns[c].Width < 0)
          continue;
        bw.Open(BiffCode.COLINFO);
        bw.Write((ushort)c);
        bw.Write((ushort)c);
        bw.Write((ushort)System.Math.Min(0xFF00, (long)_columns[c].Width * 256 / XLColumn.TwipsPerCharacter));
        bw.Write((ushort)(C1XLBook.ReservedStyles - 1));
        bw.Write((ushort)0);
        bw.Write((ushort)0);
        bw.Close();
      }
      // Used range: first row and column, then one past the last ones.
      bw.Open(BiffCode.DIMENSIONS);
      bw.Write(0);
      bw.Write(_rows.Count);
      bw.Write((ushort)0);
      bw.Write((ushort)_columns.Count);
      bw.Write((ushort)0);
      bw.Close();
      // Row heights set (ROW: row, its used columns, height in twips, custom height flag and the default cell XF).
      for (int r = 0; r < _rows.Count; r++)
      {
        if (_rows[r].Height < 0)
          continue;
        bw.Open(BiffCode.ROW);
        bw.Write((ushort)r);
        bw.Write((ushort)0);
        bw.Write((ushort)_rows[r]._cells.Count);
        bw.Write((ushort)System.Math.Min(0x7FFF, _rows[r].Height));
        bw.Write((ushort)0);
        bw.Write((ushort)0);
        bw.Write(0x0140 | ((C1XLBook.ReservedStyles - 1) << 16));
        bw.Close();
      }
      for (int r = 0; r < _rows.Count; r++)
        for (int c = 0; c < _columns.Count; )
          c += XLCell.WriteRecord(this, bw, r, c);
      XLDrawing.SaveSheet(bw, this);
      // Window: grid lines, headers, zeros, outline symbols; the first sheet is selected and shown.
      bool first = _book.Sheets.IndexOf(this) <= 0;
      bw.Open(BiffCode.WINDOW2);
      bw.Write((ushort)(first ? 0x06B6 : 0x00B6));
      bw.Write((ushort)0);    // top row
      bw.Write((ushort)0);    // left column
      bw.Write(0x40);         // grid line colour: automatic
      bw.Write((ushort)0);    // page break preview zoom
      bw.Write((ushort)0);    // normal zoom
      bw.Write(0);
      bw.Close();
      // Merged cells (MERGECELLS: count, then first and last row, first and last column of each), at most 1026 a record.
      for (int from = 0; from < _mergedCells.Count; from += 1026)
      {
        int count = System.Math.Min(1026, _mergedCells.Count - from);
        bw.Open(BiffCode.MERGECELLS);
        bw.Write((ushort)count);
        for (int i = from; i < from + count; i++)
        {
          XLCellRange range = _mergedCells[i];
          bw.Write((ushort)range.RowFrom);
          bw.Write((ushort)range.RowTo);
          bw.Write((ushort)range.ColumnFrom);
          bw.Write((ushort)range.ColumnTo);
        }
        bw.Close();
      }
      bw.Open(BiffCode.EOF);
      bw.Close();
    }

    internal void Load(BiffReader br)
    {
      br.Read();
      if (br.Code != BiffCode.BOF || new BiffRecordBOF(br).StreamType != StreamType.WORKSHEET)
        throw new System.IO.InvalidDataException("No worksheet substream.");
      for (br.Read(); br.Code != BiffCode.EOF && br.Size >= 0; br.Read())
      {
        if (br.Code == BiffCode.COLINFO)
        {
          int first = br.ReadUInt16(), last = br.ReadUInt16();
          int width = (int)((long)br.ReadUInt16() * XLColumn.TwipsPerCharacter / 256);
          for (int c = first; c <= last && c < _book.MaxColumns; c++)
          {
            while (_columns.Count <= c) _columns.Add(new XLColumn());
            _columns[c].Width = width;
          }
        }
        else if (br.Code == BiffCode.ROW)
        {
          int r = br.ReadUInt16();
          br.ReadUInt16();
          br.ReadUInt16();
          int height = br.ReadUInt16() & 0x7FFF;
          br.ReadUInt16();
          br.ReadUInt16();
          // Only a height set for the row (not one that follows its font) is kept.
          if ((br.ReadInt32() & 0x40) != 0)
          {
            while (_rows.Count <= r) _rows.Add(new XLRow());
            _rows[r].Height = height;
          }
        }
        else
          XLCell.Read(this, br);
      }
    }
  }

  /// <summary>
  /// The rows of a sheet; a row past the end is added (with the ones before it) when asked for.
  /// </summary>
  internal class XLRowCollection : List<XLRow>
  {
    public new XLRow this[int index]
    {
      get
      {
        while (Count <= index) Add(new XLRow());
        return base[index];
      }
    }
  }

  /// <summary>
  /// The columns of a sheet; a column past the end is added (with the ones before it) when asked for.
  /// </summary>
  internal class XLColumnCollection : List<XLColumn>
  {
    public new XLColumn this[int index]
    {
      get
      {
        while (Count <= index) Add(new XLColumn());
        return base[index];
      }
    }
  }

  internal class XLRow
  {
    // The default height: 12.75 points.
    internal const int DefaultHeight = 255;

    internal List<XLCell> _cells = new List<XLCell>();
    public XLStyle Style { get; set; }
    /// <summary>
    /// The row's height in twips; -1 for the default height.
    /// </summary>
    public int Height { get; set; } = -1;
  }

  internal class XLColumn
  {
    // One character of the default font (Arial 10): 7 pixels at 96 dpi.
    internal const int TwipsPerCharacter = 105;
    // The default width: 8.43 characters (64 pixels).
    internal const int DefaultWidth = 960;

    public XLStyle Style { get; set; }
    /// <summary>
    /// The column's width in twips; -1 for the default width.
    /// </summary>
    public int Width { get; set; } = -1;
  }
}
