/*
 * Writes a FlexGrid's column headers, row headers, data cells, group rows, merged ranges, images
 * and frozen panes into a spreadsheet workbook, then saves it to a file or stream in the requested
 * format. Both SaveGridExcel overloads create a workbook, decide whether gradients can be kept,
 * and pass control to SaveBookSheetWithName. That method prepares and names the target sheet,
 * applies gridline and page settings, and calls SaveSheet while the grid's new-row position is
 * switched off. SaveSheet writes header rows, then data rows, using a sheet cursor that is
 * separate from grid indexes, and filters rows and columns through ShouldSkip and IsRowEmpty.
 * Colours, borders, merges, pictures and alignment come from helper methods, and groups and frozen
 * panes are applied only after every row is written.
 */
using C1.Blazor.Core;
using GrapeCity.Documents.Excel;
using GrapeCity.Documents.Excel.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// One Exporter is bound to one grid for its whole life. Its image cache is kept across calls,
    /// so several exports made with the same instance share images that were already loaded.
    /// </summary>
    internal class Exporter
    {
        /// <summary>
        /// The parent grid.
        /// </summary>
        private readonly FlexGrid _grid;
        /// <summary>
        /// Taken from the grid once, at construction. SaveSheet reads data row and column counts
        /// and items through these fields, but reads header collections through _grid directly.
        /// </summary>
        private readonly GridRowCollection _rows;
        /// <summary>
        /// Indexed by grid column index. Header cells also use it, through col.Index, to fall back
        /// to ColumnName and to read HeaderHorizontalAlignment, so header and data columns are
        /// expected to share indexes.
        /// </summary>
        private readonly GridColumnCollection _cols;
        /// <summary>
        /// Maps the exact image cell value (a file path or a URL) to the loaded Image. Entries are
        /// only ever added, so a value seen once is reused for every later cell with the same
        /// string, even across exports.
        /// </summary>
        private Dictionary<string, Image> imagesDownloaded = new Dictionary<string, Image>();

        /// <summary>
        /// Initializes a new instance of a <c>Exporter</c> class.
        /// </summary>
        /// <param name="grid">The parent <c>FlexGrid</c> object.</param>
        internal Exporter(FlexGrid grid)
        {
            _grid = grid;
            _rows = _grid.Rows;
            _cols = _grid.Columns;
        }
        
        /// <summary>
        /// Saves the FlexGrid control to an Excel file.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="sheetName">Name of the sheet where the grid should be saved to</param>
        /// <param name="saveFileFormat">Format to save the spreadsheet to.</param>
        /// <param name="rows">The grid rows passed in the export.</param>
        /// <param name="columns">The grid columns passed in the export.</param>
        /// <param name="headers">Whether the export needs to contain the grid column/row headers.</param>
        /// <param name="merged">Whether the export needs to keep the merged cells in the grid.</param>
        /// <param name="formatted">Whether to export the formatted values in the grid.</param>
        /// <param name="renderImages">Whether imges should be exported or not.</param>
        /// <param name="ps">The printer settings to consider during the export.</param>
        internal async Task SaveGridExcel(string fileName, string sheetName, SaveFileFormat saveFileFormat, GridRowColRanges rows, GridRowColRanges columns,
            GridHeadersVisibility headers, bool merged, bool formatted, bool renderImages, PrinterSettings ps)
        {
            // A null or empty file name throws before any workbook is created, so no file is
            // touched.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("File name cannot be null");
            }
            // Set only when an existing file is opened below, and passed on so
            // SaveBookSheetWithName knows whether to append a new sheet or reuse the first one.
            bool bookLoaded = false;
            IWorkbook book = ExcelUtils.CreateBook();
            // An existing file is merged into only when a sheet name is given, the format is
            // neither CSV nor PDF, and the file is non-empty. For example, sheet "Data", an
            // existing 10 KB file and an Xlsx format make the grid a new sheet beside the file's
            // other sheets. In every other case a fresh book overwrites the path when it is saved.
            if (sheetName != null && File.Exists(fileName) && saveFileFormat != SaveFileFormat.Csv 
                && saveFileFormat != SaveFileFormat.Pdf && (new FileInfo(fileName).Length > 0))
            {
                book.Open(fileName);
                bookLoaded = true;
            }
            // Gradient fills survive only in spreadsheet formats. For CSV and PDF this is false,
            // and PaintGradient then fills linear gradients with their first stop colour.
            bool renderGradients = (saveFileFormat != SaveFileFormat.Csv && saveFileFormat != SaveFileFormat.Pdf);
            await SaveBookSheetWithName(book, sheetName, bookLoaded, rows, columns, headers, merged, formatted, renderImages, renderGradients, ps);
            // Save runs only after the sheet is fully built, including any awaited image loads. It
            // writes to the same path that may have been opened above.
            book.Save(fileName, saveFileFormat);
        }

        /// <summary>
        /// Exports the contained data to a Stream.
        /// </summary>
        /// <param name="stream">The file stream we are saving the data to.</param>
        /// <param name="sheetName">Name of the sheet where to save the grid.</param>
        /// <param name="saveFileFormat">Format to save the spreadsheet to.</param>
        /// <param name="rows">The grid rows passed in the export.</param>
        /// <param name="columns">The grid columns passed in the export.</param>
        /// <param name="headers">Whether the export needs to contain the grid column/row headers.</param>
        /// <param name="merged">Whether the export needs to keep the merged cells in the grid.</param>
        /// <param name="formatted">Whether to export the formatted values in the grid.</param>
        /// <param name="renderImages">Whether imges should be exported or not.</param>
        /// <param name="ps">The printer settings to consider during the export.</param>
        internal async Task SaveGridExcel(Stream stream, string sheetName, SaveFileFormat saveFileFormat, GridRowColRanges rows, GridRowColRanges columns,
            GridHeadersVisibility headers, bool merged, bool formatted, bool renderImages, PrinterSettings ps)
        {
            // The stream overload never reads existing content. bookLoaded is always false here,
            // so the new book's first sheet is reused instead of adding another one.
            IWorkbook book = ExcelUtils.CreateBook();
            bool renderGradients = (saveFileFormat != SaveFileFormat.Csv && saveFileFormat != SaveFileFormat.Pdf);
            await SaveBookSheetWithName(book, sheetName, false, rows, columns, headers, merged, formatted, renderImages, renderGradients, ps);
            // The stream comes from the caller; this method neither opens nor disposes it.
            book.Save(stream, saveFileFormat);
        }

        /// <summary>
        /// Saves the workbook to the given sheet name.
        /// </summary>
        /// <param name="book">The workbook where the grid should be exported to.</param>
        /// <param name="sheetName">Name of the sheet where the grid should be saved to.</param>
        /// <param name="bookLoaded">Indicates whether a workbook is loaded or not.</param>
        /// <param name="rows">The grid rows passed in the export.</param>
        /// <param name="columns">The grid columns passed in the export.</param>
        /// <param name="headers">Whether the export needs to contain the grid column/row headers.</param>
        /// <param name="merged">Whether the export needs to keep the merged cells in the grid.</param>
        /// <param name="formatted">Whether to export the formatted values in the grid.</param>
        /// <param name="renderImages">Whether imges should be exported or not.</param>
        /// <param name="renderGradients">Whether gradient colors should be rendered in the export or not.</param>
        /// <param name="ps">The printer settings to consider during the export.</param>
        private async Task SaveBookSheetWithName(IWorkbook book, string sheetName, bool bookLoaded, GridRowColRanges rows, GridRowColRanges columns,
            GridHeadersVisibility headers, bool merged, bool formatted, bool renderImages, bool renderGradients, PrinterSettings ps)
        {
            // A missing name becomes "Sheet1", so the rename below always gets a non-empty name.
            if (string.IsNullOrEmpty(sheetName))
            {
                sheetName = "Sheet1";
            }
            IWorksheets worksheets = book.Worksheets;
            // A book without a worksheet collection produces no sheet, and the callers still save
            // the book as it is.
            if (worksheets == null)
            {
                return;
            }
            
            IWorksheet originalWorksheet = null;
            // For a loaded book a new sheet is appended first, and only then is any sheet already
            // called sheetName deleted. This replaces the old sheet instead of clashing with its
            // name. Because the new sheet is added first, the book still holds at least one sheet
            // when the old one is removed.
            if (bookLoaded)
            {
                originalWorksheet = worksheets.Add();
                IWorksheet existingWorksheet = worksheets.FirstOrDefault(s => s.Name == sheetName);
                if (existingWorksheet != null)
                {
                    existingWorksheet.Delete();
                }
            }
            else
            {
                // A newly created book is expected to contain at least one sheet; index 0 throws
                // otherwise.
                originalWorksheet = worksheets[0];
            }

            // The rename comes after the delete above, so the name is free by the time it is set.
            originalWorksheet.Name = sheetName;

            // Gridline flags mirror the grid setting. None hides everything, All shows both
            // directions, and Horizontal or Vertical shows only that direction.
            originalWorksheet.SheetView.DisplayGridlines = !_grid.GridLinesVisibility.Equals(GridLinesVisibility.None);
            originalWorksheet.SheetView.DisplayHorizontalGridlines = _grid.GridLinesVisibility.Equals(GridLinesVisibility.All) 
                || _grid.GridLinesVisibility.Equals(GridLinesVisibility.Horizontal);
            originalWorksheet.SheetView.DisplayVerticalGridlines = _grid.GridLinesVisibility.Equals(GridLinesVisibility.All) 
                || _grid.GridLinesVisibility.Equals(GridLinesVisibility.Vertical);
            C1Color gridLinesBrush = _grid.GridLinesBrush;
            if (gridLinesBrush != null) 
            {
                // Only the red, green and blue parts of the brush are copied; the alpha part is
                // not used for the gridline colour.
                originalWorksheet.SheetView.GridlineColor = System.Drawing.Color.FromArgb(
                    (int)gridLinesBrush.R, (int)gridLinesBrush.G, 
                    (int)gridLinesBrush.B);
            }
            // The current NewRowPosition is kept so it can be restored. It is set to None only
            // while the sheet is written, and the finally block puts it back even when page setup
            // or SaveSheet throws.
            GridNewRowPosition allowNewRowPosition = _grid.NewRowPosition;
            try
            {
                _grid.NewRowPosition = GridNewRowPosition.None;
                // Without printer settings the sheet keeps the workbook's default paper,
                // orientation and margins.
                if (ps != null)
                {
                    PageSettings pageSettings = ps.DefaultPageSettings;
                    IPageSetup pageSetup = originalWorksheet.PageSetup;
                    // The paper kind of the .NET printer settings is converted by PaperSizeUtils
                    // into the workbook's paper size.
                    pageSetup.PaperSize = PaperSizeUtils.PaperKindDotNetToXL(pageSettings.PaperSize.Kind);
                    pageSetup.Orientation = pageSettings.Landscape ? PageOrientation.Landscape : PageOrientation.Portrait;
                    Margins pageMargins = pageSettings.Margins;
                    // .NET PageSettings margins are in hundredths of an inch, so a margin of 100
                    // becomes 1.0 here.
                    pageSetup.LeftMargin = pageMargins.Left / 100.0;
                    pageSetup.RightMargin = pageMargins.Right / 100.0;
                    pageSetup.TopMargin = pageMargins.Top / 100.0;
                    pageSetup.BottomMargin = pageMargins.Bottom / 100.0;
                }
                // SaveSheet is awaited inside the try block so the new-row position is restored
                // only after all rows, including downloaded images, have been written.
                await SaveSheet(originalWorksheet, rows, columns, headers, merged, formatted, renderImages, renderGradients);
            }
            finally
            {
                _grid.NewRowPosition = allowNewRowPosition;
            }
        }

        /// <summary>
        /// Saves the grid to the given worksheet.
        /// </summary>
        /// <param name="sheet">Worksheet where the grid should be saved to.</param>
        /// <param name="rows">The grid rows passed in the export.</param>
        /// <param name="columns">The grid columns passed in the export.</param>
        /// <param name="headers">Whether the export needs to contain the grid column/row headers.</param>
        /// <param name="merged">Whether the export needs to keep the merged cells in the grid.</param>
        /// <param name="formatted">Whether to export the formatted values in the grid.</param>
        /// <param name="renderImages">Whether imges should be exported or not.</param>
        /// <param name="renderGradients">Whether gradient colors should be rendered in the export or not.</param>
        private async Task SaveSheet(IWorksheet sheet, GridRowColRanges rows, GridRowColRanges columns, GridHeadersVisibility headers, bool merged, bool formatted, 
            bool renderImages, bool renderGradients)
        {
            // A null argument is replaced by a default GridRowColRanges so that Options and
            // RangedSet can be read below without null checks.
            if (rows == null)
            {
                rows = new GridRowColRanges();
            }
            if (columns == null)
            {
                columns = new GridRowColRanges();
            }

            // Each option is read per axis from its own spec. ExcludeEmpty and RenderGroups are
            // read only from the row spec and affect the whole export.
            bool visibleRows = rows.Options.HasFlag(GridRowColRangesOptions.VisibleOnly), visibleCols = columns.Options.HasFlag(GridRowColRangesOptions.VisibleOnly);
            bool selectedRows = rows.Options.HasFlag(GridRowColRangesOptions.SelectedOnly), selectedCols = columns.Options.HasFlag(GridRowColRangesOptions.SelectedOnly);
            bool excludeRowsRange = rows.Options.HasFlag(GridRowColRangesOptions.ExludeRange), excludeColsRange = columns.Options.HasFlag(GridRowColRangesOptions.ExludeRange);
            bool renderFrozenRows = rows.Options.HasFlag(GridRowColRangesOptions.RenderFrozen), renderFrozenCols = columns.Options.HasFlag(GridRowColRangesOptions.RenderFrozen);
            bool excludeEmpty = rows.Options.HasFlag(GridRowColRangesOptions.ExcludeEmpty);
            bool renderGroups = rows.Options.HasFlag(GridRowColRangesOptions.RenderGroups);
            // Headers are saved when their own flag or the All flag is set.
            bool saveColumnHeaders = headers.HasFlag(GridHeadersVisibility.Column) || headers.HasFlag(GridHeadersVisibility.All);
            bool saveRowHeaders = headers.HasFlag(GridHeadersVisibility.Row) || headers.HasFlag(GridHeadersVisibility.All);
            GridCellRange selection = _grid.Selection;
            var isSelectionNull = selection == null;
            // When there is no selection, all four bounds are -1. ShouldSkip, IsRowEmpty and
            // GetFreezeRange treat -1 as "no valid selection".
            int selectionRow1 = isSelectionNull ? -1 : selection.Row, selectionRow2 = isSelectionNull ? -1 : selection.Row2, selectionCol1 = isSelectionNull ? -1 : selection.Column, selectionCol2 = isSelectionNull ? -1 : selection.Column2;
            int rowCount = _rows.Count, columnCount = _cols.Count;
            // RangedSet holds grid indexes to keep, or to drop when ExludeRange is set. An empty
            // set applies no range filter on that axis.
            C1OrderedSet rowRange = rows.RangedSet, colRange = columns.RangedSet;
            if (rowRange.Count > 0)
            {
                var minRowRange = rowRange.Min();
                var maxRowRange = rowRange.Max();
                if (minRowRange <= 0 && maxRowRange > rowCount)
                {
                    throw new Exception(@"The row range(s) are indexed beyond the number of current rows.");
                }
            }
            if (colRange.Count > 0)
            {
                int minColRange = colRange.Min(), maxColRange = colRange.Max();
                if (minColRange <= 0 && maxColRange > columnCount)
                {
                    throw new Exception(@"The column range(s) are indexed beyond the number of current columns");
                }
            }
            int iEnd = rowCount - 1;
            int jEnd = columnCount - 1;

            // When the grid has no rows or no columns nothing is written, and the sheet keeps only
            // its name, gridline settings and page setup.
            if (iEnd >= 0 && jEnd >= 0)
            {
                // Reset excel sheet
                sheet.Rows.ClearOutline();
                
                // The book's Normal style font takes the grid's CSS font properties, so cells
                // without their own font inherit them. The font is passed by ref because the
                // helper is allowed to assign a different font object to it.
                IFont font = sheet.Workbook.Styles["Normal"].Font;
                var style = _grid.Style;
                if (style != null)
                {
                    var fontFamily = style["font-family"];
                    var fontStyle = style["font-style"];
                    var fontWeight = style["font-weight"];
                    var fontSize = style["font-size"];
                    FontUtils.ApplyFontPropertiesRawToXL(fontFamily, fontStyle, fontWeight, fontSize, ref font);
                }
                // These defaults apply to sheet rows and columns that are never sized explicitly
                // below.
                sheet.StandardHeightInPixel = _grid.DefaultRowHeight.Value;
                sheet.StandardWidthInPixel = _grid.DefaultColumnWidth.Value;
                // sheetRow is the output row cursor. It only moves when a row is actually written,
                // so grid rows that are skipped leave no gaps in the sheet.
                int sheetRow = 0;

                // Column headers
                if (saveColumnHeaders)
                {
                    // The column header style's font properties are read once and applied to every
                    // header row after its cells are written.
                    var columnHeaderRange = _grid.ActualColumnHeaderStyle;
                    var fontFamily = columnHeaderRange?["font-family"];
                    var fontSize = columnHeaderRange?["font-size"];
                    var fontStyle = columnHeaderRange?["font-style"];
                    var fontWeight = columnHeaderRange?["font-weight"];
                    // Each column header row becomes one sheet row. When row headers are saved,
                    // the first cells are left free for them, and that corner block gets its
                    // background further below.
                    foreach (var row in _grid.ColumnHeaders.Rows)
                    {
                        IRange sheetRowRange = sheet.Rows[sheetRow];
                        sheetRowRange.RowHeightInPixel = row.ActualHeight;
                        var sheetCol = saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0;
                        foreach (var col in _grid.ColumnHeaders.Columns)
                        {
                            // The same column filter is used for header and data cells, so header
                            // columns stay aligned with the data columns beneath them.
                            if (!ShouldSkipCol(col, visibleCols, excludeColsRange, colRange, selectedCols, selectionCol1, selectionCol2))
                            {
                                IRange sheetColumnRange = sheet.Columns[sheetCol];
                                // A hidden column that passes the filter is still written but
                                // hidden, keeping the grid's column layout.
                                sheetColumnRange.Hidden = !col.IsVisible;
                                sheetColumnRange.ColumnWidthInPixel = col.ActualWidth;

                                object text = _grid.ColumnHeaders[row.Index, col.Index];
                                // An empty header cell falls back to the data column's ColumnName.
                                string str = text != null ? text.ToString() : _cols[col.Index].ColumnName;
                                var worksheetRange = sheet.Cells[sheetRow, sheetCol];
                                worksheetRange.WrapText = col.WordWrap;
                                worksheetRange.Value = str;

                                SetHorizontalAlignment(worksheetRange, _cols[col.Index].HeaderHorizontalAlignment);
                                
                                if (merged)
                                {
                                    var rowIndex = row.Index;
                                    var columnIndex = col.Index;

                                    // saveColumnHeaders is false because header rows start at the
                                    // top of the sheet. saveRowHeaders moves the merged block
                                    // right by the row header columns.
                                    var range = SaveMergedRange(rowIndex, columnIndex, sheet, GridCellType.ColumnHeader, false, saveRowHeaders);
                                    if (range != null)
                                    {
                                        SetHorizontalAlignment(range, _cols[col.Index].HeaderHorizontalAlignment);
                                    }
                                }

                                // The background is applied before the foreground. The background
                                // helper also paints the cell borders.
                                ApplyColumnHeaderBackground(worksheetRange, col, renderGradients);
                                ApplyColumnHeaderForeground(worksheetRange, col);
                                ++sheetCol;
                            }
                        }

                        // The font is set on the whole sheet row after its cells are filled, so
                        // the row header area of a header row gets the same font.
                        FontUtils.SetRangeFont(sheetRowRange, fontFamily, fontStyle, fontWeight, fontSize);

                        sheetRow++;
                    }

                    // The top-left block above the row headers, from the sheet origin across the
                    // header rows and the row header columns, gets the row header background or
                    // the grid background.
                    if (saveRowHeaders)
                    {
                        // Top left corner header
                        var range2 = sheet.Range[0, 0, _grid.ColumnHeaders.Rows.Count, _grid.RowHeaders.Columns.Count];
                        ApplyTopLeftHeaderBackground(range2, renderGradients);
                    }
                }

                // The alternating style falls back to the plain cell style, and so does the row
                // style. Which pair is used for a cell depends on the parity test near the end of
                // the data-cell loop.
                var defaultCellStyle = _grid.ActualAlternatingRowStyle ?? _grid.ActualCellStyle;
                var rowCellStyle = _grid.ActualRowStyle ?? _grid.ActualCellStyle;
                C1Color alternatingCellBackground = defaultCellStyle?.BackgroundColor;
                C1Color alternatingCellForeground = defaultCellStyle?.Color;
                C1Color cellBackground = rowCellStyle?.BackgroundColor;
                C1Color cellForeground = rowCellStyle?.Color;

                // Collects the grid indexes of hidden rows dropped by the VisibleOnly filter.
                // GetFreezeRange uses them so that the frozen row count does not include rows that
                // are missing from the sheet.
                C1OrderedSet groupedIndexes = new C1OrderedSet();
                // Groups are collected while rows are written and outlined only after the loop,
                // once every sheet row exists.
                List<ExcelGroup> groups = new List<ExcelGroup>();

                for (int i = 0; i < rowCount; ++i)
                {
                    GridRow row = _rows[i];
                    // Group rows bypass ShouldSkipRow entirely. Without RenderGroups they produce
                    // no sheet row at all, and only their items are written.
                    if (row is GridGroupRow)
                    {
                        if (renderGroups)
                        {
                            // Get the number of items to find out which indexes to be grouped
                            GridGroupRow groupRow = row as GridGroupRow;
                            // The itemsCount sheet rows that follow the group row are recorded as
                            // its members. For example, a group written at sheet row 5 with 3
                            // items records 6, 7 and 8. This assumes the items are written
                            // straight after it with no rows skipped.
                            int itemsCount = groupRow.ItemsCount;
                            ExcelGroup group = new ExcelGroup()
                            {
                                GroupedIndexes = new List<int>()
                            };
                            group.GroupName = $"{groupRow.GroupText} ({groupRow.ItemsCount} items)";
                            group.IsCollapsed = groupRow.IsCollapsed;
                            for (int j = 0; j < itemsCount; ++j)
                            {
                                int value = sheetRow + 1 + j;
                                group.GroupedIndexes.Add(value);
                            }
                            groups.Add(group);
                            // The caption, such as "North (3 items)", goes into the first data
                            // column, right after any row header columns.
                            sheet.Cells[sheetRow, saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0].Value = group.GroupName;
                            // The result is the zero-based index of the last sheet column the
                            // group row should cover, or -1 when no column is rendered.
                            int renderedColCount = GetRenderedColCount(sheetRow, saveColumnHeaders, saveRowHeaders, excludeColsRange, selectedCols, isSelectionNull, columnCount, selectionCol1, selectionCol2, colRange);
                            // The cursor is advanced before the address is built, so sheetRow now
                            // holds the one-based row number of the group row. A group written at
                            // zero-based row 5 is styled as row 6.
                            sheetRow++;

                            if (renderedColCount > 0)
                            {
                                // Column addresses come back as "$C:$C" and are reduced to "C".
                                // With one row header column and renderedColCount 5, the range
                                // becomes "B6:F6".
                                var address = GetSheetRangeAddress(sheet.Columns[saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0].Address);
                                var address2 = GetSheetRangeAddress(sheet.Columns[renderedColCount].Address);
                                var sheetRangeAddress2 = $"{address}{(sheetRow)}:{address2}{(sheetRow)}";

                                var groupRange = sheet.Range[sheetRangeAddress2];
                                ApplyGroupRowBackground(groupRange, renderGradients);
                                ApplyGroupRowForeground(groupRange);

                                // Style the row header cells of the group row
                                if (saveRowHeaders)
                                {
                                    // The group row's row header cells, from column A to the last
                                    // row header column, get row header colours. Passing a null
                                    // row skips the per-row header colours.
                                    var address3 = GetSheetRangeAddress(sheet.Columns[saveRowHeaders ? _grid.RowHeaders.Columns.Count - 1 : 0].Address);
                                    var sheetRangeAddress3 = $"A{(sheetRow)}:{address3}{(sheetRow)}";

                                    var range = sheet.Range[sheetRangeAddress3];
                                    ApplyRowHeaderBackground(range, null, renderGradients);
                                    ApplyRowHeaderForeground(range, null);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A filtered row is not written. If it was dropped only because it is
                        // hidden under VisibleOnly, its index is recorded so the frozen row count
                        // can be reduced.
                        if (ShouldSkipRow(row, visibleRows, excludeRowsRange, rowRange, selectedRows, selectionRow1, selectionRow2))
                        {
                            if (visibleRows && !row.IsVisible)
                            {
                                // Collect the hidden rows to adjust the frozen range
                                groupedIndexes.Add(row.Index);
                            }
                            continue;
                        }
                        else
                        {
                            // ExcludeEmpty checks only the columns that would be exported, so a
                            // row whose only values lie in filtered-out columns is dropped.
                            if (excludeEmpty && IsRowEmpty(row.Index, 0, columnCount, excludeColsRange, colRange, selectedCols, selectionCol1, selectionCol2))
                            {
                                continue;
                            }
                        }

                        IRange excelRow = sheet.Rows[sheetRow];

                        // A visible row always gets its grid height. A hidden row gets it only
                        // when ActualHeight is above -1; otherwise it keeps the sheet's standard
                        // height.
                        double rowActualHeight = row.ActualHeight;
                        // Excel exported from grid should show hidden row in same position as it is in grid
                        if (row.IsVisible) 
                        {
                            excelRow.RowHeightInPixel = rowActualHeight;
                        }
                        else if (rowActualHeight > -1)
                        {
                            excelRow.RowHeightInPixel = rowActualHeight;
                        }
                        
                        // Hidden rows that pass the filter are written but hidden, so they keep
                        // the same position as in the grid.
                        excelRow.Hidden = !row.IsVisible;

                        // sheetCol restarts for every row. Row header columns come first, then the
                        // data columns that pass the filter.
                        int sheetCol = 0;

                        // Row headers
                        if (saveRowHeaders)
                        {
                            var rowHeaderStyle = _grid.ActualRowHeaderStyle;
                            var fontFamily = rowHeaderStyle?["font-family"];
                            var fontStyle = rowHeaderStyle?["font-style"];
                            var fontWeight = rowHeaderStyle?["font-weight"];
                            var fontSize = rowHeaderStyle?["font-size"];
                            // Row header columns are not filtered by the column options; all of
                            // them are written for every data row.
                            foreach (var col in _grid.RowHeaders.Columns)
                            {
                                IRange sheetColumn = sheet.Columns[sheetCol];
                                sheetColumn.Hidden = !col.IsVisible;
                                sheetColumn.ColumnWidthInPixel = col.ActualWidth;

                                // An empty row header cell falls back to the ColumnName of that
                                // row header column.
                                string str = ((_grid.RowHeaders[row.Index, col.Index]) != null) ? (_grid.RowHeaders[row.Index, col.Index]).ToString() : _grid.RowHeaders.Columns[col.Index].ColumnName;

                                var range = sheet.Cells[sheetRow, sheetCol];
                                range.WrapText = col.WordWrap;
                                range.Value = str;

                                SetHorizontalAlignment(range, col.HorizontalAlignment);

                                if (merged)
                                {
                                    var columnIndex = col.Index;

                                    // The grid row index i is used, not the sheet cursor.
                                    // saveRowHeaders is false because row headers start at column
                                    // A.
                                    var range2 = SaveMergedRange(i, columnIndex, sheet, GridCellType.RowHeader, saveColumnHeaders, false);
                                    if (range2 != null)
                                    {
                                        SetHorizontalAlignment(range2, col.HorizontalAlignment);
                                    }
                                }

                                ApplyRowHeaderBackground(range, row, renderGradients);
                                ApplyRowHeaderForeground(range, row);
                                FontUtils.SetRangeFont(range, fontFamily, fontStyle, fontWeight, fontSize);
                                ++sheetCol;
                            }
                        }

                        // Data columns are walked by grid index. sheetCol advances only for
                        // columns that are written.
                        for (int j = 0; j < columnCount; ++j)
                        {
                            GridColumn column = _cols[j];
                            if (ShouldSkipCol(column, visibleCols, excludeColsRange, colRange, selectedCols, selectionCol1, selectionCol2))
                            {
                                continue;
                            }

                            IRange sheetColumn = sheet.Columns[sheetCol];
                            sheetColumn.Hidden = !column.IsVisible;                                
                            sheetColumn.ColumnWidthInPixel = column.ActualWidth;

                            var cell = sheet.Cells[sheetRow, sheetCol];
                            
                            cell.WrapText = column.WordWrap;

                            // Composes the value
                            string text = column.GetCellText(GridCellType.Cell, row);
                            // exportValue is the displayed text only when formatted is set and the
                            // column has a DataMap, so mapped keys export as their shown text.
                            // Otherwise the raw cell value is used.
                            var value = _grid.Cells[i, j];
                            object exportValue = (formatted && column.DataMap != null) ? text : value;

                            // A null value writes nothing. The cell still gets borders and colours
                            // below, but no alignment or merge.
                            if (exportValue != null)
                            {
                                // For hyperlink columns the cell value becomes the link address.
                                // The display text comes from the row data item's ContentBinding
                                // property when it is set, and is the value itself otherwise.
                                if(column is GridHyperlinkColumn)
                                {
                                    var hyperLinkColumn = column as GridHyperlinkColumn;
                                    if (!string.IsNullOrEmpty(hyperLinkColumn.ContentBinding))
                                    {
                                        var item = row.DataItem;
                                        // The property is looked up by reflection on the data
                                        // item's runtime type, so ContentBinding must name a
                                        // property that exists on that type.
                                        var subValue = item.GetType().GetProperty(hyperLinkColumn.ContentBinding).GetValue(item, null);
                                        cell.Hyperlinks.Add(sheet.Cells[sheetRow, sheetCol], exportValue.ToString(), null, null, subValue != null ? subValue.ToString() : null);
                                    }
                                    else
                                    {
                                        cell.Hyperlinks.Add(sheet.Cells[sheetRow, sheetCol], exportValue.ToString(), null, null, exportValue.ToString());
                                    }
                                }
                                else if (column is GridImageColumn)
                                {
                                    // With image rendering on, the value is treated as a file path
                                    // or URL and a picture is placed over the cell, which is left
                                    // without a value. With it off, the value is written as text.
                                    if (renderImages)
                                    {
                                        await AddImageToSheet(exportValue.ToString(), sheet, sheetRow, sheetCol);
                                    }
                                    else
                                    {
                                        if (exportValue is string)
                                        {
                                            // Carriage returns are removed and tabs become spaces,
                                            // so "a\r\nb\tc" is written as "a\nb c".
                                            exportValue = exportValue.ToString().Replace("\r", string.Empty).Replace('\t', ' ');
                                        }
                                        cell.Value = exportValue;
                                    }
                                }
                                else
                                {
                                    if (exportValue is string)
                                    {
                                        exportValue = exportValue.ToString().Replace("\r", string.Empty).Replace('\t', ' ');
                                    }
                                    // When formatted is set, non-primitive values such as strings,
                                    // decimals and DateTime values are written as their ToString()
                                    // text. Primitive values such as int, double and bool keep
                                    // their type, so Excel can still treat them as numbers or
                                    // booleans.
                                    bool isPrimitiveType = exportValue.GetType().IsPrimitive;
                                    cell.Value = (formatted && !isPrimitiveType) ? exportValue.ToString() : exportValue;

                                    // Date-time columns get a number format built from .NET
                                    // patterns, with the AM/PM designator turned into spreadsheet
                                    // syntax.
                                    if (column is GridDateTimeColumn)
                                    {
                                        var dateFormatInfo = CultureInfo.CurrentCulture.DateTimeFormat;
                                        string shortDatePattern = dateFormatInfo.ShortDatePattern;
                                        string shortTimePattern = dateFormatInfo.ShortTimePattern;
                                        // A single "t" becomes "A/P" and otherwise "tt" becomes
                                        // "AM/PM". For example, "h:mm tt" becomes "h:mm AM/PM",
                                        // while "HH:mm" contains no "t" and is left unchanged.
                                        if (shortTimePattern.Count(@char => @char == 't') == 1)
                                        {
                                            shortTimePattern = shortTimePattern.Replace("t", "A/P");
                                        }
                                        else
                                        {
                                            shortTimePattern = shortTimePattern.Replace("tt", "AM/PM");
                                        }

                                        var dateColumn = column as GridDateTimeColumn;
                                        string dateTimeFormat = dateColumn.Format;
                                        GridDateTimeColumnMode columnMode = dateColumn.Mode;
                                        // An explicit column Format takes precedence. Without one,
                                        // Date mode uses the culture's short date pattern and
                                        // every other mode uses the short time pattern.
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

                                            cell.NumberFormat = dateTimeFormat;
                                        }
                                        else
                                        {
                                            cell.NumberFormat = columnMode == GridDateTimeColumnMode.Date ? shortDatePattern : shortTimePattern;
                                        }
                                    }
                                    else
                                    {
                                        // For other columns ExcelCellFormatter turns the column's
                                        // format into a number format for this value. It is
                                        // applied only when formatted is set and the result is not
                                        // null.
                                        string exportedFormat = ExcelCellFormatter.FormatCell(exportValue, column.Format);
                                        if (exportedFormat != null && formatted)
                                        {
                                            cell.NumberFormat = exportedFormat;
                                        }
                                    }
                                }

                                SetHorizontalAlignment(cell, column.HorizontalAlignment);

                                if (merged)
                                {
                                    var rowIndex = i;
                                    var columnIndex = j;
                                    // Merges are built from grid indexes i and j, so they line up
                                    // with the sheet only when no rows or columns were skipped
                                    // before them.
                                    var range = SaveMergedRange(rowIndex, columnIndex, sheet, GridCellType.Cell, saveColumnHeaders, saveRowHeaders);
                                    if (range != null)
                                    {
                                        SetHorizontalAlignment(range, column.HorizontalAlignment);
                                    }
                                }
                            }
                            
                            // Parity is counted from the first data row, after the header rows.
                            // With one header row, sheet row 1 gives 0 and takes the row style
                            // colours, and sheet row 2 takes the alternating style colours.
                            // Written group rows also move the cursor, so they shift the parity.
                            var isAlternating = saveColumnHeaders ? (sheetRow - _grid.ColumnHeaders.Rows.Count) % 2 == 0 : sheetRow % 2 == 0;
                            C1Color actualBackground = isAlternating? cellBackground : alternatingCellBackground;
                            C1Color actualForeground = isAlternating ? cellForeground : alternatingCellForeground;

                            // Every written cell gets borders and colours, whether or not it has a
                            // value.
                            ApplyCellBackground(cell, row, column, actualBackground, renderGradients);
                            ApplyCellForeground(cell, row, column, actualForeground);
                                                        
                            ++sheetCol;
                        }

                        ++sheetRow;
                    }
                }

                // Group the rows of each grid group
                if (renderGroups)
                {
                    // Groups are outlined after all rows exist. GroupedIndexes holds zero-based
                    // sheet rows, and adding 1 turns them into row numbers. Members 6, 7 and 8
                    // become the range "7:9".
                    foreach (ExcelGroup group in groups)
                    {
                        int index = group.GroupedIndexes[group.GroupedIndexes.Count - 1] + 1;
                        var firstGroupRange = $"{group.GroupedIndexes[0] + 1}:{index}";
                        sheet.Range[firstGroupRange].Group();

                        // Collapse the group when it is collapsed in the grid
                        var subTotal = $"{index + 1}:{index + 1}";
                        // A collapsed grid group is collapsed through the row just below its
                        // members, row 10 in the example above.
                        if (group.IsCollapsed)
                        {
                            sheet.Range[subTotal].ShowDetail = false;
                        }
                    }
                }

                // visibilitySkipCols collects every hidden grid column, whether or not VisibleOnly
                // is set. GetFreezeRange removes these columns from the frozen column count.
                int frozenCols = _grid.FrozenColumns, frozenRows = _grid.FrozenRows;
                C1OrderedSet visibilitySkipCols = new C1OrderedSet();
                _grid.Columns.Where(col => !col.IsVisible).Select(col => col.Index).ToList().ForEach(visibilitySkipCols.Add);
                if (renderFrozenCols)
                {
                    // if columns are frozen, we need to check which ones are in the range that should be exported.
                    if (frozenCols > 0)
                    {
                        // The frozen count is reduced to the frozen columns that survive the
                        // filters. For example, 3 frozen columns with column 1 hidden leave 2.
                        frozenCols = GetFreezeRange(frozenCols, excludeColsRange, colRange, selectedCols, selectionCol1, selectionCol2, visibilitySkipCols);
                    }
                }
                if (renderFrozenRows)
                {
                    if (frozenRows > 0)
                    {
                        // Frozen rows are reduced the same way, using the hidden rows recorded
                        // while writing instead of the column visibility set.
                        frozenRows = GetFreezeRange(frozenRows, excludeRowsRange, rowRange, selectedRows, selectionRow1, selectionRow2, groupedIndexes);
                    }
                }
                // Panes split below the column headers and to the right of the row header columns,
                // plus the frozen columns. The frozen line colour is set only in this columns-only
                // case.
                if (renderFrozenCols && !renderFrozenRows && frozenCols > 0)
                {
                    sheet.FreezePanes(saveColumnHeaders ? _grid.ColumnHeaders.Rows.Count : 0, saveRowHeaders ? frozenCols + _grid.RowHeaders.Columns.Count : frozenCols);
                    if (_grid.FrozenLinesBrush is C1Color color)
                    {
                        sheet.FrozenLineColor = System.Drawing.Color.FromArgb((int)color.R, (int)color.G, (int)color.B);
                    }
                }
                // In the rows-only case the split row is the header row count plus the frozen
                // rows, and the split column is just past the row header columns.
                if (!renderFrozenCols && renderFrozenRows)
                {
                    sheet.FreezePanes(saveColumnHeaders ? frozenRows + _grid.ColumnHeaders.Rows.Count : frozenRows,
                        saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0);
                }
                // When both rows and columns render as frozen, both offsets include the headers.
                if (renderFrozenCols && renderFrozenRows && frozenCols > 0)
                {
                    sheet.FreezePanes(saveColumnHeaders ? frozenRows + _grid.ColumnHeaders.Rows.Count : frozenRows,
                        saveRowHeaders ? frozenCols + _grid.RowHeaders.Columns.Count : frozenCols);
                }
            }
        }

        /// <summary>
        /// Paint the borderings for the cell in the Excel.
        /// </summary>
        /// <param name="range">The range where the borders are painted.</param>
        private void PaintBorder(IRange range)
        {
            // Border widths come from the grid Style, or from CellStyle when Style is null. A
            // missing or empty width counts as 0, which maps to no line.
            var style = _grid.Style ?? _grid.CellStyle;
            string left = style?["border-left-width"];
            BorderLineStyle borderLeft = GetBorderStyle(double.Parse(string.IsNullOrEmpty(left) ? "0" : left));
            string right = style?["border-right-width"];
            BorderLineStyle borderRight = GetBorderStyle(double.Parse(string.IsNullOrEmpty(right) ? "0" : right));
            string top = style?["border-top-width"];
            BorderLineStyle borderTop = GetBorderStyle(double.Parse(string.IsNullOrEmpty(top) ? "0" : top));
            string bottom = style?["border-bottom-width"];
            BorderLineStyle borderBottom = GetBorderStyle(double.Parse(string.IsNullOrEmpty(bottom) ? "0" : bottom));
            // One border colour is shared by all four edges, and only its red, green and blue
            // parts are used.
            C1Color borderColor = style?.BorderColor;

            if (!borderLeft.Equals(BorderLineStyle.None))
            {
                range.Borders[BordersIndex.EdgeLeft].LineStyle = BorderLineStyle.MediumDashDotDot;
                if (borderColor != null)
                {
                    range.Borders[BordersIndex.EdgeLeft].Color = System.Drawing.Color.FromArgb((int)borderColor.R, (int)borderColor.G, (int)borderColor.B);
                }
            }

            if (!borderRight.Equals(BorderLineStyle.None))
            {
                range.Borders[BordersIndex.EdgeRight].LineStyle = borderRight;
                if (borderColor != null)
                {
                    range.Borders[BordersIndex.EdgeRight].Color = System.Drawing.Color.FromArgb((int)borderColor.R, (int)borderColor.G, (int)borderColor.B);
                }
            }

            if (!borderTop.Equals(BorderLineStyle.None))
            {
                range.Borders[BordersIndex.EdgeTop].LineStyle = borderTop;
                if (borderColor != null)
                {
                    range.Borders[BordersIndex.EdgeTop].Color = System.Drawing.Color.FromArgb((int)borderColor.R, (int)borderColor.G, (int)borderColor.B);
                }
            }

            if (!borderBottom.Equals(BorderLineStyle.None))
            {
                range.Borders[BordersIndex.EdgeBottom].LineStyle = borderBottom;
                if (borderColor != null)
                {
                    range.Borders[BordersIndex.EdgeBottom].Color = System.Drawing.Color.FromArgb((int)borderColor.R, (int)borderColor.G, (int)borderColor.B);
                }
            }
        }

        /// <summary>
        /// The switch compares the double against exact whole values. A width of 3 gives Double and
        /// 6 gives DashDotDot. A fractional width such as 1.5 matches no case and falls to the
        /// default, as does anything above 12.
        /// </summary>
        private BorderLineStyle GetBorderStyle(double thickness)
        {
            BorderLineStyle borderLineStyle;
            switch (thickness)
            {
                case 0:
                case 1:
                    {
                        borderLineStyle = BorderLineStyle.None;
                        break;
                    }
                case 2:
                case 3:
                case 4:
                    {
                        borderLineStyle = BorderLineStyle.Double;
                        break;
                    }
                case 5:
                case 6:
                case 7:
                    {
                        borderLineStyle = BorderLineStyle.DashDotDot;
                        break;
                    }
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    {
                        borderLineStyle = BorderLineStyle.SlantDashDot;
                        break;
                    }
                default:
                    {
                        borderLineStyle = BorderLineStyle.MediumDashDotDot;
                        break;
                    }
            }
            return borderLineStyle;
        }

        /// <summary>
        /// Apply cell background to the present cell being exported.
        /// </summary>
        /// <param name="range">The range to apply the cell background to.</param>
        /// <param name="row">The current row the range is in.</param>
        /// <param name="column">The current column the range is in.</param>
        /// <param name="gridRowBackground">The background color of the current row.</param>
        /// <param name="renderGradients">Whether gradient colors should be rendered in the export or not.</param>
        private void ApplyCellBackground(IRange range, GridRow row, GridColumn column, C1Color gridRowBackground,
            bool renderGradients)
        {
            // Borders are painted first. The fill then comes from the first available source: the
            // row background, then the column background, then the row style colour, then the
            // grid's CSS background image. Each colour is blended with the grid background before
            // use.
            PaintBorder(range);

            C1Color rowBackground = row.Background;
            C1Color columnBackground = column.Background;
            C1Color gridBackground = _grid.Background;
            string background = _grid.Style?["background-image"];

            if (rowBackground != null)
            {
                // The colour is blended with the grid background and applied with its alpha.
                // Returning here stops the column and grid sources from overriding a row colour.
                rowBackground.BlendWithAlpha(gridBackground).GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Interior.Color = System.Drawing.Color.FromArgb(
                    (int)a,
                    (int)r,
                    (int)g,
                    (int)b);
                return;
            }

            if (columnBackground != null)
            {
                columnBackground.BlendWithAlpha(gridBackground).GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Interior.Color = System.Drawing.Color.FromArgb(
                    (int)a,
                    (int)r,
                    (int)g,
                    (int)b);
                return;
            }

            if (gridRowBackground != null || background != null)
            {
                byte a, r, g, b;
                // A row style colour is used only when the grid has no background image. Once an
                // image is set, the gradient below takes the place of that colour.
                if (string.IsNullOrEmpty(background))
                {
                    gridRowBackground.BlendWithAlpha(gridBackground).GetArgb(out a, out r, out g, out b);
                    range.Interior.Color = System.Drawing.Color.FromArgb(
                        (int)a,
                        (int)r,
                        (int)g,
                        (int)b);
                    return;
                }
                
                // Gradients are only present on the colors. 
                C1StyleBackgroundImage computedBackgroundImage = C1StyleBackgroundImage.Parse(background);
        
                if (computedBackgroundImage is C1StyleLinearGradient linearGradient)
                {
                    PaintGradient(linearGradient, range, renderGradients);
                    return;
                }
                if (computedBackgroundImage is C1StyleRadialGradient radialGradient)
                {
                    PaintGradient(radialGradient, range);
                }
            }
        }

        /// <summary>
        /// Apply cell foreground to the present cell being exported.
        /// </summary>
        /// <param name="range">The range to apply the cell foreground to.</param>
        /// <param name="row">The current row the range is in.</param>
        /// <param name="column">The current column the range is in.</param>
        /// <param name="gridRowForeground">The foreground color of the current row.</param>
        private void ApplyCellForeground(IRange range, GridRow row, GridColumn column, C1Color gridRowForeground)
        {
            // Text colour follows the same order as the background: row, then column, then row
            // style, then grid foreground. Each is blended with the grid foreground, except the
            // grid foreground itself, which is used directly.
            C1Color rowForeground = row.Foreground;
            C1Color columnForeground = column.Foreground;
            C1Color gridForeground = _grid.Foreground;

            if (rowForeground != null)
            {
                rowForeground.BlendWithAlpha(gridForeground).GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Font.Color= System.Drawing.Color.FromArgb(
                    (int)a,
                    (int)r,
                    (int)g,
                    (int)b);
                return;
            }

            if (columnForeground != null)
            {
                columnForeground.BlendWithAlpha(gridForeground).GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Font.Color = System.Drawing.Color.FromArgb(
                    (int)a,
                    (int)r,
                    (int)g,
                    (int)b
                    );
                return;
            }

            if (gridRowForeground != null)
            {
                gridRowForeground.BlendWithAlpha(gridForeground).GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Font.Color = System.Drawing.Color.FromArgb(
                    (int)a,
                    (int)r,
                    (int)g,
                    (int)b);
                return;
            }

            if (gridForeground != null)
            {
                gridForeground.GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Font.Color = System.Drawing.Color.FromArgb(
                                (int)a,
                                (int)r,
                                (int)g,
                                (int)b);
                return;
            }
        }

        /// <summary>
        /// Apply background to the column header cell.
        /// </summary>
        /// <param name="range">The range to apply the cell background to.</param>
        /// <param name="column">The current column the range is in.</param>
        /// <param name="renderGradients">Whether gradient colors should be rendered in the export or not.</param>
        private void ApplyColumnHeaderBackground(IRange range, GridColumn column, bool renderGradients)
        {
            // Column header fill order: the column's HeaderBackground, then the header style
            // colour, ColumnHeaderBackground or header background image, and finally the grid
            // background colour or image.
            PaintBorder(range);
            var columnHeaderStyle = _grid.ActualColumnHeaderStyle;
            C1Color columnHeaderBackgroundColor = columnHeaderStyle?.GetBackground();
            C1Color backgroundColor = columnHeaderBackgroundColor ?? _grid.ColumnHeaderBackground;
            string computedColumnHeaderBackground = columnHeaderStyle?["background-image"];
            C1Color columnBackground = column.HeaderBackground;
            C1Color gridBackground = _grid.Background;
            string gridComputedBackground = _grid.Style?["background-image"];

            if (columnBackground != null)
            {
                columnBackground.BlendWithAlpha(gridBackground).GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Interior.Color = System.Drawing.Color.FromArgb(
                    (int)a,
                    (int)r,
                    (int)g,
                    (int)b);
                return;
            }
            // Once a header style colour or image exists, this block always returns. A header
            // image that is neither linear nor radial therefore leaves the cell unfilled, and the
            // grid fallback is not reached.
            if (backgroundColor != null || computedColumnHeaderBackground != null)
            {
                byte a, r, g, b;
                if (string.IsNullOrEmpty(computedColumnHeaderBackground))
                {
                    backgroundColor.BlendWithAlpha(gridBackground).GetArgb(out a, out r, out g, out b);
                    range.Interior.Color = System.Drawing.Color.FromArgb(
                        (int)a,
                        (int)r,
                        (int)g,
                        (int)b);
                    return;
                }
                
                C1StyleBackgroundImage computedBackgroundImage = C1StyleBackgroundImage.Parse(computedColumnHeaderBackground);
        
                if (computedBackgroundImage is C1StyleLinearGradient linearGradient)
                {
                    PaintGradient(linearGradient, range, renderGradients);
                    return;
                }
                if (computedBackgroundImage is C1StyleRadialGradient radialGradient)
                {
                    PaintGradient(radialGradient, range);
                }
                return;
            }
            
            if (gridBackground != null || gridComputedBackground != null)
            {
                byte a, r, g, b;
                if (string.IsNullOrEmpty(gridComputedBackground))
                {
                    gridBackground.GetArgb(out a, out r, out g, out b);
                    range.Interior.Color = System.Drawing.Color.FromArgb(
                        (int)a,
                        (int)r,
                        (int)g,
                        (int)b);
                    return;
                }

                // Gradients are only present on the colors. 
                C1StyleBackgroundImage computedBackgroundImage = C1StyleBackgroundImage.Parse(gridComputedBackground);

                if (computedBackgroundImage is C1StyleLinearGradient linearGradient)
                {
                    PaintGradient(linearGradient, range, renderGradients);
                    return;
                }

                if (computedBackgroundImage is C1StyleRadialGradient radialGradient)
                {
                    PaintGradient(radialGradient, range);
                }
            }
        }

        /// <summary>
        /// Apply foreground to the column header cell.
        /// </summary>
        /// <param name="range">The range to apply the cell foreground to.</param>
        /// <param name="column">The current column the range is in.</param>
        private void ApplyColumnHeaderForeground(IRange range, GridColumn column)
        {
            // For header text the header style or ColumnHeaderForeground comes before the column's
            // own HeaderForeground, which is the reverse of the background order above.
            var columnHeaderStyle = _grid.ActualColumnHeaderStyle;
            C1Color columnHeaderForegroundColor = columnHeaderStyle?.GetForeground();
            C1Color foregroundColor = columnHeaderForegroundColor ?? _grid.ColumnHeaderForeground;
            C1Color columnForeground = column.HeaderForeground;
            C1Color gridForeground = _grid.Foreground;

            if (foregroundColor != null)
            {
                foregroundColor.BlendWithAlpha(gridForeground).GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Font.Color = System.Drawing.Color.FromArgb(
                    (int)a,
                    (int)r,
                    (int)g,
                    (int)b);
                return;
            }

            if (columnForeground != null)
            {
                columnForeground.BlendWithAlpha(gridForeground).GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Font.Color = System.Drawing.Color.FromArgb(
                    (int)a,
                    (int)r,
                    (int)g,
                    (int)b);
                return;
            }

            if (gridForeground != null)
            {
                gridForeground.GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Font.Color = System.Drawing.Color.FromArgb(
                                (int)a,
                                (int)r,
                                (int)g,
                                (int)b);
                return;
            }
        }

        /// <summary>
        /// Apply the background of the row header cell.
        /// </summary>
        /// <param name="range">The range to apply the background to.</param>
        /// <param name="row">The current row the range is in.</param>
        /// <param name="renderGradients">Whether gradient colors should be rendered in the export or not.</param>
        private void ApplyRowHeaderBackground(IRange range, GridRow row, bool renderGradients)
        {
            // Row header fill order: the row's HeaderBackground, then the row header style colour,
            // RowHeaderBackground or image, then the grid background. A null row, as passed for
            // group rows, skips the per-row step.
            PaintBorder(range);
            var rowHeaderStyle = _grid.ActualRowHeaderStyle;
            C1Color rowHeaderBackgroundColor = rowHeaderStyle?.GetBackground();
            C1Color backgroundColor = rowHeaderBackgroundColor ?? _grid.RowHeaderBackground;
            string rowHeaderComputedBackground = rowHeaderStyle?["background-image"];
            C1Color rowBackground = row?.HeaderBackground;
            C1Color gridBackground = _grid.Background;
            string gridComputedBackground = _grid.Style?["background-image"];

            if (rowBackground != null)
            {
                rowBackground.BlendWithAlpha(gridBackground).GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Interior.Color = System.Drawing.Color.FromArgb(
                    (int)a,
                    (int)r,
                    (int)g,
                    (int)b);
                return;
            }

            if (backgroundColor != null || rowHeaderComputedBackground != null)
            {
                byte a, r, g, b;
                if (string.IsNullOrEmpty(rowHeaderComputedBackground))
                {
                    backgroundColor.BlendWithAlpha(gridBackground).GetArgb(out a, out r, out g, out b);
                    range.Interior.Color = System.Drawing.Color.FromArgb(
                        (int)a,
                        (int)r,
                        (int)g,
                        (int)b);
                    return;
                }

                // Gradients are only present on the colors. 
                C1StyleBackgroundImage computedBackgroundImage = C1StyleBackgroundImage.Parse(rowHeaderComputedBackground);

                if (computedBackgroundImage is C1StyleLinearGradient linearGradient)
                {
                    PaintGradient(linearGradient, range, renderGradients);
                    return;
                }
                if (computedBackgroundImage is C1StyleRadialGradient radialGradient)
                {
                    PaintGradient(radialGradient, range);
                }
                return;
            }

            if (gridBackground != null || gridComputedBackground != null)
            {
                byte a, r, g, b;
                if (string.IsNullOrEmpty(gridComputedBackground))
                {
                    gridBackground.GetArgb(out a, out r, out g, out b);
                    range.Interior.Color = System.Drawing.Color.FromArgb(
                        (int)a,
                        (int)r,
                        (int)g,
                        (int)b);
                    return;
                }
                // Gradients are only present on the colors. 
                C1StyleBackgroundImage computedBackgroundImage = C1StyleBackgroundImage.Parse(gridComputedBackground);

                if (computedBackgroundImage is C1StyleLinearGradient linearGradient)
                {
                    PaintGradient(linearGradient, range, renderGradients);
                    return;
                }

                if (computedBackgroundImage is C1StyleRadialGradient radialGradient)
                {
                    PaintGradient(radialGradient, range);
                }
            }
        }

        /// <summary>
        /// Apply the foreground of the row header cell.
        /// </summary>
        /// <param name="range">The range to apply the foreground to.</param>
        /// <param name="row">The current row the range is in.</param>
        private void ApplyRowHeaderForeground(IRange range, GridRow row)
        {
            // For row header text the header style or RowHeaderForeground comes before the row's
            // own HeaderForeground, and a null row simply skips that step.
            var rowHeaderStyle = _grid.ActualRowHeaderStyle;
            C1Color rowHeaderForegroundColor = rowHeaderStyle?.GetForeground();
            C1Color foregroundColor = rowHeaderForegroundColor ?? _grid.RowHeaderForeground;
            C1Color rowForeground = row?.HeaderForeground;
            C1Color gridForeground = _grid.Foreground;

            if (foregroundColor != null)
            {
                foregroundColor.BlendWithAlpha(gridForeground).GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Font.Color = System.Drawing.Color.FromArgb(
                    (int)a,
                    (int)r,
                    (int)g,
                    (int)b);
                return;
            }

            if (rowForeground != null)
            {
                rowForeground.BlendWithAlpha(gridForeground).GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Font.Color = System.Drawing.Color.FromArgb(
                    (int)a,
                    (int)r,
                    (int)g,
                    (int)b);
                return;
            }

            if (gridForeground != null)
            {
                gridForeground.GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Font.Color = System.Drawing.Color.FromArgb(
                                (int)a,
                                (int)r,
                                (int)g,
                                (int)b);
                return;
            }
        }

        /// <summary>
        /// Apply background to the upper left cell header.
        /// </summary>
        /// <param name="range">The range to apply background to.</param>
        /// <param name="renderGradients">Whether gradient colors should be rendered in the export or not.</param>
        private void ApplyTopLeftHeaderBackground(IRange range, bool renderGradients)
        {
            // The corner block follows the row header fill order without the per-row step. It uses
            // the row header style, so it matches the row headers beneath it.
            PaintBorder(range);

            var rowHeaderStyle = _grid.ActualRowHeaderStyle;
            C1Color rowHeaderBackgroundColor = rowHeaderStyle?.GetBackground();
            C1Color backgroundColor = rowHeaderBackgroundColor ?? _grid.RowHeaderBackground;
            string rowHeaderComputedBackground = rowHeaderStyle?["background-image"];
            C1Color gridBackground = _grid.Background;
            string gridComputedBackground = _grid.Style?["background-image"];

            if (backgroundColor != null || rowHeaderComputedBackground != null)
            {
                byte a, r, g, b;
                if (string.IsNullOrEmpty(rowHeaderComputedBackground))
                {
                    backgroundColor.BlendWithAlpha(gridBackground).GetArgb(out a, out r, out g, out b);
                    range.Interior.Color = System.Drawing.Color.FromArgb(
                        (int)a,
                        (int)r,
                        (int)g,
                        (int)b);
                    return;
                }

                // Gradients are only present on the colors. 
                C1StyleBackgroundImage computedBackgroundImage = C1StyleBackgroundImage.Parse(rowHeaderComputedBackground);

                if (computedBackgroundImage is C1StyleLinearGradient linearGradient)
                {
                    PaintGradient(linearGradient, range, renderGradients);
                    return;
                }
                if (computedBackgroundImage is C1StyleRadialGradient radialGradient)
                {
                    PaintGradient(radialGradient, range);
                }
                return;
            }

            if (gridBackground != null || gridComputedBackground != null)
            {
                byte a, r, g, b;
                if (string.IsNullOrEmpty(gridComputedBackground))
                {
                    gridBackground.GetArgb(out a, out r, out g, out b);
                    range.Interior.Color = System.Drawing.Color.FromArgb(
                        (int)a,
                        (int)r,
                        (int)g,
                        (int)b);
                    return;
                }
                // Gradients are only present on the colors. 
                C1StyleBackgroundImage computedBackgroundImage = C1StyleBackgroundImage.Parse(gridComputedBackground);

                if (computedBackgroundImage is C1StyleLinearGradient linearGradient)
                {
                    PaintGradient(linearGradient, range, renderGradients);
                    return;
                }

                if (computedBackgroundImage is C1StyleRadialGradient radialGradient)
                {
                    PaintGradient(radialGradient, range);
                }
            }
        }

        /// <summary>
        /// Apply the background of the group row.
        /// </summary>
        /// <param name="range">The range to apply the background to.</param>
        /// <param name="renderGradients">Whether gradient colors should be rendered in the export or not.</param>
        private void ApplyGroupRowBackground(IRange range, bool renderGradients)
        {
            // The group style colour is used, falling back to the grid background. Any gradient is
            // taken from the grid's own background image, not from the group style.
            PaintBorder(range);

            var rowGroupStyle = _grid.ActualGroupRowStyle;
            C1Color rowHeaderBackgroundColor = rowGroupStyle?.GetBackground();
            C1Color backgroundColor = rowHeaderBackgroundColor ?? _grid.Background;
            C1Color gridBackground = _grid.Background;
            string gridComputedBackground = _grid.Style?["background-image"];

            if (backgroundColor != null || gridComputedBackground != null)
            {
                byte a, r, g, b;
                if (string.IsNullOrEmpty(gridComputedBackground))
                {
                    backgroundColor.BlendWithAlpha(gridBackground).GetArgb(out a, out r, out g, out b);
                    range.Interior.Color = System.Drawing.Color.FromArgb(
                        (int)a,
                        (int)r,
                        (int)g,
                        (int)b);
                    return;
                }
                // Gradients are only present on the colors. 
                C1StyleBackgroundImage computedBackgroundImage = C1StyleBackgroundImage.Parse(gridComputedBackground);

                if (computedBackgroundImage is C1StyleLinearGradient linearGradient)
                {
                    PaintGradient(linearGradient, range, renderGradients);
                    return;
                }

                if (computedBackgroundImage is C1StyleRadialGradient radialGradient)
                {
                    PaintGradient(radialGradient, range);
                }
            }
        }

        /// <summary>
        /// Apply the foreground of the group row.
        /// </summary>
        /// <param name="range">The range to apply the foreground to.</param>
        private void ApplyGroupRowForeground(IRange range)
        {
            // Group row text uses the group style foreground blended with the grid foreground, and
            // falls back to the plain grid foreground.
            var rowGroupStyle = _grid.ActualGroupRowStyle;
            C1Color foregroundColor = rowGroupStyle?.GetForeground();
            C1Color gridForeground = _grid.Foreground;

            if (foregroundColor != null)
            {
                foregroundColor.BlendWithAlpha(gridForeground).GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Font.Color = System.Drawing.Color.FromArgb(
                    (int)a,
                    (int)r,
                    (int)g,
                    (int)b);
                return;
            }

            if (gridForeground != null)
            {
                gridForeground.GetArgb(out byte a, out byte r, out byte g, out byte b);
                range.Font.Color = System.Drawing.Color.FromArgb(
                                (int)a,
                                (int)r,
                                (int)g,
                                (int)b);
                return;
            }
        }

        /// <summary>
        /// Check if row needs to be skipped for the export.
        /// </summary>
        /// <param name="row">The row we are evaluating.</param>
        /// <param name="visibleOnly">Whether visible rows should only be exported.</param>
        /// <param name="rowRange">The row range needed for skipping.</param>
        /// <param name="selectedRowsOnly">Whether selected rows only should be exported.</param>
        /// <param name="selectionRow1">The first selected row.</param>
        /// <param name="selectionRow2">The last selected row.</param>
        /// <param name="excludeRowsRange">Whether to exclude the range.</param>
        private bool ShouldSkipRow(GridRow row, bool visibleOnly, bool excludeRowsRange, C1OrderedSet rowRange, bool selectedRowsOnly, int selectionRow1, int selectionRow2)
        {
            return ShouldSkip(row.Index, row.IsVisible, visibleOnly, excludeRowsRange, rowRange, selectedRowsOnly, selectionRow1, selectionRow2);
        }

        /// <summary>
        /// Check if column needs to be skipped for the export.
        /// </summary>
        /// <param name="col">The column we are evaluating.</param>
        /// <param name="visibleOnly">Whether visible columns should only be exported.</param>
        /// <param name="colRange">The column range needed for skipping.</param>
        /// <param name="selectedColumnsOnly">Whether selected columns only should be exported.</param>
        /// <param name="selectionCol1">The first selected column.</param>
        /// <param name="selectionCol2">The last selected column.</param>
        /// <param name="excludeColumnsRange">Whether to exclude the range.</param>
        private bool ShouldSkipCol(GridColumn col, bool visibleOnly, bool excludeColumnsRange, C1OrderedSet colRange, bool selectedColumnsOnly, int selectionCol1, int selectionCol2)
        {
            return ShouldSkip(col.Index, col.IsVisible, visibleOnly, excludeColumnsRange, colRange, selectedColumnsOnly, selectionCol1, selectionCol2);
        }

        /// <summary>
        /// Check if row/column needs to be skipped for the export.
        /// </summary>
        /// <param name="index">The index of the row/column we are evaluating.</param>
        /// <param name="isVisible">Whether the row/column is visible.</param>
        /// <param name="visibleOnly">Whether visible rows/columns should only be exported.</param>
        /// <param name="range">The row/column range needed for skipping.</param>
        /// <param name="selectedOnly">Whether selected rows/columns only should be exported.</param>
        /// <param name="selection1">The first selected row/column.</param>
        /// <param name="selection2">The last selected row/column.</param>
        /// <param name="excludeRange">Whether to exclude the range.</param>
        private bool ShouldSkip(int index, bool isVisible, bool visibleOnly, bool excludeRange, C1OrderedSet range, bool selectedOnly, int selection1, int selection2)
        {
            // Checks run in order: visibility, then selection, then range. A hidden index is
            // skipped under VisibleOnly before anything else is checked.
            if (visibleOnly && !isVisible)
            {
                return true;
            }
            if (selectedOnly)
            {
                // incorrect selection or the range is invalid
                if (selection1 == -1 || selection2 == -1)
                {
                    return true;
                }

                if (index < selection1 || index > selection2)
                {
                    return true;
                }
            }
            // Exclude mode drops indexes in the set, and include mode drops indexes outside it.
            // With the set {2, 3}, index 4 is skipped in include mode and kept in exclude mode. An
            // empty set filters nothing.
            if (excludeRange && (range.Count > 0) && range.Contains(index))
            {
                return true;
            }
            if (!excludeRange && (range.Count > 0) && !range.Contains(index))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check if the entire row is empty.
        /// </summary>
        /// <param name="row">The row we are evaluating.</param>
        /// <param name="colStart">The column where the evaluation starts.</param>
        /// <param name="colCount">The column where the evaluation ends.</param>
        /// <param name="excludeColumnsRange">Whether to exclude a range.</param>
        /// <param name="colRange">The range of the columns to consider.</param>
        /// <param name="selectedColumnsOnly">Whether to export selected columns only.</param>
        /// <param name="selectionCol1">The starting column for the selection.</param>
        /// <param name="selectionCol2">The last column for the selection.</param>
        private bool IsRowEmpty(int row, int colStart, int colCount, bool excludeColumnsRange, C1OrderedSet colRange, bool selectedColumnsOnly, int selectionCol1, int selectionCol2)
        {
            // A row counts as empty when every considered cell is null or has empty ToString()
            // text. A cell holding only spaces counts as filled.
            var emptyRow = true;
            for (var col = colStart; col < colCount; col++)
            {
                // The range test mirrors ShouldSkip, but visibility is not checked, so hidden
                // columns with values still make a row non-empty.
                if (colRange.Count > 0 && (excludeColumnsRange && colRange.Contains(col) || !excludeColumnsRange && !colRange.Contains(col)))
                {
                    continue;
                }
                // Unlike ShouldSkip, an invalid selection excludes no columns here; every column
                // that passes the range test is checked.
                if (selectedColumnsOnly && selectionCol1 != -1 && selectionCol2 != -1 && (col < selectionCol1 || col > selectionCol2))
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(_grid.Cells[row, col]?.ToString()))
                {
                    emptyRow = false;
                    break;
                }
            }

            return emptyRow;
        }

        private async Task AddImageToSheet(string imageValue, IWorksheet sheet, int sheetRow, int sheetCol)
        {
            // Adds images based on the value (download if necessary)
            IRange columns = sheet.Columns;
            // Pictures are placed in pixel coordinates, so the offset is the sum of the widths of
            // earlier sheet columns and the heights of earlier sheet rows. The rows above and the
            // columns to the left already have their sizes, because rows are written top to bottom
            // and cells left to right.
            double xPos = 0;
            for (int col = 0; col < sheetCol; col++)
            {
                xPos += columns[col].ColumnWidthInPixel;
            }

            IRange rows = sheet.Rows;
            double yPos = 0;
            for (int row = 0; row < sheetRow; row++)
            {
                yPos += rows[row].RowHeightInPixel;
            }

            var width = columns[sheetCol].ColumnWidthInPixel;
            var height = rows[sheetRow].RowHeightInPixel;

            // Any non-finite offset or size stops the method before a picture is added. The cell
            // value was not written either, so the cell stays empty.
            if (double.IsNaN(xPos) || double.IsInfinity(xPos) || double.IsNaN(yPos) || 
                double.IsInfinity(yPos) || double.IsNaN(width) || double.IsInfinity(width) || 
                double.IsNaN(height) || double.IsInfinity(height))
            {
                return;
            }
            // Convert.ToInt32 rounds, so a width or height below 0.5 pixels counts as zero and no
            // picture is added.
            if (Convert.ToInt32(width) == 0)
            {
                return;
            }
            if (Convert.ToInt32(height) == 0)
            {
                return;
            }
            
            Rectangle rectangle = new Rectangle(Convert.ToInt32(xPos), Convert.ToInt32(yPos),
                Convert.ToInt32(width), Convert.ToInt32(height));

            Image image;
            // A cached image is reused without checking the file or URL again.
            if (imagesDownloaded.ContainsKey(imageValue))
            {
                image = imagesDownloaded[imageValue];
            }
            else
            {
                // Load the image from a local file or download it
                if (File.Exists(imageValue))
                {
                    image = Image.FromFile(imageValue);
                }
                else {
                    using (WebClient webClient = new WebClient())
                    {
                        // The stream must stay open for the lifetime of the image
                        MemoryStream mStream = new MemoryStream(webClient.DownloadData(imageValue));
                        image = Image.FromStream(mStream);
                    }
                }
                // The image is cached only after a successful load, so a failed value is tried
                // again on its next cell.
                imagesDownloaded.Add(imageValue, image);
            }

            // Every image is encoded again as JPEG at quality 75, whatever its source format. JPEG
            // has no alpha channel, so transparency is not kept.
            using (MemoryStream imageStream = new MemoryStream())
            {
                // Convert to jpeg with a sensible compression
                ImageCodecInfo jpgEncoder = GetEncoderInfo("image/jpeg");
                // Create an Encoder object based on the GUID
                // for the Quality parameter category.
                System.Drawing.Imaging.Encoder encoder = System.Drawing.Imaging.Encoder.Quality;
                // Create an EncoderParameters object.
                // An EncoderParameters object has an array of EncoderParameter
                // objects. In this case, there is only one
                // EncoderParameter object in the array.
                EncoderParameters encoderParams = new EncoderParameters(1);
                EncoderParameter qualityParam = new EncoderParameter(encoder, 75L);
                encoderParams.Param[0] = qualityParam;
                image.Save(imageStream, jpgEncoder, encoderParams);
                imageStream.Position = 0;

                // The bytes are written as jpeg, so the picture type is jpeg.
                ImageType pictureType = ImageType.JPG;
                
                // The picture is scaled to the cell height and centred across the cell width.
                Rectangle imageSize = GetImageSize(rectangle, image);

                sheet.Shapes.AddPictureInPixel(imageStream, pictureType, imageSize.X, imageSize.Y, imageSize.Width, imageSize.Height);
            }
        }
        
        /// <summary>
        /// The scale is the whole-number ratio of image height to cell height, and never less than
        /// 1. A 200x100 image in a 60x20 cell gives scale 5, size 40x20, and x offset 30 - 20 = 10.
        /// Because of integer division, a 30-pixel-high image in a 20-pixel-high cell keeps scale 1
        /// and overflows the cell.
        /// </summary>
        public Rectangle GetImageSize(Rectangle refRectangle, Image image)
        {
            int scale = Math.Max(1, image.Height / refRectangle.Height);

            int width = image.Width / scale;
            int height = image.Height / scale;

            return new Rectangle(refRectangle.X + (refRectangle.Width / 2 - width / 2), refRectangle.Y, width, height);
        }

        /// <summary>
        /// Returns the first installed encoder whose MIME type matches exactly, or null when there
        /// is none.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            // Get image codecs for all image formats
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();

            // Find the correct image codec
            for (int i = 0; i < codecs.Length; i++)
            {
                if (codecs[i].MimeType == mimeType)
                {
                    return codecs[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Counts how many of the first freezeCount indexes are still exported after filtering. For
        /// example, 4 frozen gives {0,1,2,3}. Hidden {1} leaves {0,2,3}, an include range {0,2,5}
        /// leaves {0,2}, and a selection from 2 to 6 leaves {2}, so the result is 1.
        /// </summary>
        private int GetFreezeRange(int freezeCount, bool excludeRange, C1OrderedSet range,
            bool selectedOnly, int selection1, int selection2, C1OrderedSet visibilitySkipRange)
        {
            C1OrderedSet freezes = new C1OrderedSet();
            freezes.AddRange(0, freezeCount - 1);

            var onlyVisibilitySkipIndex = freezes.Intersect(visibilitySkipRange).ToList();
            // Remove the unneeded invisible indexes
            if (onlyVisibilitySkipIndex.Count > 0)
            {
                var i = 0;
                // The index advances only when nothing is removed, because removing an item moves
                // the following ones down one place. The later loops use the same pattern.
                while (i < freezes.Count)
                {
                    var col = freezes[i];
                    if (onlyVisibilitySkipIndex.Contains(col))
                    {
                        freezes.Remove(col);
                    }
                    else
                    {
                        i++;
                    }
                }
            }

            if (range.Count > 0)
            {
                // In include mode the kept indexes are those in both the range and the frozen set.
                // In exclude mode they are the frozen indexes outside the range.
                var rangeIndices = range.Intersect(freezes);
                if (excludeRange)
                {
                    rangeIndices = freezes.Where(index => !range.Contains(index));
                }

                var i = 0;
                while (i < freezes.Count)
                {
                    var col = freezes[i];
                    if (!rangeIndices.Contains(col))
                    {
                        freezes.Remove(col);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            // With a valid selection, only frozen indexes inside the selection bounds are kept.
            if (selectedOnly && selection1 != -1 && selection2 != -1)
            {
                C1OrderedSet selectionRange = new C1OrderedSet();
                selectionRange.AddRange(selection1, selection2);
                var selectionIntersection = freezes.Intersect(selectionRange);

                var i = 0;
                while (i < freezes.Count)
                {
                    var col = freezes[i];
                    if (!selectionIntersection.Contains(col))
                    {
                        freezes.Remove(col);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            // Only the selection should be exported but there is no valid selection
            else if (selectedOnly)
            {
                return 0;
            }

            return freezes.Count;
        }

        /// <summary>
        /// Get the rendered column count inside the selection.
        /// </summary>
        /// <param name="sheetRowIndex">The sheet row index to evaluate.</param>
        /// <param name="saveColumnHeaders">Whether the column headers should be saved to the export.</param>
        /// <param name="saveRowHeaders">Whether the row headers should be saved to the export.</param>
        /// <param name="excludeColumnsRange">Do we exclude the range the user wants.</param>
        /// <param name="selectedColumnsOnly">Do we export the selected range</param>
        /// <param name="isSelectionNull">Whether the selection is null.</param>
        /// <param name="columnCount">Number of columns the grid has.</param>
        /// <param name="selectionCol1">The starting column for the selection.</param>
        /// <param name="selectionCol2">The last column for the selection.</param>
        /// <param name="colRange">The range the user wants to export.</param>
        private int GetRenderedColCount(int sheetRowIndex, bool saveColumnHeaders, bool saveRowHeaders, bool excludeColumnsRange, bool selectedColumnsOnly, bool isSelectionNull, int columnCount, int selectionCol1, int selectionCol2, C1OrderedSet colRange)
        {
            // Returns a zero-based last column index, not a count. Five data columns and one row
            // header column give 5 + 1 - 1 = 5, which is the last sheet column. -1 means no
            // columns are rendered.
            int colCount = (columnCount + (saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0)) - 1;
            if (colRange.Count > 0)
            {
                // Exclude mode removes the range size from the full width. Include mode keeps only
                // the range size; an include range {1, 3} with one row header column gives 2 - 1 +
                // 1 = 2.
                if (excludeColumnsRange)
                {
                    colCount -= colRange.Count;
                }
                else
                {
                    colCount = colRange.Count - 1;
                    colCount += (saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0);
                }
            }
            // With a range and a valid selection, the width is the number of selected columns that
            // the range keeps, minus 1. If that number is out of bounds, -1 is returned.
            if (selectedColumnsOnly && !isSelectionNull && colRange.Count > 0)
            {
                C1OrderedSet selectionSet = new C1OrderedSet();
                selectionSet.AddRange(selectionCol1, selectionCol2);
                var intersection = colRange.Intersect(selectionSet).Count() - 1;
                if(excludeColumnsRange)
                {
                    intersection = selectionSet.Where(index => !colRange.Contains(index)).Count() - 1;
                }
                if (intersection >= 0 && intersection <= colCount)
                {
                    colCount = intersection;
                    colCount += (saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0);
                }
                else
                {
                    colCount = -1;
                }
            }
            else if (selectedColumnsOnly && !isSelectionNull && colRange.Count == 0)
            {
                colCount = (selectionCol2 - selectionCol1);
                colCount += (saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0);
            }
            else if (selectedColumnsOnly && isSelectionNull && selectedColumnsOnly)
            {
                colCount = -1;
            }

            return colCount;
        }

        /// <summary>
        /// Gets the address of the sheet range e.g F3, so the address is always written in the same order.
        /// </summary>
        public string GetSheetRangeAddress(string address)
        {
            // Dollar signs are removed and the text before the colon is kept, so "$C:$C" becomes
            // "C". An address with no colon makes IndexOf return -1, and Substring then throws.
            string str = address.Replace("$", "");
            return str.Substring(0, str.IndexOf(':'));
        }

        /// <summary>
        /// Save a grid cell merged range to the sheet.
        /// </summary>
        /// <param name="rowIndex">The index of this cell's row.</param>
        /// <param name="columnIndex">The index of this cell's column</param>
        /// <param name="sheet">The sheet the range is getting saved to.</param>
        /// <param name="cellType">The cell type.</param>
        /// <param name="saveColumnHeaders">Whether the column headers are enabled.</param>
        /// <param name="saveRowHeaders">Whether the row headers are enabled.</param>
        private IRange SaveMergedRange(int rowIndex, int columnIndex, IWorksheet sheet, GridCellType cellType, 
            bool saveColumnHeaders, bool saveRowHeaders)
        {
            // The merge manager returns the range that contains this cell. A merge is written when
            // the cell lies in the first row or first column of that range and the range spans
            // more than one cell.
            GridCellRange mergedRange  = _grid.MergeManager.GetMergedRange(cellType, new GridCellRange(rowIndex, columnIndex));
            if (rowIndex == mergedRange.Row || columnIndex == mergedRange.Column)
            {
                var colSpan = mergedRange.Column2 - mergedRange.Column;
                var rowSpan = mergedRange.Row2 - mergedRange.Row;

                if (colSpan > 0 || rowSpan > 0)
                {
                    // Adding the header row count plus 1 turns zero-based grid rows into sheet row
                    // numbers below the headers. With one header row, one row header column and
                    // merged rows 2 to 3 and columns 0 to 1, the address is "B4:C5".
                    var sheetRow = saveColumnHeaders ? _grid.ColumnHeaders.Rows.Count + 1 : 1;
                    var sheetCol1 = saveRowHeaders ? _grid.RowHeaders.Columns.Count : 0;

                    // Column addresses come in the $A:$A format, so they are converted
                    // to plain column letters to build an A1 style range address.
                    var firstColAddress = GetSheetRangeAddress(sheet.Columns[mergedRange.Column + sheetCol1].Address);
                    var secondColAddress = GetSheetRangeAddress(sheet.Columns[mergedRange.Column2 + sheetCol1].Address);
                    var sheetRangeAddress = $"{firstColAddress}{mergedRange.Row + sheetRow}:{secondColAddress}{mergedRange.Row2 + sheetRow}";

                    var range = sheet.Range[sheetRangeAddress];

                    // The range is merged as one block, and its content is centred vertically.
                    range.Merge(false);
                    // Merged cells center vertically
                    range.VerticalAlignment = VerticalAlignment.Center;

                    return range;
                }
            }

            return null;
        }

        /// <summary>
        /// Paints the radial gradient background.
        /// </summary>
        /// <param name="gradient">The radial gradient we are trying to paint.</param>
        /// <param name="range">The range to paint the gradient to.</param>
        private void PaintGradient(
            C1StyleRadialGradient gradient, IRange range)
        {
            // Radial gradients become a solid fill of their first stop's colour, using only its
            // red, green and blue parts.
            C1StyleGradientStop firstStop 
                = gradient.GradientStops.FirstOrDefault();
            C1Color firstStopColor = firstStop.Color;
            if (firstStopColor != null)
            {
                range.Interior.Color = System.Drawing.Color.FromArgb(
                    (int)firstStopColor.R,
                    (int)firstStopColor.G,
                    (int)firstStopColor.B);
            }
        }

        /// <summary>
        /// Paints the linear gradient background.
        /// </summary>
        /// <param name="gradient">The linear gradient we are trying to paint.</param>
        /// <param name="range">The range to paint the gradient to.</param>
        /// <param name="renderGradients">Whether gradient colors should be rendered in the export or not.</param>
        private void PaintGradient(
            C1StyleLinearGradient gradient, IRange range, bool renderGradients)
        {
            // When gradients are rendered, the stops are copied into a linear gradient fill.
            // Otherwise the fill falls back to the first stop's colour.
            if (renderGradients)
            {
                int i = 0;
                range.Interior.Pattern = Pattern.LinearGradient;
                // A stop without an offset is placed evenly by its position, i / (count - 1).
                // Three such stops land at 0, 0.5 and 1. Stop colours keep only their red, green
                // and blue parts.
                foreach (C1StyleGradientStop stop in gradient.GradientStops)
                {
                    (range.Interior.Gradient as ILinearGradient).ColorStops.Add(stop.Offset == null ? (double)i / (gradient.GradientStops.Count - 1) : stop.Offset.Value.Value).Color = System.Drawing.Color.FromArgb((int)stop.Color.R, (int)stop.Color.G, (int)stop.Color.B);
                    i++;
                }
                // Map the gradient direction to the Excel gradient angle
                switch (gradient.Direction.Kind)
                {
                    case C1StyleLinearGradientDirectionKind.ToTop:
                        (range.Interior.Gradient as ILinearGradient).Degree = 270;
                        break;
                    case C1StyleLinearGradientDirectionKind.ToTopRight:
                        (range.Interior.Gradient as ILinearGradient).Degree = 315;
                        break;
                    case C1StyleLinearGradientDirectionKind.ToRight:
                        (range.Interior.Gradient as ILinearGradient).Degree = 0;
                        break;
                    case C1StyleLinearGradientDirectionKind.ToBottomRight:
                        (range.Interior.Gradient as ILinearGradient).Degree = 45;
                        break;
                    case C1StyleLinearGradientDirectionKind.ToBottom:
                        (range.Interior.Gradient as ILinearGradient).Degree = 90;
                        break;
                    case C1StyleLinearGradientDirectionKind.ToBottomLeft:
                        (range.Interior.Gradient as ILinearGradient).Degree = 135;
                        break;
                    case C1StyleLinearGradientDirectionKind.ToLeft:
                        (range.Interior.Gradient as ILinearGradient).Degree = 180;
                        break;
                    case C1StyleLinearGradientDirectionKind.ToTopLeft:
                        (range.Interior.Gradient as ILinearGradient).Degree = 225;
                        break;
                    case C1StyleLinearGradientDirectionKind.Angle:
                        (range.Interior.Gradient as ILinearGradient).Degree = gradient.Direction.Angle;
                        break;
                }
            }
            else {
                C1StyleGradientStop firstStop
                = gradient.GradientStops.FirstOrDefault();
                C1Color firstStopColor = firstStop.Color;
                if (firstStopColor != null)
                {
                    range.Interior.Color = System.Drawing.Color.FromArgb(
                        (int)firstStopColor.R,
                        (int)firstStopColor.G,
                        (int)firstStopColor.B);
                }
            }

        }

        private void SetHorizontalAlignment(IRange range, C1HorizontalAlignment horizontalAlignment)
        {
            // Only Left, Right and Center are mapped. Any other value leaves the range's current
            // horizontal alignment as it is.
            switch (horizontalAlignment)
            {
                case C1.Blazor.Core.C1HorizontalAlignment.Left:
                    range.HorizontalAlignment = HorizontalAlignment.Left;
                    break;
                case C1.Blazor.Core.C1HorizontalAlignment.Right:
                    range.HorizontalAlignment = HorizontalAlignment.Right;
                    break;
                case C1.Blazor.Core.C1HorizontalAlignment.Center:
                    range.HorizontalAlignment = HorizontalAlignment.Center;
                    break;
            }
        }
    }
}
