/*
 * Adds expandable detail rows to a FlexGrid: a GridDetailRow can follow each parent row and render
 * ChildContent for the parent's item in one merged cell. The provider installs a cell factory that
 * draws an expand/collapse button, or a loading indicator, in row headers, and registers a
 * detail-row creator with the grid. A button click, or a selection change when the mode includes
 * Selection, calls ShowDetailAsync or HideDetailAsync. The first show of a detail row raises
 * DetailLoading and waits for its deferrals before marking the row loaded. _loadingRow is shared
 * between provider and factory: while it holds a row index, that row's header shows the indicator
 * and further show requests are ignored.
 */
using C1.Blazor.Core;
using C1.Blazor.Core.Licensing;
using C1.Blazor.Core.Util;
using C1.Blazor.Grid;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace C1.Blazor.Grid
{
    [C1.CodeGeneration.C1Behavior]
    public class FlexGridDetailProvider<TItem> : C1Behavior<FlexGrid>, IDependencyObject where TItem : class
    {
        /// <summary>
        /// The attached grid; null outside the attach/detach window, which UpdateDetailIcon checks.
        /// </summary>
        private FlexGrid Grid;

        [C1.CodeGeneration.C1DependencyProperty(OnChangedCallback = "UpdateDetailIcon")]
        private RenderFragment<C1Style> _detailExpandedIconTemplate;

        [C1.CodeGeneration.C1DependencyProperty(OnChangedCallback = "UpdateDetailIcon")]
        private RenderFragment<C1Style> _detailCollapsedIconTemplate;

        /// <summary>
        /// Index of the parent row whose details are being loaded, or -1 when none; only one load
        /// can run at a time.
        /// </summary>
        private int _loadingRow = -1;

        [C1.CodeGeneration.C1DependencyProperty]
        private GridLength _height = new GridLength(120d);

        [C1.CodeGeneration.C1DependencyProperty]
        private GridDetailVisibilityMode _detailVisibilityMode = GridDetailVisibilityMode.ExpandMultiple;

        [C1.CodeGeneration.C1DependencyProperty(OnChangedCallback = "UpdateDetailIcon")]
        private bool _showExpandButton = true;

        protected override void OnAttachedTo(FlexGrid grid)
        {
            base.OnAttachedTo(grid);
            this.Grid = grid;
            InitializeGrid();
        }

        protected override void OnDetachingFrom(FlexGrid grid)
        {
            FinalizeGrid();
            this.Grid = null;
            base.OnDetachingFrom(grid);
        }

        // Makes the grid show details.
        private void InitializeGrid()
        {
            // The wrapper keeps the current factory as InnerFactory so that FinalizeGrid can put
            // it back.
            Grid.CellFactory = new FlexGridDetailCellFactory<TItem>(this, Grid.CellFactory);
            Grid.SelectionChanged += OnSelectionChanged;
            // Each detail row is created hidden and takes Height at creation time, so later Height
            // changes do not reach detail rows that already exist.
            Grid.SetCreateDetails(row => 
            {
                return new GridDetailRow<TItem>(this, row)
                {
                    Height = this.Height,
                    Rows = this.Grid.Rows,
                    IsVisible = false
                };
            });
            // Repaints so the new factory and the detail-row creator take effect.
            this.Grid.Refresh();
        }

        // Makes the grid not show details.
        private void FinalizeGrid()
        {
            Grid.SelectionChanged -= OnSelectionChanged;
            // The creator is cleared before the rows are removed, so no new detail rows are made
            // during teardown.
            this.Grid.SetCreateDetails(null);
            RemoveAllDetails();
            this.Grid.Refresh();
            // Requires the grid's CellFactory to still be the wrapper installed in InitializeGrid;
            // otherwise the as-cast yields null.
            Grid.CellFactory = (Grid.CellFactory as FlexGridDetailCellFactory<TItem>).InnerFactory;
        }

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }

        /// <summary>
        /// Gets or sets the height of all detail rows.
        /// </summary>
        [Parameter]
        public GridLength Height
        {
            get { return (GridLength)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates details visibility.
        /// </summary>
        /// <value>
        /// Default value of this property is <see cref="GridDetailVisibilityMode.ExpandMultiple"/>.
        /// </value>
        [Parameter]
        public GridDetailVisibilityMode DetailVisibilityMode
        {
            get { return (GridDetailVisibilityMode)GetValue(DetailVisibilityModeProperty); }
            set { SetValue(DetailVisibilityModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of this provider.
        /// </summary>
        /// <value>
        /// It should contain <see cref="GridDetail{TItem}"/> instance inside.
        /// See example below:
        /// <code>
        /// &lt;FlexGrid ...&gt;
        ///   &lt;FlexGridDetailProvider TItem="IEmployee" ChildContent="GetEmployeeDetails"&gt;
        ///   &lt;/FlexGridDetailProvider&gt;
        /// &lt;/FlexGrid&gt;
        /// 
        /// @code {
        ///   private RenderFragment&lt;IEmployee&gt; GetEmployeeDetails = cr => @&lt;GridDetail TItem="IEmployee"&gt;
        ///     @context.FirstName
        ///     &lt;br&gt;
        ///     @(context.Vacations.Count &gt; 0 ? context.Vacations[0].Period.ToString() : "N/A")
        ///     &lt;br&gt;
        ///     @(context.Brithday.ToShortDateString())
        ///     &lt;br&gt;
        ///     @context.HomeAddress.Country &lt;/GridDetail&gt;;
        /// }
        /// </code>
        /// </value>
        [Parameter]
        public RenderFragment<TItem> ChildContent { get; set; }

        /// <summary>
        /// Gets or sets the event handler for <see cref="GridDetailLoadingEventArgs{TItem}"/>.
        /// </summary>
        [Parameter]
        public EventHandler<GridDetailLoadingEventArgs<TItem>> DetailLoading { get; set; }

        protected void OnDetailLoading(GridDetailLoadingEventArgs<TItem> e)
        {
            // Handlers receive the args that ShowDetailAsync then waits on through
            // WaitDeferralsAsync.
            DetailLoading?.Invoke(this, e);
        }

        /// <summary>
        /// Hides detail at specified index asynchronously.
        /// </summary>
        /// <param name="index">Index of parent row.</param>
        /// <returns>A task that represents the operation.</returns>
        public Task HideDetailAsync(int index)
        {
            GridRow row;
            GridDetailRow<TItem> detailRow;
            // Normalizes the index to the parent row, so passing the index of a detail row acts on
            // its parent.
            index = GetDetailRow(index, out row, out detailRow);

            if (detailRow != null)
            {
                detailRow.IsVisible = false;
                // Repaints the row headers so the expand button shows the collapsed state.
                this.Grid.Refresh(GridCellType.RowHeader);
            }

            // Hiding is synchronous, so an already completed task is returned.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Asynchronously shows the data for a specified parent row index.
        /// </summary>
        /// <param name="index">Index of parent row.</param>
        public async Task ShowDetailAsync(int index)
        {
            // A request made while another row is loading is dropped, not queued.
            if (_loadingRow != -1)
                return;

            GridRow row;
            GridDetailRow<TItem> detailRow;
            index = GetDetailRow(index, out row, out detailRow);

            if (detailRow == null)
                return;

            // Loading happens once per detail row; later shows reuse the loaded content.
            if (!detailRow.IsLoaded)
            {
                try
                {
                    // Set before the refresh below, so the factory's IsLoading check draws the
                    // activity indicator in every row-header column of this row.
                    _loadingRow = index;
                    for (int j = 0; j < Grid.CellFactory.RowHeaderColumnsCount; j++)
                    {
                        Grid.Refresh(GridCellType.RowHeader, new GridCellRange(_loadingRow, j));
                    }

                    var e = new GridDetailLoadingEventArgs<TItem>(row, detailRow);
                    OnDetailLoading(e);
                    // Waits for any deferrals that DetailLoading handlers registered.
                    await e.WaitDeferralsAsync();

                    // Reached only when loading completes. If a handler or deferral throws, the
                    // exception is discarded, IsLoaded stays false so the next show loads again,
                    // and the row is still shown below.
                    detailRow.IsLoaded = true;
                }
                catch { }
                finally
                {
                    // Runs in every case, so later requests are accepted and the indicator is gone
                    // on the next refresh.
                    _loadingRow = -1;
                }
            }

            // In single mode, the other loaded detail rows are hidden before this one is shown.
            if (DetailVisibilityMode.IsSingle())
            {
                HideAllBut(detailRow);
            }

            detailRow.IsVisible = true;

            // Repaints the row headers so the button shows the expanded state.
            this.Grid.Refresh(GridCellType.RowHeader);
        }

        private void HideAllBut(GridDetailRow<TItem> except)
        {
            // Only rows returned by GetLoadedItems are examined; detail rows not among them keep
            // their current visibility.
            var detailRows = Grid.Rows.GetLoadedItems().Where(r => r.Item is GridDetailRow<TItem>).Select(r => r.Item);
            foreach (GridDetailRow<TItem> row in detailRows)
            {
                // Each examined detail row becomes visible only if it is the excepted one.
                row.IsVisible = row == except;
            }
        }

        /// <summary>
        /// Returns the value indicating whether this details at specified row index are visible.
        /// </summary>
        public bool IsDetailVisible(int index)
        {
            var parentRow = Grid.Rows[index];
            // Climbs from a detail row to the parent above it. Example: with rows P0, D0, P1,
            // index 1 becomes 0, and row 1 (D0) is then checked as P0's detail.
            while (parentRow is GridDetailRow<TItem>)
            {
                index--;
                parentRow = Grid.Rows[index];
            }

            // A parent row with no detail row directly after it, including the last row, reports
            // false.
            var detailRow = index + 1 < Grid.Rows.Count ? Grid.Rows[index + 1] as GridDetailRow<TItem> : null;
            if (detailRow == null)
                return false;
            return detailRow.IsVisible;
        }

        /// <summary>
        /// The cell factory uses this to decide whether to draw the loading indicator for a row
        /// header.
        /// </summary>
        internal bool IsLoading(int row)
        {
            return _loadingRow == row;
        }

        /// <summary>
        /// Uses the same climb as IsDetailVisible and returns the parent index, with the parent row
        /// and the detail row that follows it, or null, as out values.
        /// </summary>
        private int GetDetailRow(int lookupIndex, out GridRow row, out GridDetailRow<TItem> detailRow)
        {
            row = Grid.Rows[lookupIndex];
            while (row is GridDetailRow<TItem>)
            {
                lookupIndex--;
                row = Grid.Rows[lookupIndex];
            }

            detailRow = lookupIndex + 1 < Grid.Rows.Count ? Grid.Rows[lookupIndex + 1] as GridDetailRow<TItem> : null;

            return lookupIndex;
        }

        private void RemoveAllDetails()
        {
            // Walks backward so that removing a row does not shift the rows still to be checked.
            for (int i = Grid.Rows.Count - 1; i >= 0; i--)
            {
                if (Grid.Rows[i] is GridDetailRow<TItem>)
                {
                    Grid.Rows.RemoveAt(i);
                }
            }
        }

        private void OnSelectionChanged(object sender, GridCellRangeEventArgs e)
        {
            if (DetailVisibilityMode.UseSelection())
            {
                // A selection that is a single detail row, such as a click inside the details,
                // leaves all details unchanged.
                if (Grid.SelectedRows.Count() == 1 && Grid.SelectedRows.First() is GridDetailRow<TItem>)
                    return;
                var parentRows = Grid.SelectedRows.Where(r => !(r is GridDetailRow<TItem>));
                if (DetailVisibilityMode.IsSingle())
                    parentRows = parentRows.Take(1);

                // ToArray snapshots the selection before the show calls change the grid. The
                // returned tasks are not awaited, so if the first call is still waiting on
                // deferrals, the later calls meet the _loadingRow guard and return.
                foreach (var parentRow in parentRows.ToArray())
                {
                    ShowDetailAsync(parentRow.Index);
                }

                this.Grid.Refresh(GridCellType.RowHeader);
            }
        }

        /// <summary>
        /// Change callback for ShowExpandButton and both icon templates; it repaints only the row
        /// headers and does nothing while detached.
        /// </summary>
        private void UpdateDetailIcon()
        {
            if (this.Grid != null)
            {
                Grid.Refresh(GridCellType.RowHeader);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether [show expand button].
        /// </summary>
        /// <value>
        /// Default value of this property is <c>true</c>
        /// </value>
        [Parameter]
        public bool ShowExpandButton
        {
            get { return (bool)GetValue(ShowExpandButtonProperty); }
            set { SetValue(ShowExpandButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content which shows expanded state.
        /// </summary>
        /// <value>
        /// The <see cref="RenderFragment{TValue}"/> instance, which is used to render the expanded button.
        /// <para>
        /// Please use the below simple code for reference.
        /// <code>
        ///  &lt;GridDetailGroupedBehavior TItem="IEmployee" GroupBy="Country"
        ///      DetailExpandedIconTemplate="DetailExpandedIconTemplate"&gt;
        ///       &lt;GridDetail TItem="IEmployee"&gt;
        ///          @context.FirstName &lt;br /&gt;
        ///          @context.Address.City &lt;br /&gt;
        ///          @context.Brithday.ToShortDateString() &lt;br /&gt;
        ///          @context.HomeAddress.Country
        ///      &lt;/GridDetail&gt;
        ///  &lt;/GridDetailGroupedBehavior&gt;
        /// @code {
        ///          private RenderFragment&lt;C1Style&gt; DetailExpandedIconTemplate = cr => @&lt;C1IconChevronUp Style="@cr"&gt;
        ///       &lt;/C1IconChevronUp&gt;;
        /// }
        /// </code>
        /// </para>
        /// </value>
        /// <seealso cref="FlexGridDetailProvider{TItem}.DetailCollapsedIconTemplate"/>
        [Parameter]
        public RenderFragment<C1Style> DetailExpandedIconTemplate
        {
            get { return (RenderFragment<C1Style>)GetValue(DetailExpandedIconTemplateProperty); }
            set { SetValue(DetailExpandedIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content which shows collapsed state.
        /// </summary>
        /// <value>
        /// The <see cref="RenderFragment{TValue}" /> instance, which is used to render the collapsed button.
        /// <para>
        /// Please refer to the sample code below:
        /// <code>
        ///  &lt;GridDetailGroupedBehavior TItem="IEmployee" GroupBy="Country"
        ///     DetailCollapsedIconTemplate="DetailCollapsedIconTemplate"&gt;
        ///       &lt;GridDetail TItem="IEmployee"&gt;
        ///          @context.FirstName &lt;br /&gt;
        ///          @context.Address.City &lt;br /&gt;
        ///          @context.Brithday.ToShortDateString() &lt;br /&gt;
        ///          @context.HomeAddress.Country
        ///      &lt;/GridDetail&gt;
        ///  &lt;/GridDetailGroupedBehavior&gt;
        /// @code {
        ///      private RenderFragment&lt;C1Style&gt; DetailCollapsedIconTemplate = cr => 
        ///     @&lt;C1IconChevronRight Style="@cr"&gt;&lt;/C1IconChevronRight&gt;;
        /// }
        /// </code>
        /// </para>
        /// </value>
        /// <seealso cref="FlexGridDetailProvider{TItem}.DetailExpandedIconTemplate"/>
        [Parameter]
        public RenderFragment<C1Style> DetailCollapsedIconTemplate
        {
            get { return (RenderFragment<C1Style>)GetValue(DetailCollapsedIconTemplateProperty); }
            set { SetValue(DetailCollapsedIconTemplateProperty, value); }
        }

        /// <summary>
        /// The default is 120 and the callback does nothing, so a new Height is read only when
        /// detail rows are created.
        /// </summary>
        public static readonly DependencyProperty HeightProperty = DependencyPropertyEx.Register<FlexGridDetailProvider<TItem>, GridLength>(
            "Height",
            new GridLength(120d),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// The default is ExpandMultiple; the mode is read on each show or selection change, so the
        /// callback does nothing.
        /// </summary>
        public static readonly DependencyProperty DetailVisibilityModeProperty = DependencyPropertyEx.Register<FlexGridDetailProvider<TItem>, GridDetailVisibilityMode>(
            "DetailVisibilityMode",
            GridDetailVisibilityMode.ExpandMultiple,
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// This property and both icon templates below repaint the row headers through
        /// UpdateDetailIcon when they change.
        /// </summary>
        public static readonly DependencyProperty ShowExpandButtonProperty = DependencyPropertyEx.Register<FlexGridDetailProvider<TItem>, bool>(
            "ShowExpandButton",
            true,
            null,
            (c, o, n) => c.UpdateDetailIcon(),
            false);

        public static readonly DependencyProperty DetailExpandedIconTemplateProperty = DependencyPropertyEx.Register<FlexGridDetailProvider<TItem>, RenderFragment<C1Style>>(
            "DetailExpandedIconTemplate",
            null,
            null,
            (c, o, n) => c.UpdateDetailIcon(),
            false);

        public static readonly DependencyProperty DetailCollapsedIconTemplateProperty = DependencyPropertyEx.Register<FlexGridDetailProvider<TItem>, RenderFragment<C1Style>>(
            "DetailCollapsedIconTemplate",
            null,
            null,
            (c, o, n) => c.UpdateDetailIcon(),
            false);
    }

    /// <summary>
    /// Reads GridDetailVisibilityMode as a set of bit flags.
    /// </summary>
    internal static class GridDetailVisibilityModeEx
    {
        public static bool IsSingle(this GridDetailVisibilityMode mode)
        {
            // Single means the ExpandMultiple bits are not all set, which includes a mode with
            // only Selection set.
            return !mode.IsMultiple();
        }

        public static bool IsMultiple(this GridDetailVisibilityMode mode)
        {
            // True only when every bit of ExpandMultiple is present in the mode.
            return (mode & GridDetailVisibilityMode.ExpandMultiple) == GridDetailVisibilityMode.ExpandMultiple;
        }

        public static bool UseSelection(this GridDetailVisibilityMode mode)
        {
            // True when the Selection bits are present, checked independently of the expand bits.
            return (mode & GridDetailVisibilityMode.Selection) == GridDetailVisibilityMode.Selection;
        }
    }

    /// <summary>
    /// Cell factory that lays out detail cells and builds each parent row's header button,
    /// delegating everything else to the wrapped factory.
    /// </summary>
    internal class FlexGridDetailCellFactory<TItem> : GridWrapCellFactory
        where TItem : class
    {
        private FlexGridDetailProvider<TItem> _provider;

        public FlexGridDetailCellFactory(FlexGridDetailProvider<TItem> provider, GridCellFactory innerFactory)
          : base(innerFactory)
        {
            _provider = provider;
        }

        public override void PrepareCellStyle(GridCellType cellType, GridCellRange range, C1Style style, C1Thickness internalBorders)
        {
            base.PrepareCellStyle(cellType, range, style, internalBorders);
            if (cellType == GridCellType.Cell)
            {
                // Detail cells get zero padding and block display, so the merged cell's content is
                // laid out edge to edge.
                if (Grid.Rows[range.Row] is GridDetailRow<TItem>)
                {
                    style.Padding = 0;
                    style.Display = C1StyleDisplay.Block;
                }
            }
        }

        public override RenderFragment GetCellContentRenderFragment(GridCellType cellType, GridCellRange range)
        {
            if (cellType == GridCellType.RowHeader && _provider.ShowExpandButton)
            {
                GridRow parentRow = Grid.Rows[range.Row];
                // Detail rows and group rows keep the default header content; only other rows get
                // the button.
                if (!(parentRow is GridDetailRow<TItem>) && !(parentRow is GridGroupRow))
                {
                    // While this row's details load, a 15 by 15 activity indicator replaces the
                    // button.
                    if (_provider.IsLoading(range.Row))
                    {
                        return (builder) =>
                        {
                            builder.OpenComponent<C1ActivityIndicator>(0);
                            builder.AddAttribute(1, "Style", new C1Style() { Width = 15, Height = 15 });
                            builder.CloseComponent();
                        };
                    }

                    return (builder) =>
                    {
                        builder.OpenComponent<DetailProviderRowHeaderCell>(0);
                        builder.AddAttribute(1, "CollapsedIconTemplate", _provider.DetailCollapsedIconTemplate);
                        builder.AddAttribute(2, "ExpandedIconTemplate", _provider.DetailExpandedIconTemplate);
                        // IsExpanded is computed when the fragment is built, so the header has to
                        // be refreshed after visibility changes, which the show and hide paths do.
                        builder.AddAttribute(3, "IsExpanded", _provider.IsDetailVisible(range.Row));
                        // The row index is captured when the fragment is built, and a click
                        // toggles that row's details.
                        builder.AddAttribute(4, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, () => OnDetailExpanded(range.Row)));
                        builder.CloseComponent();
                    };
                }
            }

            return base.GetCellContentRenderFragment(cellType, range);
        }

        private async Task OnDetailExpanded(int rowIndex)
        {
            Grid.ShowGridSelectionMenu(false);
            // Toggles the details: visible details are hidden; otherwise they are shown, and
            // loaded first if needed.
            if (_provider.IsDetailVisible(rowIndex))
            {
                await _provider.HideDetailAsync(rowIndex);
            }
            else
            {
                await _provider.ShowDetailAsync(rowIndex);
            }
        }
    }
}
