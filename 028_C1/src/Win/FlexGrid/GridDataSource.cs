/*
 * Binds a grid view to a list data source through a WinForms CurrencyManager and keeps the two in
 * step. The entry points SetDataSource, SetDataMember, SetDataBinding and RefreshData all lead
 * into the protected SetDataSource overload. That overload obtains the currency manager and hooks
 * its PositionChanged and ItemChanged events and the list's ListChanged event; Dispose unhooks
 * them. Cell reads and writes map grid rows to records with RecordIndex and GridRowIndex, then use
 * the property descriptors in _props, or unbound-value events for columns without one.
 * BindingListChanged turns list notifications into row inserts, removals, moves and repaints,
 * falling back to a full Reset rebuild when grid and list disagree. Sorting is pushed into the
 * list, or into group descriptions when grouping is active.
 */
namespace C1.Win.FlexGrid
{
	using C1.Data;
	using C1.Win.FlexGrid.MultiRow;
	using C1.Win.FlexGrid.Util;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.Data;
	using System.Globalization;
	using System.Text;
	using System.Windows.Forms;

	// This file contains all datasource-related stuff

	//-------------------------------------------------------------------
	#region · internal GridDataSource class ·

	internal partial class GridDataSource
	{
		// Data
		internal C1FlexGridBase _view;
		/// <summary>
		/// The bound object as given, before the data member is applied; SetDataSource compares it
		/// by reference to decide whether the binding changed.
		/// </summary>
		internal object _dataSource = null;
		/// <summary>
		/// Supplies the list, position and item properties for the current source and member, and
		/// is null when nothing is bound; GetData, SetData, Move and the change handlers
		/// dereference it directly, so they assume a bound source.
		/// </summary>
		internal CurrencyManager _currencyManager = null;
		internal BindingMemberInfo _bindingMember;
		/// <summary>
		/// The currency manager's list when it implements IBindingList; used for sorting and, when
		/// it supports change notification, as the source of ListChanged events.
		/// </summary>
		internal IBindingList _bindingList = null;
		/// <summary>
		/// Item properties of the bound list, looked up by column name to read and write values;
		/// while it is null and a manager exists, the next SetDataSource is forced to rebuild the
		/// grid.
		/// </summary>
		internal PropertyDescriptorCollection _props = null;
		internal IC1DataSource _c1DataSource = null;
		/// <summary>
		/// Set when a value was written to a record that stays in edit mode; OnLostFocus and
		/// UpdateCursor end that edit and clear the flag.
		/// </summary>
		internal bool _editing;
		/// <summary>
		/// Tracks whether BindingListChanged is subscribed to _bindingList.ListChanged.
		/// </summary>
		internal bool _supportsChangeNotification;
		/// <summary>
		/// Reentrancy guard: a nested SetDataSource call made while a rebind is running returns at
		/// once.
		/// </summary>
		private bool _settingDataSource;
		/// <summary>
		/// Record count seen after the last handled change, -1 before the first bind;
		/// PositionChanged ignores notifications while the manager's count differs from it, and
		/// ItemAdded drops an event when the count already matches.
		/// </summary>
		internal int _lastCount = -1;

		//---------------------------------------------------------------
		#region · Data Access ·

		// Data source access is routed through these methods

		// GetDataSource: boring
		internal object GetDataSource()
		{
			return _dataSource;
		}

		// SetDataSource-New: moves view to new data source
		internal void SetDataSource(C1FlexGridBase view, object newValue)
		{
			// Main API for !internal! data sources, sets up the view
			_view = view;
			// A null source also clears the data member, so a later source is not bound with a
			// stale member path.
			if (newValue == null)
				_bindingMember = new BindingMemberInfo(string.Empty);
			SetDataSource(newValue, _bindingMember, false);
		}

		// GetDataMember: boring
		internal BindingMemberInfo GetDataMember()
		{
			return _bindingMember;
		}

