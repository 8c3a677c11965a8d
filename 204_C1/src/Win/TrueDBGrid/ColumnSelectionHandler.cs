/*
 * Tracks column selection for a grid view. handleSelection reads the modifier keys: Shift extends
 * a range from an anchor column, Ctrl adds a column that is not yet selected, and a plain click
 * replaces the selection with one column. The anchor m_startsel and the shared
 * SelectedColumnCollection carry state between clicks, and clearing the selection also clears the
 * anchor.
 */
using System;
using System.Windows.Forms;
using C1.Win.TrueDBGrid.BaseGrid;

namespace C1.Win.TrueDBGrid
{
	internal class ColumnSelectionHandler
	{
		private C1DataColumn m_startsel;
        private SelectedColumnCollection m_selCols;
        private BaseGrid.View m_owner;

        internal ColumnSelectionHandler(BaseGrid.View v, SelectedColumnCollection sc)
        {
            m_owner = v;
            m_selCols = sc;
        }
        
		internal void handleSelection(int col) 
		{
			Keys k = Control.ModifierKeys; 
			if ((k & Keys.Shift) != 0)
			{
				_selectColRange(col);
				return;
			}

			// Ctrl on a column that is already selected changes nothing here.
			if ((k & Keys.Control) != 0)
			{
				if (!m_owner.m_columns[col].m_dataCol.m_selected)
				{
					_selectCol(col);
					return;
				}
			} 
			else 
			{
				_deSelectCols(); 
				_selectCol(col);
			}
		}

		internal void _selectColRange(int col)
		{
			if (m_startsel == null)
			{
				C1DisplayColumn startcol = m_owner.m_columns[col]; 
				m_startsel = startcol.m_dataCol;
				startcol.m_dataCol.m_selected = true;
				m_selCols.Add(startcol.m_dataCol);
				m_owner.InvalidateColumn(col);
				return;
			}

			// If the anchor is no longer among the view's columns, c stays 0 and the range starts
			// at the first column. Example: with the anchor at 2, a click on 5 rebuilds the
			// selection as columns 2 to 5 in display order.
			int c = 0; int i;
			for (i = 0; i < m_owner.m_columns.Count; i++) 
			{ 
				if (m_startsel == m_owner.m_columns[i].m_dataCol) 
				{
					c=i;
					break;
				}
			}  
			m_selCols.Clear();
			
			int start = Math.Min(col, c);
			int end = Math.Max(col, c);
			
			for (i = start; i <= end; i++) 
			{
				m_selCols.Add(m_owner.m_columns[i].m_dataCol);
			}
		}

		internal void _selectCol(int col)
		{
			// The first column selected becomes the anchor for a later Shift range. Later columns
			// are added only if they are not already in the collection, so there are no
			// duplicates.
			if (m_selCols.Count > 0)
			{
				C1DisplayColumn _column = m_owner.m_columns[col];
				if (m_selCols.IndexOf(_column.m_dataCol) == -1)
				{
					m_selCols.Add(_column.m_dataCol);
				}
			} 
			else 
			{
				C1DisplayColumn _column = m_owner.m_columns[col];
				m_startsel = _column.m_dataCol;
				m_selCols.Add(_column.m_dataCol);
			}
		}

		internal void _deSelectCols()
		{
			m_startsel = null;
			m_selCols.Clear();
		}
	}
}
