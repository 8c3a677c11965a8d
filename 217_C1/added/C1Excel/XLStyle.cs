// Written from the callers in this folder: the cell style members the cell records use (number
// format, quote prefix, date detection, format conversion, cloning into a book).
using System.Text;
using System.Text.RegularExpressions;

namespace C1.C1Excel
{
  internal class XLStyle
  {
    private C1XLBook _book;

    public XLStyle(C1XLBook book)
    {
      _book = book;
    }

    public C1XLBook Book { get { return _book; } }

    /// <summary>
    /// The spreadsheet number format, e.g. "0.00" or "m/d/yyyy".
    /// </summary>
    public string Format { get; set; }

    /// <summary>
    /// The cell font; null for the book's default font.
    /// </summary>
    public System.Drawing.Font Font { get; set; }

    /// <summary>
    /// The text was entered with a leading apostrophe.
    /// </summary>
    public bool QuotePrefix { get; set; }

    /// <summary>
    /// True when the format shows a date or time (d, m, y, h or s outside quotes, escapes and
    /// brackets).
    /// </summary>
    internal bool IsDateFormat
    {
      get
      {
        if (string.IsNullOrEmpty(Format)) return false;
        string f = Regex.Replace(Format, "\"[^\"]*\"|\\\\.|\\[[^\\]]*\\]|AM/PM|A/P", "", RegexOptions.IgnoreCase);
        return f.IndexOfAny("dDmMyYhHsS".ToCharArray()) >= 0;
      }
    }

    internal XLStyle Clone(C1XLBook book)
    {
      XLStyle s = (XLStyle)MemberwiseClone();
      s._book = book;
      return s;
    }

    /// <summary>
    /// Converts a spreadsheet format to a .NET format string: "General" gives "", months become
    /// "M" (an "m" after an hour or before a second stays minutes), "AM/PM" becomes "tt".
    /// </summary>
    internal static string FormatXLToDotNet(string format)
    {
      if (string.IsNullOrEmpty(format) || string.Compare(format, "General", true) == 0)
        return string.Empty;
      string f = Regex.Replace(format, "AM/PM", "tt", RegexOptions.IgnoreCase);
      var sb = new StringBuilder();
      char last = ' ';
      for (int i = 0; i < f.Length; i++)
      {
        char ch = f[i];
        if (ch == 'm' || ch == 'M')
        {
          string rest = f.Substring(i).TrimStart('m', 'M', ':');
          bool minutes = last == 'h' || last == 'H' || rest.StartsWith("s") || rest.StartsWith("S");
          sb.Append(minutes ? 'm' : 'M');
          continue;
        }
        if (char.IsLetter(ch)) last = ch;
        sb.Append(ch);
      }
      return sb.ToString();
    }
  }
}
