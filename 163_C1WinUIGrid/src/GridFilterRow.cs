using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using C1.DataCollection;
using C1.WinUI.Grid.CellFactories;
using C1.WinUI.Core;
using C1.WinUI.Grid.MultiRow;
using C1.WinUI.Input;
using System.Threading;
using SD = System.Diagnostics;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a row used for filtering.
    /// It contains one <see cref="GridCellType.Cell"/> for each column that is bound to a collect it can filter.  
    /// </summary>
    public class GridFilterRow : GridRow
    {
        /// <summary>
        /// Filter text per column, keyed by the column's Binding; an empty value means that
        /// column's filter is removed on the next pass.
        /// </summary>
        private Dictionary<string, string> Filters { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Gets or sets a value that determines whether filtering should be case-sensitive or case-insensitive.
        /// </summary>
        public bool MatchCase { get; set; }
        /// <summary>
        /// Gets or sets a value that determines how filtering compares text.
        /// When set to true, filtering returns item if any of its values contains the Filter as a whole word, separated by spaces.
        /// </summary>
        public bool MatchWholeWord { get; set; }
        /// <summary>
        /// Gets or sets value indicating whether the filter row should provide auto-complete suggestions as the user types.
        /// </summary>
        public bool AutoComplete { get; set; }
        /// <summary>
        /// Gets a value indicating whether the grid is filtering the data.
        /// </summary>
        public bool IsFiltering { get; private set; }
        /// <summary>
        /// Gets or sets the placeholder text to display when the filter editor cell is empty.
        /// </summary>
        public string Placeholder { get; set; }

        /// <summary>
        /// Gets a TimeSpan that represents the amount of time to wait before firing the timer that delays
        /// filtering after changes are made to the GridFilter's text property. This is primarily used
        /// to delay filtering when the user is typing in the filter box.
        /// </summary>
        public TimeSpan Delay { get; set; } = TimeSpan.FromMilliseconds(400);

        /// <summary>
        /// Gets the datatemplate for the specified cellType and col.
        /// </summary>
        /// <param name="cellType">The cell's type.</param>
        /// <param name="col">The cell's column.</param>
        /// <returns>If the type of the cell is <see cref="GridCellType.RowHeader"/> or <see cref="GridCellType.TopLeft"/>, then return the ProgressRing type while filtering,
        /// otherwise the filter icon template or <see cref="C1IconTemplate.Funnel"/>.
        /// For other cells, return the GridFilterCell type.</returns>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            // Header cells show a busy indicator while a filter pass runs, otherwise the funnel
            // icon; every other cell gets a text editor.
            if (cellType == GridCellType.RowHeader || cellType == GridCellType.TopLeft)
            {
                if (IsFiltering)
                    return typeof(ProgressRing);
                else
                    return Grid?.FilterIconTemplate ?? C1IconTemplate.Funnel;
            }
            return typeof(GridFilterCell);
        }

        /// <summary>
        /// Creates the cell content.
        /// </summary>
        /// <param name="cellType">A value that indicates the cell type.</param>
        /// <param name="col">The column this cell belongs to.</param>
        /// <param name="cellContentType"> The given cell content type.</param>
        /// <returns> A new <see cref="GridFilterCell"/> instance if <see cref="GridCellType"/> is not <see cref="GridCellType.RowHeader"/>.</returns>
        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellContentType as Type == typeof(ProgressRing))
                return new ProgressRing { Width = C1GridControl.DefaultIconSize, Height = C1GridControl.DefaultIconSize };
            // Compared by reference against the same template lookup GetCellContentType used, so a
            // template swapped between the two calls falls through to a filter cell.
            if (cellContentType == (Grid?.FilterIconTemplate ?? C1IconTemplate.Funnel))
            {
                var icon = (Grid?.FilterIconTemplate ?? C1IconTemplate.Funnel).CreateContent<C1Icon>();
                icon.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);
                return icon;
            }

            var result = new GridFilterCell();
            result.SetBackground(C1.WinUI.Core.BrushEx.Transparent);
            return result;
        }

        /// <summary>
        /// Binds the object stored in the FrameworkElement.DataContext property to the cell content.
        /// </summary>
        /// <param name="cellContent">The content of the cell.</param>
        /// <param name="cellType">The type of the cell.</param>
        /// <param name="col">The column, to which the the cell belongs.</param>
        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            var cell = cellContent as GridFilterCell;
            if (cell != null)
            {
                cell.Placeholder = Placeholder;
                cell.Column = col;
                // TryGetValue writes null when the column has no entry, so the ?? below is what
                // keeps the text empty rather than null.
                string filterValue = "";
                Filters.TryGetValue(col.Binding, out filterValue);
                cell.Text = filterValue ?? "";
                // The row's own Delay is applied later in PerformFiltering, so the cell itself
                // reports every keystroke at once.
                cell.Delay = TimeSpan.Zero;
                // Paired with the removal in UnbindCellContent; recycled cells would otherwise
                // raise the handler once per bind.
                cell.AutoComplete += OnAutoComplete;
                cell.Padding = Grid.CellPadding;
            }
            else
            {
                base.BindCellContent(cellContent, cellType, col);
            }
        }
        /// <summary>
        /// Unbinds the FrameworkElement from the data context.
        /// </summary>
        /// <param name="cellContent"> The content of the cell.</param>
        /// <param name="cellType">The type of the cell.</param>
        /// <param name="col">The column, to which the cell belongs.</param>
        protected internal override void UnbindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            var cell = cellContent as GridFilterCell;
            if (cell != null)
            {
                cell.AutoComplete -= OnAutoComplete;
            }
            else
            {
                base.UnbindCellContent(cellContent, cellType, col);
            }
        }

        /// <summary>
        /// Not a data row, so it takes no part in data indexing or aggregates.
        /// </summary>
        internal override bool IsDataRow()
        {
            return false;
        }

        /// <summary>
        /// Determines whether the cell can be edited.
        /// Always returns false.
        /// </summary>
        /// <param name="column">The column, to which the cell belongs.</param>
        /// <returns>false.</returns>
        protected internal override bool AllowEditing(GridColumn column)
        {
            return false;
        }



        /// <summary>
        /// async void because it is an event handler; the deferral keeps the editor waiting until
        /// the suggestion is set.
        /// </summary>
        private async void OnAutoComplete(object sender, TextBoxAutoCompleteEventArgs e)
        {
            var deferral = e.GetDeferral();
            try
            {
                var cell = sender as GridFilterCell;
                var column = cell.Column;
                var binding = column.Binding;
                var newValue = e.Text;
                // Recorded before any await so that a pending PerformFiltering sees the change and
                // skips its stale snapshot.
                Filters[binding] = newValue;

                // Suggestions are only looked up for non-empty text; an empty filter just clears
                // that column.
                if (AutoComplete && e.Text.Length > 0)
                {
                    // allow filter cell to set text.
                    await Task.Yield();
                    var suggest = "";
                    if(column.DataMap != null)
                    {
                        // With a data map, suggestions come from the display values rather than
                        // the raw cell values.
                        suggest = column.DataMap.DisplayValues.FirstOrDefault(item => item.StartsWith(e.Text, StringComparison.InvariantCultureIgnoreCase));
                    }
                    else
                    {
                        var items = Grid.DataCollection.GetSource();
                        if (items != null)
                        {
                            // Distinct runs on raw values before formatting, so two values that
                            // format alike can both reach the prefix test; only the first match is
                            // used.
                            suggest = items
                                .Cast<object>()
                                .Select(item => column.GetCellValue(item))
                                .Distinct()
                                .Select(item => column.GetFormattedString(item))
                                .Where(text => text.StartsWith(e.Text, StringComparison.InvariantCultureIgnoreCase))
                                .FirstOrDefault();
                        }
                    }
                    // Keeps the user's typed length and casing position: typing "ab" against
                    // "Abcde" sets the text to "Ab" and proposes "cde".
                    if (!string.IsNullOrWhiteSpace(suggest))
                    {
                        e.Text = suggest.Substring(0, e.Text.Length);
                        e.AutoComplete = suggest.Substring(e.Text.Length);
                    }
                }
            }
            finally
            {
                deferral.Complete();
            }

            // Started after the deferral completes and not awaited, so each keystroke schedules
            // its own delayed pass.
            PerformFiltering();
        }

        SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Each call snapshots the filters, waits Delay, and then applies them only if nothing
        /// changed in the meantime; the semaphore lets only one pass touch the collection at a
        /// time.
        /// </summary>
        private async Task PerformFiltering()
        {
            var grid = this.Grid;
            try
            {
                // Snapshot compared after the delay; any keystroke in between makes this pass do
                // nothing, so only the last one within Delay filters.
                var startFilter = Filters.ToArray();

                await Task.Delay(Delay);
                await _semaphore.WaitAsync();


                // only if the filters were not changed meanwhile
                if (startFilter.SequenceEqual(Filters.ToArray()))
                {
                    // Starts from the collection's current expression so filters set in other
                    // scopes are kept and only these columns' scopes are replaced.
                    FilterExpression expr = Grid.DataCollection.GetFilterExpression();
                    foreach (var filter in startFilter)
                    {
                        GridColumn column = grid.Columns[filter.Key];
                        if (string.IsNullOrEmpty(filter.Value))
                        {
                            expr = expr.RemoveExpressionInScope(filter.Key);
                        }
                        else if (column.DataMap != null)
                        {
                            // Mapped columns match on display text but filter on the stored
                            // values, using an In list of the matching keys.
                            expr = expr.ReplaceExpressionInScope(filter.Key,
                                new FilterOperationExpression(filter.Key, FilterOperation.In,
                                    column.DataMap.DataCollection
                                        .Where(item => item.GetPropertyValue<string>(column.DataMap.DisplayMemberPath, null).Contains(filter.Value, StringComparison.InvariantCultureIgnoreCase))
                                        .Select(item => item.GetPropertyValue<object>(column.DataMap.SelectedValuePath, null))
                                        .ToArray()));
                        }
                        else
                        {
                            expr = expr.ReplaceExpressionInScope(filter.Key, new FilterTextExpression(filter.Key, FilterOperation.Contains, filter.Value, MatchCase, MatchWholeWord));
                        }
                    }
                    // Set before the await so the header switches to the busy indicator for the
                    // whole filter call.
                    IsFiltering = true;
                    grid.Refresh(GridCellType.RowHeader, new GridCellRange(Index, 0));
                    if (grid.DataCollection != null)
                        await grid.DataCollection.FilterAsync(expr);
                }
            }
            catch
            { }
            finally
            {
                // Runs on every path, including skipped passes and swallowed exceptions, so the
                // header always returns to the icon.
                IsFiltering = false;
                grid.Refresh(GridCellType.RowHeader, new GridCellRange(Index, 0));
                _semaphore.Release();
            }
        }
    }
}
