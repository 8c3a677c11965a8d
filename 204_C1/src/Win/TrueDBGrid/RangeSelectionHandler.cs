/*
 * Tracks a rectangular cell selection as an anchor row and column plus the most recent row and
 * column reached. Each extend call fixes the anchor on its first use after reset, then rebuilds
 * the owner's selected rows and columns to cover every index between anchor and the new position,
 * and redraws. Setting m_owner.m_selRange marks that a range selection is active; reset clears it
 * together with both anchors.
 */
using C1.Win.TrueDBGrid.BaseGrid;

namespace C1.Win.TrueDBGrid {

	// ***********************************************************************
	internal class RangeSelectionHandler {
		private Frame m_owner;
		private int m_anchorRow = -1;
		private int m_lastRow = -1;
		/// <summary>
		/// Anchors are kept as data columns, not indexes, so the range follows the column if the
		/// view reorders columns.
		/// </summary>
		private C1DataColumn m_anchorCol;
		private C1DataColumn m_lastCol;

		internal RangeSelectionHandler(Frame owner) {
			m_owner = owner;
		}

		/// <summary>
		/// Returns true when either the row or the column end moved, so the caller knows a redraw
		/// happened.
		/// </summary>
		internal bool extendSelection(View view, int row, int col) {
			bool changed = false;
			m_owner.m_selRange = true;
			if (m_anchorRow == -1) {
				m_anchorRow = row;
			}
			if (m_lastRow != row) {
				m_lastRow = row;
				this._selectRows(row);
				changed = true;
			}
			if (m_anchorCol == null) {
				m_anchorCol = view.m_columns[col].m_dataCol;
			}
			if (m_lastCol != view.m_columns[col].m_dataCol) {
				m_lastCol = view.m_columns[col].m_dataCol;
				this._selectCols(view, col);
				changed = true;
			}
			m_owner.m_selRange = true;
			return changed;
		}

		internal void extendRowSelection(View view, int row) {
			m_owner.m_selRange = true;
			if (m_anchorRow == -1) {
				m_anchorRow = row;
			}
			if (m_lastRow != row) {
				m_lastRow = row;
				this._selectRows(row);
			}
		}

		internal void extendColSelection(View view, int col) {
			m_owner.m_selRange = true;
			if (m_anchorCol == null) {
				m_anchorCol = view.m_columns[col].m_dataCol;
			}
			if (m_lastCol != view.m_columns[col].m_dataCol) {
				m_lastCol = view.m_columns[col].m_dataCol;
				this._selectCols(view, col);
			}
		}

		internal bool isEmpty {
			// A selection built only through extendRowSelection still counts as empty, since no
			// column anchor is set.
			get { return (m_anchorRow == -1 || m_anchorCol == null); }
		}

		internal void reset() {
			m_anchorRow = m_lastRow = -1;
			m_anchorCol = m_lastCol = null;
			m_owner.m_selRange = false;
		}

		private void _selectRows(int row) {
			// With anchor row 5 and row 2 this selects rows 2, 3, 4 and 5.
			int start = System.Math.Min(m_anchorRow, row);
			int stop = System.Math.Max(m_anchorRow, row);
			m_owner.m_selRows.ClearInternal(false);
			for (int i = start; i <= stop; i++) {
				m_owner.m_selRows.Add(i);
				m_owner.m_selRange = true;
			}
			m_owner.Invalidate();
		}

		private void _selectCols(View view, int col) {
			int count = view.m_columns.Count;
			// If the anchor column is no longer in the view, the range collapses to col alone.
			int anchor = col;
			for (int i = 0; i < count; i++) {
				if (m_anchorCol == view.m_columns[i].m_dataCol) {
					anchor = i;
					break;
				}
			}
			int start = System.Math.Min(anchor, col);
			int stop = System.Math.Max(anchor, col);
			m_owner.m_selCols.internalClear();
			for (int i = start; i <= stop; i++) {
				// Grouped columns inside the range are skipped, so they never appear in the
				// selected columns.
				if (!view.m_columns[i].Grouped) {
					m_owner.m_selCols.internalAdd(view.m_columns[i].m_dataCol);
					m_owner.m_selRange = true;
				}
			}
			m_owner.Invalidate();
		}
	}
}