		// SetDataMember: change the data member without changing the
		// datasource. Should be just like CurrencyManager's.
		internal void SetDataMember(C1FlexGridBase view, string newValue)
		{
			// Main API for property, sets up the view
			_view = view;
			// Saved so the previous member can be put back if binding to the new one throws.
			BindingMemberInfo bm = _bindingMember;
			try
			{
				SetDataSource(_dataSource, new BindingMemberInfo(newValue), false);
			}
			catch (Exception x)
			{
				// The error goes to the view's error handler instead of propagating, then the
				// member is rolled back because SetDataSource may already have assigned the new
				// one.
				_view.OnGridError(-1, -1, x, true);
				_bindingMember = bm;
			}
		}
		internal void SetDataBinding(C1FlexGridBase view, object dataSource, string dataMember)
		{
			// Main API for property, sets up the view
			_view = view;
			// Both source and member are saved so a failed bind leaves the previous pair in place.
			object ds = _dataSource;
			BindingMemberInfo bm = _bindingMember;
			try
			{
				// CurrencyManager does not use data source settings,
				// it uses member settings only.
				SetDataSource(dataSource, new BindingMemberInfo(dataMember), false);
			}
			catch (Exception x)
			{
				_view.OnGridError(-1, -1, x, true);
				_dataSource = ds;
				_bindingMember = bm;
			}
		}

		/// <summary>
		/// Rebinds to the current source and member; with force set, rows and columns are rebuilt
		/// even though neither changed.
		/// </summary>
		internal void RefreshData(C1FlexGridBase view, bool force)
		{
			_view = view;
			SetDataSource(_dataSource, _bindingMember, force);
		}

		/// <summary>
		/// Detaches each of the four handlers that SetDataSource attaches, then drops the
		/// references so no further notifications reach the view.
		/// </summary>
		internal void Dispose()
		{
			if (_dataSource is IComponent)
				((IComponent)_dataSource).Disposed -= new EventHandler(DataSourceDisposed);

			if (_bindingList != null && _bindingList.SupportsChangeNotification)
				_bindingList.ListChanged -= new ListChangedEventHandler(BindingListChanged);

			if (_currencyManager != null)
			{
				_currencyManager.PositionChanged -= new EventHandler(PositionChanged);
				_currencyManager.ItemChanged -= new ItemChangedEventHandler(CurrencyItemChanged);
			}

			_dataSource = null;
			_bindingList = null;
			_currencyManager = null;
		}

		internal bool UpdateSortGlyph()
		{
			// The sorted-column list is reset first, so stale glyphs disappear even when the
			// method returns false for an unsorted list or for sort properties that match no grid
			// column.
			GridModel model = _view.GridModel;
			model.LastSortedColumns = new List<Column>();
			if (_bindingList == null || !_bindingList.SupportsSorting || !_bindingList.IsSorted)
				return false;

			PropertyDescriptor pd = _bindingList.SortProperty;
			IBindingListView blv = _bindingList as IBindingListView;
			if (pd == null && blv == null)
				return false;

			List<int> sortCols = new List<int>();
			List<SortFlags> sortFlags = new List<SortFlags>();
			Column col;
			// Multi-key sort descriptions take precedence over the single SortProperty; keys whose
			// property has no grid column of the same name are skipped, so glyphs show only for
			// mapped keys.
			if (blv != null && blv.SortDescriptions != null)
			{
				for (int i = 0; i < blv.SortDescriptions.Count; i++)
				{
					pd = blv.SortDescriptions[i].PropertyDescriptor;
					if (pd == null)
						continue;
					col = _view.Cols[pd.Name];
					if (col != null)
					{
						sortCols.Add(col.Index);
						sortFlags.Add(blv.SortDescriptions[i].SortDirection == ListSortDirection.Ascending ? SortFlags.Ascending : SortFlags.Descending);
					}
				}
			}
			else if (pd != null)
			{
				col = _view.Cols[pd.Name];
				if (col != null)
				{
					sortCols.Add(col.Index);
					sortFlags.Add(_bindingList.SortDirection == ListSortDirection.Ascending ? SortFlags.Ascending : SortFlags.Descending);
				}
			}

			if (sortCols.Count == 0)
				return false;

			model.ShowSortAt(sortFlags, sortCols);
			return true;
		}

		internal string ConvertToString(object data, int col)
		{
			// Formats through the column's property TypeConverter under the current culture; if
			// lookup or conversion throws, the unconverted value's ToString is returned instead.
			PropertyDescriptor pd = _props[_view.Cols[col].Name];
			try
			{
				data = pd.Converter.ConvertToString(null, CultureInfo.CurrentCulture, data);
			}
			catch
			{
			}
			return data.ToString();
		}

		internal object GetDataObject(int row)
		{
			// Fixed or non-data rows and record indexes past the end of the list all give null.
			int record = RecordIndex(row);
			if (record < 0)
				return null;
			if (_currencyManager != null && _currencyManager.List != null && record < _currencyManager.List.Count)
				return _currencyManager.List[record];
			return null;
		}

