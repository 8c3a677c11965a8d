using System;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Windows.Forms.Design;
using System.Data;
using System.Windows.Forms;
using C1.Win.Themes.Shared;
using C1.Win.TrueDBGrid.BaseGrid;
using C1.Win.TrueDBGrid.Localization;

namespace C1.Win.TrueDBGrid
{
#region ** class C1TrueDBGrid
	public partial class C1TrueDBGrid : C1.Win.TrueDBGrid.BaseGrid.Frame, IC1ThemeControl
	{
		#region ** Overriden properties

		/// <summary>
		/// Indicates whether the floating editor mode 
		/// should be used while editing the cell contents.
		/// </summary>
		internal override bool IsFloatingEditorMode
		{
			get
			{
				return MarqueeStyle == MarqueeEnum.FloatingEditor;
			}
		}

		/// <summary>
		/// The currently applied filter condition (if any). 
		/// </summary>
		internal override string FilterCondition
		{
			get
			{
				// Only the first split's filter bar condition is used. With no splits there is
				// none.
				if (Splits.Count == 0)
				{
					return "";
				}
				else
				{
					return Splits[0].buildFilterCondition();
				}
			}
		}
		#endregion

		#region ISupportPrintInfo Members

		/// <summary>
		/// Gets the Print tree for the printing framework.
		/// </summary>
		/// <returns>Stream of the underlying print tree file.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.IO.Stream C1PrintableGetTree()
		{
			// false selects the print tree stream; C1PrintableGetTreeBinary passes true for the
			// binary form.
			return this.PrintInfo.PrintToStream(false);
		}

		/// <summary>
		/// Gets the Binary Print tree for the printing framework.
		/// </summary>
		/// <returns>Binary stream of the underlying print tree file.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.IO.Stream C1PrintableGetTreeBinary()
		{
			return this.PrintInfo.PrintToStream(true);
		}
		#endregion

		#region ** Md methods
		/// <summary>
		/// Returns the area of the split under the point: the column headers (including the frozen
		/// part) plus two rows, or three when the add-new row is allowed. Returns Rectangle.Empty
		/// when the point is outside every split.
		/// </summary>
		internal Rectangle GetHoverBounds(Point pt)
		{
			int splitIndex = SplitContaining(pt.X, pt.Y);
			if (splitIndex < 0)
				return Rectangle.Empty;
			Split s = Splits[splitIndex];
			Rectangle r;
			int rw;
			int numRows = AllowAddNew ? 3 : 2;

			r = s.m_headerRect;
			if (s.FrozenIndex > -1)
				r = Rectangle.Union(r, s._frozenHeaderRect);

			// In inverted and form views the rows run across, so rows add width and the height is
			// the total column extent. For example, with a row width of 80 and AllowAddNew set,
			// the width grows by 240.
			switch (DataView)
			{
				case DataViewEnum.Inverted:
				case DataViewEnum.Form:
					rw = ((InvertedView)s).getRowWidth(0);
					r.Width += rw * numRows;
					r.Height = ((InvertedView)s).m_colTotalWidth;
					break;

				default:
					// For example, with RowHeight 20 and AllowAddNew off, the height grows by 40,
					// plus the filter bar height when the filter bar is shown.
					r.Height += RowHeight * numRows;
					if (FilterBar)
						r.Height += s.m_filterRect.Height;
					break;
			}

			return r;
		}
		internal Rectangle GetGroupByHoverBounds()
		{
			// Rectangle.Empty unless the grid is in the GroupBy view.
			Rectangle ret = Rectangle.Empty;
			if (DataView == DataViewEnum.GroupBy)
				ret = GroupByRectangle;
			return ret;
		}

		/// <summary>
		/// Tries a data cell first, then a filter bar cell, then a column header. Returns the
		/// column index, or -1 when none is hit.
		/// </summary>
		internal int HitTestColumn(Split split, Point p)
		{
			int r = -1;
			int c = -1;
			Rectangle bounds = Rectangle.Empty;

			Rectangle clientrect = split.ClientRect;

			bool clicked = split.ClickedCell(p, out r, out c);

			if (!clicked && FilterBar)
				clicked = split._clickedFilterCell(p, out c);

			if (clicked || (c = split.PointInColHeader(p)) >= 0)
				return c;

			return -1;
		}

		/// <summary>
		/// Same extent as GetHoverBounds, but for one column and clipped to the split's client
		/// area. The filter bar only adds height in the normal view.
		/// </summary>
		internal Rectangle GetColumnRect(Split split, int col)
		{
			Rectangle rect = Rectangle.Empty;
			rect = split.ClientRect;

			int numRows = AllowAddNew ? 3 : 2;

			Rectangle r = split.GetColumnHeadingRect(col);
			switch (DataView)
			{
				case DataViewEnum.Inverted:
				case DataViewEnum.Form:
					r.Width += ((InvertedView)split).getRowWidth(0) * numRows;
					break;

				default:
					r.Height += RowHeight * numRows;
					if (FilterBar)
						r.Height += split.m_filterRect.Height;
					break;
			}

			rect.Intersect(r);

			return rect;
		}
		#endregion

		#region ** Misc

