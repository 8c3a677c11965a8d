/*
 * Works out which rows of a WPF DataGrid are on screen for virtual-mode loading, reading them from
 * the vertical scroll bar when it has a range and estimating from heights otherwise.
 */
namespace C1.Data.Util
{
    using System;
    using C1.Data.DataSource;
	using System.Windows.Controls;

    internal class VirtualModeDataGridHandler
	{
		internal bool GetVisibleRows(ClientViewSource source, DataGrid grid, System.Windows.Controls.Primitives.ScrollBar vertScrollBar, out int first, out int count)
		{
			first = count = -1;

			if (!ControlUtil.IsAlive(grid))
				return false;
			if (!ControlUtil.IsAlive(vertScrollBar))
				vertScrollBar = null;

			if (grid.Items.Count > 0 && vertScrollBar != null && vertScrollBar.Maximum > 0)
			{
				// also consider that default value of Minimum is 0 in both WPF and SL.
				first = (int)vertScrollBar.Value;
				// Example: 100 items and a Maximum of 80 give first = Value and count 20.
				count = Math.Abs(grid.Items.Count - (int)vertScrollBar.Maximum);
				return true;
			}
			else if ((vertScrollBar == null || vertScrollBar.Value == 0) && EstimateVisibleItemCount(grid, out count))
			{
				// The estimate is used only with no live scroll bar or one at zero, so the window
				// starts at row 0.
				first = 0;
				return true;
			}

			return false;
		}

		private static bool IsEmpty(double value)
		{
			return double.IsNaN(value) || value < 1;
		}

		private bool EstimateVisibleItemCount(DataGrid grid, out int count)
		{
			count = -1;
			if (!ControlUtil.IsAlive(grid))
				return false;

			var gridHeight = grid.ActualHeight;
			if (IsEmpty(gridHeight))
				gridHeight = grid.Height;
			if (IsEmpty(gridHeight))
				return false;

			var rowHeight = grid.RowHeight;
			if (IsEmpty(rowHeight))
				rowHeight = (double)DataGrid.RowHeightProperty.GetMetadata(grid.GetType()).DefaultValue;
			if (IsEmpty(rowHeight))
				rowHeight = 10; // WPF/SL DataGrid doesn't have MinRowHeigh, just make up some value.
			// Example: a grid 300 high with 25-high rows gives 12 + 3 = 15 rows.
			count = (int)(gridHeight / rowHeight) + 3;
			return true;
		}
	}
}
