/*
 * Measures, positions and recycles the cell views for the block of rows and columns in
 * DisplayRange. During measure it walks the rows and columns that overlap Viewport, or all of them
 * when virtualization is off. For each one it finds the merged range and takes a bound view from
 * _usedCells, from a recycling queue for that content kind, or from the adapter. It then reports
 * the view's desired size back to the adapter, which supplies the panel's extent. Arrange places
 * each interactive child at its adapter position shifted by Offset. Selection, mouse-over, freeze,
 * refresh and row or column moves edit the holders in place and invalidate measure so the next
 * pass rebinds them.
 */
using C1.WinUI.Core;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;

namespace C1.WinUI.Grid
{
    public class GridControlPanel : Panel, IScollViewerLargeScrolling
    {
        /// <summary>
        /// Maps single-cell ranges to the holder that shows them; a merged cell's holder can sit
        /// under several keys, which is why removals walk ExtendedRange.Cells rather than one key.
        /// </summary>
        private Dictionary<GridControlRange, CellHolder> _usedCells = new Dictionary<GridControlRange, CellHolder>();
        /// <summary>
        /// Hidden, unbound holders keyed by the kind returned from Adapter.GetCellKind, so a
        /// dequeued view already holds content of the right type; holders with a null kind are
        /// removed from the panel instead of being queued.
        /// </summary>
        private Dictionary<object, Queue<CellHolder>> _recyclingQueues = new Dictionary<object, Queue<CellHolder>>();
        /// <summary>
        /// Stays Rect.Empty until a viewport is assigned; while it is empty, measure creates and
        /// binds no cells and only reports the extent.
        /// </summary>
        private Rect _viewport = Rect.Empty;
        private GridControlRange _displayRange = GridControlRange.Empty;
        /// <summary>
        /// Backing field of Offset; writing it directly skips the measure invalidation that the
        /// property setter performs.
        /// </summary>
        public Point _offset;

        /// <summary>
        /// When false, measured cell sizes are not passed to Adapter.SaveDesiredCellSize, so the
        /// adapter's stored row heights and column widths stay as they are.
        /// </summary>
        internal bool SaveCellsDesiredSize { get; set; } = true;

        /// <summary>
        /// Passed to Adapter.PrepareCell when a cell is bound; UpdateSelection ignores it and
        /// always passes true.
        /// </summary>
        internal bool ApplySelection { get; set; } = true;

        /// <summary>
        /// Border thickness for cell edges that lie on the outer edge of DisplayRange; edges
        /// between cells get 1.
        /// </summary>
        public Thickness OuterBorders { get; set; } = ThicknessEx.Create(1);

        public GridControlPanel(C1GridControl grid)
        {
            Grid = grid;
        }
        public C1GridControl Grid { get; internal set; }

        /// <summary>
        /// Assigning an equal range does nothing; any other value invalidates measure so cells are
        /// re-enumerated for the new block.
        /// </summary>
        internal GridControlRange DisplayRange
        {
            get => _displayRange;
            set
            {
                if (value == _displayRange)
                    return;
                _displayRange = value;
                ViewEx.InvalidateMeasure(this);
            }
        }

        /// <summary>
        /// Visible area in the same coordinates as the adapter's row and column offsets; it bounds
        /// the virtualized enumerations and the recycling in measure.
        /// </summary>
        internal Rect Viewport
        {
            get => _viewport;
            set
            {
                if (value != _viewport)
                {
                    _viewport = value;
                    ViewEx.InvalidateMeasure(this);
                }
            }
        }

        public GridControlAdapter Adapter => Grid.Adapter;

        public bool IsReadOnly { get; set; }

        /// <summary>
        /// When set, merged ranges are clipped to this range instead of to DisplayRange.
        /// </summary>
        internal GridControlRange MergingRange { get; set; }

        /// <summary>
        /// Sums the widths of every column in the range through GridLengthEx.Sum, so any star width
        /// makes the total star and any auto width makes it auto; for example 40 + 60 pixels gives
        /// 100, while 40 + Auto gives Auto.
        /// </summary>
        private GridLength GetColumnMeasureLength(GridControlRange range)
        {
            var len = new GridLength(0);
            foreach (var colIndex in range.Columns)
            {
                var colInfo = Adapter.LoadColumnInfo(colIndex);
                len = GridLengthEx.Sum(len, colInfo.Width);
            }
            return len;
        }