		internal object GetData(int row, int col)
		{
			try
			{
				// The field name comes from both row and column because in multi-row layouts one
				// grid column can show different fields on different rows of a record; any
				// exception is reported to the view and yields null.
				int record = RecordIndex(row);
				if (record < 0)
					return null;

				object item = _currencyManager.List[record];
				string fieldName = GetFieldNameByPos(row, col);
				PropertyDescriptor pd = _props[fieldName];
				if (pd == null)
				{
					// not a bound column: ask the owner for the value
					UnboundValueEventArgs args = new UnboundValueEventArgs(row, col, null);
					_view.OnGetUnboundValue(args);
					return args.Value;
				}

				object value = pd.GetValue(item);
				// A value whose type differs from an enum property, such as its underlying
				// integer, is parsed into the enum from its string form, case-sensitively; an int
				// 2 becomes the member whose value is 2.
				if (value != null && value != DBNull.Value && pd.PropertyType.IsEnum && pd.PropertyType != value.GetType())
					value = Enum.Parse(pd.PropertyType, value.ToString(), false);
				return value;
			}
			catch (Exception x)
			{
				_view.OnGridError(row, col, x, true);
			}
			return null;
		}

		internal bool SetData(int row, int col, object value)
		{
			// Returns whether the value was stored; a row with no record stores nothing and
			// returns false.
			int record = RecordIndex(row);
			if (record < 0)
				return false;

			object item = _currencyManager.List[record];
			string fieldName = GetFieldNameByPos(row, col);
			PropertyDescriptor pd = _props[fieldName];
			bool success = false;

			if (pd == null)
			{
				// not a bound column: let the owner store the value
				try
				{
					UnboundValueEventArgs args = new UnboundValueEventArgs(row, col, value);
					_view.OnSetUnboundValue(args);
					success = true;
				}
				catch
				{
				}
				return success;
			}

			// Coercion to the property type gives null when it fails for a non-null value; the
			// equality shortcut is then skipped, and an unchanged value returns true without
			// beginning an edit.
			object newValue = Types.Coerce(value, item, pd);
			if (newValue != null || value == null)
			{
				if (object.Equals(pd.GetValue(item), newValue))
					return true;
			}

			IEditableObject edt = item as IEditableObject;
			if (edt != null)
				edt.BeginEdit();

			try
			{
				pd.SetValue(item, newValue);
				success = true;
			}
			catch
			{
			}

			// A null rejected by the property is retried as DBNull, the missing-value marker used
			// by DataRow-backed properties.
			if (!success && newValue == null)
			{
				try
				{
					pd.SetValue(item, DBNull.Value);
					success = true;
				}
				catch
				{
				}
			}

			// A second attempt with the same value, made only when coercion did not turn a
			// non-null input into null.
			if (!success && (newValue != null || value == null))
			{
				try
				{
					pd.SetValue(item, newValue);
					success = true;
				}
				catch
				{
				}
			}

			if (success)
			{
				// The record stays in edit mode when it is the current record of a focused grid or
				// the add-new row being edited; _editing lets OnLostFocus or UpdateCursor commit
				// it later.
				bool keepEditing = record == _currencyManager.Position && _view.Focused;
				keepEditing |= _view.AddNewHandler._editing && _view.AddNewHandler._editingRow == row;
				if (keepEditing)
					_editing = true;
				// Without DelayedCommit the edit is ended at once, although _editing may already
				// have been set above.
				if ((_view.EditOptions & EditFlags.DelayedCommit) == 0)
					keepEditing = false;
				if (edt != null && !keepEditing)
				{
					try
					{
						edt.EndEdit();
					}
					catch (Exception x)
					{
						_view.OnGridError(row, col, x, true);
						// A constraint violation on commit, such as a duplicate key in a
						// DataTable, cancels the edit so the item's prior values return.
						CancelEditOnConstraintException(edt, x);
					}
				}
			}
			return success;
		}