		#region ** Overridden private helper methods
		/// <summary>
		/// True when any split has an active filter.
		/// </summary>
		internal override bool IsFilterActive()
		{
			foreach (Split split in this.Splits)
				if (split.m_filterActive)
					return true;
			return false;
		}
		#endregion

		#region ** public update methods
		/// <summary>
		/// This is a plain flag, not a counter: a nested EndUpdate ends the update for the outer
		/// caller too. The vertical scrollbar is disabled while updating.
		/// </summary>
		internal void BeginUpdate()
		{
			_updating = true;
			VScrollBar.Control.Enabled = false;
		}

		internal void EndUpdate()
		{
			_updating = false;
			VScrollBar.Control.Enabled = true;
			// Repaints once at the end instead of once for each change made during the update.
			this.Refresh();
		}
		#endregion

		#region ** private update methods
		/// <summary>
		/// Clears every filter so that row indexes 0..getMaxRows cover the whole data source, and
		/// returns the applied table filter, the split filter and the current position for
		/// ResumeFilter. Returns false when clearing fails; the previous state has already been
		/// restored by then, so callers must not call ResumeFilter again.
		/// </summary>
		private bool SuspendFilter(out int storePos, 
			out string storeTableFilter, out string storeColumnFilter)
		{
			bool ret = true;
			storeTableFilter = this.AppliedFilterCondition;
			storeColumnFilter = this.FilterCondition;
			storePos = this.m_currencyManager != null ? m_currencyManager.Position : 0;
			try
			{
				// Filter events, layout and notifications are suspended before FilterData("") so
				// that clearing the filter stays internal. Each suspension is undone only by
				// ResumeFilter.
				SuspendFilterEvents();
				this.SuspendLayout();
				m_ignoreNotifications = true;
                FilterData("");
			}
			catch (Exception)
			{
				// This undoes the suspensions made above, including SuspendLayout and
				// SuspendFilterEvents, when FilterData throws.
				this.ResumeFilter(storePos, storeTableFilter, storeColumnFilter);
				ret = false;
			}
			finally
			{
				m_ignoreNotifications = false;
			}

			return ret;
		}

		/// <summary>
		/// Restores the state captured by SuspendFilter. The table filter is reapplied first, and
		/// the split filter second. The position is set after both filters, because filtering can
		/// move the current row.
		/// </summary>
		private void ResumeFilter(int oldPos, string oldTableFilter, string oldColumnFilter)
		{
			try
			{
				m_ignoreNotifications = true;
				if (oldTableFilter != "")
					this.FilterData(oldTableFilter);
				// The split filter is skipped when it is equal to, or contained in, the table
				// filter, so the same condition is not applied twice. It is also skipped when it
				// is empty.
				if (oldColumnFilter != oldTableFilter &&
					oldColumnFilter != "" &&
				   !(oldTableFilter.Contains(oldColumnFilter)))
					this.FilterData(oldColumnFilter);
			}
			finally
			{
				// ResumeLayout and ResumeFilterEvents sit in finally so that a failing filter
				// still leaves layout and events active.
				this.ResumeLayout();
				if (this.m_currencyManager != null)
					this.m_currencyManager.Position = oldPos;
				m_ignoreNotifications = false;
				ResumeFilterEvents();
			}
		}

		/// <summary>
		/// Removes a column's sort before the rows are walked by index, and reports the old
		/// direction through storeDirection. SuspendLayout is only called when a sort was removed.
		/// ResumeSort calls ResumeLayout, so it must only run when this method returned true, or
		/// the layout calls go out of balance.
		/// </summary>
		private bool SuspendSort(C1DataColumn dc, out SortDirEnum storeDirection)
		{
			storeDirection = dc.SortDirection;
			if (dc.SortDirection != SortDirEnum.None)
			{
				this.SuspendLayout();
				m_ignoreNotifications = true;
				dc.SortDirection = SortDirEnum.None;
				this.SortData(dc);
				m_ignoreNotifications = false;
				return true;
			}
			return false;
		}

		private void ResumeSort(C1DataColumn dc, SortDirEnum oldDirection)
		{
			m_ignoreNotifications = true;
			// Notifications stay ignored so that this re-sort is not reported to the host:
			// OnAfterSort skips AfterSort while the flag is set.
			dc.SortDirection = oldDirection;
			this.SortData(dc);
			this.ResumeLayout();
			m_ignoreNotifications = false;
		}

		/// <summary>
		/// Writes a bound expression column's value into every row. Filter and sort are taken off
		/// first so that index i reaches each record in source order. They are put back in reverse
		/// order: sort first, then filter. Nothing is evaluated when the filter cannot be cleared.
		/// </summary>
		private void EvaluateBoundColumn(string columnName)
		{
			if(IsExpressionSupported(BaseGrid.ExpressionType.Grid))
			{
                int storePos;
                string storeTableFilter, storeColumnFilter;

                if (SuspendFilter(out storePos, out storeTableFilter, out storeColumnFilter))
                {
                    C1DataColumn dc = Columns[columnName];
                    SortDirEnum storeDirection;
                    bool changedSort = SuspendSort(dc, out storeDirection);

                    int i = 0, iMax = this.getMaxRows();
                    while (i < iMax)
                    {
                        Evaluate(i++, columnName);
                    }

                    // The sort is restored only when SuspendSort changed it, which keeps
                    // SuspendLayout and ResumeLayout paired.
                    if (changedSort)
                        this.ResumeSort(dc, storeDirection);

                    this.ResumeFilter(storePos, storeTableFilter, storeColumnFilter);
                }
            }
        }

