/*
 * Exports a FlexGrid into a GcExcel workbook, which is then saved to a file or a stream in the
 * chosen save format. The two SaveGridExcel entry points create or open a book.
 * SaveBookSheetWithName picks and names the target sheet, copies gridline and page settings and
 * turns off the grid's new-row position for the run. SaveSheet then walks the column headers, the
 * rows and the columns, writing values, number formats, merges, group outlines, pictures and
 * freeze panes. Row and column skip rules come from the range options and the current selection,
 * while the Apply helpers pick a brush by precedence and turn it into a fill or font color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using BELVIVAN.Core;
using GrapeCity.Documents.Excel;
using Drawing = GrapeCity.Documents.Excel.Drawing;
using W = System.Windows;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Color = System.Drawing.Color;
using Brush = System.Windows.Media.Brush;
using FontFamily = System.Windows.Media.FontFamily;
using FontStyle = System.Windows.FontStyle;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;
using System.Diagnostics.CodeAnalysis;

namespace BELVIVAN.Grid
{
    /// <summary>
    /// Holds one grid plus its row and column collections and writes them into a worksheet on
    /// request. One instance can run several exports, and its image cache is kept between them.
    /// </summary>
    internal class Exporter
    {
        readonly FlexGrid _grid;
        /// <summary>
        /// Taken from the grid once at construction and reused by every export made through this
        /// instance.
        /// </summary>
        readonly GridRowCollection _rows;
        readonly GridColumnCollection _cols;
        /// <summary>
        /// Maps an image path or URI to the bitmap loaded for it. AddImageToSheet fills it, so each
        /// distinct image source is loaded only once for the life of this exporter. Entries are
        /// never removed.
        /// </summary>
        Dictionary<string, BitmapImage> imagesDownloaded = new Dictionary<string, BitmapImage>();

        internal Exporter(FlexGrid grid)
        {
            _grid = grid;
            _rows = _grid.Rows;
            _cols = _grid.Columns;
        }

        #region NEW APIs

        /// <summary>
        /// Writes the grid to a file. When a sheet name is given and a non-empty file already
        /// exists in a format other than SpreadsheetML XML or HTML, the existing workbook is opened
        /// and the grid goes into a sheet inside it. Otherwise a fresh workbook replaces the file.
        /// Gradients are turned off for those two formats, so gradient brushes there become solid
        /// fills taken from their first stop.
        /// </summary>
        internal async Task SaveGridExcel(string fileName, string sheetName, SaveFileFormat saveFileFormat, GridRowColRanges rows, GridRowColRanges columns, GridHeadersVisibility headers, bool merged, bool formatted, bool renderImages, PrinterSettings ps)
        {
            // A null or empty name is refused before any workbook is created or any file is
            // touched.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("File name cannot be null");
            }

            var book = ExcelUtils.CreateBook();
            var bookLoaded = false;
            // All four conditions must hold. A null sheet name alone means a fresh workbook, even
            // when the file already exists and holds data.
            if (sheetName != null && File.Exists(fileName) && saveFileFormat != SaveFileFormat.SpreadsheetMLXml && saveFileFormat != SaveFileFormat.Html && new FileInfo(fileName).Length > 0)
            {
                book.Open(fileName);
                bookLoaded = true;
            }

            var renderGradients = saveFileFormat != SaveFileFormat.SpreadsheetMLXml && saveFileFormat != SaveFileFormat.Html;

            // Save is reached only after the sheet has been fully built. If building throws, the
            // file on disk is left as it was.
            await SaveBookSheetWithName(book, sheetName, bookLoaded, rows, columns, headers, merged, formatted, renderImages, renderGradients, ps);
            book.Save(fileName, saveFileFormat);
        }

        /// <summary>
        /// Stream variant. It never reads what the stream already holds, so it always writes a
        /// fresh workbook with the grid in that book's first sheet.
        /// </summary>
        internal async Task SaveGridExcel(Stream stream, string sheetName, SaveFileFormat saveFileFormat, GridRowColRanges rows, GridRowColRanges columns, GridHeadersVisibility headers, bool merged, bool formatted, bool renderImages, PrinterSettings ps)
        {
            var book = ExcelUtils.CreateBook();
            var renderGradients = saveFileFormat != SaveFileFormat.SpreadsheetMLXml && saveFileFormat != SaveFileFormat.Html;
            await SaveBookSheetWithName(book, sheetName, false, rows, columns, headers, merged, formatted, renderImages, renderGradients, ps);
            book.Save(stream, saveFileFormat);
        }

        /// <summary>
        /// Chooses the target sheet, names it, copies gridline and print settings and then runs
        /// SaveSheet. The grid's NewRowPosition is set to None for the duration and restored in the
        /// finally block, so an exception thrown while exporting still leaves the grid in its
        /// earlier state.
        /// </summary>
        async Task SaveBookSheetWithName(IWorkbook book, string sheetName, bool bookLoaded, GridRowColRanges rows, GridRowColRanges columns, GridHeadersVisibility headers, bool merged, bool formatted, bool renderImages, bool renderGradients, PrinterSettings ps)
        {
            // Null or empty names fall back to "Sheet1".
            if (string.IsNullOrEmpty(sheetName)) { sheetName = "Sheet1"; }
            var sheets = book.Worksheets;
            if (sheets == null) { return; }
            IWorksheet sheet = null;
            // With an opened book, a new sheet is appended and any sheet already named sheetName
            // is deleted. The export therefore replaces that sheet rather than sitting beside it,
            // and the rename below happens only after the delete.
            if (bookLoaded)
            {
                sheet = sheets.Add();
                var existingSheet = sheets.FirstOrDefault(s => s.Name == sheetName);
                if (existingSheet != null)
                    existingSheet.Delete();
            }
            else
            {
                // A freshly created book is used as is, and the grid is written into its first
                // sheet.
                sheet = sheets[0];
            }

            sheet.Name = sheetName;

            // None hides every gridline, All shows both directions, and Horizontal or Vertical
            // shows only that direction.
            sheet.SheetView.DisplayGridlines = _grid.GridLinesVisibility.Equals(GridLinesVisibility.None) ? false : true;
            sheet.SheetView.DisplayHorizontalGridlines = _grid.GridLinesVisibility.Equals(GridLinesVisibility.All) || _grid.GridLinesVisibility.Equals(GridLinesVisibility.Horizontal) ? true : false;
            sheet.SheetView.DisplayVerticalGridlines = _grid.GridLinesVisibility.Equals(GridLinesVisibility.All) || _grid.GridLinesVisibility.Equals(GridLinesVisibility.Vertical) ? true : false;
            // The gridline color is parsed by ColorTranslator from the hex string of the grid's
            // gridline brush.
            sheet.SheetView.GridlineColor = System.Drawing.ColorTranslator.FromHtml(_grid.GridLinesBrush?.ToHexString());

            var allowNewRowPosition = _grid.NewRowPosition;
            try
            {
                // Suspend the grid's new row.
                _grid.NewRowPosition = GridNewRowPosition.None;

                // Paper size, orientation and margins are copied only when printer settings are
                // passed in.
                if (ps != null)
                {
                    var printDoc = ps.DefaultPageSettings;
                    var pageSetup = sheet.PageSetup;
                    // The .NET paper kind is mapped to a spreadsheet paper size through the
                    // helper.
                    pageSetup.PaperSize = PaperSizeUtils.PaperKindDotNetToXL(printDoc.PaperSize.Kind);
                    pageSetup.Orientation = printDoc.Landscape ? PageOrientation.Landscape : PageOrientation.Portrait;
                    var margins = printDoc.Margins;
                    // System.Drawing margins are measured in hundredths of an inch, so dividing by
                    // 100 gives inches. A margin of 100 becomes 1.0 and a margin of 75 becomes
                    // 0.75.
                    pageSetup.LeftMargin = margins.Left / 100.0;
                    pageSetup.RightMargin = margins.Right / 100.0;
                    pageSetup.TopMargin = margins.Top / 100.0;
                    pageSetup.BottomMargin = margins.Bottom / 100.0;
                }

                // Awaited inside the try block, so NewRowPosition is restored only after the whole
                // sheet, images included, has been written.
                await SaveSheet(sheet, rows, columns, headers, merged, formatted, renderImages, renderGradients);
            }
            finally
            {
                _grid.NewRowPosition = allowNewRowPosition;
            }
        }

        /// <summary>
        /// Writes the headers and data into the sheet. sheetRow is the running 0-based output row
        /// and sheetCol the running output column. Both advance only for what is actually written,
        /// so skipped grid rows and columns leave no gaps in the sheet. Group outlines and freeze
        /// panes are applied after the row walk, because they need the final row positions and the
        /// skip sets gathered during it.
        /// </summary>
        async Task SaveSheet(IWorksheet sheet, GridRowColRanges rows, GridRowColRanges columns, GridHeadersVisibility headers, bool merged, bool formatted, bool renderImages, bool renderGradients)
        {
            // A missing range object means no index filter and no options for that axis.
            if (rows == null) { rows = new GridRowColRanges(null, GridRowColRangesOptions.None); }
            if (columns == null) { columns = new GridRowColRanges(null, GridRowColRangesOptions.None); }

            // Column options control only visibility, selection, exclusion and frozen rendering.
            // ExcludeEmpty and RenderGroups are read from the row options alone.
            bool visibleRows = rows.Options.HasFlag(GridRowColRangesOptions.VisibleOnly);
            bool visibleCols = columns.Options.HasFlag(GridRowColRangesOptions.VisibleOnly);
            bool selectedRows = rows.Options.HasFlag(GridRowColRangesOptions.SelectedOnly);
            bool selectedCols = columns.Options.HasFlag(GridRowColRangesOptions.SelectedOnly);
            bool excludeRows = rows.Options.HasFlag(GridRowColRangesOptions.ExludeRange);
            bool excludeCols = columns.Options.HasFlag(GridRowColRangesOptions.ExludeRange);
            bool renderFrozenRows = rows.Options.HasFlag(GridRowColRangesOptions.RenderFrozen);
            bool renderFrozenCols = columns.Options.HasFlag(GridRowColRangesOptions.RenderFrozen);
            bool excludeEmptyRows = rows.Options.HasFlag(GridRowColRangesOptions.ExcludeEmpty);
            bool renderGroups = rows.Options.HasFlag(GridRowColRangesOptions.RenderGroups);
            // The All header flag counts as both the column and the row header flag.
            bool saveColumnHeaders = (headers.HasFlag(GridHeadersVisibility.Column) || headers.HasFlag(GridHeadersVisibility.All));
            bool saveRowHeaders = (headers.HasFlag(GridHeadersVisibility.Row) || headers.HasFlag(GridHeadersVisibility.All));

            var selection = _grid.Selection;
            // Without a selection, every bound is -1. ShouldSkip, IsRowEmpty and GetFreezeRange
            // all treat -1 as "no selection".
            bool isSelectionNull = selection == null;
            var selectionRow1 = isSelectionNull ? -1 : selection.Row;
            var selectionRow2 = isSelectionNull ? -1 : selection.Row2;
            var selectionCol1 = isSelectionNull ? -1 : selection.Column;
            var selectionCol2 = isSelectionNull ? -1 : selection.Column2;

            var rowsCount = _rows.Count;
            var colsCount = _cols.Count;

            var rowRange = rows.RangedSet;
            var colRange = columns.RangedSet;
            if (rowRange.Count > 0)
            {
                var minRow = rowRange.Min();
                var maxRow = rowRange.Max();
                if (minRow <= 0 && maxRow > rowsCount)
                {
                    throw new Exception("The row range(s) are indexed beyond the number of current rows.");
                }
            }

            if (colRange.Count > 0)
            {
                var minCol = colRange.Min();
                var maxCol = colRange.Max();
                if (minCol <= 0 && maxCol > colsCount)
                {
                    throw new Exception("The column range(s) are indexed beyond the number of current columns");
                }
            }

            // Nothing is written when the grid has no rows or no columns. The sheet then keeps
            // only its name, its view settings and its page settings.
            var totalRows = rowsCount - 1;
            var totalCols = colsCount - 1;
            if (totalRows < 0 || totalCols < 0) { return; }

            // Any outline already on the sheet is cleared, so only the groups from this export
            // remain.
            sheet.Rows.ClearOutline();

            // The workbook's Normal style takes the grid font, so every cell without its own font
            // uses it. The grid's default row height and column width become the sheet defaults.
            var normalFont = sheet.Workbook.Styles["Normal"].Font;
            FontUtils.ApplyFontPropertiesDotNetToXL(_grid.FontFamily, _grid.FontStyle, _grid.FontWeight, _grid.FontSize, ref normalFont);
            sheet.StandardHeightInPixel = _grid.DefaultRowHeight.Value;
            sheet.StandardWidthInPixel = _grid.DefaultColumnWidth.Value;

            var sheetRow = 0;

            // Column headers
            if (saveColumnHeaders)
            {
                var headerStyle = _grid.ActualColumnHeaderStyle;
                var ff = headerStyle?.GetValue(Control.FontFamilyProperty) as FontFamily ?? _grid.FontFamily;
                var fs = (headerStyle?.GetValue(Control.FontSizeProperty) as double?) ?? _grid.FontSize;
                var fw = (headerStyle?.GetValue(Control.FontWeightProperty) as FontWeight?) ?? _grid.FontWeight;
                var fst = (headerStyle?.GetValue(Control.FontStyleProperty) as FontStyle?) ?? _grid.FontStyle;
                // Each column-header row takes one sheet row at the top, so data rows start below
                // all of them.
                foreach (var r in _grid.ColumnHeaders.Rows)
                {
                    var currRow = sheet.Rows[sheetRow];
                    currRow.RowHeightInPixel = r.ActualHeight;
                    // Header cells start right after the row-header columns when those are
                    // exported, so each header sits above its data column.
                    var sheetCol = saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0;
                    foreach (var col in _grid.ColumnHeaders.Columns)
                    {
                        // Visibility is filtered with the same visibleCols option as the data
                        // rows, so headers and data place columns alike. Hidden columns that are
                        // still written are marked Hidden below.
                        if (ShouldSkipCol(col, visibleCols, excludeCols, colRange, selectedCols, selectionCol1, selectionCol2)) { continue; }

                        var currCol = sheet.Columns[sheetCol];
                        currCol.Hidden = !col.IsVisible;
                        currCol.ColumnWidthInPixel = col.ActualWidth;

                        // A null header cell falls back to the column's ColumnName.
                        var colHeaderValue = _grid.ColumnHeaders[r.Index, col.Index];
                        var colValue = colHeaderValue != null ? colHeaderValue.ToString() : _cols[col.Index].ColumnName;

                        var sheetRange = sheet.Cells[sheetRow, sheetCol];
                        sheetRange.WrapText = col.WordWrap;
                        sheetRange.Value = colValue;

                        SetHorizontalAlignment(sheetRange, _cols[col.Index].HeaderHorizontalAlignment);
                        SetVerticalAlignment(sheetRange, _grid.VerticalAlignment);

                        // The column offset follows saveRowHeaders, but false is passed for the
                        // header-row offset because header rows start at the top of the sheet.
                        // SaveMergedRange still adds 1 to convert to Excel's 1-based row numbers.
                        if (merged)
                        {
                            var rowIndex = r.Index;
                            var colIndex = col.Index;
                            var resultRangeForMergedRow = SaveMergedRange(rowIndex, colIndex, sheet, GridCellType.ColumnHeader, false, saveRowHeaders);
                            if (resultRangeForMergedRow != null)
                            {
                                SetHorizontalAlignment(resultRangeForMergedRow, _cols[col.Index].HeaderHorizontalAlignment);
                                SetVerticalAlignment(resultRangeForMergedRow, _grid.VerticalAlignment);
                            }
                        }

                        ApplyColumnHeaderBackground(sheetRange, col, renderGradients);
                        ApplyColumnHeaderForeground(sheetRange, col);
                        sheetCol++;
                    }

                    // The header font comes from the column header style, with the grid font as
                    // fallback. It is set on the whole sheet row after that row's cells are
                    // written.
                    FontUtils.SetRangeFont(currRow, ff, fst, fw, fs);
                    sheetRow++;
                }

                // apply background color to top left header
                if (saveRowHeaders)
                {
                    // Range takes a start row, a start column, a row count and a column count.
                    // This covers the corner block above the row headers and left of the column
                    // headers, for example 2 by 1 for two header rows and one row-header column.
                    var topLeftRange = sheet.Range[0, 0, _grid.ColumnHeaders.Rows.Count, _grid.RowHeaders.Columns.Count];
                    ApplyTopLeftHeaderBackground(topLeftRange, renderGradients);
                }
            }

            // Chooses the brushes for the two row parities. Alternate rows use the alternating
            // style (or the cell style), then the grid's alternating brush, then the grid
            // Background. Normal rows use the row style or the cell style, then the grid
            // Background. Per-row and per-column brushes can still override these inside
            // ApplyCellBackground.
            var alternatingStyle = _grid.ActualAlternatingRowStyle ?? _grid.ActualCellStyle;
            var aBg = (alternatingStyle != null ? alternatingStyle.GetBackground() : null) ?? _grid.AlternatingRowBackground ?? this._grid.Background;
            var aFg = (alternatingStyle != null ? alternatingStyle.GetForeground() : null) ?? _grid.AlternatingRowForeground ?? this._grid.Foreground;
            var style = _grid.ActualRowStyle ?? _grid.ActualCellStyle;
            var bg = (style != null ? style.GetBackground() : null) ?? _grid.Background;
            var fg = (style != null ? style.GetForeground() : null) ?? _grid.Foreground;
            // ignoreRows collects the grid indices of rows left out for being hidden, which later
            // shrinks the frozen row count. groups collects the output rows that belong to each
            // group row, for outlining.
            var ignoreRows = new C1OrderedSet();
            var groups = new List<ExcelGroup>();

            for (int r = 0; r < rowsCount; r++)
            {
                var row = _rows[r];

                // Group rows are dropped entirely unless RenderGroups is set. They are not subject
                // to the visibility, selection or range filters.
                if (row is GridGroupRow)
                {
                    if (!renderGroups) { continue; }

                    var groupRow = row as GridGroupRow;
                    var itemsCount = groupRow.ItemsCount;

                    ExcelGroup group = new ExcelGroup()
                    {
                        GroupedIndexes = new List<int>(),
                    };

                    group.GroupName = $"{groupRow.GroupText} ({groupRow.ItemsCount} items)";
                    group.IsCollapsed = groupRow.IsCollapsed;
                    // Records as members the ItemsCount sheet rows directly below the group row. A
                    // group row at sheet row 4 with 3 items gives 5, 6 and 7, all 0-based.
                    for (int i = 0; i < itemsCount; i++)
                    {
                        group.GroupedIndexes.Add(sheetRow + 1 + i);
                    }
                    groups.Add(group);

                    // The group label goes into the first data column, right after any row-header
                    // columns.
                    sheet.Cells[sheetRow, saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0].Value = group.GroupName;

                    // Returns the 0-based index of the last sheet column the group styling should
                    // reach, or a negative value when none should be styled.
                    var groupSheetCols = GetRenderedColCount(sheetRow, saveColumnHeaders, saveRowHeaders, excludeCols, selectedCols, isSelectionNull, colsCount, selectionCol1, selectionCol2, colRange);
                    // After this increment, sheetRow equals the 1-based Excel number of the group
                    // row, which the A1 addresses below need. A group row at 0-based sheet row 3
                    // yields row "4".
                    sheetRow++;

                    // A result of zero or less skips the colored band. A selection-only export
                    // with no selection, for example, yields -1.
                    if (groupSheetCols <= 0) { continue; }
                    var firstGroupColAddress = GetSheetRangeAddress(sheet.Columns[saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0].Address);
                    var lastGroupColAddress = GetSheetRangeAddress(sheet.Columns[groupSheetCols].Address);
                    // Builds an address such as "B4:F4", running from the first data column to the
                    // last rendered column on the group row.
                    var groupAddress = $"{firstGroupColAddress}{sheetRow}:{lastGroupColAddress}{sheetRow}";
                    var groupRange = sheet.Range[groupAddress];

                    ApplyGroupRowBackground(groupRange, renderGradients);
                    ApplyGroupRowForeground(groupRange);

                    // Only with row headers: those cells of the group row get row-header colors. A
                    // null row passes no per-row header brush, so the style and grid brushes
                    // decide.
                    if (!saveRowHeaders) { continue; }
                    // Takes the letter of the last row-header column, so the range runs from
                    // column A to it.
                    var firstHeaderColAddress = GetSheetRangeAddress(sheet.Columns[saveRowHeaders ? _grid.RowHeaders.Columns.Count - 1 : 0].Address);
                    var headerGroupAddress = $"A{sheetRow}:{firstHeaderColAddress}{sheetRow}";
                    var headerGroupRange = sheet.Range[headerGroupAddress];
                    ApplyRowHeaderBackground(headerGroupRange, null, renderGradients);
                    ApplyRowHeaderForeground(headerGroupRange, null);
                    continue;
                }
                else if (ShouldSkipRow(row, visibleRows, excludeRows, rowRange, selectedRows, selectionRow1, selectionRow2))
                {
                    // Only hidden rows dropped because of VisibleOnly are recorded here. Rows
                    // dropped by the range or the selection are handled by GetFreezeRange's own
                    // checks.
                    if (visibleRows && !row.IsVisible) { ignoreRows.Add(row.Index); }
                    continue;
                }
                else if (excludeEmptyRows && IsRowEmpty(row.Index, 0, colsCount, excludeCols, colRange, selectedCols, selectionCol1, selectionCol2))
                {
                    continue;
                }

                var sheetRow1 = sheet.Rows[sheetRow];
                var height = row.ActualHeight;
                // Visible rows always get their actual height. Hidden rows get it only when
                // ActualHeight is above -1, and either way the row is marked hidden.
                if (row.IsVisible) { sheetRow1.RowHeightInPixel = height; }
                else
                {
                    if (height > -1)
                    {
                        sheetRow1.RowHeightInPixel = height;
                    }
                }
                sheetRow1.Hidden = !row.IsVisible;

                // Fill the Range with visible cells.
                var sheetCol = 0;

                if (saveRowHeaders)
                {
                    // The row-header font comes from the row header style, falling back to the
                    // grid font, and is set cell by cell.
                    var rStyle = _grid.ActualRowHeaderStyle;
                    var ff = rStyle?.GetValue(Control.FontFamilyProperty) as FontFamily ?? _grid.FontFamily;
                    var fs = (rStyle?.GetValue(Control.FontSizeProperty) as double?) ?? _grid.FontSize;
                    var fw = (rStyle?.GetValue(Control.FontWeightProperty) as FontWeight?) ?? _grid.FontWeight;
                    var fst = (rStyle?.GetValue(Control.FontStyleProperty) as FontStyle?) ?? _grid.FontStyle;
                    foreach (var rowHeaderColumn in _grid.RowHeaders.Columns)
                    {
                        // Width and hidden flag are written again for every data row. The values
                        // are the same each time, so the last write simply stands.
                        var currCol = sheet.Columns[sheetCol];
                        currCol.Hidden = !rowHeaderColumn.IsVisible;
                        currCol.ColumnWidthInPixel = rowHeaderColumn.ActualWidth;
                        var headerRow = row.Index;
                        var c = rowHeaderColumn.Index;
                        // A null row-header cell falls back to the name of the row-header column.
                        var rowHeaderValue = _grid.RowHeaders[headerRow, c] != null ? _grid.RowHeaders[headerRow, c].ToString() : _grid.RowHeaders.Columns[c].ColumnName;
                        var sheetRange = sheet.Cells[sheetRow, sheetCol];
                        sheetRange.WrapText = rowHeaderColumn.WordWrap;
                        sheetRange.Value = rowHeaderValue;

                        SetHorizontalAlignment(sheetRange, rowHeaderColumn.HorizontalAlignment);
                        SetVerticalAlignment(sheetRange, _grid.VerticalAlignment);

                        // No column offset is passed because row-header columns start at column A.
                        // The row offset does follow the exported column headers.
                        if (merged)
                        {
                            var rowIndex = r;
                            var colIndex = c;
                            var resultRangeForMergedRow = SaveMergedRange(rowIndex, colIndex, sheet, GridCellType.RowHeader, saveColumnHeaders, false);
                            if (resultRangeForMergedRow != null)
                            {
                                SetHorizontalAlignment(resultRangeForMergedRow, rowHeaderColumn.HorizontalAlignment);
                                SetVerticalAlignment(resultRangeForMergedRow, _grid.VerticalAlignment);
                            }
                        }

                        ApplyRowHeaderBackground(sheetRange, row, renderGradients);
                        ApplyRowHeaderForeground(sheetRange, row);

                        FontUtils.SetRangeFont(sheetRange, ff, fst, fw, fs);
                        sheetCol++;
                    }
                }

                // Rows/Cells
                for (int c = 0; c < colsCount; c++)
                {
                    var col = _cols[c];
                    if (ShouldSkipCol(col, visibleCols, excludeCols, colRange, selectedCols, selectionCol1, selectionCol2)) { continue; }

                    var currCol = sheet.Columns[sheetCol];
                    currCol.Hidden = !col.IsVisible;
                    currCol.ColumnWidthInPixel = col.ActualWidth;
                    var sheetRange = sheet.Cells[sheetRow, sheetCol];
                    sheetRange.WrapText = col.WordWrap;
                    var cellText = col.GetCellText(GridCellType.Cell, row);
                    var gridCellValue = _grid.Cells[r, c];
                    // A formatted export writes the displayed text for a column with a DataMap and
                    // the raw cell value otherwise. An unformatted export always writes the raw
                    // value.
                    var value = formatted ? (col.DataMap != null ? cellText : gridCellValue) : gridCellValue;

                    // A null value leaves the cell empty and skips formatting, alignment and
                    // merging. Background and foreground are still applied further down.
                    if (value != null)
                    {
                        // For a hyperlink column the link target is the cell value. The display
                        // text is read by reflection from the DataItem property named by
                        // ContentBinding, or it is the URL itself when no binding is set.
                        if (col is GridHyperlinkColumn)
                        {
                            var hyperLinkColumn = col as GridHyperlinkColumn;
                            if (!string.IsNullOrEmpty(hyperLinkColumn.ContentBinding))
                            {
                                var dataItem = row.DataItem;
                                var name = dataItem.GetType().GetProperty(hyperLinkColumn.ContentBinding).GetValue(dataItem, null);
                                sheetRange.Hyperlinks.Add(sheet.Cells[sheetRow, sheetCol], value.ToString(), null, null, name != null ? name.ToString() : null);
                            }
                            else
                            {
                                sheetRange.Hyperlinks.Add(sheet.Cells[sheetRow, sheetCol], value.ToString(), null, null, value.ToString());
                            }
                        }
                        else if (col is GridImageColumn)
                        {
                            // With renderImages, the value is taken as a file path or URI and a
                            // picture is placed over the cell, which gets no value. Without it,
                            // the path is written as text.
                            if (renderImages)
                            {
                                await AddImageToSheet(value.ToString(), sheet, sheetRow, sheetCol);
                            }
                            else
                            {
                                // Carriage returns are removed and tabs become spaces. For
                                // example, "a\tb\r\n" becomes "a b\n".
                                if (value is string) { value = value.ToString().Replace("\r", string.Empty).Replace('\t', ' '); }
                                sheetRange.Value = value;
                            }
                        }
                        else
                        {
                            if (value is string) { value = value.ToString().Replace("\r", string.Empty).Replace('\t', ' '); }
                            var isPrimitiveType = value.GetType().IsPrimitive;
                            // In a formatted export, any non-primitive value such as a string, a
                            // DateTime or a decimal is written as its ToString text. Primitives
                            // such as int, double and bool stay typed. An unformatted export keeps
                            // the value as it is.
                            sheetRange.Value = formatted && !isPrimitiveType ? value.ToString() : value;

                            if (col is GridDateTimeColumn)
                            {
                                // The number format for date-time columns is built from .NET
                                // patterns. A pattern holding a single 't' gets "A/P", and
                                // otherwise each "tt" becomes "AM/PM". So "h:mm tt" becomes "h:mm
                                // AM/PM" and "h:mm t" becomes "h:mm A/P".
                                var dateTimeFormatInfo = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
                                var shortDate = dateTimeFormatInfo.ShortDatePattern;
                                var shortTime = dateTimeFormatInfo.ShortTimePattern;
                                if (shortTime.Count(@char => @char == 't') == 1)
                                {
                                    shortTime = shortTime.Replace("t", "A/P");
                                }
                                else
                                {
                                    shortTime = shortTime.Replace("tt", "AM/PM");
                                }
                                GridDateTimeColumn dateTimeColumn = col as GridDateTimeColumn;
                                string dateTimeFormat = dateTimeColumn.Format;
                                var dateTimeColumnMode = dateTimeColumn.Mode;

                                // The column's own Format wins. Without one, Date mode takes the
                                // culture's short date pattern and any other mode takes the short
                                // time pattern.
                                if (!string.IsNullOrEmpty(dateTimeFormat))
                                {
                                    if (dateTimeFormat.Count(@char => @char == 't') == 1)
                                    {
                                        dateTimeFormat = dateTimeFormat.Replace("t", "A/P");
                                    }
                                    else
                                    {
                                        dateTimeFormat = dateTimeFormat.Replace("tt", "AM/PM");
                                    }
                                    sheetRange.NumberFormat = dateTimeFormat;
                                }
                                else
                                {
                                    sheetRange.NumberFormat = dateTimeColumnMode == GridDateTimeColumnMode.Date ? shortDate : shortTime;
                                }
                            }
                            else
                            {
                                // For other columns the number format comes from
                                // ExcelCellFormatter using the column Format. It is applied only
                                // in a formatted export and only when a format was returned.
                                var cellFormat = ExcelCellFormatter.FormatCell(value, col.Format);
                                if (cellFormat != null && formatted)
                                    sheetRange.NumberFormat = cellFormat;
                            }
                        }

                        SetHorizontalAlignment(sheetRange, col.HorizontalAlignment);
                        SetVerticalAlignment(sheetRange, _grid.VerticalAlignment);

                        if (merged)
                        {
                            var rowIndex = r;
                            var colIndex = c;
                            // Data cells pass both offsets, so grid coordinates shift past any
                            // header rows and row-header columns.
                            var resultRange = SaveMergedRange(rowIndex, colIndex, sheet, GridCellType.Cell, saveColumnHeaders, saveRowHeaders);
                            if (resultRange != null)
                            {
                                SetHorizontalAlignment(resultRange, col.HorizontalAlignment);
                                SetVerticalAlignment(resultRange, _grid.VerticalAlignment);
                            }
                        }
                    }

                    // Parity is counted from the first row below the column headers, so that row
                    // uses the normal brush. With 2 header rows, sheet row 2 gives 0 (normal) and
                    // sheet row 3 gives 1 (alternate). Group rows written in between also advance
                    // sheetRow and so shift the parity.
                    var even = saveColumnHeaders ? (sheetRow - _grid.ColumnHeaders.Rows.Count) % 2 == 0 : sheetRow % 2 == 0;
                    var calcBg = even ? bg : aBg;
                    var calcFg = even ? fg : aFg;
                    ApplyCellBackground(sheetRange, row, col, calcBg, renderGradients);
                    ApplyCellForeground(sheetRange, row, col, calcFg);
                    sheetCol++;
                }
                // sheetRow advances only for a row that was written; every skipped row leaves it
                // unchanged.
                sheetRow++;
            }

            if (renderGroups)
            {
                // Outlines each group over its member rows in 1-based row notation. Members 3, 4
                // and 5 (0-based) give "4:6", and the toggle row just below them is "7:7".
                foreach (var g in groups)
                {
                    int endIndex = g.GroupedIndexes[g.GroupedIndexes.Count - 1] + 1;
                    string groupRange = $"{g.GroupedIndexes[0] + 1}:{endIndex}";
                    sheet.Range[groupRange].Group();

                    string toggleRange = $"{endIndex + 1}:{endIndex + 1}";

                    if (g.IsCollapsed)
                    {
                        // A collapsed group is hidden by setting ShowDetail to false on the row
                        // right after the group.
                        sheet.Range[toggleRange].ShowDetail = false;
                    }
                }
            }

            var frozenCols = _grid.FrozenColumns;
            var frozenRows = _grid.FrozenRows;
            var visibilitySkipCols = new C1OrderedSet();
            // Every invisible column counts here, not only those dropped by VisibleOnly, when the
            // frozen column count is reduced.
            _cols.Where(col => !col.IsVisible).Select(col => col.Index).ToList().ForEach(visibilitySkipCols.Add);
            // Frozen counts are recomputed only when the matching RenderFrozen option is set and
            // the count is positive. The new count excludes frozen indices that were not written.
            if (renderFrozenCols && frozenCols > 0)
            {
                frozenCols = GetFreezeRange(frozenCols, excludeCols, colRange, selectedCols, selectionCol1, selectionCol2, visibilitySkipCols);
            }
            if (renderFrozenRows && frozenRows > 0)
            {
                frozenRows = GetFreezeRange(frozenRows, excludeRows, rowRange, selectedRows, selectionRow1, selectionRow2, ignoreRows);
            }
            // Header rows and row-header columns are added to the split, so the headers stay
            // frozen too. With 2 frozen columns, one row-header column and one header row, the
            // call is FreezePanes(1, 3).
            if (renderFrozenCols && !renderFrozenRows && frozenCols > 0)
            {
                sheet.FreezePanes(saveColumnHeaders ? _grid.ColumnHeaders.Rows.Count : 0, saveRowHeaders ? frozenCols + _grid.RowHeaders.Columns.Count : frozenCols);
                sheet.FrozenLineColor = System.Drawing.ColorTranslator.FromHtml(this._grid.FrozenLinesBrush.ToHexString());
            }
            if (!renderFrozenCols && renderFrozenRows)
            {
                sheet.FreezePanes(saveColumnHeaders ? frozenRows + _grid.ColumnHeaders.Rows.Count : frozenRows, saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0);
            }
            if (renderFrozenCols && renderFrozenRows && frozenCols > 0)
            {
                sheet.FreezePanes(saveColumnHeaders ? frozenRows + _grid.ColumnHeaders.Rows.Count : frozenRows, saveRowHeaders ? frozenCols + _grid.RowHeaders.Columns.Count : frozenCols);
            }
        }

        /// <summary>
        /// Gives each edge of the range the line style that matches the grid's BorderThickness on
        /// that side. Edges that map to None are left untouched, and the grid BorderBrush color is
        /// applied when one is set.
        /// </summary>
        private void PaintBorder(IRange range)
        {
            var thickness = this._grid.BorderThickness;
            var leftBorderStyle = GetBorderStyle(thickness.Left);
            var rightBorderStyle = GetBorderStyle(thickness.Right);
            var topBorderStyle = GetBorderStyle(thickness.Top);
            var bottomBorderStyle = GetBorderStyle(thickness.Bottom);

            var borderBrush = this._grid.BorderBrush;
            if (!leftBorderStyle.Equals(BorderLineStyle.None))
            {
                range.Borders[BordersIndex.EdgeLeft].LineStyle = leftBorderStyle;
                if (borderBrush != null)
                {
                    range.Borders[BordersIndex.EdgeLeft].Color = System.Drawing.ColorTranslator.FromHtml(borderBrush.ToHexString());
                }
            }

            if (!rightBorderStyle.Equals(BorderLineStyle.None))
            {
                range.Borders[BordersIndex.EdgeRight].LineStyle = rightBorderStyle;
                if (borderBrush != null)
                {
                    range.Borders[BordersIndex.EdgeRight].Color = System.Drawing.ColorTranslator.FromHtml(borderBrush.ToHexString());
                }
            }

            if (!topBorderStyle.Equals(BorderLineStyle.None))
            {
                range.Borders[BordersIndex.EdgeTop].LineStyle = topBorderStyle;
                if (borderBrush != null)
                {
                    range.Borders[BordersIndex.EdgeTop].Color = System.Drawing.ColorTranslator.FromHtml(borderBrush.ToHexString());
                }
            }

            if (!bottomBorderStyle.Equals(BorderLineStyle.None))
            {
                range.Borders[BordersIndex.EdgeBottom].LineStyle = bottomBorderStyle;
                if (borderBrush != null)
                {
                    range.Borders[BordersIndex.EdgeBottom].Color = System.Drawing.ColorTranslator.FromHtml(borderBrush.ToHexString());
                }
            }
        }

        /// <summary>
        /// Maps exact whole thicknesses: 0 and 1 give None, 2 to 4 give Thin, 5 to 7 give Medium,
        /// and 8 to 12 give Double. Any value not listed, such as 13, gives Thick.
        /// </summary>
        private BorderLineStyle GetBorderStyle(double thickness)
        {
            switch (thickness)
            {
                case double _ when thickness == 0 || thickness == 1:
                    return BorderLineStyle.None;
                case double _ when thickness == 2 || thickness == 3 || thickness == 4:
                    return BorderLineStyle.Thin;
                case double _ when thickness == 5 || thickness == 6 || thickness == 7:
                    return BorderLineStyle.Medium;
                case double _ when thickness == 8 || thickness == 9 || thickness == 10:
                    return BorderLineStyle.Double;
                case double _ when thickness == 11 || thickness == 12:
                    return BorderLineStyle.Double;
                default:
                    return BorderLineStyle.Thick;
            }
        }

        /// <summary>
        /// Picks the fill by precedence: the row's Background, then the column's Background, then
        /// the parity brush passed in, then the grid Background. The first non-null level ends the
        /// search, and borders are painted before the fill is chosen.
        /// </summary>
        private void ApplyCellBackground(IRange range, GridRow row, GridColumn column, Brush gridRowBackground, bool renderGradients)
        {
            PaintBorder(range);
            Brush rowBackground = row.Background;
            Brush colBackground = column.Background;
            Brush gridBackground = this._grid.Background;

            if (rowBackground != null)
            {
                if (rowBackground is SolidColorBrush rowBrush)
                {
                    if (gridBackground is SolidColorBrush gridBrush)
                    {
                        // A solid brush is combined with the grid's solid Background through
                        // BlendWithAlpha, and the resulting ARGB is written as the fill.
                        var blendedColor = rowBrush.Color.BlendWithAlpha(gridBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Interior.Color = Color.FromArgb(al, r, g, b);
                        return;
                    }
                }

                // A gradient brush at this level is drawn by PaintGradient, as a true gradient or
                // as a solid first stop depending on renderGradients.
                if (rowBackground is GradientBrush rowBgGradientBrush)
                {
                    PaintGradient(rowBgGradientBrush, range, renderGradients);
                }
                return;
            }

            if (colBackground != null)
            {
                if (colBackground is SolidColorBrush colBrush)
                {
                    if (gridBackground is SolidColorBrush gridBrush)
                    {
                        var blendedColor = colBrush.Color.BlendWithAlpha(gridBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Interior.Color = System.Drawing.Color.FromArgb(al, r, g, b);
                        return;
                    }
                }

                if (colBackground is GradientBrush colBgGradientBrush)
                {
                    PaintGradient(colBgGradientBrush, range, renderGradients);
                }
                return;
            }

            if (gridRowBackground != null)
            {
                if (gridRowBackground is SolidColorBrush gridRowBgSolidBrush)
                {
                    if (gridBackground is SolidColorBrush gridBrush)
                    {
                        var blendedColor = gridRowBgSolidBrush.Color.BlendWithAlpha(gridBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Interior.Color = System.Drawing.Color.FromArgb(al, r, g, b);
                        return;
                    }
                }

                if (gridRowBackground is GradientBrush gridRowBgGradientBrush)
                {
                    PaintGradient(gridRowBgGradientBrush, range, renderGradients);
                }
                return;
            }

            if (gridBackground != null)
            {
                if (gridBackground is SolidColorBrush gridBrush)
                {
                    gridBrush.Color.GetArgb(out byte al, out byte r, out byte g, out byte b);
                    range.Interior.Color = System.Drawing.Color.FromArgb(al, r, g, b);
                    return;
                }

                if (gridBackground is GradientBrush gridBgGradientBrush)
                {
                    PaintGradient(gridBgGradientBrush, range, renderGradients);
                }
                return;
            }
        }

        /// <summary>
        /// Uses the same precedence as the background: row, then column, then parity brush, then
        /// grid Foreground. Only solid brushes set a font color, blended with the grid's solid
        /// Foreground, and the first non-null level ends the search either way.
        /// </summary>
        private void ApplyCellForeground(IRange range, GridRow row, GridColumn column, Brush gridRowForeground)
        {
            Brush rowForeground = row.Foreground;
            Brush colForeground = column.Foreground;
            Brush gridForeground = this._grid.Foreground;

            if (rowForeground != null)
            {
                if (rowForeground is SolidColorBrush rowBrush)
                {
                    if (gridForeground is SolidColorBrush gridBrush)
                    {
                        var blendedColor = rowBrush.Color.BlendWithAlpha(gridBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Font.Color = Color.FromArgb(al, r, g, b);
                    }
                }
                return;
            }

            if (colForeground != null)
            {
                if (colForeground is SolidColorBrush colBrush)
                {
                    if (gridForeground is SolidColorBrush gridBrush)
                    {
                        var blendedColor = colBrush.Color.BlendWithAlpha(gridBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Font.Color = Color.FromArgb(al, r, g, b);
                    }
                }
                return;
            }
            if (gridRowForeground != null)
            {
                if (gridRowForeground is SolidColorBrush gridRowFgBrush)
                {
                    if (gridForeground is SolidColorBrush gridBrush)
                    {
                        var blendedColor = gridRowFgBrush.Color.BlendWithAlpha(gridBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Font.Color = Color.FromArgb(al, r, g, b);
                    }
                }
                return;
            }
            if (gridForeground != null)
            {
                if (gridForeground is SolidColorBrush gridBrush)
                {
                    gridBrush.Color.GetArgb(out byte al, out byte r, out byte g, out byte b);
                    range.Font.Color = Color.FromArgb(al, r, g, b);
                }
            }
        }

        /// <summary>
        /// Column header fill precedence: the column's HeaderBackground, then the column header
        /// style or the grid ColumnHeaderBackground, then the grid Background.
        /// </summary>
        private void ApplyColumnHeaderBackground(IRange range, GridColumn column, bool renderGradients)
        {
            PaintBorder(range);
            var style = _grid.ActualColumnHeaderStyle;
            Brush defaultStyleBrush = style?.GetBackground();
            Brush gridHeaderBrush = defaultStyleBrush ?? _grid.ColumnHeaderBackground;
            Brush colHeaderBrush = column.HeaderBackground;
            Brush gridBrush = this._grid.Background;

            if (colHeaderBrush != null)
            {
                if (colHeaderBrush is SolidColorBrush colHeaderSolidBrush)
                {
                    if (gridBrush is SolidColorBrush gridBrushSolidBrush)
                    {
                        var blendedColor = colHeaderSolidBrush.Color.BlendWithAlpha(gridBrushSolidBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Interior.Color = System.Drawing.Color.FromArgb(al, r, g, b);
                        return;
                    }
                }

                if (colHeaderBrush is GradientBrush colHeaderGradientBrush)
                {
                    PaintGradient(colHeaderGradientBrush, range, renderGradients);
                }
                return;
            }

            if (gridHeaderBrush != null)
            {
                if (gridHeaderBrush is SolidColorBrush headerBrush)
                {
                    if (gridBrush is SolidColorBrush gridBrushSolidBrush)
                    {
                        var blendedColor = headerBrush.Color.BlendWithAlpha(gridBrushSolidBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Interior.Color = System.Drawing.Color.FromArgb(al, r, g, b);
                        return;
                    }
                }

                if (gridHeaderBrush is GradientBrush gridHeaderGradientBrush)
                {
                    PaintGradient(gridHeaderGradientBrush, range, renderGradients);
                }
                return;
            }

            if (gridBrush != null)
            {
                if (gridBrush is SolidColorBrush gridBrushSolidBrush)
                {
                    gridBrushSolidBrush.Color.GetArgb(out byte al, out byte r, out byte g, out byte b);
                    range.Interior.Color = System.Drawing.Color.FromArgb(al, r, g, b);
                    return;
                }

                if (gridBrush is GradientBrush gridGradientBrush)
                {
                    PaintGradient(gridGradientBrush, range, renderGradients);
                }
                return;
            }
        }

        /// <summary>
        /// Checks the column header style or the grid ColumnHeaderForeground first, then the
        /// column's HeaderForeground, then the grid Foreground. A level that does not give a solid
        /// color falls through to the next one.
        /// </summary>
        private void ApplyColumnHeaderForeground(IRange range, GridColumn column)
        {
            var style = _grid.ActualColumnHeaderStyle;
            Brush defaultStyleBrush = style?.GetForeground();
            Brush gridHeaderBrush = defaultStyleBrush ?? _grid.ColumnHeaderForeground;
            Brush colHeaderBrush = column.HeaderForeground;
            Brush gridBrush = this._grid.Foreground;

            if (gridHeaderBrush != null)
            {
                if (gridHeaderBrush is SolidColorBrush headerBrush)
                {
                    if (gridBrush is SolidColorBrush gridBrushSolidBrush)
                    {
                        var blendedColor = headerBrush.Color.BlendWithAlpha(gridBrushSolidBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Font.Color = Color.FromArgb(al, r, g, b);
                        return;
                    }
                }
            }

            if (colHeaderBrush != null)
            {
                if (colHeaderBrush is SolidColorBrush colHeaderSolidBrush)
                {
                    if (gridBrush is SolidColorBrush gridBrushSolidBrush)
                    {
                        var blendedColor = colHeaderSolidBrush.Color.BlendWithAlpha(gridBrushSolidBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Font.Color = Color.FromArgb(al, r, g, b);
                        return;
                    }
                }
            }

            if (gridBrush != null)
            {
                if (gridBrush is SolidColorBrush gridBrushSolidBrush)
                {
                    gridBrushSolidBrush.Color.GetArgb(out byte al, out byte r, out byte g, out byte b);
                    range.Font.Color = Color.FromArgb(al, r, g, b);
                }
            }
        }

        /// <summary>
        /// Row header fill precedence: the row's HeaderBackground, skipped when row is null as for
        /// group rows, then the row header style or the grid RowHeaderBackground, then the grid
        /// Background.
        /// </summary>
        private void ApplyRowHeaderBackground(IRange range, GridRow row, bool renderGradients)
        {
            PaintBorder(range);
            var style = _grid.ActualRowHeaderStyle;
            Brush defaultStyleBrush = style?.GetBackground();
            Brush gridHeaderBrush = defaultStyleBrush ?? _grid.RowHeaderBackground;
            Brush rowBrush = row?.HeaderBackground;
            Brush gridBrush = this._grid.Background;

            if (rowBrush != null)
            {
                if (rowBrush is SolidColorBrush rowSolidBrush)
                {
                    if (gridBrush is SolidColorBrush gridSolidBrush)
                    {
                        var blendedColor = rowSolidBrush.Color.BlendWithAlpha(gridSolidBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Interior.Color = System.Drawing.Color.FromArgb(al, r, g, b);
                        return;
                    }
                }

                if (rowBrush is GradientBrush rowGradientBrush)
                {
                    PaintGradient(rowGradientBrush, range, renderGradients);
                }
                return;
            }

            if (gridHeaderBrush != null)
            {
                if (gridHeaderBrush is SolidColorBrush headerSolidBrush)
                {
                    if (gridBrush is SolidColorBrush gridSolidBrush)
                    {
                        var blendedColor = headerSolidBrush.Color.BlendWithAlpha(gridSolidBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Interior.Color = System.Drawing.Color.FromArgb(al, r, g, b);
                        return;
                    }
                }

                if (gridHeaderBrush is GradientBrush gradientBrush)
                {
                    PaintGradient(gradientBrush, range, renderGradients);
                    return;
                }
            }

            if (gridBrush != null)
            {
                if (gridBrush is SolidColorBrush gridSolidBrush)
                {
                    gridSolidBrush.Color.GetArgb(out byte al, out byte r, out byte g, out byte b);
                    range.Interior.Color = System.Drawing.Color.FromArgb(al, r, g, b);
                    return;
                }

                if (gridBrush is GradientBrush gradientBrush)
                {
                    PaintGradient(gradientBrush, range, renderGradients);
                    return;
                }
            }
        }

        /// <summary>
        /// Checks the row header style or the grid RowHeaderForeground first, then the row's
        /// HeaderForeground, then the grid Foreground. A level without a solid match falls through
        /// to the next one.
        /// </summary>
        private void ApplyRowHeaderForeground(IRange range, GridRow row)
        {
            var style = _grid.ActualRowHeaderStyle;
            Brush defaultStyleBrush = style?.GetForeground();
            Brush gridHeaderBrush = defaultStyleBrush ?? _grid.RowHeaderForeground;
            Brush rowBrush = row?.HeaderForeground;
            Brush gridBrush = this._grid.Foreground;

            if (gridHeaderBrush != null)
            {
                if (gridHeaderBrush is SolidColorBrush headerSolidBrush)
                {
                    if (gridBrush is SolidColorBrush gridSolidBrush)
                    {
                        var blendedColor = headerSolidBrush.Color.BlendWithAlpha(gridSolidBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Font.Color = Color.FromArgb(al, r, g, b);
                        return;
                    }
                }
            }

            if (rowBrush != null)
            {
                if (rowBrush is SolidColorBrush rowSolidBrush)
                {
                    if (gridBrush is SolidColorBrush gridSolidBrush)
                    {
                        var blendedColor = rowSolidBrush.Color.BlendWithAlpha(gridSolidBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Font.Color = Color.FromArgb(al, r, g, b);
                        return;
                    }
                }
            }

            if (gridBrush != null)
            {
                if (gridBrush is SolidColorBrush gridSolidBrush)
                {
                    gridSolidBrush.Color.GetArgb(out byte al, out byte r, out byte g, out byte b);
                    range.Font.Color = Color.FromArgb(al, r, g, b);
                }
            }
        }

        /// <summary>
        /// The corner block takes the row header style or the grid RowHeaderBackground, and falls
        /// back to the grid Background.
        /// </summary>
        private void ApplyTopLeftHeaderBackground(IRange range, bool renderGradients)
        {
            PaintBorder(range);
            var style = _grid.ActualRowHeaderStyle;
            Brush defaultStyleBrush = style?.GetBackground();
            Brush rowHeaderBrush = defaultStyleBrush ?? _grid.RowHeaderBackground;
            Brush gridBrush = this._grid.Background;

            if (rowHeaderBrush != null)
            {
                if (rowHeaderBrush is SolidColorBrush rowHeaderSolidBrush)
                {
                    if (gridBrush is SolidColorBrush gridSolidBrush)
                    {
                        var blendedColor = rowHeaderSolidBrush.Color.BlendWithAlpha(gridSolidBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Interior.Color = System.Drawing.Color.FromArgb(al, r, g, b);
                        return;
                    }
                }

                if (rowHeaderBrush is GradientBrush rowHeaderGradientBrush)
                {
                    PaintGradient(rowHeaderGradientBrush, range, renderGradients);
                    return;
                }
            }

            if (gridBrush != null)
            {
                if (gridBrush is SolidColorBrush gridSolidBrush)
                {
                    gridSolidBrush.Color.GetArgb(out byte al, out byte r, out byte g, out byte b);
                    range.Interior.Color = System.Drawing.Color.FromArgb(al, r, g, b);
                    return;
                }

                if (gridBrush is GradientBrush gridGradientBrush)
                {
                    PaintGradient(gridGradientBrush, range, renderGradients);
                    return;
                }
            }
        }

        /// <summary>
        /// The group band uses the group row style's background or GroupRowBackground, and falls
        /// back to the grid Background.
        /// </summary>
        private void ApplyGroupRowBackground(IRange range, bool renderGradients)
        {
            PaintBorder(range);
            Brush groupRowBrush = _grid.ActualGroupRowStyle.GetBackground() ?? _grid.GroupRowBackground;
            Brush gridBrush = this._grid.Background;

            if (groupRowBrush != null)
            {
                if (groupRowBrush is SolidColorBrush groupRowSolidBrush)
                {
                    if (gridBrush is SolidColorBrush gridBrushSolidBrush)
                    {
                        var blendedColor = groupRowSolidBrush.Color.BlendWithAlpha(gridBrushSolidBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Interior.Color = System.Drawing.Color.FromArgb(al, r, g, b);
                        return;
                    }
                }

                if (groupRowBrush is GradientBrush groupRowGradientBrush)
                {
                    PaintGradient(groupRowGradientBrush, range, renderGradients);
                }
                return;
            }

            if (gridBrush != null)
            {
                if (gridBrush is SolidColorBrush gridBrushSolidBrush)
                {
                    gridBrushSolidBrush.Color.GetArgb(out byte al, out byte r, out byte g, out byte b);
                    range.Interior.Color = System.Drawing.Color.FromArgb(al, r, g, b);
                    return;
                }

                if (gridBrush is GradientBrush gridGradientBrush)
                {
                    PaintGradient(gridGradientBrush, range, renderGradients);
                }
                return;
            }
        }

        private void ApplyGroupRowForeground(IRange range)
        {
            // The group row style's foreground or GroupRowForeground sets the font color. Only a
            // solid brush, blended with the grid's solid Foreground, produces a color.
            Brush groupRowBrush = _grid.ActualGroupRowStyle.GetForeground() ?? _grid.GroupRowForeground;
            Brush gridBrush = this._grid.Foreground;

            if (groupRowBrush != null)
            {
                if (groupRowBrush is SolidColorBrush groupRowSolidBrush)
                {
                    if (gridBrush is SolidColorBrush gridBrushSolidBrush)
                    {
                        var blendedColor = groupRowSolidBrush.Color.BlendWithAlpha(gridBrushSolidBrush?.Color);
                        blendedColor.GetArgb(out byte al, out byte r, out byte g, out byte b);
                        range.Font.Color = Color.FromArgb(al, r, g, b);
                    }
                }
                return;
            }

            if (gridBrush != null)
            {
                if (gridBrush is SolidColorBrush gridBrushSolidBrush)
                {
                    gridBrushSolidBrush.Color.GetArgb(out byte al, out byte r, out byte g, out byte b);
                    range.Font.Color = Color.FromArgb(al, r, g, b);
                }
            }
        }

        /// <summary>
        /// Indicates whether specific row should be skipped while export according to the specified options.
        /// </summary>
        private bool ShouldSkipRow(GridRow row, bool visibleOnly, bool excludeRowsRange, C1OrderedSet rowRange, bool selectedRowsOnly, int selectionRow1, int selectionRow2)
        {
            // Rows and columns share one rule set and are tested by their index in the grid's own
            // numbering, not by sheet position.
            return ShouldSkip(row.Index, row.IsVisible, visibleOnly, excludeRowsRange, rowRange, selectedRowsOnly, selectionRow1, selectionRow2);
        }

        /// <summary>
        /// Indicates whether specific column should be skipped while export according to the specified options
        /// </summary>
        private bool ShouldSkipCol(GridColumn col, bool visibleOnly, bool excludeColumnsRange, C1OrderedSet colRange, bool selectedColumnsOnly, int selectionCol1, int selectionCol2)
        {
            return ShouldSkip(col.Index, col.IsVisible, visibleOnly, excludeColumnsRange, colRange, selectedColumnsOnly, selectionCol1, selectionCol2);
        }

        /// <summary>
        /// Checks run in order: hidden items under VisibleOnly, then items outside the selection,
        /// then the include or exclude range. An empty range applies no index filter at all.
        /// </summary>
        private bool ShouldSkip(int index, bool isVisible, bool visibleOnly, bool excludeRange, C1OrderedSet range, bool selectedOnly, int selection1, int selection2)
        {
            // Skip invisible column
            if (visibleOnly && !isVisible) { return true; }

            // Skip columns which doesn't fall within selection when isSelectedOnly true
            if (selectedOnly)
            {
                // A selection-only export with no selection skips every index.
                if (selection1 == -1 || selection2 == -1)
                {
                    return true;
                }
                else if ((index < selection1 || index > selection2))
                {
                    return true;
                }
            }

            // Skip columns when range provided,
            // excludeRow true with range
            if (excludeRange && range.Count > 0 && range.Contains(index)) { return true; }

            // excludeRow false with range
            if (!excludeRange && range.Count > 0 && !range.Contains(index)) { return true; }

            return false;
        }

        /// <summary>
        /// Indicate whether the specified Row index contains all empty cells.
        /// </summary>
        private bool IsRowEmpty(int row, int colStart, int colCount, bool excludeColumnsRange, C1OrderedSet colRange, bool selectedColumnsOnly, int selectionCol1, int selectionCol2)
        {
            // Columns are filtered by the same range and selection rules as the export. When
            // selection-only is set but no selection exists, no column is filtered out by the
            // selection.
            for (int col = colStart; col < colCount; col++)
            {
                if (colRange.Count > 0 && !excludeColumnsRange && !colRange.Contains(col)) { continue; }
                if (colRange.Count > 0 && excludeColumnsRange && colRange.Contains(col)) { continue; }
                if (selectedColumnsOnly && selectionCol1 != -1 && selectionCol2 != -1 && (col < selectionCol1 || col > selectionCol2)) { continue; }
                // A null value or empty text counts as empty, but whitespace does not. A cell
                // holding " " makes the row non-empty.
                var valStr = _grid.Cells[row, col]?.ToString();
                if (!string.IsNullOrEmpty(valStr)) { return false; }
            }
            return true;
        }

        /// <summary>
        /// Adds the image to the specified Excel sheet.
        /// </summary>
        /// <param name="imageValue">The path of the image to be added to the Excel sheet.</param>
        /// <param name="sheet">The IWorksheet instance that should hold the image.</param>
        /// <param name="sheetRow">The row number of the cell in which the image is to be placed.</param>
        /// <param name="sheetCol">The column number of the cell in which the image is to be placed.</param>
        /// <returns>A task that represents the asynchronous image addition operation.</returns>
        private async Task AddImageToSheet(string imageValue, IWorksheet sheet, int sheetRow, int sheetCol)
        {
            // Finds the cell's top-left pixel position by summing the widths of earlier sheet
            // columns and the heights of earlier rows. Widths 64 and 80 before column C give a
            // left of 144.
            var colRange = sheet.Columns;
            double left = 0;
            for (int index = 0; index < sheetCol; index++)
            {
                left += colRange[index].ColumnWidthInPixel;
            }

            var rowRange = sheet.Rows;
            double top = 0;
            for (int index = 0; index < sheetRow; index++)
            {
                top += rowRange[index].RowHeightInPixel;
            }

            var cellColWidth = colRange[sheetCol].ColumnWidthInPixel;
            var rowHeight = rowRange[sheetRow].RowHeightInPixel;

            // Any non-finite position or size stops here, and no picture is added.
            if (double.IsNaN(left) || double.IsInfinity(left) ||
                double.IsNaN(top) || double.IsInfinity(top) ||
                double.IsNaN(cellColWidth) || double.IsInfinity(cellColWidth) ||
                double.IsNaN(rowHeight) || double.IsInfinity(rowHeight))
            {
                return;
            }

            // A cell whose size rounds to zero in either direction, such as a zero-width hidden
            // column, gets no picture.
            if (Convert.ToInt32(cellColWidth) == 0)
            {
                return;
            }

            if (Convert.ToInt32(rowHeight) == 0)
            {
                return;
            }

            var cellRect = new Rectangle(Convert.ToInt32(left), Convert.ToInt32(top), Convert.ToInt32(cellColWidth), Convert.ToInt32(rowHeight));
            BitmapImage img = null;
            // A cached bitmap is reused. Otherwise an existing local file is loaded directly, and
            // anything else is parsed as a URI and awaited until its download completes.
            if (imagesDownloaded.ContainsKey(imageValue))
            {
                img = imagesDownloaded[imageValue];
            }
            else
            {
                if (File.Exists(imageValue))
                {
                    img = new BitmapImage(new Uri(imageValue));
                }
                else
                {
                    img = await GetNewImageAsync(new Uri(imageValue)) as BitmapImage;
                }
                // Cached under the original string, so later cells with the same path skip
                // loading.
                imagesDownloaded.Add(imageValue, img);
            }
            // The bitmap is re-encoded as JPEG into memory, and the stream is rewound before the
            // picture is added from it.
            using (MemoryStream ms = new MemoryStream())
            {
                var bitmap = BitmapImage2Bitmap(img);
                var jpgEncoder = GetEncoderInfo("image/jpeg");
                System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
                EncoderParameters myEncoderParameters = new EncoderParameters(1);
                EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, 75L);
                myEncoderParameters.Param[0] = myEncoderParameter;
                bitmap.Save(ms, jpgEncoder, myEncoderParameters);
                ms.Position = 0;

                // The stream bytes are written by the JPEG encoder at quality 75, so the picture
                // type is JPEG.
                Drawing.ImageType type = Drawing.ImageType.Jpeg;
                // The picture is fitted to the cell height and centered horizontally within the
                // cell.
                var imageRect = GetImageSize(cellRect, bitmap);
                sheet.Shapes.AddPictureInPixel(ms, type, imageRect.X, imageRect.Y, imageRect.Width, imageRect.Height);
            }
        }

        /// <summary>
        /// Scales the image so its height equals the reference height, keeps the aspect ratio,
        /// aligns it to the top and centers it horizontally. For a 100x50 cell at (10,20) and a
        /// 40x100 image, the factor is 2, the size is 20x50 and X is 10 + 50 - 10 = 50.
        /// </summary>
        public Rectangle GetImageSize(Rectangle refRectangle, System.Drawing.Image image)
        {
            var h = (double)image.Height / refRectangle.Height;
            var w = (int)(image.Width / h);
            var h2 = (int)(image.Height / h);
            return new Rectangle(refRectangle.X + (refRectangle.Width/2 - w/2), refRectangle.Y, w, h2);
        }

        /// <summary>
        /// Wraps a BitmapImage load in a task. If the bitmap is still downloading, the task
        /// completes on DownloadCompleted or faults with the error from DownloadFailed. Otherwise
        /// it completes at once with the bitmap.
        /// </summary>
        public static Task<ImageSource> GetNewImageAsync(Uri uri)
        {
            var tcs = new TaskCompletionSource<ImageSource>();

            var bitmap = new BitmapImage(uri);

            if (bitmap.IsDownloading)
            {
                bitmap.DownloadCompleted += (s, e) => tcs.SetResult(bitmap);
                bitmap.DownloadFailed += (s, e) => tcs.SetException(e.ErrorException);
            }
            else
            {
                tcs.SetResult(bitmap);
            }
            return tcs.Task;
        }

        /// <summary>
        /// Converts a WPF bitmap to a System.Drawing bitmap by encoding it as BMP into memory and
        /// decoding that stream.
        /// </summary>
        Bitmap BitmapImage2Bitmap(BitmapImage bitmapImage)
        {
            using (MemoryStream outStream = new MemoryStream())
            {
                BmpBitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                var bitmap = new System.Drawing.Bitmap(outStream);

                // Copies into a new Bitmap, because a GDI+ bitmap built from a stream needs that
                // stream for its lifetime and this stream is disposed on return.
                return new Bitmap(bitmap);
            }
        }

        /// <summary>
        /// Linear search over the installed GDI+ encoders by MIME type. It returns null when none
        /// matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        /// <summary>
        /// Counts how many of the first freezeCount indices remain after the same filters as the
        /// export. Freezing 3 columns with column 1 hidden leaves {0, 2}, so the result is 2.
        /// Adding an include range of {2, 5} leaves {2}, so the result is 1.
        /// </summary>
        private int GetFreezeRange(int freezeCount, bool excludeRange, C1OrderedSet range, bool selectedOnly, int selection1, int selection2, C1OrderedSet visibilitySkipRange)
        {
            var frozenRange = new C1OrderedSet();
            frozenRange.AddRange(0, freezeCount - 1);

            var shouldBeExcluded = frozenRange.Intersect(visibilitySkipRange).ToList();
            if (shouldBeExcluded.Count > 0)
            {
                // The index i advances only when nothing was removed, because Remove shifts the
                // later items down by one.
                for (int i = 0; i < frozenRange.Count;)
                {
                    var index = frozenRange[i];
                    if (shouldBeExcluded.Contains(index))
                    {
                        frozenRange.Remove(index);
                        continue;
                    }
                    i++;
                }
            }

            if (range.Count > 0)
            {
                var repeated = range.Intersect(frozenRange);

                if (excludeRange)
                {
                    // When the range is an exclusion, the frozen indices kept are those outside
                    // it.
                    repeated = frozenRange.Where(index => !range.Contains(index));
                }

                for (int i = 0; i < frozenRange.Count;)
                {
                    var index = frozenRange[i];
                    if (!repeated.Contains(index))
                    {
                        frozenRange.Remove(index);
                        continue;
                    }
                    i++;
                }
            }

            // Only frozen indices inside the selection survive. Selection-only with no selection
            // gives 0 frozen rows or columns.
            if (selectedOnly && selection1 != -1 && selection2 != -1)
            {
                var selectionRange = new C1OrderedSet();
                selectionRange.AddRange(selection1, selection2);

                var repeated = frozenRange.Intersect(selectionRange);

                for (int i = 0; i < frozenRange.Count;)
                {
                    var index = frozenRange[i];
                    if (!repeated.Contains(index))
                    {
                        frozenRange.Remove(index);
                        continue;
                    }
                    i++;
                }
            }
            else if (selectedOnly)
            {
                return 0;
            }

            return frozenRange.Count;
        }

        /// <summary>
        /// Returns the 0-based index of the last sheet column a group row spans. With 5 columns,
        /// one row-header column and no filter, the result is 5 + 1 - 1 = 5, which covers columns B
        /// to F. With an include range of 3 columns, the result is 3 - 1 + 1 = 3, covering B to D.
        /// </summary>
        private int GetRenderedColCount(int sheetRowIndex, bool saveColumnHeaders, bool saveRowHeaders, bool excludeColumnsRange, bool selectedColumnsOnly, bool isSelectionNull, int columnCount, int selectionCol1, int selectionCol2, C1OrderedSet colRange)
        {
            var groupSheetCols = 0;

            groupSheetCols = columnCount + (saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0) - 1;
            if (colRange.Count > 0)
            {
                if (excludeColumnsRange)
                {
                    groupSheetCols -= colRange.Count;
                }
                else
                {
                    groupSheetCols = colRange.Count - 1;
                    groupSheetCols += saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0;
                }
            }

            // Combined with a range, only range columns inside the selection count. A count
            // outside 0 to the current value gives -1, so no band is drawn.
            if (selectedColumnsOnly && !isSelectionNull && colRange.Count > 0)
            {
                var selectionRange = new C1OrderedSet();
                selectionRange.AddRange(selectionCol1, selectionCol2);
                var repeated = colRange.Intersect(selectionRange).Count() - 1;
                if (excludeColumnsRange)
                {
                    repeated = selectionRange.Where(index => !colRange.Contains(index)).Count() - 1;
                }

                if (repeated >= 0 && repeated <= groupSheetCols)
                {
                    groupSheetCols = repeated;
                    groupSheetCols += saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0;
                }
                else
                {
                    groupSheetCols = -1;
                }
            }
            else if (selectedColumnsOnly && !isSelectionNull && colRange.Count == 0)
            {
                // With a selection and no range, the span is the selection width: columns 2 to 4
                // with one row-header column give 2 + 1 = 3.
                groupSheetCols = selectionCol2 - selectionCol1;
                groupSheetCols += saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0;
            }
            else if (selectedColumnsOnly && isSelectionNull && selectedColumnsOnly)
            {
                groupSheetCols = -1;
            }
            return groupSheetCols;
        }

        /// <summary>
        /// Reduces a whole-column address to its letter by removing "$" markers and cutting at the
        /// colon, so "$B:$B" becomes "B". An address without a colon makes Substring throw.
        /// </summary>
        public string GetSheetRangeAddress(string address)
        {
            var markersRemoved = address.Replace("$", "");
            return markersRemoved.Substring(0, markersRemoved.IndexOf(':'));
        }

        /// <summary>
        /// Merges the grid's merged span that contains this cell into the sheet when it covers more
        /// than one cell, centers it vertically and returns it. It returns null when nothing was
        /// merged.
        /// </summary>
        private IRange SaveMergedRange(int rowIndex, int columnIndex, IWorksheet sheet, GridCellType cellType, bool saveColumnHeaders, bool saveRowHeaders)
        {
            var mergedRange = _grid.MergeManager.GetMergedRange(cellType, new GridCellRange(rowIndex, columnIndex));
            if (mergedRange.Row == rowIndex || mergedRange.Column == columnIndex)
            {
                var colwise = mergedRange.Column2 - mergedRange.Column;
                var rowwise = mergedRange.Row2 - mergedRange.Row;
                if (colwise > 0 || rowwise > 0)
                {
                    var colAfterMergeStart = this.GetSheetRangeAddress(sheet.Columns[mergedRange.Column + (saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0)].Address);
                    var colAfterMergeEnd = this.GetSheetRangeAddress(sheet.Columns[mergedRange.Column2 + (saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0)].Address);
                    // Converts grid coordinates to an A1 address. Columns shift by the row-header
                    // column count, and rows shift by the header row count plus 1 for 1-based
                    // numbering. Rows 2 to 3 and columns 1 to 2, with one header row and one
                    // row-header column, give "C4:D5".
                    var mergeAddress = $"{colAfterMergeStart}{mergedRange.Row + (saveColumnHeaders ? _grid.ColumnHeaders.Rows.Count + 1 : 1)}:{colAfterMergeEnd}{mergedRange.Row2 + (saveColumnHeaders ? _grid.ColumnHeaders.Rows.Count + 1 : 1)}";

                    var range = sheet.Range[mergeAddress];
                    // Merge(false) joins the whole block into one cell, rather than merging each
                    // row separately.
                    range.Merge(false);
                    range.VerticalAlignment = GrapeCity.Documents.Excel.VerticalAlignment.Center;
                    return range;
                }
            }
            return null;
        }

        /// <summary>
        /// With gradients enabled and a LinearGradientBrush, writes a linear gradient with one
        /// color stop per brush stop, at the same offset and ARGB color.
        /// </summary>
        private void PaintGradient(GradientBrush gradient, IRange range, bool renderGradients)
        {
            if (renderGradients && gradient is LinearGradientBrush)
            {
                // Only a LinearGradientBrush is written as a gradient; other gradient brush types
                // fall back to a solid fill below.
                range.Interior.Pattern = Pattern.LinearGradient;
                gradient.GradientStops.ForEach(gr => ((range.Interior.Gradient as ILinearGradient).ColorStops.Add(gr.Offset)).Color = System.Drawing.Color.FromArgb(gr.Color.ToArgb()));
                var linearGr = (LinearGradientBrush)gradient;
                var startPoint = linearGr.StartPoint;
                var endPoint = linearGr.EndPoint;
                double angleRadians = Math.Atan2(endPoint.Y - startPoint.Y, endPoint.X - startPoint.X);

                double angleDegrees = ((angleRadians * (180 / Math.PI)) + 90) % 360 / 2;
                (range.Interior.Gradient as ILinearGradient).Degree = angleDegrees;
            }
            else
            {
                // A brush with no stops leaves the fill unchanged.
                var firstStop = gradient.GradientStops.FirstOrDefault()?.Color;
                if (firstStop.HasValue)
                {
                    range.Interior.Color = System.Drawing.ColorTranslator.FromHtml(firstStop.Value.ToHexString());
                }
            }
        }

        /// <summary>
        /// Stretch and any other unlisted value leave the range's horizontal alignment as it is.
        /// </summary>
        private void SetHorizontalAlignment(IRange range, HorizontalAlignment horizontalAlignment)
        {
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Center:
                    range.HorizontalAlignment = GrapeCity.Documents.Excel.HorizontalAlignment.Center;
                    break;
                case HorizontalAlignment.Right:
                    range.HorizontalAlignment = GrapeCity.Documents.Excel.HorizontalAlignment.Right;
                    break;
                case HorizontalAlignment.Left:
                    range.HorizontalAlignment = GrapeCity.Documents.Excel.HorizontalAlignment.Left;
                    break;
            }
        }


        /// <summary>
        /// Stretch has no direct counterpart, so it is written as Center.
        /// </summary>
        private void SetVerticalAlignment(IRange range, VerticalAlignment verticalAlignment)
        {
            switch (verticalAlignment)
            {
                case VerticalAlignment.Top:
                    range.VerticalAlignment = GrapeCity.Documents.Excel.VerticalAlignment.Top;
                    break;
                case VerticalAlignment.Stretch:
                case VerticalAlignment.Center:
                    range.VerticalAlignment = GrapeCity.Documents.Excel.VerticalAlignment.Center;
                    break;
                case VerticalAlignment.Bottom:
                    range.VerticalAlignment = GrapeCity.Documents.Excel.VerticalAlignment.Bottom;
                    break;
            }
        }


        #endregion
    }
}
