// Replacement (not the maker's library) for the spreadsheet API's range: a block of cells of a
// sheet (0-based first row and column, row and column counts), read and written through ClosedXML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ClosedXML.Excel;

namespace GrapeCity.Documents.Excel
{
    /// <summary>How an index into a range counts: by cell, by row or by column.</summary>
    internal enum RangeView
    {
        Cells,
        Rows,
        Columns,
    }

    internal partial class Range : IRange
    {
        private static readonly Regex _rxRows = new Regex(@"^\$?(\d+):\$?(\d+)$");
        private static readonly Regex _rxColumns = new Regex(@"^\$?([A-Za-z]+):\$?([A-Za-z]+)$");
        private static readonly Regex _rxCells = new Regex(@"^\$?([A-Za-z]+)\$?(\d+)(?::\$?([A-Za-z]+)\$?(\d+))?$");

        private readonly Worksheet _sheet;
        private readonly RangeView _view;

        internal Range(Worksheet sheet, int row, int column, int rowCount, int columnCount, RangeView view)
        {
            _sheet = sheet;
            Row = row;
            Column = column;
            RowCount = rowCount;
            ColumnCount = columnCount;
            _view = view;
        }

        public int Row { get; }
        public int Column { get; }
        public int RowCount { get; }
        public int ColumnCount { get; }

        private IXLWorksheet Sheet => _sheet.Sheet;
        private bool IsEntireRows => Column == 0 && ColumnCount >= Worksheet.MaxColumns;
        private bool IsEntireColumns => Row == 0 && RowCount >= Worksheet.MaxRows;
        private IXLCell FirstCell => Sheet.Cell(Row + 1, Column + 1);
        private IXLRange XLRange => Sheet.Range(Row + 1, Column + 1, Row + RowCount, Column + ColumnCount);

        #region ** indexers

        public IRange this[int index]
        {
            get
            {
                switch (_view)
                {
                    case RangeView.Rows:
                        return new Range(_sheet, Row + index, Column, 1, ColumnCount, RangeView.Cells);
                    case RangeView.Columns:
                        return new Range(_sheet, Row, Column + index, RowCount, 1, RangeView.Cells);
                    default:
                        return new Range(_sheet, Row + index / ColumnCount, Column + index % ColumnCount, 1, 1, RangeView.Cells);
                }
            }
        }

        public IRange this[int row, int column] => new Range(_sheet, Row + row, Column + column, 1, 1, RangeView.Cells);

        public IRange this[int row, int column, int rowCount, int columnCount] =>
            new Range(_sheet, Row + row, Column + column, rowCount, columnCount, RangeView.Cells);

