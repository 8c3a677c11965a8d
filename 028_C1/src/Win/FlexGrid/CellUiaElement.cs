/*
 * Presents one grid cell to UI Automation as a fragment under its row element and computes name,
 * role and state the same way as CellAccessibleObject. The cell exposes the grid item, table item,
 * invoke and value patterns. Grid item coordinates and spans come from the merged range when the
 * grid is a C1FlexGrid. Invoke branches on the computed role to start editing, sort or select, and
 * sibling navigation asks the grid element for cells one column away. The only possible child is a
 * tree button, created on demand.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
	internal partial class CellUiaElement
		: IRawElementProviderFragmentRoot, IRawElementProviderFragment, IRawElementProviderSimple, ITableItemProvider, IGridItemProvider, IInvokeProvider, IValueProvider
	{
		/// <summary>
		/// Serves as both Parent and FragmentRoot for navigation; its Parent is the grid element
		/// used for cell lookups and as the containing grid.
		/// </summary>
		private RowUiaElement _parent;

		private int _rowIndex;

		private int _columnIndex;

		internal CellUiaElement(RowUiaElement parent, int rowIndex, int columnIndex)
		{
			_parent = parent;
			_rowIndex = rowIndex;
			_columnIndex = columnIndex;
		}

		#region Internal Properties
		private GridUiaElement GridUiaElement
		{
			get { return _parent?.Parent; }
		}
		#endregion

		#region Internal Methods

		/// <summary>
		/// Returns null when the tree reports no button, and otherwise a new element on each call.
		/// </summary>
		internal TreeButtonUiaElement GetTreeButton()
		{
			if(HasTreeButton)
				return new TreeButtonUiaElement(this, _rowIndex, _columnIndex);
			return null;
		}

		private CellUiaElement GetCell(int rowIndex, int columnIndex)
		{
			return GridUiaElement?.GetCell(rowIndex, columnIndex);
		}

		private CellUiaElement GetPreviousCell()
		{
			return GetCell(_rowIndex, _columnIndex - 1);
		}

		private CellUiaElement GetNextCell()
		{
			return GetCell(_rowIndex, _columnIndex + 1);
		}

		private CellUiaElement GetUpperCell()
		{
			return GetCell(_rowIndex - 1, _columnIndex);
		}

		private CellUiaElement GetLowerCell()
		{
			return GetCell(_rowIndex + 1, _columnIndex);
		}

		private CellUiaElement GetSelectedCell()
		{
			C1FlexGridBase grid = Grid;
			if (grid == null)
				return null;

			if (grid.Row != _rowIndex || grid.Col != _columnIndex)
				return null;
			return this;
		}

		private CellUiaElement GetFocusedCell()
		{
			C1FlexGridBase grid = Grid;
			if (grid == null)
				return null;
			if (!grid.Focused)
				return null;
			return GetSelectedCell();
		}

		#endregion
	}

	partial class CellUiaElement
	{
		#region IRawElementProviderFragment

		IRawElementProviderSimple IRawElementProviderSimple.HostRawElementProvider
		{
			get { return null; }
		}

		/// <summary>
		/// This object itself handles the four supported patterns; any other pattern id gets null,
		/// which tells UI Automation that the pattern is unsupported.
		/// </summary>
		object IRawElementProviderSimple.GetPatternProvider(int patternId)
		{
			if (patternId == GridItemPatternIdentifiers.Pattern.Id
				|| patternId == TableItemPatternIdentifiers.Pattern.Id
				|| patternId == InvokePatternIdentifiers.Pattern.Id
				|| patternId == ValuePatternIdentifiers.Pattern.Id)
				return this;
			return null;
		}

		/// <summary>
		/// The focus properties are read from State bits, so header cells never report themselves
		/// as focusable. IsEnabled follows the grid's Enabled flag, and any unlisted property
		/// returns null so UI Automation falls back to its default.
		/// </summary>
		object IRawElementProviderSimple.GetPropertyValue(int propertyId)
		{
			if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
				return Name;
			if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
				return ControlType.DataItem.Id;
			if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
			{
				var grid = this.Grid;
				if (grid == null)
					return false;
				return grid.Enabled;
			}

			if (propertyId == AutomationElementIdentifiers.HasKeyboardFocusProperty.Id)
				return (State & AccessibleStates.Focused) == AccessibleStates.Focused;
			if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
				return (State & AccessibleStates.Focusable) == AccessibleStates.Focusable;

			if (propertyId == AutomationElementIdentifiers.IsGridItemPatternAvailableProperty.Id
				|| propertyId == AutomationElementIdentifiers.IsTableItemPatternAvailableProperty.Id
				|| propertyId == AutomationElementIdentifiers.IsInvokePatternAvailableProperty.Id
				|| propertyId == AutomationElementIdentifiers.IsValuePatternAvailableProperty.Id)
				return true;

			return null;
		}

		ProviderOptions IRawElementProviderSimple.ProviderOptions
		{
			get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
		}

		/// <summary>
		/// Siblings are cells one column away in the same row, with no up or down movement here.
		/// FirstChild and LastChild both return the tree button because it is the only possible
		/// child, or null when it is absent.
		/// </summary>
		IRawElementProviderFragment IRawElementProviderFragment.Navigate(NavigateDirection direction)
		{
			switch (direction)
			{
				case NavigateDirection.Parent:
					return _parent;
				case NavigateDirection.PreviousSibling:
					return GetPreviousCell();
				case NavigateDirection.NextSibling:
					return GetNextCell();
				case NavigateDirection.FirstChild:
				case NavigateDirection.LastChild:
					return this.GetTreeButton();
				default:
					return null;
			}
		}

		/// <summary>
		/// AppendRuntimeId makes UI Automation combine this id with the fragment root's id, so the
		/// column index alone has to be distinct within the row.
		/// </summary>
		int[] IRawElementProviderFragment.GetRuntimeId()
		{
			return new int[] { AutomationInteropProvider.AppendRuntimeId, _columnIndex };
		}

		IRawElementProviderSimple[] IRawElementProviderFragment.GetEmbeddedFragmentRoots()
		{
			return null;
		}

		/// <summary>
		/// Focus goes to the grid before the cursor moves, and each cursor property is assigned
		/// only when it differs from the current value.
		/// </summary>
		void IRawElementProviderFragment.SetFocus()
		{
			C1FlexGridBase grid = Grid;
			if (grid == null)
				return;

			grid.Focus();
			if (grid.Row != _rowIndex)
				grid.Row = _rowIndex;
			if (grid.Col != _columnIndex)
				grid.Col = _columnIndex;
		}

		/// <summary>
		/// The screen rectangle is copied into a WPF Rect, and it is empty when there is no grid.
		/// </summary>
		Rect IRawElementProviderFragment.BoundingRectangle
		{
			get
			{
				C1FlexGridBase grd = Grid;
				if (grd == null)
					return Rect.Empty;
				var r = grd.GetCellRectDisplay(_rowIndex, _columnIndex);
				r = grd.RectangleToScreen(r);
				return new Rect(r.X, r.Y, r.Width, r.Height);
			}
		}

		IRawElementProviderFragmentRoot IRawElementProviderFragment.FragmentRoot
		{
			get { return _parent; }
		}

		#endregion

		#region IRawElementProviderFragmentRoot

		/// <summary>
		/// Hit-testing only recognises the tree button; a point elsewhere inside the cell still
		/// returns null.
		/// </summary>
		IRawElementProviderFragment IRawElementProviderFragmentRoot.ElementProviderFromPoint(double x, double y)
		{
			IRawElementProviderFragment btn = GetTreeButton();
			if (btn != null && btn.BoundingRectangle.Contains(x, y))
				return btn;
			return null;
		}

		/// <summary>
		/// Returns this element only when the grid is focused and its cursor is on this cell.
		/// </summary>
		IRawElementProviderFragment IRawElementProviderFragmentRoot.GetFocus()
		{
			return GetFocusedCell();
		}

		#endregion

		#region IGridItemProvider

		/// <summary>
		/// Coordinates and spans come from the merged range. For example, a merge over rows 3–4 and
		/// columns 1–3 gives Row 3, Column 1, RowSpan 2 and ColumnSpan 3, while an unmerged cell
		/// gives spans of 1.
		/// </summary>
		int IGridItemProvider.Row { get { return CellRange.TopRow; } }

		int IGridItemProvider.Column { get { return CellRange.LeftCol; } }

		int IGridItemProvider.RowSpan { get { return CellRange.BottomRow - CellRange.TopRow + 1; } }

		int IGridItemProvider.ColumnSpan { get { return CellRange.RightCol - CellRange.LeftCol + 1; } }

		IRawElementProviderSimple IGridItemProvider.ContainingGrid { get { return GridUiaElement; } }

		#endregion

		#region ITableItemProvider

		/// <summary>
		/// Returns one entry per fixed column in this row, or null rather than an empty array when
		/// there are no fixed columns; an entry can be null if the grid element has no cell there.
		/// </summary>
		IRawElementProviderSimple[] ITableItemProvider.GetRowHeaderItems()
		{
			var cols = Grid?.Cols;

			if (cols == null)
				return null;
			var fc = cols.Fixed;
			if (fc == 0)
				return null;
			var rs = new IRawElementProviderSimple[fc];
			for (int i = 0; i < fc; i++)
				rs[i] = GetCell(_rowIndex, i);
			return rs;
		}

		/// <summary>
		/// Returns one entry per fixed row in this column, with the same null rules as the row
		/// headers.
		/// </summary>
		IRawElementProviderSimple[] ITableItemProvider.GetColumnHeaderItems()
		{
			var rows = Grid?.Rows;
			if (rows == null)
				return null;

			var fr = rows.Fixed;
			if (fr == 0)
				return null;
			var tr = new IRawElementProviderSimple[fr];
			for (int i = 0; i < fr; i++)
				tr[i] = GetCell(i, _columnIndex);
			return tr;
		}

		#endregion

		#region IInvokeProvider
		/// <summary>
		/// Matches CellAccessibleObject.DoDefaultAction: a Default role, meaning an out-of-range
		/// row or no grid, does nothing.
		/// </summary>
		void IInvokeProvider.Invoke()
		{
			var role = Role;
			switch (role)
			{
				case AccessibleRole.Cell:
					C1FlexGridBase cellGrid = Grid;
					if (cellGrid == null)
						return;
					if (!cellGrid.CanStartEdit(_rowIndex, _columnIndex))
						break;
					cellGrid.StartEditing(_rowIndex, _columnIndex);
					break;
				case AccessibleRole.ColumnHeader:
					{
						C1FlexGridBase grid = Grid;
						if (grid == null)
							return;
						ColumnCollection cols = grid.Cols;
						if (cols == null)
							return;
						if (_columnIndex < 0 || cols.Count <= _columnIndex)
							return;
						Column col = cols[_columnIndex];
						if (col == null)
							return;
						if (grid.AllowSorting != AllowSortingEnum.None && col.AllowSorting)
						{
							grid.MouseSort(_columnIndex);
							return;
						}
						switch (this.Grid.SelectionMode)
						{
							case SelectionModeEnum.Default:
							case SelectionModeEnum.Column:
							case SelectionModeEnum.ColumnRange:
								col.Selected = true;
								break;
						}
					}
					break;
				case AccessibleRole.RowHeader:
					{
						C1FlexGridBase grid = Grid;
						if (grid == null)
							return;
						RowCollection rows = grid.Rows;
						if (rows == null)
							return;
						Row row = rows[_rowIndex];
						if (row == null)
							return;

						switch (this.Grid.SelectionMode)
						{
							case SelectionModeEnum.Default:
							case SelectionModeEnum.Row:
							case SelectionModeEnum.RowRange:
							case SelectionModeEnum.ListBox:
								row.Selected = true;
								break;
						}
					}
					break;
			}
		}

		#endregion

		#region IValueProvider

		/// <summary>
		/// A missing grid counts as read-only, and otherwise CanStartEdit decides, so the answer
		/// follows the grid's editing rules for this cell.
		/// </summary>
		bool IValueProvider.IsReadOnly
		{
			get
			{
				var g = Grid;
				if (g == null)
					return true;
				return !g.CanStartEdit(_rowIndex, _columnIndex);
			}
		}

		/// <summary>
		/// IsReadOnly is not consulted before the string is handed to SetData with its last
		/// argument set to true.
		/// </summary>
		void IValueProvider.SetValue(string value)
		{
			var g = Grid;
			if (g == null)
				return;
			g.SetData(_rowIndex, _columnIndex, value, true);
		}

		string IValueProvider.Value
		{
			get
			{
				var g = Grid;
				if (g == null)
					return null;
				return g.GetDataDisplay(_rowIndex, _columnIndex);
			}
		}

		#endregion

		#region Information

		internal C1FlexGridBase Grid
		{
			get { return _parent?.Grid; }
		}

		/// <summary>
		/// A C1FlexGrid reports the merged range that contains this cell, other grids report the
		/// single cell, and a missing grid gives the empty range.
		/// </summary>
		private CellRange CellRange
		{
			get
			{
				var baseGrid = Grid;
				if (baseGrid == null)
					return CellRange._rgEmpty;
				var grd = (baseGrid as C1FlexGrid);
				if (grd != null)
					return grd.GetMergedRange(_rowIndex, _columnIndex);
				return baseGrid.GetCellRange(_rowIndex, _columnIndex);
			}
		}

		/// <summary>
		/// Produces the same format as CellAccessibleObject.Name, for example "Price Row 5", or
		/// "Column 2 Row 5" when the column has no name.
		/// </summary>
		private String Name
		{
			get
			{
				// Make sure the row and the column exist.
				String r = String.Format("Column {0} Row {1}", _columnIndex, _rowIndex);

				ColumnCollection cols = Grid?.Cols;
				if (cols == null)
					return r;
				if (_columnIndex < 0 || cols.Count <= _columnIndex)
					return r;

				String t = cols[_columnIndex].Name;
				if (!String.IsNullOrEmpty(t))
					r = String.Format("{0} Row {1}", t, _rowIndex);
				return r;
			}
		}
		/// <summary>
		/// Fixed rows are checked before fixed columns, so a corner cell counts as a ColumnHeader;
		/// an out-of-range row gives Default.
		/// </summary>
		private AccessibleRole Role
		{
			get
			{
				RowCollection rows = Grid?.Rows;
				if (rows == null)
					return AccessibleRole.Default;
				if (_rowIndex < 0 || rows.Count <= _rowIndex)
					return AccessibleRole.Default;
				if (_rowIndex < rows.Fixed)
					return AccessibleRole.ColumnHeader;
				ColumnCollection cols = Grid?.Cols;
				if (cols != null && _columnIndex >= 0 && _columnIndex < cols.Fixed)
					return AccessibleRole.RowHeader;
				else
					return AccessibleRole.Cell;
			}
		}

		/// <summary>
		/// Only plain cells can be focusable, focused or selected; Invisible is added whenever the
		/// row or the column is hidden.
		/// </summary>
		private AccessibleStates State
		{
			get
			{
				// Start with the default.
				AccessibleStates r = AccessibleStates.Default;
				C1FlexGridBase parentGrid = Grid;

				if (parentGrid == null)
					return r;
				RowCollection rows = parentGrid.Rows;
				if (rows == null)
					return r;
				if (_rowIndex < 0 || rows.Count <= _rowIndex)
					return r;
				ColumnCollection cols = parentGrid.Cols;
				if (cols == null)
					return r;
				if (_columnIndex < 0 || cols.Count <= _columnIndex)
					return r;

				// Build the state.
				if (Role == AccessibleRole.Cell)
				{
					r |= AccessibleStates.Selectable | AccessibleStates.Focusable;
					if (parentGrid.Focused && _rowIndex == parentGrid.Row && _columnIndex == parentGrid.Col)
						r |= AccessibleStates.Focused;
					if (rows[_rowIndex].Selected || cols[_columnIndex].Selected || parentGrid.Selection.Contains(_rowIndex, _columnIndex))
						r |= AccessibleStates.Selected;
				}
				if (rows[_rowIndex].Visible == false || cols[_columnIndex].Visible == false)
					r |= AccessibleStates.Invisible;
				return r;
			}
		}
			
		
		private bool HasTreeButton
		{
			get
			{
				GridTree tree = Grid?.Tree;
				if (tree == null)
					return false;
				return tree.HasCellTreeButton(_rowIndex, _columnIndex);
			}
		}

		#endregion
	}
}
