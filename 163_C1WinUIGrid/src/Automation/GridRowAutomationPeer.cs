/*
 * Exposes one panel row as an automation element between the panel peer and its cell peers. Cell
 * peers are built by a select projection over the panel's columns and held in a cache collection.
 * GetCellPeer maps a column to its merged range first, so every column inside a merge returns the
 * peer of the merge's first column. The row's control type, name and patterns depend on whether
 * its panel is a header panel, whether the row is a group row, and whether the grid has an
 * ItemsSource. Non-header rows can be scrolled into view and selected as a whole through the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Windows.Foundation;
using C1.WinUI.Core;

namespace C1.WinUI.Grid.Automation
{
    public class GridRowAutomationPeer : GridVirtualAutomationPeer, IScrollItemProvider, ISelectionItemProvider, IDisposable
    {
        GridRow _row;
        /// <summary>
        /// Cell peers indexed by panel column index, each created with this row and the panel's
        /// cell type.
        /// </summary>
        DataCollection.IDataCollection<GridCellAutomationPeer> _cells;
        public GridRowAutomationPeer(GridPanelPeer panelPeer, GridRow row)
        {
            this.PanelPeer = panelPeer;
            this.Panel = panelPeer.Panel;
            _row = row;
            _cells = new DataCollection.C1CacheDataCollection<GridCellAutomationPeer>(new DataCollection.C1SelectDataCollection<GridColumn, GridCellAutomationPeer>(Panel.Columns, (index, column) => new GridCellAutomationPeer(this, Panel.CellType, row, column)));
            _cells.CollectionChanged += OnCellsChanged;
        }

        public void Dispose()
        {
            _cells.CollectionChanged -= OnCellsChanged;
        }

        public GridPanelPeer PanelPeer { get; }

        public FlexGridAutomationPeer GridPeer => this.PanelPeer.GridPeer;

        public GridPanel Panel { get; }

        public FlexGrid Grid => this._row.Grid;

        public bool IsHeader => this.Panel.CellType != GridCellType.Cell;

        public bool IsGroup => this._row is GridGroupRow;

        /// <summary>
        /// With no ItemsSource, non-header, non-group rows become Custom elements, and every
        /// unbound row gets an empty name.
        /// </summary>
        private bool IsBound => this.Grid.ItemsSource != null;

        /// <summary>
        /// The checks run in order. A row in a header panel is Header even if it is a group row. A
        /// group row is Group even when the grid is unbound.
        /// </summary>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            if (this.IsHeader)
                return AutomationControlType.Header;

            if (this.IsGroup)
                return AutomationControlType.Group;

            if (!IsBound)
                return AutomationControlType.Custom;

            return AutomationControlType.DataItem;
        }

        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // Header rows expose no patterns; data and group rows expose ScrollItem and
            // SelectionItem.
            if (!this.IsHeader && (patternInterface == PatternInterface.ScrollItem || patternInterface == PatternInterface.SelectionItem))
                return this;

            return null;
        }

        protected override object NavigateCore(AutomationNavigationDirection direction)
        {
            if (direction == AutomationNavigationDirection.Parent)
                return this.PanelPeer;

            return base.NavigateCore(direction);
        }

        protected override IList<AutomationPeer> GetChildrenCore()
        {
            var children = new List<AutomationPeer>();

            // A negative Index gives no children.
            if (this.Panel.ViewRange != null && _row.Index >= 0)
            {
                foreach (var column in this.Panel.ViewRange.Columns)
                {
                    var cell = this._cells[column];
                    // A merged region is listed only once, under the row and column where its
                    // range starts. For example, a merge over rows 3 to 4 and columns 1 to 2 is a
                    // child of row 3 at column 1 and is skipped everywhere else.
                    if (cell.Range.Row == this._row.Index && cell.Range.Column == column)
                        children.Add(cell);
                }
            }

            return children;
        }

        public void ScrollIntoView()
        {
            // Scrolls the grid to this row's Index; the other arguments are passed as they stand.
            this.Grid.ScrollIntoView(this._row.Index, -1, 8, false);
        }

        protected override string GetClassNameCore()
        {
            return "GridRow";
        }

        /// <summary>
        /// Group rows use their group text. Other bound rows use the data item's ToString, falling
        /// back to "" when the row or item is null.
        /// </summary>
        protected override string GetNameCore()
        {
            if (this.IsHeader || !this.IsBound)
                return "";
            return this.IsGroup ? (this._row as GridGroupRow).GroupText : this._row?.DataItem?.ToString() ?? "";
        }

        protected override AutomationOrientation GetOrientationCore()
        {
            return AutomationOrientation.Horizontal;
        }

        protected override bool IsOffscreenCore()
        {
            // Header rows are never offscreen. A data row is offscreen when columns 0 to
            // _cells.Count - 1 of its Index miss the grid's view range: row 30 with 5 columns
            // tests row 30, columns 0 to 4.
            return !this.IsHeader && !this.Grid.ViewRange.Intersects(new GridCellRange(this._row.Index, 0, _row.Index, _cells.Count - 1));
        }

        protected override Rect GetBoundingRectangleCore()
        {
            var gridRect = this.GridPeer.GetBoundingRectangle();
            var factory = this.Grid.CellFactory;

            // TopLeft sets both flags, since it covers the header rows and the header columns.
            bool includeRowHeader = this.Panel.CellType == GridCellType.RowHeader || this.Panel.CellType == GridCellType.TopLeft;
            bool includeColumnHeader = this.Panel.CellType == GridCellType.ColumnHeader || this.Panel.CellType == GridCellType.TopLeft;

            // One row high. Row-header and top-left panels start at column 0. The width is the row-header column
            // count for row-header and top-left panels, and the data column count otherwise.
            var range = new GridControlRange(factory.ConvertToGlobalRow(includeColumnHeader, this._row.Index),
                includeRowHeader ? 0 : factory.RowHeaderColumnsCount,
                1,
                includeRowHeader ? factory.RowHeaderColumnsCount : factory.CellsColumnsCount);

            // The position is taken within the full range and zoomed. The line below shifts it by
            // the scroll position on both axes and offsets it by the grid peer's bounds.
            var cellRect = factory.GetCellPosition(factory.FullRange, range).Scale(this.Grid.ZoomScale);

            return new Rect(gridRect.Left - this.Grid.ScrollPosition.X + cellRect.Left, gridRect.Top - this.Grid.ScrollPosition.Y + cellRect.Top, cellRect.Width, cellRect.Height);
        }

        /// <summary>
        /// Returns null for a negative Index. Otherwise it returns the peer at the merged range's
        /// first column: column 3 in a merge over columns 2 to 4 gives the column-2 peer.
        /// </summary>
        internal GridCellAutomationPeer GetCellPeer(int column)
        {
            if (this._row.Index < 0)
                return null;

            var cell = this.Grid.MergeManager.GetMergedRange(this.Panel.CellType, new GridCellRange(this._row.Index, column));

            return this._cells[cell.Column];
        }

        // handlers

        private void OnCellsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        internal void OnScrollChanged()
        {
        }

        /// <summary>
        /// False when the grid has no selection.
        /// </summary>
        public bool IsSelected => this.Grid.Selection?.ContainsRow(_row.Index) ?? false;

        public IRawElementProviderSimple SelectionContainer
        {
            get
            {
                return this.ProviderFromPeer(this.GridPeer);
            }
        }

        /// <summary>
        /// Only single selection through Select is offered; AddToSelection and RemoveFromSelection
        /// throw NotSupportedException.
        /// </summary>
        public void AddToSelection()
        {
            throw new NotSupportedException();
        }

        public void RemoveFromSelection()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Selects through the grid by this row's Index, with column -1 and the flags passed as
        /// they stand.
        /// </summary>
        public void Select()
        {
            this.Grid.Select(this._row.Index, -1, true, false);
        }
    }
}