		/// <summary>
		/// Evaluates every expression column for one grid row.
		/// </summary>
		private void Evaluate(int gridRowIndex)
		{
			if (IsExpressionSupported(BaseGrid.ExpressionType.Grid) && UnboundCalcData != null)
			{
				// UnboundCalcData is indexed by grid row. It is rebuilt when the row lies past its
				// end, so that Rows[gridRowIndex] exists when the value is stored.
				if (UnboundCalcData != null && gridRowIndex >= UnboundCalcData.Rows.Count)
				{
					UpdateUnboundCalcData();
				}
				foreach (string col in ExpressionColumns)
				{
				Evaluate(gridRowIndex, col);
				}
			}
		}

		/// <summary>
		/// Uses the expression editor only through reflection: the current record becomes its
		/// ItemContext, and then its Evaluate(string) runs for the column. Returns null when grid
		/// expressions are unsupported or the editor has no ItemContext property.
		/// </summary>
		private object Evaluate(int gridRowIndex, string columnName)
		{
			if(IsExpressionSupported(BaseGrid.ExpressionType.Grid))
			{
				Object currentRecord = this[gridRowIndex];

				/* Sets the current record as ItemContext. */
				Type t = this.ExpressionEditors.GetType();
				PropertyInfo p = t.GetProperty("ItemContext");
				if (p != null)
				{
					p.SetValue(ExpressionEditors, currentRecord, null);
					Object ret = t.GetMethod("Evaluate", new Type[] { typeof(string) }).Invoke(ExpressionEditors, new object[] { columnName });

					// A column without a DataField is unbound, so its value lives only in
					// UnboundCalcData at the same row index. A bound column writes the result back
					// into the data source through the grid indexer.
					if (Columns[columnName].DataField.Length == 0)
					{
						/* Stores the evaluated vlue in calculated data source. */
						if (UnboundCalcData != null)
							this.UnboundCalcData.Rows[gridRowIndex][columnName] = ret;
					}
					else
					{
						this[gridRowIndex, columnName] = ret;
					}
					return ret;
				}
			}
			return null;
		}

		/// <summary>
		/// Computes a column's FooterValue. The footer editor's context is the one-row table of
		/// current footer values from FooterItemContext, so a footer expression can refer to the
		/// footer values of other columns.
		/// </summary>
		private void EvaluateFooter(C1DataColumn column)
		{
			if(IsExpressionSupported(BaseGrid.ExpressionType.Footer) && !string.IsNullOrEmpty(column.FooterExpression))
			{
				Type t = this.FooterExpressionEditors.GetType();
				PropertyInfo p = t.GetProperty("ItemContext");
				if(p != null)
				{
					p.SetValue(FooterExpressionEditors, FooterItemContext, null);
					MethodInfo m = t.GetMethod("Evaluate", new Type[] { typeof(string) });
					if (m != null)
					{
						String columnName = column.ColumnName;
						column.FooterValue = m.Invoke(FooterExpressionEditors, new object[] { columnName });
					}
				}
			}
		}

		/// <summary>
		/// Returns "" for any expression type other than Grid or Footer.
		/// </summary>
		internal String ChooseExpression(C1DataColumn column, BaseGrid.ExpressionType type)
		{
			switch (type)
			{
				case BaseGrid.ExpressionType.Grid:
					return column.Expression;
				case BaseGrid.ExpressionType.Footer:
					return column.FooterExpression;
				default:
					return "";
			}
		}

		/// <summary>
		/// Re-registers the expression of each column that has one of the given type. Grid uses
		/// IsExpressionColumn, and Footer uses a non-empty FooterExpression.
		/// </summary>
		private void UpdateExpressions(BaseGrid.ExpressionType type)
		{
			if (IsExpressionSupported(type))
			{
				foreach (C1DataColumn dc in Columns)
				{
					if ((type == BaseGrid.ExpressionType.Grid && dc.IsExpressionColumn) || (type == BaseGrid.ExpressionType.Footer && !string.IsNullOrEmpty(dc.FooterExpression)))
					{
						UpdateExpression(dc, type);
					}
				}
			}
		}

