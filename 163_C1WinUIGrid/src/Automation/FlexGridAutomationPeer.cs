using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Controls;
using C1.WinUI.Core;

namespace C1.WinUI.Grid.Automation
{
    /// <summary>
    /// Represents an UI Automation peer for the <see cref="FlexGrid"/>.
    /// </summary>
    public class FlexGridAutomationPeer : FrameworkElementAutomationPeer, ISelectionProvider, ITableProvider, IGridProvider, IDisposable
    {
        private GridPanelPeer _cellsPanelPeer;
        private GridPanelPeer _columnHeaderPanelPeer;
        private GridPanelPeer _rowHeaderPanelPeer;
        private GridPanelPeer _topLeftHeaderPanelPeer;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGridAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner">The FlexGrid control derived from FrameworkElementAutomationPeer.</param>
        public FlexGridAutomationPeer(FlexGrid owner)
            : base(owner)
        {
            _cellsPanelPeer = new GridPanelPeer(this, owner.Cells);
            _columnHeaderPanelPeer = new GridPanelPeer(this, owner.ColumnHeaders);
            _rowHeaderPanelPeer = new GridPanelPeer(this, owner.RowHeaders);
            _topLeftHeaderPanelPeer = new GridPanelPeer(this, owner.TopLeftCells);
            // Scroll changes are passed to the panel peers so they can refresh which cells are in
            // view. Dispose must remove this handler, or the scroll viewer keeps the peer alive.
            this.Grid.ScrollViewer.ViewChanged += this.OnViewChanged;
        }

        /// <summary>
        /// Releases the resource used by the <see cref="FlexGridAutomationPeer"/>.
        /// </summary>
        public void Dispose()
        {
            this.Grid.ScrollViewer.ViewChanged -= this.OnViewChanged;
            _cellsPanelPeer.Dispose();
            _columnHeaderPanelPeer.Dispose();
            _rowHeaderPanelPeer.Dispose();
            _topLeftHeaderPanelPeer.Dispose();
        }

        private void OnViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            // The top-left panel is not notified because it does not scroll.
            _cellsPanelPeer.OnScrollChanged();
            _columnHeaderPanelPeer.OnScrollChanged();
            _rowHeaderPanelPeer.OnScrollChanged();
        }

        /// <summary>
        /// Gets the FlexGrid control associated with this automation peer.
        /// </summary>
        public FlexGrid Grid
        {
            get { return Owner as FlexGrid; }
        }

        /// <inheritdoc />
        protected override string GetClassNameCore()
        {
            return nameof(FlexGrid);
        }

        /// <inheritdoc />
        protected override string GetNameCore()
        {
            return nameof(FlexGrid);
        }

