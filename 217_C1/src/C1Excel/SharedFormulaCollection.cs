using System.Collections.ObjectModel;

namespace C1.C1Excel
{
  /// <summary>
  /// Shared formulas of one sheet. Book is reached through the sheet and is null when the sheet is
  /// null.
  /// </summary>
  internal class SharedFormulaCollection : Collection<BiffFormula>
  {
    // holds a reference to the sheet to which this collection belongs.
    internal XLSheet _sheet;

    /// <summary>
    /// Returns a SharedFormulaCollection object representing all the Share Formula objects of the specified sheet.
    /// </summary>
    /// <param name="sheet">XLSheet where the Formulas are located</param>
    internal SharedFormulaCollection(XLSheet sheet)
    {
      _sheet = sheet;
    }

    /// <summary>
    /// Public property to access the worksheet.
    /// </summary>
    public XLSheet Sheet
    {
      get { return _sheet; }
    }

    /// <summary>
    /// Public property to access the book.
    /// </summary>
    public C1XLBook Book
    {
      get
      {
        // A null sheet gives a null book instead of throwing.
        return _sheet == null ? null : _sheet.Book;
      }
    }
  }
}