		/// <summary>
		/// Registers a column's expression with the editor collection for its type. The editor is
		/// attached on first use, and only when the column actually has an expression of that type.
		/// Throws ExpressionException when the column name is not valid.
		/// </summary>
		private void UpdateExpression(C1DataColumn column, BaseGrid.ExpressionType type)
		{
			if (ChooseExpressionCollection(type) == null)
			{
				if ((type == BaseGrid.ExpressionType.Grid && column.IsExpressionColumn) || (type == BaseGrid.ExpressionType.Footer && !string.IsNullOrEmpty(column.FooterExpression)))
				{
					this.AttachExpressionEditor(type);
				}
			}

			if (IsExpressionSupported(type))
			{
				Object exprCollection = ChooseExpressionCollection(type);
				Type t = exprCollection.GetType();
				MethodInfo m = t.GetMethod("Update");
				if(m != null)
				{
					String columnName = column.ColumnName;
					if (IsValidColumnName(columnName))
					{
						// An unbound column needs its slot in UnboundCalcData before the
						// expression is registered and evaluated.
						if (type == BaseGrid.ExpressionType.Grid && column.DataField.Length == 0)
						{
							this.UpdateUnboundCalcData(columnName, true);
						}

						if (type == BaseGrid.ExpressionType.Footer)
						{
							PropertyInfo p = t.GetProperty("ItemContext");
							// The data source becomes the footer context only when no context is
							// set yet; a context that is already there is left in place.
							if(p != null && p.GetValue(exprCollection, null) == null)
							{
								p.SetValue(exprCollection, this.DataSource, null);
							}
						}
						/* Updates the expressions. */
						m.Invoke(exprCollection, new object[] { columnName, ChooseExpression(column, type) });

						// A bound column gets its values only by being evaluated over all rows
						// here. Unbound values are computed per row later.
						if (type == BaseGrid.ExpressionType.Grid && column.DataField.Length != 0) {
							this.EvaluateBoundColumn(columnName);
						}

						Invalidate();
					}
					else
					{					
						throw new ExpressionException(Strings.NameOfExpressionColumnCannotBeEmpty);
					}
				}
			}
		}

		/// <summary>
		/// Attaches the grid expression editor when it is not yet supported and at least one
		/// display column in any split allows expression editing. It is attached once, after which
		/// the search stops.
		/// </summary>
		private void CheckGridExpressions()
		{
			if(!IsExpressionSupported(BaseGrid.ExpressionType.Grid))
			{
				foreach (Split s in Splits)
				{
					foreach (C1DisplayColumn c in s.DisplayColumns)
					{
						if(c.AllowExpressionEditing)
						{
							this.AttachExpressionEditor(BaseGrid.ExpressionType.Grid);
							this.UpdateExpressions(BaseGrid.ExpressionType.Grid);
							return;
						}
					}
				}
			}
			else
			{
				this.UpdateExpressions(BaseGrid.ExpressionType.Grid);
			}
		}

		/// <summary>
		/// Same as CheckGridExpressions for footers: the footer editor is attached only when some
		/// column has a footer expression.
		/// </summary>
		private void CheckFooterExpressions()
		{
			if(!IsExpressionSupported(BaseGrid.ExpressionType.Footer))
			{
				
				foreach(C1DataColumn c in this.Columns)
				{
					if(!string.IsNullOrEmpty(c.FooterExpression))
					{
						this.AttachExpressionEditor(BaseGrid.ExpressionType.Footer);
						this.UpdateExpressions(BaseGrid.ExpressionType.Footer);
						return;
					}
				}
			}
			else
			{
				this.UpdateExpressions(BaseGrid.ExpressionType.Footer);
			}
		}

		internal override void CheckExpressions()
		{
			CheckGridExpressions();
			CheckFooterExpressions();
		}

		/// <summary>
		/// A new one-row DataTable is built on each read, with one column per grid column. Each
		/// cell holds the computed FooterValue, or FooterText when no value has been computed.
		/// Columns.Add(name) creates string columns, and two grid columns with the same ColumnName
		/// would make Add throw.
		/// </summary>
		internal override object FooterItemContext
		{
			get 
			{
				DataTable dataTable = new DataTable();
				foreach (C1DataColumn c in this.Columns)
				{
					dataTable.Columns.Add(c.ColumnName);
				}
				dataTable.Rows.Add(dataTable.NewRow());
				foreach (C1DataColumn c in this.Columns)
				{
					dataTable.Rows[0][c.ColumnName] = 
						c.FooterValue != null ? c.FooterValue : c.FooterText;
				}
				return dataTable.Rows[0];
			}
		}

		internal override void OnDataColumnExpressionChanged(object sender, DataColumnEventArgs e)
		{
			base.OnDataColumnExpressionChanged(sender, e);
			C1DataColumn dc = (C1DataColumn)sender;
			UpdateExpression(dc, BaseGrid.ExpressionType.Grid);
		}

		internal override void OnDataColumnFooterExpressionChanged(object sender, DataColumnEventArgs e)
		{
			base.OnDataColumnFooterExpressionChanged(sender, e);
			C1DataColumn dc = (C1DataColumn)sender;
			// An empty footer expression removes the column's footer editor instead of evaluating
			// it.
			if (!string.IsNullOrEmpty(dc.FooterExpression))
			{
				UpdateExpression(dc, BaseGrid.ExpressionType.Footer);
				EvaluateFooter(dc);
			}
			else
			{
				RemoveExpressionEditor(dc.ColumnName, BaseGrid.ExpressionType.Footer);
			}
		}