		internal void OnLostFocus()
		{
			IEditableObject edt = null;
			try
			{
				// A pending edit on the current record is committed and the method stops here.
				if (_editing && _currencyManager.Position > -1)
				{
					edt = _currencyManager.Current as IEditableObject;
					if (edt != null) edt.EndEdit();
					_currencyManager.EndCurrentEdit();
					_editing = false;
					return;
				}

				GridAddNewHandler addNew = _view.AddNewHandler;
				// An add-new row that exists but is empty and not being edited: when the position
				// is on the last record it steps back one, e.g. Count 5 and Position 4 gives
				// Position 3.
				if (addNew.GetAllowAddNew() && addNew._newIndex > -1 && addNew._newRowIsEmpty && !addNew._editing)
				{
					int pos = _currencyManager.Position;
					if (pos > 0 && pos >= _currencyManager.Count - 1)
						_currencyManager.Position = pos - 1;
				}
			}
			catch (Exception x)
			{
				_view.OnGridError(_view.Row, _view.Col, x, true);
				CancelEditOnConstraintException(edt, x);
			}
		}

		internal void RemoveAt(int index, bool isNew = false)
		{
			try
			{
				// A new row is dropped by cancelling the pending add rather than removing by
				// index.
				if (isNew)
					_currencyManager.CancelCurrentEdit();
				else
					_currencyManager.RemoveAt(index);
			}
			catch (Exception x)
			{
				_view.OnGridError(-1, -1, x, true);
			}
		}

		internal void InsertAt(int indexNew)
		{
			// With an IBindingList, a target index inside the existing data rows throws, because
			// AddNew takes no position.
			if (_bindingList != null && indexNew < GetDataRowCount())
				throw new ArgumentException(RuntimeStrings.Errors.CannotInsertRowsIfBound);
			try
			{
				_currencyManager.AddNew();
			}
			catch (Exception x)
			{
				_view.OnGridError(-1, -1, x, true);
			}
		}

		internal void Move(int indexOld, int indexNew)
		{
			if (indexOld == indexNew)
				return;
			// Nothing moves while the list is sorted, since the sort decides item order; otherwise
			// the item is removed and reinserted in the underlying list.
			if (_bindingList != null && _bindingList.SupportsSorting && _bindingList.IsSorted)
				return;

			object item = _currencyManager.List[indexOld];
			_currencyManager.List.RemoveAt(indexOld);
			_currencyManager.List.Insert(indexNew, item);
		}

		/// <summary>
		/// Sorts the bound list based on the list of sort criteria.
		/// </summary>
		internal bool Sort(SortFlags order, List<int> sortColumnIndexes)
		{
			try
			{
				return SortInternal(order, sortColumnIndexes);
			}
			catch (Exception x)
			{
				_view.OnGridError(-1, -1, x, true);
				return false;
			}
		}

		internal bool SortInternal(SortFlags order, List<int> sortColumnIndexes)
		{
			// Order of choices: with grouping active the keys go to group descriptions; an empty
			// key list removes the list's sort; advanced-sorting lists take all keys at once; a
			// DataView with several keys gets a Sort expression; anything else gets single-key
			// ApplySort calls.
			List<ListSortDescription> sorts = BuildSortList(order, sortColumnIndexes);

			IList<GroupDescription> gs = _view.GroupDescriptions;
			if (gs != null && gs.Count > 0)
			{
				UpdateGroupDescriptions(sorts);
				_view.UpdateGroups();
				return true;
			}

			if (sorts.Count == 0)
			{
				if (_bindingList == null || !_bindingList.SupportsSorting)
					return false;
				_bindingList.RemoveSort();
				_view.Invalidate();
				return true;
			}

			IBindingListView blv = _bindingList as IBindingListView;
			if (blv != null && blv.SupportsAdvancedSorting)
			{
				blv.ApplySort(new ListSortDescriptionCollection(sorts.ToArray()));
				return true;
			}
			else
			{
				// handle multiple column sorting with DataView sort property
				DataView dv = _bindingList as DataView;
				if (dv != null && sorts.Count > 1)
				{
					// Builds a DataView sort expression, bracketing names that contain spaces:
					// "Last Name" descending then "Age" ascending gives "[Last Name] DESC, Age".
					var dvs = new StringBuilder();
					foreach (var sort in sorts)
					{
						var name = sort.PropertyDescriptor.Name;
						if (name.IndexOf(" ") > -1)
							name = "[" + name + "]";
						if (dvs.Length > 0)
							dvs.Append(", ");
						dvs.Append(name);
						if (sort.SortDirection == ListSortDirection.Descending)
							dvs.Append(" DESC");
					}

					dv.Sort = dvs.ToString();
					return true;
				}
			}

			if (_bindingList == null || !_bindingList.SupportsSorting)
				return false;

			// Apply simple sorting.  Note that ApplySortCore provides only one sort key.
			// Work backwards through the sort descriptions, applying the lowest priority sort
			// first, and each additional sort to the front of the list all the way up to the
			// highest priority sort.  While this doesn't conform with the intent of ApplySortCore,
			// it does work with most implementations.
			for (int i = sorts.Count - 1; i >= 0; i--)
			{
				ListSortDescription sort = sorts[i];
				_bindingList.ApplySort(sort.PropertyDescriptor, sort.SortDirection);
			}

			return true;
		}

