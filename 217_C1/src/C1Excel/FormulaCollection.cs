using System.Collections.ObjectModel;

namespace C1.C1Excel
{
  /// <summary>
  /// Formulas held at book level; the book is only stored here and may be null if the caller passes
  /// none.
  /// </summary>
  internal class FormulaCollection : Collection<BiffFormula>
  {
    // holds a reference to the book to which this collection belongs.
    internal C1XLBook _book;

    /// <summary>
    /// Returns a FormulaCollection object representing all the Formula objects of the specified book.
    /// </summary>
    /// <param name="book">C1XLBook where the Formulas are located</param>
    internal FormulaCollection(C1XLBook book)
    {
      _book = book;
    }

    /// <summary>
    /// Public property to access the book.
    /// </summary>
    public C1XLBook Book
    {
      get { return _book; }
    }
  }
}
