/*
 * Flattens the pages of a C1DocumentSource document into delimited text laid out as a grid.
 * CoreExport walks the pages in the output range and sends every fragment through ObjectExport to
 * an exporter for its type, which records ObjectField entries at absolute twip positions. As each
 * field is added, its top, bottom, left and right edges are merged into the sorted boundary lists
 * _arow and _acol, with nearby edges folded together by a tolerance. Save then replays the fields
 * in recorded order, maps each field's top and left to a boundary index, writes line breaks and
 * the current culture's list separator to reach that cell, and writes the field's text, quoted
 * where needed. CoreExport must run before Save, and the exporters share the current page, origin
 * offset and already-exported map held in fields.
 */
extern alias C1WinBitmap; // 232's C1.Win.Bitmap, referenced under an alias so that its namespace does not hide GDI+'s Bitmap
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Drawing;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using C1WinBitmap::C1.Win.Bitmap;
using C1.Win.Interop;
using C1.Win.PdfDocument;
using C1.Win.Document;
using C1.ElbeLio;
using C1.ElbeLio.Objects;
using Font = System.Drawing.Font;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// Represents a provider that implements functionality to save C1DocumentSource document into CSV format.
    /// </summary>
    public class CsvFilter : StructureFilter
    {
        #region constants

        /// <summary>
        /// One point is 20 twips; this converts tolerances given in points into the twip units used
        /// by field positions and boundaries, and it is also the upper limit of the Tolerance
        /// property.
        /// </summary>
        private const int TwipsPerPoint = 20;
        private const int PointsPerInch = 72;
        private const double Edge = 25.20;
        internal const float XCoeff = 1.0f;
        internal const float YCoeff = 1.0f;

        #endregion

        #region Methods

        #region overrides

        /// <summary>
        /// Copies the export options from the options form.
        /// </summary>
        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            // The base class copies its shared options first; only the tolerance is specific to
            // this filter.
            base.CopyPropertiesFromOptionsForm(f);

            // The cast throws InvalidCastException when the form is not a CsvOptionsForm.
            CsvOptionsForm opts = (CsvOptionsForm)f;
            // Goes through the Tolerance setter, so a form value outside 0 to 20 raises
            // ArgumentException here.
            Tolerance = opts.Tolerance;
        }

        /// <summary>
        /// Copies the export options to the options form.
        /// </summary>
        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);

            CsvOptionsForm opts = (CsvOptionsForm)f;
            opts.Tolerance = Tolerance;
        }

        /// <summary>
        /// CoreExport stacks all pages into one continuous grid, so the output has no page breaks.
        /// </summary>
        internal override bool IsPaginated()
        {
            return false;
        }

        #endregion

        #region private and public methods

        internal override void InternalExport(IExecutionContext context)
        {
            // CoreExport fills the field list and the row and column boundaries that Save reads,
            // so it has to run first.
            CoreExport();
            Save(GetMainStream());
        }

        /// <summary>
        /// Saves the document to a stream.
        /// </summary>
        /// <param name="stream">A <see cref="System.IO.Stream"/> that will receive the document.</param>
        public void Save(Stream stream)
        {
            // The delimiter follows the machine's culture, for example a comma under en-US and a
            // semicolon under de-DE, so the same document can produce differently separated files.
            string listSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            // Disposing the writer at the end flushes it and also closes the stream it was given.
            using (StreamWriter sw = new StreamWriter(stream, System.Text.Encoding.UTF8))
            {
                // A negative value means no field has been written yet.
                int prevTop = -1;
                // Row and col are the output cursor; both search loops below start at the cursor,
                // so it only moves forward and a field whose boundary lies above it is written on
                // the current line.
                int row = 0;
                int col = 0;
                // With the default Tolerance of 10, CsvTolerance is 10 / 2 + 0.8 = 5.8 points,
                // which gives 116 twips.
                int toleranceValue = (int)(TwipsPerPoint * CsvTolerance);
                // Fields are visited in the order the exporters recorded them, which follows
                // document traversal rather than position.
                foreach (ObjectField of in _objects)
                {
                    // Fields without a value, such as area backgrounds and lines, only shaped the
                    // row and column boundaries and produce no text.
                    if (of.Value == null)
                        continue;

                    // new row
                    int rowNum = row;
                    // Picks the first boundary at or after the cursor that lies below the field's
                    // top or within tolerance of it; if none qualifies, the field stays on the
                    // cursor's row. Example: boundaries [0, 400, 800], cursor 0, Top 410,
                    // tolerance 116: 0 is neither below nor within 116, 400 is within 10, so the
                    // row is 1.
                    for (int n = row; n < _arow.Count; n++)
                    {
                        int diff = _arow[n];
                        if (of.Top < diff || Math.Abs(diff - of.Top) <= toleranceValue)
                        {
                            rowNum = n;
                            break;
                        }
                    }
                    // Moving to a new line restarts the column search from the left edge.
                    if (row != rowNum) col = 0;

                    // new column
                    int colNum = col;
                    // Same search over the column boundaries, compared against the field's left
                    // edge and starting from the current column.
                    for (int n = col; n < _acol.Count; n++)
                    {
                        int diff = _acol[n];
                        if (of.Left < diff || Math.Abs(diff - of.Left) <= toleranceValue)
                        {
                            colNum = n;
                            break;
                        }
                    }

                    // The first field's computed column still applies, so it may be preceded by
                    // separators but never by blank lines.
                    if (prevTop < 0)
                        rowNum = 0; // The first field goes to the beginning of the file - no new-line before

                    while (row < rowNum)
                    {
                        // Each line break moves down one boundary; boundaries with no field
                        // between them become empty lines.
                        sw.WriteLine();
                        row++;
                    }

                    while (col < colNum)
                    {
                        // One separator per skipped column; when two fields map to the same cell,
                        // no separator is written and their texts run together.
                        sw.Write(listSeparator);
                        col++;
                    }

                    // Numbers and dates come back formatted in the current culture, so a value
                    // such as 1,234.50 can contain the separator and be quoted below.
                    string text = GetFormattedText(of);

                    // Text that holds the separator, a double quote or a line break is quoted,
                    // with each inner quote doubled.
                    if (text.Contains(listSeparator) ||
                        text.Contains("\"") ||
                        text.Contains("\n") || text.Contains("\r"))
                    {
                        sw.Write('"');
                        // Example: He said "hi" is written as "He said ""hi""", with the outer
                        // quotes added around it.
                        sw.Write(text.Replace("\"", "\"\""));
                        sw.Write('"');
                    }
                    else
                    {
                        sw.Write(text);
                    }

                    // The cursor now sits at this field's cell for the next field's search.
                    row = rowNum;
                    col = colNum;
                    int prevLeft = of.Left;
                    // Only the sign matters: once a non-negative top has been stored, later fields
                    // keep their computed row instead of being forced to the first line.
                    prevTop = of.Top;
                }
            } // end of using
        }

        /// <summary>
        /// Turns a field's value into cell text: numbers and dates use the field's .NET format
        /// string in the current culture, booleans become TRUE or FALSE, exceptions give their
        /// message, RTF strings are reduced to plain text and other strings pass through; any other
        /// value yields an empty string.
        /// </summary>
        private string GetFormattedText(ObjectField of)
        {
            if (of == null || of.Value == null) return string.Empty;

            object val = of.Value;
            string strVal = string.Empty;

            string format = of.Format;
            bool noFormat = string.IsNullOrEmpty(format);

            if (val is byte || val is sbyte || val is short || val is ushort || val is int || val is uint || 
                val is long || val is ulong || val is float || val is double || val is decimal)
            {
                // Convert.ToDecimal keeps at most seven significant digits of a float, so 0.1f is
                // formatted as 0.1 rather than as the longer binary expansion it gets when widened
                // to double directly.
                if (val is float) val = Convert.ToDecimal(val);

                // A null or empty format gives the general format; for example 1234.5 with format
                // N2 becomes 1,234.50 under en-US.
                strVal = Convert.ToDouble(val).ToString(format);
            }
            else if (val is DateTime)
            {
                strVal = ((DateTime)val).ToString(format);
            }
            else if (val is bool)
            {
                // Fixed upper-case words, independent of the culture.
                strVal = (bool)val ? "TRUE" : "FALSE";
            }
            else if (val is Exception)
            {
                strVal = ((Exception)val).Message;
            }
            else if (of.IsRtf) // RTF
            {
                // Round-trips through an ElbeLio document: the RTF is loaded from its UTF-8 bytes,
                // and the SaveToText output is decoded as UTF-8 to give the plain text.
                ElbeLioDocument doc = new ElbeLioDocument();
                using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(val.ToString())))
                {
                    doc.LoadFromRtf(ms);
                }
                using (var ms = new MemoryStream())
                {
                    doc.SaveToText(ms);
                    strVal = Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            else if (val is string)
            {
                strVal = val.ToString();
            }      
            return strVal;
        }

        /// <summary>
        /// Replaces every per-export collection with a new empty one before walking the pages.
        /// </summary>
        internal void CoreExport()
        {
            _bookmarks = new Dictionary<string, ObjectField>();
            _already = new Dictionary<RenderObject, int>();
            _objects = new List<ObjectField>();
            _arow = new List<int>();
            _acol = new List<int>();

            DocumentInfo docInfo = DocumentInfo == null ? Document.DocumentInfo : DocumentInfo;

            OutputRange rng = Range;

            for (int i = 0; i < Pages.Count; i++)
            {
                // An inverted range walks the pages from last to first.
                int k = rng != null && rng.Inverted ? Pages.Count - i - 1 : i;
                _page = Pages[k];

                // Pages outside the range are skipped by page number, while the loop index above
                // only sets the order.
                if (rng != null && !rng.Contains(_page.PageNo))
                    continue;

                // Every page after the document's first is placed 300 twips below the lowest row
                // boundary recorded so far; _arow is kept sorted, so its last element is the
                // lowest edge, and all pages end up in one vertical coordinate space.
                if (_page.PageIndex > 0) // there is margin between pages
                    _top = (_arow.Count > 0 ? _arow[_arow.Count - 1] : 0) + 300; // There are own margins in areas between pages		

                foreach (RenderFragment rf in _page.Fragments)
                {
                    // Each top-level fragment is dispatched by type; nested fragments are reached
                    // through the container exporters.
                    ObjectExport(rf);
                }
            }
        }

        #region TextBase methods

        /// <summary>
        /// Prefixes each slash and space with a backslash so they are taken literally, after
        /// doubling existing backslashes. Example: d/M yyyy becomes d\/M\ yyyy.
        /// </summary>
        private static string AddEscapes(string fmt)
        {
            StringBuilder sbFmt = new StringBuilder(fmt);
            // first add escape to \ - others looked as C#

            sbFmt.Replace(@"\", @"\\");
            sbFmt.Replace(@"/", @"\/");
            sbFmt.Replace(@" ", @"\ ");
            return sbFmt.ToString();
        }

        /// <summary>
        /// Translates a .NET format string into a spreadsheet-style number format for the given
        /// culture. Standard numeric letters become digit masks, while standard date letters are
        /// expanded to the culture's patterns and then converted character by character. An empty
        /// or missing format yields d for DateTime and an empty string otherwise.
        /// </summary>
        private static string FormatDotNetToXLInternal(string fmt, Type dataType, System.Globalization.CultureInfo culture)
        {
            if (fmt == null || fmt.Length == 0)
            {
                if (dataType == typeof(DateTime)) return "d";
                return string.Empty;
            }

            // Untyped values and DateTime are treated as possible dates, so letters such as d and
            // D resolve to date patterns rather than integer masks.
            bool isAutoType =
                dataType == null || dataType == typeof(object) || dataType == typeof(DateTime);

            System.Globalization.NumberFormatInfo nfi = culture.NumberFormat;
            System.Globalization.DateTimeFormatInfo dfi = culture.DateTimeFormat;
            // The default number of decimals, for example 2 under en-US, gives a decimal part of
            // .00.
            int nDecDig = nfi.NumberDecimalDigits;

            //perish cases with precision
            if (fmt.StartsWith("c") || fmt.StartsWith("C")) nDecDig = nfi.CurrencyDecimalDigits;
            string decSeparator = string.Empty;
            if (nDecDig >= 0) decSeparator = "." + new string('0', nDecDig);

            // A single letter followed by digits, such as N3, carries its own precision: the
            // letter is kept, the digits set the decimals, and the value is treated as numeric. If
            // the digits do not fit an int, the decimal part stays empty.
            if (_rxCharDigits.Match(fmt).Success)
            {
                decSeparator = string.Empty;
                if (Int32.TryParse(fmt.Substring(1), out nDecDig))
                {
                    fmt = fmt.Substring(0, 1);
                    isAutoType = false;
                    decSeparator = "." + new string('0', nDecDig);
                }
            }

            // formats from .Net formatting
            switch (fmt)
            {
                case "c":
                case "C":  //currency
                    return GetCurrencyFormat(nfi, decSeparator);

                case "n":
                case "N": //normal
                    // Example: N3 gives #,##0.000, while N0 gives #,##0 because no decimal part is
                    // added when the count is zero.
                    return string.Format("#,##0{0}", nDecDig > 0 ? decSeparator : string.Empty);

                case "p":
                case "P": // prozent
                    // Example: P1 gives 0.0%.
                    return string.Format("0{0}%", decSeparator);

                case "e":
                case "E": // scientific
                    // Example: E2 gives 0.00E+00; the fixed mask is used only when the decimal
                    // part is empty.
                    if (decSeparator.Length > 0)
                        return string.Format("0{0}E+00", decSeparator);
                    return "000000E+000";

                case "x":
                case "X":// hex
                    // There is no hexadecimal mask, so no format is produced.
                    return string.Empty;
            }

            // not currecy format -- formats from .Net formatting
            if (!isAutoType)
            {
                // Reached for an explicit non-date type or a precision specifier, where D, F and G
                // are numeric.
                switch (fmt)
                {
                    case "D":
                    case "d":// integer
                        // Example: D4 gives 0000, while a bare D uses the culture's default
                        // decimals, for example 00 under en-US; at least one zero is always
                        // produced.
                        return new string('0', Math.Max(1, nDecDig));

                    case "f":
                    case "F": // Fixed-point 
                        // Example: F3 gives 0.000.
                        return string.Format("0{0}", decSeparator);

                    case "g":
                    case "G":   // general representation
                        return string.Empty;
                }
            }

            // formats from .Net formatting
            if (isAutoType)
            {
                // Standard date and time letters are replaced by the culture's matching patterns;
                // any other string is taken as a custom pattern and goes unchanged to the escaping
                // step.
                switch (fmt)
                {
                    case "D":
                        fmt = dfi.LongDatePattern;
                        break;
                    case "d":  // short date
                        fmt = dfi.ShortDatePattern;
                        break;
                    case "t": // short time
                        fmt = dfi.ShortTimePattern;
                        break;
                    case "T":// long time
                        fmt = dfi.LongTimePattern;
                        break;
                    case "f": //full date time
                        fmt = dfi.LongDatePattern + " " + dfi.ShortTimePattern;
                        break;
                    case "F": // full date time
                        fmt = dfi.LongDatePattern + " " + dfi.LongTimePattern;
                        break;
                    case "g": // general date/time without sec 
                        fmt = dfi.ShortDatePattern + " " + dfi.ShortTimePattern;
                        break;
                    case "G": // general date/time with sec
                        fmt = dfi.ShortDatePattern + " " + dfi.LongTimePattern;
                        break;
                    case "m":
                    case "M":// month-day
                        fmt = dfi.MonthDayPattern;
                        break;
                    case "r":
                    case "R": // rfc1123 
                        fmt = dfi.RFC1123Pattern;
                        break;
                    case "s": // sortable date and time string
                        fmt = dfi.SortableDateTimePattern;
                        break;
                    case "u": // sortable universal time
                        fmt = dfi.UniversalSortableDateTimePattern;
                        break;
                    case "U": // file time
                        fmt = dfi.FullDateTimePattern;
                        break;
                    case "y":
                    case "Y":// year-month time
                        fmt = dfi.YearMonthPattern;
                        break;

                    default:
                        // formats has been allready converted
                        break;
                }
                // Escapes slashes and spaces, so date separators and spaces in the expanded
                // pattern are written literally.
                fmt = AddEscapes(fmt);
            }

            // format from .Net formatting
            if (isAutoType)
            {
                // lcFmt is a lower-case copy, so the tests below find s, a, d and y in either
                // case, outside quotes, escapes and brackets.
                string lcFmt = fmt.ToLower();
                if (IndexOfAnyUnquoted(lcFmt, _timeChars) > -1)
                {
                    // The two-digit fraction is replaced before the one-digit one; otherwise .ff
                    // would become .0f.
                    fmt = ReplaceUnquoted(fmt, ".ff", ".00");
                    fmt = ReplaceUnquoted(fmt, ".f", ".0");
                    if (fmt.IndexOf('t') > -1)
                        fmt = ReplaceUnquoted(fmt, "h", "H");
                }
                // In a date pattern, month letters become lower case and day and year letters
                // become upper case.
                if (IndexOfAnyUnquoted(lcFmt, _dateChars) > -1)
                {
                    fmt = ReplaceUnquoted(fmt, "M", "m");
                    fmt = ReplaceUnquoted(fmt, "d", "D");
                    fmt = ReplaceUnquoted(fmt, "y", "Y");
                }

                // tt is replaced before t; otherwise each t of tt would become A/P.
                fmt = ReplaceUnquoted(fmt, "tt", "AM/PM");
                fmt = ReplaceUnquoted(fmt, "t", "A/P");
                // Cultures with LCID 1041 get a bracketed locale prefix in front of the format.
                if (culture.LCID == 1041) fmt = "[$-411]" + fmt;
            }

            // .NET marks literal text with apostrophes; the result uses double quotes instead.
            fmt = fmt.Replace('\'', '\"');
            return fmt;
        }

        /// <summary>
        /// Builds a positive;negative currency mask from the culture's patterns, writing $ as a
        /// placeholder that is replaced by the real symbol at the end. Example: group size 3,
        /// positive pattern 0, negative pattern 1 and digits .00 give $#,##0.00;-$#,##0.00.
        /// </summary>
        private static string GetCurrencyFormat(System.Globalization.NumberFormatInfo nfi, string strDigits)
        {
            string str = string.Empty;
            // Without a positive first group size, no thousands separator is used.
            string dgr = nfi.CurrencyGroupSizes.Length > 0 && nfi.CurrencyGroupSizes[0] > 0 ? "#,##0" : "0";
            dgr += strDigits;

            switch (nfi.CurrencyPositivePattern)
            {
                case 1:
                    str = dgr + "$;";
                    break;
                case 2:
                    str = "$ " + dgr + ";";
                    break;
                case 3:
                    str = dgr + " $;";
                    break;
                // Unknown positive patterns fall back to the symbol-first layout.
                default:
                    str = "$" + dgr + ";";
                    break;
            }

            switch (nfi.CurrencyNegativePattern)
            {
                case 1:
                    str = str + "-$" + dgr;
                    break;
                case 2:
                    str = str + "$-" + dgr;
                    break;
                case 3:
                    str = str + "$" + dgr + "-";
                    break;
                case 4:
                    str = str + "(" + dgr + "$)";
                    break;
                case 5:
                    str = str + "-" + dgr + "$";
                    break;
                case 6:
                    str = str + dgr + "-$";
                    break;
                case 7:
                    str = str + dgr + "$-";
                    break;
                case 8:
                    str = str + "-" + dgr + " $";
                    break;
                case 9:
                    str = str + "-$ " + dgr;
                    break;
                case 10:
                    str = str + dgr + " $-";
                    break;
                case 11:
                    str = str + "$ " + dgr + "-";
                    break;
                case 12:
                    str = str + "$ -" + dgr;
                    break;
                case 13:
                    str = str + dgr + "- $";
                    break;
                case 14:
                    str = str + "($ " + dgr + ")";
                    break;
                case 15:
                    str = str + "(" + dgr + " $)";
                    break;
                // Unknown negative patterns, including 0, put parentheses around the symbol-first
                // amount.
                default:
                    str = str + "($" + dgr + ")";
                    break;

            }

            // A symbol other than $ is inserted in double quotes so it is taken literally, for
            // example "€" in place of each $.
            if (nfi.CurrencySymbol != "$")
                str = str.Replace("$", "\"" + nfi.CurrencySymbol + "\"");

            return str;
        }

        /// <summary>
        /// Translates a spreadsheet-style number format back into a .NET format string. Empty text
        /// or General in any case yields an empty string, and bracket codes and fill, padding,
        /// escape and text markers are stripped. Time and date letters are then brought to the .NET
        /// case rules.
        /// </summary>
        private static string FormatXLToDotNetInternal(string fmt, System.Globalization.CultureInfo culture)
        {
            if (string.IsNullOrEmpty(fmt) || fmt.ToUpper().Equals("GENERAL"))
                return string.Empty;

            // A bracketed currency block keeps only its symbol, quoted: the regex captures the
            // text after [$ up to a hyphen or closing bracket, so [$€] becomes '€'.
            fmt = _rxCurrency.Replace(fmt, "'$1'"); // change to .Net format $ sign
            // Every other bracket section, such as a colour or an elapsed-time marker, is dropped.
            fmt = _rxBrackets.Replace(fmt, string.Empty); // remove [...]

            // clean-up formattings.Net doesn't support
            fmt = _rxFraction.Replace(fmt, ".####");  // fraction, looks like .#### by now

            fmt = ReplaceUnquoted(fmt, @"*", string.Empty); // * -- remove asterics
            fmt = ReplaceUnquoted(fmt, @"\", string.Empty); // \ -- remove ecranings
            // The two-character padding codes are removed before the bare underscore so that both
            // their characters go; a lone underscore removes only itself.
            fmt = ReplaceUnquoted(fmt, @"_(", string.Empty);
            fmt = ReplaceUnquoted(fmt, @"_)", string.Empty);
            fmt = ReplaceUnquoted(fmt, @"_-", string.Empty);
            fmt = ReplaceUnquoted(fmt, @"_", string.Empty);
            fmt = ReplaceUnquoted(fmt, @"@", string.Empty);

            // Taken once, before any case changes, so the time and date tests below see the
            // original letters.
            string lcFmt = fmt.ToLower();

            if (IndexOfAnyUnquoted(lcFmt, _timeChars) > -1)
            {
                // Time parts support
                fmt = ReplaceUnquoted(fmt, "h", "H");
                fmt = ReplaceUnquoted(fmt, "S", "s");
                // The two-digit fraction is handled before the one-digit one; otherwise .00 would
                // turn into .f0.
                fmt = ReplaceUnquoted(fmt, ".00", ".ff");
                fmt = ReplaceUnquoted(fmt, ".0", ".f");
                if (IndexOfAnyUnquoted(lcFmt, _dateChars) > -1)
                {
                    // With a date present, only minutes after a colon are made lower case, since
                    // the date step below turns the other m's into months.
                    fmt = ReplaceUnquoted(fmt, ":MM", ":mm");
                    fmt = ReplaceUnquoted(fmt, ":M", ":m");
                }
                else
                {
                    // Without a date, every M is a minute.
                    fmt = ReplaceUnquoted(fmt, "M", "m");
                }
                // Case-insensitive, so AM/PM and am/pm both become tt.
                fmt = ReplaceUnquoted(fmt, "am/pm", "tt", true);
                fmt = ReplaceUnquoted(fmt, "a/p", "t", true);
                // With an AM/PM designator present, the hours become 12-hour h.
                if (fmt.IndexOf('t') > -1)
                {
                    fmt = ReplaceUnquoted(fmt, "H", "h");
                }
                int scpos = fmt.IndexOf(';');
                // Only the first section is kept, because .NET date formats have no sections.
                if (scpos > -1) fmt = fmt.Substring(0, scpos); // [h]::mm -> HH::mm			
            }

            // Example: m/d/yy h:mm gets H in the time step; m then becomes M, which briefly makes
            // the minutes MM, and the :MM replacement below restores them, giving M/d/yy H:mm.
            if (IndexOfAnyUnquoted(lcFmt, _dateChars) > -1)
            {
                // Date parts support 
                fmt = ReplaceUnquoted(fmt, "m", "M");
                fmt = ReplaceUnquoted(fmt, "D", "d");
                fmt = ReplaceUnquoted(fmt, "Y", "y");
                if (IndexOfAnyUnquoted(lcFmt, _timeChars) > -1)
                {
                    fmt = ReplaceUnquoted(fmt, ":MM", ":mm");
                    fmt = ReplaceUnquoted(fmt, ":M", ":m");
                }
                int scpos = fmt.IndexOf(';');
                if (scpos > -1) fmt = fmt.Substring(0, scpos); // [$€-de-DE]d mmm yyyy;@
            }
            else if (fmt.StartsWith("$"))
            {
                System.Globalization.NumberFormatInfo nfi = culture.NumberFormat;

            }

            // Double-quoted literals become apostrophe-quoted, which is how .NET marks literal
            // text.
            fmt = fmt.Replace('\"', '\'');
            return fmt;
        }

        internal static string ReplaceUnquoted(string s, string find, string replace)
        {
            return ReplaceUnquoted(s, find, replace, false);
        }

        /// <summary>
        /// Replaces each occurrence of find that lies outside double quotes, apostrophe quotes and
        /// backslash escapes, and copies all other characters unchanged. Example: h "h" with h
        /// replaced by H gives H "h". A doubled backslash escapes only itself, so the character
        /// after it can still match.
        /// </summary>
        internal static string ReplaceUnquoted(string s, string find, string replace, bool ignoreCase)
        {
            // A case-sensitive search with no hit returns the input string itself; the ignore-case
            // path always scans.
            if (!ignoreCase && s.IndexOf(find) < 0) return s;

            bool iir = false; // in inversed
            bool iiq = false; // in quoted
            bool im = false;  // mask

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char cc = s[i];

                bool ichk = !iir && !iiq && !im;
                int len = find.Length;

                // Matched text is appended as the replacement and skipped, so its characters never
                // change the quote or escape state.
                if (ichk && string.Compare(s, i, find, 0, len, ignoreCase) == 0)
                {
                    i += len - 1;
                    sb.Append(replace);
                }
                else
                {
                    sb.Append(cc);

                    // The escape flag is set only for a backslash that is not itself escaped.
                    im = !im && cc == '\\';

                    if (cc == '\'' && !iir)
                        iiq = !iiq;

                    if (cc == '\"' && !iiq)
                        iir = !iir;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the index of the first character from chars that stands outside double quotes,
        /// apostrophe quotes, a backslash escape or a [ ] section, or -1 if there is none. Each
        /// character is tested before it updates the state, so a closing bracket still counts as
        /// inside. Example: searching [h]:mm for a colon gives 3.
        /// </summary>
        internal static int IndexOfAnyUnquoted(string s, params char[] chars)
        {
            bool iir = false; // in inversed
            bool iiq = false; // in quoted
            bool iil = false; // in long -- like [t]
            bool im = false; // in mask			

            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (!iir && !iiq && !im && !iil)
                {
                    foreach (char chr in chars)
                        if (c == chr) return i;
                }
                // process masks
                im = !im && c == '\\';

                // Process apostrophes
                if (c == '\'' && !iir) iiq = !iiq;

                // Process quotation mark
                if (c == '\"' && !iiq) iir = !iir;

                // Process [..] section
                if (c == '[' && !iir && !iiq) iil = true;
                if (c == ']' && !iir && !iiq) iil = false;
            }
            return -1;
        }

        #endregion

        /// <summary>
        /// Returns whether exporting to CSV preserves the range that was passed to GetSource method of CsvFilter.
        /// </summary>
        /// <param name="rangeType">The type of the range that was given as a parameter to GetSource method.</param>
        /// <returns>False.</returns>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            return false;
        }

        #region others

        private static float GetPixelValue(double value)
        {
            float f = (float)Unit.Convert(Utils.ToTwips(value, 96.0), UnitTypeEnum.Twip, 96.0);
            return f;
        }

        private static float GetUnitValue(UnitTypeEnum unitType, double value)
        {
            return (float)Unit.Convert(value, unitType, 96.0);
        }

        /// <summary>
        /// A unit whose string form is null counts as unset and yields the default unchanged;
        /// otherwise the value is converted to points, unlike fragment bounds, which are in twips.
        /// </summary>
        private static float GetUnitValue(Unit unit, double defaultValue)
        {
            if ((string)unit != null)
                return (float)unit.Convert(UnitTypeEnum.Point);
            return (float)defaultValue;
        }

        /// <summary>
        /// Converts a fragment's bounds from the document's measurement units to rounded twips;
        /// zero or negative values become 0.
        /// </summary>
        private RectangleF GetRenderBounds(RenderFragment rf)
        {
            if (rf == null)
                return RectangleF.Empty;

            Rect r = rf.Bounds;

            int x = GetValueInTwips(r.Left, 0);
            int y = GetValueInTwips(r.Top, 0);
            int width = GetValueInTwips(r.Width, 0);
            int height = GetValueInTwips(r.Height, 0);

            return new RectangleF(x, y, width, height);
        }

        /// <summary>
        /// Bounds of an object's position in points; a missing position gives an empty rectangle.
        /// </summary>
        private RectangleF GetRenderBounds(C1Position position)
        {
            if (position == null)
                return RectangleF.Empty;

            float x = GetUnitValue(position.X, 0);
            float y = GetUnitValue(position.Y, 0);
            float width = GetUnitValue(position.Width, 0);
            float height = GetUnitValue(position.Height, 0);

            return new RectangleF(x, y, width, height);
        }

        /// <summary>
        /// The fragment's bounds are preferred when a fragment is given.
        /// </summary>
        private RectangleF GetRenderBounds(RenderObject ro, RenderFragment rf = null)
        {
            if (rf != null)
                return GetRenderBounds(rf);

            if (ro != null)
                return GetRenderBounds(ro.Position as C1Position);

            return RectangleF.Empty;
        }

        /// <summary>
        /// Converts a length from the document's measurement units to rounded twips. The comparison
        /// with minValue happens before conversion, so any value at or below it returns minValue
        /// itself; for example, a pen width of 0 with minimum 1 returns 1.
        /// </summary>
        private int GetValueInTwips(double value, int minValue)
        {
            if (value <= minValue)
                return minValue;

            return (int)Math.Round(Unit.Convert(value, this.Document.MeasurementUnits, UnitTypeEnum.Twip));
        }

        /// <summary>
        /// Size in twips at 1440 twips per inch; a zero resolution counts as 96 dpi, so 96 pixels
        /// give 1440 twips.
        /// </summary>
        private static C1.Win.Interop.Size GetImageSizeInTwips(C1Bitmap img)
        {
            double dpiX = img.DpiX;
            double dpiY = img.DpiY;
            if (dpiX == 0) dpiX = 96;
            if (dpiY == 0) dpiY = 96;
            int w = (int)Math.Round(img.PixelWidth * 1440 / dpiX);
            int h = (int)Math.Round(img.PixelHeight * 1440 / dpiY);
            return new C1.Win.Interop.Size(w, h);
        }

        /// <summary>
        /// Same calculation for a GDI+ image, using its horizontal and vertical resolution.
        /// </summary>
        private static System.Drawing.Size GetImageSizeInTwips(Image img)
        {
            float dpiX = img.HorizontalResolution;
            float dpiY = img.VerticalResolution;
            if (dpiX == 0) dpiX = 96;
            if (dpiY == 0) dpiY = 96;
            int w = (int)Math.Round(img.Width * 1440 / dpiX);
            int h = (int)Math.Round(img.Height * 1440 / dpiY);

            return new System.Drawing.Size(w, h);
        }

        #endregion

        #region CsvFilter methods

        /// <summary>
        /// Replaces page and date placeholders in place: [Page] and [PageNo] both take the page's
        /// number, and [Pages] and [PageCount] take its page count.
        /// </summary>
        private void TextReplaces(StringBuilder sb, C1Hyperlink link)
        {
            // Process hypelink page
            if (link != null)
            {
                int n = -1;
                if (n != -1)
                    sb.Replace("[HyperlinkPageNo]", n.ToString());
            }


            int ln = sb.Length;
            int pageNo = _page.PageIndex;
            int pageNoStart = _page.PageNo;
            int pageCount = _page.PageCount;

            string page = "[Page]";
            string pages = "[Pages]";
            sb.Replace(pages, pageCount.ToString());
            sb.Replace(page, pageNoStart.ToString());

            // When [Page] or [Pages] changed the text length, leftover joining ampersands and
            // double quotes are also stripped, so "Page " & [Page] becomes Page 3.
            if (ln != sb.Length)
            {
                sb.Replace(" & ", string.Empty);
                sb.Replace("&", string.Empty);
                sb.Replace("\"", string.Empty);
            }
            string pNo = "[PageNo]";
            string pCount = "[PageCount]";

            sb.Replace(pNo, pageNoStart.ToString());
            sb.Replace(pCount, pageCount.ToString());

            // Both timestamps use the local time at export, as short date plus short time in the
            // current culture.
            sb.Replace("[GeneratedDateTime]", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
            sb.Replace("[PrintedDateTime]", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
        }

        /// <summary>
        /// Position from the fragment in twips, relative to the current origin, which the other
        /// overload adds.
        /// </summary>
        private ObjectField AddArea(RenderFragment rf)
        {
            RenderObject ro = rf.RenderObject;
            RectangleF rect = GetRenderBounds(rf);
            return AddArea(ro.Style, (int)rect.Left, (int)rect.Top, (int)rect.Width, (int)rect.Height);
        }

        /// <summary>
        /// Records a field without a value for a container so that its edges still become row and
        /// column boundaries. A zero width or height records nothing and returns null, and
        /// AreaExport then skips the container's children.
        /// </summary>
        private ObjectField AddArea(Style style, int left, int top, int width, int height)
        {
            if (width == 0 || height == 0) return null;

            // The stored position is absolute: the current origin plus the position inside the
            // container.
            ObjectField of = new ObjectField(style, null, _left + left, _top + top, width, height);

            ObjectField prev = GetPreviousObject();

            // Half the left and top border widths become DeltaX and DeltaY, which AreaExport adds
            // to the origin for the children.
            SetDelta(of, style);
            AddObjectField(of);

            return of;
        }

        /// <summary>
        /// A line contributes only its edges; the pen itself is not stored.
        /// </summary>
        private ObjectField AddLine(ILine line, int left, int top, int width, int height)
        {
            ObjectField of = new ObjectField(null, null, _left + left, _top + top, width, height);

            AddObjectField(of);

            return of;
        }

        /// <summary>
        /// A null text is stored as an empty string, so the field still reaches Save and moves the
        /// cursor to its cell.
        /// </summary>
        private ObjectField AddText(string text, Style style, int left, int top, int width, int height)
        {
            ObjectField of = new ObjectField(style, (text != null) ? text : string.Empty,
                 _left + left, _top + top, width, height);
            of.CanMerged = true;
            AddObjectField(of);

            return of;
        }

        /// <summary>
        /// Width is the measured text width in points times 20; unlike AddText, the position is
        /// stored as passed, with no origin added.
        /// </summary>
        private ObjectField AddTextPart(string text, Style style, int left, int top, int height)
        {
            Font font = new Font(style.FontName, style.FontSize);
            int width = (int)Math.Round(TwipsPerPoint * MeasureText(text, font).Width);
            ObjectField of = new ObjectField(style, text, left, top, width, height);
            of.CanMerged = true;
            AddObjectField(of);
            return of;
        }

        /// <summary>
        /// With a fragment, the area's own field is recorded and its child fragments are exported
        /// relative to the area's inner corner. Without a fragment, the child objects are visited
        /// directly.
        /// </summary>
        private void AreaExport(RenderArea ra, RenderFragment rf = null)
        {
            if (rf != null && ra != rf.RenderObject)
                throw new Exception(c_MismatchObjects);

            if (rf != null)
            {
                // keep left & top parameters
                int left = _left;
                // The origin is saved so it can be restored after the children, however they
                // finish.
                int top = _top;

                try
                {
                    // container with background or border
                    ObjectField of = AddArea(rf);

                    if (of != null)
                    {
                        // Children are positioned from the area's absolute corner plus half its
                        // border; for example, an area at 1440, 720 with no borders moves the
                        // origin there.
                        _left = of.Left + of.DeltaX;
                        _top = of.Top + of.DeltaY;

                        if (rf.ChildFragments != null)
                        {
                            int count = rf.ChildFragments.Count;

                            for (int i = 0; i < count; i++)
                            {
                                RenderFragment rff = rf.ChildFragments[i];
                                ObjectExport(rff.RenderObject, rff);
                            }
                        }
                    }
                }
                finally
                {
                    // Restoring in finally keeps an exception in a child from leaving the shifted
                    // origin in place for the rest of the page.
                    _left = left;
                    _top = top;
                }
            }
            else // main area
            {
                RenderObject prev = null;
                foreach (RenderObject obj in ra.ChildObjects)
                {
                    RectangleF r = GetRenderBounds((RenderObject)obj);

                    if (prev != null)
                    {
                        GetRenderBounds(prev);
                    }
                    else
                    {
                        float y = r.Y;
                    }

                    // ObjectExport marks each object it visits in _already, so an object reached
                    // here is skipped if one of its fragments arrives later.
                    ObjectExport(obj);

                    // compare real area heights
                    if (prev != null && prev.Position is C1Position)
                    {
                        C1Position cr = obj.Position as C1Position;
                        C1Position prevRect = prev.Position as C1Position;

                        float h = GetUnitValue(prevRect.Height, 1);

                        if (cr != null)
                        {
                            float curHeight = GetUnitValue(cr.Y, 0);
                            float prevHeight = GetUnitValue(prevRect.Y, 0);
                        }
                    }

                    prev = obj;
                }
            }
        }

        /// <summary>
        /// Works like AreaExport, but a section records no field of its own and shifts the origin
        /// by its bounds without any border offset.
        /// </summary>
        private void SectionExport(RenderSection rs, RenderFragment rf = null)
        {
            if (rf != null && rs != rf.RenderObject)
                throw new Exception(c_MismatchObjects);

            if (rf != null)
            {
                // keep left & top parameters
                int left = _left;
                int top = _top;

                try
                {
                    // container with background or border
                    RectangleF rect = GetRenderBounds(rf);
                    _left += (int)rect.Left;
                    _top += (int)rect.Top;

                    if (rf.ChildFragments != null)
                    {
                        int count = rf.ChildFragments.Count;

                        for (int i = 0; i < count; i++)
                        {
                            RenderFragment rff = rf.ChildFragments[i];
                            ObjectExport(rff.RenderObject, rff);
                        }
                    }
                }
                finally
                {
                    _left = left;
                    _top = top;
                }
            }
            else // main area
            {
                foreach (RenderObject obj in rs.ChildObjects)
                {
                    ObjectExport(obj);
                }
            }
        }

        /// <summary>
        /// Builds the paragraph settings for the RTF copy of a paragraph from its style.
        /// </summary>
        private RtfParagraph GetRtfParagraph(Style style)
        {
            RtfParagraph para = new RtfParagraph();

            para.Font = GetFontByStyle(style);

            switch (style.TextAlignHorz)
            {
                case AlignHorzEnum.Center:
                    para.Alignment = RtfHorizontalAlignment.Center;
                    break;
                case AlignHorzEnum.Far:
                    para.Alignment = RtfHorizontalAlignment.Right;
                    break;
                case AlignHorzEnum.Justify:
                case AlignHorzEnum.JustifyChars:
                    para.Alignment = RtfHorizontalAlignment.Justify;
                    break;
                default: // Left
                    break;
            }

            Color cr = style.BackColor;
            // A fully transparent back colour counts as unset, and the brush's colour is used
            // instead when there is a brush.
            if (cr.A > 0)
                para.BackFilling = cr;
            else if (style.Brush != null)
                para.BackFilling = BrushToColor(style.Brush);

            // Only rotations within half a degree of 90 or 270 change the text flow; other angles
            // leave it as it is.
            if (style.Rotation != 0)
            {
                if (Math.Abs(style.Rotation - 90) < 0.5f)
                    para.TextFlow = RtfTextFlow.TopToBottom;
                if (Math.Abs(style.Rotation - 270) < 0.5f)
                    para.TextFlow = RtfTextFlow.BottomToTop;
            }

            // Runs after the rotation check, so a vertical writing mode overrides the flow chosen
            // from the rotation.
            switch (style.WritingMode)
            {
                case WritingMode.VerticalRightToLeft:
                    para.TextFlow = RtfTextFlow.BottomToTop;
                    break;
                case WritingMode.VerticalLeftToRight:
                    para.TextFlow = RtfTextFlow.TopToBottom;
                    break;
                default:
                    break;
            }

            para.WordWrap = style.WordWrap;

            return para;
        }

        /// <summary>
        /// Builds one styled RTF run: the font comes from the style, colours are set only when not
        /// fully transparent, and the text position sets subscript or superscript.
        /// </summary>
        private RtfString GetRtfText(string text, Style style)
        {
            Font font = GetFontByStyle(style);
            RtfString str = new RtfString(text, font);

            if (style != null)
            {
                Color cr = style.ForeColor;

                if (cr.A > 0)
                    str.ForeColor = cr;

                cr = style.BackColor;

                if (cr.A > 0)
                    str.BackColor = cr;
                else if (style.Brush != null)
                    str.BackColor = BrushToColor(style.Brush);

                switch (style.TextPosition)
                {
                    case TextPositionEnum.Normal:
                        break;
                    case TextPositionEnum.Subscript:
                        str.Subscript = true;
                        break;
                    case TextPositionEnum.Superscript:
                        str.Superscript = true;
                        break;
                }
            }

            return str;
        }

        /// <summary>
        /// With a fragment, the paragraph records a field over its bounds; if the fragment has
        /// child fragments, those are exported instead and the method returns. Otherwise the
        /// paragraph's text and value runs are assembled into RTF and stored as that field's value,
        /// which GetFormattedText later turns back into plain text.
        /// </summary>
        private void ParagraphExport(RenderParagraph rp, RenderFragment rf = null)
        {
            ObjectField of = null;

            if (rf != null)
            {
                of = AddArea(rf);

                if (rf.ChildFragments != null)
                {
                    int count = rf.ChildFragments.Count;

                    for (int i = 0; i < count; i++)
                    {
                        RenderFragment rff = rf.ChildFragments[i];
                        ObjectExport(rff.RenderObject, rff);
                    }
                    return;
                }
            }

            // export as rtf text
            ElbeLioDocument doc = new ElbeLioDocument();
            RtfParagraph para = GetRtfParagraph(rp.Style);

            // Only text and value runs are taken; other content objects add nothing.
            foreach (RenderParagraphObject o in rp.Content)
            {
                if (o is RenderParagraphValue || o is RenderParagraphText)
                {
                    Style style;
                    C1Hyperlink link;

                    string text = string.Empty;

                    if (o is RenderParagraphValue)
                    {
                        link = ((RenderParagraphValue)o).Hyperlink;
                        style = ((RenderParagraphValue)o).Style;
                        text = ((RenderParagraphValue)o).Text;
                    }
                    else
                    {
                        link = ((RenderParagraphText)o).Hyperlink;
                        style = ((RenderParagraphText)o).Style;
                        text = ((RenderParagraphText)o).Text;
                    }

                    if (!string.IsNullOrEmpty(text))
                    {
                        // TextConvert expands tabs, fills placeholders and turns every line break
                        // into \n, so the split below sees all breaks.
                        text = TextConvert(text, link);
                        bool first = false;

                        // first becomes true after the first piece, so an empty run goes between
                        // pieces and not before the first. Example: a\nb gives a, an empty run,
                        // then b.
                        foreach (string s in text.Split('\n'))
                        {
                            if (first) // new line
                                para.Add(new RtfString(""));

                            RtfString str = GetRtfText(s, style);
                            para.Add(str);
                            first = true;
                        }
                    }
                }
            }

            // Without a recorded field, for example with no fragment or a zero-size one, the
            // assembled RTF is dropped.
            if (of != null)
            {
                doc.Add(para);
                of.Value = doc.ToRtfText();
            }
        }

        /// <summary>
        /// Only RenderValue objects are exported; other text objects record nothing.
        /// </summary>
        private void TextExport(RenderTextBase rt, RenderFragment rf = null)
        {
            if (rt is RenderValue)
            {
                RenderValue rv = rt as RenderValue;
                ObjectField of = TextExport(rv.Text, rt, rf);

                if (of != null && !string.IsNullOrEmpty(rv.Format))
                {
                    // After this, Fill no longer runs DetectFormat on any field, and CoreExport
                    // does not reset the flag.
                    _detectFormats = false; // Don't correct numbers when value exists
                    of.Format = rv.Format; // this is .Net format, but other pare is Excel format , store as .Net

                    object val = rv.Value;

                    // fix double format				
                    if (val is byte || val is sbyte || val is int || val is short ||
                        val is int || val is long || val is uint || val is ushort ||
                        val is uint || val is ulong || val is decimal || val is float ||
                        val is double)
                    {
                        // Numbers are stored as double so that GetFormattedText applies the .NET
                        // format to them; for example, 1234.5 with N2 gives 1,234.50 under en-US.
                        of.Value = Convert.ToDouble(val);
                    }
                    else
                    {
                        string sval = val.ToString();
                        // A string matching the plain-number pattern, other than blank text or a
                        // lone decimal point, is parsed with the invariant culture, so 12.5
                        // becomes 12.5 whatever the machine's culture.
                        if (!string.IsNullOrWhiteSpace(sval) &&
                            RegexNumber.Match(sval).Success &&
                            !sval.Equals(System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator))
                        {
                            of.Value = Convert.ToDouble(sval, System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With a fragment, the text is recorded at the fragment's bounds; without one, the method
        /// only trims a trailing line break and records nothing.
        /// </summary>
        private ObjectField TextExport(string text, RenderObject ro, RenderFragment rf = null)
        {
            if (rf != null)
            {
                RectangleF r = GetRenderBounds(rf);
                ObjectField of = AddText(text, ro.Style, (int)r.Left, (int)r.Top, (int)r.Width, (int)r.Height);
                return of;
            }

            if (text.Length > 2 && text.Substring(text.Length - 2, 2) == System.Environment.NewLine)
                text = text.Substring(0, text.Length - 2);

            int len = text.Length;
            return null;
        }

        private void RichTextExport(RenderRtf rtf, RenderFragment rf)
        {
            RichTextExport(rtf.Rtf, rtf.Style, rf);
        }

        /// <summary>
        /// RTF text is stored unchanged; GetFormattedText recognizes it by its {\rtf prefix and
        /// converts it to plain text. Without a fragment nothing is recorded.
        /// </summary>
        private void RichTextExport(string rtf, Style style, RenderFragment rf = null)
        {
            if (rf != null)
            {
                RectangleF r = GetRenderBounds(rf);
                ObjectField of = AddText(rtf, style, (int)r.Left, (int)r.Top, (int)r.Width, (int)r.Height);
                return;
            }
        }

        /// <summary>
        /// Bounds come from the fragment when there is one, otherwise from the object's position.
        /// </summary>
        private void ShapeExport(RenderShape rs, RenderFragment rf = null)
        {
            RectangleF r = GetRenderBounds((RenderObject)rs, rf);

            if (rf != null && r.Width > 0 && r.Height > 0)
            {
                switch (rs.ShapeType)
                {
                    case ShapeType.Border:
                    case ShapeType.Rectangle:
                        // Only borders and rectangles behind other content (negative ZOrder) and
                        // without a background image record a field; it has no value and serves
                        // only as boundary edges.
                        if (rs.ZOrder < 0 && rs.Style.BackgroundImage == null)
                        {
                            AddArea(rf);
                        }
                        break;
                }
            }
            else // it can be line for we suppose that aiutorectangle is 0x0
            {

                // Reached without a fragment or with a zero-size rectangle; only horizontal or
                // vertical lines with no slant are recorded.
                switch (rs.ShapeType)
                {
                    case ShapeType.Line:
                        LineShape ls = (LineShape)rs.Shape;
                        ILine pen = rs.Style.ShapeLine;
                        switch (ls.LineSlant)
                        {
                            case LineSlantEnum.NoSlant:
                                if (r.Width == 0)
                                {
                                    // A zero-width line becomes a vertical strip as wide as the
                                    // pen in twips, at least 1.
                                    int line = pen != null ? GetValueInTwips(pen.Width, 1) : 1;
                                    AddLine(pen, (int)r.Left, (int)r.Top, line, (int)r.Height);
                                }
                                else if (r.Height == 0)
                                {
                                    // A zero-height line becomes a horizontal strip as tall as the
                                    // pen in twips, at least 1.
                                    int line = pen != null ? GetValueInTwips(pen.Width, 1) : 1;
                                    AddLine(pen, (int)r.Left, (int)r.Top, (int)r.Width, line);
                                }
                                break;
                            default:
                                break;
                        }

                        break;
                    default:
                        break;
                }
            }
        }

        private void ObjectExport(RenderFragment rf)
        {
            ObjectExport(rf.RenderObject, rf);
        }

        /// <summary>
        /// Dispatches a render object, with its fragment when known, to the exporter for its type.
        /// Handled objects are exported at most once per export, and _already maps each one to the
        /// page index where it was first seen.
        /// </summary>
        private void ObjectExport(RenderObject ro, RenderFragment rf = null)
        {
            if (ro == null) return;
            if (rf != null && ro != rf.RenderObject)
                throw new Exception(c_MismatchObjects);

            if (_already.ContainsKey(ro)) return;
            _already.Add(ro, _page.PageIndex);

            // The first matching type test wins, so an object that also matches a later test is
            // handled by the earlier exporter.
            if (ro is RenderParagraph)
            {
                ParagraphExport((RenderParagraph)ro, rf);
                return;
            }

            if (ro is RenderRtf)
            {
                RichTextExport((RenderRtf)ro, rf);
                return;
            }

            if (ro is RenderTextBase)
            {
                TextExport((RenderTextBase)ro, rf);
                return;
            }

            if (ro is RenderShape)
            {
                ShapeExport((RenderShape)ro, rf);
                return;
            }

            if (ro is RenderArea)
            {
                AreaExport((RenderArea)ro, rf);
                return;
            }

            if (ro is RenderSection)
            {
                SectionExport((RenderSection)ro, rf);
                return;
            }

            if (ro is RenderImage)
            {
                // Images produce no output but stay marked as exported.
                return;
            }

            // Objects of unhandled types lose their mark only when a fragment was given; reached
            // without one, they stay marked.
            if (rf != null) // if there is dynamic object then we can export it next time
                _already.Remove(ro);
        }

        #endregion

        #region Developer methods

        /// <summary>
        /// Tolerance in points derived from the Tolerance property: half of it plus 0.8, so the
        /// allowed 0 to 20 gives 0.8 to 10.8, and the default 10 gives 5.8.
        /// </summary>
        private float CsvTolerance => _tolerance / 2f + 0.8f;

        /// <summary>
        /// Prepares run text for RTF: tabs become eight spaces, placeholders are filled and every
        /// line break becomes \n. Example: a\r\nb\rc becomes a\nb\nc. Null or empty text gives an
        /// empty string.
        /// </summary>
        private string TextConvert(string text, C1Hyperlink link)
        {
            if (text == null || text.Length == 0) return "";

            StringBuilder sb = new StringBuilder(text);

            sb.Replace("\t", new string(' ', 8));

            TextReplaces(sb, link);

            // The platform newline is reduced to \r first, so a \r\n pair yields one \n rather
            // than two.
            sb.Replace(Environment.NewLine, "\r");
            sb.Replace('\r', '\n');
            return sb.ToString();
        }

        /// <summary>
        /// DeltaX and DeltaY are half the left and top border widths, converted to twips; missing
        /// or zero-width borders leave them at 0.
        /// </summary>
        private void SetDelta(ObjectField of, Style s)
        {
            ILine brd = s.Borders.Left;
            if (brd != null && brd.Width > 0)
                of.DeltaX = GetValueInTwips((double)brd.Width / 2, 0);

            brd = s.Borders.Top;
            if (brd != null && brd.Width > 0)
                of.DeltaY = GetValueInTwips((double)brd.Width / 2, 0);
        }

        /// <summary>
        /// Inserts position into the sorted list unless it, or a close neighbour, is already there.
        /// Only the entries just before and at the insertion point are compared, and a neighbour is
        /// close when nearer than 20 × toleranceCoeff × CsvTolerance twips. Example: coefficient 2
        /// and the default tolerance give 232; with [0, 1000], 1100 is dropped (100 from 1000) and
        /// 1300 is inserted.
        /// </summary>
        private void AddPosition(List<int> al, int position, int toleranceCoeff)
        {
            int index = al.BinarySearch(position);

            if (index < 0) // not found
            {
                int ip = ~index; // ip is insert position
                int i1 = Math.Max(0, ip - 1);
                int i2 = Math.Min(al.Count, ip + 1);

                for (int i = i1; i < i2; i++)
                {
                    if (Math.Abs(al[i] - position) < (int)(TwipsPerPoint * toleranceCoeff * CsvTolerance))
                        return;
                }

                al.Insert(ip, position);
                al.Sort();
            }
        }

        private ObjectField GetPreviousObject()
        {
            if (_objects.Count > 0)
            {
                return _objects[_objects.Count - 1];
            }

            return null;
        }

        /// <summary>
        /// Appends the field and, unless it is table content, adds its edges to the boundaries. The
        /// cell counter advances only for fields with an assigned row and column; new fields start
        /// at -1 and do not qualify.
        /// </summary>
        private void AddObjectField(ObjectField of)
        {
            _objects.Add(of);

            if (of.Row >= 0 && of.Column >= 0 && of.Rows > 0 && of.Columns > 0)
            {
                _cellCount++;
                _row = of.Row;
                _col = of.Column;
            }

            if (of.IsTableContent) return;

            AddPositions(of);
        }

        /// <summary>
        /// Gathers the new field together with the run of non-string table-content fields recorded
        /// just before it, then registers edges only for the gathered fields that are not table
        /// content.
        /// </summary>
        private void AddPositions(ObjectField of)
        {
            List<ObjectField> p = new List<ObjectField>();

            for (int cntr = _objects.Count - (of != null ? 2 : 1); cntr >= 0; cntr--)
            {
                ObjectField rec = _objects[cntr];
                if (!rec.IsTableContent ||
                    rec.Value is string)
                    break;
                p.Add(rec);
            }

            if (of != null)
                p.Add(of);

            foreach (ObjectField rec in p)
            {
                if (!rec.IsTableContent)
                {
                    // Table-part edges merge with a coefficient of 2 × Tolerance and other edges
                    // with Tolerance / 4 in integer division, each at least 1; with the default
                    // 10, that is 20 and 2.
                    int tolerance_ = rec.IsTablePart ? Math.Max(1, 2 * Tolerance) : Math.Max(1, Tolerance / 4);
                    AddPosition(_arow, rec.Top, tolerance_);
                    AddPosition(_arow, rec.Bottom, tolerance_);

                    // Left and right edges go to the column list only for fields whose row is 0 or
                    // unassigned.
                    if (rec.Row <= 0)
                    {
                        AddPosition(_acol, rec.Left, tolerance_);
                        AddPosition(_acol, rec.Right, tolerance_);
                    }
                }
            }
        }

        private void Sizing()
        {
            int ln;

            // rows
            ln = Math.Min(_arow.Count - 1, 1048575);

            for (int i = 0; i < ln; i++)
            {
                int ai = _arow[i + 1];
                int ai1 = _arow[i];
            }

            // columns
            ln = Math.Min(_acol.Count - 1, 18277);

            for (int j = 0; j < ln; j++)
            {
                int f = _acol[j + 1];
                int gf = _acol[j];
            }
        }

        /// <summary>
        /// Walks the fields with a stack of multi-cell fields that have no value: a field whose row
        /// and column span lies inside the span of the field on top of the stack marks that field
        /// as not mergeable and pops it.
        /// </summary>
        private void Calculate()
        {
            Stack<ObjectField> stack = new Stack<ObjectField>();

            int prevLeft = 0;

            for (int cnt = 0; cnt < _objects.Count; cnt++)
            {
                ObjectField of = _objects[cnt];

                double tolerance = CsvTolerance;

                if (of.Top < prevLeft)
                    prevLeft = 0;

                ObjectField top = stack.Count > 0 ? stack.Peek() : null;
                if (top != null && of.Row >= top.Row && of.LastRow <= top.LastRow && of.Column >= top.Column && of.LastCol <= top.LastCol)
                {
                    top.CanMerged = false;
                    stack.Pop();
                }

                if (of.Rows > 1 || of.Columns > 1)
                {
                    if (of.CanMerged && of.CanSplit)
                    {
                        stack.Push(of);
                    }
                }
            }
        }

        /// <summary>
        /// Treats null, or Arial at 10 points, as the default font.
        /// </summary>
        private static bool IsDefault(Font font)
        {
            if (font == null)
                return true;

            if (font.Name.Equals("Arial") && font.Size == 10.0F)
                return true;

            return false;
        }

        /// <summary>
        /// While detection is on, every field goes through DetectFormat; once a formatted
        /// RenderValue has switched it off, only fields carrying their own format are revisited
        /// through ExistFormat.
        /// </summary>
        private void Fill()
        {
            for (int i = 0; i < _objects.Count; i++)
            {
                ObjectField of = _objects[i];

                if (_detectFormats)
                {
                    DetectFormat(of);
                }
                else if (!string.IsNullOrEmpty(of.Format))
                {
                    ExistFormat(of);
                }
            }
        }


        /// <summary>
        /// Resolves a field's hyperlink: #name becomes a cell reference built from the bookmarked
        /// field's column letters and one-based row, so a bookmark at column 2, row 4 gives
        /// #name!C5. An unknown bookmark gives null, and other links are returned unchanged.
        /// </summary>
        private string BuildLink(ObjectField of)
        {
            if (of.Hyperlink == null || of.Hyperlink.Length == 0)
                return null;

            string hyp = of.Hyperlink;

            if (hyp.StartsWith("#"))
            {
                string bookmark = hyp.Substring(1);

                if (_bookmarks.ContainsKey(bookmark))
                {
                    ObjectField tb = _bookmarks[bookmark];
                    return '#' + bookmark + '!' + ColumnToString(tb.Column) + (tb.Row + 1).ToString();
                }
                return null;
            }

            return hyp;
        }

        /// <summary>
        /// Converts a zero-based column index into letters: 0 gives A, 25 gives Z, 26 gives AA, 27
        /// gives AB and 701 gives ZZ.
        /// </summary>
        internal static string ColumnToString(int col)
        {
            char c0 = (char)((col % 26) + 65);
            int c1 = col / 26;
            if (c1 == 0)
                return c0.ToString();
            else
                return ((char)(c1 + 64)).ToString() + c0.ToString();
        }

        /// <summary>
        /// Stores page width and height in twips (points times 20); a null settings object leaves
        /// them unchanged.
        /// </summary>
        private void SetPrintSettings(C1PageSettings ps)
        {
            if (ps == null) return;
            _pageWidth = (int)Math.Round(TwipsPerPoint * GetUnitValue(ps.Width, 0.0));
            _pageHeight = (int)Math.Round(TwipsPerPoint * GetUnitValue(ps.Height, 0.0));

            _ = (GetUnitValue(ps.LeftMargin, 0.0));
            _ = (GetUnitValue(ps.TopMargin, 0.0));
            _ = (GetUnitValue(ps.RightMargin, 0.0));
            _ = (GetUnitValue(ps.BottomMargin, 0.0));
        }

        /// <summary>
        /// Normalizes cell text before it is parsed, first removing all white space. For DateTime,
        /// the current culture's date and time separators become the invariant / and :. For numeric
        /// types, the text is checked character by character and reduced to digits with an optional
        /// sign, $, % and invariant decimal point; any other character makes the result empty.
        /// </summary>
        internal static string ToText(string text, Type type)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            // Remove white spaces from value
            //
            string orig = text.Trim();
            StringBuilder sb = new StringBuilder();
            foreach (char c in orig)
            {
                if (!char.IsWhiteSpace(c))
                {
                    sb.Append(c);
                }
            }
            if (sb.Length > 0)
            {
                if (type == typeof(DateTime))
                {
                    string invDateSep = System.Globalization.DateTimeFormatInfo.InvariantInfo.DateSeparator;
                    string invTimeSep = System.Globalization.DateTimeFormatInfo.InvariantInfo.TimeSeparator;
                    sb.Replace(System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator, invDateSep);
                    sb.Replace(System.Globalization.DateTimeFormatInfo.CurrentInfo.TimeSeparator, invTimeSep);
                    return sb.ToString();
                }
                if (type == typeof(decimal) || type == typeof(double) || type == typeof(float))
                {
                    int len = 1;
                    int nonDigitsCount = 0;
                    int offset = 0;
                    // Checks the beginning of a number
                    string gSep = null;
                    string dSep = null;
                    string dollar = "$";
                    // A parenthesized dollar amount is rewritten with a leading minus, so ($12)
                    // becomes -$12.
                    if (orig.IndexOf(dollar) != -1 && orig.StartsWith("(") && orig.EndsWith(")"))
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append('-').Append(orig.Substring(1, orig.Length - 2));
                    }
                    for (int i = 0; i < sb.Length; i++)
                    {
                        if (i == 0)
                        {
                            if (sb[i] == '+' || sb[i] == '-')
                            {
                                // After a leading sign, offset moves to 1 so a currency or percent
                                // symbol right after the sign is accepted as a prefix; for two
                                // characters or fewer it stays 0.
                                offset = sb.Length > 2 ? 1 : 0;
                                continue;
                            }
                        }
                        if (char.IsWhiteSpace(sb[i]) || char.IsDigit(sb[i]))
                        {
                            continue;
                        }
                        // Currency symbol case
                        len = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol.Length;
                        // Symbols are accepted only at the start, after any sign, or at the very
                        // end of the text.
                        if (sb.Length - len >= 0)
                        {
                            if ((i == offset || i == sb.Length - len) &&
                                (sb.ToString(i, len) == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol))
                            {
                                i += len - 1;
                                continue;
                            }
                        }
                        // Dollar symbol case
                        len = dollar.Length;
                        if (sb.Length - len >= 0)
                        {
                            if ((i == offset || i == sb.Length - len) &&
                                (sb.ToString(i, len) == dollar))
                            {
                                i += len - 1;
                                continue;
                            }
                        }
                        // Percent symbol case
                        len = System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol.Length;
                        if (sb.Length - len >= 0)
                        {
                            if ((i == offset || i == sb.Length - len) &&
                                (sb.ToString(i, len) == System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol))
                            {
                                i += len - 1;
                                continue;
                            }
                        }
                        // Invariant Percent symbol case
                        len = System.Globalization.NumberFormatInfo.InvariantInfo.PercentSymbol.Length;
                        if (sb.Length - len >= 0)
                        {
                            if ((i == offset || i == sb.Length - len) &&
                                (sb.ToString(i, len) == System.Globalization.NumberFormatInfo.InvariantInfo.PercentSymbol))
                            {
                                i += len - 1;
                                continue;
                            }
                        }
                        // Current Group/Dollar symbol case
                        if (gSep != null && i <= sb.Length - gSep.Length && sb.ToString(i, gSep.Length) == gSep)
                        {
                            // Once a group separator has been recognized, later copies of it are
                            // accepted anywhere.
                            i += gSep.Length - 1;
                            continue;
                        }
                        // Currency Group symbol case
                        len = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator.Length;
                        if (gSep == null && dSep == null && i <= sb.Length - len &&
                            sb.ToString(i, len) == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator)
                        {
                            // The first group separator is accepted only with a single group size,
                            // within the first group size + 1 characters, and when the end of the
                            // text, the decimal separator or another group separator follows
                            // exactly one group further on. Example under en-US: in 1,234.50 the
                            // comma at index 1 has the decimal point 4 characters later, so it is
                            // a group separator.
                            int[] groups = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSizes;
                            if (groups != null && groups.Length == 1 && groups[0] > 0)
                            {
                                int n = 1 + groups[0];
                                if (i < n)
                                {
                                    if (i + n == sb.Length || (i + n < sb.Length && (
                                        sb.ToString(i + n, len) == System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator ||
                                        sb.ToString(i + n, len) == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator)))
                                    {
                                        gSep = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator;
                                        i += len - 1;
                                        continue;
                                    }
                                }
                            }
                        }
                        // Invariant Group symbol case
                        len = System.Globalization.NumberFormatInfo.InvariantInfo.CurrencyGroupSeparator.Length;
                        if (gSep == null && dSep == null && i <= sb.Length - len &&
                            sb.ToString(i, len) == System.Globalization.NumberFormatInfo.InvariantInfo.CurrencyGroupSeparator)
                        {
                            int[] groups = System.Globalization.NumberFormatInfo.InvariantInfo.CurrencyGroupSizes;
                            if (groups != null && groups.Length == 1 && groups[0] > 0)
                            {
                                int n = 1 + groups[0];
                                if (i < n)
                                {
                                    if (i + n == sb.Length || (i + n < sb.Length && (
                                        sb.ToString(i + n, len) == System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator ||
                                        sb.ToString(i + n, len) == System.Globalization.NumberFormatInfo.InvariantInfo.CurrencyGroupSeparator)))
                                    {
                                        gSep = System.Globalization.NumberFormatInfo.InvariantInfo.CurrencyGroupSeparator;
                                        i += len - 1;
                                        continue;
                                    }
                                }
                            }
                        }
                        // Number Decimal case
                        len = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator.Length;
                        if (dSep == null && i <= sb.Length - len &&
                            sb.ToString(i, len) == System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                        {
                            int decDigits = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalDigits;
                            // After a group separator, a decimal separator counts only within the
                            // last decimal-digit count + 1 characters; in 1,234.50 the point at
                            // index 5 plus 3 reaches the length of 8, so it qualifies.
                            if (gSep == null || (decDigits > 0 && i + decDigits + 1 >= sb.Length))
                            {
                                dSep = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                                i += len - 1;
                                continue;
                            }
                        }
                        // Invariant Decimal case
                        len = System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator.Length;
                        if (dSep == null && i <= sb.Length - len &&
                            sb.ToString(i, len) == System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator)
                        {
                            int decDigits = System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalDigits;
                            if (gSep == null || (decDigits > 0 && i + decDigits + 1 >= sb.Length))
                            {
                                dSep = System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator;
                                i += len - 1;
                                continue;
                            }
                        }
                        // Any character not accepted above is counted, and a single one makes the
                        // result empty.
                        nonDigitsCount++;
                    }
                    if (nonDigitsCount != 0)
                    {
                        return string.Empty;
                    }
                    // The accepted symbols are unified: the current percent and currency symbols
                    // become % and $, the group separator is removed and the decimal separator
                    // becomes the invariant point, so 1,234.50 ends as 1234.50.
                    sb.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol, "%");
                    sb.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol, "$");
                    if (!string.IsNullOrEmpty(gSep) && gSep != dSep && gSep != System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                    {
                        sb.Replace(gSep, string.Empty);
                    }
                    if (!string.IsNullOrEmpty(dSep) && dSep != System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator)
                    {
                        sb.Replace(dSep, System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator);
                    }
                    sb.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator,
                        System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Text for a field's value: strings have the current group separator removed when a
        /// decimal is wanted and \r\n reduced to \n, while doubles are formatted as currency in the
        /// current culture, such as $1,234.50 under en-US, before the normalizer above runs. Other
        /// value types give empty text.
        /// </summary>
        private string ToText(ObjectField of, Type type)
        {
            if (of.Value == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            if (of.Value is string)
            {
                sb.Append(of.Value.ToString());
                if (type == typeof(decimal)) // It could be FormatCell and as result Double and must not be corrected in CSV
                    sb.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, string.Empty);
                sb.Replace("\r\n", "\n");
            }
            else if (of.Value is Double)
            {
                sb.Append(((Double)of.Value).ToString("c"));
            }
            return ToText(sb.ToString(), type);
        }

        /// <summary>
        /// Guesses a number format from a field's text and returns the parsed number through value,
        /// or an empty format when the text is not a number. Plain numbers give a zero mask: 007
        /// gives 000 with 7, 12.345 gives 0.000, and 12.5% gives 0.0% with 0.125. Otherwise a
        /// currency amount gives currencyUSA when the original value contains $, and currency when
        /// it does not.
        /// </summary>
        private string GetNumberFormat(ObjectField of, out double value)
        {
            value = 0d;
            string format = string.Empty;
            string dSep = System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator;

            string str = this.ToText(of, typeof(decimal)).TrimEnd();
            if (str.Length > 0)
            {
                try
                {
                    if (RegexNumber.Match(str).Success &&
                        !str.Equals(dSep))
                    {
                        bool isDec = str.IndexOf(dSep) > -1;
                        str = str.TrimEnd();
                        bool isPercent = str[str.Length - 1] == '%';
                        if (!isDec)
                        {
                            if (str[0] == '0')
                                format = isPercent ? (new string('0', str.Length - 1)) + "%" : new string('0', str.Length);
                            else
                                format = isPercent ? "0%" : "0";
                        }
                        else
                        {
                            string ds = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                            str = str.Replace(dSep, ds);
                            string[] total = str.Split(new string[] { ds }, StringSplitOptions.RemoveEmptyEntries);
                            // Without digits after the separator, as in 12., two decimals are
                            // assumed.
                            string ds1 = new string('0', total.Length == 2 ? total[1].TrimEnd('%').Length : 2);
                            format = isPercent ? string.Format("0.{0}%", ds1) : string.Format("0.{0}", ds1);
                        }
                        if (isPercent)
                        {
                            str = str.Substring(0, str.Length - 1);
                        }
                        // The text is converted with the current culture, which is why the
                        // invariant point was first replaced by the current separator.
                        value = Convert.ToDouble(str);
                        if (isPercent)
                        {
                            value = value / 100.0d;
                        }
                    }
                    
                    if (format == string.Empty)
                    {
                        string dollar = "$";
                        string val = (of.Value != null) ? of.Value.ToString() : string.Empty;
                        if (RegexCurrency.Match(str.Trim(new char[] { '-', '+', '(', ')' })).Success &&
                                !str.Equals(dSep) && !str.Equals(dollar + dSep))
                        {
                            StringBuilder sb = new StringBuilder(str.Trim());
                            sb.Replace(dollar, string.Empty).Replace("$", string.Empty);
                            sb.Replace(dSep, System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
                            value = Convert.ToDouble(sb.ToString());
                            // ToText already turned the culture's own currency symbol into $, so
                            // the original value decides which of the two formats is reported.
                            format = val.IndexOf('$') != -1 ? "currencyUSA" : "currency";
                        }
                    }
                }
                catch (FormatException)
                {
                    // A FormatException from either conversion leaves the format empty.
                    format = string.Empty;
                }
            }
            return format;
        }

        /// <summary>
        /// Reports date for text shaped like month/day/year once ToText has turned the culture's
        /// separators into / and :, so 04.03.2024 under de-DE also counts as a date.
        /// </summary>
        private string GetDateTimeFormat(ObjectField of)
        {
            string format = string.Empty;

            string str = this.ToText(of, typeof(DateTime));
            if (str.Length > 0)
            {
                try
                {
                    if (RegexDate.Match(str).Success)
                    {
                        format = "date";
                    }
                    else if (RegexDateTime.Match(str).Success)
                    {
                        format = "M/D/YY H:mm";
                    }
                }
                catch (FormatException)
                {
                    format = string.Empty;
                }
            }

            return format;
        }

        /// <summary>
        /// Gives $ for the invariant culture's symbol and wraps a symbol containing non-ASCII
        /// characters or a period in double quotes, as with "€" or "kr."; other symbols are
        /// returned unchanged.
        /// </summary>
        private static string GetCurrencySymbol(System.Globalization.NumberFormatInfo nfi)
        {
            if (nfi.CurrencySymbol == System.Globalization.CultureInfo.InvariantCulture.NumberFormat.CurrencySymbol)
            {
                return "$";
            }
            else
            {
                StringBuilder sb = new StringBuilder(nfi.CurrencySymbol);
                for (int j = 0; j < sb.Length; j++)
                {
                    if (sb[j] > 127 || sb[j] == '.')
                    {
                        sb.Insert(0, '"').Append('"');
                        return sb.ToString();
                    }
                }
                return nfi.CurrencySymbol;
            }
        }

        /// <summary>
        /// Builds a full currency mask from the culture: digit groups come from CurrencyGroupSizes
        /// and decimals from CurrencyDecimalDigits, followed by positive and negative sections with
        /// the symbol placed by the culture's patterns and each minus escaped with a backslash.
        /// </summary>
        internal static string GetCurrencyFormat(System.Globalization.NumberFormatInfo nfi)
        {
            StringBuilder sb = new StringBuilder();
            // Group sizes are laid out from right to left: [3] gives #,##0 and [3, 2] gives
            // #,##,##0.
            foreach (int grp in nfi.CurrencyGroupSizes)
            {
                if (sb.Length > 0)
                {
                    sb.Insert(0, new string('#', grp));
                }
                else
                {
                    sb.Append('#', grp - 1).Append('0');
                }
                sb.Insert(0, ',');
            }
            sb.Insert(0, '#');
            if (nfi.CurrencyDecimalDigits > 0)
            {
                sb.Append('.').Append('0', nfi.CurrencyDecimalDigits);
            }
            // The bare digit mask is kept before the symbol is added, for reuse in the negative
            // section.
            string number = sb.ToString();
            switch (nfi.CurrencyPositivePattern)
            {
                case 0:
                    sb.Insert(0, GetCurrencySymbol(nfi));
                    break;
                case 1:
                    sb.Append(GetCurrencySymbol(nfi));
                    break;
                case 2:
                    sb.Insert(0, ' ').Insert(0, GetCurrencySymbol(nfi));
                    break;
                case 3:
                    sb.Append(' ').Append(GetCurrencySymbol(nfi));
                    break;
            }
            // For the invariant culture this yields $#,##0.00;($#,##0.00).
            sb.Append(';');
            switch (nfi.CurrencyNegativePattern)
            {
                case 0:
                    sb.Append('(').Append(GetCurrencySymbol(nfi)).Append(number).Append(')');
                    break;
                case 1:
                    sb.Append('\\').Append('-').Append(GetCurrencySymbol(nfi)).Append(number);
                    break;
                case 2:
                    sb.Append(GetCurrencySymbol(nfi)).Append('\\').Append('-').Append(number);
                    break;
                case 3:
                    sb.Append(GetCurrencySymbol(nfi)).Append(number).Append('\\').Append('-');
                    break;
                case 4:
                    sb.Append('(').Append(number).Append(GetCurrencySymbol(nfi)).Append(')');
                    break;
                case 5:
                    sb.Append('\\').Append('-').Append(number).Append(GetCurrencySymbol(nfi));
                    break;
                case 6:
                    sb.Append(number).Append('\\').Append('-').Append(GetCurrencySymbol(nfi));
                    break;
                case 7:
                    sb.Append(number).Append(GetCurrencySymbol(nfi)).Append('\\').Append('-');
                    break;
                case 8:
                    sb.Append('\\').Append('-').Append(number).Append(' ').Append(GetCurrencySymbol(nfi));
                    break;
                case 9:
                    sb.Append('\\').Append('-').Append(GetCurrencySymbol(nfi)).Append(' ').Append(number);
                    break;
                case 10:
                    sb.Append(number).Append(' ').Append(GetCurrencySymbol(nfi)).Append('\\').Append('-');
                    break;
                case 11:
                    sb.Append(GetCurrencySymbol(nfi)).Append(' ').Append(number).Append('\\').Append('-');
                    break;
                case 12:
                    sb.Append(GetCurrencySymbol(nfi)).Append(' ').Append('\\').Append('-').Append(number);
                    break;
                case 13:
                    sb.Append(number).Append('\\').Append('-').Append(' ').Append(GetCurrencySymbol(nfi));
                    break;
                case 14:
                    sb.Append('(').Append(GetCurrencySymbol(nfi)).Append(' ').Append(number).Append(')');
                    break;
                case 15:
                    sb.Append('(').Append(number).Append(' ').Append(GetCurrencySymbol(nfi)).Append(')');
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Revisits a field that carries its own format: a format naming currency, date or percent
        /// triggers full detection; otherwise numeric-looking text is replaced by its parsed
        /// number.
        /// </summary>
        private void ExistFormat(ObjectField of)
        {
            if (of.Value == null) return;

            string restoreFormat = of.Format.ToLower();
            double num;
            object val = of.Value;

            if (restoreFormat.Contains("currency") || restoreFormat.Contains("date") || restoreFormat.Contains("percent"))
            {
                DetectFormat(of);
            }
            else if (!string.IsNullOrWhiteSpace(GetNumberFormat(of, out num)))
            {
                of.Value = num;
            }
        }

        /// <summary>
        /// Detects a format for string values only, trying a date first and then a number, and
        /// replaces the value with the parsed number when a number format is found; a date keeps
        /// its text.
        /// </summary>
        private void DetectFormat(ObjectField of)
        {
            if (of.Value == null) return;

            object val = of.Value;
            String format = "";

            if (format.Length == 0 && of.Value is string)
            {
                format = GetDateTimeFormat(of);
                if (format == "")
                {
                    double num;
                    format = GetNumberFormat(of, out num);
                    val = num;
                }
            }

            if (format != null && format.Length > 0)
            {
                string restoreFormat = format.ToLower();

                if (restoreFormat.IndexOf("percent") > -1)
                {
                    format = "0.00" + System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol;
                }
                else
                    if (restoreFormat.IndexOf("currencyusa") > -1)
                {
                    // Tested before currency, which it contains: currencyUSA takes the invariant
                    // culture's mask, and plain currency takes the current culture's.
                    format = GetCurrencyFormat(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                }
                else if (restoreFormat.IndexOf("currency") > -1)
                {
                    format = GetCurrencyFormat(System.Globalization.NumberFormatInfo.CurrentInfo);
                }
                else if (restoreFormat.IndexOf("long date") <= -1 && restoreFormat.IndexOf("date") <= -1 && restoreFormat.IndexOf("#") == -1 && restoreFormat.IndexOf("0") == -1 && restoreFormat.IndexOf("mm") == -1)
                {
                    // A format with none of these markers is dropped, and the value is then left
                    // as it was. Example under en-US: $1,234.50 gives currencyUSA and the value
                    // 1234.5, while abc gives no format and stays text.
                    format = "";
                }
            }

            if (format != null && format.Length > 0)
                of.Value = val;
        }

        #endregion

        #endregion

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the sheet name.
        /// </summary>
        public string SheetName
        {
            get
            {
                return _sheetName;
            }
            set
            {
                _sheetName = value;
            }
        }

        /// <summary>
        /// fonts reduction or enlargement ratio
        /// </summary>
        public float FontScaling
        {
            get
            {
                return _fontScaling;
            }
            set
            {
                _fontScaling = value;
            }
        }

        /// <summary>
        /// Default tolerance of 10, which CsvTolerance turns into 5.8 points.
        /// </summary>
        private int _tolerance = 10;
        /// <summary>
        /// Starts on and is switched off once a formatted RenderValue is exported.
        /// </summary>
        private bool _detectFormats = true;
        private float _fontScaling = 1.0f;

        /// <summary>
        /// Gets or sets the relative position tolerance between objects.
        /// </summary>
        public int Tolerance
        {
            get
            {
                return _tolerance;
            }
            set
            {
                // Accepts 0 to 20 inclusive.
                if (value < 0 || value > TwipsPerPoint)
                {
                    throw new ArgumentException(Strings.XlsFilterInvalidToleranceValue, "Tolerance");
                }
                _tolerance = value;
            }
        }

        /// <summary>
        /// Gets the export provider of the CSV format.
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                return ExportProvider.CsvExportProvider;
            }
        }

        #endregion

        #region Private members

        private string _sheetName;
        /// <summary>
        /// Page being exported, read by ObjectExport and TextReplaces.
        /// </summary>
        private C1Page _page;
        private List<ObjectField> _objects;
        /// <summary>
        /// Each exported render object, with the page index where it was first seen.
        /// </summary>
        private Dictionary<RenderObject, int> _already;
        /// <summary>
        /// Origin in twips of the container being exported; fields add it to their relative
        /// positions, and AreaExport and SectionExport shift it and then restore it.
        /// </summary>
        private int _left;
        private int _top;
        private int _row = 0;
        private int _col = 0;

        private int _pageWidth;
        private int _pageHeight;
        private Dictionary<string, ObjectField> _bookmarks;
        /// <summary>
        /// Sorted row boundaries in twips, taken from the tops and bottoms of recorded fields, with
        /// close values merged by AddPosition.
        /// </summary>
        private List<int> _arow;
        /// <summary>
        /// Sorted column boundaries in twips, taken from fields' left and right edges.
        /// </summary>
        private List<int> _acol;
        private int _cellCount = 0;

        /// <summary>
        /// Characters whose unquoted presence marks a format as containing a time or a date.
        /// </summary>
        private static char[] _timeChars = { 's', 'a', ':' };
        private static char[] _dateChars = { 'd', 'y', '/' };
        private static Regex _rxCurrency = new Regex("\\[\\$([^\\-\\]]+)[^\\]]*\\]", RegexOptions.Compiled);
        /// <summary>
        /// A single letter followed by digits, the .NET standard format with a precision, such as
        /// N2.
        /// </summary>
        private static Regex _rxCharDigits = new Regex("^[A-Za-z][0-9]+$", RegexOptions.Compiled);

        private static Regex _rxBrackets = new Regex(@"\[[^\]]*\]", RegexOptions.Compiled);

        /// <summary>
        /// A space, question marks, a slash and digits or question marks at the end of the format,
        /// such as " ??/??".
        /// </summary>
        private static Regex _rxFraction = new Regex(@" \?+/[0-9\?]+$", RegexOptions.Compiled);

        /// <summary>
        /// Optional sign, digits with at most one point, and an optional percent; empty text and a
        /// lone point also match, which callers exclude separately.
        /// </summary>
        private static readonly Regex RegexNumber = new Regex("^((?'sign'\\+|\\-|)(?'num'\\d*\\.?\\d*)(?'unit'%)?)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Like RegexNumber, with an optional $ before the sign or after the number.
        /// </summary>
        private static readonly Regex RegexCurrency = new Regex("^((?'cur'\\$|)(?'sign'\\+|\\-|)(?'num'\\d*\\.?\\d*)(?'unit'\\$|)?)()$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Month and day of one or two digits separated by slashes, followed by an optional year of
        /// 2 to 4 digits.
        /// </summary>
        private static readonly Regex RegexDate = new Regex("^((?'month'\\d{1,2})/(?'day'\\d{1,2})/(?'year'\\d{2,4})?)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        private static readonly Regex RegexDateTime = new Regex("^((?'month'\\d{1,2})/(?'day'\\d{1,2})/(?'year'\\d{2,4}) (?'hour'\\d{1,2}):(?'minute'\\d{1,2}):(?'second'\\d{1,2})?)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// One positioned piece of output: position and size in twips, the value to write, and cell
        /// placement data. Row and column start at -1, and merging is allowed until cleared.
        /// </summary>
        private class ObjectField
        {
            Style _style;
            object _value;
            String _link;
            int _left;
            int _top;
            int _width;
            int _height;
            int _row;
            int _col;
            int _rows;
            int _cols;

            internal ObjectField(Style style, object value, int left, int top, int width, int heigth)
            {
                this.Style = style;
                this.CanMerged = true;
                _row = _col = -1;
                this.Left = left;
                this.Top = top;
                this.Width = width;
                this.Height = heigth;
                this.Value = value;

            }

            public Style Style
            {
                get
                {
                    return _style;
                }
                set
                {
                    _style = value;
                }
            }
            public object Value
            {
                get
                {
                    return _value;

                }
                set
                {
                    if (value == null || value is string || value is bool)
                    {
                        _value = value;
                    }
                    else
                    {
                        if (!(value is C1WinBitmap::C1.Win.Bitmap.C1Bitmap || value is System.Drawing.Image ||
                            value is Exception))
                        {
                            try
                            {
                                double num = Convert.ToDouble(value);
                                _value = num;
                            }
                            catch
                            {
                                throw new System.ArgumentException("Not Comma Separate Values.");
                            }
                        }
                    }
                }
            }
            public string Hyperlink
            {
                get
                {
                    if (_link != null)
                        return (string)_link;
                    return string.Empty;
                }
                set
                {
                    _link = value;
                }
            }
            public int Left
            {
                get
                {
                    return _left;
                }
                set
                {
                    _left = value;
                }
            }
            public int Top
            {
                get
                {
                    return _top;
                }
                set
                {
                    _top = value;
                }
            }
            public int Width
            {
                get
                {
                    return _width;
                }
                set
                {
                    // Negative sizes are stored as 0.
                    _width = Math.Max(0, value);
                }
            }
            public int Height
            {
                get
                {
                    return _height;
                }
                set
                {
                    _height = Math.Max(0, value);
                }
            }
            public int Right
            {
                get
                {
                    return Math.Max(_left, _left + _width);
                }
            }
            public int Bottom
            {
                get
                {
                    return Math.Max(_top, _top + _height);
                }
            }
            public int DeltaX { get; set; }
            public int DeltaY { get; set; }
            public string Format { get; set; }
            public bool IsRtf
            {
                get
                {
                    // Any string starting with {\rtf counts as RTF and is converted to plain text
                    // on output.
                    return (Value is string && ((string)Value).StartsWith("{\\rtf"));
                }
            }
            public bool IsTablePart { get; set; }
            public bool IsTableContent { get; set; }
            public int Row
            {
                get
                {
                    return _row;
                }

                set
                {
                    _row = value;
                }
            }

            public int Column
            {
                get
                {
                    return _col;
                }

                set
                {
                    _col = value;
                }
            }
            public bool CanMerged { get; set; }
            public bool CanSplit
            {
                get
                {
                    // Only fields without a value, such as area backgrounds, can be split.
                    return (this._value == null);
                }
            }
            public bool CanPlaced
            {
                get
                {
                    return (this._value is C1WinBitmap::C1.Win.Bitmap.C1Bitmap || this._value is System.Drawing.Image);
                }
            }

            public int Rows
            {
                get
                {
                    // An unset or non-positive span reads as 1, so by default LastRow and LastCol
                    // equal Row and Column.
                    return Math.Max(1, _rows);
                }

                set
                {
                    _rows = value;
                }
            }

            public int Columns
            {
                get
                {
                    return Math.Max(1, _cols);
                }

                set
                {
                    _cols = value;
                }
            }
            public int LastRow
            {
                get
                {
                    // Example: Row 2 with Rows 3 gives 4.
                    return Row + Rows - 1;
                }
            }

            public int LastCol
            {
                get
                {
                    return Column + Columns - 1;
                }
            }
        }
        #endregion
    }
}
