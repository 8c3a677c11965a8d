/*
 * Represents one grid panel as a pane in the automation tree, between the grid peer and its row
 * peers. The panel is the data cells, the column headers, the row headers or the top-left corner.
 * Row peers are built by a select projection over the panel's rows and held in a cache collection.
 * When the cache unloads a peer, this class disposes it. Children are only the rows in the panel's
 * current view range. Bounds come from the cell factory's offsets and extents for the panel's
 * region, with zoom and scrolling applied per panel type.
 */
using System;
using System.Collections.Generic;
using C1.WinUI.Core;
using C1.WinUI.Grid.Automation;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;

namespace C1.WinUI.Grid.Automation
{
    public class GridPanelPeer : GridVirtualAutomationPeer, IDisposable
    {
        /// <summary>
        /// Row peers indexed by panel row index. GetChildrenCore, GetRowPeer and GetCellPeer all
        /// index into this collection.
        /// </summary>
        DataCollection.C1CacheDataCollection<GridRowAutomationPeer> _rows;
        public GridPanelPeer(FlexGridAutomationPeer gridPeer, GridPanel panel)
        {
            this.GridPeer = gridPeer;
            this.Panel = panel;
            // The factory ignores the index and builds each peer from the row object, with this
            // panel peer as its parent.
            _rows = new DataCollection.C1CacheDataCollection<GridRowAutomationPeer>(new DataCollection.C1SelectDataCollection<GridRow, GridRowAutomationPeer>(panel.Rows, (index, row) => new GridRowAutomationPeer(this, row)));
            // Disposing an unloaded row peer detaches it from its cell collection's
            // CollectionChanged event.
            _rows.ItemUnloaded += OnRowUnloaded;
            _rows.CollectionChanged += OnRowsChanged;
        }

        /// <summary>
        /// Unhooks the two handlers attached in the constructor, so the cache no longer calls back
        /// into this peer.
        /// </summary>
        public void Dispose()
        {
            _rows.ItemUnloaded -= OnRowUnloaded;
            _rows.CollectionChanged -= OnRowsChanged;
        }

        private void OnRowUnloaded(object sender, DataCollection.CacheDataCollectionItemEventArgs<GridRowAutomationPeer> e)
        {
            e.Item.Dispose();
        }

        public FlexGridAutomationPeer GridPeer { get; }

        public GridPanel Panel { get; }

        public bool IsHeader => this.Panel.CellType != GridCellType.Cell;

        /// <summary>
        /// A panel offers no control patterns; the row and cell peers supply scroll, selection,
        /// table and value behavior.
        /// </summary>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            return null;
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Pane;
        }

        /// <summary>
        /// Only the row peers currently held in the cache are told about the scroll, not every row
        /// of the panel.
        /// </summary>
        internal void OnScrollChanged()
        {
            foreach (var item in _rows.GetCachedItems())
            {
                item.Item.OnScrollChanged();
            }
        }

        protected override object NavigateCore(AutomationNavigationDirection direction)
        {
            if (direction == AutomationNavigationDirection.Parent)
                return this.GridPeer;

            return base.NavigateCore(direction);
        }

        protected override IList<AutomationPeer> GetChildrenCore()
        {
            List<AutomationPeer> children = new List<AutomationPeer>();

            // The Count check keeps an empty panel from indexing the cache. Without a view range,
            // the panel reports no children.
            if (this.Panel.ViewRange != null && this._rows.Count > 0)
            {
                // Rows outside the view range get no place in the tree: a view range over rows 10
                // to 24 yields 15 row peers.
                foreach (var row in this.Panel.ViewRange.Rows)
                {
                    children.Add(this._rows[row]);
                }
            }

            return children;
        }

        protected override string GetNameCore()
        {
            return "";
        }

        protected override string GetClassNameCore()
        {
            return "GridPanel";
        }

        protected override AutomationOrientation GetOrientationCore()
        {
            return AutomationOrientation.Vertical;
        }

        /// <summary>
        /// Always on screen; each row and cell peer works out its own offscreen state.
        /// </summary>
        protected override bool IsOffscreenCore()
        {
            return false;
        }

        /// <summary>
        /// Each case builds a rectangle in unscaled content coordinates. It then applies zoom and
        /// scrolling only where that panel gets them, and finally offsets the result by the grid
        /// peer's bounds.
        /// </summary>
        protected override Rect GetBoundingRectangleCore()
        {
            var gridRect = this.GridPeer.GetBoundingRectangle();
            var factory = this.GridPeer.Grid.CellFactory;
            Rect rect;

            switch (this.Panel.CellType)
            {
                // Data cells start after the row-header columns and column-header rows. They are
                // zoomed and scroll on both axes.
                case GridCellType.Cell:
                default:
                    rect = new Rect(
                        new Point(factory.GetColumnOffset(0, factory.RowHeaderColumnsCount), factory.GetRowOffset(0, factory.ColumnHeaderRowsCount)),
                        factory.GetExtentSize(new GridControlRange(
                            factory.ColumnHeaderRowsCount, factory.RowHeaderColumnsCount,
                            factory.CellsRowsCount, factory.CellsColumnsCount)));

                    rect = rect.Scale(this.GridPeer.Grid.ZoomScale);
                    rect = rect.Translate(-this.GridPeer.Grid.ScrollPosition.X, -this.GridPeer.Grid.ScrollPosition.Y);
                    break;

                // Column headers start at the top edge, are zoomed, and scroll only horizontally
                // with the data.
                case GridCellType.ColumnHeader:
                    rect = new Rect(
                        new Point(factory.GetColumnOffset(0, factory.RowHeaderColumnsCount), 0),
                        factory.GetExtentSize(new GridControlRange(
                            0, factory.RowHeaderColumnsCount,
                            factory.ColumnHeaderRowsCount, factory.CellsColumnsCount)));

                    rect = rect.Scale(this.GridPeer.Grid.ZoomScale);
                    rect = rect.Translate(-this.GridPeer.Grid.ScrollPosition.X, 0);
                    break;

                // Row headers start at the left edge and scroll only vertically; this case applies
                // no zoom.
                case GridCellType.RowHeader:
                    rect = new Rect(
                        new Point(0, factory.GetRowOffset(0, factory.ColumnHeaderRowsCount)),
                        factory.GetExtentSize(new GridControlRange(
                            factory.ColumnHeaderRowsCount, 0,
                            factory.CellsRowsCount, factory.RowHeaderColumnsCount)));

                    rect = rect.Translate(0, -this.GridPeer.Grid.ScrollPosition.Y);
                    break;

                // The top-left corner stays at the origin, with no zoom and no scroll offset.
                case GridCellType.TopLeft:
                    rect = new Rect(new Point(0, 0), factory.GetExtentSize(new GridControlRange(
                        0, 0,
                        factory.ColumnHeaderRowsCount, factory.RowHeaderColumnsCount)));
                    break;
            }
            return new Rect(gridRect.Left + rect.Left, gridRect.Top + rect.Top, rect.Width, rect.Height);
        }

        /// <summary>
        /// The row index is panel-local; the row peer resolves merges for the column.
        /// </summary>
        internal GridCellAutomationPeer GetCellPeer(int row, int column)
        {
            return this._rows[row].GetCellPeer(column);
        }

        internal GridRowAutomationPeer GetRowPeer(int row)
        {
            return this._rows[row];
        }

        private void OnRowsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }
    }
}
