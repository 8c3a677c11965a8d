/*
 * Handles pointer input on grid cells, clipboard cut, copy and paste, design-time sample data, and
 * export of the grid to CSV, tab-separated text or HTML. Each tap handler converts the
 * control-level range into a panel cell type and range and raises the cancellable grid event.
 * Depending on which panel was hit, it then sorts, selects, moves the cursor or starts editing.
 * Copy writes visible data cells as tab- and line-separated text; paste parses such text back,
 * writes it through SetCellValue one merged range at a time, and then selects what was written.
 * Every Save overload ends in the StreamWriter overload, which picks the format: the text formats
 * share SaveText and SaveRow with a four-string parameter set, while HTML builds a table whose
 * cell classes match the CSS produced by GetCss.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.System;
using C1.CodeGeneration;
using C1.DataCollection;
using C1.WinUI.Core;
using C1.WinUI.GridControl;
using C1.WinUI.GridControl.Classes;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a grid of data organized into columns and rows which you can populate from a local data source.
    /// </summary>
    [C1Control]
    public partial class FlexGrid : C1GridControl
    {
        /// <summary>
        /// Gets or sets a value indicating whether cell renderers are fully initialized.
        /// </summary>
        internal bool IsInitializing { get; set; }

        /// <inheritdoc />
        protected internal sealed override async void OnCellTapped(GridControlTapEventArgs e)
        {
            // The control reports a range in its own coordinates; ConvertToPanelRange turns it
            // into the panel cell type (top-left, column header, row header or cell) and a range
            // inside that panel, which is what the branches below test.
            var (type, cellRange) = CellFactory.ConvertToPanelRange(e.CellRange);
            var editorArgs = new GridInputEventArgs(true, type.Value, cellRange, e.Event);
            // Raises the public overload first, so a handler can set Cancel and suppress all the
            // built-in tap behavior that follows.
            OnCellTapped(editorArgs);
            if (editorArgs.Cancel)
                return;

            if (editorArgs.CellType == GridCellType.TopLeft)
            {
                // Pending row edits must be committed before the whole grid is selected; if
                // committing fails, the tap does nothing.
                if (await FinishRowEditing(false, true))
                {
                    // After select-all, the cursor is moved to the start of the new selection, so
                    // that keyboard navigation continues from there.
                    SelectAll();
                    if (Selection != null)
                        SetCursor(Selection.Row, Selection.Column);
                }
            }
            else if (editorArgs.CellType == GridCellType.ColumnHeader)
            {
                var col = Columns[editorArgs.CellRange.Column2];
                // A right tap on a header is left to the column options menu whenever that menu
                // can be shown, so it doesn't also sort.
                if (e.Event.IsRightTapped && ColumnOptionsMenuVisibility != GridColumnOptionsMenuVisibility.Collapsed)
                    return;
                if (col.ActualAllowSorting && await FinishRowEditing(false))
                {
                    var sortPath = col.ActualSortMemberPath;
                    if (DataCollection.CanSort(sortPath))
                    {
                        var sds = DataCollection.GetSortDescriptions().ToList();
                        var sortDescription = sds.FirstOrDefault(sd => sd.SortPath == sortPath);
                        // Each tap cycles the column through three states: unsorted to Ascending,
                        // Ascending to Descending, and Descending to null, which removes the
                        // column from the sort.
                        var direction = sortDescription is null
                            ? (SortDirection?)SortDirection.Ascending
                            : sortDescription.Direction == SortDirection.Ascending
                                ? SortDirection.Descending
                                : null;
                        // A plain mouse click replaces every sort with this column's. Ctrl, Shift
                        // or a touch tap keeps the others and only removes this column's entry, so
                        // re-adding it moves it to the end. For example, with [A asc, B desc], a
                        // Ctrl-click on A gives [B desc, A desc].
                        if (editorArgs.Event.PointerDeviceType == C1PointerDeviceType.Mouse && !(editorArgs.Event.IsCtrlPressed || editorArgs.Event.IsShiftPressed))
                            sds.Clear();
                        else if (sortDescription != null)
                            sds.Remove(sortDescription);
                        if (direction.HasValue)
                            sds.Add(new SortDescription(sortPath, direction.Value));
                        // Any failure from the data collection while sorting is swallowed; the
                        // grid keeps its previous order and the selection menu stays as it was.
                        try
                        {
                            await DataCollection.SortAsync(sds.ToArray());
                            ShowGridSelectionMenu(false);
                        }
                        catch {  /* do nothing */ }
                    }
                }
            }
            else if (editorArgs.CellType == GridCellType.RowHeader)
            {
                // A row header tap needs at least one cell column and a successful end to any edit
                // in progress before it can move the cursor.
                if (CellFactory.CellsColumnsCount > 0 && FinishEditing(false, true))
                {
                    var current = CursorRange;
                    // The cursor keeps its current column when it moves to the tapped row, or
                    // column 0 when there is no cursor yet.
                    var curCol = current != null ? current.Column : 0;
                    if (SetCursor(editorArgs.CellRange.Row, curCol))
                    {
                        var curRow = CursorRange;
                        // Column -1 addresses the row header itself, so only the tapped row is
                        // scrolled vertically into view, without a horizontal jump to some data
                        // column.
                        var headerRow = new GridCellRange(curRow.Row, -1, curRow.Row2, -1);
                        ScrollIntoView(headerRow, 8);

                        // Selects the whole row across every cell column, using CursorRange rather
                        // than the tapped range because the cursor may already span a merged group
                        // of rows.
                        var selRange = new GridCellRange(curRow.Row, 0, curRow.Row2, CellFactory.CellsColumnsCount - 1);
                        // In the range-capable selection modes, the row selection grows to cover
                        // every merged cell it touches, so no merged cell is left half selected.
                        if (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.RowRange || SelectionMode == GridSelectionMode.ListBox)
                            selRange = ExpandToMergedRanges(GridCellType.Cell, selRange).range;
                        Select(selRange, false);

                        if (e.Event.IsRightTapped)
                            ShowGridSelectionMenu(true);
                    }
                }
            }
            else if (editorArgs.CellType == GridCellType.Cell)
            {
                var selection = CursorRange;
                // Shift-tap grows the selection to the bounding box of the cursor range and the
                // tapped cell. For example, a cursor at (2,1) and a tap at (5,3) select rows 2–5
                // and columns 1–3.
                if (editorArgs.Event.IsShiftPressed
                    && selection != null
                    && (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.RowRange || SelectionMode == GridSelectionMode.ListBox))
                {
                    if (!FinishEditing(false, true))
                        return;
                    var selRange = new GridCellRange(Math.Min(selection.Row, editorArgs.CellRange.Row), Math.Min(selection.Column, editorArgs.CellRange.Column),
                                                     Math.Max(selection.Row2, editorArgs.CellRange.Row2), Math.Max(selection.Column2, editorArgs.CellRange.Column2));
                    Select(selRange, false);
                    ScrollIntoView(editorArgs.CellRange, 8);
                }
                else if (SetCursor(editorArgs.CellRange.Row, editorArgs.CellRange.Column) && CursorRange != null)
                {
                    // On touch, a tap on a group row toggles its collapsed state instead of
                    // selecting it.
                    if (Rows[CursorRange.Row] is GridGroupRow row && editorArgs.Event.PointerDeviceType == C1PointerDeviceType.Touch)
                    {
                        row.IsCollapsed = !row.IsCollapsed;
                    }
                    else
                    {
                        // The single cell is selected in every case except a right tap inside an
                        // existing multi-cell selection that contains the cursor; that selection
                        // is kept, so the menu acts on it.
                        if (Selection == null || Selection.IsSingleCell || !Selection.Contains(CursorRange) || !e.Event.IsRightTapped)
                            Select(CursorRange);
                        ShowGridSelectionMenu(IsTapToShowMenu(editorArgs, selection));
                    }
                }
            }
        }

        /// <inheritdoc />
        protected internal sealed override async void OnCellDoubleTapped(GridControlTapEventArgs e)
        {
            var (type, cellRange) = CellFactory.ConvertToPanelRange(e.CellRange);
            var editorArgs = new GridInputEventArgs(true, type.Value, cellRange, e.Event);
            OnCellDoubleTapped(editorArgs);
            if (editorArgs.Cancel)
                return;
            // A double tap only starts editing on data cells; the selection menu is hidden once
            // editing has begun.
            if (editorArgs.CellType == GridCellType.Cell && await StartEditingAsync(editorArgs.CellRange.Row, editorArgs.CellRange.Column))
                ShowGridSelectionMenu(false);
        }

        /// <inheritdoc />
        protected internal sealed override void OnCellLongPressed(GridControlTapEventArgs e)
        {
            var (type, cellRange) = CellFactory.ConvertToPanelRange(e.CellRange);
            var editorArgs = new GridInputEventArgs(true, type.Value, cellRange, e.Event);
            OnCellLongPressed(editorArgs);
            if (!editorArgs.Cancel
                && !editorArgs.Cancel
                && editorArgs.CellType == GridCellType.Cell
                && !e.Event.IsRightTapped)
            {
                // A long press selects the pressed cell unless it is already selected, so an
                // existing selection survives a long press inside it; right-button presses are
                // excluded.
                if (GetSelectedState(editorArgs.CellRange) != GridSelectedState.Selected && SetCursor(editorArgs.CellRange.Row, editorArgs.CellRange.Column))
                    Select(editorArgs.CellRange, false);
                if (editorArgs.Event.PointerDeviceType == C1PointerDeviceType.Touch)
                    ShowGridSelectionMenu(true);
            }
        }

        /// <summary>
        /// Moves the cell content in the grid to the clipboard.
        /// </summary>
        public virtual void Cut()
        {
            // With selection disabled, clipboard actions work on the cursor range alone.
            var range = SelectionMode == GridSelectionMode.None ? CursorRange : Selection;
            if (range == null)
                return;
            // The text is placed on the clipboard before the cells are cleared, so cut data is
            // kept even if clearing some cells fails.
            ClipboardEx.SetText(GetClipString(range));
            CutGridContent(range);
        }

        /// <summary>
        /// Copies the cell content in the grid to the clipboard.
        /// </summary>
        public virtual void Copy()
        {
            var range = SelectionMode == GridSelectionMode.None ? CursorRange : Selection;
            if (range == null)
                return;
            ClipboardEx.SetText(GetClipString(range));
        }

        internal bool CanPaste(GridCellRange range)
        {
            // Paste is allowed when at least one cell in the range is editable; the other cells
            // are skipped later in SetClipString.
            return range.Cells.Any(r => CellFactory.AllowEditing(r));
        }

        /// <summary>
        /// Replaces the contents of each selected cell with the current contents of the Clipboard.
        /// </summary>
        public virtual async void Paste()
        {
            var data = await ClipboardEx.TryGetTextAsync();
            if (string.IsNullOrEmpty(data))
                return;
            var range = SelectionMode == GridSelectionMode.None ? CursorRange : Selection;
            if (range == null)
                return;
            // A selection that is exactly one merged cell is reduced to its top-left cell. This
            // lets SetClipString apply single-cell rules and spread multi-line clipboard text
            // beyond the merged area.
            if (!range.IsSingleCell)
            {
                var singleCell = new GridCellRange(range.Row, range.Column);
                if (MergeManager.GetMergedRange(GridCellType.Cell, singleCell) == range)
                    range = singleCell;
            }
            SetClipString(data, range);
        }

        private string GetClipString(GridCellRange rng)
        {
            var builder = new System.Text.StringBuilder();
            // expand range by single merged cell
            if (!rng.IsSingleCell)
            {
                var singleCell = new GridCellRange(rng.Row, rng.Column);
                // A selection equal to one merged cell is copied as a single value instead of one
                // value per covered grid cell.
                if (MergeManager.GetMergedRange(GridCellType.Cell, singleCell) == rng)
                    rng = singleCell;
            }

            var firstRow = true;
            // Rows become lines and columns become tab-separated fields. Non-data rows, hidden
            // rows and hidden columns are skipped entirely, so two visible cells (A,B) above (C,D)
            // give "A\tB", a line break, then "C\tD".
            foreach (var r in Enumerable.Range(rng.Row, rng.Row2 - rng.Row + 1))
            {
                var row = Rows[r];
                if (row.IsDataRow() && row.IsVisible)
                {
                    if (!firstRow)
                        builder.AppendLine();
                    firstRow = false;

                    var firstCol = true;
                    foreach (var c in Enumerable.Range(rng.Column, rng.Column2 - rng.Column + 1))
                    {
                        var col = Columns[c];
                        if (col.IsVisible)
                        {
                            if (!firstCol)
                                builder.Append('\t');
                            firstCol = false;

                            var val = row.GetCellText(GridCellType.Cell, col);
                            // Tabs inside a value would look like extra columns when pasted back,
                            // so they are flattened to spaces.
                            val = val.Replace('\t', ' ');
                            builder.Append(val);
                        }
                    }
                }
            }
            return builder.ToString();
        }

        private void SetClipString(string text, GridCellRange rng)
        {
            // Normalizes "\r\n" and a bare "\n" to "\r", so text from any platform splits the same
            // way.
            text = text.Replace("\r\n", "\r").Replace('\n', '\r');
            // One trailing line break is dropped, so text that ends with a newline does not
            // produce an extra empty row.
            if (text.EndsWith("\r"))
                text = text.Substring(0, text.Length - 1);
            var rows = text.Split(new[] { '\r', '\n' });
            // A single value with no tabs or line breaks is written into every cell of the target
            // range; otherwise, values are laid out cell by cell from the top-left corner.
            var fillAll = rows.Length == 1 && rows[0].Split('\t').Length == 1;
            var rowIndex = 0;
            GridControlRange selectionRange = null;
            // For a single-cell target the row count comes from the clipboard alone (int.MaxValue
            // never wins the Min). For a larger range it is the smaller of clipboard rows and
            // range rows. For example, 3×2 text pasted at cell (4,1) writes rows 4–6 and columns
            // 1–2.
            foreach (var r in Enumerable.Range(rng.Row, fillAll ? rng.Rows.Count() : Math.Min(rows.Length, rng.IsSingleCell ? int.MaxValue : rng.Rows.Count())))
            {
                // Pasting past the last row stops here rather than failing on the index.
                if (r >= Rows.Count)
                    break;
                var row = Rows[r];
                if (row.IsDataRow() && row.IsVisible)
                {
                    // rowIndex advances only on visible data rows, so hidden rows and group rows
                    // receive nothing and the next clipboard line goes to the next visible data
                    // row.
                    var cols = rows[fillAll ? 0 : rowIndex].Split('\t');
                    var colIndex = 0; // there are can be hidden columns count < row length
                    foreach (var c in Enumerable.Range(rng.Column, fillAll ? rng.Columns.Count() : Math.Min(cols.Length, rng.IsSingleCell ? int.MaxValue : rng.Columns.Count())))
                    {
                        if (c >= Columns.Count)
                            break;
                        var col = Columns[c];
                        if (col.IsVisible)
                        {
                            var val = cols[fillAll ? 0 : colIndex];
                            var cellRange = new GridCellRange(r, c);
                            // Non-editable cells still consume their clipboard value, because
                            // colIndex advances regardless, so the columns after them stay aligned
                            // with the source text.
                            if (CellFactory.AllowEditing(cellRange))
                            {
                                try
                                {
                                    // The value is written to the whole merged range that contains
                                    // the cell.
                                    cellRange = MergeManager.GetMergedRange(GridCellType.Cell, cellRange);
                                    SetCellValue(cellRange, val);
                                    // Each written cell is added, in global coordinates, to a
                                    // running union, which later becomes the new selection.
                                    selectionRange = selectionRange == null ? CellFactory.ConvertToGlobalRange(GridCellType.Cell, cellRange) : selectionRange.Union(CellFactory.ConvertToGlobalRange(GridCellType.Cell, cellRange));
                                }
                                catch {  /* do nothing */ }
                            }
                            colIndex++;
                        }
                    }
                    rowIndex++;
                }
            }
            if (selectionRange != null)
            {
                // The pasted area is widened to whole merged cells and converted back to panel
                // coordinates before it is selected.
                selectionRange = ExpandToMergedRanges(selectionRange);
                Select(CellFactory.ConvertToPanelRange(selectionRange).range, false);
            }
        }

        /// <summary>
        /// Clears every editable cell in the range to null through its merged range. As in copy,
        /// hidden rows and columns are skipped. rowIndex and colIndex are counted but never
        /// read.
        /// </summary>
        private void CutGridContent(GridCellRange rng)
        {
            var rowIndex = 0;
            foreach (var r in Enumerable.Range(rng.Row, rng.Row2 - rng.Row + 1))
            {
                var colIndex = 0;
                foreach (var c in Enumerable.Range(rng.Column, rng.Column2 - rng.Column + 1))
                {
                    var cellRange = new GridCellRange(r, c);
                    // Visibility and editability are checked for each cell; clearing goes through
                    // the merged range, so a merged cell is cleared as a whole.
                    if (Rows[r].IsVisible && Columns[c].IsVisible && CellFactory.AllowEditing(cellRange))
                    {
                        try
                        {
                            cellRange = MergeManager.GetMergedRange(GridCellType.Cell, cellRange);
                            SetCellValue(cellRange, null);
                        }
                        catch {  /* do nothing */ }
                    }
                    colIndex++;
                }
                rowIndex++;
            }
        }

        /// <summary>
        /// Load items source for design time if it is not loaded.
        /// </summary>
        protected override void LoadDesignTimeData()
        {
            // The flag makes a nested call return while design data is being assigned; the finally
            // block resets it even when assignment throws.
            if (_isLoadingDesignTimeData)
                return;

            try
            {
                _isLoadingDesignTimeData = true;

                // Sample data replaces the source only when the source is empty or was itself
                // generated here, so an application-set ItemsSource is never overwritten.
                if (_isItemsSourceForDesignTime || ItemsSource == null)
                {
                    _isItemsSourceForDesignTime = true;
                    ItemsSource = null;
                    // When columns will be generated, ten placeholder items are supplied.
                    // Otherwise, ten dictionaries keyed by the declared columns each hold a random
                    // string for every column.
                    if (Columns.Count == 0 || AutoGenerateColumns)
                        ItemsSource = Enumerable.Range(0, 10).Select(i => new DesignTimeEx.DesignTimeItem()).ToList();
                    else
                    {
                        var source = new List<Dictionary<GridColumn, object>>();
                        for (int i = 0; i < 10; i++)
                        {
                            var row = new Dictionary<GridColumn, object>();
                            for (int j = 0; j < Columns.Count; j++)
                            {
                                row[Columns[j]] = DesignTimeEx.GetRandomString();
                            }
                            source.Add(row);
                        }
                        ItemsSource = source;
                    }
                }
            }
            finally
            {
                _isLoadingDesignTimeData = false;
            }
        }

        /// <returns>Returns current culture info if <see cref="Language"/>  is not set.</returns>
        private CultureInfo GetCultureInfo()
        {
            // Language holds a culture name; an unrecognized name makes the CultureInfo
            // constructor throw CultureNotFoundException.
            if (!string.IsNullOrWhiteSpace(Language))
                return new CultureInfo(Language);
            return CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Saves contents of the grid to the specified file.
        /// </summary>
        /// <param name="fileName">Name of the file to save the contents to.</param>
        /// <param name="format">Format of the resulting file.</param>
        /// <param name="encoding">Encoding of the resulting file.</param>
        /// <param name="options">Saving options.</param>
        public void Save(string fileName, GridFileFormat format, Encoding encoding, GridSaveOptions options)
        {
            // FileMode.Create replaces an existing file of that name, or creates a new one.
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format, encoding, options);
            }
        }

        /// <summary>
        /// Saves contents of the grid into a file. The file is encoded in UTF-8.
        /// </summary>
        /// <param name="fileName">Name of the file to save the contents to.</param>
        /// <param name="format">Format of the stream to save the contents to.</param>
        /// <param name="options">Saving options.</param>
        public void Save(string fileName, GridFileFormat format, GridSaveOptions options)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format, options);
            }
        }

        /// <summary>
        /// Saves contents of the grid to the specified file.
        /// </summary>
        /// <param name="fileName">Name of the file to save the contents to.</param>
        /// <param name="format">Format of the resulting file.</param>
        public void Save(string fileName, GridFileFormat format)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format);
            }
        }

        /// <summary>
        /// Saves contents of the grid to the specified stream. The stream is encoded in UTF-8.
        /// This overload uses <see cref="GridHeadersVisibility"/> to determine whether to save grid headers.
        /// </summary>
        /// <param name="stream">Destination stream.</param>
        /// <param name="format">Format of the stream to save the contents to.</param>
        public void Save(Stream stream, GridFileFormat format)
        {
            // Values are always saved formatted here. The header flags mirror HeadersVisibility,
            // so this overload exports whichever headers the grid shows.
            var options = GridSaveOptions.Formatted;
            switch (this.HeadersVisibility)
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
        /// Saves contents of the grid into a stream. The stream is encoded in UTF-8.
        /// </summary>
        /// <param name="stream">Destination stream.</param>
        /// <param name="format">Format of the stream to save the contents to.</param>
        /// <param name="options">Saving options.</param>
        public void Save(Stream stream, GridFileFormat format, GridSaveOptions options)
        {
            Save(stream, format, Encoding.UTF8, options);
        }

        /// <summary>
        /// Saves contents of the grid into a stream.
        /// </summary>
        /// <param name="stream">Destination stream.</param>
        /// <param name="format">Format of the stream to save the contents to.</param>
        /// <param name="encoding">Text encoding used by text writer.</param>
        /// <param name="options">Saving options.</param>
        public void Save(Stream stream, GridFileFormat format, Encoding encoding, GridSaveOptions options)
        {
            // Disposing the StreamWriter also closes the underlying stream, so the caller's stream
            // cannot be written after this returns.
            using (StreamWriter sw = new StreamWriter(stream, encoding))
            {
                Save(sw, format, options);
            }
        }

        /// <summary>
        /// Saves contents of the grid into a stream.
        /// </summary>
        /// <param name="sw">Destination stream.</param>
        /// <param name="format">Format of saving.</param>
        /// <param name="options">Saving options.</param>
        public void Save(StreamWriter sw, GridFileFormat format, GridSaveOptions options)
        {
            // Formats other than these three write nothing.
            switch (format)
            {
                case GridFileFormat.Csv:
                    // The CSV separator follows the culture's list separator, for example "," for
                    // en-US and ";" for de-DE.
                    string listSeparator = GetCultureInfo().TextInfo.ListSeparator;
                    // The four strings are the separator, the text to find, its replacement, and
                    // the cell format. For CSV, quotes are doubled and every cell is quoted, so
                    // a"b is written as "a""b".
                    SaveText(sw, options, listSeparator, "\"", "\"\"", "\"{0}\"");
                    break;
                case GridFileFormat.Text:
                    // Plain text uses tab separators, turns tabs inside cells into spaces, and
                    // writes the cell text unquoted.
                    SaveText(sw, options, "\t", "\t", " ", "{0}");
                    break;
                case GridFileFormat.Html:
                    SaveHtml(sw, options);
                    break;
            }
        }

        private void SaveText(StreamWriter sw, GridSaveOptions options, params string[] parms)
        {
            // Headers are written only when they are both visible in the grid and requested in
            // options.
            bool saveColumnHeaders = this.HeadersVisibility.HasFlag(GridHeadersVisibility.Column)
                && options.HasFlag(GridSaveOptions.SaveColumnHeaders);
            bool saveRowHeaders = this.HeadersVisibility.HasFlag(GridHeadersVisibility.Row)
                && options.HasFlag(GridSaveOptions.SaveRowHeaders);

            if (saveColumnHeaders)
            {
                // Each column header row is preceded by the matching top-left row when row headers
                // are saved, so the header lines line up with the data lines below.
                for (int row = 0; row < ColumnHeaders.Rows.Count; row++)
                {
                    var sb = new System.Text.StringBuilder();
                    if (saveRowHeaders)
                    {
                        SaveRow(sb, TopLeftCells, row, options, parms);
                    }
                    SaveRow(sb, ColumnHeaders, row, options, parms);
                    // A line is skipped when nothing was appended, for example when both panels
                    // dropped the row because of VisibleRows.
                    if (sb.Length > 0)
                        sw.WriteLine(sb.ToString());
                }
            }

            for (int row = 0; row < Rows.Count; row++)
            {
                // Only data rows are exported; group rows and other non-data rows are left out.
                if (Rows[row].IsDataRow())
                {
                    var sb = new System.Text.StringBuilder();
                    if (saveRowHeaders)
                    {
                        SaveRow(sb, RowHeaders, row, options, parms);
                    }
                    SaveRow(sb, Cells, row, options, parms);
                    if (sb.Length > 0)
                        sw.WriteLine(sb.ToString());
                }
            }
            // The writer is flushed but not closed, so a caller-supplied StreamWriter stays
            // usable.
            sw.Flush();
        }

        private void SaveRow(System.Text.StringBuilder sb, GridPanel p, int row, GridSaveOptions options, string[] parms)
        {
            // check visible rows
            if (options.HasFlag(GridSaveOptions.VisibleRows) && p.Rows[row].ActualHeight == 0)
                return;
            int count = 0;

            bool formatted = options.HasFlag(GridSaveOptions.Formatted);
            bool saveVisCols = options.HasFlag(GridSaveOptions.VisibleColumns);
            for (int col = 0; col < p.Columns.Count; col++)
            {
                // check visible columns
                if (saveVisCols && p.Columns[col].ActualWidth == 0)
                    continue;
                // The separator goes before every cell except the first on the line. Testing
                // sb.Length also covers the header panel, which may already have written into the
                // same builder, so a separator goes between header and data cells.
                if (count > 0 || sb.Length > 0)
                    sb.Append(parms[0]);
                string text = GetCellText(p, row, col, formatted);
                text = text.Replace(parms[1], parms[2]);
                sb.AppendFormat(parms[3], text);
                count++;
            }
            // For example, a text export with one column and an empty cell leaves the builder
            // empty; the space keeps SaveText from dropping that line.
            if (count > 0 && sb.Length == 0)
                sb.Append(' ');  // avoid empty rows
        }

        private static string GetCellText(GridPanel panel, int row, int col, bool formatted)
        {
            // Formatted output uses the panel's display text; raw output uses the stored value's
            // ToString, with null becoming an empty string.
            return formatted ? panel.GetCellText(row, col) : panel[row, col]?.ToString() ?? "";
        }

        private void SaveHtml(StreamWriter sw, GridSaveOptions options)
        {
            // Right-to-left grids mark the document dir='rtl', so the table columns run in the
            // same direction as on screen.
            sw.WriteLine($"<html{(this.IsRTL() ? " dir=\"rtl\"" : "")}>");
            sw.WriteLine("<head>");
            sw.WriteLine("<style type='text/css'>");
            sw.WriteLine(GetCss(options));
            sw.WriteLine("</style>");
            sw.WriteLine("</head>");
            sw.WriteLine("<body>");
            sw.WriteLine("<table cellspacing='0'>");

            bool saveColumnHeaders = this.HeadersVisibility.HasFlag(GridHeadersVisibility.Column)
                && options.HasFlag(GridSaveOptions.SaveColumnHeaders);
            bool saveRowHeaders = this.HeadersVisibility.HasFlag(GridHeadersVisibility.Row)
                && options.HasFlag(GridSaveOptions.SaveRowHeaders);
            bool saveVisCols = options.HasFlag(GridSaveOptions.VisibleColumns);

            // columns
            sw.WriteLine("<colgroup>");
            // The col list starts with the row header columns when those are saved, so it has as
            // many entries as each tr has cells.
            var cols = saveRowHeaders ? RowHeaderColumns.Concat(Columns) : Columns;
            foreach (var col in cols.Where((c) => !saveVisCols || c.IsVisible))
            {
                // A hidden column still gets a col entry unless VisibleColumns filters it, but
                // without a width.
                string css = col.IsVisible ? GetCSSWidth(col.ActualWidth) : "";
                string bg = "";
                if (!col.Background.IsDefaultBrush())
                    bg = GetCSSBackground(col.Background);
                if (!string.IsNullOrWhiteSpace(bg))
                    css += (string.IsNullOrWhiteSpace(css) ? "" : "; ") + bg;
                if (!string.IsNullOrWhiteSpace(css))
                    css = " style='" + css + "'";
                sw.WriteLine("<col" + css + "/>");
            }
            sw.WriteLine("</colgroup>");

            // column headers
            if (saveColumnHeaders)
            {
                sw.WriteLine("<thead>");
                for (int row = 0; row < ColumnHeaders.Rows.Count; row++)
                {
                    var sb = new System.Text.StringBuilder();
                    if (saveRowHeaders)
                    {
                        SaveRowHtml(sb, TopLeftCells, row, options);
                    }
                    // The last argument is passed only for column header cells.
                    SaveRowHtml(sb, ColumnHeaders, row, options, true);
                    sw.WriteLine("<tr>");
                    sw.Write(sb.ToString());
                    sw.WriteLine("</tr>");
                }
                sw.WriteLine("</thead>");
            }

            // rows
            sw.WriteLine("<tbody>");
            for (int row = 0; row < Rows.Count; row++)
            {
                if (Rows[row].IsDataRow())
                {
                    var sb = new System.Text.StringBuilder();
                    if (saveRowHeaders)
                    {
                        SaveRowHtml(sb, RowHeaders, row, options);
                    }
                    SaveRowHtml(sb, Cells, row, options);
                    sw.WriteLine("<tr>");
                    sw.Write(sb.ToString());
                    sw.WriteLine("</tr>");
                }
            }
            sw.WriteLine("</tbody>");

            // done
            sw.WriteLine("</table>");
            sw.WriteLine("</body>");
            sw.WriteLine("</html>");
            sw.Flush();
        }

        private void SaveRowHtml(StringBuilder sb, GridPanel p, int row, GridSaveOptions options, bool isHeader = false)
        {
            // check visible rows
            if (options.HasFlag(GridSaveOptions.VisibleRows) && p.Rows[row].ActualHeight == 0)
                return;

            bool formatted = options.HasFlag(GridSaveOptions.Formatted);
            bool saveVisCols = options.HasFlag(GridSaveOptions.VisibleColumns);
            for (int col = 0; col < p.Columns.Count; col++)
            {
                // check visible columns
                var c = p.Columns[col];
                if (saveVisCols && c.ActualWidth == 0)
                    continue;
                string text = GetCellText(p, row, col, formatted);
                text = HtmlEncode(text);
                if (string.IsNullOrEmpty(text))
                    text = "&nbsp;";   // avoid empty cells (Excel can't see the border style on those cells)

                // get merge range
                var mr = MergeManager.GetMergedRange(p.CellType, new GridCellRange(row, col));
                // Only the top-left cell of a merged range emits a td, with rowspan and colspan
                // covering the rest. For example, a merge over rows 2–3 and columns 0–2 writes one
                // cell at (2,0) with rowspan='2' colspan='3', and the other five cells emit
                // nothing.
                if (mr.Row == row && mr.Column == col)
                {
                    var colspan = mr.Columns.Count();
                    var colspanText = colspan > 1 ? $" colspan='{colspan}'" : "";
                    var rowspant = mr.Rows.Count();
                    var rowspant2 = rowspant > 1 ? $" rowspan='{rowspant}'" : "";

                    string css = GetCSSTextAlign(c.HorizontalAlignment);
                    var style = string.IsNullOrWhiteSpace(css) ? "" : " style='" + css + "'";

                    // The class is the camel-cased cell type name, which matches the selectors
                    // written by GetCellTypeStyle.
                    sb.Append($"<td{rowspant2}{colspanText}{style} class='{p.CellType.ToString().ToCamel()}'>{text}</td>\r\n");
                }
            }
        }

        private string GetCss(GridSaveOptions options)
        {
            var sb = new StringBuilder();

            string fontFamily = "Segoe UI";
            double fontSize = 15;
            fontFamily = FontFamily?.Source;
            fontSize = FontSize;

            sb.AppendLine("table {");
            sb.AppendLine($"font-family:{fontFamily};");
            // Converts the grid's font size from 96-per-inch units to points, written with the
            // invariant culture so the decimal mark is always a dot. For example, 15 becomes
            // 11.25pt and 16 becomes 12pt.
            sb.AppendLine(FormattableString.Invariant($"font-size:{fontSize / 96 * 72:0.##}pt;"));
            sb.AppendLine("width:100%;");
            sb.AppendLine("border-spacing:0px;");
            sb.AppendLine("table-layout: fixed;");
            sb.AppendLine("white-space: nowrap;");
            sb.AppendLine("border-collapse: collapse;");
            AppendStyle(sb, Style);
            sb.AppendLine("}");

            // Odd and even body rows get the row and alternating row styles, giving the exported
            // table the same banding as the grid.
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

            // The cell class gets borders and padding only; its colors come from the banded row
            // rules above.
            sb.Append(GetCellTypeStyle(GridCellType.Cell, false));
            sb.Append(GetCellTypeStyle(GridCellType.ColumnHeader));
            sb.Append(GetCellTypeStyle(GridCellType.RowHeader));
            sb.Append(GetCellTypeStyle(GridCellType.TopLeft));

            return sb.ToString();
        }

        private string GetCellTypeStyle(GridCellType cellType, bool generateColors = true)
        {
            var sb = new StringBuilder();

            sb.AppendLine(string.Format(".{0} {{", cellType.ToString().ToCamel()));
            string css;
            // Each grid-line brush falls back to the theme's border brush when the grid's own
            // brush is null; all four cell types share GridLinesWidth.
            var gline = this.GridLinesBrush ?? Theme.BorderBrush;
            var chgline = this.ColumnHeaderGridLinesBrush ?? Theme.BorderBrush;
            var rhgline = this.RowHeaderGridLinesBrush ?? Theme.BorderBrush;
            var thgline = this.TopLeftHeaderGridLinesBrush ?? Theme.BorderBrush;
            switch (cellType)
            {
                case GridCellType.Cell:
                    css = GetCSSBorder(this.GridLinesVisibility, gline, this.GridLinesWidth);
                    if (!string.IsNullOrWhiteSpace(css))
                        sb.AppendLine(css + ";");
                    if (generateColors)
                        AppendStyle(sb, ActualCellStyle);
                    break;
                case GridCellType.ColumnHeader:
                    css = GetCSSBorder(this.ColumnHeaderGridLinesVisibility, chgline, this.GridLinesWidth);
                    if (!string.IsNullOrWhiteSpace(css))
                        sb.AppendLine(css + ";");
                    if (generateColors)
                        AppendStyle(sb, ActualColumnHeaderStyle);
                    break;
                case GridCellType.RowHeader:
                    css = GetCSSBorder(this.RowHeaderGridLinesVisibility, rhgline, this.GridLinesWidth);
                    if (!string.IsNullOrWhiteSpace(css))
                        sb.AppendLine(css + ";");
                    if (generateColors)
                        AppendStyle(sb, ActualRowHeaderStyle);
                    break;
                case GridCellType.TopLeft:
                    css = GetCSSBorder(this.TopLeftHeaderGridLinesVisibility, thgline, this.GridLinesWidth);
                    if (!string.IsNullOrWhiteSpace(css))
                        sb.AppendLine(css + ";");
                    if (generateColors)
                        AppendStyle(sb, ActualTopLeftHeaderStyle);
                    break;
            }
            // Every cell type gets the same padding and clips overflowing text, matching the fixed
            // table layout.
            sb.AppendLine(GetCSSPadding(CellPadding) + ";");
            sb.AppendLine("overflow: hidden;");
            sb.AppendLine("}");
            return sb.ToString();
        }

        private void AppendStyle(System.Text.StringBuilder sb, Style style)
        {
            // Writes the style's background, foreground and font declarations, in that order, into
            // the open CSS rule.
            AppendBackground(sb, style);
            AppendForeground(sb, style);
            AppendFont(sb, style);
        }
    }
}
