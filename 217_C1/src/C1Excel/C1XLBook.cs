// Written from the callers in this folder: the book that owns sheets, the shared string table and
// the style (XF) table that cell records index into. Its workbook-globals records and the file
// container are not in the tree.
using System.Collections.Generic;

namespace C1.C1Excel
{
  internal class C1XLBook
  {
    internal List<string> _sst = new List<string>();
    // Entry 0 is the book's default style: cells without a style write XF index 0.
    internal List<XLStyle> _styles = new List<XLStyle>();
    internal bool _use1904DateSystem;
    private List<XLSheet> _sheets = new List<XLSheet>();

    public C1XLBook()
    {
      _styles.Add(new XLStyle(this));
      _sheets.Add(new XLSheet(this));
    }

    public List<XLSheet> Sheets { get { return _sheets; } }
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
}