        public IRange this[string address]
        {
            get
            {
                address = address.Trim();
                Match m = _rxRows.Match(address);
                if (m.Success)
                {
                    int first = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) - 1;
                    int last = int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) - 1;
                    return new Range(_sheet, Row + Math.Min(first, last), Column, Math.Abs(last - first) + 1, ColumnCount, RangeView.Rows);
                }
                m = _rxColumns.Match(address);
                if (m.Success)
                {
                    int first = XLHelper.GetColumnNumberFromLetter(m.Groups[1].Value) - 1;
                    int last = XLHelper.GetColumnNumberFromLetter(m.Groups[2].Value) - 1;
                    return new Range(_sheet, Row, Column + Math.Min(first, last), RowCount, Math.Abs(last - first) + 1, RangeView.Columns);
                }
                m = _rxCells.Match(address);
                if (m.Success)
                {
                    int c1 = XLHelper.GetColumnNumberFromLetter(m.Groups[1].Value) - 1;
                    int r1 = int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) - 1;
                    int c2 = c1, r2 = r1;
                    if (m.Groups[3].Success)
                    {
                        c2 = XLHelper.GetColumnNumberFromLetter(m.Groups[3].Value) - 1;
                        r2 = int.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture) - 1;
                    }
                    return new Range(_sheet, Row + Math.Min(r1, r2), Column + Math.Min(c1, c2),
                        Math.Abs(r2 - r1) + 1, Math.Abs(c2 - c1) + 1, RangeView.Cells);
                }
                throw new ArgumentException("Not a range address: '" + address + "'.", nameof(address));
            }
        }

        public IRange Rows => new Range(_sheet, Row, Column, RowCount, ColumnCount, RangeView.Rows);
        public IRange Columns => new Range(_sheet, Row, Column, RowCount, ColumnCount, RangeView.Columns);

        #endregion

        #region ** values

        public object Value
        {
            get => ToObject(FirstCell.Value);
            set
            {
                XLCellValue v = ToCellValue(value);
                if (RowCount == 1 && ColumnCount == 1)
                    FirstCell.Value = v;
                else
                    XLRange.Value = v;
            }
        }

        public string Text => FirstCell.GetFormattedString(CultureInfo.CurrentCulture);

        public string Formula
        {
            get => FirstCell.HasFormula ? "=" + FirstCell.FormulaA1 : string.Empty;
            set
            {
                if (string.IsNullOrEmpty(value))
                    FirstCell.FormulaA1 = null;
                else
                    FirstCell.FormulaA1 = value.StartsWith("=") ? value.Substring(1) : value;
            }
        }

        private static object ToObject(XLCellValue v)
        {
            switch (v.Type)
            {
                case XLDataType.Blank: return null;
                case XLDataType.Boolean: return v.GetBoolean();
                case XLDataType.Number: return v.GetNumber();
                case XLDataType.Text: return v.GetText();
                case XLDataType.DateTime: return v.GetDateTime();
                case XLDataType.TimeSpan: return v.GetTimeSpan();
                // An error value comes back as an exception whose message is the error's text, e.g. "#DIV/0!".
                default: return new Exception(v.ToString(CultureInfo.InvariantCulture));
            }
        }

        private static XLCellValue ToCellValue(object value)
        {
            switch (value)
            {
                case null: return Blank.Value;
                case string s: return s;
                case bool b: return b;
                case DateTime d: return d;
                case TimeSpan t: return t;
                case byte _: case sbyte _: case short _: case ushort _: case int _: case uint _:
                case long _: case ulong _: case float _: case double _: case decimal _:
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                default: return Convert.ToString(value, CultureInfo.CurrentCulture);
            }
        }

        #endregion

        #region ** style

        /// <summary>The style of the first cell (of the row or column for whole rows or columns).</summary>
        private IXLStyle ReadStyle()
        {
            if (IsEntireRows && !IsEntireColumns)
                return Sheet.Row(Row + 1).Style;
            if (IsEntireColumns && !IsEntireRows)
                return Sheet.Column(Column + 1).Style;
            return FirstCell.Style;
        }

        /// <summary>Changes the style of the whole sheet, of whole rows or columns, or of the cells.</summary>
        private void WriteStyle(Action<IXLStyle> change)
        {
            if (IsEntireRows && IsEntireColumns)
                change(Sheet.Style);
            else if (IsEntireRows)
                change(Sheet.Rows(Row + 1, Row + RowCount).Style);
            else if (IsEntireColumns)
                change(Sheet.Columns(Column + 1, Column + ColumnCount).Style);
            else if (RowCount == 1 && ColumnCount == 1)
                change(FirstCell.Style);
            else
                change(XLRange.Style);
        }

        private StyleAccess Style => new StyleAccess(_sheet.Book, ReadStyle, WriteStyle, null, false);

        public IFont Font => Style.Font;
        public IInterior Interior => Style.Interior;
        public IBorders Borders => Style.Borders;
        public bool WrapText { get => Style.WrapText; set => Style.WrapText = value; }
        public int Orientation { get => Style.Orientation; set => Style.Orientation = value; }
        public HorizontalAlignment HorizontalAlignment { get => Style.HorizontalAlignment; set => Style.HorizontalAlignment = value; }
        public VerticalAlignment VerticalAlignment { get => Style.VerticalAlignment; set => Style.VerticalAlignment = value; }
        public string NumberFormat { get => Style.NumberFormat; set => Style.NumberFormat = value; }
        public int IndentLevel { get => Style.IndentLevel; set => Style.IndentLevel = value; }
        public bool AddIndent { get => Style.AddIndent; set => Style.AddIndent = value; }
        public bool FormulaHidden { get => Style.FormulaHidden; set => Style.FormulaHidden = value; }
        public bool Locked { get => Style.Locked; set => Style.Locked = value; }
        public bool ShrinkToFit { get => Style.ShrinkToFit; set => Style.ShrinkToFit = value; }

        #endregion

        #region ** rows and columns

        public double Height => Sheet.Row(Row + 1).Height;
        public double Width => Sheet.Column(Column + 1).Width;

        public double RowHeightInPixel
        {
            get => Height * Worksheet.PixelsPerPoint;
            set => Sheet.Rows(Row + 1, Row + RowCount).Height = value / Worksheet.PixelsPerPoint;
        }

        public double ColumnWidthInPixel
        {
            get => Width * Worksheet.CharacterWidthInPixel;
            set => Sheet.Columns(Column + 1, Column + ColumnCount).Width = value / Worksheet.CharacterWidthInPixel;
        }

        /// <summary>Whole columns hide as columns; any other range hides its rows.</summary>
        public bool Hidden
        {
            get => IsEntireColumns && !IsEntireRows ? Sheet.Column(Column + 1).IsHidden : Sheet.Row(Row + 1).IsHidden;
            set
            {
                if (IsEntireColumns && !IsEntireRows)
                {
                    var columns = Sheet.Columns(Column + 1, Column + ColumnCount);
                    if (value) columns.Hide(); else columns.Unhide();
                }
                else
                {
                    var rows = Sheet.Rows(Row + 1, Row + RowCount);
                    if (value) rows.Hide(); else rows.Unhide();
                }
            }
        }

        /// <summary>
        /// The detail rows of the first row's outline group: the rows next to it (below when the
        /// summary stands above, else above it) with a deeper outline level.
        /// </summary>
        private List<IXLRow> DetailRows()
        {
            var details = new List<IXLRow>();
            int level = Sheet.Row(Row + 1).OutlineLevel;
            bool below = Sheet.Outline.SummaryVLocation == XLOutlineSummaryVLocation.Top;
            int step = below ? 1 : -1;
            for (int r = Row + 1 + step; r >= 1 && r <= Worksheet.MaxRows; r += step)
            {
                var row = Sheet.Row(r);
                if (row.OutlineLevel <= level)
                    break;
                details.Add(row);
            }
            return details;
        }

        public bool ShowDetail
        {
            get => DetailRows().All(r => !r.IsHidden);
            set
            {
                foreach (var row in DetailRows())
                {
                    if (value) row.Unhide(); else row.Hide();
                }
            }
        }

        public void Group()
        {
            if (IsEntireColumns && !IsEntireRows)
                Sheet.Columns(Column + 1, Column + ColumnCount).Group();
            else
                Sheet.Rows(Row + 1, Row + RowCount).Group();
        }

        #endregion

        #region ** merging

        public IRange MergeArea
        {
            get
            {
                var merged = FirstCell.MergedRange();
                if (merged == null)
                    return new Range(_sheet, Row, Column, 1, 1, RangeView.Cells);
                var first = merged.RangeAddress.FirstAddress;
                var last = merged.RangeAddress.LastAddress;
                return new Range(_sheet, first.RowNumber - 1, first.ColumnNumber - 1,
                    last.RowNumber - first.RowNumber + 1, last.ColumnNumber - first.ColumnNumber + 1, RangeView.Cells);
            }
        }

        /// <summary>Merges the cells into one block, or each row into its own block when across is true.</summary>
        public void Merge(bool across)
        {
            if (across)
            {
                for (int r = 0; r < RowCount; r++)
                    Sheet.Range(Row + r + 1, Column + 1, Row + r + 1, Column + ColumnCount).Merge();
            }
            else
            {
                XLRange.Merge();
            }
        }

        #endregion

        #region ** JSON

        /// <summary>The values of the range as a JSON array of rows (dates as ISO text, errors as their text).</summary>
        public string ToJson()
        {
            var sb = new StringBuilder("[");
            for (int r = 0; r < RowCount; r++)
            {
                sb.Append(r > 0 ? ",[" : "[");
                for (int c = 0; c < ColumnCount; c++)
                {
                    if (c > 0) sb.Append(',');
                    object v = ToObject(Sheet.Cell(Row + r + 1, Column + c + 1).Value);
                    switch (v)
                    {
                        case null: sb.Append("null"); break;
                        case bool b: sb.Append(b ? "true" : "false"); break;
                        case double d: sb.Append(d.ToString("R", CultureInfo.InvariantCulture)); break;
                        case DateTime dt: AppendString(sb, dt.ToString("s", CultureInfo.InvariantCulture)); break;
                        case Exception e: AppendString(sb, e.Message); break;
                        default: AppendString(sb, Convert.ToString(v, CultureInfo.InvariantCulture)); break;
                    }
                }
                sb.Append(']');
            }
            return sb.Append(']').ToString();
        }

        /// <summary>Writes a JSON array of rows, as ToJson makes, into the cells from the first one on.</summary>
        public void FromJson(string json)
        {
            int pos = 0;
            var rows = ReadValue(json, ref pos) as List<object>;
            if (rows == null)
                throw new FormatException("A JSON array of rows was expected.");
            for (int r = 0; r < rows.Count; r++)
            {
                var cells = rows[r] as List<object> ?? new List<object> { rows[r] };
                for (int c = 0; c < cells.Count; c++)
                    Sheet.Cell(Row + r + 1, Column + c + 1).Value = ToCellValue(cells[c]);
            }
        }

        private static void AppendString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char ch in s)
            {
                switch (ch)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (ch < ' ') sb.Append("\\u").Append(((int)ch).ToString("x4", CultureInfo.InvariantCulture));
                        else sb.Append(ch);
                        break;
                }
            }
            sb.Append('"');
        }

        private static object ReadValue(string json, ref int pos)
        {
            SkipSpace(json, ref pos);
            if (pos >= json.Length)
                throw new FormatException("Unexpected end of JSON.");
            char ch = json[pos];
            if (ch == '[')
            {
                var list = new List<object>();
                pos++;
                SkipSpace(json, ref pos);
                if (pos < json.Length && json[pos] == ']') { pos++; return list; }
                while (true)
                {
                    list.Add(ReadValue(json, ref pos));
                    SkipSpace(json, ref pos);
                    if (pos >= json.Length) throw new FormatException("Unclosed JSON array.");
                    if (json[pos] == ',') { pos++; continue; }
                    if (json[pos] == ']') { pos++; return list; }
                    throw new FormatException("',' or ']' expected at " + pos + ".");
                }
            }
            if (ch == '"')
            {
                var sb = new StringBuilder();
                for (pos++; pos < json.Length && json[pos] != '"'; pos++)
                {
                    if (json[pos] != '\\') { sb.Append(json[pos]); continue; }
                    char e = json[++pos];
                    switch (e)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u': sb.Append((char)int.Parse(json.Substring(pos + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture)); pos += 4; break;
                        default: sb.Append(e); break;
                    }
                }
                pos++;
                return sb.ToString();
            }
            int start = pos;
            while (pos < json.Length && ",]} \t\r\n".IndexOf(json[pos]) < 0)
                pos++;
            string word = json.Substring(start, pos - start);
            switch (word)
            {
                case "null": return null;
                case "true": return true;
                case "false": return false;
                default: return double.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
        }

        private static void SkipSpace(string json, ref int pos)
        {
            while (pos < json.Length && char.IsWhiteSpace(json[pos]))
                pos++;
        }

        #endregion

        public override bool Equals(object obj) =>
            obj is Range other && Equals(other._sheet, _sheet) && other.Row == Row && other.Column == Column
            && other.RowCount == RowCount && other.ColumnCount == ColumnCount;

        public override int GetHashCode() => ((Row * 397) ^ Column) * 397 ^ (RowCount * 31 + ColumnCount);
    }
}