		internal override void OpenExpressionEditorForm(C1DataColumn col)
		{
			if (IsExpressionSupported(BaseGrid.ExpressionType.Grid))
			{
				MethodInfo m = this.ExpressionEditors.GetType().GetMethod("OpenExpressionEditorForm");
				if(m != null)
				{
					C1DataColumn dc = col;
					String columnName = dc.ColumnName;
					if (IsValidColumnName(columnName))
					{
						// An unbound column is registered first when UnboundCalcData has no column
						// for it yet, so the editor can evaluate it.
						if(col.DataField.Length == 0)
						{
							if (UnboundCalcData == null || !UnboundCalcData.Columns.Contains(columnName))
							{
								UpdateExpression(dc, BaseGrid.ExpressionType.Grid);
							}
						}
						String format = String.Format("Edit Expression of the {0} column", columnName);
						Point lastPointOfMouse = new Point(Cursor.Position.X, Cursor.Position.Y);
						String ret = (String)m.Invoke(ExpressionEditors, new Object[] { columnName, format, false, lastPointOfMouse });
						// A null result from the dialog is stored as "", which clears the column's
						// expression.
						col.Expression = ret != null ? ret : "";
					}
					else
					{
						throw new ExpressionException(Strings.NameOfExpressionColumnCannotBeEmpty);
					}
				}
			}
		}

		private void ExpressionEditorThemeChanged(object theme)
		{
			if (IsExpressionSupported(BaseGrid.ExpressionType.Grid))
			{
				MethodInfo m = ExpressionEditors.GetType().GetMethod("ThemeChanged");
				if (m != null)
				{
					m.Invoke(ExpressionEditors, new Object[] { theme });
				}
			}
		}
		#endregion
		#endregion

		#region ** Events

		/// <summary>
		/// Occurs whenever the first visible row changes.
		/// </summary>
		protected override void OnFirstRowChange(SplitEventArgs e)
		{
			if (FirstRowChange != null) FirstRowChange(this, e);
        }

		/// <summary>
		/// Occurs whenever the left column changes.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.LeftColChange", "Occurs whenever the left column changes.")]
		public event SplitEventHandler LeftColChange;
		/// <summary>
		/// Raises the <see cref="LeftColChange"/> event.
		/// </summary>
		/// <param name="e">A <see cref="SplitEventArgs"/> that contains the event data.</param>
		protected override void OnLeftColChange(SplitEventArgs e)
		{
			if (LeftColChange != null) LeftColChange(this, e);
		}

		/// <summary>
		/// Occurs whenever a cell is about to be rendered and whose C1DataColumn.NumberFormat
		/// property has been set to FormatText Event.
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.FormatText", "Occurs whenever a cell is about to be rendered and whose C1DataColumn.NumberFormat property has been set to FormatText Event.")]
		public event FormatTextEventHandler FormatText;
		/// <summary>
		/// Raises the <see cref="FormatText"/> event.
		/// </summary>
		/// <param name="e">A <see cref="FormatTextEventArgs"/> that contains the event data.</param>
		protected override void OnFormatText(FormatTextEventArgs e)
		{
			if (FormatText != null) FormatText(this, e);
		}

		/// <summary>
		/// Occurs whenever a button is clicked in a cell.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.ButtonClick", "Occurs whenever a button is clicked in a cell.")]
		public event ColEventHandler ButtonClick;
		/// <summary>
		/// Raises the <see cref="ButtonClick"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ColEventArgs"/> that contains the event data.</param>
		protected override void OnButtonClick(ColEventArgs e)
		{
			if (ButtonClick != null) ButtonClick(this, e);
		}

		/// <summary>
		/// Occurs whenever a selection has been made to the built-in combo or TrueDBDropdown.
		/// </summary>
		[Obsolete("Use ComboSelected event")]
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.ComboSelect", "Occurs whenever a selection has been made to the built-in combo or TrueDBDropdown.")]
		public event ColEventHandler ComboSelect;
		/// <summary>
		/// Raises the <see cref="ComboSelect"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ColEventArgs"/> that contains the event data.</param>
		[Obsolete("Use OnComboSelected method")]
		protected override void OnComboSelect(ColEventArgs e)
		{
			if (ComboSelect != null) ComboSelect(this, e);
		}

		/// <summary>
		/// Occurs whenever a selection has been made to the built-in combo or TrueDBDropdown.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.ComboSelected", "Occurs whenever a selection has been made to the built-in combo or TrueDBDropdown.")]
		public event ComboEventHandler ComboSelected;
		/// <summary>
		/// Raises the <see cref="ComboSelected"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ComboEventArgs"/> that contains the event data.</param>
		protected override void OnComboSelected(ComboEventArgs e)
		{
			if (ComboSelected != null) ComboSelected(this, e);
		}

		/// <summary>
		/// Occurs whenever a user attempts to enter invalid data into a 
		/// column that is using valueitems.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.ValueItemError", "Occurs whenever a user attempts to enter invalid data into a column that is using valueitems.")]
		public event ColEventHandler ValueItemError;
		/// <summary>
		/// Raises the <see cref="ValueItemError"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ColEventArgs"/> that contains the event data.</param>
		protected override void OnValueItemError(ColEventArgs e)
		{
			if (ValueItemError != null) ValueItemError(this, e);
		}

		/// <summary>
		/// Occurs whenever a cell is to be rendered and the C1DisplayColumn.FetchStyle is true.
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.FetchCellStyle", "Occurs whenever a cell is to be rendered and the C1DisplayColumn.FetchStyle is true.")]
		public event FetchCellStyleEventHandler FetchCellStyle;
		/// <summary>
		/// Raises the <see cref="FetchCellStyle"/> event.
		/// </summary>
		/// <param name="e">A <see cref="FetchCellStyleEventArgs"/> that contains the event data.</param>
		protected override void OnFetchCellStyle(FetchCellStyleEventArgs e)
		{
			if (FetchCellStyle != null) FetchCellStyle(this, e);
		}

