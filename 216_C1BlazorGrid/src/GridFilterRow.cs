/*
 * A grid row that holds one text filter cell per column and turns what the user types into the
 * grid's filter expression. OnAutoComplete stores each column's typed text in Filters, keyed by
 * binding. It may also offer a completion drawn from the column's data map display values or from
 * the source's distinct formatted values. It then starts PerformFiltering, which waits Delay and
 * rebuilds the expression only if Filters is unchanged since it began, with a one-slot semaphore
 * so passes never overlap. IsFiltering swaps the header's funnel icon for an activity indicator,
 * and OnFilterChanged reads Contains values from a filter set elsewhere back into Filters.
 */
using C1.Blazor.Core;
using C1.Blazor.Grid;
using C1.Blazor.Input;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.Blazor.Grid
{
    public class GridFilterRow : GridRow
    {
        /// <summary>
        /// Initial count 1 lets a single PerformFiltering pass past WaitAsync at a time; the slot
        /// is given back in its finally block.
        /// </summary>
        SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        #region Properties
        /// <summary>
        /// Key is a column binding and value the text typed in that column's cell; OnAutoComplete
        /// adds or overwrites entries, OnFilterChanged updates or removes them.
        /// </summary>
        Dictionary<string, string> Filters { get; set; } = new Dictionary<string, string>();
        [Parameter]
        public bool MatchCase { get; set; }
        [Parameter]
        public bool MatchWholeWord { get; set; }
        [Parameter]
        public bool AutoComplete { get; set; }
        /// <summary>
        /// True only between the header refresh before FilterAsync and the reset in
        /// PerformFiltering's finally block.
        /// </summary>
        public bool IsFiltering { get; private set; }
        [Parameter]
        public TimeSpan Delay { get; set; } = TimeSpan.FromMilliseconds(400);
        [Parameter]
        public string Placeholder { get; set; }
        #endregion properties        

        #region Overrides

        #region events

        /// <inheritdoc/>
        protected override void OnAttached()
        {
            base.OnAttached();
            // Subscribing on attach and unsubscribing on detach ties the handler to the grid the
            // row currently belongs to.
            Grid.FilterChanged += OnFilterChanged;
        }

        /// <inheritdoc/>
        protected override void OnDetached()
        {
            base.OnDetached();
            Grid.FilterChanged -= OnFilterChanged;
        }

        private void OnFilterChanged(object sender, EventArgs e)
        {
            // While this row's own filter is being applied, Filters is already the source of the
            // expression, so only a filter change made elsewhere is read back into the text cells.
            if (!IsFiltering)
            {
                FilterExpression exp = Grid.DataCollection.GetFilterExpression();
                // ToList takes a copy, so entries can be removed or overwritten while looping.
                foreach (var filter in Filters.ToList())
                {
                    var filterValue = GetFilterString(filter.Key, exp);
                    if (filterValue == null)
                    {
                        // The column has no Contains term left in the expression, so its text is
                        // dropped and its cell renders empty.
                        Filters.Remove(filter.Key);
                    }
                    else
                    {
                        Filters[filter.Key] = filterValue;
                    }
                }
            }
            // Runs whether or not Filters was touched, so every cell of the row redraws its text
            // and options icon.
            Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, 0, Index, Grid.CellFactory.CellsColumnsCount));
        }
        /// <summary>
        /// Searches the expression tree for the value of a Contains operation on filterPath,
        /// descending only through And groups; an Or group or any other operation gives null.
        /// Example: And(Contains Name "ab", GreaterThan Age 3) returns "ab" for "Name" and null for
        /// "Age".
        /// </summary>
        private string GetFilterString(string filterPath, FilterExpression expression)
        {
            switch (expression)
            {
                case FilterNaryExpression exp when exp.FilterCombination == FilterCombination.And:
                    foreach (var fe in exp.Expressions)
                    {
                        var filterValue = GetFilterString(filterPath, fe);
                        if (filterValue != null)
                        {
                            // The first match found depth-first wins.
                            return filterValue;
                        }
                    }
                    break;
                case FilterOperationExpression exp when exp.FilterOperation == FilterOperation.Contains && exp.FilterPath == filterPath:
                    // A null Value yields null, which makes OnFilterChanged remove the column's
                    // entry.
                    return exp.Value?.ToString();
            }
            return null;
        }
        #endregion events


        #endregion overrides

        #region Cells


        /// <inheritdoc/>
        protected internal override void PrepareCellStyle(GridCellType cellType, GridColumn column, C1Style style, C1Thickness internalBorders)
        {
            base.PrepareCellStyle(cellType, column, style, internalBorders);
            // Header cells centre their icon; data cells get zero padding because Grid.CellPadding
            // is passed to the filter cell component instead.
            switch (cellType)
            {
                case GridCellType.RowHeader:
                case GridCellType.TopLeft:
                    style.JustifyContent = C1StyleJustifyContent.Center;
                    break;
                case GridCellType.Cell:
                    style.Padding = 0d;
                    break;
            }
        }

        /// <inheritdoc/>
        protected internal override RenderFragment GetCellContentRenderFragment(GridCellType cellType, GridColumn column)
        {
            switch (cellType)
            {
                case GridCellType.RowHeader:
                case GridCellType.TopLeft:
                    // The header is refreshed before and after FilterAsync in PerformFiltering,
                    // which switches between the indicator and the funnel.
                    return IsFiltering 
                        ? new RenderFragment(builder => 
                        {
                            builder.OpenComponent<C1ActivityIndicator>(0);
                            builder.AddAttribute(1, "Style", new C1Style()
                            {
                                Width = C1GridControl.DefaultIconSize,
                                Height = C1GridControl.DefaultIconSize
                            });
                            builder.CloseComponent();
                        })
                        : C1IconTemplate.Funnel(new C1Style()
                        {
                            Width = C1GridControl.DefaultIconSize,
                            Height = C1GridControl.DefaultIconSize,
                            Color = ActualRowHeaderForeground
                        });

                default: // cell
                    return new RenderFragment(builder =>
                    {
                        // A column with no entry leaves filterValue null, so its cell starts
                        // empty.
                        Filters.TryGetValue(column.Binding, out string filterValue);
                        builder.OpenComponent<GridFilterCell>(0);
                        builder.AddAttribute(11, "Column", column);
                        builder.AddAttribute(12, "Text", filterValue);
                        builder.AddAttribute(13, "Delay", Delay);
                        builder.AddAttribute(14, "Placeholder", Placeholder);
                        builder.AddAttribute(15, "UseAutoComplete", AutoComplete);
                        // Completion requests from each cell reach OnAutoComplete with that cell
                        // as sender.
                        builder.AddAttribute(16, "AutoComplete", new EventHandler<TextBoxAutoCompleteEventArgs>(OnAutoComplete));
                        builder.AddAttribute(17, "Foreground", ActualRowHeaderForeground);
                        // A column whose own filter collection has an expression shows the filter
                        // icon; others show the normal column options icon.
                        builder.AddAttribute(18, "OptionsIconTemplate", column.FilterDataCollection.GetFilterExpression() != null ? Grid.FilterIconTemplate : Grid.ColumnOptionsIconTemplate);
                        builder.AddAttribute(19, "Padding", Grid.CellPadding);
                        builder.CloseComponent();
                    });
            }
        }

        #endregion cells

        #region Filtering
        internal override bool IsDataRow() => false;

        /// <summary>
        /// Gets a value indicating whether the edit mode of a cell in the row is allowed.
        /// </summary>
        /// <param name="column">The column containing the cell.</param>
        /// <returns>True if the cell can be edited; False otherwise.</returns>
        protected internal override bool AllowEditing(GridColumn column)
        {
            return false;
        }


        /// <summary>
        /// Records the typed text, optionally fills in a completion, then starts a filtering pass.
        /// The deferral keeps the cell waiting until Complete runs in finally, so e.Text and
        /// e.AutoComplete set after the await are still picked up.
        /// </summary>
        private async void OnAutoComplete(object sender, TextBoxAutoCompleteEventArgs e)
        {
            var deferral = e.GetDeferral();
            try
            {
                var gridFilter = sender as GridFilterCell;
                var column = gridFilter.Column;
                var matchingText = e.Text;
                // Stored before any await, so every pending pass compares its snapshot against the
                // newest text.
                Filters[column.Binding] = matchingText;
                if (AutoComplete && e.Text.Length > 0)
                {
                    // Yields control back to the caller before scanning values, which may cover
                    // the whole source.
                    await Task.Yield();
                    string candidate = "";
                    if (column.DataMap != null)
                    {
                        // First display value that starts with the typed text, ignoring case; null
                        // when none does.
                        candidate = column.DataMap.DisplayValues.FirstOrDefault(item => item.StartsWith(e.Text, StringComparison.InvariantCultureIgnoreCase));
                    }
                    else if(Grid.DataCollection.GetSource() is IEnumerable items)
                    {
                        // Distinct runs on raw cell values before formatting, so each value is
                        // formatted once; the first formatted string in source order that starts
                        // with the text is chosen.
                        candidate = items.Cast<object>()
                            .Select(item => column.GetCellValue(item))
                            .Distinct()
                            .Select(item => column.GetFormattedString(item))
                            .Where(text => text.StartsWith(e.Text, StringComparison.InvariantCultureIgnoreCase))
                            .FirstOrDefault();
                    }
                    if (!string.IsNullOrWhiteSpace(candidate))
                    {
                        // Example: typed "ab", candidate "Abacus": e.Text becomes "Ab" in the
                        // candidate's casing and e.AutoComplete becomes "acus".
                        e.Text = candidate.Substring(0, e.Text.Length);
                        e.AutoComplete = candidate.Substring(e.Text.Length);
                    }
                }
            }
            finally
            {
                deferral.Complete();
            }
            // Called after the deferral completes, so the cell gets its completion before the
            // filtering delay starts.
            PerformFiltering();
        }

        /// <summary>
        /// Debounced pass: snapshot Filters, wait Delay, take the semaphore, and apply only if
        /// Filters still matches the snapshot. Example with 400 ms delay: "a" at 0 ms and "ab" at
        /// 100 ms; the first pass wakes at 400 ms, sees "ab" instead of "a" and skips; the second
        /// wakes at 500 ms, matches, and filters.
        /// </summary>
        private async Task PerformFiltering()
        {
            // Captured so the finally block refreshes the same grid.
            var grid = Grid;
            try
            {
                // SequenceEqual later compares these key and value pairs in enumeration order.
                var filters = Filters.ToArray();
                await Task.Delay(Delay);
                await _semaphore.WaitAsync();
                if (filters.SequenceEqual(Filters.ToArray()))
                {
                    // Starting from the current expression keeps terms from other sources; only
                    // each key's scope is replaced or removed.
                    var exp = Grid.DataCollection.GetFilterExpression();
                    foreach (var filter in filters)
                    {
                        GridColumn column = grid.Columns[filter.Key];
                        if (string.IsNullOrEmpty(filter.Value))
                        {
                            // Empty text removes that column's term entirely.
                            exp = exp.RemoveExpressionInScope(filter.Key);
                        }
                        else if (column.DataMap != null)
                        {
                            // For a mapped column the text is matched, ignoring case, against each
                            // map item's display member, and the filter becomes In over the
                            // matching items' selected values, so rows are compared by stored
                            // value rather than shown text.
                            exp = exp.ReplaceExpressionInScope(filter.Key, new FilterOperationExpression(
                                filter.Key,
                                FilterOperation.In,
                                column.DataMap.DataCollection.Where(item => item.GetPropertyValue<string>(column.DataMap.DisplayMemberPath).Contains(filter.Value, StringComparison.InvariantCultureIgnoreCase))
                                            .Select(item => item.GetPropertyValue<object>(column.DataMap.SelectedValuePath))
                                            .ToArray()));
                        }
                        else
                        {
                            // Plain columns get a Contains text filter honouring MatchCase and
                            // MatchWholeWord.
                            exp = exp.ReplaceExpressionInScope(filter.Key,
                                new FilterTextExpression(filter.Key, FilterOperation.Contains, filter.Value, MatchCase, MatchWholeWord));
                        }
                    }
                    // Set before the header refresh so the activity indicator shows during
                    // FilterAsync.
                    IsFiltering = true;
                    grid.Refresh(GridCellType.RowHeader, new GridCellRange(Index, 0));
                    if (grid.DataCollection != null)
                    {
                        await grid.DataCollection.FilterAsync(exp);
                    }
                }
            }
            catch
            {
                // cancelled or disposed
            }
            finally
            {
                // Every path, including a skipped pass or a swallowed exception, resets the
                // indicator and frees the semaphore slot.
                IsFiltering = false;
                grid.Refresh(GridCellType.RowHeader, new GridCellRange(Index, 0));
                _semaphore.Release();
            }
        }
        #endregion Filtering
    }
}
