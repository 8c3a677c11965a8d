/*
 * Writes a grid's contents either to delimited text or to an xlsx workbook. The SaveGrid overloads
 * choose separators from the file format, or pass Excel output to SaveGridExcel. SaveGridExcel
 * builds or opens a workbook and calls SaveBookSheetWithName, which prepares the target sheet,
 * maps page settings, and temporarily changes the grid's highlight, add-new and freezing state
 * around SaveSheet. SaveSheet makes three passes over the grid: row heights and outline groups,
 * then column widths, then cell values, styles, images and merges, after which it sets frozen
 * panes. Every pass applies the same row-skip test, so grid rows and sheet rows stay aligned.
 * FileFlags bits choose rows, columns and cells in both the text and Excel paths, and both write
 * no data when selected rows and selected ranges are requested together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Drawing.Printing;
using GrapeCity.Documents.Excel;
using GrapeCity.Documents.Excel.Drawing;
using C1.Util;
using HorizontalAlignment = GrapeCity.Documents.Excel.HorizontalAlignment;

#pragma warning disable 1591

namespace C1.Win.FlexGrid
{
	internal class Exporter
	{
        /// <summary>
        /// Pixel width of one Excel indent level; used to turn an overlaid image's width into an
        /// IndentLevel, so a 40 pixel image gives 40 / 8 = 5 levels.
        /// </summary>
        private const int pixelsInIndent = 8;

		//--------------------------------------
		#region ** fields

		private C1FlexGridBase _grid;
		/// <summary>
		/// Row and column collections are taken from the grid once in the constructor, and every
		/// method reads rows and columns through them.
		/// </summary>
		private RowCollection _rows;
		private ColumnCollection _cols;

		#endregion

		//--------------------------------------
		#region ** ctor

		internal Exporter(C1FlexGridBase grid)
		{
			_grid = grid;
			_rows = _grid.Rows;
			_cols = _grid.Cols;
		}

		#endregion

		//--------------------------------------
		#region ** persistence

		internal void SaveGrid(string fileName, FileFormatEnum fileFormat, FileFlags flags, Encoding encoding)
		{
			// Excel output returns early and ignores the encoding; every text format ends rows
			// with CRLF and differs only in the cell separator.
			string cell, row;
			switch (fileFormat)
			{
				case FileFormatEnum.Excel:
					SaveGridExcel(fileName, null, flags, null);
					return;

				case FileFormatEnum.TextComma:
					cell = ",";
					row = "\r\n";
					break;

				case FileFormatEnum.TextTab:
					cell = "\t";
					row = "\r\n";
					break;

				case FileFormatEnum.TextCustom:
					// A custom text file uses only the first character of the grid's clipboard
					// separators as its cell separator.
					cell = _grid.ClipSeparators[0].ToString(CultureInfo.CurrentCulture);
					row = "\r\n";
					break;

				default:
					throw new ArgumentException(RuntimeStrings.Errors.InvalidFileFormat, "fileFormat");
			}

			// The writer is opened with append set to false, so an existing file is overwritten,
			// even when the flags later lead SaveGridText to write nothing.
			using (StreamWriter sw = new StreamWriter(fileName, false, encoding))
			{
				// save as text
				SaveGridText(sw, flags, cell, row);
			}

		}

		/// <summary>
		/// Same format dispatch as the file overload, but written to a caller's stream; Excel
		/// output always goes into a fresh workbook here.
		/// </summary>
		internal void SaveGrid(Stream stream, FileFormatEnum fileFormat, FileFlags flags, Encoding encoding)
		{
			string cell, row;
			switch (fileFormat)
			{
				case FileFormatEnum.Excel:
					SaveGridExcel(stream, null, flags, null);
					return;

				case FileFormatEnum.TextComma:
					cell = ",";
					row = "\r\n";
					break;

				case FileFormatEnum.TextTab:
					cell = "\t";
					row = "\r\n";
					break;

				case FileFormatEnum.TextCustom:
					cell = _grid.ClipSeparators[0].ToString(CultureInfo.CurrentCulture);
					row = "\r\n";
					break;

				default:
					throw new ArgumentException(RuntimeStrings.Errors.InvalidFileFormat, "fileFormat");
			}

			// Disposing this StreamWriter also closes the caller's stream, so the stream cannot be
			// used after the call.
			using (StreamWriter sw = new StreamWriter(stream, encoding))
			{
				// save as text
				SaveGridText(sw, flags, cell, row);
			}

		}


		#endregion

		//--------------------------------------
		#region ** implementation

		internal void SaveGridExcel(string fileName, string sheetName, FileFlags flags, System.Drawing.Printing.PrinterSettings ps)
		{
			// A fresh workbook is used unless a sheet name is given and the file already exists
			// with content; only then is the file opened, so the grid can replace or add one sheet
			// while the others are kept.
			var book = Utils.CreateBook();
			var bookLoaded = false;

			if (sheetName is not null && File.Exists(fileName) && new FileInfo(fileName).Length > 0)
			{
				book.Open(fileName);
				bookLoaded = true;
			}

			// bookLoaded tells the sheet step whether to add a new sheet to an opened book or to
			// reuse the first sheet of the fresh one.
			SaveBookSheetWithName(book, sheetName, flags, ps, bookLoaded);
			book.Save(fileName, SaveFileFormat.Xlsx);
		}

		internal void SaveGridExcel(Stream stream, string sheetName, FileFlags flags, System.Drawing.Printing.PrinterSettings ps)
		{
			// The stream overload never loads existing content, so the result always holds a
			// single sheet written from the grid.
			var book = Utils.CreateBook();
			SaveBookSheetWithName(book, sheetName, flags, ps, false);
			book.Save(stream, SaveFileFormat.Xlsx);
		}

		// Save as text
		private void SaveGridText(StreamWriter sw, FileFlags flags, string sepCell, string sepRow)
		{
			// Flag bits are decoded once; IncludeFixedCells moves the start of both loops from the
			// fixed count to 0.
			bool includeFixed = ((flags & FileFlags.IncludeFixedCells) != 0);
			bool visOnly = ((flags & FileFlags.VisibleOnly) != 0);
			bool selOnly = ((flags & FileFlags.SelectedRowsOnly) != 0);
			bool excludeEmptyRows = ((flags & FileFlags.ExcludeEmptyRows) != 0);
			bool selected = (flags & FileFlags.SelectedRangesOnly) != 0;

			// Selected rows and selected ranges together give no output at all: the writer is
			// already open, so the result is an empty file or stream.
			if (selected && selOnly) return;

			List<CellRange> ranges = null;
			if (selected)
			{
				ranges = CommonExport.GetSelectedRanges(_grid);
			}

			for (int r = (includeFixed ? 0 : _rows.Fixed); r < _rows.Count; r++)
			{
				Row row = _rows[r];
				if (visOnly && !row.IsVisible) continue;

				// skip detail rows
                if (row is DetailRow) continue;

                // The selection test is applied only to scrollable rows, so fixed header rows pass
                // this check whatever the selection is.
                if (selOnly && r >= _rows.Fixed && !RowIsSelected(_grid, r)) continue;

				int c = (includeFixed ? 0 : _cols.Fixed);
				// The empty-row test starts at the same first column as the cell loop, so hidden
				// fixed columns are left out of the check when IncludeFixedCells is off.
				if (excludeEmptyRows && IsRowEmpty(r, c, _cols.Count)) continue;

				// Starts true so the first cell written in a row gets no leading separator; after
				// that write it stays false, and every later cell is preceded by sepCell.
				bool notFirst = true;
				while (c < _cols.Count)
				{
					Column col = _cols[c];
					if (visOnly && !col.Visible) { c++; continue; }
					// Cells outside every selected range are dropped entirely rather than left
					// blank, so columns of different rows can shift relative to each other.
					if (selected && !ranges.Any(x => x.Contains(cellRow: r, cellCol: c))) { c++; continue; }

					string txt = _grid.GetDataDisplay(r, c);
					if (txt == null)
						txt = string.Empty;
					// Boolean columns can display as an empty string because they draw a checkbox,
					// so the raw value is written instead (True or False).
					if (string.IsNullOrEmpty(txt))
					{
						//otherwise boolean checkbox wont export
						if ((col.DataType == typeof(bool)) || (col.DataType == typeof(bool?)))
							txt = string.Format("{0}", _grid.GetData(r, c, true));
					}

					// Quotes are doubled first, then the text is wrapped in quotes when it has a
					// quote, newline or either separator: a"b becomes "a""b", and a,b with a comma
					// separator becomes "a,b".
					bool d = (txt.IndexOf("\"") > -1);
					if (d)
						txt = txt.Replace("\"", "\"\"");
					if (d || (txt.IndexOf('\n') > -1) || (txt.IndexOf(sepCell) > -1) || (txt.IndexOf(sepRow) > -1))
						txt = string.Format("\"{0}\"", txt);

					// add indent
					int indent = GetCellIndent(r, c);
					// GetCellIndent returns (Level + 1) * Tree.Indent, so the division gives Level
					// + 1 and two spaces per step are prepended; a level 0 node gets 2 spaces and
					// a level 2 node 6.
					if (indent > 0)
					{
						indent = indent / _grid.Tree.Indent;
						txt = new string(' ', indent * 2) + txt;
					}

					// add cell separator
					if (!notFirst)
						sw.Write(sepCell);
					sw.Write(txt);
					notFirst = false;

					c++;
				}
                
                // The row separator is decided by grid index, so no separator follows the grid's
                // final row; rows skipped earlier in the loop never reach this line.
                if (r < _rows.Count - 1) sw.Write(sepRow);
			}
		}

        /// <summary>
        /// Picks or creates the target sheet, copies sheet-wide settings, and runs SaveSheet while
        /// the grid is in an export-friendly state.
        /// </summary>
        private void SaveBookSheetWithName( IWorkbook book, string sheetName, FileFlags flags, PrinterSettings ps, bool bookLoaded)
        {
            if (string.IsNullOrEmpty(sheetName))
            {
                // A missing sheet name falls back to "Sheet1", which also becomes the name of the
                // first sheet of a fresh book.
                sheetName = "Sheet1";
            }
            var sheets = book.Worksheets;
            if (null == sheets)
            {
                return;
            }
            IWorksheet sheet = null;

            Dictionary<IWorksheet, Dictionary<Point, string>> formulas = null;
            if (bookLoaded)
            {
                // In an opened book a new sheet is always added; a sheet with the same name is
                // looked up before the add, so the lookup cannot find the new one.
                var existSheet = sheets.FirstOrDefault(s => s.Name == sheetName);
                sheet = sheets.Add();
                if (existSheet is not null)
                {
                    // Formulas on every other sheet are captured before the old sheet is deleted
                    // and written back only after the new sheet carries the name; changing this
                    // order means formulas are restored before the name they may refer to exists
                    // again.
                    formulas = SaveFormulas(book.Worksheets, sheetName);
                    existSheet.Delete();
                }
            }
            else
            {
                sheet = sheets[0];
            }
            sheet.Name = sheetName;

            if (formulas is not null)
            {
                RestoreFormulas(formulas);
            }
            
            var gridCell = _grid.Styles.Normal.Border;
            // A grid without a normal-cell border (None style or zero width) exports without
            // gridlines; otherwise the border color becomes the gridline color unless it is the
            // Control system color.
            if (BorderStyleEnum.None == gridCell.Style || 0 == gridCell.Width)
            {
                sheet.SheetView.DisplayGridlines = false;
            }
            else
            {
                if (!gridCell.Color.Equals(SystemColors.Control))
                {
                    sheet.SheetView.GridlineColor = gridCell.Color;
                }
            }

            if (ps is not null)
            {
                var dps = ps.DefaultPageSettings;
                var wps = sheet.PageSetup;
                // Paper kind and orientation come from the printer's default page settings.
                wps.PaperSize = PaperSizeUtils.PaperKindDotNetToXL(dps.PaperSize.Kind);
                wps.Orientation = dps.Landscape ? PageOrientation.Landscape : PageOrientation.Portrait;
                var m = dps.Margins;
                // Margins in the printer settings are hundredths of an inch and are divided by
                // 100, so 75 becomes 0.75.
                wps.LeftMargin = m.Left / 100.0;
                wps.RightMargin = m.Right / 100.0;
                wps.TopMargin = m.Top / 100.0;
                wps.BottomMargin = m.Bottom / 100.0;
            }

            // Grid state that is changed for the export is saved first; the finally block puts
            // every value back and closes BeginUpdate with EndUpdate, even when SaveSheet throws.
            bool allowAddNew = _grid.AllowAddNew;
            HighLightEnum highLight = _grid.HighLight;
            int rowsFrozen = _rows.Frozen;
            int colsFrozen = _cols.Frozen;
            try
            {
                _grid.BeginUpdate();

                // Highlighting is turned off and the add-new row removed, so GetCellStyleDisplay
                // does not return selection colors and the extra new row is not exported.
                _grid.HighLight = HighLightEnum.Never;
                _grid.AllowAddNew = false;

                if ((flags & FileFlags.NoFreezing) != 0)
                {
                    // With NoFreezing the grid's frozen counts are zeroed for the export, and
                    // SaveSheet then skips FreezePanes.
                    _rows.Frozen = _cols.Frozen = 0;
                }
                SaveSheet(sheet, flags);
            }
            finally
            {
                _grid.AllowAddNew = allowAddNew;
                _rows.Frozen = rowsFrozen;
                _cols.Frozen = colsFrozen;
                _grid.HighLight = highLight;
                _grid.EndUpdate();
            }
        }

        /// <summary>
        /// Collects every non-empty formula on each sheet except the one to be replaced, keyed by
        /// sheet and by a Point whose X is the row and Y the column.
        /// </summary>
        private Dictionary<IWorksheet, Dictionary<Point, string>> SaveFormulas(IWorksheets sheets, string excludedSheetName)
        {
            var result = new Dictionary<IWorksheet, Dictionary<Point, string>>();
            foreach (var sheet in sheets)
            {
                if (sheet.Name == excludedSheetName)
                {
                    continue;
                }
                var used = sheet.UsedRange;
                if (used is not null)
                {
                    // Scanning starts at row and column 0 and runs to the end of the used range,
                    // so cells above or to the left of the used range are also checked.
                    int maxRow = used.Row + used.RowCount;
                    int maxColumn = used.Column + used.ColumnCount;
                    for (int r = 0; r < maxRow; r++)
                    {
                        for (int c = 0; c < maxColumn; c++)
                        {
                            var formula = sheet.Cells[r, c].Formula;
                            if (!string.IsNullOrEmpty(formula))
                            {
                                // A sheet gets a dictionary only once its first formula is found,
                                // so sheets without formulas are absent from the result; each cell
                                // is visited once, so Add never meets a duplicate key.
                                if (!result.TryGetValue(sheet, out var sheetFormulas))
                                {
                                    sheetFormulas = new Dictionary<Point, string>();
                                    result.Add(sheet, sheetFormulas);
                                }
                                sheetFormulas.Add(new Point(r, c), formula);
                            }
                        }
                    }
                }
            }
            return result;
        }

        private void RestoreFormulas(Dictionary<IWorksheet, Dictionary<Point, string>> formulas)
        {
            // Writes each saved formula back to the same sheet object and cell position, with X
            // used as the row and Y as the column, as SaveFormulas stored them.
            foreach (var kvp in formulas)
            {
                var sheet = kvp.Key;
                foreach (var kvpFormula in kvp.Value)
                {
                    var pos = kvpFormula.Key;
                    var r = pos.X;
                    var c = pos.Y;
                    var formula = kvpFormula.Value;
                    sheet.Cells[r, c].Formula = formula;
                }
            }
        }

        /// <summary>
        /// Exports grid rows and columns into the sheet in order, packing the rows and columns that
        /// are kept into consecutive sheet rows and columns starting at 0.
        /// </summary>
        private void SaveSheet(IWorksheet sheet, FileFlags flags)
		{
			bool includeFixed = ((flags & FileFlags.IncludeFixedCells) != 0);
			bool asDisplayed = ((flags & FileFlags.AsDisplayed) != 0);
			bool visOnly = ((flags & FileFlags.VisibleOnly) != 0);
			bool selOnly = ((flags & FileFlags.SelectedRowsOnly) != 0);
			bool saveMergedRanges = ((flags & FileFlags.SaveMergedRanges) != 0);
			bool freeze = ((flags & FileFlags.NoFreezing) == 0);
			bool outline = ((flags & FileFlags.Outline) != 0);
			bool excludeEmptyRows = ((flags & FileFlags.ExcludeEmptyRows) != 0);
			bool selected = (flags & FileFlags.SelectedRangesOnly) != 0;

            // As in the text export, selected rows combined with selected ranges write nothing;
            // the sheet keeps only its name and the settings set before this call.
            if (selected && selOnly) return;

			List<CellRange> ranges = null;
			if (selected)
			{
				ranges = CommonExport.GetSelectedRanges(_grid);
			}

			// check if we can merge ranges
			if (saveMergedRanges)
			{
                // Merged ranges are exported only from a C1FlexGrid whose merging is enabled; any
                // other grid turns the flag off for the rest of the method.
                var flex = _grid as C1FlexGrid;
                if (flex == null || flex.AllowMerging == AllowMergingEnum.None)
				{
					saveMergedRanges = false;
				}
			}

			// get row/column offsets so we don't export row/col headers
			int rowOffset = includeFixed ? 0 : _rows.Fixed;
			int colOffset = includeFixed ? 0 : _cols.Fixed;

			// get number of  rows/columns to export
			int rows = _rows.Count;
			int cols = _cols.Count;
            // Counts are one less than the number of rows or columns to export, so a negative
            // value means nothing is left: one fixed row out of one row gives 1 - 1 - 1 = -1.
            int cntRows = rows - rowOffset - 1;
			int cntCols = cols - colOffset - 1;

			// check for empty range
			if (cntRows < 0 || cntCols < 0)
				return;

			// initialize standard cell formatting
			var book = sheet.Workbook;
			// The workbook's Normal style takes the grid's font, so cells without their own font
			// changes match the grid.
			IFont stdFont = book.Styles["Normal"].Font;
            FontUtils.ApplyFontPropertiesDotNetToXL(_grid.Font, stdFont);

            // Default row height and column width in the sheet match the grid's default sizes in
            // pixels.
            sheet.StandardHeightInPixel = _rows.DefaultSizeDisplay;
            sheet.StandardWidthInPixel = _cols.DefaultSizeDisplay;

            if (outline)
            {
                // Summary rows above their details fit the tree layout, where a node row comes
                // before its children.
                sheet.Outline.SummaryRow = SummaryRow.Above;
            }

            // export content
            int r0 = 0;
            // First pass: row heights, outline groups and hidden flags; r0 counts only the rows
            // that are written to the sheet.
            for (int r = rowOffset; r < rows; r++)
			{
				Row row = _rows[r];
                // ShouldSkipRow is also used by the data pass, so both passes keep or drop the
                // same rows and r0 matches excelRow there.
                if (ShouldSkipRow(row, r, visOnly, selOnly, excludeEmptyRows, colOffset, cols))
                    continue;

                IRange sheetRow = sheet.Rows[r0];
				if (row.IsVisible)
				{
					sheetRow.RowHeightInPixel = row.HeightDisplay;
				}
				else
				{
					// A hidden row has no display height, so an explicit Height is used when one
					// is set (greater than -1); otherwise the sheet default applies.
					if (row.Height > -1)
						sheetRow.RowHeightInPixel = row.Height;
				}

                if (outline)
                {
                    if (row.IsNode)
                    {
                        //need to group node and children to outline it without child exporting
                        Node node = row.Node;
                        // The node's cell range covers the node row and its children in grid
                        // indexes, which the offset turns into 1-based sheet rows.
                        CellRange rng = node.GetCellRange();

                        int offset = r0 - r + 1;//0based index to 1based.In sum we have amount of hidden rows that needs to be added to offset value.
                        int rowInSheetTop = rng.TopRow + offset;
                        int rowInSheetBottom = rng.BottomRow + offset;

                        // Example: node at grid row 3 written to sheet index 2 gives offset 0; a
                        // range of 3 to 6 groups sheet rows "4:6", which are the children under
                        // the node shown as sheet row 3.
                        sheet.Range[$"{rowInSheetTop + 1}:{rowInSheetBottom}"].Group();

                        if (node.Collapsed)
                        {
                            // A collapsed node hides its group by setting ShowDetail false on the
                            // node's own 1-based sheet row.
                            sheet.Range[$"{rowInSheetTop}:{rowInSheetTop}"].ShowDetail = false;
                        }
                    }
                }

                // Rows hidden in the grid are still written when VisibleOnly is off, and are
                // marked hidden in the sheet.
                sheetRow.Hidden = !row.Visible;

                r0++;
			}

            // export columns
            int c0 = 0;
            // Second pass: column widths and hidden flags, with c0 packing the exported columns;
            // only VisibleOnly drops columns here.
            for (int c = colOffset; c < cols; c++)
			{
				Column col = _cols[c];

                if (visOnly && !col.IsVisible)
                    continue;

                IRange sheetColumn = sheet.Columns[c0];
                sheetColumn.Hidden = !col.Visible;

                sheetColumn.ColumnWidthInPixel = col.WidthDisplay;

                c0++;
            }

            // gather merged ranges as we go
            List<CellRange> merges = new List<CellRange>();

			// move the data to the excel array
            int excelRow = 0;
            // Third pass: values, styles, images and merges; excelRow and excelCol follow the
            // packing used by the first two passes.
            for (int r = rowOffset; r < rows; r++)
            {
                Row row = _rows[r];
                if (ShouldSkipRow(row, r, visOnly, selOnly, excludeEmptyRows, colOffset, cols))
                    continue;

                int excelCol = 0;
                for (int c = colOffset; c < cols; c++)
                {
                    Column col = _cols[c];
                    if (visOnly && !col.IsVisible)
                        continue;

                    // A cell outside the selected ranges still moves excelCol forward, leaving an
                    // empty cell so the columns stay under their widths.
                    if (selected && !ranges.Any(x => x.Contains(cellRow: r, cellCol: c)))
                    {
                        excelCol++;
                        continue;
                    }

                    CellStyle cs = _grid.GetCellStyleDisplay(r, c);
					// GetData is called with true, and the image is read separately so owner
					// drawing can replace it below.
					object value = _grid.GetData(r, c, true);
					Image img = _grid.GetCellImage(r, c);

                    // get displayed value
                    if (asDisplayed) value = GetDisplayValue(cs, r, c, value);

					// handle enums correctly
					if (value != null)
					{
                        Type st = value.GetType();
                        // Values whose type code is Object, and enums, become strings; numbers,
                        // dates, booleans and DBNull keep their types.
                        if (Type.GetTypeCode(st) == TypeCode.Object || st.IsEnum) value = value.ToString();
					}

					// add indentation
					var s = value as string;
					if (s != null)
					{
						// Carriage returns are removed and tabs become spaces, so only newline
						// characters break lines in the sheet.
						s = s.Replace("\r", string.Empty);
						s = s.Replace('\t', ' ');

						int indent = GetCellIndent(r, c);
						// Unlike the text export, one level is taken off: Level + 1 - 1 leaves
						// level 0 nodes unindented and gives a level 2 node 4 spaces.
						indent = indent / _grid.Tree.Indent - 1;
						if (indent > 0)
						{
                            s = new string(' ', indent * 2) + s;
						}
						value = s;
					}

                    // check if text contains \n and WordWrap is off
                    // Excel ignores newlines that are not wordwrapped, but C1FlexGrid doesn't ignore them, so copied
                    // from  grid to Excel looks different from the way it looks in the grid.
                    // To fix this, we turn on wordwrapping for those types of cells.
                    if (!cs.WordWrap && value is string && ((string)value).IndexOf('\n') > -1)
                    {
                        // The style is cloned before WordWrap is set, so the grid's shared style
                        // object is left unchanged.
                        cs = cs.Clone();
                        cs.WordWrap = true;
                    }

					// support OwnerDrawCell
					if (_grid.DrawMode == DrawModeEnum.OwnerDraw)
					{
						string text = (value == null) ? string.Empty : value.ToString();
                        // The owner-draw event is raised with no Graphics and an empty rectangle,
                        // so handlers can change only text, style or image here.
                        var e = new OwnerDrawCellEventArgs(_grid, null, r, c, cs, Rectangle.Empty, text, null);
						_grid.RiseOwnerDrawCell(e);

						// apply changes
						if (e.Text != text)
						{
							value = e.Text;
						}
                        // A style replaced by the handler is merged into a clone of the current
                        // one, so properties the handler left unset keep their values.
                        if (!object.ReferenceEquals(e.Style, cs))
						{
							cs = cs.Clone();
							cs.MergeWith(e.Style);
						}
                        if (!object.ReferenceEquals(e.Image, img))
						{
							img = e.Image;
						}
					}

                    // export cell content and formatting
                    IRange cell = sheet.Cells[excelRow, excelCol];
                    cell.Value = value;
                    // The value is assigned before the style is applied, so the number format is
                    // chosen using the final value and the style after any owner-draw changes.
                    ApplyStyleFromFlex(sheet.Workbook, cell, cs, value);

					// With merging on, the image of a merged block is placed only at the merge origin and
					// spans the whole block. Other cells of the block get no image; a cell outside any block keeps its own.
					if (saveMergedRanges && _grid is C1FlexGrid flexGrid && !flexGrid.GetMergedRange(r, c).IsSingleCell)
					{
						CellRange range = flexGrid.GetMergedRange(r, c);
						if (r == range.r1 && c == range.c1)
						{
							// Block size comes from the grid's merged range, including rows or
							// columns that may be skipped on export.
							int rowLength = range.r2 - range.r1 + 1;
							int colLength = range.c2 - range.c1 + 1;
							AddImageToSheet(img, cs, sheet, cell, excelRow, excelCol, rowLength, colLength);
						}
					}
					else
					{
						AddImageToSheet(img, cs, sheet, cell, excelRow, excelCol);
					}

                    if (saveMergedRanges)
                    {
                        // The cast is valid because saveMergedRanges stays true only when the grid
                        // is a C1FlexGrid.
                        CellRange range = ((C1FlexGrid)_grid).GetMergedRange(r, c);
                            if (visOnly)
                            {
                                // With VisibleOnly, the range start moves past hidden leading
                                // columns and rows, so the first visible cell of the block becomes
                                // its origin.
                                while (range.c1 < range.c2 && !_cols[range.c1].Visible) { range.c1++; }
                                while (range.r1 < range.r2 && !_rows[range.r1].Visible) { range.r1++; }
                            }

						// handle range to be merged only if this is "origin"
						if (!range.IsSingleCell && range.r1 == r && range.c1 == c)
                        {
                            // Spans are the grid size minus one, reduced by each hidden row or
                            // column inside the block when VisibleOnly is set.
                            int rows1 = range.r2 - range.r1;
                            int cols1 = range.c2 - range.c1;
                            for (int ri = range.r1; ri <= range.r2 && visOnly; ri++)
                            {
                                if (!_rows[ri].IsVisible) rows1--;
                            }
                            for (int ci = range.c1; ci <= range.c2 && visOnly; ci++)
                            {
                                if (!_cols[ci].IsVisible) cols1--;
                            }

                            // The merge is stored with the offsets added back, and the loop below
                            // subtracts them again. Example: a 3 by 2 block at excelRow 0,
                            // excelCol 0 with offsets 1 and 1 gives rows 1 to 3 and columns 1 to
                            // 2, later merged as Range[0, 0, 3, 2].
                            range.r1 = excelRow + rowOffset;
                            range.c1 = excelCol + colOffset;
                            range.r2 = range.r1 + rows1;
                            range.c2 = range.c1 + cols1;

                            merges.Add(range);
                        }
                    }

                    excelCol++;
                }

                excelRow++;
            }

            // Merging is done after all values are written, so each block's content and style come
            // from its origin cell.
            foreach (var mRange in merges)
            {
                sheet.Range[mRange.r1 - rowOffset, mRange.c1 - colOffset, mRange.r2 - mRange.r1 + 1, mRange.c2 - mRange.c1 + 1].Merge(false);
            }

            // freeze frozen cells
            if (freeze)
			{
                var fRows = _rows.Frozen;
                var fCols = _cols.Frozen;

                // Frozen rows and columns follow the fixed ones, so hidden frozen ones are
                // subtracted when VisibleOnly packs them out of the sheet.
                if (visOnly)
                {
                    //recalculate this way since frozen row/col can to be invisible
                    var bound = _rows.Fixed + _rows.Frozen;
                    for (var r = _rows.Fixed; r < bound;++r)
                    {
                        if (!_rows[r].IsVisible)
                        {
                            --fRows;
                        }
					}

                    bound = _cols.Fixed + _cols.Frozen;
                    for (var c = _cols.Fixed; c < bound; ++c)
                    {
                        if (!_cols[c].IsVisible)
                        {
                            --fCols;
                        }
					}
                }

                // Exported fixed rows and columns lie above and to the left of the frozen ones, so
                // they are added to the pane split, minus any hidden ones. Example: Fixed 1,
                // Frozen 2 with one frozen row hidden under VisibleOnly gives 2 - 1 + 1 = 2.
                if (includeFixed)
				{
					fRows += _rows.Fixed;
					fCols += _cols.Fixed;

                    if (visOnly)
                    {
                        //recalculate this way since fixed row/col can to be invisible
                        for (var r = 0; r < _rows.Fixed; ++r)
                        {
                            if (!_rows[r].IsVisible)
                            {
                                --fRows;
                            }
                        }

                        for (var c = 0; c < _cols.Fixed; ++c)
                        {
                            if (!_cols[c].IsVisible)
                            {
                                --fCols;
                            }
                        }
                    }
                }
                sheet.FreezePanes(fRows, fCols);
			}
		}

        /// <summary>
        /// Shared row filter for both Excel passes, applied in this order: visibility, detail rows,
        /// row selection for scrollable rows only, then emptiness from the first exported column.
        /// </summary>
        private bool ShouldSkipRow(Row row, int rowIndex, bool visibleOnly, bool selectedOnly, bool excludeEmptyRows, int fixedColumnCount, int columnCount)
        {
            if (visibleOnly)
            {
                if (!row.IsVisible) return true;
            }
            if (row is DetailRow) return true;
            if (selectedOnly && rowIndex >= _rows.Fixed && !RowIsSelected(_grid, rowIndex)) return true;
            if (excludeEmptyRows && IsRowEmpty(rowIndex, fixedColumnCount, columnCount)) return true;
            return false;
        }

        // get displayed value
        private object GetDisplayValue(CellStyle cs, int r, int c, object value)
		{
			// apply map as flex does
			if (value != null)
			{
				try
				{
					// A missing key or any error during the lookup leaves the raw value in place,
					// because the catch ignores failures.
					IDictionary map = cs == null ? null : cs.DataMap;
					if (map != null)
					{
						object sv = map[value];
						if (sv != null)
						{
							value = sv;
						}
					}
				}
				catch { }
			}

			// support [OwnerDraw], IRenderer
			if (_grid.DrawMode == DrawModeEnum.OwnerDraw || _grid.GetRenderer() != null)
			{
				// With owner drawing or a renderer the displayed text is taken from the grid, but
				// only text the handler changes replaces value; otherwise the mapped value from
				// above is returned.
				string sv = _grid.GetDataDisplay(r, c); // GetDataDisplay supports IRenderer 
				// A Graphics from the grid is given to the handler and disposed once the event
				// returns.
				using (Graphics g = _grid.CreateGraphics())
				{
                    var e = new OwnerDrawCellEventArgs(_grid, g, r, c, cs, Rectangle.Empty, sv, null);
					_grid.RiseOwnerDrawCell(e);

					// use the modified value and style
					if (e.Style != cs)
					{
						cs = new CellStyle(e.StyleDisplay);
					}
					if (e.Text != sv)
					{
						value = e.Text;
					}
				}
			}

			return value;
		}

		/// <summary>
		/// ListBox selection mode uses each row's own Selected flag; other modes test whether the
		/// current selection range covers the row.
		/// </summary>
		static bool RowIsSelected(C1FlexGridBase flex, int row)
		{
			if (flex.SelectionMode == SelectionModeEnum.ListBox)
				return flex.Rows[row].Selected;
			else
				return flex.Selection.ContainsRow(row);
		}
		#endregion

		//---------------------------------------------------
		#region ** style conversion
		static private void ApplyStyleFromFlex(IWorkbook book, IRange cell, CellStyle cs, object value)
		{
			if (cs == null) return; // this should never happen...
			// Font settings go to the cell's own font object, on top of the Normal style font set
			// in SaveSheet.
			IFont font = cell.Font;

			// font style
            FontUtils.ApplyFontPropertiesDotNetToXL(cs.Font, font);

			// font and background colors
			if (cs.ForeColor != SystemColors.WindowText)
			{
				font.Color = cs.ForeColor;
			}
			if (cs.BackColor != SystemColors.Window && cs.BackColor != SystemColors.Control)
			{
				font.Color = cs.ForeColor;
				cell.Interior.Color = cs.BackColor;
			}

			// wrap text
			cell.WrapText = cs.WordWrap;

			// orientation
			switch (cs.TextDirection)
			{
				case TextDirectionEnum.Up:
					cell.Orientation = 90;
					break;
				case TextDirectionEnum.Down:
					cell.Orientation = -90;
					break;
			}

			// text alignment
			switch (cs.TextAlign)
			{
				case TextAlignEnum.CenterTop:
					cell.HorizontalAlignment = HorizontalAlignment.Center;
					cell.VerticalAlignment = VerticalAlignment.Top;
					break;
				case TextAlignEnum.CenterCenter:
					cell.HorizontalAlignment = HorizontalAlignment.Center;
					cell.VerticalAlignment = VerticalAlignment.Center;
					break;
				case TextAlignEnum.CenterBottom:
					cell.HorizontalAlignment = HorizontalAlignment.Center;
					cell.VerticalAlignment = VerticalAlignment.Bottom;
					break;
				case TextAlignEnum.RightTop:
					cell.HorizontalAlignment = HorizontalAlignment.Right;
					cell.VerticalAlignment = VerticalAlignment.Top;
					break;
				case TextAlignEnum.RightCenter:
					cell.HorizontalAlignment = HorizontalAlignment.Right;
					cell.VerticalAlignment = VerticalAlignment.Center;
					break;
				case TextAlignEnum.RightBottom:
					cell.HorizontalAlignment = HorizontalAlignment.Right;
					cell.VerticalAlignment = VerticalAlignment.Bottom;
					break;
				case TextAlignEnum.LeftTop:
					cell.HorizontalAlignment = HorizontalAlignment.Left;
					cell.VerticalAlignment = VerticalAlignment.Top;
					break;
				case TextAlignEnum.LeftCenter:
					cell.HorizontalAlignment = HorizontalAlignment.Left;
					cell.VerticalAlignment = VerticalAlignment.Center;
					break;
				case TextAlignEnum.LeftBottom:
					cell.HorizontalAlignment = HorizontalAlignment.Left;
					cell.VerticalAlignment = VerticalAlignment.Bottom;
					break;
				case TextAlignEnum.GeneralTop:
					cell.HorizontalAlignment = HorizontalAlignment.General;
					cell.VerticalAlignment = VerticalAlignment.Top;
					break;
				case TextAlignEnum.GeneralCenter:
					cell.HorizontalAlignment = HorizontalAlignment.General;
					cell.VerticalAlignment = VerticalAlignment.Center;
					break;
				case TextAlignEnum.GeneralBottom:
					cell.HorizontalAlignment = HorizontalAlignment.General;
					cell.VerticalAlignment = VerticalAlignment.Bottom;
					break;
			}

			// number format
			Type dataType = cs.DataType;
			// The style's data type is used first, then the value's runtime type; a null value
			// with no style type passes null on.
			if (dataType == null && value != null) dataType = value.GetType();
            // Boolean cells ignore the style's Format string and get an empty format passed to the
            // converter.
            string numberFormat = FormatUtils.FormatDotNetToXL(dataType == typeof(bool) ? string.Empty : cs.Format, dataType);
            // A converted format ending in ";" gets "@" appended, so "#,##0;" becomes "#,##0;@"; a
            // null or empty result leaves the cell's NumberFormat as it is.
            if (numberFormat != null && numberFormat.EndsWith(";"))
            {
                numberFormat += "@";
            }
            if (!string.IsNullOrEmpty(numberFormat)) cell.NumberFormat = numberFormat;
		}

		/// <summary>
		/// Returns pixel indentation only for scrollable rows in the tree column when a tree style
		/// is set and the row has a node of level 0 or more. Example: Level 1 with Tree.Indent 16
		/// gives (1 + 1) * 16 = 32.
		/// </summary>
		private int GetCellIndent(int row, int col)
		{
			if (_grid.Tree.Column != col || row < _rows.Fixed)
				return 0;
			if (_grid.Tree.Style == TreeStyleFlags.None)
				return 0;
			Node node = _rows[row].Node;
			if (node == null || node.Level < 0) return 0;
			return (node.Level + 1) * _grid.Tree.Indent;
		}

		/// <summary>
		/// Places a cell image as a sheet picture positioned in pixels; mRowCount and mColCount,
		/// when given, stretch the target over a merged block.
		/// </summary>
		private void AddImageToSheet(Image img, CellStyle cs, IWorksheet sheet, IRange cell, int sheetRow, int sheetCol, int mRowCount = 0, int mColCount = 0)
        {
            if (img != null && cs.ImageAlign != ImageAlignEnum.Hide)
			{
                var columns = sheet.Columns;
                double wPixel = 0;
                // The picture's origin is the sum of all column widths to the left and all row
                // heights above the target cell, so the width and height passes must run before
                // this call.
                for (int i = 0; i < sheetCol; i++)
                {
                    wPixel += columns[i].ColumnWidthInPixel;
                }
                var rows = sheet.Rows;
                double hPixel = 0;
                for (int i = 0; i < sheetRow; i++)
                {
                    hPixel += rows[i].RowHeightInPixel;
                }
                double width = columns[sheetCol].ColumnWidthInPixel;
                if (mRowCount > 0)
                {
                    for (int i = 1; i < mColCount; i++)
                    {
                        width += columns[sheetCol + i].ColumnWidthInPixel;
                    }
                }

                double hegight = rows[sheetRow].RowHeightInPixel;
                if (mColCount > 0)
                {
                    for (int i = 1; i < mRowCount; i++)
                    {
                        hegight += rows[sheetRow + i].RowHeightInPixel;
                    }
                }

                // Any non-finite size or position, or a width or height that rounds to 0, means no
                // picture is added.
                if (double.IsNaN(wPixel) || double.IsInfinity(wPixel) || 
                    double.IsNaN(hPixel) || double.IsInfinity(hPixel) ||
                    double.IsNaN(width) || double.IsInfinity(width) ||
                    double.IsNaN(hegight) || double.IsInfinity(hegight))
                {
                    return;
                }

                if (Convert.ToInt32(width) == 0)
                {
                    return;
                }

                if (Convert.ToInt32(hegight) == 0)
                {
                    return;
                }

                Rectangle cellRect = new Rectangle(
                        Convert.ToInt32(wPixel), Convert.ToInt32(hPixel), Convert.ToInt32(width), Convert.ToInt32(hegight));
                Rectangle imageRect = Rectangle.Empty;
                // The format is read from the source image before alignment replaces img with a
                // newly drawn bitmap, so the picture keeps the source's type.
                var imgFormat = img.RawFormat;
                img = this.GetImageByImageAlign(img, cs.ImageAlign, cellRect, out imageRect);
                using (var imageStream = new MemoryStream())
                {
                    // In-memory bitmaps are saved as BMP; BMP, MemoryBmp and TIFF map to Bmp, JPEG
                    // and EXIF to Jpeg, and every unlisted format falls back to Png.
                    if (Equals(imgFormat, System.Drawing.Imaging.ImageFormat.MemoryBmp))
                    {
                        imgFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                    }

                    img.Save(imageStream, imgFormat);
                    imageStream.Position = 0;
                    ImageType imageType = ImageType.Png;
                    if (Equals(imgFormat, System.Drawing.Imaging.ImageFormat.Bmp)
                        || Equals(imgFormat, System.Drawing.Imaging.ImageFormat.MemoryBmp)
                        || Equals(imgFormat, System.Drawing.Imaging.ImageFormat.Tiff))
                    {
                        imageType = ImageType.Bmp;
                    }
                    else if (Equals(imgFormat, System.Drawing.Imaging.ImageFormat.Jpeg)
                        || Equals(imgFormat, System.Drawing.Imaging.ImageFormat.Exif))
                    {
                        imageType = ImageType.Jpeg;
                    }
                    else if (Equals(imgFormat, System.Drawing.Imaging.ImageFormat.Gif))
                    {
                        imageType = ImageType.Gif;
                    }
                    else if (Equals(imgFormat, System.Drawing.Imaging.ImageFormat.Png)
                        || Equals(imgFormat, System.Drawing.Imaging.ImageFormat.Icon))
                    {
                        imageType = ImageType.Png;
                    }
                    else if (Equals(imgFormat, System.Drawing.Imaging.ImageFormat.Wmf))
                    {
                        imageType = ImageType.Wmf;
                    }
                    // The picture uses the aligned rectangle, not the full cell, so a centered 16
                    // pixel icon keeps its size in the sheet.
                    sheet.Shapes.AddPictureInPixel(imageStream, imageType, imageRect.X, imageRect.Y, imageRect.Width, imageRect.Height);
                }

                if (cs.Display == DisplayEnum.Overlay)
                {
                    //exact value 8 pixels ("indent" is equal to 1 -> 8 pixels in horizontally)
                    //https://support.office.com/en-au/article/Set-the-indent-of-data-c1588c0d-7651-4318-8bc3-3f7a6293c1df?ui=en-US&rs=en-AU&ad=AU
                    cell.IndentLevel = img.Width / pixelsInIndent;
                }
            }
		}

		// support ImageAlign
			private Image GetImageByImageAlign(Image img, ImageAlignEnum imageAlign, Rectangle cellRect, out Rectangle imageRect)
			{
				// Returns a new bitmap sized to the target area, and sets imageRect to where that
				// bitmap goes inside cellRect.
				if (imageAlign == ImageAlignEnum.Hide)
				{
					imageRect = Rectangle.Empty;
					return null;
				}
				//
                Bitmap croppedImage;
                Graphics gImg;
				switch (imageAlign)
				{
					// Stretch, Tile and TileStretch all fill the whole cell rectangle, each with a
					// bitmap in the source's pixel format.
					case ImageAlignEnum.Stretch: // stretch image to the whole cell
                        imageRect = cellRect;
                        var imageClippedRect = new Rectangle(0, 0, imageRect.Width, imageRect.Height);
                        croppedImage = new Bitmap(imageRect.Width, imageRect.Height, img.PixelFormat);
                        using (gImg = Graphics.FromImage(croppedImage))
                        {
                            gImg.DrawImage(img, imageClippedRect);
                        }
                        return croppedImage;
					case ImageAlignEnum.Tile: // support tile image alignment
                        imageRect = cellRect;
                        var tiledRect = new Rectangle(0, 0, imageRect.Width, imageRect.Height);
                        croppedImage = new Bitmap(imageRect.Width, imageRect.Height, img.PixelFormat);
                        using (gImg = Graphics.FromImage(croppedImage))
                        {
                            DrawTileImage(gImg, img, tiledRect);
                        }
                        return croppedImage;
					case ImageAlignEnum.TileStretch: // support tile-stretch image alignment
                        imageRect = cellRect;
                        var tileStretchRect = new Rectangle(0, 0, imageRect.Width, imageRect.Height);
                        croppedImage = new Bitmap(imageRect.Width, imageRect.Height, img.PixelFormat);
                        using (gImg = Graphics.FromImage(croppedImage))
                        {
                            DrawTileStretchImage(gImg, img, tileStretchRect);
                        }
                        return croppedImage;
                    default:
                        // Other alignments first work out the image's placement, then draw into a
                        // bitmap of just that size.
                        imageRect = GetImageRectangle(cellRect, img, imageAlign, _grid.RightToLeft == RightToLeft.Yes);
                        var clipRect = new Rectangle(0, 0, imageRect.Width, imageRect.Height);
                        Bitmap resultImg = new Bitmap(imageRect.Width, imageRect.Height, img.PixelFormat);
                        using (Graphics g = Graphics.FromImage(resultImg))
                        {
                            // A zero-sized placement leaves the bitmap blank instead of drawing.
                            if (clipRect.Width > 0 && clipRect.Height > 0)
                            {
                                if (imageAlign == ImageAlignEnum.Scale)
                                {
                                    g.DrawImage(img, clipRect);
                                }
                                else
                                {
                                    // Apart from Scale, the image is drawn at its own pixel size
                                    // and cropped to the clip area from its top-left corner.
                                    Bitmap clipBmp = null;
                                    if (img is Metafile)
                                    {
                                        // A metafile larger than the clip area is first turned
                                        // into a bitmap, and that temporary copy is disposed once
                                        // it has been drawn.
                                        if (img.Width > clipRect.Width || img.Height > clipRect.Height)
                                        {
                                            img = clipBmp = new Bitmap(img);
                                        }
                                    }

                                    var srcRect = new Rectangle(0, 0, clipRect.Width, clipRect.Height);
                                    g.DrawImage(img, clipRect, srcRect, GraphicsUnit.Pixel);
                                    if (clipBmp != null)
                                        clipBmp.Dispose();
                                }
                            }
                        }
                        return resultImg;
				}
			}

			/// <summary>
			/// Works out where a non-filling image sits inside r: its size is clamped to the cell,
			/// left and right are swapped for right-to-left grids, and the spare space positions
			/// it. Example: a 100 by 20 cell with a 16 by 16 image at CenterCenter gives extra 84
			/// and 4, so the rectangle is (42, 2, 16, 16).
			/// </summary>
			private Rectangle GetImageRectangle(Rectangle r, Image img, ImageAlignEnum ia, bool rtl)
			{
				if (ia == ImageAlignEnum.Hide || ia == ImageAlignEnum.Tile || ia == ImageAlignEnum.TileStretch || ia == ImageAlignEnum.Stretch)
				{
					return r;
				}

				Rectangle img_rc = r;
				Size img_sz = img.Size;
				if (img_sz.Width < img_rc.Width)
					img_rc.Width = img_sz.Width;
				if (img_sz.Height < img_rc.Height)
					img_rc.Height = img_sz.Height;

				if (rtl)
				{
					switch (ia)
					{
						case ImageAlignEnum.LeftTop: ia = ImageAlignEnum.RightTop; break;
						case ImageAlignEnum.LeftCenter: ia = ImageAlignEnum.RightCenter; break;
						case ImageAlignEnum.LeftBottom: ia = ImageAlignEnum.RightBottom; break;
						case ImageAlignEnum.RightTop: ia = ImageAlignEnum.LeftTop; break;
						case ImageAlignEnum.RightCenter: ia = ImageAlignEnum.LeftCenter; break;
						case ImageAlignEnum.RightBottom: ia = ImageAlignEnum.LeftBottom; break;
					}
				}

				int extra_hv = r.Height - img_rc.Height;
				int extra_wh = r.Width - img_rc.Width;
				switch (ia)
				{
					case ImageAlignEnum.LeftCenter: img_rc.Offset(0, extra_hv / 2); break;
					case ImageAlignEnum.LeftBottom: img_rc.Offset(0, extra_hv); break;
					case ImageAlignEnum.RightTop: img_rc.Offset(extra_wh, 0); break;
					case ImageAlignEnum.RightCenter: img_rc.Offset(extra_wh, extra_hv / 2); break;
					case ImageAlignEnum.RightBottom: img_rc.Offset(extra_wh, extra_hv); break;
					case ImageAlignEnum.CenterTop: img_rc.Offset(extra_wh / 2, 0); break;
					case ImageAlignEnum.CenterCenter: img_rc.Offset(extra_wh / 2, extra_hv / 2); break;
					case ImageAlignEnum.CenterBottom: img_rc.Offset(extra_wh / 2, extra_hv); break;
					// Scale fits the image inside r while keeping its aspect ratio: a 100 by 20
					// cell with a 40 by 10 image compares 1000 with 800, so the width becomes 20 *
					// 40 / 10 = 80 and the image is offset by (10, 0).
					case ImageAlignEnum.Scale:
						img_rc = r;
						if (img_rc.Width * img_sz.Height > img_rc.Height * img_sz.Width)
							img_rc.Width = img_rc.Height * img_sz.Width / img_sz.Height;
						else
							img_rc.Height = img_rc.Width * img_sz.Height / img_sz.Width;
						extra_hv = r.Height - img_rc.Height;
						extra_wh = r.Width - img_rc.Width;
						img_rc.Offset(extra_wh / 2, extra_hv / 2);
						break;
					case ImageAlignEnum.LeftTop:
						break;
				}
				// The intersection keeps the result inside the cell for every alignment.
				img_rc.Intersect(r);
				return img_rc;
			}

			// https://stackoverflow.com/questions/3262621/net-how-can-be-drawn-an-image-into-a-rectangle?rq=1
			// also https://stackoverflow.com/questions/4660123/draw-image-with-different-width-and-height
			private void DrawTileImage(Graphics g, Image img, Rectangle r)
			{
				// The brush tiles from the Graphics origin, which is the bitmap's top-left corner
				// here, so tiles start at the cell's corner.
				using (TextureBrush tile = new TextureBrush(img)) // TextureBrush uses WrapMode.Tile by default
				{
					g.FillRectangle(tile, r);
				}
			}

			// Source: https://docs.microsoft.com/en-us/dotnet/framework/winforms/advanced/how-to-create-a-three-part-image
			private void DrawTileStretchImage(Graphics g, Image img, Rectangle r)
			{
				// don't bother if the target is smaller than the image in both directions
				if (r.Width < img.Width && r.Height < img.Height)
				{
					g.DrawImage(img, r);
					return;
				}

				// Each slice is a third of the smaller of image and target along that axis.
				// Example: a 30 by 30 image in a 90 by 60 target gives 10 by 10 corners, a top
				// edge stretched from 10 to 70 pixels wide, and a 70 by 40 center.
				Size offset = new Size(Math.Min(img.Width / 3, r.Width / 3), Math.Min(img.Height / 3, r.Height / 3));
				Rectangle destRect, sourceRect;

				// Images under 3 pixels along an axis give a zero offset there, so the corner and
				// edge pieces for that axis are skipped and the center covers the space.
				if (offset.Height > 0 && offset.Width > 0)
				{
					// top left
					destRect = new Rectangle(r.Location, offset);
					sourceRect = new Rectangle(Point.Empty, offset);
					g.DrawImage(img, destRect, sourceRect, GraphicsUnit.Pixel);
					// top right
					destRect.X = r.Right - offset.Width;
					sourceRect.X = img.Width - offset.Width;
					g.DrawImage(img, destRect, sourceRect, GraphicsUnit.Pixel);
					// bottom left
					destRect = new Rectangle(new Point(r.X, r.Bottom - offset.Height), offset);
					sourceRect = new Rectangle(new Point(0, img.Height - offset.Height), offset);
					g.DrawImage(img, destRect, sourceRect, GraphicsUnit.Pixel);
					// bottom right
					destRect.X = r.Right - offset.Width;
					sourceRect.X = img.Width - offset.Width;
					g.DrawImage(img, destRect, sourceRect, GraphicsUnit.Pixel);
				}

				// top
				if (offset.Height > 0)
				{
					destRect = new Rectangle(r.X + offset.Width, r.Y, r.Width - 2 * offset.Width, offset.Height);
					sourceRect = new Rectangle(offset.Width, 0, img.Width - 2 * offset.Width, offset.Height);
					g.DrawImage(img, destRect, sourceRect, GraphicsUnit.Pixel);
					// bottom
					destRect.Y = r.Bottom - offset.Height;
					sourceRect.Y = img.Height - offset.Height;
					g.DrawImage(img, destRect, sourceRect, GraphicsUnit.Pixel);
				}

				// left
				if (offset.Width > 0)
				{
					destRect = new Rectangle(r.X, r.Y + offset.Height, offset.Width, r.Height - 2 * offset.Height);
					sourceRect = new Rectangle(0, offset.Height, offset.Width, img.Height - 2 * offset.Height);
					g.DrawImage(img, destRect, sourceRect, GraphicsUnit.Pixel);
					// right
					destRect.X = r.Right - offset.Width;
					sourceRect.X = img.Width - offset.Width;
					g.DrawImage(img, destRect, sourceRect, GraphicsUnit.Pixel);
				}

				// center
				destRect = new Rectangle(r.X + offset.Width, r.Y + offset.Height, r.Width - 2 * offset.Width, r.Height - 2 * offset.Height);
				sourceRect = new Rectangle(offset.Width, offset.Height, img.Width - 2 * offset.Width, img.Height - 2 * offset.Height);
				g.DrawImage(img, destRect, sourceRect, GraphicsUnit.Pixel);
			}
		#endregion

		//-----------------------------------------------------------------
		#region ** helpers

        private bool IsRowEmpty(int row, int colStart, int colCount)
		{
			for (int c = colStart; c < colCount; c++)
			{
				object value = _grid.GetData(row, c);
                // Null, DBNull and empty text don't count as content here. Any other value, an
                // image or a checkbox keeps the row.
                if (value != null && !(value is DBNull) && !(value is string && ((string)value).Length == 0)) return false;
				if (_grid.GetCellImage(row, c) != null) return false;
                if (_grid.IsCellCheckBox(row, c)) return false;
            }
			return true;
		}
		#endregion

		//--------------------------------------
		#region ** fields
		private static Random _rnd = new Random();
		#endregion
	}
}