		/// <summary>
		/// Occurs whenever a grouped cell that contains an aggregate is to be rendered and
		/// C1DisplayColumn.FetchStyle is true.
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.FetchGroupCellStyle", "Occurs whenever a grouped cell that contains an aggregate is to be rendered and C1DisplayColumn.FetchStyle is true.")]
		public event FetchCellStyleEventHandler FetchGroupCellStyle;
		/// <summary>
		/// Raises the <see cref="FetchGroupCellStyle"/> event.
		/// </summary>
		/// <param name="e">A <see cref="FetchCellStyleEventArgs"/> that contains the event data.</param>
		protected override void OnFetchGroupCellStyle(FetchCellStyleEventArgs e)
		{
			if (FetchGroupCellStyle != null) FetchGroupCellStyle(this, e);
		}

		/// <summary>
		/// Occurs when the BorderColor property has changed.
		/// </summary>
		[C1Description("C1TrueDBGrid.BorderColorChanged", "Occurs when the BorderColor property has changed.")]
		[C1Category("Property Changed")]
		public new event EventHandler BorderColorChanged;
		/// <summary>
		/// Raises the <see cref="BorderColorChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnBorderColorChanged(EventArgs e)
		{
			if (BorderColorChanged != null) BorderColorChanged(this, e);
		}

		/// <summary>
		/// Occurs whenever the grid renders a row and the FetchRowStyles property has been set.
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.FetchRowStyle", "Occurs whenever the grid renders a row and the FetchRowStyles property has been set.")]
		public event FetchRowStyleEventHandler FetchRowStyle;
		/// <summary>
		/// Raises the <see cref="FetchRowStyle"/> event.
		/// </summary>
		/// <param name="e">A <see cref="FetchRowStyleEventArgs"/> that contains the event data.</param>
		protected override void OnFetchRowStyle(FetchRowStyleEventArgs e)
		{
			if (FetchRowStyle != null) FetchRowStyle(this, e);
		}

		/// <summary>
		/// Occurs whenever the grid renders a filter bar and the FetchFilterStyles property has been set.
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.FetchFilterStyle", "Occurs whenever the grid renders a filter bar and the FetchFilterStyles property has been set.")]
		public event EventHandler<FetchFilterStyleEventArgs> FetchFilterStyle;
		/// <summary>
		/// Raises the <see cref="FetchFilterStyle"/> event.
		/// </summary>
		/// <param name="e">A <see cref="FetchFilterStyleEventArgs"/> that contains the event data.</param>
		protected override void OnFetchFilterStyle(FetchFilterStyleEventArgs e)
		{
			if (FetchFilterStyle != null) FetchFilterStyle(this, e);
		}

		/// <summary>
		/// Occurs whenever an AddNew operation has been initiated.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.OnAddNew", "Occurs whenever an AddNew operation has been initiated.")]
		public new event EventHandler OnAddNew;
		/// <summary>
		/// Raises the <see cref="OnAddNew"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void On_AddNew(EventArgs e)
		{
			if (OnAddNew != null) OnAddNew(this, e);
		}

		/// <summary>
		/// Occurs whenever the user has finished moving a column.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.ColMove", "Occurs whenever the user has finished moving a column.")]
		public event ColMoveEventHandler ColMove;
		/// <summary>
		/// Raises the <see cref="ColMove"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ColMoveEventArgs"/> that contains the event data.</param>
		protected override void OnColMove(ColMoveEventArgs e)
		{
			if (ColMove != null) ColMove(this, e);
		}

		/// <summary>
		/// Occurs when the grid needs to display CellTips.
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.FetchCellTips", "Occurs when the grid needs to display CellTips.")]
		public event FetchCellTipsEventHandler FetchCellTips;
		/// <summary>
		/// Raises the <see cref="FetchCellTips"/> event.
		/// </summary>
		/// <param name="e">A <see cref="FetchCellTipsEventArgs"/> that contains the event data.</param>
		protected override void OnFetchCellTips(FetchCellTipsEventArgs e)
		{
			if (FetchCellTips != null) FetchCellTips(this, e);
		}

		/// <summary>
		/// Occurs after the grid has been initialized.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.OnInit", "Occurs after the grid has been initialized.")]
		public new event EventHandler OnInit;
		/// <summary>
		/// Raises the <see cref="OnInit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void On_Init(EventArgs e)
		{
			if (OnInit != null) OnInit(this, e);
		}

		/// <summary>
		/// Occurs whenever the datasource changes.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1TrueDBGrid.DataSourceChanged", "Occurs whenever the datasource changes.")]
		public new event EventHandler DataSourceChanged;
		/// <summary>
		/// Raises the <see cref="DataSourceChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnDataSourceChanged(EventArgs e)
		{
			// Cached unbound values belong to the previous source's rows, so they are cleared
			// before the grid expressions are re-registered. Expressions are refreshed before the
			// host's DataSourceChanged handlers run.
			if (UpdateExpressionSource(ExpressionType.Grid))
			{
				if (UnboundCalcData != null)
				{
					UnboundCalcData.Clear();
				}
				UpdateExpressions(ExpressionType.Grid);
			}

			if (UpdateExpressionSource(ExpressionType.Footer))
			{
				UpdateExpressions(ExpressionType.Footer);
			}

			if (DataSourceChanged != null) DataSourceChanged(this, e);
		}

