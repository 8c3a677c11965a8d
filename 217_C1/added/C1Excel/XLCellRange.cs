// Written from the callers in this folder (XLCellRangeCollection): an inclusive block of cells on
// one or more sheets of a book.
using System;

namespace C1.C1Excel
{
  internal class XLCellRange
  {
    internal XLCellRange(int rowFrom, int rowTo, int colFrom, int colTo)
    {
      RowFrom = rowFrom;
      RowTo = rowTo;
      ColumnFrom = colFrom;
      ColumnTo = colTo;
    }

    public int RowFrom { get; set; }
    public int RowTo { get; set; }
    public int ColumnFrom { get; set; }
    public int ColumnTo { get; set; }
    internal int SheetFrom { get; set; }
    internal int SheetTo { get; set; }
    internal C1XLBook Book { get; set; }

    public int RowCount { get { return RowTo - RowFrom + 1; } }
    public int ColumnCount { get { return ColumnTo - ColumnFrom + 1; } }
    public bool IsEmpty { get { return RowCount <= 0 || ColumnCount <= 0; } }

    public bool Contains(XLCellRange cr)
    {
      return cr.RowFrom >= RowFrom && cr.RowTo <= RowTo && cr.ColumnFrom >= ColumnFrom && cr.ColumnTo <= ColumnTo;
    }

    /// <summary>
    /// Whether the cell at (rowIndex, colIndex) lies in the range, on <paramref name="sheet"/> (any sheet when null).
    /// </summary>
    public bool Contains(XLSheet sheet, int rowIndex, int colIndex)
    {
      if (sheet != null && Book != null)
      {
        int index = Book.Sheets.IndexOf(sheet);
        if (index < SheetFrom || index > SheetTo)
          return false;
      }
      return rowIndex >= RowFrom && rowIndex <= RowTo && colIndex >= ColumnFrom && colIndex <= ColumnTo;
    }

    public bool Intersects(XLCellRange cr)
    {
      return cr.RowFrom <= RowTo && cr.RowTo >= RowFrom && cr.ColumnFrom <= ColumnTo && cr.ColumnTo >= ColumnFrom;
    }

    /// <summary>
    /// Cuts away the part of this range that the given range covers, keeping the block on one side
    /// of it (rows above, rows below, columns left, columns right, in that order).
    /// </summary>
    internal void Clip(XLCellRange cr)
    {
      if (RowFrom < cr.RowFrom) RowTo = cr.RowFrom - 1;
      else if (RowTo > cr.RowTo) RowFrom = cr.RowTo + 1;
      else if (ColumnFrom < cr.ColumnFrom) ColumnTo = cr.ColumnFrom - 1;
      else if (ColumnTo > cr.ColumnTo) ColumnFrom = cr.ColumnTo + 1;
    }

    internal XLCellRange Clone()
    {
      return (XLCellRange)MemberwiseClone();
    }
  }
}