		void UpdateGroupDescriptions(List<ListSortDescription> sorts)
		{
			// A key whose property is already grouped only changes that group's direction. Unless
			// multi-column sorting is allowed, the first ungrouped key removes the trailing
			// mouse-sort groups once. Each ungrouped key then appends a new mouse-sort group.
			IList<GroupDescription> gs = _view.GroupDescriptions;
			bool mousesort = _view.AllowSorting == AllowSortingEnum.MultiColumn;
			foreach (ListSortDescription sort in sorts)
			{
				GroupDescription gd = FindGroupDescription(sort.PropertyDescriptor.Name);
				if (gd != null)
				{
					gd.SortDirection = sort.SortDirection;
					continue;
				}
				if (!mousesort)
				{
					mousesort = true;
					while (gs.Count > 0 && gs[gs.Count - 1] is MouseSortGroupDescription)
						gs.RemoveAt(gs.Count - 1);
				}
				MouseSortGroupDescription d = new MouseSortGroupDescription(sort.PropertyDescriptor.Name, sort.SortDirection);
				_view.GroupDescriptions.Add(d);
			}
		}

		GroupDescription FindGroupDescription(string name)
		{
			foreach (GroupDescription gd in _view.GroupDescriptions)
			{
				if (gd.PropertyName == name)
					return gd;
			}
			return null;
		}

		List<ListSortDescription> BuildSortList(SortFlags order, List<int> sortColumnIndexes)
		{
			// Build up a list of sort descriptions, which will be used to sort the list.
			List<ListSortDescription> sorts = new List<ListSortDescription>();
			// Skipped columns: byte arrays, unnamed ones, ones with no matching property, ones
			// that disallow sorting, and ones whose effective flags hold neither direction.
			// UseColSort takes each column's own Sort flags, any other order applies to all, and
			// Ascending wins when both bits are set.
			if (sortColumnIndexes == null || sortColumnIndexes.Count == 0)
				return sorts;

			foreach (int index in sortColumnIndexes)
			{
				Column col = _view.Cols[index];
				if (col.DataType == typeof(byte[]) || col.Name == null || _props[col.Name] == null || !col.AllowSorting)
					continue;

                SortFlags colSort = (order == SortFlags.UseColSort) ? col.Sort : order;

				if ((colSort & (SortFlags.Descending | SortFlags.Ascending)) == 0)
					continue;

				ListSortDirection direction = ((colSort & SortFlags.Ascending) != 0) ? ListSortDirection.Ascending : ListSortDirection.Descending;
				sorts.Add(new ListSortDescription(_props[col.Name], direction));
			}

			return sorts;
		}

		private void DataSourceDisposed(object sender, EventArgs e)
		{
			// The bound component was disposed, so the grid unbinds with force and its content is
			// cleared.
			SetDataSource(null, new BindingMemberInfo(string.Empty), true);
		}

