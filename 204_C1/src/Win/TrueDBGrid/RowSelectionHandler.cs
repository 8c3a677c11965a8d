/*
 * Applies a click on a row to the selected-row collection following the usual modifier-key rules:
 * Shift (or the multi flag) selects a contiguous range, Control toggles one row, and a plain click
 * selects only that row. m_startsel holds the start of the range and is set by the first row
 * selected into an empty collection.
 */
using System.Windows.Forms;
using C1.Win.TrueDBGrid.BaseGrid;

using View = C1.Win.TrueDBGrid.BaseGrid.View;
namespace C1.Win.TrueDBGrid {

	// ***********************************************************************
	internal class RowSelectionHandler {
		private SelectedRowCollection m_selRows;
		private View m_owner;
		/// <summary>
		/// Range start, or -1 when none is set; deSelectRows resets it.
		/// </summary>
		private int m_startsel = -1;

		internal RowSelectionHandler(View v, SelectedRowCollection rows) {
			m_owner = v;
			m_selRows = rows;
		}

		internal void handleSelection(int row, bool multi = false) {
			Keys mods = Control.ModifierKeys;
			if (mods.HasFlag(Keys.Shift) || multi) {
				// If no start is set, this row becomes the start and is added without clearing
				// rows already selected.
				_selectRowRange(row);
			}
			else if (mods.HasFlag(Keys.Control)) {
				int index = m_selRows.IndexOf(row);
				if (index == -1) {
					this.selectRow(row);
				}
				else {
					this.deSelectRow(row);
				}
			}
			else {
				this.deSelectRows();
				this.selectRow(row);
			}
		}

		private void _selectRowRange(int row) {
			if (m_startsel == -1) {
				m_startsel = row;
				m_selRows.Add(row);
			}
			else {
				// With start 3 and row 7 the selection becomes exactly rows 3 through 7.
				m_selRows.ClearInternal(false);
				int start = System.Math.Min(row, m_startsel);
				int stop = System.Math.Max(row, m_startsel);
				for (int i = start; i <= stop; i++) {
					m_selRows.Add(i);
				}
			}
		}

		internal void selectRow(int row) {
			// Adding to a non-empty selection leaves the range start unchanged, so a later Shift
			// click still extends from the earlier start.
			if (m_selRows.Count > 0) {
				int index = m_selRows.IndexOf(row);
				if (index == -1) {
					m_selRows.Add(row);
				}
			}
			else {
				m_startsel = row;
				m_selRows.Add(row);
			}
		}

		internal void deSelectRow(int row) {
			int index = m_selRows.IndexOf(row);
			if (index != -1) {
				m_selRows.RemoveAt(index);
			}
		}

		internal void deSelectRows() {
			this.OnClearSelectedRows();
			m_selRows.ClearInternal(false);
		}

		internal void OnClearSelectedRows() {
			m_startsel = -1;
		}
	}
}