        /// <inheritdoc />
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.DataGrid;
        }

        /// <inheritdoc />
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            switch (patternInterface)
            {
                case PatternInterface.Selection:
                case PatternInterface.Grid:
                case PatternInterface.Table:
                    return this;

                case PatternInterface.Scroll:
                    ScrollViewer viewer = this.Grid.ScrollViewer;
                    if (viewer != null)
                    {
                        AutomationPeer peer = AutomationPeerEx.FromElement(viewer);
                        IScrollProvider provider = peer as IScrollProvider;
                        // Both checks are needed: a peer may exist without implementing
                        // IScrollProvider, in which case Scroll is reported as unsupported (null).
                        if (peer != null && provider != null)
                        {
                            // Pointing the scroll viewer peer's EventsSource at this peer makes
                            // scroll events appear to come from the grid rather than from its
                            // inner scroll viewer.
                            peer.EventsSource = this;
                            return provider;
                        }
                    }
                    break;
            }

            return null;
        }

        /// <inheritdoc />
        protected override IList<AutomationPeer> GetChildrenCore()
        {
            ScrollViewer viewer = this.Grid.ScrollViewer;

            if (viewer != null)
            {
                var list = new List<AutomationPeer>
                {
                    _cellsPanelPeer
                };

                if (this.Grid.HeadersVisibility.HasFlag(GridHeadersVisibility.Column))
                {
                    list.Add(_columnHeaderPanelPeer);
                }

                if (this.Grid.HeadersVisibility.HasFlag(GridHeadersVisibility.Row))
                {
                    list.Add(_rowHeaderPanelPeer);
                }

                // The top-left header panel is exposed only when every header kind is visible.
                // With only row or only column headers, that corner is left out of the tree.
                if (this.Grid.HeadersVisibility == GridHeadersVisibility.All)
                {
                    list.Add(_topLeftHeaderPanelPeer);
                }

                // Only the scroll bar peers of the scroll viewer are added; its other children are
                // skipped here because the panel peers above already cover them.
                list.AddRange(
                    FrameworkElementAutomationPeer.CreatePeerForElement(viewer).GetChildren()
                    .OfType<ScrollBarAutomationPeer>());

                return list;
            }

            // Without a scroll viewer (for example, before the template is applied), the default
            // children are returned, not the panel peers.
            return base.GetChildrenCore();
        }

        #region IGridProvider

        /// <summary>
        /// Gets the primary direction of traversal for the table. 
        /// </summary>
        /// <value>In FlexGrid, cells are traversed from left to right and from top to bottom.</value>
        public RowOrColumnMajor RowOrColumnMajor => RowOrColumnMajor.RowMajor;

        /// <summary>
        /// Gets the total number of columns in the grid.
        /// </summary>
        public int ColumnCount
        {
            get { return this.Grid.Columns.Count; }
        }

        /// <summary>
        /// Gets the total number of rows in the grid.
        /// </summary>
        public int RowCount
        {
            get { return this.Grid.Rows.Count; }
        }

        /// <summary>
        /// This method should be called to obtain the column headers for colomn at a particular position.
        /// </summary>
        /// <returns>A rows of <seealso cref="GridCell"/> that are the headers of the column at a particular position.</returns>
        public IRawElementProviderSimple[] GetColumnHeaders()
        {
            if (!this.Grid.HeadersVisibility.HasFlag(GridHeadersVisibility.Column))
                return null;

            var list = new List<IRawElementProviderSimple>();
            // Returns a flat row-major array: for each header row, one entry per column in the
            // cells' current view range. Columns scrolled out of view are omitted, and cells with
            // no provider are skipped, so the length can be less than rows times columns.
            for (int row = 0; row < this.Grid.ColumnHeaderRows.Count; row++)
            {
                foreach (int col in this.Grid.Cells.ViewRange.Columns)
                {
                    var cellPeer = _columnHeaderPanelPeer.GetCellPeer(row, col);
                    var provider = this.ProviderFromPeer(cellPeer);
                    if (provider != null)
                    {
                        list.Add(provider);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// This method should be called to obtain the row headers for row at a particular position.
        /// </summary>
        /// <returns>A row of <seealso cref="GridCell"/> that are headers of the row at a particular position.</returns>
        public IRawElementProviderSimple[] GetRowHeaders()
        {
            // Returns null, not an empty array, when there are no row header columns or row
            // headers are hidden.
            if (this.Grid.RowHeaderColumns.Count == 0 || !this.Grid.HeadersVisibility.HasFlag(GridHeadersVisibility.Row))
                return null;

            // Produces one entry per grid row, from the first row header column. Unlike
            // GetColumnHeaders, null providers are kept, so indexes line up with the row indexes.
            return this.Grid.Rows
                .Select(r => this.ProviderFromPeer(_rowHeaderPanelPeer.GetCellPeer(r.Index, 0)))
                .ToArray();
        }

        internal IEnumerable<AutomationPeer> GetColumnHeaderPeers(int column)
        {
            if (!this.Grid.HeadersVisibility.HasFlag(GridHeadersVisibility.Column))
                return Array.Empty<AutomationPeer>();
            // Header rows are listed from the innermost outward (reversed), so the row nearest the
            // data comes first. The query is lazy and evaluated each time it is enumerated.
            return this.Grid.ColumnHeaders.Rows.Reverse().Select(r => _columnHeaderPanelPeer.GetCellPeer(r.Index, column));
        }

        internal IEnumerable<AutomationPeer> GetRowHeaderPeers(int row)
        {
            if (!this.Grid.HeadersVisibility.HasFlag(GridHeadersVisibility.Row))
                return Array.Empty<AutomationPeer>();
            // Row header columns are reversed in the same way, innermost first.
            return this.Grid.RowHeaders.Columns.Reverse().Select(c => _rowHeaderPanelPeer.GetCellPeer(row, c.Index));
        }

        /// <summary>
        /// Gets the cell for the specific row and column number. 
        /// </summary>
        /// <param name="row">The row number starting from 0.</param>
        /// <param name="column">The column number starting from 0.</param>
        /// <returns>The peer of the data item at the given row and column.</returns>
        public IRawElementProviderSimple GetItem(int row, int column)
        {
            var cellPeer = _cellsPanelPeer.GetCellPeer(row, column);
            var provider = this.ProviderFromPeer(cellPeer);
            return provider;
        }
        #endregion

        #region ISelectionProvider
        /// <summary>
        /// Gets whether to allow more than one item to be selected. 
        /// </summary>
        public bool CanSelectMultiple
        {
            get 
            {
                // Returns false when the peer has no FlexGrid owner.
                return this.Grid?.SelectionMode.IsMultiple() ?? false;
            }
        }

        /// <summary>
        /// Gets whether selection is required at all times. 
        /// </summary>
        public bool IsSelectionRequired
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the peer for the selected item.
        /// </summary>
        /// <returns>The peer for the selected item.</returns>
        public IRawElementProviderSimple[] GetSelection()
        {
            if (this.Grid.Selection != null)
            {
                // Other selection modes yield null, the same as having no selection.
                switch (this.Grid.SelectionMode)
                {
                    case GridSelectionMode.Cell:
                    case GridSelectionMode.CellRange:
                        return this.Grid.Selection.Cells.Select(range => this.ProviderFromPeer(_cellsPanelPeer.GetCellPeer(range.Row, range.Column))).ToArray();
                    case GridSelectionMode.Row:
                    case GridSelectionMode.RowRange:
                        // In row modes each selected row is reported as a single row peer, not as
                        // its cells.
                        return this.Grid.Selection.Rows.Select(index => this.ProviderFromPeer(_cellsPanelPeer.GetRowPeer(index))).ToArray();
                }
            }

            return null;
        }

        internal void RaiseSelectionChanged()
        {
            // The event is raised only when a client listens, which avoids extra work when no
            // assistive tool is running.
            if (AutomationPeer.ListenerExists(AutomationEvents.SelectionPatternOnInvalidated))
            {
                this.RaiseAutomationEvent(AutomationEvents.SelectionPatternOnInvalidated);
            }
        }

        /// <summary>
        /// NoInlining plus async void: callers fire and forget, so an exception after the await is
        /// not returned to them. The work runs only when a focus listener exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal async void RaiseFocusChanged()
        {
            if (AutomationPeer.ListenerExists(AutomationEvents.AutomationFocusChanged))
            {
                // Yields once so the grid can finish updating CursorRange before the focused cell
                // is read; reading it synchronously could report the previous cell.
                await Task.Yield();

                var cursor = this.Grid.CursorRange;
                if (cursor != null)
                {
                    var cellPeer = _cellsPanelPeer.GetCellPeer(cursor.Row, cursor.Column);
                    if (cellPeer != null)
                    {
                        // Assure that full hierarchy is walked, otherwise event is not being raised
                        foreach (var parent in cellPeer.GetParents(false))
                        {
                            parent.GetChildren();
                            if (parent == this)
                                break;
                        }
                    }

                    // Raised even when the parent walk was skipped; a null cell peer (no realized
                    // cell for the cursor) raises nothing.
                    cellPeer?.RaiseAutomationEvent(AutomationEvents.AutomationFocusChanged);
                }
            }
        }

        #endregion
    }
}