		private void BindingListChanged(object sender, ListChangedEventArgs e)
		{
			// Afterwards the count and sort glyphs are refreshed; an unhandled change triggers a
			// forced full rebind, while a handled one only raises the view's data refresh event.
			bool handled = false;
			RowCollection rows = _view.Rows;
			int rowSpan = GetRowSpan();
			switch (e.ListChangedType)
			{
				case ListChangedType.ItemChanged:
					{
						int i = GridRowIndex(e.NewIndex);
						// A changed item with no matching grid row makes the grid rebuild.
						if (i < 0)
							goto case ListChangedType.Reset;
						int j = -1;
						string propName = null;
						if (e.PropertyDescriptor != null)
						{
							propName = e.PropertyDescriptor.Name;
							j = _view.Cols.IndexOf(propName);
						}

						if (MultiRow.MultiRowEnabled)
						{
							CellRange cellRange = MultiRow.GetFieldCellRange(i, j);
							_view.GridModel.NotifyViews(GridChangedTypeEnum.RepaintRange, cellRange);
						}
						else
							_view.GridModel.NotifyViews(GridChangedTypeEnum.RepaintRange, i, j);
						handled = true;
						break;
					}

				case ListChangedType.ItemAdded:
					{
						// The add is already reflected in the record count, so nothing is done.
						if (_currencyManager.Count == _lastCount)
							return;
						int i = GridRowIndex(e.NewIndex);
						if (i < 0)
						{
							// A new item without a row goes at the end, before the add-new row
							// when one is shown.
							i = rows.Count;
							if (_view.AddNewHandler.GetAllowAddNew())
								i--;
						}

						rows.InsertInternal(i, false);
						// In multi-row layouts each record spans rowSpan grid rows, so the
						// remaining rows follow the first.
						for (int k = 1; k < rowSpan; k++)
							rows.InsertInternal(i + k, false);

						if (e.OldIndex == -1 && e.NewIndex == 0)
							SelectCellFromDataSource(false);

						_lastCount = _currencyManager.Count;
						// If the inserted row does not carry the new record index, the grid is out
						// of step and is rebuilt.
						if (i < rows.Count && rows[i] != null && rows[i].DataIndex != e.NewIndex)
							goto case ListChangedType.Reset;

						handled = true;
						break;
					}

				case ListChangedType.ItemDeleted:
					{
						int i = GridRowIndex(e.NewIndex);
						if (i < 0)
							goto case ListChangedType.Reset;
						// Counts grid rows holding records, stepping over the detail row that
						// follows a row with details so it is not counted twice.
						int m = 0;
						for (int l = rows.Fixed; l < rows.Count; l++)
							if (rows[l].DataIndex > -1)
							{
								m++;
								if ((rows[l] as RowWithDetails)?.DetailRow != null)
									l++;
							}
						int dataRowCount = GetDataRowCount();
						// An equal count means the deletion is already applied; exactly one fewer
						// means this deletion can be applied now; any other difference rebuilds.
						if (dataRowCount == m)
							return;
						if (dataRowCount != m - 1)
							goto case ListChangedType.Reset;

						rows.RemoveInternal(i, false, false);
						for (int k = 1; k < rowSpan; k++)
							rows.RemoveInternal(i, false, false);

						_lastCount = _currencyManager.Count;
						// Re-syncs the selection with the currency position after the removal.
						PositionChanged(this, null);
						handled = true;
						break;
					}

				case ListChangedType.ItemMoved:
					{
						int i = GridRowIndex(e.NewIndex);
						int j = GridRowIndex(e.OldIndex);

						if (i < 0 || j < 0)
						{
							// When neither the old index maps to a row nor the manager has a
							// position, the manager is refreshed before the rebuild.
							if (j >= 0 || _currencyManager.Position >= 0)
								goto case ListChangedType.Reset;

							_currencyManager.Refresh();
							goto case ListChangedType.Reset;
						}

						// The cursor row is remembered so that, if it was the destination row, it
						// can be restored after PositionChanged moves the selection.
						int r = _view.Row;
						rows.MoveInternal(j, i, false);
						PositionChanged(this, null);
						if (r == i && _view.Row != r)
							_view.Row = r;
						handled = true;
						break;
					}

				case ListChangedType.Reset:

					_editing = false;

					_view.ResetMouseOperation();

					try
					{
						_view.BeginUpdate();

						// Target size is the fixed rows plus rowSpan rows per record: 1 fixed row,
						// 10 records and span 2 give 21, compared with 22 when the add-new row is
						// shown.
						int addNewRow = _view.AddNewHandler.GetAllowAddNew() ? 1 : 0;
						bool existingRows = rows.Count > rows.Fixed + addNewRow;
						int total = rows.Fixed + _currencyManager.Count * rowSpan;
						// Rows are rebuilt on a size mismatch or when node rows exist, shrinking
						// to the fixed rows first so no old data row survives; the frozen count is
						// restored afterwards.
						if (rows.Count != total + addNewRow || rows.MaxNodeLevel > -1 /*TFS147703*/)
						{
							int frozen = rows.Frozen;
							rows.SetCount(rows.Fixed, false);
							rows.SetCount(total, false);
							rows.SetFrozen(frozen, false);
						}

						_lastCount = _currencyManager.Count;
						PositionChanged(this, null);

						if (_view.Row >= 0 && _view.SelectionMode == SelectionModeEnum.ListBox)
							rows[_view.Row].SetFlags(RowColFlags.Selected, true);

						bool added = rows.Count > rows.Fixed;
						// Columns are auto-sized only when the grid went from no data rows to
						// some.
						if (!existingRows && added && _view.AutoResize)
							_view.AutoSizeCols();

						// Active column filters are reapplied to the rebuilt rows.
						if (_view.AllowFiltering)
						{
							bool v = false;
							foreach (Column c in _view.Cols)
							{
								IC1ColumnFilter cf = c.Filter;
								if (cf != null && cf.IsActive)
								{
									v = true;
									break;
								}
							}
							if (v)
								_view.ApplyFilters();
						}
					}
					finally
					{
						_view.EndUpdate();
					}

					handled = true;
					break;

				case ListChangedType.PropertyDescriptorAdded:
					_props = _currencyManager.GetItemProperties();
					if (_view != null && !_view.AutoGenerateColumns)
					{
						CheckItemProperty(e.PropertyDescriptor);
						handled = true;
					}
					else
					{
						AddColumn(_props[_props.Count - 1]);
						handled = true;
					}
					break;

				case ListChangedType.PropertyDescriptorDeleted:
					PropertyDescriptorCollection pdc = _currencyManager.GetItemProperties();
					// Remove the column with the given name:
					if (_view != null && !_view.AutoGenerateColumns)
					{
						_props = pdc;
						CheckItemProperty(e.PropertyDescriptor);
						handled = true;
					}
					else
					{
						// The first position where the old and new descriptor lists differ
						// identifies the removed property; if it was the last one, no difference
						// is found, handled stays false and the forced rebind below rebuilds the
						// columns.
						int i = 0;
						for (; i < pdc.Count; i++)
							if (!_props[i].Equals(pdc[i]))
								break;

						if (i < pdc.Count)
						{
							Column col = _view.Cols[_props[i].Name];
							if (col != null)
							{
								_view.Cols.Remove(col.Index);
								_props = pdc;
								handled = true;
							}
						}
					}
					break;
			}

			_lastCount = _currencyManager.Count;
			UpdateSortGlyph();

			if (!handled)
			{
				RefreshData(_view, true);
			}
			else
			{
				_view.OnDataRefresh(e);
			}
		}