        /// <summary>
        /// Row counterpart of GetColumnMeasureLength: pixel heights add up, and any auto or star
        /// height makes the whole total non-absolute.
        /// </summary>
        private GridLength GetRowMeasureLength(GridControlRange range)
        {
            var len = new GridLength(0);
            foreach (var rowIndex in range.Rows)
            {
                var rowInfo = Adapter.LoadRowInfo(rowIndex);
                len = GridLengthEx.Sum(len, rowInfo.Height);
            }
            return len;
        }

        /// <summary>
        /// A single-row or single-column range uses the enumerated row or column info directly;
        /// merged ranges sum their spans. Non-absolute lengths become infinity, so the cell reports
        /// its natural size in that direction.
        /// </summary>
        private Size GetMeasureSize(GridControlRange range, GridControlAdapter.RowInfo rowInfo, GridControlAdapter.ColumnInfo colInfo)
        {
            var widthLength = range.IsSingleColumn ? colInfo.Width : GetColumnMeasureLength(range);
            var heightLength = range.IsSingleRow ? rowInfo.Height : GetRowMeasureLength(range);

            var width = ToMeasureSize(widthLength);
            var height = ToMeasureSize(heightLength);
     
            return new Size(width, height);
        }

        private double ToMeasureSize(GridLength length)
        {
            if (length.IsAbsolute)
                return length.Value;
            return double.PositiveInfinity;
        }

        /// <summary>
        /// With virtualization, starts at the row at Viewport.Top and keeps a running offset. It
        /// stops after yielding the first row whose end reaches Viewport.Bottom. For example, if
        /// the first row starts at 40, rows are 20 high and the bottom is 100, offsets run 60, 80,
        /// 100, and three rows are yielded.
        /// </summary>
        private IEnumerable<(int, GridControlAdapter.RowInfo)> EnumerateRows()
        {
            if (Grid.IsVirtualizationEnabled)
            {
                var row = Adapter.GetRowAtPosition(DisplayRange, Viewport.Top, true);
                var offset = Adapter.GetRowOffset(DisplayRange.Row, row);
                // The count limits the enumeration to the rows left in DisplayRange after the
                // starting row.
                foreach (var rowItem in Adapter.EnumerateRows(row, DisplayRange.Row + DisplayRange.RowsCount - row))
                {
                    yield return rowItem;
                    // Advances by the stored desired height, which earlier measure passes saved
                    // through the adapter, rather than by the declared Height.
                    var height = rowItem.Item2.DesiredHeight;
                    offset += height;
                    if (offset >= Viewport.Bottom)
                        break;
                }
            }
            else
            {
                foreach (var item in Adapter.EnumerateRows(DisplayRange.Row, DisplayRange.RowsCount))
                {
                    yield return item;
                }
            }
        }

