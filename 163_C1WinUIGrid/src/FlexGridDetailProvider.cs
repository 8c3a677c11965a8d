using C1.CodeGeneration;
using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using System;
using System.Linq;
using System.Threading.Tasks;
using C1.DataCollection;

#if DOTNET || NETCORE
using Microsoft.UI.Xaml.Controls;
#endif

namespace C1.WinUI.Grid
{
    /// <summary>
    /// A FlexGrid behavior that enables details display for a single FlexGrid row
    /// or for a group of selected rows.
    /// The details are shown in a row under the host row, and are visible when the host row is
    /// expanded.
    /// The row details are defined as a flat data template that contains the
    /// visual representation of a distinct row.
    /// </summary>
    public class FlexGridDetailProvider : FlexGridDetailProvider<object>
    {
        #region Constructor
        public FlexGridDetailProvider() { }
        #endregion
    }
    /// <summary>
    /// A FlexGrid behavior that enables details display for a single FlexGrid row
    /// or for a group of selected rows.
    /// The details are shown in a row under the host row, and are visible when the host row is
    /// expanded.
    /// The row details are defined as a flat data template that contains the
    /// visual representation of a distinct row.
    /// </summary>
    [C1BehaviorAttribute()]
    [Microsoft.UI.Xaml.Markup.ContentProperty(Name = "RowDetailTemplate")]
    public class FlexGridDetailProvider<TItem> : C1Behavior<FlexGrid>, IDependencyObject where TItem : class
    {

        private FlexGrid Grid;
        private int _loadingRow = -1;

        #region Constructor
        public FlexGridDetailProvider() { }
        #endregion
        #region Events

        /// <summary>
        /// Occurs after the detail host cell is created and allows you to change its content.
        /// </summary>
        public event EventHandler<GridDetailCellCreatingEventArgs>? DetailCellCreating;