		private void CheckItemProperty(PropertyDescriptor pd)
		{
			if (pd == null)
				return;

			int col = _view.Cols.IndexOf(pd.Name);
			if (col >= 0)
				_view.GridModel.NotifyViews(GridChangedTypeEnum.RepaintRange, 0, col, _view.Rows.Count - 1, col);
		}

		private void CurrencyItemChanged(object sender, ItemChangedEventArgs e)
		{
			// A negative index means the manager's list itself changed: ListChanged moves to the
			// new list and a Reset is replayed. For one item, a synthetic ItemChanged is replayed
			// only when the list raises no ListChanged events, so the change is not handled twice.
			if (e.Index < 0)
			{
				// data source changed
				if (_bindingList == _currencyManager.List)
					return;

				if (_bindingList != null && _bindingList.SupportsChangeNotification)
					_bindingList.ListChanged -= new ListChangedEventHandler(BindingListChanged);

				_bindingList = _currencyManager.List as IBindingList;

				if (_bindingList != null && _bindingList.SupportsChangeNotification)
					_bindingList.ListChanged += new ListChangedEventHandler(BindingListChanged);

				ListChangedEventArgs arg = new ListChangedEventArgs(ListChangedType.Reset, -1, -1);
				BindingListChanged(this, arg);
			}
			else
			{
				if (_bindingList == null || !_bindingList.SupportsChangeNotification)
				{
					ListChangedEventArgs arg = new ListChangedEventArgs(ListChangedType.ItemChanged, e.Index, e.Index);
					BindingListChanged(this, arg);
				}
			}
		}

		private void PositionChanged(object sender, EventArgs e)
		{
			// Ignored while the grid itself is selecting, or while the count differs from
			// _lastCount and rows may not yet match records.
			if (_view.SelHandler._isSelecting)
				return;
			if (_currencyManager.Count != _lastCount)
				return;
			SelectCellFromDataSource();
		}