		/// <summary>
		/// Occurs whenever a hierarchical row is collapsed.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.Collapse", "Occurs whenever a hierarchical row is collapsed.")]
		public event BandEventHandler Collapse;
		/// <summary>
		/// Raises the <see cref="Collapse"/> event.
		/// </summary>
		/// <param name="e">A <see cref="BandEventArgs"/> that contains the event data.</param>
		protected override void OnCollapse(BandEventArgs e)
		{
			if (Collapse != null) Collapse(this, e);
		}

		/// <summary>
		/// Occurs whenever a hierarchical row is expanded.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.Expand", "Occurs whenever a hierarchical row is expanded.")]
		public event BandEventHandler Expand;
		/// <summary>
		/// Raises the <see cref="Expand"/> event.
		/// </summary>
		/// <param name="e">A <see cref="BandEventArgs"/> that contains the event data.</param>
		protected override void OnExpand(BandEventArgs e)
		{
			if (Expand != null) Expand(this, e);
		}

		/// <summary>
		/// Occurs whenever a column is moved into or out of the grouping area.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.GroupColMove", "Occurs whenever a column is moved into or out of the grouping area.")]
		public event GroupColMoveEventHandler GroupColMove;
		/// <summary>
		/// Raises the <see cref="GroupColMove"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GroupColMoveEventArgs"/> that contains the event data.</param>
		protected override void OnGroupColMove(GroupColMoveEventArgs e)
		{
			if (GroupColMove != null) GroupColMove(this, e);
		}

		/// <summary>
		/// Occurs when the GroupInfo.HeaderText property is set to custom.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1TrueDBGrid.GroupText", "Occurs when the GroupInfo.HeaderText property is set to custom.")]
		public event GroupTextEventHandler GroupText;
		/// <summary>
		/// Raises the <see cref="GroupText"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GroupTextEventArgs"/> that contains the event data.</param>
		protected override void OnGroupText(GroupTextEventArgs e)
		{
			if (GroupText != null) GroupText(this, e);
		}

		/// <summary>
		/// Occurs when the C1DataColumn.Aggregate is set to Custom for a grouped row.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1TrueDBGrid.GroupAggregate", "Occurs when the C1DataColumn.Aggregate is set to Custom for a grouped row.")]
		public event GroupTextEventHandler GroupAggregate;
		/// <summary>
		/// Raises the <see cref="GroupAggregate"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GroupTextEventArgs"/> that contains the event data.</param>
		protected override void OnGroupAggregate(GroupTextEventArgs e)
		{
			if (GroupAggregate != null) GroupAggregate(this, e);
		}

		/// <summary>
		/// Occurs whenever a column in the grouping area is clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.GroupHeadClick", "Occurs whenever a column in the grouping area is clicked.")]
		public event GroupColEventHandler GroupHeadClick;
		/// <summary>
		/// Raises the <see cref="GroupHeadClick"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GroupColEventArgs"/> that contains the event data.</param>
		protected override void OnGroupHeadClick(GroupColEventArgs e)
		{
			if (GroupHeadClick != null) GroupHeadClick(this, e);
		}

		/// <summary>
		/// Occurs whenever a row is being grouped and a custom interval
		/// has been specified.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.GroupInterval", "Occurs whenever a row is being grouped and a custom interval has been specified.")]
		public event GroupIntervalEventHandler GroupInterval;
		/// <summary>
		/// Raises the <see cref="GroupInterval"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GroupIntervalEventArgs"/> that contains the event data.</param>
		protected override void OnGroupInterval(GroupIntervalEventArgs e)
		{
			if (GroupInterval != null) GroupInterval(this, e);
		}

		/// <summary>
		/// Occurs whenever the grid has focus and the scrollbar thumb is moved using the mouse.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.FetchScrollTips", "Occurs whenever the grid has focus and the scrollbar thumb is moved using the mouse.")]
		public event FetchScrollTipsEventHandler FetchScrollTips;
		/// <summary>
		/// Raises the <see cref="FetchScrollTips"/> event.
		/// </summary>
		/// <param name="e">A <see cref="FetchScrollTipsEventArgs"/> that contains the event data.</param>
		protected override void OnFetchScrollTips(FetchScrollTipsEventArgs e)
		{
			if (FetchScrollTips != null) FetchScrollTips(this, e);
		}

		/// <summary>
		/// Occurs when the contents of a cell in the filterbar changes.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.FilterChange", "Occurs when the contents of a cell in the filterbar changes.")]
		public event EventHandler FilterChange;
		/// <summary>
		/// Raises the <see cref="FilterChange"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnFilterChange(EventArgs e)
		{
			if (FilterChange != null) FilterChange(this, e);
		}

