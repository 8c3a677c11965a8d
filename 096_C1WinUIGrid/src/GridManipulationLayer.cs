/*
 * Draws an overlay canvas on top of the grid: the frozen-area separator lines, the line shown
 * while a column or row is resized, and, during a row or column drag, a floating copy of the
 * dragged item, a cover over the affected range and moving copies of the neighbours it pushes
 * aside. A drag runs in this order: StartDraggingColumn or StartDraggingRow, any number of
 * SwapColumns or SwapRows, DropColumnAsync or DropRowAsync, then StopDragging. Each swap rebuilds
 * a map from original index to signed slot shift. The measure pass turns that map into recycled
 * views and target offsets. OnRendering then eases each view and the separator toward its target
 * on every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Hosting;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using C1.WinUI.Core;
using Microsoft.UI;
using System.Threading.Tasks;

namespace C1.WinUI.Grid
{
    public class GridManipulationLayer : Canvas
	{
		/// <summary>
		/// Shadow settings applied to the floating dragged view by
		/// UpdateDraggingRowColumnViewShadow.
		/// </summary>
		private const double DRAGGING_SHADOW_BLUR_RADIUS = 9d;
		private const double DRAGGING_SHADOW_OPACITY = 0.7f;
		private const double DRAGGING_OPACITY = 0.6d;
		/// <summary>
		/// Each frame a moving view covers one sixth of its remaining distance. For example, a gap
		/// of 60 shrinks to 50, then to about 41.7, until it is within 1 unit and snaps.
		/// </summary>
		private const double DISPLACED_DECELERATION = 6d;
		/// <summary>
		/// Stacking order from bottom to top: displaced views, displaced views landing in the
		/// frozen area, separators, resize line, dragged view.
		/// </summary>
		private const int DISPLACED_ZINDEX = 2;
		private const int DISPLACED_FROZEN_ZINDEX = 3;
		private const int FREEZING_SEPARATOR_ZINDEX = 4;
		private const int RESIZE_LINE_ZINDEX = 5;
		private const int DRAGGING_ZINDEX = 6;

		/// <summary>
		/// Inclusive range of original indices whose displacement is tracked during a drag, or -1
		/// when no drag is active. Swaps only widen this range, so an item left behind keeps an
		/// entry with shift 0 and slides back.
		/// </summary>
		private int _minDisplacedRowColumn = -1;
		private int _maxDisplacedRowColumn = -1;
		/// <summary>
		/// _draggingRowColumn is non-null exactly while a drag is active, and IsDragging is derived
		/// from it.
		/// </summary>
		private int? _resizingColumn, _resizingRow, _draggingRowColumn;
		private bool _isAnimatingColumns;
		/// <summary>
		/// Views that are hidden with alpha 0 but stay children of the canvas, queued for reuse by
		/// GetOrCreateView.
		/// </summary>
		private Queue<GridDisplacedRowColumnView> _recycledRowColViews = new Queue<GridDisplacedRowColumnView>();
		/// <summary>
		/// Maps an original row or column index to the number of slots it is shifted, with sign.
		/// Its position in pixels is that count times _displacementLength.
		/// </summary>
		private Dictionary<int, int> _displacedRowsAndColumns = new Dictionary<int, int>();

		/// <summary>
		/// Slot index at which the dragged item will land. DropColumnAsync and DropRowAsync animate
		/// the dragged item toward it.
		/// </summary>
		private int _dropTargetRowColumn;
		/// <summary>
		/// Render size of the dragged item along the drag axis, which is the distance a neighbour
		/// moves when shifted by one slot.
		/// </summary>
		private double _displacementLength;

		/// <summary>
		/// Must run before any other member, because it creates every child element. The resize
		/// line, cover and dragged view are created here but are added to the canvas only when a
		/// resize or drag begins.
		/// </summary>
		internal void InitializeUI(C1GridControl grid)
		{
			Grid = grid;

			HorizontalFreezingSeparator = new GridFreezingSeparator { IsVertical = false };
			VerticalFreezingSeparator = new GridFreezingSeparator { IsVertical = true };

			this.SetUserInteractionEnabled(false);

			VerticalFreezingSeparator.SetZIndex(FREEZING_SEPARATOR_ZINDEX);
			HorizontalFreezingSeparator.SetZIndex(FREEZING_SEPARATOR_ZINDEX);

			VerticalFreezingSeparator.RenderTransform = new TranslateTransform();
			HorizontalFreezingSeparator.RenderTransform = new TranslateTransform();

			this.AddChild(VerticalFreezingSeparator);
			this.AddChild(HorizontalFreezingSeparator);

			UpdateFreezingLinesBrushes();
			UpdateFreezingLinesVisibility();
			UpdateFreezingLinesPosition();

			ResizingLine = new C1Border();
			ResizingLine.SetZIndex(RESIZE_LINE_ZINDEX);

			UpdateResizingLineColor();
			DragCoverView = new C1Border();

			DraggingRowColumnView = new GridRowColumnView();
			RenderTransform = new CompositeTransform();

			DraggingRowColumnView.InitializeUI(Grid);
			UpdateDraggingRowColumnViewShadow();
			
			DraggingRowColumnView.SetZIndex(DRAGGING_ZINDEX);

			
			UpdateDragCoverViewColor();
		} 

		public C1GridControl Grid { get; private set; }

		private double ZoomScale { get { return Grid.ZoomScale; } }
		private double GridLinesWidth { get { return Grid.GridLinesWidth; } }
		private GridControlAdapter Adapter { get { return Grid.Adapter; } }

		/// <summary>
		/// The setter reacts only to real changes. ResizingColumn and ResizingRow share one
		/// ResizingLine, and Layout checks the column first.
		/// </summary>
		public int? ResizingColumn
		{
			get { return _resizingColumn; }
			set
			{
				if (_resizingColumn != value)
				{
					_resizingColumn = value;
					ShowResizingLine(_resizingColumn != null);
					InvalidateArrange();
				}
			}
		}

		public int? ResizingRow
		{
			get { return _resizingRow; }
			set
			{
				if (_resizingRow != value)
				{
					_resizingRow = value;
					ShowResizingLine(_resizingRow != null);
					InvalidateArrange();
				}
			}
		}

		internal GridFreezingSeparator VerticalFreezingSeparator { get; set; }
		internal GridFreezingSeparator HorizontalFreezingSeparator { get; set; }
		internal C1Border ResizingLine { get; private set; }
		internal C1Border DragCoverView { get; private set; }
		internal GridRowColumnView DraggingRowColumnView { get; set; }

		internal void InvalidateLayer()
		{
			InvalidateMeasure();
		}

		public void UpdateZoom()
		{
			this.SetRenderScale(ZoomScale);
		}

		/// <summary>
		/// Returns early during a drag, because OnRendering animates the separators then. Each
		/// separator is centred on its grid line by subtracting half the line width, and is rounded
		/// to whole pixels.
		/// </summary>
		public void UpdateFreezingLinesPosition()
		{
			if (IsDragging)
			{
				return;
			}
			var gridLinesWidth = Grid.GridLinesWidth;

			var extents = Grid.Adapter.GetExtentSize(Grid.TopLeftPanel.DisplayRange);

			// The frozen size is measured with displacement applied, so a wider item moved into
			// the frozen area pushes the separator out.
			double horOffset = GetDisplacedFrozenHeight() - gridLinesWidth / 2;
			double verOffset = GetDisplacedFrozenWidth() - gridLinesWidth / 2;
			horOffset = Math.Round(horOffset);
			verOffset = Math.Round(verOffset);
			VerticalFreezingSeparator.Offset = verOffset;
			HorizontalFreezingSeparator.Offset = horOffset;
		}

		public void UpdateFreezingLinesVisibility()
		{
			HorizontalFreezingSeparator.SetVisible(Adapter.IsHorizontalFreezingSeparatorVisible());
			VerticalFreezingSeparator.SetVisible(Adapter.IsVerticalFreezingSeparatorVisible());
		}

		/// <summary>
		/// Arrangement happens here, in the measure pass, by calling Layout. An infinite available
		/// size falls back to the size MeasureInternal returned. The empty Size returned means the
		/// layer claims no space from its parent.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			var measureSize = MeasureInternal(availableSize);
			Layout(new Size(availableSize.Width.IsFinite() ? availableSize.Width : measureSize.Width,
				availableSize.Height.IsFinite() ? availableSize.Height : measureSize.Height));
			base.MeasureOverride(availableSize);

            return new Size();
		}

		private Size MeasureInternal(Size availableSize)
		{
			// The layer is render-scaled by ZoomScale (see UpdateZoom), so all of its layout works
			// in unzoomed units.
			availableSize = new Size(availableSize.Width / ZoomScale, availableSize.Height / ZoomScale);

			var extents = Adapter.GetExtentSize(Grid.TopLeftPanel.DisplayRange);
			double viewportLength = (_isAnimatingColumns ? Grid.ViewportWidth : Grid.ViewportHeight) / ZoomScale;
			double viewportOffset = (_isAnimatingColumns ? Grid.HorizontalOffset : Grid.VerticalOffset) / ZoomScale;
			double viewportEnd = viewportOffset + viewportLength;
			double viewportCrossLength = (_isAnimatingColumns ? Grid.ViewportHeight : Grid.ViewportWidth) / ZoomScale;
			// The space left for cells on the cross axis is the cross viewport minus the header
			// extent of the top-left panel, clamped at 0.
			double viewportCrossExtent = Math.Max(0, viewportCrossLength - (_isAnimatingColumns ? extents.Height : extents.Width));
			double viewportCrossOffset = (_isAnimatingColumns ? Grid.VerticalOffset : Grid.HorizontalOffset) / ZoomScale;

			var s = string.Join(",", _displacedRowsAndColumns.Select(p => $"({p.Key},{p.Value})").ToArray());
			// Views that are no longer needed or are off screen are recycled first, so the loop
			// below can reuse them.
			RecycleUnusedColumnsAndRows(viewportOffset, viewportEnd);

			Measure(DragCoverView, availableSize);

			Measure(HorizontalFreezingSeparator, availableSize);
			Measure(VerticalFreezingSeparator, availableSize);

			if (IsDragging)
			{
				Measure(DraggingRowColumnView, availableSize);
			}

			foreach (var pair in _displacedRowsAndColumns)
			{
				// The dragged item is skipped because DraggingRowColumnView draws it. Entries
				// whose displaced position is off screen get no view.
				if (pair.Key == _draggingRowColumn || !IsInViewport(pair.Key, pair.Value, viewportOffset, viewportEnd))
				{
					continue;
				}
				var view = GetOrCreateView(_isAnimatingColumns, pair.Key);
				view.DisplacementCount = pair.Value;
				// A shift of -1 with a dragged width of 80 gives a DisplacementOffset of -80,
				// which Layout adds to the original offset.
				view.DisplacementOffset = pair.Value * _displacementLength;
				if (_isAnimatingColumns)
				{
					double colWidth = Adapter.GetColumnRenderWidth(pair.Key);
					view.CellsPanel.Viewport = new Rect(0, viewportCrossOffset, colWidth, viewportCrossExtent);
					view.HeadersPanel.Viewport = new Rect(0, 0, colWidth, viewportCrossLength);
				}
				else
				{
					double rowHeight = Adapter.GetRowRenderHeight(pair.Key);
					view.CellsPanel.Viewport = new Rect(viewportCrossOffset, 0, viewportCrossExtent, rowHeight);
					view.HeadersPanel.Viewport = new Rect(0, 0, viewportCrossLength, rowHeight);
				}
				Measure(view, availableSize);
			}
			return new Size(
				availableSize.Width.IsFinite() ? availableSize.Width : 0,
				availableSize.Height.IsFinite() ? availableSize.Height : 0
				);
		}

		private void Measure(FrameworkElement view, Size availableSize)
		{
		}

		/// <summary>
		/// Recycles every displaced view whose index has left the map or whose displaced position
		/// no longer overlaps the viewport.
		/// </summary>
		private void RecycleUnusedColumnsAndRows(double viewportStart, double viewportEnd)
		{
			foreach (var child in this.Children().OfType<GridDisplacedRowColumnView>())
			{
				if (!_displacedRowsAndColumns.TryGetValue(child.Index, out var displacement) ||
					!IsInViewport(child.Index, displacement, viewportStart, viewportEnd))
				{
					RecycleUnusedColumnRow(child);
					continue;
				}
			}
		}

		/// <summary>
		/// Tests the item's displaced position, not its original one. A displaced slot inside the
		/// frozen area always counts as visible, because that area does not scroll.
		/// </summary>
		private bool IsInViewport(int originalIndex, int displacementCount, double viewportStart, double viewportEnd)
		{
			if (originalIndex + displacementCount < (_isAnimatingColumns ? Adapter.GetFrozenColumns() : Adapter.GetFrozenRows()))
			{
				return true;
			}
			var offset = displacementCount * _displacementLength;
			double originalOffset;
			double footprint;
			if (_isAnimatingColumns)
			{
				originalOffset = Adapter.GetColumnOffset(originalIndex);
				footprint = Adapter.GetColumnRenderWidth(originalIndex);
			}
			else
			{
				originalOffset = Adapter.GetRowOffset(originalIndex);
				footprint = Adapter.GetRowRenderHeight(originalIndex);
			}

			var displacedOffset = originalOffset + offset;
			// Any overlap counts. For example, an item at 100 with width 50 shifted by -80 spans
			// 20 to 70, which is visible in a viewport from 60 to 300 because 70 is greater than
			// 60.
			return displacedOffset + footprint > viewportStart &&
				displacedOffset < viewportEnd;
		}

		/// <summary>
		/// The IsRecycled flag keeps a view from being queued twice when this is called again on a
		/// later measure.
		/// </summary>
		private void RecycleUnusedColumnRow(GridDisplacedRowColumnView rowColView)
		{
			if (!rowColView.IsRecycled)
			{
				rowColView.SetAlpha(0);
				rowColView.IsRecycled = true;
				_recycledRowColViews.Enqueue(rowColView);
			}
		}

		/// <summary>
		/// Reuses, in this order, an active view already showing the index, a recycled view, or a
		/// new child. In every case the view is rebound to the index.
		/// </summary>
		private GridDisplacedRowColumnView GetOrCreateView(bool isColumn, int index)
		{
			var ret = this.Children()
				.OfType<GridDisplacedRowColumnView>()
				.FirstOrDefault(child => child.Index == index && !child.IsRecycled);
			if (ret == null)
			{
				if (_recycledRowColViews.Count > 0)
				{
					ret = _recycledRowColViews.Dequeue();
					ret.IsRecycled = false;
					// Clearing the offset makes Layout seed it at the item's original position, so
					// a reused view does not animate from where its previous index was.
					ret.CurrentAbsoluteOffset = null;
					ret.SetAlpha(1);
				}
				else
				{
					ret = new GridDisplacedRowColumnView();
					ret.InitializeUI(Grid);

					// A new view starts clipped to an empty rectangle. OnRendering replaces the
					// clip on its next frame.
					ret.SetClipToRect(new Rect());
					this.AddChild(ret);
				}
			}

			ret.SetData(isColumn, index, 1);
			return ret;
		}

		/// <summary>
		/// Sizes and positions are given in unzoomed content units. The separators and the dragged
		/// view are placed at the origin here and moved by their offsets or render translation.
		/// </summary>
		private void Layout(Size finalSize)
		{
			finalSize = new Size(finalSize.Width / ZoomScale, finalSize.Height / ZoomScale);

			var frozenColumns = Adapter.GetFrozenColumns();
			var frozenRows = Adapter.GetFrozenRows();
			var gridLinesWidth = Grid.GridLinesWidth;

			Arrange(HorizontalFreezingSeparator, new Rect(0, 0, finalSize.Width, gridLinesWidth));
			Arrange(VerticalFreezingSeparator, new Rect(0, 0, gridLinesWidth, finalSize.Height));

			var viewportVerticalOffset = Grid.VerticalOffset / ZoomScale;
			var viewportHorizontalOffset = Grid.HorizontalOffset / ZoomScale;
			if (ResizingColumn != null)
			{
				var isFrozenCol = ResizingColumn.Value < Adapter.GetFrozenColumns();
				// The line sits on the far edge of the resized item, which is the offset of the
				// next item minus half a grid line. Scroll is subtracted unless the item is
				// frozen. For example, an offset of 300, a line width of 1 and a scroll of 50 give
				// 249.5.
				var offset = Adapter.GetColumnOffset(ResizingColumn.Value + 1) - GridLinesWidth / 2;
				offset -= isFrozenCol ? 0 : viewportHorizontalOffset;
				Arrange(ResizingLine, new Rect(offset, 0, GridLinesWidth, finalSize.Height));
			}
			else if (ResizingRow != null)
			{
				var isFrozenRow = ResizingRow.Value < Adapter.GetFrozenRows();
				var offset = Adapter.GetRowOffset(ResizingRow.Value + 1) - GridLinesWidth / 2;
				offset -= isFrozenRow ? 0 : viewportVerticalOffset;
				Arrange(ResizingLine, new Rect(0, offset, finalSize.Width, GridLinesWidth));
			}

			// Runs only during a drag, because StopDragging resets the minimum index to -1.
			if (_minDisplacedRowColumn >= 0)
			{
				var rowColViews = this.Children().OfType<GridDisplacedRowColumnView>().ToArray();

				var extents = Adapter.GetExtentSize(Grid.TopLeftPanel.DisplayRange);
				var origin = new Point(Adapter.GetColumnOffset(DraggingRowColumnView.CellsPanel.DisplayRange.Column), Adapter.GetRowOffset(DraggingRowColumnView.CellsPanel.DisplayRange.Row));
				var size = Adapter.GetExtentSize(DraggingRowColumnView.CellsPanel.DisplayRange);
				var draggingRect = new Rect(origin, size);

				Rect dropCoverRect;
				Rect draggingElementRect;
				if (_isAnimatingColumns)
				{
					var frozenStart = Adapter.GetColumnOffset(Math.Min(_minDisplacedRowColumn, frozenColumns));
					var start = Adapter.GetColumnOffset(_minDisplacedRowColumn);
					// The cover spans from the first to the last tracked column. The two-argument
					// offset result is added to start as the length of that range.
					var end = start + Adapter.GetColumnOffset(_minDisplacedRowColumn, _maxDisplacedRowColumn + 1);
					if (_minDisplacedRowColumn >= frozenColumns)
					{
						start -= viewportHorizontalOffset;
					}
					if (_maxDisplacedRowColumn >= frozenColumns)
					{
						end -= viewportHorizontalOffset;
					}
					// Clamping to the end of the frozen area keeps a scrolled, non-frozen cover
					// from sliding under the frozen columns. When the range begins inside the
					// frozen area, the clamp has no effect.
					start = Math.Max(frozenStart, start);
					dropCoverRect = new Rect(start, 0, Math.Max(0, end - start), finalSize.Height);
					draggingElementRect = new Rect(0, draggingRect.Y - viewportVerticalOffset, draggingRect.Width, draggingRect.Height);
				}
				else
				{
					var frozenStart = Adapter.GetRowOffset(Math.Min(_minDisplacedRowColumn, frozenRows));
					var start = Adapter.GetRowOffset(_minDisplacedRowColumn);
					var end = start + Adapter.GetRowOffset(_minDisplacedRowColumn, _maxDisplacedRowColumn + 1);
					if (_minDisplacedRowColumn >= frozenRows)
					{
						start -= viewportVerticalOffset;
					}
					if (_maxDisplacedRowColumn >= frozenRows)
					{
						end -= viewportVerticalOffset;
					}
					start = Math.Max(frozenStart, start);
					dropCoverRect = new Rect(0, start, finalSize.Width, Math.Max(0, end - start));
					draggingElementRect = new Rect(draggingRect.X - viewportHorizontalOffset, 0, draggingRect.Width, draggingRect.Height);
				}
				Arrange(DragCoverView, dropCoverRect);

				if (_isAnimatingColumns)
				{
					// Only the size is set here. The horizontal position comes from the render
					// translation set by UpdateColumnDraggingOffset.
					Arrange(DraggingRowColumnView, new Rect(0, 0, draggingElementRect.Width, finalSize.Height));
				}
				else
				{
					Arrange(DraggingRowColumnView, new Rect(0, 0, finalSize.Width, draggingElementRect.Height));
				}

				foreach (var view in rowColViews)
				{
					Rect viewRect;
					double originalOffset;
					if (_isAnimatingColumns)
					{
						viewRect = new Rect(new Point(), new Size(Adapter.GetColumnRenderWidth(view.Index), finalSize.Height));
						originalOffset = Grid.Adapter.GetColumnOffset(view.Index);
					}
					else
					{
						viewRect = new Rect(new Point(), new Size(finalSize.Width, Adapter.GetRowRenderHeight(view.Index)));
						originalOffset = Grid.Adapter.GetRowOffset(view.Index);
					}
					Arrange(view, viewRect);
					// The target is in unscrolled content coordinates. OnRendering subtracts the
					// scroll each frame, so scrolling does not restart the easing.
					view.TargetAbsoluteOffset = originalOffset + view.DisplacementOffset;
					view.CrossOffset = _isAnimatingColumns ? viewportVerticalOffset : viewportHorizontalOffset;
					view.SetZIndex(view.TargetFrozen ? DISPLACED_FROZEN_ZINDEX : DISPLACED_ZINDEX);

					// New or reused views start from the item's original position and ease toward
					// their target.
					if (view.CurrentAbsoluteOffset == null)
					{
						view.CurrentAbsoluteOffset = originalOffset;
					}
				}
			}
		}

		private static void Arrange(FrameworkElement view, Rect rect)
		{
			view.ArrangeInCanvas(rect);
		}

		/// <summary>
		/// Runs on each render frame while a drag is active. It eases the separator and every
		/// displaced view toward its target, converts offsets to viewport coordinates, and clips
		/// non-frozen views that move under the frozen area.
		/// </summary>
		private void OnRendering(object sender, EventArgs e)
		{
			var frozenSize = _isAnimatingColumns ? GetDisplacedFrozenWidth() : GetDisplacedFrozenHeight();

			var currentFrozenSeparatorOffset = (_isAnimatingColumns ? VerticalFreezingSeparator.Offset : HorizontalFreezingSeparator.Offset) ?? frozenSize;
			var currentDiff = frozenSize - currentFrozenSeparatorOffset;
			// With a null Offset, the separator starts at its target. Otherwise a target of 200
			// and a current value of 140 move it to 150 on this frame.
			var diffFrozenSeparator = Math.Abs(currentDiff) > 1
				? currentFrozenSeparatorOffset + currentDiff / DISPLACED_DECELERATION
				: frozenSize;

			if (_isAnimatingColumns)
			{
				VerticalFreezingSeparator.Offset = diffFrozenSeparator;
			}
			else
			{
				HorizontalFreezingSeparator.Offset = diffFrozenSeparator;
			}

			foreach (var view in this.Children().OfType<GridDisplacedRowColumnView>())
			{
				var currentOffset = view.CurrentAbsoluteOffset ?? view.TargetAbsoluteOffset;
				var diff = view.TargetAbsoluteOffset - currentOffset;
				var diffOffset = Math.Abs(diff) > 1
					? currentOffset + diff / DISPLACED_DECELERATION
					: view.TargetAbsoluteOffset;
				view.CurrentAbsoluteOffset = diffOffset;

				// Frozen targets ignore scroll, and all other targets subtract the current
				// zoom-corrected scroll offset.
				var finalOffset = diffOffset
					+ (_isAnimatingColumns
						? -(view.TargetFrozen ? 0 : Grid.HorizontalOffset / ZoomScale)
						: -(view.TargetFrozen ? 0 : Grid.VerticalOffset / ZoomScale));
				view.Offset = finalOffset;

				// When a non-frozen view is left of or above the separator while the grid is
				// scrolled, the part under the frozen area is clipped away. For example, an offset
				// of 80, a separator at 120 and a width of 100 keep the region from 40 with a
				// width of 60.
				if (!view.TargetFrozen && finalOffset < diffFrozenSeparator &&
					(_isAnimatingColumns ? Grid.HorizontalOffset > 0 : Grid.VerticalOffset > 0))
				{
					var distance = diffFrozenSeparator - finalOffset;
					if (_isAnimatingColumns)
					{
						var clipRect = new Rect(distance, 0, Math.Max(0, view.GetActualWidth() - distance), view.GetActualHeight());
						view.SetClipToRect(clipRect);
					}
					else
					{
						var clipRect = new Rect(0, distance, view.GetActualWidth(), Math.Max(0, view.GetActualHeight() - distance));
						view.SetClipToRect(clipRect);
					}
				}
				else
				{
					view.SetClipToRect(null);
				}
			}
		}

		/// <summary>
		/// Adds up the render widths of the columns that will occupy the frozen slots once current
		/// displacements are applied. GetDisplacedFrozenHeight does the same for rows.
		/// </summary>
		private double GetDisplacedFrozenWidth()
		{
			double ret = 0;
			for (var i = 0; i < Adapter.GetFrozenColumns(); i++)
			{
				var displacedIndex = GetDisplacedRowColumnAtIndex(i);
				ret += Adapter.GetColumnRenderWidth(displacedIndex);
			}
			return ret;
		}

		private double GetDisplacedFrozenHeight()
		{
			double ret = 0;
			for (var i = 0; i < Adapter.GetFrozenRows(); i++)
			{
				var displacedIndex = GetDisplacedRowColumnAtIndex(i);
				ret += Adapter.GetRowRenderHeight(displacedIndex);
			}
			return ret;
		}

		internal int GetMinDisplacedRowColumn()
		{
			return _minDisplacedRowColumn;
		}

		/// <summary>
		/// Inverse lookup: finds the original index whose shifted slot equals index. For example,
		/// with column 3 shifted by -1, slot 2 returns 3. A slot no tracked item moves into returns
		/// itself.
		/// </summary>
		internal int GetDisplacedRowColumnAtIndex(int index)
		{
			for (var i = _minDisplacedRowColumn; i <= _maxDisplacedRowColumn; i++)
			{
				if (_displacedRowsAndColumns.TryGetValue(i, out var displacement))
				{
					if (i + displacement == index)
					{
						return i;
					}
				}
			}
			return index;
		}

		internal void UpdateResizingLineColor()
		{
			ResizingLine.Background = Grid.SelectionAdornerBorderBrush ?? Grid.Theme.AccentBackground;
		}

		/// <summary>
		/// The line is a child only while a resize is in progress, and it is added back each time
		/// one starts.
		/// </summary>
		private void ShowResizingLine(bool visible)
		{
			if (visible)
			{
				this.AddChild(ResizingLine);
				InvalidateArrange();
			}
			else
			{
				this.RemoveChild(ResizingLine);
			}
		}

		private bool IsDragging => _draggingRowColumn != null;

		public bool IsRemoving { get; private set; }

		private void AddDraggingElements()
		{
			this.AddChild(DragCoverView);
			this.AddChild(DraggingRowColumnView);
		}

		/// <summary>
		/// Clearing the queue along with removing every displaced view means the next drag builds
		/// its views from scratch.
		/// </summary>
		private void RemoveDraggingElements()
		{
			this.RemoveChild(DragCoverView);
			this.RemoveChild(DraggingRowColumnView);
			_recycledRowColViews.Clear();
			foreach (var view in this.Children().OfType<GridDisplacedRowColumnView>().ToArray())
			{
				this.RemoveChild(view);
			}
		}

		internal void UpdateDragCoverViewColor()
		{
			DragCoverView.Background = Grid.Background;
			DraggingRowColumnView.Background = Grid.Background;
			UpdateDraggingRowColumnViewShadow();
		}

		/// <summary>
		/// Builds a composition sprite filled with the grid's solid background colour, or white,
		/// sized to its host, and gives it a black drop shadow. It becomes the child visual of
		/// ShadowElement and is rebuilt whenever the background changes.
		/// </summary>
		private void UpdateDraggingRowColumnViewShadow()
		{
			var compositor = ElementCompositionPreview.GetElementVisual(DraggingRowColumnView.ShadowElement).Compositor;
			var sprite = compositor.CreateSpriteVisual();
			sprite.Brush = compositor.CreateColorBrush((Grid.Background as SolidColorBrush)?.Color ?? Colors.White);
			sprite.RelativeSizeAdjustment = new System.Numerics.Vector2(1, 1);
			var shadow = compositor.CreateDropShadow();
			shadow.Color = Colors.Black;
			shadow.BlurRadius = (float)DRAGGING_SHADOW_BLUR_RADIUS;
			shadow.Opacity = (float)DRAGGING_SHADOW_OPACITY;

			sprite.Shadow = shadow;
			ElementCompositionPreview.SetElementChildVisual(DraggingRowColumnView.ShadowElement, sprite);
		}

		internal void InvalidateViewport()
		{
			if (IsDragging)
			{
				UpdateViewport();
				InvalidateLayer();
			}
		}

		/// <summary>
		/// Points the cell and header panels of the dragged view and of each displaced view at the
		/// current scroll position. The cell area is reduced by the header extent, so the copies
		/// show the same rows or columns as the grid beneath.
		/// </summary>
		internal void UpdateViewport()
		{
			if(Grid.ScrollViewer == null || !IsDragging)
			{
				return;
			}
			var extents = Adapter.GetExtentSize(Grid.TopLeftPanel.DisplayRange);
			var viewportWidth = Grid.ViewportWidth / ZoomScale;
			var viewportCrossWidth = Math.Max(0, viewportWidth - extents.Width);
			var viewportHeight = Grid.ViewportHeight / ZoomScale;
			var viewportCrossHeight = Math.Max(0, viewportHeight - extents.Height);

			var viewportCrossOffsetY = Grid.VerticalOffset / ZoomScale;
			var viewportCrossOffsetX = Grid.HorizontalOffset / ZoomScale;
			if(_isAnimatingColumns)
			{
				var columnWidth = Adapter.GetExtentWidth(DraggingRowColumnView.CellsPanel.DisplayRange);
				DraggingRowColumnView.CellsPanel.Viewport = new Rect(0, viewportCrossOffsetY, columnWidth, viewportCrossHeight);
				DraggingRowColumnView.HeadersPanel.Viewport = new Rect(0, 0, columnWidth, viewportHeight);
				DraggingRowColumnView.CrossOffset = viewportCrossOffsetY;

				foreach (var view in this.Children().OfType<GridDisplacedRowColumnView>())
				{
					view.CellsPanel.Viewport = new Rect(0, viewportCrossOffsetY, columnWidth, viewportCrossHeight);
					view.HeadersPanel.Viewport = new Rect(0, 0, columnWidth, viewportHeight);
					view.CrossOffset = viewportCrossOffsetY;
				}
			}
			else
			{
				var rowHeight = Adapter.GetExtentHeight(DraggingRowColumnView.CellsPanel.DisplayRange);
				DraggingRowColumnView.CellsPanel.Viewport = new Rect(viewportCrossOffsetX, 0, viewportCrossWidth, rowHeight);
				DraggingRowColumnView.HeadersPanel.Viewport = new Rect(0, 0, viewportWidth, rowHeight);
				DraggingRowColumnView.CrossOffset = viewportCrossOffsetX;

				foreach (var view in this.Children().OfType<GridDisplacedRowColumnView>())
				{
					view.CellsPanel.Viewport = new Rect(viewportCrossOffsetX, 0, viewportCrossWidth, rowHeight);
					view.HeadersPanel.Viewport = new Rect(0, 0, viewportWidth, rowHeight);
					view.CrossOffset = viewportCrossOffsetX;
				}
			}
		}

		/// <summary>
		/// This method and the forwarding methods below pass grid changes on to the drag copies
		/// while a drag is active, so the copies stay in sync with the grid. Unfreeze forwards its
		/// change even when no drag is active.
		/// </summary>
		internal void UpdateDisplayRanges()
		{
			if(IsDragging)
			{
				InvalidateMeasure();
				DraggingRowColumnView.UpdateDisplayRanges();
				foreach (var view in this.Children().OfType<GridDisplacedRowColumnView>())
				{
					view.UpdateDisplayRanges();
				}
			}
		}

		internal void Refresh(GridControlRange range = null)
		{
			if (IsDragging)
			{
				InvalidateMeasure();
				DraggingRowColumnView.Refresh(range);
				foreach (var view in this.Children().OfType<GridDisplacedRowColumnView>())
				{
					view.Refresh(range);
				}
			}
		}

		internal void UpdateSelection(GridControlRange range = null)
		{
			if (IsDragging)
			{
				DraggingRowColumnView.UpdateSelection(range);
				foreach (var view in this.Children().OfType<GridDisplacedRowColumnView>())
				{
					view.UpdateSelection(range);
				}
			}
		}

		internal void MoveRows(GridControlRange range, int count)
		{
			if (IsDragging)
			{
				InvalidateMeasure();
				DraggingRowColumnView.MoveRows(range, count);
				foreach (var view in this.Children().OfType<GridDisplacedRowColumnView>())
				{
					view.MoveRows(range, count);
				}
			}
		}

		internal void MoveColumns(GridControlRange range, int count)
		{
			if (IsDragging)
			{
				InvalidateMeasure();
				DraggingRowColumnView.MoveColumns(range, count);
				foreach (var view in this.Children().OfType<GridDisplacedRowColumnView>())
				{
					view.MoveColumns(range, count);
				}
			}
		}

		internal void Freeze(GridControlRange range)
		{
			if (IsDragging)
			{
				DraggingRowColumnView.Freeze(range);
				foreach (var view in this.Children().OfType<GridDisplacedRowColumnView>())
				{
					view.Freeze(range);
				}
			}
		}

		internal void Unfreeze()
		{
			DraggingRowColumnView.Unfreeze();
			foreach (var view in this.Children().OfType<GridDisplacedRowColumnView>())
			{
				view.Unfreeze();
			}
		}

		/// <summary>
		/// Yields nothing outside a drag. During a drag it lazily yields the dragged view's cells,
		/// then those of each displaced view, including recycled ones.
		/// </summary>
		internal IEnumerable<FrameworkElement> GetAllCells()
		{
			if (!IsDragging)
			{
				yield break;
			}
			foreach(var cell in DraggingRowColumnView.GetAllCells())
			{
				yield return cell;
			}
			foreach(var drawView in this.Children().OfType<GridDisplacedRowColumnView>())
			{
				foreach(var cell in drawView.GetAllCells())
				{
					yield return cell;
				}
			}
		}

		/// <summary>
		/// Sets the dragged index, the tracked range and the drop target all to col, then binds the
		/// floating view to that column. Each call adds one OnRendering subscription, which
		/// StopDragging removes.
		/// </summary>
		public void StartDraggingColumn(int col)
		{
			_isAnimatingColumns = true;
			_draggingRowColumn = _minDisplacedRowColumn = _maxDisplacedRowColumn = _dropTargetRowColumn = col;
			AddDraggingElements();
			DraggingRowColumnView.SetData(true, col, 1);
			UpdateViewport();
			C1RenderThread.Rendering += OnRendering;
		}

		public void StartDraggingRow(int row)
		{
			_isAnimatingColumns = false;
			_draggingRowColumn = _minDisplacedRowColumn = _maxDisplacedRowColumn = _dropTargetRowColumn = row;
			AddDraggingElements();
			DraggingRowColumnView.SetData(false, row, 1);
			UpdateViewport();
			C1RenderThread.Rendering += OnRendering;
		}

		/// <summary>
		/// The offset arrives in zoomed pixels and is divided by ZoomScale, because the layer
		/// itself is scaled.
		/// </summary>
		internal void UpdateColumnDraggingOffset(double offset)
		{
			DraggingRowColumnView.SetRenderTranslateX(offset / ZoomScale);
		}

		internal void UpdateRowDraggingOffset(double offset)
		{
			DraggingRowColumnView.SetRenderTranslateY(offset / ZoomScale);
		}

		/// <summary>
		/// Rebuilds the whole shift map for a drop at targetCol. For example, dragging column 2 to
		/// 5 tracks columns 2 to 5 with shifts 3, -1, -1 and -1. Moving back to 4 keeps the range 2
		/// to 5 but gives shifts 2, -1, -1 and 0, so column 5 slides home.
		/// </summary>
		internal void SwapColumns(int targetCol)
		{
			var colIndex = _draggingRowColumn.Value;
			var dropIndex = _dropTargetRowColumn;
			if (targetCol < _minDisplacedRowColumn)
			{
				_minDisplacedRowColumn = targetCol;
			}
			if (targetCol > _maxDisplacedRowColumn)
			{
				_maxDisplacedRowColumn = targetCol;
			}
			_displacedRowsAndColumns.Clear();
			_displacementLength = Adapter.GetColumnRenderWidth(colIndex);

			var dragDistance = targetCol - colIndex;
			var otherDistance = Math.Sign(-dragDistance);

			var min = Math.Min(targetCol, colIndex);
			var max = Math.Max(targetCol, colIndex);

			// The dragged item moves by the full distance. Every item between it and the target
			// moves one slot the other way, and any other tracked item gets 0.
			for (var i = _minDisplacedRowColumn; i <= _maxDisplacedRowColumn; i++)
			{
				_displacedRowsAndColumns[i] = (i == colIndex) ? dragDistance :
					((i >= min && i <= max) ? otherDistance : 0);
			}

			var sss = string.Join(",", _displacedRowsAndColumns.Select(i => $"{i.Key}={i.Value}"));

			_dropTargetRowColumn = targetCol;
			InvalidateViewport();
		}

		/// <summary>
		/// Same algorithm as SwapColumns, applied to row indices and row heights.
		/// </summary>
		internal void SwapRows(int targetRow)
		{
			var rowIndex = _draggingRowColumn.Value;
			var dropIndex = _dropTargetRowColumn;
			if (targetRow < _minDisplacedRowColumn)
			{
				_minDisplacedRowColumn = targetRow;
			}
			if (targetRow > _maxDisplacedRowColumn)
			{
				_maxDisplacedRowColumn = targetRow;
			}
			_displacedRowsAndColumns.Clear();
			_displacementLength = Adapter.GetRowRenderHeight(rowIndex);

			var dragDistance = targetRow - rowIndex;
			var otherDistance = Math.Sign(-dragDistance);

			var min = Math.Min(targetRow, rowIndex);
			var max = Math.Max(targetRow, rowIndex);

			for (var i = _minDisplacedRowColumn; i <= _maxDisplacedRowColumn; i++)
			{
				_displacedRowsAndColumns[i] = (i == rowIndex) ? dragDistance :
					((i >= min && i <= max) ? otherDistance : 0);
			}
			var sss = string.Join(",", _displacedRowsAndColumns.Select(i => $"{i.Key}={i.Value}"));

			_dropTargetRowColumn = targetRow;
			InvalidateViewport();
		}

		public Task DropColumnAsync()
		{
			// The landing edge is the offset of the first tracked column plus the widths of the
			// columns that end up in the slots before the target, found through the displaced map.
			// For example, dragging column 2 to 5 sums the widths of columns 3, 4 and 5.
			double fullTargetX = Adapter.GetColumnOffset(_minDisplacedRowColumn) +
				Enumerable.Range(_minDisplacedRowColumn, _dropTargetRowColumn - _minDisplacedRowColumn).Sum(index => Adapter.GetColumnRenderWidth(GetDisplacedRowColumnAtIndex(index)));
			var currentX = DraggingRowColumnView.GetRenderTranslateX();
			if (_dropTargetRowColumn >= Adapter.GetFrozenColumns())
			{
				fullTargetX -= Grid.HorizontalOffset / ZoomScale;
			}
			var delta = fullTargetX - currentX;

			var shadowRadius = GetDraggingRowColumnShadowRadius(DraggingRowColumnView);

			// Animates the render translation from its current value to the landing edge over 300
			// ms with a circular ease-out. Returns the animation task, which the caller can await
			// before StopDragging.
			return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1Easing.CircleOut,
				p =>
				{
					var x = currentX + p * delta;
					DraggingRowColumnView.SetRenderTranslateX(x);
				}, default, default);
		}

		/// <summary>
		/// Row version of DropColumnAsync. It uses row heights and vertical scroll and animates the
		/// Y translation.
		/// </summary>
		public Task DropRowAsync()
		{
			double fullTargetY = Adapter.GetRowOffset(_minDisplacedRowColumn) +
				Enumerable.Range(_minDisplacedRowColumn, _dropTargetRowColumn - _minDisplacedRowColumn).Sum(index => Adapter.GetRowRenderHeight(GetDisplacedRowColumnAtIndex(index)));
			var currentY = DraggingRowColumnView.GetRenderTranslateY();
			if (_dropTargetRowColumn >= Adapter.GetFrozenRows())
			{
				fullTargetY -= Grid.VerticalOffset / ZoomScale;
			}
			var delta = fullTargetY - currentY;

			var shadowRadius = GetDraggingRowColumnShadowRadius(DraggingRowColumnView);

			return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1Easing.CircleOut,
				p =>
				{
					var x = currentY + p * delta;
					DraggingRowColumnView.SetRenderTranslateY(x);
				}, default, default);
		}

		/// <summary>
		/// Unsubscribes from rendering before clearing state, so no frame eases views against an
		/// empty map. It then resets the translation, removes every drag element and refreshes the
		/// floating view's panels.
		/// </summary>
		public void StopDragging()
		{
			C1RenderThread.Rendering -= OnRendering;
			_draggingRowColumn = null;
			_displacedRowsAndColumns.Clear();
			_minDisplacedRowColumn = _maxDisplacedRowColumn = -1;
			DraggingRowColumnView.SetRenderTranslate(0, 0);
			RemoveDraggingElements();
			DraggingRowColumnView.CellsPanel.Refresh(null);
			DraggingRowColumnView.HeadersPanel.Refresh(null);
		}

		private double GetDraggingRowColumnShadowRadius(FrameworkElement view)
		{
			return DRAGGING_SHADOW_BLUR_RADIUS;
		}

		private void SetDraggingRowColumnShadowRadius(FrameworkElement view, double blurRadius)
		{
		}

		/// <summary>
		/// Uses the grid-lines brush when no frozen-lines brush is set.
		/// </summary>
		internal void UpdateFreezingLinesBrushes()
		{
			VerticalFreezingSeparator.Background = Grid.FrozenLinesBrush ?? Grid.GridLinesBrush;
			HorizontalFreezingSeparator.Background = Grid.FrozenLinesBrush ?? Grid.GridLinesBrush;
		}
	}
}
