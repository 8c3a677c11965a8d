/*
 * Part of the grid control: it routes cell writes, measures how many rows fit, and maps view rows
 * back to items in the bound list. It also holds most of the public properties whose names run
 * from A to F. Cell writes go from the indexers through _updateColumnData to SetData, which swaps
 * in the live editor's value for columns that have an edit mask. Many properties read from the
 * current view or focused split but write to every split, so a getter only shows the active
 * split's state after splits have been changed one by one. Property setters that change geometry
 * call m_views.OnSizeChanged before Invalidate, so the layout is recomputed before the repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.TrueDBGrid.BaseGrid;
using C1.Win.TrueDBGrid.Design;
using C1.Win.TrueDBGrid.Localization;
using C1.Win.TrueDBGrid.Util;
using C1.Win.TrueDBGrid.Util.Localization;
using C1.Win.Themes.Shared;
using System.Linq;
using System.Collections.Generic;
using View = C1.Win.TrueDBGrid.BaseGrid.View;

namespace C1.Win.TrueDBGrid
{
	public partial class C1TrueDBGrid : Frame, IC1ThemeControl
	{
		internal override bool SetData(C1DataColumn dc,
						   object val)
		{
			// Only columns with a non-empty edit mask and EditMaskUpdate off take this path; all
			// other columns pass val through unchanged.
			if (dc.EditMask.Length > 0 &&
				!dc.EditMaskUpdate)
			{
				C1EmbeddedEditor editor = null;
				// The column's own editor wins when one is assigned; otherwise the current view's
				// internal editor is used.
				if (dc.Editor != null)
					editor = dc._editor;
				else
					editor =
						m_views.CurrentView.GetInternalEditor(false);

				View view = m_views.CurrentView;

				// The value is replaced only while editing is active and the view's current column
				// is this same column. In that case the editor's value is stored in place of the
				// incoming one.
				if (view.m_editActive &&
					view.m_columns[view.m_currentColumn].DataColumn == dc)
					val = editor.C1EditorGetValue();
			}

			return base.SetData(dc, val);
		}

		void OnChildLostFocus(object sender, System.EventArgs e)
		{
		}

		void RowDividerChanged(object sender,
							   System.EventArgs e)
		{
			// The sub-divider is rebuilt as a copy of the row divider, but its previous color is
			// kept. This way only the divider's other settings follow m_rowDivider.
			Color tmp = m_rowSubDivider.Color;
			m_rowSubDivider = new GridLines(m_rowDivider);
			m_rowSubDivider.Color = tmp;

			// Divider settings can change row geometry, so the views recompute their sizes before
			// the repaint.
			m_views.OnSizeChanged();

			Invalidate();
		}

		protected internal override bool canCreateSplits()
		{
			// Hierarchical data views refuse new splits; every other data view allows them.
			if (m_dataView == DataViewEnum.Hierarchical)
				return false;
			return true;
		}

		protected override void OnImeModeChanged(EventArgs e)
		{
			base.OnImeModeChanged(e);
		}

		internal override void maybeInitializeRows()
		{
			// Rows are initialized from the bound list's count only in GroupBy mode with a
			// currency manager; otherwise nothing happens.
			if (m_dataView == DataViewEnum.GroupBy &&
				m_currencyManager != null)
				m_views.InitializeRows(m_currencyManager.List.Count);
		}

		internal override void clearFields()
		{
			// Grouped columns are cleared before the base class clears its fields.
			_groupedColumns._clear();

			base.clearFields();
		}

		void _updateColumnData(int row,
							   C1DataColumn dc,
							   object value)
		{
			// Dirty tracking is suppressed for the whole write. The finally block resets it even
			// when the write throws.
			_ignoreDirty = true;

			try
			{
				// Hierarchical grids write through the current view and its matching view column.
				// Other modes wrap the single row in a one-element array for the multi-row SetData
				// overload.
				if (m_dataView == DataViewEnum.Hierarchical)
				{
					View view = m_views.CurrentView;
					view.SetData(row,
								 view.m_columns[dc],
								 value);
				}
				else
				{
					int[] rows = new int[1];
					rows[0] = row;

					SetData(rows,
							dc,
							value);
				}

				// The indexer setters clear _notifiedAddnew first, so a write through them always
				// ends the current edit and commits the value right away.
				if (!_notifiedAddnew)
					_endCurrentEdit();

				// Repaints the changed row with its committed value.
				m_views.RefreshRow(row);
			}
			catch (Exception e)
			{
				// Failures are not thrown to the caller; they are wrapped in ErrorEventArgs and
				// passed to NotifyError.
				ErrorEventArgs ee =
					new ErrorEventArgs(e);

				NotifyError(ee);
			}
			finally
			{
				_ignoreDirty = false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetVisibleRowCount()
		{
			// Inverted and Form views lay rows out across the width, so widths and RowWidth are
			// measured instead of heights and RowHeight.
			bool vert =
				m_dataView == DataViewEnum.Inverted ||
				m_dataView == DataViewEnum.Form;

			int splitIndex = 0;
			int maxPixels = 0;
			// Picks the split with the largest client extent along the row axis; on a tie the
			// first such split is kept.
			for (int i = 0; i < m_splits.Count; i++)
			{
				Rectangle r =
					m_splits[i].ClientRect;

				if (vert)
				{
					if (maxPixels < r.Width)
					{
						splitIndex = i;
						maxPixels = r.Width;
					}
				}
				else if (maxPixels < r.Height)
				{
					splitIndex = i;
					maxPixels = r.Height;
				}
			}

			int visRows = 0;
			// A partial row counts as visible because of Math.Ceiling. For example, a 205-pixel
			// split with RowHeight 20 gives ceil(10.25) = 11.
			if (vert)
				visRows = (int)Math.Ceiling((double)maxPixels / m_splits[splitIndex].RowWidth);
			else
				visRows = (int)Math.Ceiling((double)maxPixels / m_splits[splitIndex].RowHeight);

			return visRows;
		}

		/// <summary>
		/// Gets the bound item for the current row
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object CurrentDataBoundItem
		{
			get
			{
				// Returns null when the grid is not bound to a currency manager.
				if (m_currencyManager != null)
					return m_currencyManager.Current;

				return null;
			}
		}

		/// <summary>
		/// Gets the bound item for the given row
		/// </summary>
		public object GetDataBoundItem(int viewrow)
		{
			// viewrow indexes the first split's rows, not the bound list. Unbound grids and
			// out-of-range indexes return null.
			if (m_currencyManager == null) return null;

			if (viewrow >= Splits[0].Rows.Count || viewrow < 0)
				return null;

			ViewRow row = Splits[0].Rows[viewrow];
			int listRowIndex = viewrow;
			// Only data rows map to a list item, through DataRowIndex. Any other row type returns
			// null, as does a DataRowIndex outside the currency manager's count.
			if (row.RowType == RowTypeEnum.DataRow)
			{
				listRowIndex = row.DataRowIndex;
				if (listRowIndex < 0 || listRowIndex >= m_currencyManager.Count) return null;
			}
			else return null;

			return m_currencyManager.List[listRowIndex];
		}

		[DefaultValue(typeof(C1.Win.TrueDBGrid.Util.Localization.Language), "Default")]
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.Language", "Gets or sets the language to use when localizing the column filters.")]
		[Obsolete("Use the System.Threading.Thread.CurrentThread.CurrentUICulture.")]
		public C1.Win.TrueDBGrid.Util.Localization.Language Language
		{
			set
			{
				// Only stores the value; nothing else in this part reads it.
				_language = value;
			}
			get
			{
				return _language;
			}
		}

		/// <summary>
		/// Gets the row object associated with the given row.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1TrueDBGrid.this", "Retrieves the row object associated with the given row.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object this[int row]
		{
			get
			{
				// Here row is a position in the bound list, used directly with no range check or
				// view mapping; it returns null when unbound.
				if (m_currencyManager == null) return null;
				return m_currencyManager.List[row];
			}
		}

		/// <summary>
		/// Sets or retrieves the row, column value 
		/// </summary>
		[Browsable(false)]
		[C1Description("C1TrueDBGrid.this2", "Set or retrieve the cell value at the given row and column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object this[int row, int col]
		{
			get
			{
				// Reads through the column's CellValue; col indexes the grid's column collection.
				return m_gridColumns[col].CellValue(row);
			}
			set
			{
				// Clearing the flag makes _updateColumnData end the current edit after the write.
				_notifiedAddnew = false;

				_updateColumnData(row,
					m_gridColumns[col],
					value);
			}
		}

		[Browsable(false)]
		[C1Description("C1TrueDBGrid.this2", "Set or retrieve the cell value at the given row and column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object this[int row, string columnName]
		{
			get
			{
				// Same as the integer-column indexer, but the column is looked up by name.
				return m_gridColumns[columnName].CellValue(row);
			}
			set
			{
				_notifiedAddnew = false;

				_updateColumnData(row,
					m_gridColumns[columnName],
					value);
			}
		}

		[Browsable(false)]
		[Obsolete("For compatibility with legacy code")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object this[int row, string columnName, bool isDataSource = false]
		{
			get
			{
				// With isDataSource true the flag is passed to CellValue; with false it defers to
				// the two-argument indexer. The setter writes the same way whichever flag is
				// given.
				return isDataSource
					? m_gridColumns[columnName].CellValue(row, isDataSource)
					: this[row, columnName];
			}
			set
			{
				_notifiedAddnew = false;

				_updateColumnData(row,
					m_gridColumns[columnName],
					value);
			}
		}

		/// <summary>
		/// Returns the state of the AddNew system.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1TrueDBGrid.AddNewMode", "Returns the current AddNew state")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AddNewModeEnum AddNewMode
		{
			get
			{
				// A pending add-new takes priority over the current-row check.
				if (m_inAddnew)
					return AddNewModeEnum.AddNewPending;

				// The add-new row is reported as current when adding is allowed and the current
				// row index equals getMaxRows().
				if (m_allowAddnew && (m_views.CurrentView.m_currentRow == getMaxRows()))
					return AddNewModeEnum.AddNewCurrent;

				else return AddNewModeEnum.NoAddNew;
			}
		}

		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("C1TrueDBGrid.AllowDelete", "Enables/disables interactive record deletion")]
		[Layout]
		[Localizable(true)]
		public bool AllowDelete
		{
			get
			{
				return m_allowDelete;
			}
			set
			{
				m_allowDelete = value;
			}
		}

		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("C1TrueDBGrid.AllowAddNew", "Enables/disables interactive record addition")]
		[Layout]
		[Localizable(true)]
		public bool AllowAddNew
		{
			get
			{
				return m_allowAddnew;
			}
			set
			{
				// Only a real change is pushed to the views and repainted.
				if (m_allowAddnew != value)
				{
					m_allowAddnew = value;

					if (DesignMode)
					{
						m_views.SetAddNewMode(value);
						Invalidate();
					}
					else
					{
						m_views.SetAddNewMode(value);
						Invalidate();
					}
				}
			}
		}

		[C1Category("Behavior")]
		[DefaultValue(true)]
		[C1Description("C1TrueDBGrid.AllowArrows", "Enables/disables use of arrow keys for grid navigation")]
		[Layout]
		[Localizable(true)]
		public bool AllowArrows
		{
			get
			{
				return m_allowArrows;
			}
			set
			{
				m_allowArrows = value;
			}
		}

		[C1Category("Behavior")]
		[DefaultValue(true)]
		[C1Description("C1TrueDBGrid.AllowColMove", "Enables/disables interactive column movement")]
		[Localizable(true)]
		public bool AllowColMove
		{
			get
			{
				// The getter shows the current view's setting, while the setter writes every
				// split; AllowColSelect and AllowRowSelect below follow the same pattern.
				return m_views.CurrentView.m_allowColMove;
			}
			set
			{
				foreach (Split split in m_splits)
					split.AllowColMove = value;
			}
		}

		[C1Category("Behavior")]
		[DefaultValue(true)]
		[C1Description("C1TrueDBGrid.AllowColSelect", "Enables/disables interactive column selection")]
		[Localizable(true)]
		public bool AllowColSelect
		{
			get
			{
				return m_views.CurrentView.m_allowColSelect;
			}
			set
			{
				foreach (Split split in m_splits)
					split.AllowColSelect = value;
			}
		}

		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("C1TrueDBGrid.AllowDrag", "Enables/disables dragging")]
		[Layout]
		[Localizable(true)]
		public bool AllowDrag
		{
			get
			{
				return m_allowDrag;
			}
			set
			{
				m_allowDrag = value;
			}
		}

		[C1Category("Behavior")]
		[DefaultValue(true)]
		[C1Description("C1TrueDBGrid.AllowRowSelect", "Enables/disables interactive row selection")]
		[Localizable(true)]
		public bool AllowRowSelect
		{
			get
			{
				return m_views.CurrentView.m_allowRowSelect;
			}
			set
			{
				foreach (Split split in m_splits)
					split.AllowRowSelect = value;
			}
		}

		[C1Category("Behavior")]
		[DefaultValue(true)]
		[C1Description("C1TrueDBGrid.AllowUpdate", "Enables/disables interactive record modification")]
		[Layout]
		[Localizable(true)]
		public bool AllowUpdate
		{
			get
			{
				return m_allowUpdate;
			}
			set
			{
				m_allowUpdate = value;
			}
		}

		[C1Category("Behavior")]
		[DefaultValue(true)]
		[C1Description("C1TrueDBGrid.AllowUpdateOnBlur", "Enables/disables updates when the grid loses focus")]
		[Layout]
		[Localizable(true)]
		public bool AllowUpdateOnBlur
		{
			get
			{
				return m_allowUpdateOnBlur;
			}
			set
			{
				m_allowUpdateOnBlur = value;
			}
		}

		/// <summary>
		/// Retrieves the number of bands in an 
		/// Hierarchical grid.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1TrueDBGrid.Bands", "Get the number of bands in an Hierarchical grid")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Bands
		{
			get
			{
				// The band count is whatever GetMaxLevel returns.
				return this.GetMaxLevel();
			}
		}

		[Browsable(false)]
		[C1Description("C1TrueDBGrid.Bookmark", "Sets/returns current row number")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Bookmark
		{
			get
			{
				// Bookmark is the currency manager's position. It is -1 when unbound, and a set is
				// ignored when unbound.
				if (m_currencyManager != null)
					return m_currencyManager.Position;
				return -1;
			}
			set
			{
				if (m_currencyManager != null)
					m_currencyManager.Position = value;
			}
		}

		[DefaultValue(CellTipEnum.NoCellTips)]
		[C1Description("C1TrueDBGrid.CellTips", "Enables/disables cell tips")]
		[Layout]
		public CellTipEnum CellTips
		{
			get
			{
				return m_cellTipType;
			}

			set
			{
				m_cellTipType = value;

				// Stopping and then starting restarts the countdown, so the full delay runs from
				// this change. NoCellTips just stops the timer.
				if (value != CellTipEnum.NoCellTips)
				{
					m_cellTipTimer.Stop();
					m_cellTipTimer.Start();
				}
				else
				{
					m_cellTipTimer.Stop();
				}
			}
		}

		[DefaultValue(500)]
		[C1Description("C1TrueDBGrid.CellTipsDelay", "Sets/returns idle time in milliseconds before a cell tip are displayed")]
		[Layout]
		[Localizable(true)]
		public int CellTipsDelay
		{
			set
			{
				// The delay is also the cell-tip timer's Interval in milliseconds; an unchanged
				// value is not reassigned.
				if (m_cellTipsDelay != value)
				{
					m_cellTipsDelay = value;
					m_cellTipTimer.Interval = value;
				}
			}
			get
			{
				return m_cellTipsDelay;
			}
		}

		[DefaultValue(0)]
		[C1Description("C1TrueDBGrid.CellTipsWidth", "Sets/returns width of the cell tip window")]
		[Layout]
		[Localizable(true)]
		public int CellTipsWidth
		{
			set
			{
				m_cellTipWidth = value;
			}
			get
			{
				return m_cellTipWidth;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[C1Description("C1TrueDBGrid.Col", "Sets or retrieves the current split column index.")]
		public int Col
		{
			get
			{
				return m_views.CurrentView.m_currentColumn;
			}
			set
			{
				// The destination (split index, current row, new column) is recorded first, so
				// DestinationSplit, DestinationRow and DestinationCol report the target while
				// BeforeRowColChange handlers run.
				m_destProps.Set(m_splits.IndexOf(m_views.CurrentView),
								m_views.CurrentView.m_currentRow, value);

				RowColChangeRaised = false;

				int currentCol = m_views.CurrentView.m_currentColumn;
				// BeforeRowColChange is raised only when the view says the move is possible. If a
				// handler cancels it, the setter returns with the column unchanged.
				if (m_views.CurrentView.CanChangeColumnTo(value))
				{
					CancelEventArgs e = new CancelEventArgs();
					NotifyBeforeRowColChange(e);
					if (e.Cancel)
						return;
				}

				m_views.CurrentView.SetCurrentColumn(value, false);

				// RowColChange carries the old column and is raised only when the column actually
				// changed. For example, moving from column 2 to 5 raises it with column 2.
				if (currentCol != value)
					NotifyRowColChange(new RowColChangeEventArgs(m_views.CurrentView.m_currentRow, currentCol));
			}
		}

		[C1Category("Appearance")]
		[C1Description("C1TrueDBGrid.CollapseColor", "Sets or retrieves the color of the collapse icon")]
		[DefaultValue(typeof(Color), "Black")]
		[Layout]
		[Localizable(true)]
		public Color CollapseColor
		{
			get
			{
				return m_collapseColor;
			}

			set
			{
				if (m_collapseColor != value)
				{
					m_collapseColor = value;
					// The collapse icon resource is reloaded so it is drawn in the new color;
					// ExpandColor does the same with LoadCloseResource.
					LoadOpenResource();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets a reference to the cell editor that is currently active.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1TrueDBGrid.Editor", "Gets a reference to the cell editor that is currently active.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control Editor
		{
			get
			{
				// Returns the hosted control of the focused split's editor, or null when that
				// split has no editor.
				if (FocusedSplit.m_editor == null)
					return null;
				return FocusedSplit.m_editor.control;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Split FocusedSplit
		{
			get
			{
				// The current view is cast to Split, so this throws InvalidCastException if the
				// current view is not a Split.
				return (Split)m_views.CurrentView;
			}
		}

		[DefaultValue(0)]
		[C1Description("C1TrueDBGrid.DefColWidth", "Specifies column width for auto-created columns")]
		[C1Category("Data")]
		[Layout]
		[Localizable(true)]
		public int DefColWidth
		{
			set
			{
				m_defColWidth = value;
			}
			get
			{
				return m_defColWidth;
			}
		}

		[C1Category("Appearance")]
		[C1Description("C1TrueDBGrid.ExpandColor", "Sets/returns the color of the expand icon")]
		[DefaultValue(typeof(Color), "Black")]
		[Layout]
		[Localizable(true)]
		public Color ExpandColor
		{
			set
			{
				if (m_expandColor != value)
				{
					m_expandColor = value;
					LoadCloseResource();
					Invalidate();
				}
			}
			get
			{
				return m_expandColor;
			}
		}

		[C1Category("Display")]
		[DefaultValue(true)]
		[C1Description("C1TrueDBGrid.ColumnHeaders", "Enables/disabled column headings")]
		[Layout]
		[Localizable(true)]
		public bool ColumnHeaders
		{
			get
			{
				return m_columnHeaders;
			}

			set
			{
				if (m_columnHeaders != value)
				{
					// Header visibility changes the height left for rows, so every split is
					// updated and the layout recomputed before the repaint; ColumnFooters does the
					// same.
					foreach (View v in m_splits)
						v.m_colHeaders = value;

					m_columnHeaders = value;
					m_views.OnSizeChanged();
					Invalidate();
				}
			}
		}

		[C1Category("Display")]
		[DefaultValue(false)]
		[C1Description("C1TrueDBGrid.ColumnFooters", "Enables/disabled column footers")]
		[Layout]
		[Localizable(true)]
		public bool ColumnFooters
		{
			set
			{
				if (m_columnFooters != value)
				{
					m_columnFooters = value;

					foreach (View v in m_splits)
						v.m_colFooters = value;

					m_views.OnSizeChanged();
					Invalidate();
				}
			}
			get
			{
				return m_columnFooters;
			}
		}

		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.Columns", "Contains a collection of C1DataColumn objects")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1DataColumnCollection Columns
		{
			get
			{
				// Returns the grid-level column collection that the indexers use for lookups.
				return m_gridColumns;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1TrueDBGrid.CurrentCellVisible", "Sets/returns the visibility of the current cell")]
		public bool CurrentCellVisible
		{
			get
			{
				return FocusedSplit.CurrentCellVisible;
			}
			set
			{
				// Only true is pushed to the splits; assigning false leaves every split as it is.
				if (value)
				{
					foreach (Split split in m_splits)
						split.CurrentCellVisible = true;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1TrueDBGrid.DataChanged", "Sets/returns modification status of the current row")]
		public bool DataChanged
		{
			get
			{
				// The row counts as changed while any column is recorded as dirty.
				return (m_hashDirtyCols.Count > 0);
			}
			set
			{
				// The assigned value is not inspected: any assignment, when bound and with dirty
				// columns or an add-new pending, discards the pending changes.
				if (m_currencyManager != null)
					if (m_hashDirtyCols.Count > 0 || m_inAddnew)
					{
						// Clears dirty tracking and cancels the view's edit. Then it cancels
						// either the add-new or the currency manager's current edit, and repaints
						// the row at the current position.
						m_hashDirtyCols.Clear();
						m_views.CurrentView.CancelEdit();

						if (m_inAddnew)
							CancelAddNew();
						else
							m_currencyManager.CancelCurrentEdit();

						m_views.RefreshRow(m_currencyManager.Position);
					}
			}
		}

		[Browsable(false)]
		[C1Description("C1TrueDBGrid.DestinationSplit", "Returns the split index of the destination split during cell transition")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DestinationSplit
		{
			get
			{
				// These three read the destination stored by the Col setter during a cell
				// transition.
				return m_destProps.Split;
			}
		}

		[Browsable(false)]
		[C1Description("C1TrueDBGrid.DestinationRow", "Returns the row number of the destination row during cell transition")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DestinationRow
		{
			get
			{
				return m_destProps.Row;
			}
		}

		[Browsable(false)]
		[C1Description("C1TrueDBGrid.DestinationCol", "Returns the column number of the destination column during cell transition")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DestinationCol
		{
			get
			{
				return m_destProps.Col;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[C1Description("C1TrueDBGrid.EditActive", "Sets/returns whether the grid's editor is active in the current cell")]
		public bool EditActive
		{
			set
			{
				// Nothing happens when the edit state already matches the value.
				if (m_views.CurrentView.m_editActive != value)
				{
					if (value)
					{
						// Starts editing with no initial character, then raises the edit-changed
						// notification. Assigning false leaves edit mode through ExitEdit.
						m_views.CurrentView.BeginEdit('\0', false, false);
						m_views.CurrentView.OnEditChanged(false);
					}
					else
					{
						m_views.CurrentView.ExitEdit();
					}
				}
			}
			get
			{
				return m_views.CurrentView.m_editActive;
			}
		}

		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.EditDropDown", "Sets/returns whether a pop-up text window is used for editing large fields")]
		[Layout]
		[Localizable(true)]
		public bool EditDropDown
		{
			get
			{
				return m_editDropDown;
			}

			set
			{
				m_editDropDown = value;
			}
		}

		[C1Category("Display")]
		[DefaultValue(false)]
		[C1Description("C1TrueDBGrid.EmptyRows", "Enables/disables empty rows in an underpopulated grid")]
		[Layout]
		[Localizable(true)]
		public bool EmptyRows
		{
			get
			{
				return m_emptyRows;
			}

			set
			{
				// Only a change triggers a repaint.
				if (m_emptyRows != value)
				{
					m_emptyRows = value;
					Invalidate();
				}
			}
		}


		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.ErrorImage", "The image used for ErrorProvider")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor(typeof(ImageEditor), typeof(UITypeEditor))]
		public Image ErrorImage
		{
			get
			{
				return _errorImage;
			}
			set
			{
				_errorImage = value;
			}
		}

		[C1Category("Display")]
		[DefaultValue(false)]
		[C1Description("C1TrueDBGrid.ExtendRightColumn", "Returns the value of ExtendRightColumn for current split, or sets it for all splits")]
		[Layout]
		[Localizable(true)]
		public bool ExtendRightColumn
		{
			get
			{
				return m_views.CurrentView.m_extendRightCol;
			}

			set
			{
				// The value is written to every split, and the layout is recomputed before the
				// repaint.
				foreach (View v in m_splits)
					v.m_extendRightCol = value;

				m_views.OnSizeChanged();
				Invalidate();
			}
		}

		[C1Category("Behavior")]
		[DefaultValue(ExposeCellModeEnum.ScrollOnSelect)]
		[C1Description("C1TrueDBGrid.ExposeCellMode", "Controls scrolling behavior when rightmost visible cell is clicked")]
		[Layout]
		[Localizable(true)]
		public ExposeCellModeEnum ExposeCellMode
		{
			get
			{
				return m_exposeCellMode;
			}
			set
			{
				m_exposeCellMode = value;
			}
		}

		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("C1TrueDBGrid.FetchRowStyles", "Controls whether the FetchRowStyle event will be fired")]
		[Localizable(true)]
		public bool FetchRowStyles
		{
			get
			{
				return m_views.CurrentView.m_fetchRowStyle;
			}

			set
			{
				// FetchRowStyles and FetchFilterStyles both write every split and repaint; their
				// getters read only the current view.
				foreach (View view in m_splits)
					view.m_fetchRowStyle = value;

				Invalidate();
			}
		}

		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("C1TrueDBGrid.FetchFilterStyles", "Determines whether the FetchFilterStyle event should be fired.")]
		[Localizable(true)]
		public bool FetchFilterStyles
		{
			get
			{
				return m_views.CurrentView.FetchFilterStyles;
			}

			set
			{
				foreach (View view in m_splits)
					view.FetchFilterStyles = value;

				Invalidate();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[C1Description("C1TrueDBGrid.FilterActive", "Sets/returns whether editing in the filter bar")]
		public bool FilterActive
		{
			get
			{
				// FilterActive reads and writes only the focused split, unlike most properties
				// here.
				return FocusedSplit.FilterActive;
			}
			set
			{
				FocusedSplit.FilterActive = value;
			}
		}

		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.FilterBar", "Allow/Disallow filter bar for current split")]
		[Localizable(true)]
		public bool FilterBar
		{
			get
			{
				return FocusedSplit.FilterBar;
			}

			set
			{
				foreach (Split split in m_splits)
				{
					// Turning the filter bar off first ends filter editing in each split, then
					// hides the bar.
					if (!value)
						split.FilterActive = false;
					split.FilterBar = value;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[C1Description("C1TrueDBGrid.FirstRow", "Sets/returns row number of the first visible row")]
		public int FirstRow
		{
			get
			{
				// Reads the focused split's first row; the setter scrolls every split to the same
				// row.
				return FocusedSplit.FirstRow;
			}
			set
			{
				foreach (Split split in m_splits)
					split.FirstRow = value;
			}
		}
	}
}