        private IEnumerable<(int, GridControlAdapter.ColumnInfo)> EnumerateColumns()
        {
            if (Grid.IsVirtualizationEnabled)
            {
                var col = Adapter.GetColumnAtPosition(DisplayRange, Viewport.Left, true);
                // A start column at or past the end of DisplayRange is replaced by its first
                // column, which keeps the count passed below positive for a non-empty range.
                col = col >= DisplayRange.Column + DisplayRange.ColumnsCount ? DisplayRange.Column : col;
                var offset = Adapter.GetColumnOffset(DisplayRange.Column, col);
                foreach (var colItem in Adapter.EnumerateColumns(col, DisplayRange.Column + DisplayRange.ColumnsCount - col))
                {
                    yield return colItem;
                    var width = colItem.Item2.DesiredWidth;
                    offset += width;
                    if (offset >= Viewport.Right)
                        break;
                }
            }
            else
            {
                foreach (var item in Adapter.EnumerateColumns(DisplayRange.Column, DisplayRange.ColumnsCount))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Edges on the DisplayRange boundary take the matching OuterBorders side and inner edges
        /// take 1; for example, a cell in the first column but not the first row gets left =
        /// OuterBorders.Left and top = 1.
        /// </summary>
        private Thickness GetCellInternalBorders(GridControlRange range)
        {
            return ThicknessEx.Create(
                range.Column == DisplayRange.Column ? OuterBorders.Left : 1,
                range.Row == DisplayRange.Row ? OuterBorders.Top : 1,
                (range.Column + range.ColumnsCount) == (DisplayRange.Column + DisplayRange.ColumnsCount) ? OuterBorders.Right : 1,
                (range.Row + range.RowsCount) == (DisplayRange.Row + DisplayRange.RowsCount) ? OuterBorders.Bottom : 1);
        }

        /// <summary>
        /// The editor is shown only when the panel is editable, the grid has an EditorRange, and
        /// the cell's merged range overlaps it.
        /// </summary>
        private bool ShowEditor(GridControlRange extendedRange)
            => !IsReadOnly && Grid.EditorRange != null && extendedRange.Intersects(Grid.EditorRange);

        public double ExtentWidth => Adapter.GetDesiredExtentSize(DisplayRange).Width;

        public double ExtentHeight => Adapter.GetDesiredExtentSize(DisplayRange).Height;

        /// <summary>
        /// Scroll offset subtracted from every cell position during arrange; setting it invalidates
        /// measure.
        /// </summary>
        public Point Offset
        {
            get { return _offset; }
            set { _offset = value; this.InvalidateMeasure(); }
        }

        /// <summary>
        /// The available size is ignored; the desired size is always the adapter's extent for
        /// DisplayRange.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            return GetIntrinsicContentSize();
        }

        /// <summary>
        /// Cells that left the viewport are recycled first, so their holders are queued and can be
        /// reused by the loop. After every visible cell has been bound, measured and had its size
        /// saved, holders still unbound are recycled. Star columns are computed only after the new
        /// desired sizes are stored, then the extent is read.
        /// </summary>
        private Size GetIntrinsicContentSize()
        {
            if (!Viewport.IsEmpty)
            {
                RecycleUnusedCells();
                foreach (var rowItem in EnumerateRows())
                {
                    foreach (var colItem in EnumerateColumns())
                    {
                        var keyRange = new GridControlRange(rowItem.Item1, colItem.Item1);
                        var extendedRange = Adapter.GetMergedRange(keyRange);
                        // Clipping keeps a merge that reaches outside the panel's region from
                        // producing a cell larger than that region.
                        extendedRange = extendedRange.Intersection(MergingRange ?? DisplayRange);

                        var cell = GetOrCreateCell(keyRange, extendedRange);
                        var measureSize = GetMeasureSize(extendedRange, rowItem.Item2, colItem.Item2);
                        var desiredSize = cell.Cell.GetMeasureSize(measureSize, true, true);

                        // Cells showing the editor are skipped, so the editor's measured size is
                        // not stored as the cell's size.
                        if (!cell.IsEditing && SaveCellsDesiredSize)
                           Adapter.SaveDesiredCellSize(extendedRange, desiredSize);
                    }
                }
                RecycleUnboundCells();
            }
            Adapter.ComputeStarColumns();
            return Adapter.GetDesiredExtentSize(DisplayRange);
        }

        /// <summary>
        /// Catches holders left unbound, for example by Refresh, that this measure pass did not
        /// rebind. The ToArray snapshot allows removal while iterating.
        /// </summary>
        private void RecycleUnboundCells()
        {
            foreach (var kvp in _usedCells.ToArray())
            {
                if (!kvp.Value.IsBound)
                {
                    RecycleCell(kvp.Value);
                    _usedCells.Remove(kvp.Key);
                }
            }
        }

        /// <summary>
        /// A key outside the visible cells is dropped. Its holder is recycled only if no cell of
        /// its merged range is still a key, so a merged cell that is partly visible keeps its view.
        /// </summary>
        private void RecycleUnusedCells()
        {
            var visibleRange = Adapter.GetCellsInViewport(DisplayRange, Viewport);
            foreach (var item in _usedCells.ToArray())
            {
                if (!item.Key.Intersects(visibleRange))
                {
                    var extendedRange = item.Value.ExtendedRange;
                    _usedCells.Remove(item.Key);
                    if (!extendedRange.Cells.Any(c => _usedCells.Keys.Contains(c)))
                    {
                        RecycleCell(item.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Removes keys only; the holders are not recycled, and keys that are absent are ignored.
        /// </summary>
        private void RemoveAllUsedCells(GridControlRange range)
        {
            foreach (var r in range.Cells)
            {
                _usedCells.Remove(r);
            }
        }

        /// <summary>
        /// Removes every key of the holder so measure creates or reuses another view for that
        /// range. The frozen view stays a child at its last Position, because LayoutInternal does
        /// not recompute positions of frozen holders.
        /// </summary>
        private void FreezeCell(CellHolder cellHolder)
        {
            if (cellHolder.IsRecycled)
                return;
            foreach (var r in cellHolder.ExtendedRange.Cells)
            {
                _usedCells.Remove(r);
            }
            cellHolder.IsFrozen = true;
        }

        /// <summary>
        /// The view is taken out of the panel instead of being queued, so it is not reused.
        /// </summary>
        private void UnfreezeCell(CellHolder cellHolder)
        {
            cellHolder.IsFrozen = false;
            (this as Panel).RemoveChild(cellHolder.Cell);
        }

        /// <summary>
        /// Repeated calls do nothing because of IsRecycled. The holder is unbound and its editor
        /// closed. With a content kind, the view is hidden, made non-interactive and queued while
        /// staying a child, which LayoutInternal then skips. Without a kind it is removed. Callers
        /// must remove its _usedCells keys themselves.
        /// </summary>
        private void RecycleCell(CellHolder cellHolder)
        {
            if (cellHolder.IsRecycled)
                return;
            var cell = cellHolder.Cell;

            UnbindCell(cellHolder);
            cellHolder.ShowEditor(false);

            cellHolder.IsRecycled = true;
            if (cellHolder.ContentType != null)
            {
                cell.SetAlpha(0);
                cell.SetUserInteractionEnabled(false);
                cell.IsMouseOver = false;
                GetRecyclingQueue(cellHolder.ContentType).Enqueue(cellHolder);
            }
            else
            {
                (this as Panel).RemoveChild(cell);
            }
        }

        /// <summary>
        /// The adapter is called only for a bound holder, so unbinding twice has no further effect.
        /// </summary>
        private void UnbindCell(CellHolder cellHolder)
        {
            var extendedRange = cellHolder.ExtendedRange;
            if (cellHolder.IsBound)
            {
                Adapter.UnbindCell(extendedRange, cellHolder.Cell);
                cellHolder.IsBound = false;
            }
        }

        /// <summary>
        /// Creates the queue for a content kind the first time that kind is recycled or requested.
        /// </summary>
        private Queue<CellHolder> GetRecyclingQueue(object cellContentType)
        {
            if (!_recyclingQueues.TryGetValue(cellContentType, out var queue))
            {
                queue = new Queue<CellHolder>();
                _recyclingQueues.Add(cellContentType, queue);
            }
            return queue;
        }

        /// <summary>
        /// Returns the view of the first cell in range.Cells order that has a holder, or null when
        /// none of them has one.
        /// </summary>
        internal GridControlCellView GetCellView(GridControlRange range)
        {
            GridControlCellView result = null;
            foreach (var r in range.Cells)
            {
                if (_usedCells.TryGetValue(r, out var holder))
                {
                    result = holder.Cell;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Looks for an existing holder under any cell of the merged range. If the merge has
        /// changed, the holder is re-keyed to the new range. A bound holder is returned as is,
        /// while an unbound one falls through to be rebound. A holder of the wrong content kind is
        /// recycled. Otherwise a view is taken from the queue or created by the adapter, then bound
        /// and registered under keyRange.
        /// </summary>
        private CellHolder GetOrCreateCell(GridControlRange keyRange, GridControlRange extendedRange)
        {
            CellHolder cellHolder = null;

            foreach (var r in extendedRange.Cells)
            {
                if (_usedCells.TryGetValue(r, out cellHolder))
                {
                    if (extendedRange != cellHolder.ExtendedRange)
                    {
                        // Releases the keys of the old merged range that fall outside the new one,
                        // but only those still pointing at this holder.
                        foreach (var key in cellHolder.ExtendedRange.Cells)
                        {
                            CellHolder value = null;
                            if (!key.Intersects(extendedRange) && _usedCells.TryGetValue(key, out value) && value == cellHolder)
                            {
                                _usedCells.Remove(key);
                            }
                        }

                        foreach (var rng2 in extendedRange.Cells)
                        {
                            CellHolder value = null;
                            // Any other holder inside the new merged range is recycled and its
                            // keys are taken over by this holder, so one view ends up covering the
                            // whole merge.
                            if (rng2 != keyRange && _usedCells.TryGetValue(rng2, out value) && cellHolder != value)
                            {
                                RecycleCell(value);
                                RemoveAllUsedCells(value.ExtendedRange);
                                _usedCells[rng2] = cellHolder;
                            }
                        }
                        cellHolder.ExtendedRange = extendedRange;
                        _usedCells[keyRange] = cellHolder;
                    }

                    // A bound holder is reused without rebinding; an unbound one, for example
                    // after Refresh, leaves the loop and is rebound below.
                    if (!cellHolder.IsBound)
                        break;

                    return cellHolder;
                }
            }

            // The kind check also applies to an unbound holder found above, so a cell whose
            // content kind changed gets a different view.
            var cellContentType = Adapter.GetCellKind(extendedRange);
            if (cellHolder != null && cellHolder.ContentType != cellContentType)
            {
                RecycleCell(cellHolder);
                RemoveAllUsedCells(extendedRange);
                cellHolder = null;
            }

            if (cellHolder == null)
            {
                GridControlCellView cell = null;

                // A null kind is looked up under typeof(object), but nothing is dequeued for it,
                // because null-kind holders are never queued.
                var queue = GetRecyclingQueue(cellContentType ?? typeof(object));

                if ((queue.Count > 0) && (cellContentType != null))
                {
                    cellHolder = queue.Dequeue();
                    cell = cellHolder.Cell;

                    cell.SetAlpha(1);
                    cell.SetUserInteractionEnabled(true);
                }
                else
                {
                    cell = Adapter.CreateCell(extendedRange, cellContentType);
                    cell.RenderTransform = new CompositeTransform();
                    cellHolder = new CellHolder(cell, cellContentType);

                    (this as Panel).AddChild(cell);
                }
            }

            // Binding clears IsRecycled and prepares the editor and visual state before the
            // adapter binds data. The holder is then registered under keyRange, while the other
            // cells of a merge are registered as the enumeration reaches them.
            if (!cellHolder.IsBound)
            {
                cellHolder.ExtendedRange = extendedRange;
                cellHolder.IsRecycled = false;
                PrepareCell(extendedRange, cellHolder);

                Adapter.BindCell(extendedRange, cellHolder.Cell);
                cellHolder.IsBound = true;

                _usedCells[keyRange] = cellHolder;
            }


            return cellHolder;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            LayoutInternal();
            return finalSize;
        }

        /// <summary>
        /// Views hidden in a recycling queue are skipped because their interaction is disabled.
        /// Frozen holders keep their previous Position. Every child is assumed to be a
        /// GridControlCellView, and positions relative to DisplayRange are shifted by -Offset.
        /// </summary>
        private void LayoutInternal()
        {
            foreach (var child in this.Children())
            {
                var cell = child as GridControlCellView;
                var holder = cell.Holder;
                if (cell.IsUserInteractionEnabled())
                {
                    if (!holder.IsFrozen && !holder.IsRecycled)
                    {
                        holder.Position = Adapter.GetCellPosition(DisplayRange, holder.ExtendedRange);
                    }
                    cell.Arrange(holder.Position.Translate(-Offset.X, -Offset.Y));
                }
            }
        }

        /// <summary>
        /// The editor is swapped in before the adapter prepares the cell, and the borders depend on
        /// where the range sits in DisplayRange.
        /// </summary>
        private void PrepareCell(GridControlRange range, CellHolder cellHolder)
        {
            var showEditor = ShowEditor(range);
            cellHolder.ShowEditor(showEditor, Grid.ActiveEditor);
            
            var cell = cellHolder.Cell;
            cell.MouseOverBrush = Grid.MouseOverBrush;
            Adapter.PrepareCell(range, cell, ApplySelection, GetCellInternalBorders(range));
        }

        /// <summary>
        /// A null range re-prepares every holder; a holder stored under several keys is prepared
        /// once for each key.
        /// </summary>
        internal void UpdateSelection(GridControlRange range = null)
        {
            foreach (var item in _usedCells.ToArray())
            {
                var extendedRange = item.Value.ExtendedRange;
                if (range == null || extendedRange.Intersects(range))
                {
                    Adapter.PrepareCell(item.Value.ExtendedRange, item.Value.Cell, true, GetCellInternalBorders(item.Value.ExtendedRange));
                }
            }
        }

        /// <summary>
        /// Same walk as UpdateSelection, but only the mouse-over state is refreshed through the
        /// adapter.
        /// </summary>
        internal void UpdateMouseOver(GridControlRange range = null)
        {
            foreach (var item in _usedCells.ToArray())
            {
                var extendedRange = item.Value.ExtendedRange;
                if (range == null || extendedRange.Intersects(range))
                {
                    Adapter.UpdateMouseOver(extendedRange, item.Value.Cell);
                }
            }
        }

        /// <summary>
        /// A null range freezes every held cell; the panel is then remeasured so the freed ranges
        /// get new views.
        /// </summary>
        internal void Freeze(GridControlRange rng = null)
        {
            foreach (var item in _usedCells.ToArray())
            {
                var cellHolder = item.Value;
                var extendedRange = cellHolder.ExtendedRange;
                if (rng == null || rng.Intersects(extendedRange))
                {
                    FreezeCell(cellHolder);
                }
            }
            InvalidatePanel();
        }

        /// <summary>
        /// Iterates over a snapshot of the children because UnfreezeCell removes them from the
        /// panel.
        /// </summary>
        internal void Unfreeze()
        {
            foreach (var child in this.Children().ToArray())
            {
                var cell = child as GridControlCellView;
                if (cell.Holder.IsFrozen)
                {
                    UnfreezeCell(cell.Holder);
                }
            }
            InvalidatePanel();
        }

        /// <summary>
        /// Unbinds matching holders and closes their editors but keeps their keys. The next measure
        /// rebinds those in view through GetOrCreateCell, and RecycleUnboundCells recycles the
        /// rest.
        /// </summary>
        internal void Refresh(GridControlRange rng = null)
        {
            foreach (var item in _usedCells.ToArray())
            {
                var cell = item.Value;
                if (cell.IsBound)
                {
                    var extendedRange = cell.ExtendedRange;
                    if (rng == null || rng.Intersects(extendedRange))
                    {
                        UnbindCell(cell);
                        cell.ShowEditor(false);
                    }
                }
            }
            InvalidatePanel();
        }

        /// <summary>
        /// Shifts holders overlapping range by count rows. invalidRows is the band the block moves
        /// into: with Row 5, RowsCount 3 and count 2 it covers rows 8 and 9, and with count -2 rows
        /// 3 and 4. Holders there are recycled. New keys are written only after the loop, so key
        /// removals for later holders cannot erase them.
        /// </summary>
        internal void MoveRows(GridControlRange range, int count)
        {
            var updated = new List<KeyValuePair<GridControlRange, CellHolder>>();

            var invalidRows = count > 0
                ? new GridControlRange(range.Row + range.RowsCount, range.Column, count, range.ColumnsCount)
                : new GridControlRange(range.Row + count, range.Column, -count, range.ColumnsCount);

            foreach (var child in this.Children().ToArray())
            {
                var holder = (child as GridControlCellView).Holder;
                if (holder.IsRecycled || holder.IsFrozen)
                    continue;
                var cellRange = holder.ExtendedRange;
                if (cellRange.Intersects(range))
                {
                    RemoveAllUsedCells(cellRange);
                    // The merged range keeps its size and column span and only its starting row
                    // moves.
                    var newRange = new GridControlRange(cellRange.Row + count, cellRange.Column, cellRange.RowsCount, cellRange.ColumnsCount);
                    // A holder moved wholly outside DisplayRange is recycled instead of re-keyed.
                    if (newRange.Intersects(DisplayRange))
                    {
                        updated.Add(new KeyValuePair<GridControlRange, CellHolder>(newRange, holder));
                        holder.ExtendedRange = newRange;
                    }
                    else
                    {
                        RecycleCell(holder);
                    }
                }
                else if (cellRange.Intersects(invalidRows))
                {
                    RecycleCell(holder);
                    RemoveAllUsedCells(holder.ExtendedRange);
                }
            }
            foreach (var kvp in updated)
            {
                foreach (var r in kvp.Key.Cells)
                {
                    _usedCells[r] = kvp.Value;
                }
            }
        }


        /// <summary>
        /// Column counterpart of MoveRows; for example, columns 4 and 5 with count -1 make column 3
        /// the invalid band whose holders are recycled.
        /// </summary>
        internal void MoveColumns(GridControlRange range, int count)
        {
            var updated = new List<KeyValuePair<GridControlRange, CellHolder>>();

            var invalidColumns = count > 0
                ? new GridControlRange(range.Row, range.Column + range.ColumnsCount, range.RowsCount, count)
                : new GridControlRange(range.Row, range.Column + count, range.RowsCount, -count);

            foreach (var child in this.Children().ToArray())
            {
                var holder = (child as GridControlCellView).Holder;
                if (holder.IsRecycled || holder.IsFrozen)
                    continue;
                var cellRange = holder.ExtendedRange;
                if (cellRange.Intersects(range))
                {
                    RemoveAllUsedCells(cellRange);
                    var newRange = new GridControlRange(cellRange.Row, cellRange.Column + count, cellRange.RowsCount, cellRange.ColumnsCount);
                    if (newRange.Intersects(DisplayRange))
                    {
                        updated.Add(new KeyValuePair<GridControlRange, CellHolder>(newRange, holder));
                        holder.ExtendedRange = newRange;
                    }
                    else
                    {
                        RecycleCell(holder);
                    }
                }
                else if (cellRange.Intersects(invalidColumns))
                {
                    RecycleCell(holder);
                    RemoveAllUsedCells(holder.ExtendedRange);
                }
            }
            foreach (var kvp in updated)
            {
                foreach (var r in kvp.Key.Cells)
                {
                    _usedCells[r] = kvp.Value;
                }
            }
        }

        private void InvalidatePanel()
        {
            ViewEx.InvalidateMeasure(this);
        }

        /// <summary>
        /// Pairs a view with its content kind, bound merged range, last arranged position and state
        /// flags. The constructor sets the view's Holder back-reference, which the layout and move
        /// code reads from panel children.
        /// </summary>
        internal class CellHolder
        {
            public CellHolder(GridControlCellView cell, object cellContentType)
            {
                Cell = cell;
                cell.Holder = this;
                ContentType = cellContentType;
                // Keeps the view's own content so it can be restored when editing ends.
                Content = cell.Content;
            }
            public object ContentType { get; set; }
            public GridControlCellView Cell { get; private set; }
            public FrameworkElement Content { get; private set; }
            public FrameworkElement Editor { get; private set; }
            public bool IsEditing { get; private set; }
            public bool IsRecycled { get; set; }
            public bool IsFrozen { get; internal set; }
            /// <summary>
            /// Entering edit mode stores the current content and shows the editor; leaving restores
            /// the stored content. A call matching the current state does nothing, so a second
            /// editor requested while editing does not replace the first.
            /// </summary>
            public void ShowEditor(bool showEditor, FrameworkElement editor = null)
            {
                if (showEditor && !IsEditing)
                {
                    IsEditing = true;
                    Editor = editor;
                    Content = Cell.Content;
                    if (Cell.Content != Editor)
                    {
                        Cell.Content = Editor;
                    }
                }
                else if (!showEditor && IsEditing)
                {
                    IsEditing = false;
                    Editor = null;
                    Cell.Content = Content;
                }
            }
            public GridControlRange ExtendedRange { get; internal set; }
            public Rect Position { get; internal set; }
            public bool IsBound { get; internal set; } = false;

            /// <summary>
            /// Updates both the stored and the displayed content, so while editing this replaces
            /// the editor on screen.
            /// </summary>
            internal void SetContent(FrameworkElement cellContent)
            {
                Content = cellContent;
                Cell.Content = Content;
            }
        }
    }
}
