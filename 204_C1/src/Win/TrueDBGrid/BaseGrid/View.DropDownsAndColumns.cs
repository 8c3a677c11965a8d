/*
 * Partial View code that opens and closes the current cell's dropdown, adds and removes display
 * columns while keeping the current column in range, tracks frozen columns, and forwards data
 * reads and writes to the owning grid. It also implements IGridBase so a filter editor can ask for
 * columns, culture, theme, fonts and the unique values of a column. Those values are built from
 * lists that derived views fill through virtual hooks. ShowCombo resets m_comboJustHidden, and
 * HideCombo clears m_comboVisible and sets m_comboJustHidden. FlatModeHelper remembers which
 * header, footer, selector or cell area is highlighted under the mouse and repaints it once the
 * mouse leaves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Globalization;
using System.Text.RegularExpressions;

using C1.Win.TrueDBGrid;
using C1.Win.TrueDBGrid.Util;
using C1.Util.Licensing;
using C1.Win.TrueDBGrid.Util.Localization;

namespace C1.Win.TrueDBGrid.BaseGrid
{
	public partial class View : IDisposable, IDropDownConsumer, IGridBase
	{
		#region Member Fields
		private delegate void AutoScrollCallback();

		#endregion Member Fields

		#region dropdown methods
		/// <summary>
		/// Does nothing in the designer. If CreateInternalDropdown returns true, the column's
		/// internal dropdown is sized and styled to match the cell. Otherwise the column's assigned
		/// DropDown is used as it is. Either way the dropdown is handed to BeginComboEdit, and
		/// openDropDown decides whether it opens right away.
		/// </summary>
		internal void ShowCombo(bool openDropDown = true)
        {
            if (m_owner.m_bDesigner)
                return;

            // Cleared here and set again by HideCombo, so the flag only means "just hidden" until
            // the next show.
            m_comboJustHidden = false;

            C1DisplayColumn c = m_columns[m_currentColumn];
            C1DataColumn dc = c.m_dataCol;

            if (CreateInternalDropdown())
            {
                C1TrueDBDropdown drop = dc.m_internalDropDown;

                var theme = m_owner as C1TrueDBGrid;

                drop?.ThemeChanged(theme.Theme);

                drop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

                // Synchronize sytle
                drop.m_views.CurrentView.m_columns[0].Style.Font = c.Style.Font;
                // Row height comes from the column's style, so the list rows match the cell font
                // set on the line above.
                drop.RowHeight    = m_owner.GetRowHeight(c.Style);

                // For dynamically change the style ...
                if (c.ScaleDropDownHeight)
                {
                    // Integer division caps the list at half the grid height. With a grid 400 high
                    // and rows 20 high, gridsize is 10. Four filter values give 4 rows, and 25
                    // filter values still give 10.
                    int gridsize = m_owner.Height / 2 / drop.RowHeight;
                    int rows = gridsize;
                    if (dc._filterVals != null)
                        rows = dc._filterVals.Length;
                    drop.m_DisplayRows = Math.Min(rows, gridsize);
                }
                // When the column has value items, they get the final say on how many rows are
                // shown, starting from the row count chosen above.
                if (dc.ValueItems.Values.Count > 0)
                    drop.m_DisplayRows = dc.ValueItems.GetComboBoxDisplayRows(drop.m_DisplayRows);

                Rectangle r = GetComboRect();

                // The single column is auto-sized first so the dropdown is never narrower than its
                // content. A 120 wide cell with 150 wide content gives a width of 150.
                drop.m_views.CurrentView.AutoSizeCol(drop.m_views.CurrentView.m_columns[0]);
                drop.Width = Math.Max(r.Width, drop.m_views.CurrentView.m_columns[0].Width);

                drop.RowDivider.Style = LineStyleEnum.None;
				drop.ColumnHeaders = false;
				// With no headers and no row dividers, the height is exactly the visible row count
				// times the row height.
				drop.Height = drop.RowHeight * drop.m_DisplayRows;
                // Multi-select needs both an active filter and the column's FilterMultiSelect
                // flag.
                bool multiSelect = IsFilterActive() ? dc.FilterMultiSelect : false;
                drop.SetMultiselect(multiSelect);
                drop.m_splits[0].HScrollBar.Style = ScrollBarStyleEnum.None;

                // This receives the column's FilterMultiSelect flag even when multi-select was
                // switched off above.
                InitDropDisplayColumns(drop, dc.FilterMultiSelect);

                BeginComboEdit(drop, openDropDown);

                // When the selected item lies at or below the last visible row, the scroll bar is
                // moved by item index times row height. Item 12 with 20 high rows scrolls to 240.
                if (drop.m_CurrentItem > 0)
                    if (drop.m_splits[0].Rows.Count > 0)
                        if (drop.m_CurrentItem >= drop.m_DisplayRows)
                        {
                            drop.m_splits[0].VScrollBar.Value = drop._rowHeight * drop.m_CurrentItem;
                        }
            }
            else
            {
                // For a user-assigned dropdown, only the font is synchronized, and only when the
                // column style asks for it.
                if (dc.DropDown != null)
                {
                    if (dc._colStyleInfo._useColumnStyleDrop)
                        dc.DropDown.Font = c.Style.Font;

                    BeginComboEdit(dc.DropDown, openDropDown);
                }
            }

            return;
        }

        /// <summary>
        /// Closes the popup form only while it is visible, passing whether the editor was modified
        /// and whether Enter closed it. Afterwards the dropdown is always reparented to the form.
        /// </summary>
        internal void CloseDropDown(bool enterPressed = false)
        {
            if (m_owner.DropDownForm.Visible)
            {
                Form form = m_owner.FindForm();
                m_owner.DropDownForm.ClosePopup(form, this.EditorModified, enterPressed);
            }

            var drop = getDropDown();
            if (drop != null)
                drop.Parent = m_owner.FindForm();    // don't let already-closed drop's parent be our form
        }

        /// <summary>
        /// Hides an open combo once the current cell can no longer be edited.
        /// </summary>
        private void MaybeHideCombo()
        {
            if (!CanEdit() && m_comboVisible)
                HideCombo(false);
        }

        /// <summary>
        /// Picks the same dropdown ShowCombo would have used: internal first, then the column's
        /// DropDown. The flags at the end are updated even when no combo was visible.
        /// </summary>
        internal void HideCombo(bool enterPressed = false)
        {
            if (m_comboVisible)
            {
                C1TrueDBDropdown drop = null;
                C1DataColumn dc = m_columns[m_currentColumn].m_dataCol;


                if (HasInternalCombo())
                {
                    drop = dc.m_internalDropDown;

                }
                else if (dc.DropDown != null)
                {
                    drop = dc.DropDown;
                }


                if (drop != null)
                {
                    CloseDropDown(enterPressed);

                    // Focus goes back to the cell editor so typing continues in the cell after the
                    // list closes.
                    if (m_editActive)
                        m_editor.Focus();
                    
                    // Only a user-assigned dropdown is reparented here. The internal one is left
                    // as it is.
                    if (!HasInternalCombo())
                        drop.Parent = m_owner.FindForm();    // don't let already-closed drop's parent be our form
                }
            }

            m_comboVisible = false;
            m_comboJustHidden = true;
        }
        #endregion

        #region Column Methods

        /// <summary>
        /// Exceptions are swallowed, so a failed removal leaves the view as it was when the error
        /// occurred.
        /// </summary>
        internal void _removeCol(C1DataColumn dc)
        {
            try
            {
                int pos = m_columns.IndexOf(dc);
                if (pos != -1)
                {
                    int prev = -1;
                    // Removing the current column when it is also the last one would leave the
                    // current index past the end. The current column is moved first to
                    // PrevColumn(pos - 1), clamped to 0.
                    if (pos == m_currentColumn && pos == m_columns.Count - 1)
                    {
                        prev = PrevColumn(pos - 1);
                        SetCurrentColumn(Math.Max(0, prev), true);
                    }

                    C1DisplayColumn c = m_columns[pos];
                    m_columns.RemoveAt(pos);
                    c.Dispose();

                    // A second clamp covers any other case where the current index now points past
                    // the shortened collection.
                    if (m_currentColumn > (m_columns.Count - 1))
                        SetCurrentColumn(Math.Max(0, PrevColumn(m_currentColumn - 1)), true);

                    // Layout, the rightmost visible column and the whole client area are
                    // recomputed because every column to the right has shifted left.
                    OnSize(false);

                    AdjustRightCol(GetRightCol(false));
                    Invalidate(m_clientRect);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Virtual hook so derived views can add their own bookkeeping around the removal.
        /// </summary>
        protected internal virtual void RemoveCol(C1DataColumn dc)
        {
            _removeCol(dc);
        }

        /// <summary>
        /// Wraps the data column in a new display column and appends it at the end. Its visibility
        /// is changed only in design mode.
        /// </summary>
        internal C1DisplayColumn AddColInternal(C1DataColumn dc)
        {
            C1DisplayColumn c = CreateDisplayColumn(dc);

            m_columns.Add(c);

            if (DesignMode)
            {
                //in design mode, unlike runtime, we always show the columns, stock column editor can
                //decide if it's needed
                c.setVisible(true);
            }
            return c;
        }

        protected internal virtual void AddCol(C1DataColumn dc)
        {
            AddColInternal(dc);
        }
        #endregion Column Methods

        /// <summary>
        /// The base view exports every cell, and derived views may exclude some.
        /// </summary>
        internal virtual bool ShouldExport(int row, int col)
		{
			return true;
		}

		#region Group Methods
		/// <summary>
		/// Expands a group row. Expanding a group row, expands with child rows explicit or implicit (groupped rows)
		/// </summary>
		/// <param name="row">Specification of the grid relative row.</param>
		public virtual void ExpandGroupRow(int row, bool expandSubRows = false)
		{
			// derived classes override this
		}

		/// <summary>
		/// Collapses a group row, with child rows explicit or implicit (groupped rows)
		/// </summary>
		/// <param name="row">Specification of the grid relative row.</param>
		public virtual void CollapseGroupRow(int row)
		{
			// derived classes must override this
		}

		/// <summary>
		/// Empty hooks for hierarchical and grouped views. The base view has no groups or child
		/// rows.
		/// </summary>
		public virtual void CollapseHierarchicalRow(int band, int row)
		{
		}

		public virtual void ExpandHierarchicalRow(int band, int row)
		{
		}

		protected internal virtual void UpdateGroupList(C1DisplayColumnCollection groupings)
		{
			// derived classes override this and compare their internal groups against the
			// provided grouplist as well as update their local data to reflect the current grouplist
		}

		protected internal virtual void ClearGroupList()
		{
			// derived classes override this and remove their internal groups
		}

		#endregion
		
		#region Errors & Tooltips
		/// <summary>
		/// Error state lives on the owner, and the view only forwards the query.
		/// </summary>
		protected internal virtual bool HasRowError(int row)
		{
			return m_owner.hasRowError(row);
		}
		protected internal virtual bool HasColError(int row, C1DataColumn dc)
		{
			return m_owner.hasColError(row, dc);
		}
		#endregion
		/// <summary>
		/// True only when the owner uses system flat mode and XP theming is available.
		/// </summary>
		internal bool XpTheme
		{
			get 
			{
			return (m_owner.m_flatMode == FlatModeEnum.System && C1.Win.TrueDBGrid.Util.C1XpTheme.Available);
		}
		}

        internal C1.Win.TrueDBGrid.Util.ColumnIndicator ColMoveIndicator
        {
            get { return m_owner._colMoveIndicator; }
        }

        /// <summary>
        /// Sums width plus divider width for every visible column from 0 through FrozenIndex. The
        /// left start offset is added only when at least one column contributes. Two frozen columns
        /// 80 and 60 wide with 1-pixel dividers give 142 plus the offset, and FrozenIndex -1 gives
        /// 0.
        /// </summary>
        protected internal virtual void ComputeFixedArea()
        {
            _frozenTotalWidth = 0;

            for (int i = 0; i <= this.FrozenIndex; i++)
            {
                C1DisplayColumn dc = m_columns[i];
                if (dc != null && dc.Visible)
                    _frozenTotalWidth += dc.Width + dc.ColumnDivider.Width;
            }

            if (_frozenTotalWidth > 0)
                _frozenTotalWidth += GetLeftStartPos();
        }

        /// <summary>
        /// The frozen index becomes the highest index of a visible column flagged frozen, or -1 if
        /// there is none. Hidden frozen columns are ignored. Layout and paint are then redone for
        /// the new fixed area.
        /// </summary>
        internal void FreezeColumn()
        {
            _frozenIndex = -1;

            if (m_columns != null)
            {
                for (int i = m_columns.Count, j = 0; j < i; ++j)
                {
                    if (m_columns[j].Visible && m_columns[j]._frozen)
                        _frozenIndex = j;
                }
            }

            OnSize(false);
            Invalidate();
        }

		/// <summary>
		/// Returns the owner's stored value for the column, without the display formatting GetData
		/// applies.
		/// </summary>
		internal virtual object GetRawEditData(int row, C1DisplayColumn dc)
		{
			return m_owner.GetData(row, dc.DataColumn);
		}

		internal virtual object GetEditData(int row, C1DisplayColumn dc)
		{
			return GetData(row, dc);
		}

		/// <summary>
		/// originalRow is passed straight to the owner's GetDisplayData, with -1 as its default.
		/// </summary>
		internal virtual object GetData(int row, C1DisplayColumn dc, int originalRow  = -1)
		{
            return m_owner.GetDisplayData(row, dc.m_dataCol, originalRow);
		}

		internal virtual object GetData(int row, int[] rows, C1DisplayColumn dc)
		{
			return m_owner.GetDisplayData(row, rows, dc.m_dataCol);
		}

		/// <summary>
		/// Forwards the value for the column to the owner and returns the owner's result.
		/// </summary>
		internal virtual bool SetData(int row, C1DisplayColumn dc, object val)
		{
			return m_owner.SetData(dc.m_dataCol, val);
		}

		internal virtual bool SetData(int[] rows, C1DisplayColumn dc, object val)
        {
            return m_owner.SetData(rows, dc.m_dataCol, val);
        }

        /// <summary>
        /// Read-only requests always get the text editor. DateTime and nullable DateTime columns
        /// get the date editor only when EnableDateTimeEditor is set. Everything else falls back to
        /// the text editor.
        /// </summary>
        internal virtual C1EmbeddedEditor GetInternalEditor(bool readOnly = false)
        {
            C1DisplayColumn c = m_columns[m_currentColumn];

            if (readOnly)
                return _internalTextEditor;
            else if (c.DataColumn.DataType == typeof(DateTime) || c.DataColumn.DataType == typeof(DateTime?))
                if (c.DataColumn.EnableDateTimeEditor)
                    return _internalDateEditor;

            return _internalTextEditor;
        }

        /// <summary>
        /// An index is frozen when it lies between 0 and FrozenIndex inclusive, so a FrozenIndex of
        /// -1 freezes nothing.
        /// </summary>
        private bool IsFrozen(int index)
        {
            if (index > -1 && index <= this.FrozenIndex)
                return true;
            return false;
        }

        /// <summary>
        /// A column not found in the collection yields -1 and so is never frozen.
        /// </summary>
        internal bool IsFrozen(C1DisplayColumn dc)
        {
            int i = m_columns.IndexOf(dc);
            if (i > -1 && i <= this.FrozenIndex)
                return true;
            return false;
        }

        /// <summary>
        /// Flat and Popup modes draw a flat border. Every other mode gets a sunken 3D border.
        /// </summary>
        protected internal virtual void SetFlatMode(FlatModeEnum mode)
        {
            switch (mode)
            {
                case FlatModeEnum.Flat:
                case FlatModeEnum.Popup:
                    BorderStyle = Border3DStyle.Flat;
                    break;

                default:
                    BorderStyle = Border3DStyle.Sunken;
                    break;
            }
        }

        /// <summary>
        /// Virtual so derived views can report a different frozen boundary than the one
        /// FreezeColumn computed.
        /// </summary>
        internal virtual int FrozenIndex
        {
            get
            {
                return _frozenIndex;
            }
        }

        #region IColLookup Members

        /// <summary>
        /// The members below expose this view to the filter editor through IGridBase, mostly by
        /// forwarding to the owner or the column collection.
        /// </summary>
        void IGridBase.RaiseCustomizeFilterEditor(CustomizeFilterEditorEventArgs e)
        {
            if (m_owner != null)
                m_owner.NotifyCustomizeFilterEditor(e);
        }

        int IGridBase.ColCount
        {
            get
            {
                return m_columns.Count;
            }
        }

        IColumn IGridBase.ColByName(string name)
        {
            return this.m_columns[name];
        }

        IColumn IGridBase.ColByIndex(int index)
        {
            return this.m_columns[index];
        }

        RightToLeft IGridBase.RightToLeft 
        {
            get
            {
                return m_owner.RightToLeft;
            }
        }

        Font IGridBase.FilterEditorFont 
        {
            get
            {
                return m_owner.Font;
            }
        }

        /// <summary>
        /// Uses the grid's style back color when the owner is a C1TrueDBGrid, otherwise the
        /// control's own BackColor.
        /// </summary>
        Color IGridBase.FilterEditorBackColor 
        {
            get
            {
                if(m_owner is C1TrueDBGrid)
                    return ((C1TrueDBGrid)m_owner).Style.BackColor;
                return m_owner.BackColor;
            }
        }

        Rectangle IGridBase.GetControlBounds()
        {
            return m_owner.Bounds;
        }

        Control IGridBase.Window 
        {
            get
            {
                return m_owner;
            }
        }

        /// <summary>
        /// If a cell is being edited, EditorModified is recomputed by comparing the string forms of
        /// the initial and current editor values. A combo pick may change the value without the
        /// usual change tracking. The edit is then committed before the filter change is applied.
        /// </summary>
        void IGridBase.ApplyFilters()
        {
            if (m_editActive == true)
            {
                // combo may have changed
                EditorModified = string.Compare(Convert.ToString(_editInitialData), Convert.ToString(m_editor.C1EditorGetValue())) != 0;
                ExitEdit(true, true);
            }
            OnFilterChanged(true, false);
        }

        /// <summary>
        /// Returns true only when the owner is a C1TrueDBGrid with a theme proxy, which then themes
        /// the whole control tree.
        /// </summary>
        bool IGridBase.ApplyThemeToControl(Control control)
        {
            if (m_owner is C1TrueDBGrid)
            {
                C1TrueDBGrid grid = (C1TrueDBGrid)m_owner;
                if (grid.ThemeProxy != null)
                {
                    grid.ThemeProxy.ApplyThemeToControlTree(control);
                    return true;
                }
            }
            return false;
        }

        void IGridBase.Invalidate()
        {
            this.Invalidate();
        }

        /// <summary>
        /// Uses the grid's Language when available, otherwise Language.Default, and maps it to a
        /// culture through XmlLocalizer.
        /// </summary>
        System.Globalization.CultureInfo IGridBase.GetCulture()
        {
            Language lang = Language.Default;
            if (m_owner is C1TrueDBGrid)
            {
                lang = ((C1TrueDBGrid)m_owner).Language;
            }

            return XmlLocalizer.GetCultureInfo(lang);
        }

        /// <summary>
        /// Prepends spaces until the predicate no longer matches, then caches the result. If
        /// "(null)" clashes with a real value, it becomes " (null)" and, if needed, "  (null)".
        /// </summary>
        string IGridBase.SetNullString(Predicate<string> predicate)
        {
            string nullString = GetNullString();
            while (predicate.Invoke(nullString))
                nullString = " " + nullString;
            _nullString = nullString;

            return nullString;
        }

        /// <summary>
        /// Scans from the end and returns the index of the last Fixed column plus one. With columns
        /// 0 and 2 fixed, the result is 3.
        /// </summary>
        int IGridBase.FixedCols
        {
            get
            {
                for (int i = m_columns.Count - 1; i >= 0; i--)
                {
                    if (m_columns[i].Fixed)
                        return i + 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// The row argument is ignored, and the column's heading rectangle is returned.
        /// </summary>
        Rectangle IGridBase.GetCellRectDisplay(int row, int column)
        {
            return GetColumnHeadingRect(column);
        }

        Rectangle IGridBase.RectangleToScreen(Rectangle value)
        {
            return m_owner.RectangleToScreen(value);
        }

        /// <summary>
        /// Builds the filter list for a column. When translated value items exist, raw unfiltered
        /// values are mapped to their display text. Otherwise the derived view supplies unfiltered
        /// and checked lists directly. The result is then pruned when the column cascades its
        /// filter, and sorted when the data type is comparable.
        /// </summary>
        ValueSet IGridBase.GetUniqueValues(int columnIndex)
        {
            C1DataColumn dc = m_columns[columnIndex].m_dataCol;
            ValueSet list = new ValueSet();
            bool NullValueChecked = false;

            if (dc.ValueItems.Translate && dc.ValueItems.Values.Count > 0)
            {
                SortedList<object, string> allCheckedList = new SortedList<object, string>();
                // The return value records whether the null entry is currently checked, and is
                // used when no value item stands for null.
                NullValueChecked = FillSortedList(allCheckedList, dc, false, true);

                // ensure view has cached all values (including the ones masked by limited rows)
                int rowsCount = m_owner.getMaxRows();
                // A count mismatch triggers translating every row's display data so the value item
                // cache covers rows that limited row loading would otherwise hide.
                if (rowsCount != dc.ValueItems.Values.Count)
                {
                    for (int i = 0; i < rowsCount; i++)
                    {
                        string sval = m_owner.GetDisplayData(i, dc).ToString();
                        dc.ValueItems.TranslateValue(sval);
                    }
                }

                // fill ValueSet mask with unfiltered unique values
                List<string> filterValueList = new List<string>();
                bool hasNulls = GetNotFilteredList(dc, filterValueList);

                int valuesCount = dc.ValueItems.Values.Count;
                HashSet<string> checkedList = allCheckedList != null ? allCheckedList.GetUniqueValues() : null;
                bool exists = false;
                string displayVal = "", val = "";
                foreach (string value in filterValueList)
                {
                    exists = false;
                    // Stops at the first value item whose raw value matches, so displayVal holds
                    // that item's display text.
                    for (int i = 0; i < valuesCount && !exists; i++)
                    {
                        displayVal = dc.ValueItems.Values[i].DisplayValue.ToString();
                        val = dc.ValueItems.Values[i].Value.ToString();
                        if (value == val)
                            exists = true;
                    }
                    // A matched value is listed under its display text, and an unmatched one under
                    // its raw string. Duplicates are skipped, and the checked state comes from the
                    // checked display values.
                    if (exists)
                    {
                        if (!list.Contains(displayVal))
                            list.Add(displayVal, checkedList.Contains(displayVal));
                    }
                    else
                    {
                        if (!list.Contains(value))
                            list.Add(value, checkedList.Contains(value));
                    }
                }

                // A value item with an empty raw value supplies the text for nulls. If there is
                // none, or its text is already listed, a separate null entry is added instead.
                if (hasNulls)
                {
                    displayVal = ""; exists = false;
                    for (int i = 0; i < valuesCount && !exists; i++)
                    {
                        displayVal = dc.ValueItems.Values[i].DisplayValue.ToString();
                        val = dc.ValueItems.Values[i].Value.ToString();
                        if (string.IsNullOrEmpty(val))
                            exists = true;
                    }
                    if (exists && !list.Contains(displayVal))
                    {
                        list.Add(displayVal, allCheckedList.ContainsKey(displayVal));
                    }
                    else
                    {
                        list.Add(null, NullValueChecked); // null option
                    }
                }
            }
            else
            {
                // two sort lists, as unfiltered may contain duplicates - and we need to add
                // data types (like floats) to the 'link' column

                SortedList<object, string> notFilteredList = new SortedList<object, string>();
                SortedList<object, string> allCheckedList = new SortedList<object, string>();

                FillFilterLists(dc, notFilteredList, allCheckedList);

                // add a null?
                if (HasNulls)
                {
                    list.Add(null, HasCheckedNulls); // null option
                }
                HashSet<string> checkedList = allCheckedList != null ? allCheckedList.GetUniqueValues() : null;
                foreach (string val in notFilteredList.Values)
                {
                    // Each unfiltered value is added once and starts checked when it appears among
                    // the checked values.
                    bool notFilteredOut = allCheckedList == null || checkedList.Contains(val);
                    if (!list.Contains(val))
                        list.Add(val, notFilteredOut);
                }
            }   // else


            // With cascading filters, only the currently checked entries are offered.
            if (dc.FilterCascade)
                list.RemoveNotChecked();

            // Only comparable data types are sorted. Translated columns and columns whose
            // FilterSortType is not DataType sort as text, and the rest sort by the column's data
            // type.
            if (typeof(System.IComparable).IsAssignableFrom(dc.DataType))
            {
                if (dc.FilterSortType != FilterSortType.DataType || (dc.ValueItems.Translate && dc.ValueItems.Values.Count > 0))
                    list.Sort();
                else
                    list.Sort(dc.DataType);
            }
            return list;
        }

        /// <summary>
        /// Loads the localized null text on first use and caches it in _nullString, which
        /// SetNullString may later replace.
        /// </summary>
        internal string GetNullString()
        {
            if (string.IsNullOrEmpty(_nullString))
            {
                ((IGridBase)this).GetCulture();
                _nullString = C1.Win.TrueDBGrid.Localization.Strings.NullString;
            }
            return _nullString;
        }

        /// <summary>
        /// Base defaults for the filter hooks: no filter bar, no values and no nulls. Derived views
        /// override them to supply real data.
        /// </summary>
        internal virtual bool FilterBarVisible
        {
            get { return false; }
        }

        internal virtual bool FillList(List<string> list, C1DataColumn dc)
        {
            return false;
        }

        internal virtual bool GetNotFilteredList(C1DataColumn dc, List<string> list)
        {
            return false;
        }

        internal virtual bool FillSortedList(SortedList<object, string> list, C1DataColumn dc, bool cache = true, bool filteredOnly = false)
        {
            return false;
        }

        internal virtual void FillFilterLists(C1DataColumn dc, SortedList<object, string> list, SortedList<object, string> checkedList)
        {
        }

        internal bool HasNulls
        {
            get;
            set;
        }

        internal bool HasCheckedNulls
        {
            get;
            set;
        }

        #endregion
    }


	/// <summary>
	/// Tracks a single highlighted area in flat mode: its rectangle, the kind of element and its
	/// cell coordinates.
	/// </summary>
	internal class FlatModeHelper
	{
		View m_owner;
		Rectangle m_raisedRect = Rectangle.Empty;
		PopupEnum m_popType;
		int m_col=-1, m_row=-1;


		internal FlatModeHelper(View owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// The rectangle is clipped to the data area first. Footers are only clipped on the right,
		/// since they sit below the data area. The mouse position is converted to view coordinates.
		/// A hit records the area so check and remove can later repaint it.
		/// </summary>
		internal bool isRaised(PopupEnum pop, Rectangle r, int col, int row)
		{
			bool isRaised = false;
			Point p = Control.MousePosition;
			p = m_owner.PointToClient(p);

            if (r.Right > m_owner.m_dataRect.Right)
            {
                r.Width = m_owner.m_dataRect.Right - r.Left;
            }
            if (pop != PopupEnum.ColFooter && r.Bottom > m_owner.m_dataRect.Bottom)
			{
                r.Height = m_owner.m_dataRect.Bottom - r.Top;
			}

			if (r.Contains(p))
			{
				isRaised = true;

				m_raisedRect = r;
				m_popType = pop;
				m_col = col;
				m_row = row;
			}
			 
			return isRaised;
		}
		/// <summary>
		/// When the mouse has left the recorded area, that area is repainted and cleared. The
		/// element now under the mouse is then invalidated so it can draw its hot look. Cells are
		/// invalidated only when they show button text or the point hits their button.
		/// </summary>
		internal void check(Point p)    // Check if X indicates mouse still in ColHeader or else remove hilite
		{
			if (m_popType != PopupEnum.None)
			{
				if (m_raisedRect.Contains(p))
					return;
				else
				{
					m_owner.Invalidate(m_raisedRect);
					m_popType = PopupEnum.None;
				}
			}

			int row;
			int col;

			if (m_owner.ClickedRowSelector(p, out row))
			{
				m_owner.InvalidateRecordSelectors(row);
			}
			else if ((col = m_owner.PointInColHeader(p)) >= 0)
			{
				m_owner.InvalidateColHeader(col);
			}
			else if ((col = m_owner.PointInColFooter(p)) >= 0)
			{
				m_owner.InvalidateColFooter(col);
			}
			else if (m_owner.ClickedCell(p, out row, out col))
			{
                C1DisplayColumn dc = m_owner.m_columns[col];
                if (dc.ButtonText)
                {
                    m_owner.InvalidateCell(row, col);
                }
                else if (dc.Button && m_owner.ClickButton(p, row, col))
				{
					m_owner.InvalidateCell(row, col);
				}
			}
		}
		/// <summary>
		/// Repaints and forgets the highlighted area, if any, without testing the mouse position.
		/// </summary>
		internal void remove()
		{
			if (m_popType != PopupEnum.None)
			{
				m_owner.Invalidate(m_raisedRect);
				m_popType = PopupEnum.None;
			}
		}
	}
}