		/// <summary>
		/// Occurs when a button is clicked in the filterbar.
		/// </summary>
		[C1Description("C1TrueDBGrid.FilterButtonClick", "Occurs when a button is clicked in the filterbar.")]
		public event ColEventHandler FilterButtonClick;
		/// <summary>
		/// Raises the <see cref="FilterButtonClick"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ColEventArgs"/> that contains the event data.</param>
		protected override void OnFilterButtonClick(ColEventArgs e)
		{
			if (FilterButtonClick != null) FilterButtonClick(this, e);
		}

		/// <summary>
		/// Occurs when the user attempts to open a child grid.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.BeforeOpen", "Occurs when the user attempts to open a child grid.")]
		public event CancelEventHandler BeforeOpen;
		/// <summary>
		/// Raises the <see cref="BeforeOpen"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected override void OnBeforeOpen(CancelEventArgs e)
		{
			if (BeforeOpen != null) BeforeOpen(this, e);
		}

		/// <summary>
		/// Occurs when the user attempts to close a child grid.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.BeforeClose", "Occurs when the user attempts to close a child grid.")]
		public event CancelEventHandler BeforeClose;
		/// <summary>
		/// Raises the <see cref="BeforeClose"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected override void OnBeforeClose(CancelEventArgs e)
		{
			if (BeforeClose != null) BeforeClose(this, e);
		}

		/// <summary>
		/// Occurs when the user drags a column into the grouping area.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.Sort", "Occurs when the user drags a column into the grouping area.")]
		public event FilterEventHandler Sort;
		/// <summary>
		/// Raises the <see cref="Sort"/> event.
		/// </summary>
		/// <param name="e">A <see cref="FilterEventArgs"/> that contains the event data.</param>
		protected override void OnSort(FilterEventArgs e)
		{
			if (Sort != null) Sort(this, e);
		}

		/// <summary>
		/// Occurs when the user types in the filterbar and 
		/// the BaseGrid.Frame.AllowFilter property is false.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.Filter", "Occurs when the user types in the filterbar and the BaseGrid.Frame.AllowFilter property is false.")]
		public event FilterEventHandler Filter;
		/// <summary>
		/// Raises the <see cref="Filter"/> event.
		/// </summary>
		/// <param name="e">A <see cref="FilterEventArgs"/> that contains the event data.</param>
		protected override void OnFilter(FilterEventArgs e)
		{
			if (Filter != null) Filter(this, e);
		}

		/// <summary>
		/// Occurs after the datasource has been filtered.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.AfterFilter", "Occurs after the datasource has been filtered.")]
		public event FilterEventHandler AfterFilter;
		/// <summary>
		/// Raises the <see cref="AfterFilter"/> event.
		/// </summary>
		/// <param name="e">A <see cref="FilterEventArgs"/> that contains the event data.</param>
		protected override void OnAfterFilter(FilterEventArgs e)
		{
			// Filtering changes which record sits at each grid row index, so unbound calculated
			// values, which are stored by row index, are dropped.
			this.ClearUnboundCalcData();
			if (AfterFilter != null)
				AfterFilter(this, e);
		}

		/// <summary>
		/// Occurs after a column has been sorted.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.AfterSort", "Occurs after a column has been sorted.")]
		public event FilterEventHandler AfterSort;
		/// <summary>
		/// Raises the <see cref="AfterSort"/> event.
		/// </summary>
		/// <param name="e">A <see cref="FilterEventArgs"/> that contains the event data.</param>
		protected override void OnAfterSort(FilterEventArgs e)
		{
			// Sorting reorders rows, so calculated values and cached styles are cleared even for
			// internal sorts. Only the AfterSort event is held back during them.
			this.ClearUnboundCalcData();
			foreach (Split s in m_splits)
			{
				s.ClearCachedStyles();
			}
			if (!m_ignoreNotifications && AfterSort != null)
				AfterSort(this, e);
		}

		/// <summary>
		/// Occurs whenever an exception is thrown during end user interaction.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.Error", "Occurs whenever an exception is thrown during end user interaction.")]
		public event ErrorEventHandler Error;
		/// <summary>
		/// Raises the <see cref="Error"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ErrorEventArgs"/> that contains the event data.</param>
		protected override void OnError(ErrorEventArgs e)
		{
			// One-shot switch: the exception is rethrown to the caller instead of raising Error.
			// The flag is reset first, so later errors take the normal path.
			if ( m_throwException )
			{
				m_throwException = false;
				throw e.Exception;
			}
			if (Error != null) 
				Error(this, e);
			// When no handler marks the error as handled, it is shown to the user in a message
			// box.
			if (!e.Handled)
			{
				MessageBox.Show(e.Exception.Message, "C1TrueDBGrid", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Occurs before creating value editor of condition filter.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.CustomizeFilterEditor", "Occurs before creating value editor of condition filter.")]
		public event CustomizeFilterEditorEventHandler CustomizeFilterEditor;

		/// <summary>
		/// Raises the <see cref="CustomizeFilterEditor"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CustomizeFilterEditorEventArgs"/> 
		/// that contains the event data.</param>
		protected override void OnCustomizeFilterEditor(
			CustomizeFilterEditorEventArgs e)
		{
			if (CustomizeFilterEditor != null)
				CustomizeFilterEditor(this, e);
		}
		#endregion
	}
#endregion
}
