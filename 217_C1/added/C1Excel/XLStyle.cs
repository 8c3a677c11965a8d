// Written from the callers in this folder: the cell style members the cell records use (number
// format, quote prefix, date detection, format conversion, cloning into a book); and from the XLS
// export of the print documents (062's XlsMetaBook): colours, alignment, wrapping, rotation, borders.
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
    /// The text colour; transparent (empty) for automatic.
    /// </summary>
    public System.Drawing.Color ForeColor { get; set; }

    /// <summary>
    /// The cell's solid fill; transparent (empty) for none.
    /// </summary>
    public System.Drawing.Color BackColor { get; set; }

    /// <summary>
    /// Horizontal alignment of the cell's content; Undefined writes the general alignment.
    /// </summary>
    public XLAlignHorzEnum AlignHorz { get; set; } = XLAlignHorzEnum.Undefined;

    /// <summary>
    /// Vertical alignment of the cell's content; Undefined writes the bottom alignment.
    /// </summary>
    public XLAlignVertEnum AlignVert { get; set; } = XLAlignVertEnum.Undefined;

    /// <summary>
    /// The text wraps at the cell's width.
    /// </summary>
    public bool WordWrap { get; set; }

    /// <summary>
    /// Text rotation in degrees: 0-90 counterclockwise, 91-180 clockwise (90 less), 255 stacked.
    /// </summary>
    public int Rotation { get; set; }

    public XLLineStyleEnum BorderLeft { get; set; }
    public XLLineStyleEnum BorderRight { get; set; }
    public XLLineStyleEnum BorderTop { get; set; }
    public XLLineStyleEnum BorderBottom { get; set; }
    public System.Drawing.Color BorderColorLeft { get; set; }
    public System.Drawing.Color BorderColorRight { get; set; }
    public System.Drawing.Color BorderColorTop { get; set; }
    public System.Drawing.Color BorderColorBottom { get; set; }

    /// <summary>
    /// A copy of the style in the same book.
    /// </summary>
    public XLStyle Clone()
    {
      return Clone(_book);
    }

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
    /// Converts a .NET format string for values of <paramref name="type"/> to a spreadsheet format: for dates and
    /// times, months "M" become "m", hours "H" become "h", "tt" becomes "AM/PM" and "t" "A/P", fractions of a second
    /// "f" become "0", quoted text stays; other formats are spreadsheet formats already.
    /// </summary>
    internal static string FormatDotNetToXL(string format, System.Type type)
    {
      if (string.IsNullOrEmpty(format) || type != typeof(System.DateTime))
        return format;
      var sb = new StringBuilder();
      for (int i = 0; i < format.Length; i++)
      {
        char ch = format[i];
        if (ch == '"' || ch == '\'')
        {
          int end = format.IndexOf(ch, i + 1);
          if (end < 0) end = format.Length;
          sb.Append('"').Append(format, i + 1, end - i - 1).Append('"');
          i = end;
        }
        else if (ch == '\\' && i + 1 < format.Length)
          sb.Append(format, i++, 2);
        else if (ch == 't')
        {
          bool both = i + 1 < format.Length && format[i + 1] == 't';
          sb.Append(both ? "AM/PM" : "A/P");
          if (both) i++;
        }
        else if (ch == 'M')
          sb.Append('m');
        else if (ch == 'H')
          sb.Append('h');
        else if (ch == 'f' || ch == 'F')
          sb.Append('0');
        else
          sb.Append(ch);
      }
      return sb.ToString();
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