        /// <summary>
        /// Raises the <see ref="DetailCellCreating"/> event.
        /// </summary>
        /// <param name="e">Details about the event.</param>
        protected void OnDetailCellCreating(GridDetailCellCreatingEventArgs e)
        {
            DetailCellCreating?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when a detail row is to be loaded.
        /// </summary>
        public event EventHandler<GridDetailLoadingEventArgs<TItem>>? DetailLoading;

        /// <summary>
        /// Raises the <see ref="DetailLoading"/> event.
        /// </summary>
        /// <param name="e">Details about the event.</param>
        protected void OnDetailLoading(GridDetailLoadingEventArgs<TItem> e)
        {
            DetailLoading?.Invoke(this, e);
        }
        #endregion

        #region Public methods


        internal FrameworkElement? CreateDetails(GridDetailRow<TItem> row)
        {
            FrameworkElement? details = null;

            // 1. create a default content if RowDetailTemplate is defined
            if (RowDetailTemplate != null)
            {
                details = RowDetailTemplate.CreateContent() as FrameworkElement;
                details.SetDataContext(row.DataSource);
            }

            if (details == null) // just an empty TextBlock
            {
                details = new TextBlock();
            }

            // 2. raise CellCreating event
            GridDetailCellCreatingEventArgs e = new GridDetailCellCreatingEventArgs(row, details);
            OnDetailCellCreating(e);

            return e.Content;
        }

        /// <summary>
        /// Hides a details row with a specified index.
        /// </summary>
        /// <param name="index">The row index.</param>
        /// <returns>
        /// An asynchronous task that represents the action of hiding a details row.
        /// </returns>
        public Task HideDetailAsync(int index)
        {
            index = GetDetailRow(index, out var _, out var detailRow);
            if (detailRow!= null)
            {
                detailRow.IsVisible = false;
                Grid.Refresh(GridCellType.RowHeader);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Starts an asynchronous task that shows a details row with a specified index.
        /// </summary>
        /// <param name="index">The row index.</param>
        /// <returns>
        /// An asynchronous task that represents the action of showing a details row.
        /// </returns>
        public async Task ShowDetailAsync(int index)
        {
            if (_loadingRow != -1)
            {
                return;
            }

            index = GetDetailRow(index, out var row, out var detailRow);
            if (detailRow == null)
            {
                return;
            }

            if (!detailRow.IsLoaded)
            {
                try
                {
                    _loadingRow = index;
                    for (int i = 0; i < Grid.CellFactory.RowHeaderColumnsCount; i++)
                    {
                        Grid.Refresh(GridCellType.RowHeader, new GridCellRange(_loadingRow, i));
                    }
                    var e = new GridDetailLoadingEventArgs<TItem>(row, detailRow);
                    OnDetailLoading(e);
                    await e.WaitDeferralsAsync();
                    detailRow.IsLoaded = true;
                }
                catch
                {
                }
                finally
                {
                    _loadingRow = -1;
                }
            }

            if (DetailVisibilityMode.IsSingle())
            {
                HideAllBut(detailRow);
            }
            detailRow.IsVisible = true;
            Grid.Refresh(GridCellType.RowHeader);
        }

        private void HideAllBut(GridDetailRow<TItem> except)
        {
            foreach (GridDetailRow<TItem> row in Grid.Rows.GetLoadedItems().Where(r => r.Item is GridDetailRow<TItem>).Select(r => r.Item))
            {
                row.IsVisible = row == except;
            }
        }

        /// <summary>
        /// Determines whether a details row is visible in the specified row index.
        /// </summary>
        /// <param name="index">The row index.</param>
        /// <returns>
        ///   <c>true</c> if this details row is visible; otherwise, <c>false</c>.
        /// </returns>
        public bool IsDetailVisible(int index)
        {
            var row = Grid.Rows[index];
            while (row is GridDetailRow<TItem>)
            {
                index--;
                row = Grid.Rows[index];
            }
            var detail = index + 1 < Grid.Rows.Count ? Grid.Rows[index + 1] as GridDetailRow<TItem> : null;
            if (detail == null)
                return false;
            return detail.IsVisible;
        }

        internal bool IsLoading(int row)
        {
            return _loadingRow == row;
        }
        #endregion

        #region Helper methods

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
            for (int i = Grid.Rows.Count - 1; i >= 0; i--)
            {
                if (Grid.Rows[i] is GridDetailRow<TItem>)
                {
                    Grid.Rows.RemoveAt(i);
                }
            }
        }
        #endregion

        #region Private Methods
        private void OnSelectionChanged(object? sender, GridCellRangeEventArgs e)
        {
            if (DetailVisibilityMode.UseSelection())
            {
                if (Grid.SelectedRows.Count() == 1 && Grid.SelectedRows.First() is GridDetailRow<TItem>)
                    return;
                var rows = Grid.SelectedRows.Where(r => !(r is GridDetailRow<TItem>));
                if (DetailVisibilityMode.IsSingle())
                {
                    rows = rows.Take(1);
                }
                foreach (var row in rows.ToArray())
                {
                    _ = ShowDetailAsync(row.Index);
                }
                Grid.Refresh(GridCellType.RowHeader);
            }
        }

        private void UpdateDetailIcon()
        {
            if (Grid != null)
                Grid.Refresh(GridCellType.RowHeader);
        }
        #endregion

        #region DependencyProperties
        [C1DependencyPropertyAttribute("GridLength", DefaultValue = "GridLength.Auto")]
        public static readonly DependencyProperty HeightProperty =
            C1.WinUI.Core.DependencyPropertyEx.Register<FlexGridDetailProvider<TItem>, GridLength>("Height", new GridLength(120), (c, o, n) =>
            {
            });
        public GridLength Height
        {
            get { return (GridLength)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        [C1DependencyPropertyAttribute("GridDetailVisibilityMode", DefaultValue = "GridDetailVisibilityMode.ExpandMultiple")]
        public static readonly DependencyProperty DetailVisibilityModeProperty =
            C1.WinUI.Core.DependencyPropertyEx.Register<FlexGridDetailProvider<TItem>, GridDetailVisibilityMode>("DetailVisibilityMode", GridDetailVisibilityMode.ExpandMultiple, (c, o, n) =>
            {
            });
        public GridDetailVisibilityMode DetailVisibilityMode
        {
            get { return (GridDetailVisibilityMode)GetValue(DetailVisibilityModeProperty); }
            set { SetValue(DetailVisibilityModeProperty, value); }
        }

        [C1DependencyPropertyAttribute("DataTemplate")]
        public static readonly DependencyProperty RowDetailTemplateProperty =
            C1.WinUI.Core.DependencyPropertyEx.Register<FlexGridDetailProvider<TItem>, DataTemplate>("RowDetailTemplate", null, (c, o, n) =>
            {
            });
        public DataTemplate RowDetailTemplate
        {
            get { return (DataTemplate)GetValue(RowDetailTemplateProperty); }
            set { SetValue(RowDetailTemplateProperty, value); }
        }

        [C1DependencyPropertyAttribute("bool", DefaultValue = true)]
        public static readonly DependencyProperty ShowExpandButtonProperty =
            C1.WinUI.Core.DependencyPropertyEx.Register<FlexGridDetailProvider<TItem>, bool>("ShowExpandButton", true, (c, o, n) =>
            {
                c.UpdateDetailIcon();    
            });
        public bool ShowExpandButton
        {
            get { return (bool)GetValue(ShowExpandButtonProperty); }
            set { SetValue(ShowExpandButtonProperty, value); }
        }

        [C1DependencyPropertyAttribute("C1IconTemplate")]
        public static readonly DependencyProperty DetailExpandedIconTemplateProperty =
            C1.WinUI.Core.DependencyPropertyEx.Register<FlexGridDetailProvider<TItem>, C1IconTemplate>("DetailExpandedIconTemplate", null, (c, o, n) =>
            {
                c.UpdateDetailIcon();
            });
        public C1IconTemplate DetailExpandedIconTemplate
        {
            get { return (C1IconTemplate)GetValue(DetailExpandedIconTemplateProperty); }
            set { SetValue(DetailExpandedIconTemplateProperty, value); }
        }

        [C1DependencyPropertyAttribute("C1IconTemplate")]
        public static readonly DependencyProperty DetailCollapsedIconTemplateProperty =
            C1.WinUI.Core.DependencyPropertyEx.Register<FlexGridDetailProvider<TItem>, C1IconTemplate>("DetailCollapsedIconTemplate", null, (c, o, n) =>
            {
                c.UpdateDetailIcon();
            });
        public C1IconTemplate DetailCollapsedIconTemplate
        {
            get { return (C1IconTemplate)GetValue(DetailCollapsedIconTemplateProperty); }
            set { SetValue(DetailCollapsedIconTemplateProperty, value); }
        }
        #endregion

        #region C1Behavior implementation
        protected override void OnAttachedTo(FlexGrid grid)
        {
            base.OnAttachedTo(grid);
            Grid = grid;
            InitializeGrid();
        }

        protected override void OnDetachingFrom(FlexGrid grid)
        {
            FinalizeGrid();
            Grid = null;
            base.OnDetachingFrom(grid);
        }
        #endregion

        private void InitializeGrid()
        {
            Grid.CellFactory = new FlexGridDetailCellFactory<TItem>(this, Grid.CellFactory);
            Grid.SelectionChanged += OnSelectionChanged;
            Grid.SetCreateDetails(row => new GridDetailRow<TItem>(this, row) { Height = Height, IsVisible = false });
            Grid.Refresh();
        }

        private void FinalizeGrid()
        {
            Grid.SelectionChanged -= OnSelectionChanged;
            Grid.SetCreateDetails(null);
            RemoveAllDetails();
            Grid.Refresh();
            Grid.CellFactory = ((FlexGridDetailCellFactory<TItem>)Grid.CellFactory).InnerFactory;
        }

    }
}
