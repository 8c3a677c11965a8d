// Written from the callers in this folder: the book that owns sheets, the shared string table and
// the style (XF) table that cell records index into. Saving and loading a whole .xls (workbook
// globals, compound file) is in added/C1Excel.
using System.Collections.Generic;

namespace C1.C1Excel
{
  internal partial class C1XLBook
  {
    internal List<string> _sst = new List<string>();
    // Entry 0 is the book's default style: cells without a style write XF index 0. Entries 1-14
    // are the other built-in style XFs and 15 the default cell XF that an XF table begins with;
    // the book's own styles follow.
    internal const int ReservedStyles = 16;
    internal List<XLStyle> _styles = new List<XLStyle>();
    internal bool _use1904DateSystem;
    // The author (set by the XLS export of the print documents), written to the summary information.
    internal string _author;
    private XLSheetCollection _sheets = new XLSheetCollection();

    public C1XLBook()
    {
      while (_styles.Count < ReservedStyles)
        _styles.Add(new XLStyle(this));
      _sheets.Add(new XLSheet(this));
    }

    public XLSheetCollection Sheets { get { return _sheets; } }
    public bool KeepFormulas { get; set; } = true;
    public CalculationMode CalculationMode { get; set; } = CalculationMode.Auto;
    public int MaxRows { get { return 65536; } }
    public int MaxColumns { get { return 256; } }

    /// <summary>
    /// Index of the style in the book's style table, adding it when new; 0 for no style.
    /// </summary>
    internal int GetStyleIndex(XLStyle style)
    {
      if (style == null)
        return 0;
      int index = _styles.IndexOf(style);
      if (index < 0)
      {
        index = _styles.Count;
        _styles.Add(style);
      }
      return index;
    }
  }

  /// <summary>
  /// The sheets of a book, also found by tab name; a sheet added without a name is named "Sheet" and its number.
  /// </summary>
  internal class XLSheetCollection : List<XLSheet>
  {
    public new void Add(XLSheet sheet)
    {
      base.Add(sheet);
      if (string.IsNullOrEmpty(sheet.Name))
      {
        int number = Count;
        while (this["Sheet" + number] != null)
          number++;
        sheet.Name = "Sheet" + number;
      }
    }

    /// <summary>
    /// The sheet of that tab name (case ignored), or null.
    /// </summary>
    public XLSheet this[string name]
    {
      get { return Find(s => string.Compare(s.Name, name, System.StringComparison.OrdinalIgnoreCase) == 0); }
    }
  }
}
