/*
 * Moves grid cells through the clipboard as tab-separated text, and writes grid content as CSV,
 * tab-separated text or an HTML table with generated CSS. Cut and Copy build the text with
 * GetClipString from the selection, or from the cursor range when selection mode is None. Cut then
 * clears the editable cells, and Paste reads the clipboard and hands the text to SetClipString,
 * which writes values and reselects what changed. Every Save overload ends in Save(StreamWriter,
 * ...), which picks SaveText or SaveHtml by format. Both walk the column header rows, then the
 * data rows, joining panel rows through SaveRow or SaveRowHtml.
 */
#nullable disable
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using C1.DataCollection;
using C1.CodeGeneration;
using C1.Blazor.GridControl;

namespace C1.Blazor.Grid
{
    public partial class FlexGrid : C1GridControl
    {
        #region edit

        #region public
        /// <summary>
        /// Cuts the current selection to the clipboard and clears the cells.
        /// </summary>
        public virtual void Cut()
        {
            // With selection mode None the cursor range takes the place of the selection; a null
            // range means there is nothing to cut.
            var selectionRange = SelectionMode == GridSelectionMode.None ? CursorRange : Selection;
            if (selectionRange == null) return;

            string selectionStr = GetClipString(selectionRange);
            ClipboardEx.SetText(Js, selectionStr);
            // The clipboard text is built before the cells are cleared, so it holds the values as
            // they were.
            CutGridContent(selectionRange);
        }
        /// <summary>
        /// Copies the current selection to the clipboard.
        /// </summary>
        public virtual void Copy()
        {
            var selectionRange = SelectionMode == GridSelectionMode.None ? CursorRange : Selection;
            if (selectionRange == null) return;

            string selectionStr = GetClipString(selectionRange);
            ClipboardEx.SetText(Js, selectionStr);
        }
        /// <summary>
        /// Returns whether any cell within the range can be edited.
        /// </summary>
        /// <param name="range">A range.</param>
        internal bool CanPaste(GridCellRange range)
        {
            // True when at least one cell in the range allows editing; an empty range gives false
            // because Any finds nothing.
            return range.Cells.Any(r => CellFactory.AllowEditing(r));
        }
        /// <summary>
        /// Pastes the content of the clipboard into the current selection.
        /// </summary>
        public virtual async void Paste()
        {
            try
            {
                var selectionRange = SelectionMode == GridSelectionMode.None ? CursorRange : Selection;
                if (selectionRange == null) return;

                // A null or empty clipboard ends the paste with the grid unchanged.
                string textClip = await ClipboardEx.GetText(Js);
                if (string.IsNullOrEmpty(textClip)) return;
                this.SetClipString(textClip, selectionRange);
            }
            catch
            {
            }
        }

        #endregion public

