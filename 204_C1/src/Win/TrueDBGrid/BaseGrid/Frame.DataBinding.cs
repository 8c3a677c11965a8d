/*
 * Binds the grid frame to a data source and keeps its views in step with the bound list.
 * SetDataSource resolves a CurrencyManager through the BindingContext, wraps it in a
 * C1CurrencyManager and subscribes to its position and item events and to the list's ListChanged
 * event. It then rebuilds the layout or rows and raises row/column and data-source change
 * notifications. The event handlers first re-post themselves to the UI thread, then refresh, add,
 * move or remove rows and shift the selection. The commit methods raise BeforeUpdate/AfterUpdate
 * around EndCurrentEdit, setting _ignorePositionChanged so their own position moves are not
 * handled as user navigation. Child lists of hierarchical rows are found through relation property
 * descriptors and cached under comma-joined row keys.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.TrueDBGrid.BaseGrid
{
	using C1.Data;
	using C1.Win.TrueDBGrid.Localization;

	/// <summary>
	/// Frame.
	/// </summary>
	public abstract partial class Frame : Control, ISupportInitialize
	{
		/// <summary>
		/// Rebinds only when the source object or display member differs, or when force is set.
		/// _settingDataSource stays true for the whole call and is cleared both at the end and on
		/// the early return for a failed binding.
		/// </summary>
		protected virtual void SetDataSource(object datasource, BindingMemberInfo newDisplayMember, bool force)
		{
			// Resetting to -1 means the next ItemAdded count check in BindingListChanged cannot
			// match a count left over from the old list.
			_lastCount = -1;

			_settingDataSource = true;

			_wrongCols.Clear();

			bool dsChanged = datasource != m_data;
			bool newDisplayMemberChanged = !m_displayBindingMember.Equals(newDisplayMember);
			bool currManagerChanged = false;

			if (dsChanged || newDisplayMemberChanged || force)
			{
				// The old column is captured only when no earlier value is held. It becomes -1
				// when there is no manager, the list is empty or no columns are visible.
				if (_oldCol == -1)
					_oldCol = (m_currencyManager == null || m_currencyManager.Count == 0 || m_views.CurrentView.VisibleCols == 0) ? -1 : m_views.CurrentView.m_currentColumn;

				// The old row is -1 whenever the old column is -1, so the old cell is either a
				// full pair or (-1,-1).
				int oldRow = (m_currencyManager == null || m_currencyManager.Count == 0 || _oldCol == -1) ? -1 : m_currencyManager.Position;

				if (m_selCols != null)
					m_selCols.internalClear();
				if (m_selRows != null)
					m_selRows.Clear(false, true);

				View v = m_views.CurrentView;
				if (v != null && AllowFilter)
				{
					v.DeactivateFilter();
					v.CancelEdit();
					_wrongCols.Clear();
				}

				m_hashDirtyCols.Clear();

				m_views.closeChildGrid();

				// The Disposed handler is removed from the outgoing source so that disposing it
				// later no longer unbinds the grid. Removal with a new delegate works because
				// delegates compare by target and method.
				if (m_data is System.ComponentModel.IComponent)
					((IComponent)m_data).Disposed -= new EventHandler(this.DataSourceDisposed);

				// BindingSource DataSource/DataMember handlers are moved from the old source to
				// the new one, so only the current BindingSource can trigger UpdateDataSource.
				if (m_data is BindingSource)
				{
					BindingSource bs = (BindingSource)m_data;
					bs.DataSourceChanged -= new EventHandler(this.bindingSource_DataSourceChanged);
					bs.DataMemberChanged -= new EventHandler(this.bindingSource_DataMemberChanged);
				}

				m_data = datasource;

				// to fix the scrolling problem with data source as BindingSource
				if (m_data is BindingSource)
				{
					BindingSource bs = (BindingSource)m_data;
					bs.DataSourceChanged += new EventHandler(this.bindingSource_DataSourceChanged);
					bs.DataMemberChanged += new EventHandler(this.bindingSource_DataMemberChanged);
				}

				m_displayBindingMember = newDisplayMember;

				if (m_data is System.ComponentModel.IComponent)
					((System.ComponentModel.IComponent)m_data).Disposed += new EventHandler(this.DataSourceDisposed);

				CurrencyManager cm = null;
				IBindingList bl = null;

				// Suspending row/col change sets _rowColChangeSuspended, which
				// CurrentPositionChanged checks before raising RowColChange while the binding
				// context is read.
				SuspendRowColChange();
				BindingContext bindingContext = BindingContext;
				// A control with no BindingContext gets a fresh one, so the source can still be
				// resolved into a manager.
				if (BindingContext == null)
					bindingContext = new BindingContext();
				ResumeRowColChange();

				if (datasource != null && bindingContext != null && datasource != DBNull.Value) 
				{
					try 
					{
						// The BindingContext indexer returns the manager for source plus member.
						// The GetItemProperties probe turns a source that fails here, such as a
						// disposed one, into a null manager.
						cm = (CurrencyManager)bindingContext[(object)datasource, newDisplayMember.BindingMember];
						//If the datasource is already Disposed here, it will result into an error. In that case, we should handle it particularly
						try
						{
							cm.GetItemProperties();
						}
						catch
						{
							cm = null;
						}
					}
					catch 
					{
						// During initialization a failed binding continues with a null manager, so
						// the grid is cleared rather than left on the old one.
						cm = null;
						// A failing binding outside initialization returns early, leaving
						// the old manager in place.
						if(!Initializing)
						{
							_settingDataSource = false;
							return;
						}
					}

					if(cm != null)
						bl = cm.List as IBindingList;
				}

				// The manager is swapped when forced, when none exists yet, or when SameObject
				// reports the new manager as different. Otherwise the current subscriptions stay.
				if (force || m_currencyManager == null || !m_currencyManager.SameObject(cm)) 
				{
					currManagerChanged = true;

					// ListChanged was only attached when the list supports change notification, so
					// it is detached under the same test.
					if (m_bindingList != null && m_bindingList.SupportsChangeNotification)
						m_bindingList.ListChanged -= new ListChangedEventHandler(this.BindingListChanged);

					if (m_currencyManager != null) 
					{
						m_currencyManager.RemoveHandlerPositionChanged(new EventHandler(this.CurrentPositionChanged));
						m_currencyManager.RemoveHandlerItemChanged(new ItemChangedEventHandler(this.CurrencyItemChanged));
					}

					m_currencyManager = cm != null ? new C1CurrencyManager(cm) : null;
					m_bindingList = bl;

					// The current filter is recorded so that the Reset case of BindingListChanged
					// can spot a change from filtered to unfiltered and clear the header filters.
					_oldBindingListFilter = "";
					if (m_bindingList != null) 
					{
						if (m_bindingList is IBindingListView)
							_oldBindingListFilter = ((IBindingListView)m_bindingList).Filter;

						ClearBindingListCache();
						
						if(m_bindingList.SupportsChangeNotification)
						{
							m_ignoreNotifications = false;

							this.m_bindingList.ListChanged += new ListChangedEventHandler(this.BindingListChanged);
						}
						// Add, edit and delete rights are copied from the list. With no
						// IBindingList all three are false.
						m_canAddnew = m_bindingList.AllowNew;
						m_canUpdate = m_bindingList.AllowEdit;
						m_canDelete = m_bindingList.AllowRemove;

						// If the list resolves to a late-bound C1 data source, the grid registers
						// itself as a bound control under its Name.
						m_C1DataSource = C1.Data.LateBindingIC1DataSource.GetDataSource(m_bindingList);
						if (m_C1DataSource != null)
							(m_C1DataSource as C1.Data.IC1DataSource).SetBoundControl(this, this.Name);
					}
					else 
					{
						m_canAddnew = false;
						m_canUpdate = false;
						m_canDelete = false;
					}

					if (m_currencyManager != null) 
					{
						m_currencyManager.AddHandlerItemChanged(new ItemChangedEventHandler(this.CurrencyItemChanged));
						m_currencyManager.AddHandlerPositionChanged(new EventHandler(this.CurrentPositionChanged));
					}

					// The schema is saved and the layout revisited only when the source, the
					// member or force changed.
					if (m_currencyManager != null && (newDisplayMemberChanged || dsChanged || force))
					{
						saveSchema(m_currencyManager.GetItemProperties());

						// At design time, replacing a hand-modified layout asks the designer
						// first. Deserialization and held fields skip the prompt.
						if (base.DesignMode && (newDisplayMemberChanged || dsChanged) && !m_deserializing)
						{
							if (m_layout == LayoutEnum.Modified && !m_holdFields)
							{
								if (System.Windows.Forms.MessageBox.Show(DesignStrings.ReplaceExistingColumnLayout,
									"C1TrueDBGrid",
									MessageBoxButtons.YesNo) == DialogResult.Yes)
									deriveLayout();
							}
						}

						// A Dynamic layout re-derives the columns from the schema. Any other
						// layout keeps its columns and only resizes the rows to the list count, or
						// to 2 placeholder rows in design mode.
						if (m_layout == LayoutEnum.Dynamic && !m_holdFields)
						{
							deriveLayout();

							if (m_views.CurrentView.m_springMode)
								foreach (Split sp in m_splits)
									sp.CalcSpringColumnRatio();
						}
						else
						{
							int count = m_currencyManager.List.Count;

							if (isDesignMode())
								count = 2;

							m_views.InitializeRows(count);
							_lastCount = m_currencyManager.Count;
							if (isDesignMode())
								this.Invalidate();
						}
					}

					// With no manager the views get zero rows (2 in design mode) and the cached
					// property descriptors are dropped.
					if (m_currencyManager == null)
					{
						int count = 0;
						if (isDesignMode())
							count = 2;

						m_views.InitializeRows(count);
						m_propertyDesc.Clear();
					}

					if (NeedRecalcRowTops)
						this.m_views.CurrentView.ComputeRowPositions();

					if (this.m_initComplete)
						this.m_initbindingContext = true;

					// New cell coordinates: the row is -1 on an empty grid and the column is -1
					// with no columns.
					int newRow = RowCount == 0 ? -1 : RowPosition;
					int newCol = m_views.CurrentView.m_columns.Count == 0 ? -1 : m_views.CurrentView.m_currentColumn;

					// Either coordinate at -1 makes both -1, matching how the old cell was taken.
					if (newRow == -1 || newCol == -1)
						newRow = newCol = -1;

					// Example: old cell (3,1), and the new manager sits at row 0, column 1. The
					// cells differ, so the destination (0,0,1) is stored, then BeforeRowColChange
					// and RowColChange fire with old (3,1).
					if (currManagerChanged)
					{
						// notify current cell changed
						if (newRow != oldRow || newCol != _oldCol)
						{
							RowColChangeRaised = false;
							m_destProps.Set(0, newRow, newCol);
							NotifyBeforeRowColChange(new CancelEventArgs());
							NotifyRowColChange(new RowColChangeEventArgs(oldRow, _oldCol));
							_wrongCols.Clear();
						}
					}

					// m_initbindingContext is only set once initialization is complete, so
					// DataSourceChanged is not raised during setup.
					if (m_initbindingContext)
					{
						NotifyDataSourceChanged(EventArgs.Empty);
						_wrongCols.Clear();
					}
				}
			}

			_settingDataSource = false;
		}

		private void bindingSource_DataMemberChanged(object sender, System.EventArgs e)
		{
			UpdateDataSource();
		}

		private void bindingSource_DataSourceChanged(object sender, System.EventArgs e)
		{
			UpdateDataSource();
		}

		/// <summary>
		/// Reacts to a change of the bound BindingSource by forcing a rebind with the same source
		/// and member. It rebinds at once when the BindingSource has no DataSource or an empty
		/// DataMember. Otherwise it rebinds only if DataMember names a public property on the
		/// DataSource's runtime type; a member that reflection cannot find leaves the binding
		/// unchanged.
		/// </summary>
		private void UpdateDataSource()
		{
			BindingSource bindingSource = m_data as BindingSource;
			// no data source and DataMember='fdgbvsbfv'
			if (bindingSource.DataSource == null || String.IsNullOrEmpty(bindingSource.DataMember))
			{
				SetDataSource(this.m_data, this.m_displayBindingMember, true);
				return;
			}
			PropertyInfo p = bindingSource.DataSource.GetType().GetProperty(bindingSource.DataMember);
			if (p != null)
			{
				SetDataSource(this.m_data, this.m_displayBindingMember, true);
			}
		}

		/// <summary>
		/// Returns false for no rows and true when the last row still reports Top 0, which makes
		/// SetDataSource recompute the row positions.
		/// </summary>
		private bool NeedRecalcRowTops
		{
			get
			{
				if (m_views.CurrentView.m_rows.Count == 0)
					return false;

				if (m_views.CurrentView.m_rows[m_views.CurrentView.m_rows.Count - 1].Top == 0)
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// Gets the first visible row.
		/// </summary>
		/// <returns></returns>
		[
			System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)
		]
		public int GetFirstVisibleRow()
		{
			return m_views.CurrentView.GetTopRow();
		}

		/// <summary>
		/// Gets the visible row count.
		/// </summary>
		/// <returns></returns>
		[
			System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)
		]
		public virtual int GetVisibleRowCount()
		{
			// Positions are recomputed first so that the top and bottom rows reflect the current
			// layout. The result is bottom minus top.
			this.m_views.CurrentView.ComputeRowPositions();
			return m_views.CurrentView.GetBottomRow() - m_views.CurrentView.GetTopRow();
		}

		/// <summary>
		/// Scrolls to row.
		/// </summary>
		/// <param name="firstVisibleRow">The first visible row.</param>
		/// <param name="rowCount">The row count.</param>
		[
			System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)
		]
		public void ScrollToRow(int firstVisibleRow, int rowCount)
		{
			// Maps a scroll position measured against rowCount rows onto this view's row count,
			// scrolls there and moves the manager to the new top row.
			View view = m_views.CurrentView;

			// Example: firstVisibleRow 50 with rowCount 100 and 200 view rows gives 50*200/100 =
			// 100. Multiplying before dividing keeps the precision of integer math. A rowCount of
			// 0 with a different view count divides by zero.
			if (rowCount != view.m_rows.Count)
				firstVisibleRow = firstVisibleRow * view.m_rows.Count / rowCount;

			// The row is clamped to the row count itself, not count minus one.
			if (firstVisibleRow >= view.m_rows.Count)
				firstVisibleRow = view.m_rows.Count;

			view.SetTopRow(firstVisibleRow);
			this.m_currencyManager.Position = this.GetFirstVisibleRow();
		}

		/// <summary>
		/// Datasources the disposed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void DataSourceDisposed(object sender, System.EventArgs e)
		{
			// A disposed source forces a rebind to null with an empty member, which clears the
			// rows and detaches every handler.
			this.SetDataSource(null, new System.Windows.Forms.BindingMemberInfo(""), true);
		}

		/// <summary>
		/// Rebuilds the rows from the list count (2 in design mode), keeping RowPosition. It then
		/// recalculates sizes and, outside the designer, moves the views to the current row when
		/// that row lies within the list.
		/// </summary>
		internal virtual void Reset(bool setpos)
		{
			m_views.closeChildGrid();

			if (m_currencyManager != null) 
			{
				int count = m_currencyManager.List.Count;

				if (isDesignMode())
					count = 2;

				m_views.InitializeRows(count, RowPosition);
			}
			else if (m_bDesigner || isDesignMode()) 
			{
				m_views.InitializeRows(2, RowPosition);
			}
			
			//this is needed because the new group might tries to calculate its height immediately...
			this.m_views.OnSizeChanged();

			int newposition = RowPosition;
			if (!m_bDesigner && m_currencyManager != null && newposition >= 0 && newposition < m_currencyManager.List.Count) 
					m_views.SetRowIndex(RowPosition, true, false);

			this.Invalidate();
		}

		internal void Reset()
		{
			Reset(false);
		}

		/// <summary>
		/// Handles item changes from the manager, re-posting itself with BeginInvoke when called
		/// off the UI thread. Index -1 means the whole list changed: if the manager now exposes a
		/// different list object, ListChanged moves to that list and the grid is reset. Any other
		/// index refreshes that single row.
		/// </summary>
		private void CurrencyItemChanged(object sender, ItemChangedEventArgs e) 
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new ItemChangedEventHandler(CurrencyItemChanged), new object[]{sender, e});
				return;
			}

			if (m_currencyManager != null) 
			{
				if (e.Index == -1) 
				{
					if (m_bindingList != m_currencyManager.List) 
					{
						if (m_bindingList != null && m_bindingList.SupportsChangeNotification)
							m_bindingList.ListChanged -= new ListChangedEventHandler(this.BindingListChanged);

						
						m_bindingList = m_currencyManager.List as IBindingList;

						if (m_bindingList != null) 
						{
							_lastCount = m_bindingList.Count;
							if (m_bindingList.SupportsChangeNotification)
							{
								m_ignoreNotifications = false;

								m_bindingList.ListChanged += new ListChangedEventHandler(this.BindingListChanged);
							}
						}

						Reset();
					}
				}
				else 
				{
					// Exception after calling IDataEditor.Close within PositionChanged
					bool yes = (e.Index == m_views.CurrentView.m_currentRow);
					// An edit on the changed current row is cancelled unless an update is in
					// progress. The editor is reshown only when position events are not being
					// ignored.
					if (yes && !m_updating)
						m_views.CurrentView.CancelEdit();

					// show new value in a cell
					m_views.RefreshRow(e.Index);
					// Resource Leak in TDBGrid
					// don't show editor back
					if (yes && !_ignorePositionChanged)
						m_views.CurrentView.MaybeShowEditor(false);
				}
			}
		}

		/// <summary>
		/// Runs after the manager's position moves, re-posting itself to the UI thread when needed.
		/// RowColChangeAction is forced true for the duration and restored at the end. A position
		/// change that the commit methods start is skipped through _ignorePositionChanged.
		/// </summary>
		private void CurrentPositionChanged(object sender, System.EventArgs e) 
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new EventHandler(CurrentPositionChanged), new object[]{sender, e});
				return;
			}

			bool oldFocus = this.RowColChangeAction;
			this.RowColChangeAction = true;

			if (!oldFocus)
				this.RowColChangeRaised = false;

			if (m_currencyManager != null && !_ignorePositionChanged) 
			{
				int oldRow = m_views.CurrentView.m_currentRow;
				int oldCol = m_views.CurrentView.m_currentColumn;

				m_hashDirtyCols.Clear();

				m_views.SetRowIndex(this.RowPosition, true, true);

				// RowColChange is raised only when it has not been raised already, no filter is
				// active, it is not suspended, and the row moved or the list was empty with
				// add-new off. Example: _oldRowCount 0 and oldRow 0 raise it with old cell
				// (-1,-1).
				if (!_rowColChangeRaised && 
					(oldRow != RowPosition || (_oldRowCount == 0 && !m_allowAddnew)) && 
					!IsFilterActive() && !_rowColChangeSuspended)
				{
					if (_oldRowCount != 0)
						this.NotifyRowColChange(new RowColChangeEventArgs(oldRow, oldCol));
					else if (oldRow == 0)
						NotifyRowColChange(new RowColChangeEventArgs(-1, -1));
				}
	
			}

			// The count is saved after the checks, so the next call compares against the count as
			// of this call.
			_oldRowCount = (m_currencyManager != null) ? m_currencyManager.Count : 0;

			this.RowColChangeAction = oldFocus;
		}

		internal void SyncRowPositionInViews(int row, bool clearDirtyCols = true, bool byRowIndex = true)
		{
			if (clearDirtyCols)
				this.m_hashDirtyCols.Clear();

			m_views.SetRowIndex(row, byRowIndex, false);
		}

		internal bool InSyncRowPosition
		{
			get
			{
				return _inSyncRowPosition;
			}
		}

		internal bool RowColChangeSuspended
		{
			get
			{
				return _rowColChangeSuspended;
			}
		}

		/// <summary>
		/// Sets and clears the flag that CurrentPositionChanged reads to hold back RowColChange.
		/// </summary>
		internal void SuspendRowColChange()
		{
			_rowColChangeSuspended = true;
		}
		internal void ResumeRowColChange()
		{
			_rowColChangeSuspended = false;
		}

		/// <summary>
		/// Applies list notifications to the views and the selection, re-posting to the UI thread
		/// when needed. Nothing happens while m_ignoreNotifications is set.
		/// </summary>
		private void BindingListChanged(object sender, ListChangedEventArgs e) 
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new ListChangedEventHandler(BindingListChanged), new object[]{sender, e});
				return;
			}

			if (m_ignoreNotifications)
				return;

			switch (e.ListChangedType) 
			{
				case ListChangedType.ItemAdded: 
					// An ItemAdded that leaves the count at _lastCount is a repeat and is dropped.
					// Example: _lastCount 5 with a count still 5 returns.
					if (m_currencyManager.Count == _lastCount)
						return;
					if (e.NewIndex != -1) 
					{
						// While adding a new row, that row already exists in the views and is only
						// refreshed. Otherwise a row is inserted and _notifiedAddnew is set.
						if (m_inAddnew)
							m_views.maybeRefreshRow(e.NewIndex);
						else
						{
							m_views.AddRow(e.NewIndex);
							_notifiedAddnew = true;
						}
				
						// Example: selected rows {2,5} with an insert at 3 become {2,6}.
						MoveSelection(e.NewIndex, 1);
					}
					_lastCount = m_currencyManager.Count;
					break;

				case ListChangedType.ItemChanged:
					m_views.RefreshRow(e.NewIndex);
					break;

				case ListChangedType.ItemDeleted: 
					// The deleted index leaves the selection before the later rows shift down.
					// Example: {2,4,6} with row 4 deleted becomes {2,5}.
					m_views.RemoveRow(e.NewIndex);
					int sri = m_selRows.IndexOf(e.NewIndex);
					if (sri != -1)
						m_selRows.RemoveAt(sri, false);
					MoveSelection(e.NewIndex, -1);
					_notifiedAddnew = false;
					_lastCount = m_currencyManager.Count;
					break;

				case ListChangedType.ItemMoved: 
				{
					// A move with no old index is treated as an insertion, and the manager is
					// refreshed when there is no current row.
					if (e.OldIndex < 0) 
					{
						m_views.AddRow(e.NewIndex);
						if (this.RowPosition == -1)
							m_currencyManager.Refresh();							
						MoveSelection(e.NewIndex, 1);
					}					
					else if (e.NewIndex >= 0) 
					{
						// The selection shifts as a removal at OldIndex followed by an insertion
						// at NewIndex.
						m_views.MoveRow(e.OldIndex, e.NewIndex);
						this.MoveSelection(e.OldIndex, -1);
						this.MoveSelection(e.NewIndex, 1);
					}
					break;
				}
				case ListChangedType.PropertyDescriptorChanged: 
					// m_layout is saved and put back around the schema refresh, so deriveLayout or
					// saveSchema cannot change the layout mode.
					LayoutEnum layout = this.m_layout;
					if (m_layout == LayoutEnum.Modified && m_currencyManager != null)
						saveSchema(m_currencyManager.GetItemProperties());
					else
						deriveLayout();
					this.m_layout = layout;
					break;

				case ListChangedType.PropertyDescriptorAdded:
				case ListChangedType.PropertyDescriptorDeleted:
					break;

				// On a reset, the expanded-group state is captured if none is held. The filter
				// change is checked, the child-list cache is cleared, the rows are rebuilt and the
				// expanded groups are applied again.
				case ListChangedType.Reset: 
					m_inAddnew = false;

					if (this.ExpandedRowsState == null)
						this.ExpandedRowsState = this.SavePosition();
					this.ExpandedRowsState.UpdateExpandedGroups();

					if (sender is IBindingListView)
					{
						// The header filters are cleared only when the list goes from a non-empty
						// filter to an empty one.
						if (String.IsNullOrEmpty(((IBindingListView)sender).Filter) && !String.IsNullOrEmpty(_oldBindingListFilter))
							OnClearFilter();

						_oldBindingListFilter = ((IBindingListView)sender).Filter;
					}

					ClearBindingListCache();

					if (e.NewIndex == -1)
						this.Reset(false);
					else
						this.Reset(true);

					_wrongCols.Clear();
					this.ExpandedRowsState.UpdateExpandedGroups();

					_lastCount = m_currencyManager.Count;
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Adds step to each selected row index at or after beginIndex: +1 for insertions, -1 for
		/// removals.
		/// </summary>
		private void MoveSelection(int beginIndex, int step)
		{
			for (int i = 0; i < m_selRows.Count; i++)
			{
				if (m_selRows[i] >= beginIndex)
					m_selRows[i] += step;
			}
		}

		private void OnClearFilter()
		{
			foreach (Split s in m_splits)
			{
				s.ResetHeaderFilters();
			}
		}

		internal IBindingList GetBindingList(int[] rows, int level)
		{
			return GetBindingList(null, 0, rows, level);
		}

		/// <summary>
		/// Walks from the list at ilLevel down to level, using rows[j] as the item index at each
		/// depth and _relationProps[j] to read that item's child list. An IListSource yields its
		/// list. Example: rows {3,1}, level 2 reads item 3's first relation, then item 1's second
		/// relation.
		/// </summary>
		internal IBindingList GetBindingList(IList il, int ilLevel, int[] rows, int level)
		{
			if (m_currencyManager == null)
				return null;

			if (il == null)
			{
				il = m_currencyManager.List;
				ilLevel = 0;
			}

			if (il == null)
				return null;

			if (level == 0)
				return il as IBindingList;

			for (int j = ilLevel; j < level; ++j)
			{
				int row = rows[j];
				// An out-of-range row skips that depth and leaves il unchanged.
				if (il.Count >= row + 1)
				{
					PropertyDescriptor p = (PropertyDescriptor) _relationProps[j];
					if (_relationPropsToIgnore.Contains(p))
						break;

					// A relation that throws ArgumentException is added to the ignore set, so
					// later walks stop there without trying it again.
					try
					{
						object obj = p.GetValue(il[row]);
						if (obj is IListSource)
							il = ((IListSource)obj).GetList();
						else
							il = obj as IList;
					}
					catch (ArgumentException)
					{
						// error trying to get value.
						_relationPropsToIgnore.Add(p);
						break;
					}
				}
			}
			
			IBindingList ibl = il as IBindingList;
			// A bare ArrayList is wrapped so that callers always get an IBindingList or null.
			if (ibl == null && il is ArrayList)
				ibl = new ArrayListWrapper((ArrayList)il);
			return ibl;
		}

		/// <summary>
		/// Builds a cache key from the first level row indexes. Example: rows {3,1,4}, level 2
		/// gives "3,1". With level 0 the string is empty and Substring(0, -1) throws, so
		/// GetCachedBindingList handles level 0 before building a key.
		/// </summary>
		internal static string GetBindingNodeKey(int[] rows, int level)
		{
			string r = "";
			for (int j = 0; j < level; j++)
				r += rows[j].ToString() + ",";
			return r.Substring(0, r.Length - 1);
		}

		/// <summary>
		/// Get the BindingList for some specified row
		/// </summary>
		/// <param name="rows">array of relative rows from top to lover level</param>
		/// <param name="level">level of row</param>
		/// <returns></returns>
		internal IBindingList GetCachedBindingList(int[] rows, int level)
		{
			return GetCachedBindingList(rows, level, false);
		}

		/// <summary>
		/// Level 0 comes straight from the manager, and one level past the deepest returns null.
		/// The cache is created only when autoCreate is set, and a null result is cached too.
		/// </summary>
		internal IBindingList GetCachedBindingList(int[] rows, int level, bool autoCreate)
		{
			if (level == 0)
			{
				if (m_currencyManager == null)
					return null;
				return m_currencyManager.List as IBindingList;
			}

			if (level == GetMaxLevel() + 1)
				return null;

			if (m_bindingListCache == null)
			{
				if (autoCreate)
					m_bindingListCache = new Hashtable();
				else
					return null;
			}

			string key = GetBindingNodeKey(rows, level);
			if (m_bindingListCache.ContainsKey(key))
				return (IBindingList) m_bindingListCache[key];
			
			if (autoCreate)
			{
				IList startIL = null;
				int startLevel;
				// Searches upward for the nearest cached ancestor list to start the walk from. If
				// none is found, startLevel ends at 0 and startIL stays null, so GetBindingList
				// starts at the manager's list.
				for (startLevel = level - 1; startLevel > 0; startLevel--)
				{
					string key1 = GetBindingNodeKey(rows, startLevel);
					if (m_bindingListCache.ContainsKey(key1))
					{
						startIL = (IList) m_bindingListCache[key1];
						break;
					}
				}

				IBindingList newBL = GetBindingList(startIL, startLevel, rows, level);
				m_bindingListCache.Add(key, newBL);
				return newBL;
			}

			return null;
		}
		
		internal void ClearBindingListCache()
		{
			if (m_bindingListCache != null)
				m_bindingListCache.Clear();
		}

		/// <summary>
		/// Drops cached child lists from the given level deeper, stopping at the first missing key
		/// or below level 8. Example: rows {2,0,5}, level 1, with "2" and "2,0" cached removes both
		/// and stops at "2,0,5".
		/// </summary>
		internal void ClearBindingListCache(int[] rows, int level)
		{
			if (m_bindingListCache != null)
			{
				for (; level < 8; level++)
				{
					string key = GetBindingNodeKey(rows, level);
					if (m_bindingListCache.ContainsKey(key))
						m_bindingListCache.Remove(key);
					else
						break;
				}
			}
		}

		/// <summary>
		/// Commits the manager's pending edit. During add-new, position changes are ignored while
		/// committing. On an exception the Error event fires, and the result is true only if the
		/// handler sets both Handled and Continue.
		/// </summary>
		internal bool _endCurrentEdit() 
		{
			bool success = true;
			try
			{
				bool oldRowPosition = this._ignorePositionChanged;
				if (m_inAddnew)
					this._ignorePositionChanged = true;

				m_currencyManager.EndCurrentEdit();

				this._ignorePositionChanged = oldRowPosition;
			}
			catch (Exception ex)
			{
				success = false;
				ErrorEventArgs ea = new ErrorEventArgs(ex);
				this.NotifyError(ea);

				if (ea.Handled && ea.Continue)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// With no changes, edit mode ends and a pending add-new is cancelled. With changes, the
		/// commit goes ahead if ExitEdit succeeds or more than one column is dirty. A cancelled
		/// BeforeUpdate or a failed commit returns false.
		/// </summary>
		internal bool updateCurrentRow(bool shouldFocus) 
		{
			bool success = true;

			if (m_currencyManager != null) 
			{
				if (!IsDirty()) 
				{
					m_views.CurrentView.ExitEdit(shouldFocus, false);
					if (m_inAddnew)
						CancelAddNew();
				}
				else 
				{
					success = m_views.CurrentView.ExitEdit(shouldFocus, false) || (DirtyColsCount > 1);
					if (success) 
					{
						m_beforeInsertRaised = true;
						CancelEventArgs ce = new CancelEventArgs();
						OnBeforeUpdate(ce);
						m_beforeInsertRaised = false;

						if (ce.Cancel)
							return false;

						bool mode = m_inAddnew;

						// A changed child row ends its own edit before the parent commit.
						if (_modifiedChildRow != null)
						{
							IEditableObject rowEdit = _modifiedChildRow as IEditableObject;
							if (rowEdit != null)
								rowEdit.EndEdit();
							_modifiedChildRow = null;
						}

						if (!this._endCurrentEdit())
							return false;

						OnAfterUpdate(EventArgs.Empty);
						m_views.RefreshRow(m_currencyManager.Position);

						// AfterInsert fires here only when the row was new and no focus is
						// requested.
						if (!shouldFocus && mode)
						{
							if (this.UnboundCalcData != null)
								this.UnboundCalcData.Rows.Add(this.UnboundCalcData.NewRow());

							OnAfterInsert(EventArgs.Empty);
						}

						m_inAddnew = false;
						m_hashDirtyCols.Clear();
					}
				}
			}

			return success;
		}
		/// <summary>
		/// Moves the current row to row, committing or cancelling pending work first. BeforeUpdate
		/// can veto the move. A target at or beyond getMaxRows commits in place without moving.
		/// m_beforeUpdateRaised is cleared on every exit through the finally block.
		/// </summary>
		internal bool SetCurrentRow(int row)
		{
			bool ret = false;
			bool inAddnew = false;
			bool result;
			bool _moved = false;

			try
			{
				if (m_currencyManager == null)
					return false;

				if (m_inAddnew)
				{
					if (!IsDirty())
						CancelAddNew();
					else
					{
						if (!m_beforeUpdateRaised)
						{
							CancelEventArgs ce = new CancelEventArgs();
							OnBeforeUpdate(ce);

							if (ce.Cancel)
								return false;

							m_beforeUpdateRaised = true;
							inAddnew = true;
							_moved = true;
						}
					}
				}
				else
				{
					if (IsDirty())
					{
						m_beforeInsertRaised = true;
						CancelEventArgs ce = new CancelEventArgs();
						OnBeforeUpdate(ce);
						m_beforeInsertRaised = false;

						if (ce.Cancel)
							return false;

						_moved = true;

						if (row >= getMaxRows()) 
						{
							this._ignorePositionChanged = true;
							if (IsDirty())
								m_currencyManager.EndCurrentEdit();
							this._ignorePositionChanged = false;
							OnAfterUpdate(EventArgs.Empty);
							ret = true;

							m_hashDirtyCols.Clear();
						}
					}
					else
						ret = true;
				}

				// Before moving, the current item is saved and the edit committed with position
				// events ignored. syncRowPosition then picks the row; when position syncing is on,
				// it finds the saved item again.
				if (row < getMaxRows())
				{
					ret = true;
						
					if (m_currencyManager.Position != row) 
					{	
						this._ignorePositionChanged = true;
						saveRowPosition(row);

						if (IsDirty()) 
						{
							if (!this._endCurrentEdit())
							{
								this._ignorePositionChanged = false;
								return false;
							}

							m_hashDirtyCols.Clear();
						}

						this._ignorePositionChanged = false;

						// The commit can shrink the list, so a row beyond the new count fails the
						// move.
						if (m_currencyManager.List.Count <= row)
							return false;

						syncRowPosition(row);
					}

					if (_moved)
						OnAfterUpdate(EventArgs.Empty);

					if (inAddnew)
					{
						if (this.UnboundCalcData != null)
							this.UnboundCalcData.Rows.Add(this.UnboundCalcData.NewRow());
						
						OnAfterInsert(EventArgs.Empty);
					}
				}
				else if (inAddnew)
				{
					if (!_endCurrentEdit())
						return false;

					if (_moved)
						OnAfterUpdate(EventArgs.Empty);

					if (this.UnboundCalcData != null)
						this.UnboundCalcData.Rows.Add(this.UnboundCalcData.NewRow());
					OnAfterInsert(EventArgs.Empty);
					m_hashDirtyCols.Clear();
					m_inAddnew = false;
					ret = true;
				}

				result = ret;
				return result;
			}
			catch (Exception ex)
			{
				ErrorEventArgs ea = new ErrorEventArgs(ex);
				this.NotifyError(ea);

				ret = false;
				if (ea.Handled && ea.Continue)
					ret = true;

				result = ret;
				return result;
			}
			finally
			{
				m_beforeUpdateRaised = false;
			}
		}
		/// <summary>
		/// Commits a pending change for a child row at the given path. It returns false when no
		/// child list is cached there. BeforeUpdate can cancel the commit, and AfterUpdate follows
		/// only a commit that went ahead.
		/// </summary>
		private bool UpdateChild(int[] rows, int level)
		{
			bool ret = false;

			IBindingList childBindingList = GetCachedBindingList(rows, level);

			try
			{
				if (childBindingList != null)
				{
					bool _moved = false;

					if (IsDirty())
					{
						CancelEventArgs ce = new CancelEventArgs();
						OnBeforeUpdate(ce);

						_moved = true;

						if (ce.Cancel)
							return false;

						// end current edit of a child's row (if need)
						if (_modifiedChildRow != null)
						{
							IEditableObject oEdit = _modifiedChildRow as IEditableObject;
							if (oEdit != null)
								oEdit.EndEdit();
							_modifiedChildRow = null;
						}

						m_hashDirtyCols.Clear();
					}

					if (_moved)
						OnAfterUpdate(EventArgs.Empty);

					ret = true;
				}
			}
			catch (Exception ex)
			{
				ErrorEventArgs ea = new ErrorEventArgs(ex);
				this.NotifyError(ea);

				ret = false;
				if (ea.Handled && ea.Continue)
					ret = true;
			}
			return ret;
		}
		/// <summary>
		/// rows[0] is the top-level row. If the manager is elsewhere, a child edit is committed
		/// before moving the top row, and for child levels it is committed again afterwards. Level
		/// 0 at the same position is simply true.
		/// </summary>
		internal bool SetCurrentRow(int[] rows, int level)
		{
			if (m_currencyManager == null)
				return false;

			bool ret = false;
			if (m_currencyManager.Position != rows[0])
			{
				if (level > 0)
					ret = UpdateChild(rows, level);
				else
					ret = true;

				if (ret)
				{
					ret = SetCurrentRow(rows[0]);
					if (!ret)
						return false;
				}
			}
			else if (level == 0)
				ret = true;

			if (level > 0)
				ret = UpdateChild(rows, level);

			return ret;
		}

		/// <summary>
		/// The accessors below return the manager's list, or a cached child list, as the requested
		/// type, or null when the manager or the cast is missing.
		/// </summary>
		internal IBindingListView _getBindingListView()
		{
			IBindingListView ibl = null;
			if (m_currencyManager != null)
				ibl = m_currencyManager.List as IBindingListView;
			return ibl;
		}

		private BindingSource _getBindingSource()
		{
			BindingSource ibl = null;
			if (m_currencyManager != null)
				ibl = m_currencyManager.List as BindingSource;
			return ibl;
		}

		private C1.Data.IC1DataView _getC1DataView()
		{
			if (m_currencyManager == null)
				return null;
			return C1.Data.LateBindingIC1DataView.GetDataView(m_currencyManager.List);
		}

		private C1.Data.IC1DataView _getC1DataView(int[] rows, int level)
		{
			IBindingList bl = GetCachedBindingList(rows, level);
			if (bl == null)
				return null;
			return C1.Data.LateBindingIC1DataView.GetDataView(bl);
		}

		internal System.Data.DataView _getDataView()
		{
			System.Data.DataView dv = null;
			if (m_currencyManager != null)
				dv = m_currencyManager.List as System.Data.DataView;
			
			return dv;
		}

		private System.Data.DataView _getDataView(int[] rows, int level)
		{
			System.Data.DataView dv = null;
			IBindingList bl = GetCachedBindingList(rows, level);
			if (bl != null)
				dv = bl as System.Data.DataView;

			return dv;
		}

		internal void saveRowPosition()
		{
			if (m_currencyManager != null)
				saveRowPosition(m_currencyManager.Position);
		}

		/// <summary>
		/// Remembers the item at row so that syncRowPosition can find it again. It does nothing
		/// when syncing is off or the list is empty, and a DataRowView is unwrapped to its DataRow.
		/// </summary>
		internal void saveRowPosition(int row)
		{
			if (!_syncPos._syncPosition || m_currencyManager.List.Count == 0)
				return;
			
			_syncPos._currentRowObj = m_currencyManager.List[row];
			if (_syncPos._currentRowObj is System.Data.DataRowView)
				_syncPos._currentRowObj = ((System.Data.DataRowView)_syncPos._currentRowObj).Row;
		}
		
		internal void syncRowPosition()
		{
			if (m_currencyManager != null)
				syncRowPosition(m_currencyManager.Position);
		}

		/// <summary>
		/// Moves the manager to row or, when syncing is on, to wherever the saved item now sits.
		/// The InSyncRowPosition flag stays set meanwhile and is cleared in the finally block. An
		/// empty list returns without moving.
		/// </summary>
		internal void syncRowPosition(int row)
		{
			_inSyncRowPosition = true;
			try
			{
				if (m_currencyManager.List.Count == 0)
					return;
			
				if (!_syncPos._syncPosition)
				{
					m_currencyManager.Position = row;
					return;
				}
			
				bool isDataRow = false;

				object obj = m_currencyManager.List[row];
				if (obj is System.Data.DataRowView)
				{
					isDataRow = true;
					obj = ((System.Data.DataRowView)obj).Row;
				}

				//If the new object to be positioned is equal to the last position
				//just set the row
				if(_syncPos._currentRowObj.Equals(obj))
				{
					m_currencyManager.Position = row;
					return;
				}
			
				// Linear search for the saved item using Equals. If it is not found the position
				// stays unchanged. When the manager is already there, only the views are moved.
				int count = m_currencyManager.Count;
				IList il = m_currencyManager.List;
				// Reuses the row parameter as the loop index, so the requested index is discarded
				// and the row holding the saved object wins. For a non-DataRow list, obj is the
				// item itself, read per row.
				for (row = 0; row < count; row++)
				{
					if (isDataRow)
						obj = ((System.Data.DataRowView)il[row]).Row;
					else
						obj = il[row];
				
					// changed from ReferenceEquals(c1_currentRow_Object, obj), this doesn't work
					// when the underlying object has implemented an Equals method
					if (_syncPos._currentRowObj.Equals(obj))
					{
						if (m_currencyManager.Position != row)
							m_currencyManager.Position = row;
						else
							m_views.SetRowIndex(row, true, false);
						break;
					}
				}
			}
			finally
			{
				this._inSyncRowPosition = false;
			}
		}
		
		/// <summary>
		/// The base frame never reports an active filter, and overrides may.
		/// </summary>
		virtual internal bool IsFilterActive()
		{
			return false;
		}

		/// <summary>
		/// Sorting needs a list that supports sorting and m_allowSort.
		/// </summary>
		internal bool canSort()
		{
			return (this.m_bindingList != null 
				&& this.m_bindingList.SupportsSorting
				&& m_allowSort);
		}

		internal string AppliedFilterCondition
		{
			get
			{
				return _appliedFilterCondition;
			}
		}

		/// <summary>
		/// Only flips the column's stored direction: Unsorted or Descending becomes Ascending, and
		/// Ascending becomes Descending. No sort is applied to the list here.
		/// </summary>
		internal void toggleSort(C1DataColumn dc)
		{
			SortDirEnum sortDir = dc.m_sortDir;
			if (sortDir == SortDirEnum.Unsorted || sortDir == SortDirEnum.Descending)
				dc.m_sortDir = SortDirEnum.Ascending; 
			else
				dc.m_sortDir = SortDirEnum.Descending;
		}
	}
}
