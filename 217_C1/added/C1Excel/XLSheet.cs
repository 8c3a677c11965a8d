// Written from the callers in this folder: a worksheet grid of rows, columns and cells, and the
// worksheet substream (BOF, cell records, EOF) that XLCell writes and reads record by record.
using System.Collections.Generic;

namespace C1.C1Excel
{
  internal class XLSheet
  {
    private C1XLBook _book;
    private List<XLRow> _rows = new List<XLRow>();
    private List<XLColumn> _columns = new List<XLColumn>();
    private XLCellRangeCollection _mergedCells;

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
    public List<XLRow> Rows { get { return _rows; } }
    public List<XLColumn> Columns { get { return _columns; } }
    public XLCellRangeCollection MergedCells { get { return _mergedCells; } }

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
      // Used range: first row and column, then one past the last ones.
      bw.Open(BiffCode.DIMENSIONS);
      bw.Write(0);
      bw.Write(_rows.Count);
      bw.Write((ushort)0);
      bw.Write((ushort)_columns.Count);
      bw.Write((ushort)0);
      bw.Close();
      for (int r = 0; r < _rows.Count; r++)
        for (int c = 0; c < _columns.Count; )
          c += XLCell.WriteRecord(this, bw, r, c);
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
      bw.Open(BiffCode.EOF);
      bw.Close();
    }

    internal void Load(BiffReader br)
    {
      br.Read();
      if (br.Code != BiffCode.BOF || new BiffRecordBOF(br).StreamType != StreamType.WORKSHEET)
        throw new System.IO.InvalidDataException("No worksheet substream.");
      for (br.Read(); br.Code != BiffCode.EOF && br.Size >= 0; br.Read())
        XLCell.Read(this, br);
    }
  }

  internal class XLRow
  {
    internal List<XLCell> _cells = new List<XLCell>();
    public XLStyle Style { get; set; }
  }

  internal class XLColumn
  {
    public XLStyle Style { get; set; }
  }
}
