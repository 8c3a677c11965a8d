using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using GrapeCity.Documents.Excel;

namespace C1.Win.FlexGrid
{
  /// <summary>
  /// Converts display formats between .NET format strings and spreadsheet format codes; unquoted
  /// text is rewritten, while text in quotes, apostrophes or after a backslash is left alone.
  /// </summary>
  static class FormatUtils
  {
#region public

    public static string FormatDotNetToXL(string fmt, Type dataType)
    {
      return FormatDotNetToXL(fmt, dataType, CultureInfo.CurrentCulture);
    }
    public static string FormatDotNetToXL(string fmt, Type dataType, CultureInfo culture)
    {
      fmt = FormatDotNetToXLInternal(fmt, dataType, culture);

      // A date format that already carries a "$-" locale tag is left as is, so the tag is never
      // added twice by this method.
      if (dataType == typeof(DateTime) && fmt.IndexOf("$-") < 0)
      {
        // The culture id is read once and cached; -1 means not yet read, and a failed read stores
        // 0 so it is not retried.
        if (_lcid < 0)
        {
          try { _lcid = CultureInfo.CurrentCulture.LCID; }
          catch { _lcid = 0; }
        }
        // This checks the current culture, not the culture passed in, so the tag can be added here
        // as well as inside FormatDotNetToXLInternal for the same call.
        if (_lcid == 1041)
        {
          fmt = "[$-411]" + fmt;
        }
      }
      return fmt;
    }
    public static string FormatXLToDotNet(string fmt)
    {
      return FormatXLToDotNetInternal(fmt, CultureInfo.CurrentCulture);
    }

#endregion

#region privates

    static int _lcid = -1;

    static char[] _timeChars = new char[] { 's', 'a', ':' };
    static char[] _dateChars = new char[] { 'd', 'y', '/' };

    /// <summary>
    /// Captures the symbol in a currency tag such as "[$€-407]", stopping at the first '-' or ']',
    /// so the locale part is dropped.
    /// </summary>
    static Regex _rxCurrency = new Regex(@"\[\$([^\-\]]+)[^\]]*\]", RegexOptions.Compiled);
    /// <summary>
    /// Matches a standard specifier with a precision, such as "N2" or "D5".
    /// </summary>
    static Regex _rxCharDigits = new Regex(@"^[A-Za-z][0-9]+$", RegexOptions.Compiled);
    static Regex _rxBrackets = new Regex(@"\[[^\]]*\]", RegexOptions.Compiled);
    /// <summary>
    /// Matches a trailing fraction such as " ?/?" or " ??/16", which .NET cannot show.
    /// </summary>
    static Regex _rxFraction = new Regex(@" \?+/[0-9\?]+$", RegexOptions.Compiled);

