using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Handles the grid's mouse: hit-testing, cell selection, sorting by header click, resizing
	/// rows and columns at the header edges and editing on double-click.
	/// </summary>
	internal class GridMouseHandler : IDisposable
	{
		// distance from a header edge where resizing starts
		private const int c_resizeTolerance = 3;

		private C1FlexGridBase _grid;
		private MouseStateEnum _state;
		private HitTestInfo _downHit;
		private int _resizeStart;
		private int _resizeSize;

		internal GridMouseHandler(C1FlexGridBase grid)
		{
			_grid = grid;
		}

		internal MouseStateEnum State
		{
			get { return _state; }
		}

		internal Component C1SuperErrorProvider { get; set; }

		/// <summary>
		/// The grid area at the point: a resize edge of a fixed cell, a header, a node's outline button, or a cell.
		/// </summary>
		internal HitTestInfo HitTest(int x, int y, HitTestStage stage)
		{
			Point cell = _grid.GetCellAt(x, y, true);
			int row = cell.Y, col = cell.X;
			if (row < 0 || col < 0)
				return new HitTestInfo(x, y, row, col, HitTestTypeEnum.None);

			bool fixedRow = row < _grid.Rows.Fixed;
			bool fixedCol = col < _grid.Cols.Fixed;
			if (stage != HitTestStage.Position && (fixedRow || fixedCol))
			{
				Rectangle rc = _grid.GetCellRect(row, col, false);
				AllowResizingEnum ar = _grid.AllowResizing;
				bool resizeCols = ar == AllowResizingEnum.Columns || ar == AllowResizingEnum.Both || ar == AllowResizingEnum.ColumnsUniform || ar == AllowResizingEnum.BothUniform;
				bool resizeRows = ar == AllowResizingEnum.Rows || ar == AllowResizingEnum.Both || ar == AllowResizingEnum.RowsUniform || ar == AllowResizingEnum.BothUniform;
				if (fixedRow && resizeCols)
				{
					if (Math.Abs(x - rc.Right) <= c_resizeTolerance)
						return new HitTestInfo(x, y, row, col, HitTestTypeEnum.ColumnResize);
					if (Math.Abs(x - rc.Left) <= c_resizeTolerance && col > 0)
						return new HitTestInfo(x, y, row, col - 1, HitTestTypeEnum.ColumnResize);
				}
				if (fixedCol && resizeRows)
				{
					if (Math.Abs(y - rc.Bottom) <= c_resizeTolerance)
						return new HitTestInfo(x, y, row, col, HitTestTypeEnum.RowResize);
					if (Math.Abs(y - rc.Top) <= c_resizeTolerance && row > 0)
						return new HitTestInfo(x, y, row - 1, col, HitTestTypeEnum.RowResize);
				}
			}
			if (fixedRow && !fixedCol)
				return new HitTestInfo(x, y, row, col, HitTestTypeEnum.ColumnHeader);
			if (fixedCol && !fixedRow)
				return new HitTestInfo(x, y, row, col, HitTestTypeEnum.RowHeader);
			if (fixedRow)
				return new HitTestInfo(x, y, row, col, HitTestTypeEnum.None);
			if (stage != HitTestStage.Position && _grid.Tree.GetButtonRect(row, col).Contains(x, y))
				return new HitTestInfo(x, y, row, col, HitTestTypeEnum.OutlineTree);
			return new HitTestInfo(x, y, row, col, HitTestTypeEnum.Cell);
		}

		internal void HandleDown(MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == 0)
				return;
			_downHit = HitTest(e.X, e.Y, HitTestStage.Full);
			switch (_downHit.Type)
			{
				case HitTestTypeEnum.ColumnResize:
					_state = MouseStateEnum.Resizing;
					_resizeStart = e.X;
					_resizeSize = _grid.Cols[_downHit.Column].WidthDisplay;
					break;
				case HitTestTypeEnum.RowResize:
					_state = MouseStateEnum.Resizing;
					_resizeStart = e.Y;
					_resizeSize = _grid.Rows[_downHit.Row].HeightDisplay;
					break;
				case HitTestTypeEnum.Cell:
					_state = MouseStateEnum.Selecting;
					if ((Control.ModifierKeys & Keys.Shift) != 0)
						_grid.Select(_grid.Row, _grid.Col, _downHit.Row, _downHit.Column);
					else
						_grid.Select(_downHit.Row, _downHit.Column);
					break;
				case HitTestTypeEnum.RowHeader:
					_state = MouseStateEnum.SelectingRows;
					_grid.Select(_downHit.Row, _grid.Cols.Fixed, _downHit.Row, _grid.Cols.Count - 1);
					break;
				case HitTestTypeEnum.ColumnHeader:
					_state = MouseStateEnum.None;
					break;
				case HitTestTypeEnum.OutlineTree:
					// the outline button collapses or expands its node
					Node node = _grid.Rows[_downHit.Row].Node;
					node.Expanded = !node.Expanded;
					break;
			}
		}

		internal void HandleMove(MouseEventArgs e)
		{
			if (_state == MouseStateEnum.Resizing)
			{
				if (_downHit.Type == HitTestTypeEnum.ColumnResize)
					_grid.Cols[_downHit.Column].Width = Math.Max(0, _resizeSize + (_grid.Rtl ? _resizeStart - e.X : e.X - _resizeStart));
				else
					_grid.Rows[_downHit.Row].Height = Math.Max(0, _resizeSize + e.Y - _resizeStart);
				return;
			}
			if (_state == MouseStateEnum.Selecting && (e.Button & MouseButtons.Left) != 0)
			{
				HitTestInfo hit = HitTest(e.X, e.Y, HitTestStage.Position);
				if (hit.Type == HitTestTypeEnum.Cell && (hit.Row != _grid.RowSel || hit.Column != _grid.ColSel))
					_grid.Select(_grid.Row, _grid.Col, hit.Row, hit.Column);
				return;
			}
			if (e.Button == MouseButtons.None)
			{
				HitTestTypeEnum type = HitTest(e.X, e.Y, HitTestStage.Full).Type;
				_grid.Cursor = type == HitTestTypeEnum.ColumnResize ? Cursors.VSplit
					: type == HitTestTypeEnum.RowResize ? Cursors.HSplit
					: Cursors.Default;
			}
		}

		internal void HandleUp(MouseEventArgs e)
		{
			MouseStateEnum state = _state;
			_state = MouseStateEnum.None;
			if ((e.Button & MouseButtons.Left) == 0 || state != MouseStateEnum.None)
				return;

			// a click on a column header sorts the column
			HitTestInfo hit = HitTest(e.X, e.Y, HitTestStage.Full);
			if (_downHit.Type == HitTestTypeEnum.ColumnHeader && hit.Type == HitTestTypeEnum.ColumnHeader &&
				hit.Column == _downHit.Column && _grid.AllowSorting != AllowSortingEnum.None && _grid.Cols[hit.Column].AllowSorting)
			{
				_grid.MouseSort(hit.Column, (Control.ModifierKeys & Keys.Control) != 0);
			}
		}

		internal void HandleDblClick(MouseEventArgs e)
		{
			HitTestInfo hit = HitTest(e.X, e.Y, HitTestStage.Full);
			// node (group) rows are not edited, as EnsureEditorActive leaves them
			if (hit.Type == HitTestTypeEnum.Cell && _grid.AllowEditing && !_grid.Rows[hit.Row].IsNode)
				_grid.StartEditing(hit.Row, hit.Column);
		}

		internal void CancelDragResize()
		{
			if (_state == MouseStateEnum.Resizing)
			{
				if (_downHit.Type == HitTestTypeEnum.ColumnResize)
					_grid.Cols[_downHit.Column].Width = _resizeSize;
				else
					_grid.Rows[_downHit.Row].Height = _resizeSize;
			}
			ResetMouse();
		}

		internal void ResetMouse()
		{
			_state = MouseStateEnum.None;
			_downHit = new HitTestInfo();
		}

		public void Dispose()
		{
			_grid = null;
		}
	}
}
