/*
 * Maps between records and grid rows for multi-row layouts, where each record fills RecordRowSpan
 * rows; with span 3, record 4 starts at row offset 12 and 10 records need 30 rows. With multi-row
 * off, each record is one row and field names come from the grid's columns.
 */
using C1.Win.FlexGrid.MultiRow;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
	internal partial class GridDataSource
	{

		private IMultiRowHelper MultiRow { get { return _view.MultiRow; } }

		private int GetRowIndex(int dataIndex)
		{
			if (this.MultiRow.MultiRowEnabled)
				return dataIndex * this.MultiRow.RecordRowSpan;
			else
				return dataIndex;
		}

		private int GetRowSpan()
		{
			if (!this.MultiRow.MultiRowEnabled)
				return 1;

			return this.MultiRow.RecordRowSpan;
		}

		private int GetDataRowCount()
		{
			// This tests MultiRowEnabled like the other helpers.
			if (!this.MultiRow.MultiRowEnabled)
				return _currencyManager.Count;

			return _currencyManager.Count * this.MultiRow.RecordRowSpan;
		}

		/// <summary>
		/// Gets the field name for column based on FlexTemplate
		/// </summary>
		private string GetFieldNameByPos(int row, int col)
		{
			if (this.MultiRow.MultiRowEnabled)
				return this.MultiRow.GetFieldNameByPos(row, col);

			return this._view.GridModel._cols[col].Name;
		}
	}
}