    /// <summary>
    /// Escapes backslash first so the backslashes added for '/' and ' ' are not doubled again; "d/M
    /// yyyy" becomes "d\/M\ yyyy".
    /// </summary>
    static string AddEscapes(string fmt)
    {
      StringBuilder sb = new StringBuilder(fmt);
      sb.Replace("\\", "\\\\");
      sb.Replace("/", "\\/");
      sb.Replace(" ", "\\ ");
      return sb.ToString();
    }
    static string FormatDotNetToXLInternal(string fmt, Type dataType, CultureInfo culture)
    {
      if (fmt == null || fmt.Length == 0)
      {
        if (dataType == typeof(DateTime)) return "d"; // ////////////////// return by default
        return string.Empty; // ////////////////////////////////////////// return by default
      }

      // Untyped and DateTime columns treat single letters as date patterns; "D2" style input
      // clears this flag below so it is read as a number.
      bool isStandard = dataType == null || dataType == typeof(object) || dataType == typeof(DateTime);
      NumberFormatInfo nfi = culture.NumberFormat;
      DateTimeFormatInfo dfi = culture.DateTimeFormat;

      // following code determines the number of digits in the formatted string 
      int maxPlaces = nfi.NumberDecimalDigits;
      if (fmt.StartsWith("c") || fmt.StartsWith("C"))
        maxPlaces = nfi.CurrencyDecimalDigits;

      // set sfmt to decimal str
      string sformat = string.Empty;
      if (maxPlaces > 0)
      {
         sformat = "." + new string('0', maxPlaces);
      }

      // Hanlde cases like D2
      Match match = _rxCharDigits.Match(fmt);
      if (match.Success)
      {
        sformat = string.Empty;
        // The digits after the letter replace the culture's default precision: "N3" gives
        // "#,##0.000", and "D5" gives "00000".
        if (Int32.TryParse(fmt.Substring(1), out maxPlaces))
        {
          fmt = fmt.Substring(0, 1); // handle 'n','d'
          isStandard = false;
          if (maxPlaces > 0)
          {
            sformat = "." + new string('0', maxPlaces);
          }
        }
      }

      switch (fmt)
      {
        // currency
        case "c":
        case "C":
          return GetCurrencyFormat(nfi, sformat);

        // number
        case "n":
        case "N":
          return string.Format("#,##0{0}", maxPlaces > 0 ? sformat : string.Empty);

        // percent
        case "p":
        case "P":
          return string.Format("0{0}%", sformat);

        // precise number (....E+002)
        case "e":
        case "E":
          if (sformat.Length > 0)
            return string.Format("0{0}E+00", sformat);
          else
            return "000000E+000"; // default in Excel if no decimal places in .Net

        // hex
        case "x":
        case "X":
          return string.Empty;

        // everything below is standard and will not change

        // integer
        case "D":
        case "d":
          // Zero places still yields one digit, so "D0" gives "0", not an empty format.
          if (!isStandard) return new string('0', match.Success ? Math.Max(1, maxPlaces) : 1); // Excel!
            break;
        // fixed-point
        case "f":
        case "F":
          if (!isStandard)
            return string.Format("0{0}", sformat);
            break;
        // general
        case "g":
        case "G":
          if (!isStandard) return string.Empty;
            break;
      }

      // convert DateTime formats
      if (isStandard)
      {
        switch (fmt)
        {
          // full 
          case "D": fmt = dfi.LongDatePattern; break;
          case "d": fmt = dfi.ShortDatePattern; break;
          case "t": fmt = dfi.ShortTimePattern; break;
          case "T": fmt = dfi.LongTimePattern; break;
          case "f": fmt = string.Format("{0} {1}", dfi.LongDatePattern, dfi.ShortTimePattern); break;
          case "F": fmt = string.Format("{0} {1}", dfi.LongDatePattern, dfi.LongTimePattern); break;
          case "g": fmt = string.Format("{0} {1}", dfi.ShortDatePattern, dfi.ShortTimePattern); break;
          case "G": fmt = string.Format("{0} {1}", dfi.ShortDatePattern, dfi.LongTimePattern); break;
          // partial
          case "m":
          case "M": fmt = dfi.MonthDayPattern; break;
          case "r":
          case "R": fmt = dfi.RFC1123Pattern; break;
          case "s": fmt = dfi.SortableDateTimePattern; break;
          case "u": fmt = dfi.UniversalSortableDateTimePattern; break;
          case "U": fmt = dfi.FullDateTimePattern; break;
          case "y":
          case "Y": fmt = dfi.YearMonthPattern; break;
        }
        // Escapes must be added before the case swaps below so that literal separators stay
        // literal.
        fmt = AddEscapes(fmt);
      }

      // adjust time formats
      if (isStandard)
      {
        string lower = fmt.ToLower();
        if (IndexOfAnyUnquoted(lower, _timeChars) > -1)
        {
          fmt = ReplaceUnquoted(fmt, ".ff", ".00");
          fmt = ReplaceUnquoted(fmt, ".f", ".0");
          // A 't' means a 12-hour clock is in use, so the hours are forced to 'H'.
          if (fmt.IndexOf('t') > -1)
          {
            fmt = ReplaceUnquoted(fmt, "h", "H");
          }
        }

        // adjust DateTime formats
        if (IndexOfAnyUnquoted(lower, _dateChars) > -1)
        {
          // The .NET month 'M' becomes 'm', and the day and year letters are made uppercase.
          fmt = ReplaceUnquoted(fmt, "M", "m");
          fmt = ReplaceUnquoted(fmt, "d", "D");
          fmt = ReplaceUnquoted(fmt, "y", "Y");
        }

        // make AM/PM cases consistent
        fmt = ReplaceUnquoted(fmt, "tt", "AM/PM");
        fmt = ReplaceUnquoted(fmt, "t", "A/P");

        // prepare for invariant culture
        if (culture.LCID == 1041)
        {
          fmt = "[$-411]" + fmt; // use a Western font in Asian cultures
        }
      }

      // replace single quotes with double quotes
      fmt = fmt.Replace("'", "\"");

      // done!
      return fmt;
    }
    static string GetCurrencyFormat(NumberFormatInfo nfi, string strDigits)
    {
      string fmt = string.Empty;

      // Thousands grouping is used only when the culture's first currency group size is positive.
      string sFmt = nfi.CurrencyGroupSizes.Length > 0 && nfi.CurrencyGroupSizes[0] > 0 ? "#,##0" : "0";
      sFmt += strDigits;

      switch (nfi.CurrencyPositivePattern)
      {
        case 1: fmt = sFmt + "$;"; break; // n$
        case 2: fmt = "$ " + sFmt + ";"; break; // $ n
        case 3: fmt = sFmt + " $;"; break; // n $
        default: fmt = "$" + sFmt + ";"; break; // $n
      }

      switch (nfi.CurrencyNegativePattern)
      {
        case 1: fmt = fmt + "-$" + sFmt; break; // -$n  Default
        case 2: fmt = fmt + "$-" + sFmt; break; // $-n
        case 3: fmt = fmt + "$" + sFmt + "-"; break; // $n-
        case 4: fmt = fmt + "(" + sFmt + "$)"; break; // (n$)
        case 5: fmt = fmt + "-" + sFmt + "$"; break; // -n$
        case 6: fmt = fmt + sFmt + "-$"; break; // n-$
        case 7: fmt = fmt + sFmt + "$-"; break; // n$-
        case 8: fmt = fmt + "-" + sFmt + " $"; break; // -n $
        case 9: fmt = fmt + "-$ " + sFmt; break; // -$ n
        case 10: fmt = fmt + sFmt + " $-"; break; // n $-
        case 11: fmt = fmt + "$ " + sFmt + "-"; break; // $ n-
        case 12: fmt = fmt + "$ -" + sFmt; break; // $ -n
        case 13: fmt = fmt + sFmt + "- $"; break; // n- $
        case 14: fmt = fmt + "($ " + sFmt + ")"; break; // ($ n)
        case 15: fmt = fmt + "(" + sFmt + " $)"; break; // (n $)
        default: fmt = fmt + "($" + sFmt + ")"; break; // ($n)
      }

      // A symbol other than '$' is quoted so that its characters are read as literal text.
      if (nfi.CurrencySymbol != "$")
        fmt = fmt.Replace("$", "\""+nfi.CurrencySymbol+"\"");

      return fmt;
    }
    static string FormatXLToDotNetInternal(string fmt, CultureInfo culture)
    {
      // "General" in any case maps to an empty .NET format.
      if (string.IsNullOrEmpty(fmt) || fmt.ToUpper().Equals("GENERAL"))
        return string.Empty;

      // acount for currency symbols
      fmt = _rxCurrency.Replace(fmt, @"'$1'");

      // remove color tags and conditions
      fmt = _rxBrackets.Replace(fmt, string.Empty);

      // handle common extensions
      fmt = _rxFraction.Replace(fmt, ".####");
      // Fill ('*'), escape and padding ('_x') markers have no .NET equivalent; "_(" and "_)" are
      // removed before the bare "_" so the bracket goes with it.
      fmt = ReplaceUnquoted(fmt, "*", string.Empty);
      fmt = ReplaceUnquoted(fmt, "\\", string.Empty);
      fmt = ReplaceUnquoted(fmt, "_(", string.Empty);
      fmt = ReplaceUnquoted(fmt, "_)", string.Empty);
      fmt = ReplaceUnquoted(fmt, "_-", string.Empty);
      fmt = ReplaceUnquoted(fmt, "_", string.Empty);
      fmt = ReplaceUnquoted(fmt, "@", string.Empty);

      // we need to adjust some formats: 
      // that will vary by culture because .NET uses ";" to separate negative and zero
      // time format
      string lower = fmt.ToLower();
      // The checks use "lower", taken before any replacement, so changes made in the time branch
      // do not change the date test below.
      if (IndexOfAnyUnquoted(lower, _timeChars) > -1)
      {
        // Hours become 'H' here and go back to 'h' below if an AM/PM marker is present.
        fmt = ReplaceUnquoted(fmt, "h", "H"); // must be uppercase
        fmt = ReplaceUnquoted(fmt, "S", "s"); // must be lowercase
        fmt = ReplaceUnquoted(fmt, ".00", ".ff");
        fmt = ReplaceUnquoted(fmt, ".0", ".f");

        // handle cases like h:mm
        if (IndexOfAnyUnquoted(lower, _dateChars) > -1)
        {
          fmt = ReplaceUnquoted(fmt, ":MM", ":mm"); // Excel for minutes is "mm"
          fmt = ReplaceUnquoted(fmt, ":M", ":m"); // Excel for minutes is "m"
        }
        else
        {
          // With no date characters, any 'M' in a time format can only mean minutes.
          fmt = ReplaceUnquoted(fmt, "M", "m"); // incase only "M" is used
        }

        // handle AM/PM cases
        fmt = ReplaceUnquoted(fmt, "am/pm", "tt", true);
        fmt = ReplaceUnquoted(fmt, "a/p", "t", true);

        if (fmt.IndexOf('t') > -1)
        {
          fmt = ReplaceUnquoted(fmt, "H", "h");
        }

        // H... first time spec goes first
        int p = fmt.IndexOf(';');
        if (p > -1)
          fmt = fmt.Substring(0, p); // Excel uses negative time for time sums
      }

      // date format
      if (IndexOfAnyUnquoted(lower, _dateChars) > -1)
      {
        // This also turns minute 'm' into 'M', which the ":M" rules just below turn back to
        // minutes.
        fmt = ReplaceUnquoted(fmt, "m", "M"); // Excel for months is "m"
        fmt = ReplaceUnquoted(fmt, "D", "d"); // Excel for day of month is "d"
        fmt = ReplaceUnquoted(fmt, "Y", "y"); // Excel for year is "y"

        // handle cases like h:mm
        if (IndexOfAnyUnquoted(lower, _timeChars) > -1)
        {
          fmt = ReplaceUnquoted(fmt, ":MM", ":mm"); // Excel for minutes is "mm"
          fmt = ReplaceUnquoted(fmt, ":M", ":m"); // Excel for minutes is "m"
        }

        // format can be "dd/mm/yyyy;0;" for blank empty cells (splitted works like only before first time enter)
        int p = fmt.IndexOf(';');
        if (p > -1)
          fmt = fmt.Substring(0, p); // .NET doesn't handle multi-part date formats
      }

      // number formats are complicated:
      // a) Excel uses '.' and ',' for western and asian cultures
      // b) .NET uses current culture
      // c) Excel can have 3 parts to a number format:
      //    "#,###.00;[Red]#,###.00;0.00" - positive;negative;zero
      // d) .NET can have three parts AND four parts for different zero and null formats
      else if (fmt.StartsWith("$"))
      {
        NumberFormatInfo nfi = culture.NumberFormat;
      }

      // fix quotes
      fmt = fmt.Replace("\"", "'");

      // done!
      return fmt;
    }
    internal static string ReplaceUnquoted(string s, string find, string replace)
    {
      return ReplaceUnquoted(s, find, replace, false);
    }
    /// <summary>
    /// Replaces every match of find outside quotes, apostrophes and the character after a
    /// backslash, scanning from left to right without overlaps. With ignoreCase false, a string
    /// with no match at all is returned unchanged.
    /// </summary>
    internal static string ReplaceUnquoted(string s, string find, string replace, bool ignoreCase)
    {
      if (!ignoreCase && s.IndexOf(find) < 0)
        return s;

      bool quote = false;
      bool apos = false;
      bool slash = false;
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < s.Length; i++)
      {
        char ch = s[i];
        bool repl = !quote && !apos && !slash;
        int n = find.Length;
        if (repl && string.Compare(s, i, find, 0, n, ignoreCase) == 0)
        {
          i += n - 1;
          sb.Append(replace);
        }
        else
        {
          sb.Append(ch);
          // A backslash protects only the next character, and a doubled backslash protects
          // nothing.
          slash = !slash && ch == '\\';
          if (ch == '\'' && !quote)
            apos = !apos;
          if (ch == '"' && !apos)
            quote = !quote;
        }
      }
      return sb.ToString();
    }
    /// <summary>
    /// Returns the first index of any of chars outside quotes, escapes and [...] sections, so
    /// "[Red]" or "[$-411]" do not look like date codes; returns -1 if there is none.
    /// </summary>
    internal static int IndexOfAnyUnquoted(string s, params char[] chars)
    {
      bool quote = false;
      bool apos = false;
      bool slash = false;
      bool brack = false;
      for (int i = 0; i < s.Length; i++)
      {
        char ch = s[i];
        if (!quote && !apos && !slash && !brack)
        {
          foreach (char c in chars)
          {
            if (ch == c)
            {
              return i;
            }
          }
        }
        slash = !slash && ch == '\\';
        if (ch == '\'' && !quote)
          apos = !apos;
        if (ch == '"' && !apos)
          quote = !quote;
        if (ch == '[' && !quote && !apos)
          brack = true;
        if (ch == ']' && !quote && !apos)
          brack = false;
      }
      return -1;
    }
    #endregion
  }
}
