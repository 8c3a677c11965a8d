/*
 * Fills a grid from delimited text or from an Excel workbook read through GrapeCity Documents for
 * Excel. Text loads scan the content with a quote-aware parser and write each cell through
 * LoadCellText, which grows the grid and normalizes line breaks. Excel loads open a workbook, pick
 * a sheet in LoadBookSheetByName, then LoadSheet copies sizes, values, styles, merges and freeze
 * panes, with StyleFromExcel turning workbook styles into grid CellStyles cached for that load.
 * Both paths wrap grid changes in BeginUpdate/EndUpdate, and the IncludeFixedCells flag decides
 * whether data starts at grid row and column 0 or after the fixed ones.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using GrapeCity.Documents.Excel;

namespace C1.Win.FlexGrid
{
    internal class Importer
    {
        C1FlexGridBase _grid;
        RowCollection _rows;
        ColumnCollection _cols;
        /// <summary>
        /// Subtracted from pre-1900 DateTime values in LoadSheet, turning them into a TimeSpan
        /// offset.
        /// </summary>
        readonly DateTime excelLastNotReadableDate = new DateTime(1899, 12, 31);

        internal Importer(C1FlexGridBase grid)
        {
            // save members
            _grid = grid;
            _rows = _grid.Rows;
            _cols = _grid.Cols;
        }

        #region Open/Save grid to different formats

        /// <summary>
        /// Excel format skips text parsing and loads the first worksheet; the text formats only
        /// choose the cell separator, TextCustom taking the first character of the grid's
        /// ClipSeparators. Any other format throws ArgumentException.
        /// </summary>
        internal void LoadGrid(string fileName, FileFormatEnum fileFormat, FileFlags flags, Encoding encoding)
        {
            // get text reader according to the specified file format
            char sepCell = ',';
            switch (fileFormat)
            {
                case FileFormatEnum.Excel:
                    LoadGridExcel(fileName, null, flags);
                    return;
                case FileFormatEnum.TextComma:
                    sepCell = ',';
                    break;
                case FileFormatEnum.TextTab:
                    sepCell = '\t';
                    break;
                case FileFormatEnum.TextCustom:
                    sepCell = _grid.ClipSeparators[0];
                    break;
                default:
                    throw new ArgumentException(RuntimeStrings.Errors.InvalidFileFormat, "fileFormat");
            }
            // The reader detects a byte order mark, which overrides the given encoding, and
            // disposing it closes the file after parsing.
            using (StreamReader sr = new StreamReader(fileName, encoding, true))
            {
                LoadGridText(sr, flags, sepCell);
            }
        }

        internal void LoadGrid(Stream stream, FileFormatEnum fileFormat, FileFlags flags, Encoding encoding)
        {
            // get text reader according to the specified file format
            char sepCell = ',';
            switch (fileFormat)
            {
                case FileFormatEnum.Excel:
                    LoadGridExcel(stream, null, flags);
                    return;
                case FileFormatEnum.TextComma:
                    sepCell = ',';
                    break;
                case FileFormatEnum.TextTab:
                    sepCell = '\t';
                    break;
                case FileFormatEnum.TextCustom:
                    sepCell = _grid.ClipSeparators[0];
                    break;
                default:
                    throw new ArgumentException(RuntimeStrings.Errors.InvalidFileFormat, "fileFormat");
            }
            // Disposing this reader also closes the caller's stream.
            using (StreamReader sr = new StreamReader(stream, encoding, true))
            {
                LoadGridText(sr, flags, sepCell);
            }
        }

        /// <summary>
        /// sheetName may be null or empty to load the first worksheet.
        /// </summary>
        internal void LoadGridExcel(string fileName, string sheetName, FileFlags flags)
        {
            IWorkbook book = Utils.CreateBook();
            book.Open(fileName);
            LoadBookSheetByName(book, sheetName, flags);
        }

        internal void LoadGridExcel(Stream stream, string sheetName, FileFlags flags)
        {
            IWorkbook book = Utils.CreateBook();
            book.Open(stream);
            LoadBookSheetByName(book, sheetName, flags);
        }

        // text reader (load CSV)
        // supports multi-line cells in a .CSV file.
        // Note that embedded cell and row separators must be quoted when the
        // file is loaded, for example: "this\ris\rmy\rmulti-line\rentry"
        private void LoadGridText(StreamReader sr, FileFlags flags, char sepCell)
        {
            try
            {
                // get some flags
                bool fixedCells = (flags & FileFlags.IncludeFixedCells) != 0;

                // begin changes on grid (no paint, no leave)
                _grid.BeginUpdate();

                // un-databind
                if (_grid.DataSource != null) { _grid.DataSource = null; _cols.Count = _cols.Fixed; _rows.Count = _rows.Fixed; }

                // read entire file:
                string text = sr.ReadToEnd();

                // load it into the grid:
                int row = fixedCells ? 0 : _rows.Fixed,
                    col = fixedCells ? 0 : _cols.Fixed;
                // sb collects the current cell's characters; inquotes is true from an opening
                // quote at the start of a cell until its closing quote, so separators and line
                // breaks in between stay in the cell text.
                StringBuilder sb = new StringBuilder();
                bool inquotes = false;
                // With sepCell ',' and text a,"b,c" CRLF d, the loop writes a and b,c to the first
                // row and d to the next; the final d is written after the loop because no
                // separator follows it.
                for (int i = 0; i < text.Length; i++)
                {
                    // cx peeks one character ahead, or '\0' at the end, to detect doubled quotes
                    // and CRLF pairs.
                    char c = text[i], cx = (i < text.Length - 1) ? text[i + 1] : '\0';
                    if (inquotes)
                    { // waiting closing quote
                        if (c == '\"')
                        { // check open/close quote
                            // Inside quotes a doubled quote yields one literal quote, so "a""b"
                            // loads as a"b.
                            if (cx == c)
                            { // insert '"' in the text:
                                sb.Append(c);
                                i++; // jump over the next '"'
                            }
                            else
                            { // it is a closing quote:
                                inquotes = false;
                            }
                        }
                        else
                        { // it is another character:
                            sb.Append(c);
                        }
                    }
                    else
                    { // not waiting closing quote
                        // A quote opens a quoted section only as the first character of a cell;
                        // anywhere else it is kept as ordinary text.
                        if (c == '\"' && sb.Length == 0)
                        { // starting with a quote
                            inquotes = true;
                        }
                        else if (c == sepCell)
                        { // it is a cell separator
                            // Writes the finished cell and moves to the next column; LoadCellText
                            // grows the grid on demand.
                            LoadCellText(row, col++, sb.ToString());
                            sb.Remove(0, sb.Length);
                        }
                        else if ((c == '\r') || (c == '\n'))
                        { // it is a row separator:
                            // Writes the pending cell even when empty, then restarts at the first
                            // data column of the next row, so a blank line still writes one empty
                            // cell and advances the row.
                            LoadCellText(row++, col++, sb.ToString());
                            col = fixedCells ? 0 : _cols.Fixed;
                            sb.Remove(0, sb.Length);
                            // ignore CRLF (important when reading Excel saved CSVs)
                            if ((c == '\r') && (cx == '\n'))
                                i++;
                        }
                        else
                        { // it is another character:
                            sb.Append(c);
                        }
                    }
                }
                // last remaining cell
                if (sb.Length > 0)
                { LoadCellText(row++, col++, sb.ToString()); }
            }
            finally
            {
                _grid.EndUpdate();
            }
        }

        void LoadCellText(int row, int col, string cell)
        {
            // Row and column counts only grow here, just enough for (row, col) to exist.
            if (col >= _cols.Count)
                _cols.Count = col + 1;
            if (row >= _rows.Count)
                _rows.Count = row + 1;

            // be sure to represent line breaks as CR/LFs regardless of co-mingling
            cell = Regex.Replace(cell, @"\r\n|\n|\r", "\r\n");

            // get the cell data type
            Type celldatatype = this._grid.GetCellStyleDisplay(row, col).DataType;

            // do not place empty strings in number or boolean cells
            if (cell.Length == 0)
            {
                // IsNumeric unwraps Nullable, so an int? column also receives null instead of an
                // empty string.
                if (IsNumeric(celldatatype) || celldatatype == typeof(Boolean))
                    cell = null;
            }
            _grid[row, col] = cell;
        }

        //Function to test if an object is of Numeric Type
        static bool IsNumeric(Type type)
        {
            // Nullable<T> is unwrapped first, so int? counts as numeric; the list covers the
            // built-in integer, floating-point and decimal types and excludes char and bool.
            if (IsNullable(type))
                type = type.GetGenericArguments()[0];
            return type == typeof(Double)
                || type == typeof(Single)
                || type == typeof(Int32)
                || type == typeof(UInt32)
                || type == typeof(Int64)
                || type == typeof(UInt64)
                || type == typeof(Int16)
                || type == typeof(UInt16)
                || type == typeof(SByte)
                || type == typeof(Byte)
                || type == typeof(Decimal);
        }

        private static bool IsNullable(Type type)
        {
            // A null type returns false, and IsNumeric then matches null against none of its
            // listed types.
            return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        #endregion

        #region Excel

        void LoadBookSheetByName(IWorkbook book, string sheetName, FileFlags flags)
        {
            // get sheet
            IWorksheet sheet;
            // A non-empty sheetName selects by name; otherwise the first worksheet is used.
            if (!string.IsNullOrEmpty(sheetName))
                sheet = book.Worksheets[sheetName];
            else
                sheet = book.Worksheets[0];

            // AllowAddNew is turned off while loading and restored in finally, together with
            // EndUpdate, whether or not LoadSheet throws.
            bool saveaddnew = _grid.AllowAddNew;
            try
            {
                _grid.BeginUpdate();
                _grid.AllowAddNew = false;
                _grid.Clear();
                LoadSheet(sheet, flags);
            }
            finally
            {
                _grid.AllowAddNew = saveaddnew;
                _grid.EndUpdate();
            }

        }

        void LoadSheet(IWorksheet sheet, FileFlags flags)
        {
            // IncludeFixedCells maps sheet cell (0,0) to grid cell (0,0) instead of the first
            // scrollable cell; VisibleOnly drops hidden rows and columns at the end;
            // LoadMergedRanges copies merges; NoFreezing skips freeze panes.
            bool fixedCells = (flags & FileFlags.IncludeFixedCells) != 0;
            bool visibleOnly = (flags & FileFlags.VisibleOnly) != 0;
            bool loadMergedRanges = (flags & FileFlags.LoadMergedRanges) != 0;
            bool freezePanes = (flags & FileFlags.NoFreezing) == 0;

            int r0 = fixedCells ? 0 : _rows.Fixed,
                c0 = fixedCells ? 0 : _cols.Fixed;

            // A null UsedRange returns before any counts, sizes or values are set.
            IRange used = sheet.UsedRange;
            if (used == null)
                return;
            // Counts run from sheet row and column 0 to the end of the used range, so leading
            // blank rows load too: a used range starting at row 2 with 3 rows gives rowCount 5,
            // and with one fixed row and no IncludeFixedCells the grid gets 6 rows.
            int rowCount = used.Row + used.RowCount;
            int colCount = used.Column + used.ColumnCount;

            // alocate rows/cols
            _rows.Count = rowCount + r0;
            _cols.Count = colCount + c0;

            // Excel default row/col size
            _grid.Font = FontUtils.FontXLToDotNet(sheet.Workbook.Styles["Normal"].Font);
            // Default row and column sizes come from the sheet's standard height and width in
            // pixels, applied before individual rows and columns override them.
            _rows.DefaultSize = Convert.ToInt32(sheet.StandardHeightInPixel);
            _cols.DefaultSize = Convert.ToInt32(sheet.StandardWidthInPixel);

            // styles collection
            Hashtable styles = new Hashtable();

            // rows
            for (int r = 0; r < rowCount; r++)
            {
                Row rowfg = _rows[r + r0];
                // rowxl is the whole sheet row; the grid row's style is taken from the cell in its
                // last column.
                IRange rowxl = sheet.Rows[r];

                // style
                rowfg.Style = StyleFromExcel(styles, rowxl.Columns[rowxl.ColumnCount - 1].GetStyle());

                // height and visibility:
                if (rowxl.Height >= 0.0) // -1 means not hidden but auto-sized (here default height)
                {
                    // Height is the pixel height plus the style's top and bottom margins, so 20 px
                    // with margins 2 and 2 gives 24.
                    rowfg.Height = Convert.ToInt32(rowxl.RowHeightInPixel);
                    // if style margins are set - adjust height
                    if (rowfg.Style != null)
                    {
                        Margins m = rowfg.Style.Margins;
                        rowfg.Height += m.Top + m.Bottom;
                    }
                }
                // Visibility is copied even for rows whose height was left at the default.
                rowfg.Visible = !rowxl.Hidden;
            }

            // columns
            for (int c = 0; c < colCount; c++)
            {
                Column colfg = _cols[c + c0];
                // Like rows, each column's style comes from its last row's cell, and its width
                // adds the style's left and right margins to the pixel width.
                IRange colxl = sheet.Columns[c];

                // style
                colfg.Style = StyleFromExcel(styles, colxl.Rows[colxl.RowCount - 1].GetStyle());

                // width and visibility:
                if (colxl.Width >= 0.0) // -1 means not hidden but auto-sized (here default width)
                {
                    colfg.Width = Convert.ToInt32(colxl.ColumnWidthInPixel);
                    // if style margins are set - adjust width
                    if (colfg.Style != null)
                    {
                        Margins m = colfg.Style.Margins;
                        colfg.Width += m.Left + m.Right;
                    }
                }
                colfg.Visible = !colxl.Hidden;
            }

            // emptyColCount counts the run of consecutive columns, ending at the current one,
            // where no cell was returned; any column with a cell resets it, so after the loop it
            // holds only trailing empty columns.
            int emptyColCount = 0;
            for (int c = 0; c < colCount; c++)
            {
                bool colIsEmpty = true;
                for (int r = 0; r < rowCount; r++)
                {
                    IRange cellxl = sheet.Cells[r, c];
                    if (cellxl != null)
                    {
                        colIsEmpty = false;
                        // The raw Value is also passed to StyleFromExcel below, so the style's
                        // DataType follows the original value type even when the grid receives
                        // text, a TimeSpan or an exception instead.
                        object val = cellxl.Value;

                        // if we took a string value, then get text as value to avoid type conflicts
                        if (val is string)
                            val = cellxl.Text;
                        else if (val is DateTime)
                        {
                            //do not show unreadable dates
                            DateTime dt = (DateTime)val;
                            // For example 1899-12-31 06:00 becomes a TimeSpan of 06:00:00 rather
                            // than a date.
                            if (dt.Year < 1900)
                                val = dt.Subtract(excelLastNotReadableDate);
                        }
                        // Bare LF line breaks become CRLF when the string contains an LF and
                        // IndexOf('\r') is below 1, that is no CR at all or a CR first at position
                        // 0.
                        if ((val as string)?.IndexOf('\n') > -1 && ((val as string)?.IndexOf('\r') < 1))
                            val = ((string)val).Replace("\n", "\r\n");

                        // Error results arrive as Exception values; those whose message starts
                        // with '#' are wrapped in C1ExcelException so the cell shows just the
                        // error text.
                        Exception excel_exception = val as Exception;
                        if ((excel_exception != null) && excel_exception.Message.StartsWith("#"))
                            val = new C1ExcelException(excel_exception.Message);

                        // value
                        _grid[r + r0, c + c0] = val;

                        // style
                        CellStyle style = StyleFromExcel(styles, cellxl.GetStyle(), cellxl.Value);
                        // Cells sharing both a workbook style and a value type reuse one cached
                        // CellStyle.
                        _grid.SetCellStyle(r + r0, c + c0, style);
                    }
                }
                if (colIsEmpty)
                    emptyColCount++;
                else
                    emptyColCount = 0;
            }

            // remove empty columns on right side:
            _cols.Count -= emptyColCount;

            // merged ranges
            if (loadMergedRanges && _grid is C1FlexGrid)
            {
                // Every cell is scanned because each member of a merge reports the same MergeArea;
                // Contains keeps each area larger than one cell only once.
                var ranges = new List<IRange>();
                for (int r = 0; r < rowCount; r++)
                {
                    for (int c = 0; c < colCount; c++)
                    {
                        IRange area = sheet.Cells[r, c].MergeArea;
                        if (area.ColumnCount > 1 || area.RowCount > 1)
                            if (!ranges.Contains(area))
                                ranges.Add(area);
                    }
                }
                C1FlexGrid flexGrid = (C1FlexGrid)_grid;
                if (ranges != null && ranges.Count > 0)
                {
                    CellRangeCollection merged = flexGrid.MergedRanges;
                    foreach (var area in ranges)
                    {
                        // Sheet coordinates shift by r0/c0: a merge over sheet rows 1 to 2 and
                        // columns 0 to 1, with one fixed row and column and no IncludeFixedCells,
                        // becomes grid rows 2 to 3 and columns 1 to 2.
                        CellRange cr = flexGrid.GetCellRange(area.Row + r0, area.Column + c0, area.Row + area.RowCount - 1 + r0, area.Column + area.ColumnCount - 1 + c0);
                        merged.Add(cr);
                    }
                    // Custom merging is switched on only when at least one range was added.
                    flexGrid.AllowMerging = AllowMergingEnum.Custom;
                }
            }

            // remove invisible rows/cols:
            if (visibleOnly)
            {
                // The index steps back after Remove so the item that shifted into the freed
                // position is checked too; this pass includes fixed rows and columns.
                for (int r = 0; r < _rows.Count; r++)
                    if (!_rows[r].Visible) { _rows.Remove(r); r--; }
                for (int c = 0; c < _cols.Count; c++)
                    if (!_cols[c].Visible) { _cols.Remove(c); c--; }
            }

            // frozen pane
            if (freezePanes)
            {
                // With IncludeFixedCells, sheet row 0 sits in grid row 0, so the fixed count is
                // subtracted: FreezeRow 3 with one fixed row gives Frozen 2.
                int frozenRow = sheet.FreezeRow;
                int frozenCol = sheet.FreezeColumn;
                if (fixedCells)
                {
                    frozenRow -= _rows.Fixed;
                    frozenCol -= _cols.Fixed;
                }
                _rows.Frozen = frozenRow;
                _cols.Frozen = frozenCol;
            }
        }

        #region Excel Styles

        /// <summary>
        /// Used for row and column styles, which carry no value and so get no DataType.
        /// </summary>
        CellStyle StyleFromExcel(Hashtable styles, IStyle style)
        {
            return StyleFromExcel(styles, style, null);
        }

        /// <summary>
        /// Returns the cached CellStyle for this style and value type, or adds a new grid style,
        /// fills in font, colors, rotation, format and alignment, and caches it. The key joins the
        /// style's hash code and the value type's hash code in hex with '#', using 0 when value is
        /// null.
        /// </summary>
        CellStyle StyleFromExcel(Hashtable styles, IStyle style, Object value)
        {
            if (style == null) return null;

            // check styles table for matching styles
            string key = string.Format("{0:x}#" + "{1:x}",
                style.GetHashCode(), value != null ? value.GetType().GetHashCode() : 0);
            CellStyle cs = (CellStyle)styles[key];
            if (cs != null)
                return cs;

            // create new style
            cs = _grid.Styles.Add(null);

            // apply data type
            if (value != null)
                cs.DataType = value.GetType();

            // font
            if (style.Font != null)
                cs.Font = FontUtils.FontXLToDotNet(style.Font);
            // Foreground uses the font color when its alpha is non-zero; otherwise opaque black is
            // set only when the cell also has no fill pattern and a transparent interior color.
            if (style.Font.Color.A != 0)
            {
                cs.ForeColor = style.Font.Color;
            }
            else if (style.Interior.Pattern == Pattern.None && style.Interior.Color.A == 0)
            {
                cs.ForeColor = Color.FromArgb(255, 0, 0, 0);
            }

            // Background is set only for a patterned interior whose color has non-zero alpha.
            if (style.Interior.Pattern != Pattern.None
                && style.Interior.Color.A != 0)
            {
                cs.BackColor = style.Interior.Color;
            }

            //Rotation
            if (style.Orientation == 90)
                cs.TextDirection = TextDirectionEnum.Up;
            // Orientation 90 maps to Up and 180 to Down; other angles leave TextDirection
            // unchanged.
            if (style.Orientation == 180)
                cs.TextDirection = TextDirectionEnum.Down;

            // format
            if (!string.IsNullOrEmpty(style.NumberFormat) &&
                style.NumberFormat != "General")
                cs.Format = FormatUtils.FormatXLToDotNet(style.NumberFormat);

            // horz align
            switch (style.HorizontalAlignment)
            {
                // Each horizontal case picks the matching TextAlign for Top and Center and treats
                // any other vertical alignment as Bottom; unlisted horizontal values use the
                // General variants, and WordWrap follows WrapText in every case.
                case HorizontalAlignment.Center:
                    cs.WordWrap = style.WrapText;
                    switch (style.VerticalAlignment)
                    {
                        case VerticalAlignment.Top:
                            cs.TextAlign = TextAlignEnum.CenterTop;
                            break;
                        case VerticalAlignment.Center:
                            cs.TextAlign = TextAlignEnum.CenterCenter;
                            break;
                        default:
                            cs.TextAlign = TextAlignEnum.CenterBottom;
                            break;
                    }
                    break;
                case HorizontalAlignment.Right:
                    cs.WordWrap = style.WrapText;
                    switch (style.VerticalAlignment)
                    {
                        case VerticalAlignment.Top:
                            cs.TextAlign = TextAlignEnum.RightTop;
                            break;
                        case VerticalAlignment.Center:
                            cs.TextAlign = TextAlignEnum.RightCenter;
                            break;
                        default:
                            cs.TextAlign = TextAlignEnum.RightBottom;
                            break;
                    }
                    break;
                case HorizontalAlignment.Left:
                    cs.WordWrap = style.WrapText;
                    switch (style.VerticalAlignment)
                    {
                        case VerticalAlignment.Top:
                            cs.TextAlign = TextAlignEnum.LeftTop;
                            break;
                        case VerticalAlignment.Center:
                            cs.TextAlign = TextAlignEnum.LeftCenter;
                            break;
                        default:
                            cs.TextAlign = TextAlignEnum.LeftBottom;
                            break;
                    }
                    break;
                default:      // general align:
                    cs.WordWrap = style.WrapText;
                    switch (style.VerticalAlignment)
                    {
                        case VerticalAlignment.Top:
                            cs.TextAlign = TextAlignEnum.GeneralTop;
                            break;
                        case VerticalAlignment.Center:
                            cs.TextAlign = TextAlignEnum.GeneralCenter;
                            break;
                        default:
                            cs.TextAlign = TextAlignEnum.GeneralBottom;
                            break;
                    }
                    break;
            }

            // center check boxes
            if (cs.DataType == typeof(bool))
                cs.ImageAlign = ImageAlignEnum.CenterCenter;

            // add to cached styles and return
            styles[key] = cs;
            return cs;
        }

        /// <summary>
        /// ToString returns only the message, so turning the value into text gives the error code
        /// without a type name or stack trace.
        /// </summary>
        class C1ExcelException : Exception
        {
            public C1ExcelException(string msg) : base(msg) { }
            public override string ToString()
            {
                return this.Message;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Opens the workbook only to list worksheet names in workbook order; no grid is involved.
        /// </summary>
        internal static string[] LoadExcelSheetNames(String fileName)
        {
            IWorkbook book = Utils.CreateBook();
            book.Open(fileName);
            return GetSheetNames(book);
        }

        internal static string[] LoadExcelSheetNames(Stream stream)
        {
            IWorkbook book = Utils.CreateBook();
            book.Open(stream);
            return GetSheetNames(book);
        }

        private static string[] GetSheetNames(IWorkbook book)
        {
            string[] sheetNames = new string[book.Worksheets.Count];
            for (int i = 0; i < book.Worksheets.Count; i++)
            {
                sheetNames[i] = book.Worksheets[i].Name;
            }
            return sheetNames;
        }
    }
}