		private void SelectCellFromDataSource(bool showCell = true)
		{ // cursor position has changed
			// showCell false selects without scrolling; when the row is already current but the
			// selection extends elsewhere, the selection collapses to it without scrolling.
			int pos = _currencyManager.Position;
			if (pos < 0)
			{
				_view.Row = -1;
				return;
			}
			int row = GridRowIndex(pos);
			if (row >= 0)
			{
				if (_view.Row != row)
				{
					_view.Select(row, _view.Col, showCell);
				}
				else if (_view.RowSel != row)
				{
					_view.Select(row, _view.Col, false);
				}
			}
		}

		internal void UpdateCursor()
		{
			// sync the cursor in the data source with the cursor in the grid.
			// can be used to make sure that we're pointing at the right record
			// before operations involving the record, like AddNew or CancelEdit
			int datasourcePos = _currencyManager.Position;
			int gridrecord = RecordIndex(_view.Row);
			// Before the position moves, a pending edit on the old record is committed. On failure
			// the grid selection returns to the data position, the error is reported, and a
			// constraint-violating edit is cancelled.
			if (datasourcePos != gridrecord)
			{
				IEditableObject edt = null;
				try
				{
					if (_editing && _currencyManager.Position > -1)
					{
						edt = _currencyManager.Current as IEditableObject;
						if (edt != null) edt.EndEdit();
						_currencyManager.EndCurrentEdit();
						_editing = false;
					}
					if (gridrecord >= 0)
						_currencyManager.Position = gridrecord;
				}
				catch (Exception x)
				{
					PositionChanged(this, null);
					_view.ResetMouseOperation();
					_view.OnGridError(_view.Row, _view.Col, x, true);
					CancelEditOnConstraintException(edt, x);
				}
			}
		}

		void CancelEditOnConstraintException(IEditableObject edt, Exception ex)
		{
			// Only constraint violations cancel the edit; other errors leave it open.
			if (ex is ConstraintException && edt != null)
			{
				edt.CancelEdit();
				_editing = false;
			}
		}
		#endregion

		//---------------------------------------------------------------
		#region · Support functions ·

		internal int GridRowIndex(int dataIndex)
		{
			// Starts from where the record sits with no extra rows, its index times the row span
			// past the fixed rows, and scans forward for the matching data index. Extra rows can
			// only push data rows down, so no earlier row is checked; -1 means no match.
			if (dataIndex < 0)
				return -1;

			RowCollection rows = _view.Rows;
			rows.Update();
			int rowIndex = GetRowIndex(dataIndex);
			rowIndex += rows.Fixed;
			for (; rowIndex < rows.Count; rowIndex++)
			{
				if (rows[rowIndex]._dataIndex == dataIndex)
					return rowIndex;
			}
			return -1;
		}

		internal int RecordIndex(int rowIndex)
		{
			// Gives -1 for negative rows and for data indexes at or beyond the manager's count.
			if (rowIndex < 0)
				return -1;
			int record = -1;
			if (_view != null && _view.Rows != null)
			{
				Row r = _view.Rows[rowIndex];
				if (r != null)
					record = r.DataIndex;
			}
			if (_currencyManager != null && record >= _currencyManager.Count)
				return -1;
			return record;
		}

		internal int ColumnIndex(string name)
		{
			// Position of the named property in _props, or -1 when the name is null or not a
			// property.
			if (name == null)
				return -1;
			// find property descriptor with that name:
			var pd = _props[name];
			if (pd == null)
				return -1;
			// return its index
			return _props.IndexOf(pd);
		}

		internal void ThrowInvalidAction()
		{
			throw new NotSupportedException(RuntimeStrings.Errors.ActionNotSupportedIfBound);
		}

		public int GetFirstVisibleRow()
		{
			return RecordIndex(_view.TopRow);
		}

		public int GetVisibleRowCount()
		{
			return RecordIndex(_view.BottomRow) - RecordIndex(_view.TopRow);
		}

		public void ScrollToRow(int firstVisibleRow, int rowCount)
		{
			// Scales a first-visible index from an external row count onto the list's count, using
			// a long product against overflow: row 50 of 200 over a 100-item list gives 25. The
			// currency position then follows the new top record.
			int count = _currencyManager.List.Count;
			if (rowCount != count)
				firstVisibleRow = (int)((long)firstVisibleRow * count / rowCount);
			if (firstVisibleRow >= count)
				firstVisibleRow = count;
			_view.TopRow = GridRowIndex(firstVisibleRow);
			if (RecordIndex(_view.TopRow) != _currencyManager.Position)
				_currencyManager.Position = RecordIndex(_view.TopRow);
		}
		#endregion
	}
	#endregion
}
