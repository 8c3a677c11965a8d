/*
 * Exposes one grid cell or header cell to UI Automation as a virtual peer with no XAML element of
 * its own. A row peer creates it, and it keeps the row and column objects rather than their
 * indexes, so Range recomputes the merged range from their current Index on every read. Position,
 * span, value, read-only state, editing and focus all go through Range. Children, name, offscreen
 * state and bounds come from the realized cell view found from Range; when no view is realized,
 * the peer reports itself offscreen, with empty bounds and a null name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;
using C1.WinUI.Core;

namespace C1.WinUI.Grid.Automation
{
    public class GridCellAutomationPeer : GridVirtualAutomationPeer, IGridItemProvider, ITableItemProvider, IInvokeProvider, IValueProvider
    {
        private GridRow _row;
        private GridColumn _column;

        public GridCellAutomationPeer(GridRowAutomationPeer rowPeer, GridCellType cellType, GridRow row, GridColumn column)
        {
            this.RowPeer = rowPeer;
            this.CellType = cellType;
            this._row = row;
            this._column = column;
        }

        public GridRowAutomationPeer RowPeer { get; }

        public FlexGridAutomationPeer GridPeer => this.RowPeer.GridPeer;

        public FlexGrid Grid => this._row.Grid;

        /// <summary>
        /// Any cell type other than Cell counts as a header: column header, row header or top-left.
        /// A header loses the Value pattern, keyboard focus and content-element status.
        /// </summary>
        public bool IsHeader => this.CellType != GridCellType.Cell;

        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            switch (patternInterface)
            {
                case PatternInterface.GridItem:
                case PatternInterface.Invoke:
                case PatternInterface.TableItem:
                    return this;

                // Header cells offer no Value pattern, so the break leads to the null return
                // below.
                case PatternInterface.Value:
                    if (!this.IsHeader)
                        return this;
                    else
                        break;
            }

            return null;
        }

        #region IGridItemProvider
        public IRawElementProviderSimple ContainingGrid
        {
            get
            {
                return this.ProviderFromPeer(this.GridPeer);
            }
        }

        /// <summary>
        /// Column and Row report the top-left of the merged range, so every cell inside a merge
        /// reports the same position. Spans come from the inclusive bounds: Column 2 to Column2 4
        /// gives ColumnSpan 4 - 2 + 1 = 3.
        /// </summary>
        public int Column { get => this.Range.Column; }

        public int ColumnSpan  => this.Range.Column2 - this.Range.Column + 1; 

        public int Row => this.Range.Row;

        public int RowSpan => this.Range.Row2 - this.Range.Row + 1;
        #endregion

        #region ITableItemProvider
        /// <summary>
        /// Recomputed on every read from the row and column Index values in this peer's cell type,
        /// so it reflects merges and moves at the time of the call, not at peer creation.
        /// </summary>
        public GridCellRange Range => this.Grid.MergeManager.GetMergedRange(this.CellType, new GridCellRange(this._row.Index, this._column.Index));

        public GridCellType CellType { get; } 
        #endregion

        #region IValueProvider
        /// <summary>
        /// Headers are always read-only; data cells defer to the cell factory's editing rule for
        /// the merged range.
        /// </summary>
        public bool IsReadOnly => this.CellType != GridCellType.Cell || !this.Grid.CellFactory.AllowEditing(this.Range);

        public string Value => this.Grid.GetCellText(this.CellType, this.Range); 
        #endregion

        /// <summary>
        /// Header peers are looked up by this cell's own column index, not by the merged range's
        /// first column; GetRowHeaderItems does the same with the row index.
        /// </summary>
        public IRawElementProviderSimple[] GetColumnHeaderItems()
        {
            return this.GridPeer.GetColumnHeaderPeers(this._column.Index).Select(p => this.ProviderFromPeer(p)).ToArray();
        }

        public IRawElementProviderSimple[] GetRowHeaderItems()
        {
            return this.GridPeer.GetRowHeaderPeers(this._row.Index).Select(p => this.ProviderFromPeer(p)).ToArray();
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            if (this.IsHeader)
                return AutomationControlType.HeaderItem;
            else
                return AutomationControlType.Custom;
        }

        protected override string GetLocalizedControlTypeCore()
        {
            return Resources.Resources.Cell;
        }

        protected override bool IsContentElementCore()
        {
            return !this.IsHeader;
        }

        protected override object NavigateCore(AutomationNavigationDirection direction)
        {
            if (direction == AutomationNavigationDirection.Parent)
                return this.RowPeer;

            return base.NavigateCore(direction);
        }

        /// <summary>
        /// The realized cell view's automation children appear beneath this virtual peer, so the
        /// cell's content is reachable from it; null when no view exists.
        /// </summary>
        protected override IList<AutomationPeer> GetChildrenCore()
        {
            var cell = this.GetCell();

            if (cell != null)
                return AutomationPeerEx.FromElement(cell).GetChildren();

            return null;
        }

        /// <summary>
        /// Range is in the panel's own coordinates. The factory converts it to global grid
        /// coordinates and the adapter re-merges it. The grid then returns the view for that range,
        /// or null when there is none or it is not a GridCellView.
        /// </summary>
        private GridCellView GetCell()
        {
            var range = this.Grid.CellFactory.ConvertToGlobalRange(this.CellType, this.Range);
            return this.Grid.GetCellView(this.Grid.Adapter.GetMergedRange(range)) as GridCellView;
        }

        protected override string GetClassNameCore()
        {
            return "";
        }

        /// <summary>
        /// Joins the non-blank names of the view's automation children: children named "A", "" and
        /// "B" give "A, B".
        /// </summary>
        protected override string GetNameCore()
        {
            var cell = this.GetCell();
            if (cell != null)
            {
                var children = AutomationPeerEx.FromElement(cell)?.GetChildren();

                return children == null ? null : string.Join(", ", children.Select(c => c?.GetName()).Where(s => !string.IsNullOrWhiteSpace(s)));
            }

            return null;
        }

        protected override AutomationOrientation GetOrientationCore()
        {
            return AutomationOrientation.Horizontal;
        }

        protected override bool IsKeyboardFocusableCore()
        {
            return !this.IsHeader;
        }

        protected override bool HasKeyboardFocusCore()
        {
            // A data cell has focus when its merged range contains the grid's cursor range.
            return !this.IsHeader && this.Range.Contains(this.Grid.CursorRange);
        }

        protected override bool IsOffscreenCore()
        {
            return this.GetCell() == null;
        }

        protected override Rect GetBoundingRectangleCore()
        {
            var gridRect = this.GridPeer.GetBoundingRectangle();

            var cell = this.GetCell();
            if (cell == null)
            {
                return Rect.Empty;
            }

            // The view's own size is mapped into grid coordinates and then offset by the grid
            // peer's rectangle, so the result is in the same space the grid peer reports.
            var cellRect = cell.TransformToVisual(this.Grid).TransformBounds(new Rect(0, 0, cell.ActualWidth, cell.ActualHeight));

            return new Rect(gridRect.Left + cellRect.Left, gridRect.Top + cellRect.Top, cellRect.Width, cellRect.Height);
        }

        /// <summary>
        /// Editing starts at the top-left cell of the merged range.
        /// </summary>
        public void Invoke()
        {
            this.Grid.StartEditing(this.Range.Row, this.Range.Column, true, true);
        }

        /// <summary>
        /// The merged range is passed, not the peer's own row and column.
        /// </summary>
        public void SetValue(string value)
        {
            this.Grid.SetCellValue(this.CellType, this.Range, value);
        }
    }
}