        /// <summary>
        /// Builds one line per visible data row and joins the visible cells of each line with tabs.
        /// Hidden rows and columns and non-data rows add nothing, not even an empty line or field.
        /// </summary>
        private string GetClipString(GridCellRange rng)
        {
            var sb = new StringBuilder();
            // When the range is exactly one merged range, it is reduced to its top-left cell. The
            // copy is then one value rather than a block the size of the merged area.
            if (!rng.IsSingleCell)
            {
                var rangeKey = new GridCellRange(rng.Row, rng.Column);
                var range = MergeManager.GetMergedRange(GridCellType.Cell, rangeKey);
                if (range == rng)
                {
                    rng = rangeKey;
                }
            }
            // The first flag puts a line break only between rows, so the text has no trailing
            // newline.
            bool first = true;
            foreach (int i in Enumerable.Range(rng.Row, rng.Row2 - rng.Row + 1))
            {
                var r = Rows[i];
                if (!r.IsDataRow())
                {
                    continue;
                }
                if (r.IsVisible)
                {
                    if (!first)
                        sb.AppendLine();
                    first = false;
                    bool firstCol = true;
                    foreach (int j in Enumerable.Range(rng.Column, rng.Column2 - rng.Column + 1))
                    {
                        var c = Columns[j];
                        if (c.IsVisible)
                        {
                            if (!firstCol)
                                sb.Append('\t');
                            firstCol = false;
                            string text = r.GetCellText(GridCellType.Cell, c);
                            // A tab inside a cell would split it into two fields on a later paste,
                            // so it becomes a space.
                            text = text.Replace('\t', ' ');
                            sb.Append(text);
                        }
                    }
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Writes pasted text into the grid, starting at the range's top-left cell. A single value
        /// (one line, no tab) fills every cell of the range. Otherwise the line and field counts
        /// are capped by the range's size, except when the target is a single cell, where the data
        /// sets the size. Example: "a\tb\nc\td" pasted into single cell (2,1) sets (2,1)=a,
        /// (2,2)=b, (3,1)=c, (3,2)=d.
        /// </summary>
        private void SetClipString(string text, GridCellRange rng)
        {
            // Clipboard text may end rows with CRLF, CR or LF; CRLF and LF become a single CR first
            // so that the split below yields no empty rows between lines.
            text = text.Replace("\r\n", "\r").Replace('\n', '\r');
            // Copied text often ends with a line break; dropping it avoids an extra empty row at
            // the end.
            if (text.EndsWith("\r")) { text = text.Substring(0, text.Length - 1); }
            string[] rows = text.Split('\r', '\n');
            bool isOneItem = rows.Length == 1 && rows[0].Split('\t').Length == 1;
            var row = 0;
            GridControlRange changedRange = null;
            // The count is in grid rows, and pasted lines are used only on visible data rows. A
            // hidden row inside the span therefore uses up one slot. Example: three lines pasted
            // at one cell whose next row is hidden cover three grid rows, so only two lines are
            // written.
            foreach (int i in Enumerable.Range(rng.Row, isOneItem ? rng.Rows.Count() : Math.Min(rows.Length, rng.IsSingleCell ? int.MaxValue : rng.Rows.Count())))
            {
                // Lines beyond the grid's last row are dropped.
                if (i >= Rows.Count) { break; }
                var r = Rows[i];
                if (!r.IsDataRow())
                {
                    continue;
                }

                if (r.IsVisible)
                {
                    // row indexes the pasted lines and moves on only after a visible data row, so
                    // skipped rows don't use up a line.
                    string[] items = rows[isOneItem ? 0 : row].Split('\t');
                    var col = 0;
                    foreach (int j in Enumerable.Range(rng.Column, isOneItem ? rng.Columns.Count() : Math.Min(items.Length, rng.IsSingleCell ? int.MaxValue : rng.Columns.Count())))
                    {
                        if (j >= Columns.Count) { break; }
                        var c = Columns[j];

                        if (c.IsVisible)
                        {
                            // col advances for every visible column, even one that refuses
                            // editing. A read-only cell therefore uses up its field, and later
                            // fields stay lined up with their columns.
                            string str = items[isOneItem ? 0 : col];
                            var cellKey = new GridCellRange(i, j);
                            if (CellFactory.AllowEditing(cellKey))
                            {
                                // A value that fails to set is skipped, and that cell is not added
                                // to changedRange because the union comes after SetCellValue.
                                try
                                {
                                    // The write goes to the merged range holding the cell, so
                                    // pasting into any covered cell sets the shared merged value.
                                    var editRange = MergeManager.GetMergedRange(GridCellType.Cell, cellKey);
                                    this.SetCellValue(editRange, str);
                                    // changedRange gathers, in global coordinates, every range
                                    // that was written.
                                    changedRange = changedRange != null ? changedRange.Union(CellFactory.ConvertToGlobalRange(GridCellType.Cell, editRange)) : CellFactory.ConvertToGlobalRange(GridCellType.Cell, editRange);
                                }
                                catch
                                {
                                }
                            }
                            col++;
                        }
                    }
                    row++;
                }
            }
            if (changedRange != null)
            {
                // The union is grown to whole merged ranges and mapped back to panel coordinates,
                // and Item2 of the result is selected. This leaves exactly the pasted area
                // highlighted.
                Select(this.CellFactory.ConvertToPanelRange(ExpandToMergedRanges(changedRange)).Item2, false, false);
            }
        }
        /// <summary>
        /// Clears every cell in the range by setting its merged range's value to null. A failure on
        /// one cell is ignored and the loop goes on.
        /// </summary>
        private void CutGridContent(GridCellRange rng)
        {
            foreach (int ir in Enumerable.Range(rng.Row, rng.Row2 - rng.Row + 1))
            {
                foreach (int ic in Enumerable.Range(rng.Column, rng.Column2 - rng.Column + 1))
                {
                    var cellKey = new GridCellRange(ir, ic);
                    // Only editable cells are cleared; read-only cells keep their values even
                    // though their text was copied. Hidden cells were not copied and keep theirs.
                    if (Rows[ir].IsVisible && Columns[ic].IsVisible && CellFactory.AllowEditing(cellKey))
                    {
                        try
                        {
                            var editRange = MergeManager.GetMergedRange(GridCellType.Cell, cellKey);
                            this.SetCellValue(editRange, null);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
        #endregion edit

        #region override
        /// <summary>
        /// Loads data only for design time.
        /// </summary>
        protected override void LoadDesignTimeData()
        {
            // If a load is already under way, this returns at once, so an assignment below that
            // leads back here does nothing.
            if (_isLoadingDesignTimeData)
                return;
            try
            {
                _isLoadingDesignTimeData = true;
                // Generated data replaces ItemsSource only when no source is set or the current
                // source is itself generated; a real source is left alone.
                if (_isItemsSourceForDesignTime || ItemsSource == null)
                {
                    _isItemsSourceForDesignTime = true;
                    ItemsSource = null;
                    // With no columns, or with columns generated automatically, ten DesignTimeItem
                    // objects are used. Otherwise ten dictionaries are built, each keyed by every
                    // defined column with a random string.
                    if (Columns.Count == 0 || AutoGenerateColumns == true)
                    {
                        ItemsSource = Enumerable.Range(0, 10).Select((i) => new DesignTimeEx.DesignTimeItem()).ToList();
                    }
                    else
                    {
                        var lst = new List<Dictionary<GridColumn, object>>();
                        for (int i = 0; i < 10; i++)
                        {
                            var dic = new Dictionary<GridColumn, object>();
                            for (int j = 0; j < Columns.Count; j++)
                            {
                                dic[Columns[j]] = DesignTimeEx.GetRandomString();
                            }
                            lst.Add(dic);
                        }
                        ItemsSource = lst;
                    }
                }
            }
            finally
            {
                // The flag is cleared in finally, so a throwing assignment can't block later
                // loads.
                _isLoadingDesignTimeData = false;
            }
        }
        #endregion override

        #region Data/InitializeForDesignMode
        internal bool IsInitializing { get; set; }
        #endregion

        #region Save/Load

        /// <summary>
        /// The current culture supplies the CSV field separator, so the output depends on the
        /// machine's regional settings.
        /// </summary>
        private CultureInfo GetCultureInfo()
        {
            return CultureInfo.CurrentCulture;
        }
        /// <summary>
        /// Saves the control's content to a file using the specified file format.
        /// </summary>
        /// <param name="fileName">The name of the file to save.</param>
        /// <param name="format">The file format.</param>
        /// <param name="encoding">The encoding to use when saving the content.</param>
        /// <param name="options">Options that determine what to save.</param>
        public void Save(string fileName, GridFileFormat format, System.Text.Encoding encoding, GridSaveOptions options)
        {
            // FileMode.Create replaces an existing file of that name.
            using (var fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format, encoding, options);
            }
        }
        /// <summary>
        /// Saves the control's content to a file using the specified file format and options.
        /// </summary>
        /// <param name="fileName">The name of the file to save.</param>
        /// <param name="format">The file format.</param>
        /// <param name="options">Options that determine what to save.</param>
        public void Save(string fileName, GridFileFormat format, GridSaveOptions options)
        {
            using (var fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format, options);
            }
        }
        /// <summary>
        /// Saves the control's content to a file using the specified file format.
        /// </summary>
        /// <param name="fileName">The name of the file to save.</param>
        /// <param name="format">The file format.</param>
        public void Save(string fileName, GridFileFormat format)
        {
            using (var fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format);
            }
        }
        /// <summary>
        /// Saves the control's content to a stream using the specified file format.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="format">The file format.</param>
        public void Save(Stream stream, GridFileFormat format)
        {
            // The defaults are formatted text plus the header flags matching HeadersVisibility;
            // any other visibility value adds no header flag.
            var options = GridSaveOptions.Formatted;
            switch (HeadersVisibility)
            {
                case GridHeadersVisibility.All:
                    options |= GridSaveOptions.SaveHeaders;
                    break;
                case GridHeadersVisibility.Column:
                    options |= GridSaveOptions.SaveColumnHeaders;
                    break;
                case GridHeadersVisibility.Row:
                    options |= GridSaveOptions.SaveRowHeaders;
                    break;
            }
            Save(stream, format, options);
        }
        /// <summary>
        /// Saves the control's content to a stream using the specified file format and options.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="format">The file format.</param>
        /// <param name="options">Options that determine what to save.</param>
        public void Save(Stream stream, GridFileFormat format, GridSaveOptions options)
        {
            // Encoding.UTF8 makes StreamWriter write a byte-order mark at the start of the output.
            Save(stream, format, Encoding.UTF8, options);
        }
        /// <summary>
        /// Saves the control's content to a stream using the specified file format.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="format">The file format.</param>
        /// <param name="encoding">The encoding to use when saving the content.</param>
        /// <param name="options">Options that determine what to save.</param>
        public void Save(Stream stream, GridFileFormat format, Encoding encoding, GridSaveOptions options)
        {
            // Disposing the StreamWriter also closes the stream passed in, so a caller can't keep
            // writing to it after Save.
            using (var sw = new StreamWriter(stream, encoding))
            {
                Save(sw, format, options);
            }
        }
        /// <summary>
        /// Saves the control's content to a StreamWriter using the specified file format and options.
        /// </summary>
        /// <param name="sw">The StreamWriter.</param>
        /// <param name="format">The file format.</param>
        /// <param name="options">Options that determine what to save.</param>
        public void Save(StreamWriter sw, GridFileFormat format, GridSaveOptions options)
        {
            // A format other than the three listed writes nothing.
            switch (format)
            {
                case GridFileFormat.Csv:
                    // The SaveText arguments are: field separator, text to replace in each cell,
                    // its replacement, and the cell format. For CSV every cell is quoted and inner
                    // quotes are doubled, so He said "hi" becomes "He said ""hi""".
                    string listSeparator = GetCultureInfo().TextInfo.ListSeparator;
                    SaveText(sw, options, listSeparator, "\"", "\"\"", "\"{0}\"");
                    break;

                case GridFileFormat.Text:
                    // Plain text uses tabs between fields and turns tabs in a cell into spaces,
                    // with no quoting.
                    SaveText(sw, options, "\t", "\t", " ", "{0}");
                    break;

                case GridFileFormat.Html:
                    SaveHtml(sw, options);
                    break;
            }
        }

        /// <summary>
        /// Headers are written only when the grid shows them and the options ask for them. Each
        /// column header row is prefixed by the top-left cells, and each data row by its row header
        /// cells, when row headers are saved. Lines that stay empty are not written.
        /// </summary>
        private void SaveText(StreamWriter sw, GridSaveOptions options, params string[] parms)
        {
            bool hasHeaderCol = HeadersVisibility.HasFlag(GridHeadersVisibility.Column) && options.HasFlag(GridSaveOptions.SaveColumnHeaders);
            bool hasHeaderRow = HeadersVisibility.HasFlag(GridHeadersVisibility.Row) && options.HasFlag(GridSaveOptions.SaveRowHeaders);
            if (hasHeaderCol)
            {
                for (int i = 0; i < ColumnHeaders.Rows.Count; i++)
                {
                    StringBuilder sb = new StringBuilder();
                    if (hasHeaderRow)
                    {
                        // The same StringBuilder goes to both SaveRow calls, so the second panel
                        // continues the first panel's line.
                        SaveRow(sb, TopLeftCells, i, options, parms);
                    }
                    SaveRow(sb, ColumnHeaders, i, options, parms);
                    if (sb.Length > 0)
                    {
                        sw.WriteLine(sb.ToString());
                    }
                }
            }
            for (int i = 0; i < Rows.Count; i++)
            {
                if (Rows[i].IsDataRow())
                {
                    StringBuilder sb = new StringBuilder();
                    if (hasHeaderRow)
                    {
                        SaveRow(sb, RowHeaders, i, options, parms);
                    }
                    SaveRow(sb, Cells, i, options, parms);
                    if (sb.Length > 0)
                    {
                        sw.WriteLine(sb.ToString());
                    }
                }
            }
            // The writer is flushed so everything reaches the stream even if the caller keeps the
            // writer open.
            sw.Flush();
        }
        /// <summary>
        /// Appends one panel row to sb, with a separator before every cell except the very first on
        /// the line. The check on sb.Length makes this hold across panels. With VisibleRows, a row
        /// of zero height adds nothing; with VisibleColumns, zero-width columns are skipped.
        /// </summary>
        private void SaveRow(StringBuilder sb, GridPanel p, int row, GridSaveOptions options, params string[] parms)
        {
            if (options.HasFlag(GridSaveOptions.VisibleRows) && p.Rows[row].ActualHeight == 0)
            {
                return;
            }
            int cnt = 0;
            bool formatted = options.HasFlag(GridSaveOptions.Formatted);
            bool visCols = options.HasFlag(GridSaveOptions.VisibleColumns);
            for (int i = 0; i < p.Columns.Count; i++)
            {
                if (visCols && p.Columns[i].ActualWidth == 0) continue;
                if (cnt > 0 || sb.Length > 0) sb.Append(parms[0]);
                string s = GetCellText(p, row, i, formatted);
                s = s.Replace(parms[1], parms[2]);
                sb.AppendFormat(parms[3], s);
                cnt++;
            }
            // In Text format, one visible column with empty text leaves sb empty. A space is added
            // so the line still gets written and the rows stay in step with the grid.
            if (cnt > 0 && sb.Length == 0) sb.Append(' ');
        }
        private static string GetCellText(GridPanel panel, int row, int col, bool formatted)
        {
            // Formatted output uses the panel's display text; otherwise the raw value's ToString
            // is used, and a null value gives "".
            return formatted ? panel.GetCellText(row, col) : panel[row, col]?.ToString() ?? "";
        }

        /// <summary>
        /// Writes a full HTML page whose table carries a colgroup, an optional thead built from the
        /// column header rows, and a tbody of data rows. The page is marked right-to-left when
        /// IsRTL is true.
        /// </summary>
        private void SaveHtml(StreamWriter sw, GridSaveOptions options)
        {
            sw.WriteLine("<html" + (IsRTL() ? " dir=\"rtl\"" : "") + ">");
            sw.WriteLine("<head>");
            sw.WriteLine("<style type='text/css'>");
            sw.WriteLine(GetCss(options));
            sw.WriteLine("</style>");
            sw.WriteLine("</head>");
            sw.WriteLine("<body>");
            sw.WriteLine("<table cellspacing='0'>");
            bool hasHeaderCol = HeadersVisibility.HasFlag(GridHeadersVisibility.Column) && options.HasFlag(GridSaveOptions.SaveColumnHeaders);
            bool hasHeaderRow = HeadersVisibility.HasFlag(GridHeadersVisibility.Row) && options.HasFlag(GridSaveOptions.SaveRowHeaders);
            bool visCols = options.HasFlag(GridSaveOptions.VisibleColumns);
            sw.WriteLine("<colgroup>");
            const string C_INDENT = "    ";
            // The col list follows the cells SaveRowHtml writes: row header columns come first
            // when row headers are saved, and zero-width columns are dropped under VisibleColumns.
            var cols = (hasHeaderRow ? RowHeaderColumns.Concat<GridColumn>(Columns) : Columns).Where(c => !(visCols && c.ActualWidth == 0)).ToArray();
            foreach (var col in cols)
            {
                // A hidden column kept in the list gets no width, but it can still get a
                // background.
                string width = col.IsVisible ? GetCSSWidth(col.ActualWidth) : "";
                string background = "";
                if (!col.Background.IsDefaultBrush())
                {
                    background = GetCSSBackground(col.Background);
                }
                if (!string.IsNullOrWhiteSpace(background))
                {
                    // Width and background join with "; " into one style attribute; a column with
                    // neither gets a bare col element.
                    width += (string.IsNullOrWhiteSpace(width) ? "" : "; ") + background;
                }
                if (!string.IsNullOrWhiteSpace(width))
                {
                    width = " style='" + width + "'";
                }
                sw.WriteLine($"{C_INDENT}<col" + width + "/>");
            }
            sw.WriteLine("</colgroup>");
            if (hasHeaderCol)
            {
                sw.WriteLine("<thead>");
                for (int i = 0; i < ColumnHeaders.Rows.Count; i++)
                {
                    StringBuilder sb = new StringBuilder();
                    if (hasHeaderRow)
                    {
                        SaveRowHtml(sb, TopLeftCells, i, options);
                    }
                    SaveRowHtml(sb, ColumnHeaders, i, options, true);
                    sw.WriteLine(C_INDENT + "<tr>");
                    sw.Write(sb.ToString());
                    sw.WriteLine(C_INDENT + "</tr>");
                }
                sw.WriteLine("</thead>");
            }
            sw.WriteLine("<tbody>");
            for (int i = 0; i < Rows.Count; i++)
            {
                if (Rows[i].IsDataRow())
                {
                    StringBuilder sb = new StringBuilder();
                    if (hasHeaderRow)
                    {
                        SaveRowHtml(sb, RowHeaders, i, options);
                    }
                    SaveRowHtml(sb, Cells, i, options);
                    sw.WriteLine(C_INDENT + "<tr>");
                    sw.Write(sb.ToString());
                    sw.WriteLine(C_INDENT + "</tr>");
                }
            }
            sw.WriteLine("</tbody>");
            sw.WriteLine("</table>" + @"
</body>
</html>");
            sw.Flush();
        }
        /// <summary>
        /// Writes one td per cell that starts a merged range; cells covered by the merge are left
        /// out. Example: a merge over rows 0-1 and columns 2-4 gives, at (0,2), td rowspan='2'
        /// colspan='3', and nothing for the other five cells.
        /// </summary>
        private void SaveRowHtml(StringBuilder sb, GridPanel p, int row, GridSaveOptions options, bool isHeader = false)
        {
            if (options.HasFlag(GridSaveOptions.VisibleRows) && p.Rows[row].ActualHeight == 0)
            {
                return;
            }
            bool formatted = options.HasFlag(GridSaveOptions.Formatted);
            bool visCols = options.HasFlag(GridSaveOptions.VisibleColumns);
            for (int i = 0; i < p.Columns.Count; i++)
            {
                var col = p.Columns[i];
                if (visCols && col.ActualWidth == 0) continue;
                string s = GetCellText(p, row, i, formatted);
                // Text is escaped before it goes into markup. An empty result becomes a
                // non-breaking space, so the cell still holds content.
                s = HtmlEncode(s);
                if (string.IsNullOrEmpty(s))
                {
                    s = "&nbsp;";
                }
                var rg = MergeManager.GetMergedRange(p.CellType, new GridCellRange(row, i));
                if (rg.Row == row && rg.Column == i)
                {
                    int cs = rg.Columns.Count();
                    string cspan = (cs > 1) ? $" colspan='{cs}'" : "";
                    int rs = rg.Rows.Count();
                    string rspan = (rs > 1) ? $" rowspan='{rs}'" : "";
                    string style = "";
                    // The class name comes from the same ToCamel conversion that GetCellTypeStyle
                    // uses for its selectors, so each td gets its cell type's rule.
                    sb.Append($@"<td{rspan}{cspan}{style} class='{p.CellType.ToString().ToCamel()}'>{s}</td>" + "\r\n");
                }
            }
        }
        /// <summary>
        /// Builds the stylesheet: a table rule with a fixed font, then even and odd rules for data
        /// cells from the alternating and normal row styles, then one rule per cell type. The .cell
        /// rule is built without colors (generateColors false), so data-cell colors come only from
        /// the row rules.
        /// </summary>
        private string GetCss(GridSaveOptions options)
        {
            StringBuilder sb = new StringBuilder();
            string fontFamily = "Segoe UI";
            double fontSize = 15;

            sb.AppendLine("table {");
            sb.AppendLine("font-family:" + fontFamily + ";");
            // 15 px converts to points as 15 / 96 * 72 = 11.25, and invariant formatting writes
            // "11.25pt" with a dot in every culture.
            sb.AppendLine(FormattableString.Invariant($"font-size:{fontSize / 96 * 72:0.##}pt;"));
            sb.AppendLine("width:100%;");
            sb.AppendLine("border-spacing:0px;");
            sb.AppendLine("table-layout: fixed;");
            sb.AppendLine("white-space: nowrap;");
            sb.AppendLine("border-collapse: collapse;");
            AppendStyle(sb, Style);
            sb.AppendLine("}");
            sb.AppendLine("tbody tr:nth-child(even) td.cell {");
            AppendStyle(sb, ActualAlternatingRowStyle);
            sb.AppendLine(GetCSSPadding(CellPadding) + ";");
            sb.AppendLine("overflow: hidden;");
            sb.AppendLine("}");
            sb.AppendLine("tbody tr:nth-child(odd) td.cell  {");
            AppendStyle(sb, ActualRowStyle);
            sb.AppendLine(GetCSSPadding(CellPadding) + ";");
            sb.AppendLine("overflow: hidden;");
            sb.AppendLine("}");
            sb.Append(GetCellTypeStyle(GridCellType.Cell, false));
            sb.Append(GetCellTypeStyle(GridCellType.ColumnHeader, true));
            sb.Append(GetCellTypeStyle(GridCellType.RowHeader, true));
            sb.Append(GetCellTypeStyle(GridCellType.TopLeft, true));
            return sb.ToString();
        }
        /// <summary>
        /// Builds one rule per cell type. The border comes from that type's grid-line visibility
        /// and brush, falling back to the theme border brush when the type's brush is null, with
        /// GridLinesWidth as the width. Padding and overflow are always added.
        /// </summary>
        private string GetCellTypeStyle(GridCellType cellType, bool generateColors = true)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("." + cellType.ToString().ToCamel() + " {");
            string border;
            var defBorderBrush = GridLinesBrush ?? Theme.BorderBrush;
            var defColumnHeaderBorderBrush = ColumnHeaderGridLinesBrush ?? Theme.BorderBrush;
            var defRowHeaderBorderBrush = RowHeaderGridLinesBrush ?? Theme.BorderBrush;
            var defTopLeftHeaderBorderBrush = TopLeftHeaderGridLinesBrush ?? Theme.BorderBrush;
            switch (cellType)
            {
                case GridCellType.Cell:
                    border = GetCSSBorder(GridLinesVisibility, defBorderBrush, GridLinesWidth);
                    if (!String.IsNullOrWhiteSpace(border)) { sb.AppendLine(border + ";"); }
                    if (generateColors) { AppendStyle(sb, ActualCellStyle); }
                    break;
                case GridCellType.ColumnHeader:
                    border = GetCSSBorder(ColumnHeaderGridLinesVisibility, defColumnHeaderBorderBrush, GridLinesWidth);
                    if (!String.IsNullOrWhiteSpace(border)) { sb.AppendLine(border + ";"); }
                    if (generateColors) { AppendStyle(sb, ActualColumnHeaderStyle); }
                    break;
                case GridCellType.RowHeader:
                    border = GetCSSBorder(RowHeaderGridLinesVisibility, defRowHeaderBorderBrush, GridLinesWidth);
                    if (!String.IsNullOrWhiteSpace(border)) { sb.AppendLine(border + ";"); }
                    if (generateColors) { AppendStyle(sb, ActualRowHeaderStyle); }
                    break;
                case GridCellType.TopLeft:
                    border = GetCSSBorder(TopLeftHeaderGridLinesVisibility, defTopLeftHeaderBorderBrush, GridLinesWidth);
                    if (!String.IsNullOrWhiteSpace(border)) { sb.AppendLine(border + ";"); }
                    if (generateColors) { AppendStyle(sb, ActualTopLeftHeaderStyle); }
                    break;
                default:
                    break;
            }
            sb.AppendLine(GetCSSPadding(CellPadding) + ";");
            sb.AppendLine("overflow: hidden;");
            sb.AppendLine("}");
            return sb.ToString();
        }

        /// <summary>
        /// Writes the style's background, foreground and font entries, in that order, into the
        /// current CSS rule.
        /// </summary>
        private void AppendStyle(StringBuilder sb, C1Style style)
        {
            AppendBackground(sb, style);
            AppendForeground(sb, style);
            AppendFont(sb, style);
        }

        /// <summary>
        /// Copies font family, weight and style from the style's entries; a missing or blank entry
        /// writes no line.
        /// </summary>
        private void AppendFont(StringBuilder sb, C1Style style)
        {
            string fontFamily = null;
            double? fontSize = null;
            string fontWeight = null;
            string fontStyle = null;
            fontFamily = style["font-family"];
            fontWeight = style["font-weight"];
            fontStyle = style["font-style"];
            if (!string.IsNullOrWhiteSpace(fontFamily))
            {
                sb.AppendLine("font-family:" + fontFamily + ";");
            }
            if (fontSize != null)
            {
                sb.AppendLine($"font-size:{fontSize / 96 * 72:0.##}pt;");
            }
            if (!string.IsNullOrWhiteSpace(fontWeight))
            {
                sb.AppendLine("font-weight:" + fontWeight + ";");
            }
            if (!string.IsNullOrWhiteSpace(fontStyle))
            {
                sb.AppendLine("font-style:" + fontStyle + ";");
            }
        }

        /// <summary>
        /// A background color is written only when set and different from the application theme's
        /// background. Otherwise a background-image entry is used if there is one, so the two are
        /// never written together.
        /// </summary>
        private void AppendBackground(StringBuilder sb, C1Style style)
        {
            var bg = style.BackgroundColor;
            if (bg != null && bg != ThemeEx.ApplicationTheme.BackgroundBrush)
            {
                sb.AppendLine(GetCSSBackground(bg) + ";");
            }
            else if (style["background-image"] != null)
            {
                sb.AppendLine(GetCSSBackgroundImage(style["background-image"]) + ";");
            }
        }
        /// <summary>
        /// A text color is written only when it differs from the grid theme's foreground.
        /// </summary>
        private void AppendForeground(StringBuilder sb, C1Style style)
        {
            var fg = style.GetForeground();
            if (fg != null && fg != this.Theme.ForegroundBrush)
            {
                sb.AppendLine(GetCSSColor(fg) + ";");
            }
        }
        /// <summary>
        /// The width is cut to whole pixels: 120.7 gives "width:120px".
        /// </summary>
        private static string GetCSSWidth(double length)
        {
            return $"width:{(int)length}px";
        }
        /// <summary>
        /// Any alignment other than center, right or left gives null.
        /// </summary>
        private static string GetCSSTextAlign(C1HorizontalAlignment alignment)
        {
            if (alignment == HorizontalAlignmentEx.Center)
            {
                return "text-align:center";
            }
            else if (alignment == HorizontalAlignmentEx.Right)
            {
                return "text-align:right";
            }
            else if (alignment == HorizontalAlignmentEx.Left)
            {
                return "text-align:left";
            }
            return null;
        }
        /// <summary>
        /// Horizontal lines become top and bottom borders, vertical lines left and right borders,
        /// and All one border shorthand. None and unknown values give "", which callers skip.
        /// </summary>
        private string GetCSSBorder(GridLinesVisibility visibility, C1Color brush, double width)
        {
            string color = brush.ToHexString(false);
            switch (visibility)
            {
                case GridLinesVisibility.None:
                    return "";
                case GridLinesVisibility.Horizontal:
                    return $"border-top: {width}px solid {color}" + $";border-bottom: {width}px solid {color}";
                case GridLinesVisibility.Vertical:
                    return $"border-left: {width}px solid {color}" + $";border-right: {width}px solid {color}";
                case GridLinesVisibility.All:
                    return $"border: {width}px solid {color}";
                default:
                    return "";
            }
        }
        private string GetCSSColor(C1Color brush)
        {
            return "color: " + brush.ToHexString(false);
        }
        private string GetCSSBackground(C1Color background)
        {
            return "background-color: " + background.ToHexString(false);
        }
        private string GetCSSBackgroundImage(string backgroundImage)
        {
            return "background-image: " + backgroundImage;
        }
        private string GetCSSPadding(C1Thickness padding)
        {
            // The values follow the CSS shorthand order: top, right, bottom, left.
            return $"padding: {padding.Top}px {padding.Right}px {padding.Bottom}px {padding.Left}px";
        }
        /// <summary>
        /// The ampersand is replaced first so the entities added for &lt; and &gt; are not encoded
        /// again. Null or empty input gives "".
        /// </summary>
        private static string HtmlEncode(string s)
        {
            if (string.IsNullOrEmpty(s))
                return string.Empty;
            s = s.Replace("&", "&amp;");
            s = s.Replace("<", "&lt;");
            s = s.Replace(">", "&gt;");
            return s;
        }

        #endregion Save/Load

        #region Data/Details

        /// <summary>
        /// Passes the details-row factory on to the row collection.
        /// </summary>
        internal void SetCreateDetails(Func<GridRow, GridRow> createDetails)
        {
            _rows.SetCreateDetails(createDetails);
        }

        #endregion

        #region DesignMode
        private bool IsUIInitialized { get; set; }
        internal ThemeEx Theme { get; set; }
        #endregion
    }
}
