/*
 * Sorts, filters, reads and writes the grid's bound data, and inserts and deletes rows, mostly
 * through the currency manager and the data source behind it. Sort and filter requests try several
 * kinds of data source in turn, such as a binding list view, a BindingSource, a DataView or an
 * IC1DataView. They apply the condition to the first one found and raise an after-event. When the
 * feature is turned off, only the plain Sort or Filter event fires; that event also fires for a
 * string filter, or a string sort, that finds no source. Cell access takes a row path array:
 * element 0 indexes the top-level list, and each later element indexes a child row at that level.
 * Edits record columns in the dirty-column table, so that ResetData can restore a value or cancel
 * the row edit. Insert, delete and cancel keep the add-new flag in step with the currency manager.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.TrueDBGrid.Design;
using C1.Win.TrueDBGrid.Localization;

namespace C1.Win.TrueDBGrid.BaseGrid
{
    /// <summary>
    /// The Frame abstract class contains basic grid functionality to manage data access.
    /// </summary>
    public abstract partial class Frame : Control, ISupportInitialize
    {
        #region data manipulation methods
        /// <summary>
        /// Sorts by a single column. For a top-level column it commits the current row, sorts the
        /// top-level binding list and puts the cursor back on the same record. For a child-level
        /// column it resorts every cached child list at that level and drops cached lists from
        /// deeper levels, so they are rebuilt from the new order.
        /// </summary>
        internal void SortData(C1DataColumn dc)
        {
            if (canSort())
            {
                // A column without a property descriptor is not bound to a field, so there is
                // nothing to pass to ApplySort.
                if (dc.m_desc == null)
                    return;
                if (dc.Level == 0)
                {
                    // The position is saved before the commit and the sort, so that
                    // syncRowPosition can find the same record after the rows are reordered.
                    saveRowPosition();
                    try
                    {
                        // If committing the edit fails, the error goes to the error handlers. The
                        // sort is abandoned only when a handler marks it Handled and not Continue;
                        // in every other case the sort still runs.
                        this.updateCurrentRow(true);
                    }
                    catch (Exception ex)
                    {
                        ErrorEventArgs e = new ErrorEventArgs(ex);
                        NotifyError(e);
                        if (e.Handled && !e.Continue)
                            return;
                    }

                    m_bindingList.ApplySort(dc.m_desc, dc.m_sortDir == SortDirEnum.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);

                    syncRowPosition();

                    // The event text is the field name, plus " Desc" for any direction other than
                    // ascending. For example, a column "Price" sorted descending gives "Price
                    // Desc".
                    string sortText = dc.DataField;
                    if (dc.m_sortDir != C1.Win.TrueDBGrid.SortDirEnum.Ascending)
                        sortText += " Desc";

                    OnAfterSort(new FilterEventArgs(sortText));
                }
                else
                {
                    ArrayList keysToRemove = new ArrayList();
                    // The number of comma-separated parts in a cache key is matched against the
                    // column's level. A key with two parts such as "2,5" is resorted for a Level 2
                    // column, while a key with three parts such as "2,5,1" is dropped.
                    foreach (string key in m_bindingListCache.Keys)
                    {
                        string[] tokens = key.Split(',');
                        if (tokens.Length == dc.Level)
                        {
                            IBindingList il = (IBindingList)m_bindingListCache[key];
                            if (il.SupportsSorting)
                                il.ApplySort(dc.m_desc, dc.m_sortDir == SortDirEnum.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
                        }
                        else if (tokens.Length > dc.Level)
                            keysToRemove.Add(key);
                    }
                    // Keys are collected first and removed after the loop, so the cache is not
                    // changed while its keys are being enumerated.
                    foreach (string key in keysToRemove)
                        m_bindingListCache.Remove(key);

                    string sortText = null;
                    sortText = dc.DataField;
                    if (dc.m_sortDir != C1.Win.TrueDBGrid.SortDirEnum.Ascending)
                        sortText += " Desc";
                    OnAfterSort(new FilterEventArgs(sortText));
                }
            }
        }

        /// <summary>
        /// Sorts only the one child list that GetCachedBindingList returns for this row path and
        /// level. AfterSort fires with empty text whenever that list exists, even if the list does
        /// not support sorting and nothing was reordered.
        /// </summary>
        internal void SortData2(int[] rows, C1DataColumn dc)
        {
            if (dc.m_desc != null)
            {
                IBindingList il = GetCachedBindingList(rows, dc.Level);
                if (il != null)
                {
                    if (il.SupportsSorting)
                        il.ApplySort(dc.m_desc, dc.m_sortDir == SortDirEnum.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
                    OnAfterSort(new FilterEventArgs(""));
                }
            }
        }

        internal void SortData(ListSortDescriptionCollection coll)
        {
            // Guards against re-entry: a call that arrives while a sort from this method is
            // running returns at once. The finally block clears the flag even when ApplySort or an
            // event handler throws.
            if (_sortingData)
                return;
            try
            {
                _sortingData = true;
                IBindingListView blv = _getBindingListView();
                // The collection is applied only to a view that supports advanced sorting. Both
                // events below still fire with the sort text when no such view exists.
                if (blv != null && blv.SupportsAdvancedSorting)
                {
                    blv.ApplySort(coll);
                }
                string sortText = TrueDBGrid.Util.ListSortDescriptionCollectionConverter.ToString(coll);
                OnSort(new FilterEventArgs(sortText));
                OnAfterSort(new FilterEventArgs(sortText));
            }
            finally
            {
                _sortingData = false;
            }
        }

        /// <summary>
        /// Applies a textual sort to the first source found, in this order: BindingSource, then
        /// DataView, then IC1DataView. Each successful branch raises AfterSort, restores the saved
        /// row position and returns, so the plain Sort event at the end fires only when sorting is
        /// off or no source was found.
        /// </summary>
        internal void SortData(string condition)
        {
            if (m_allowSort)
            {
                try
                {
                    saveRowPosition();
                    BindingSource bs = _getBindingSource();
                    if (bs != null)
                    {
                        bs.Sort = condition;
                        OnAfterSort(new FilterEventArgs(condition));
                        syncRowPosition();
                        return;
                    }

                    DataView dv = _getDataView();
                    if (dv != null)
                    {
                        dv.Sort = condition;
                        OnAfterSort(new FilterEventArgs(condition));
                        syncRowPosition();
                        return;
                    }

                    C1.Data.IC1DataView c1dv = _getC1DataView();
                    if (c1dv != null)
                    {
                        c1dv.SetSort(condition);
                        c1dv.Refresh();
                        OnAfterSort(new FilterEventArgs(condition));
                        syncRowPosition();
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // A failure is reported to the error handlers and the method returns, so the
                    // Sort event is not raised for it, whatever the handler decides.
                    ErrorEventArgs e = new ErrorEventArgs(ex);
                    NotifyError(e);
                    return;
                }
            }
            OnSort(new FilterEventArgs(condition));
        }

        /// <summary>
        /// While this flag is false, both FilterData overloads still apply filters but raise
        /// neither AfterFilter nor Filter. Nothing counts nested calls, so one ResumeFilterEvents
        /// turns events back on.
        /// </summary>
        internal void SuspendFilterEvents()
        {
            _fireFilterEvents = false;
        }

        internal void ResumeFilterEvents()
        {
            _fireFilterEvents = true;
        }

        internal void ResetFilter()
        {
            // An empty condition clears the filter on whichever source is found and records "" as
            // the applied condition, so NeedToResetFilter then returns false.
            FilterData("");
        }

        internal void ResetSort()
        {
            // The sort is cleared only if at least one column had a direction, so calling this on
            // an unsorted grid raises no sort events.
            bool sort_reset = false;
            foreach (C1DataColumn dc in m_gridColumns)
            {
                if (dc.SortDirection != SortDirEnum.None)
                {
                    // do not send the notify event because the SortData
                    // related the BindingList will occur that will send the
                    // right notify event.
                    dc.SortDirection = SortDirEnum.None;
                    sort_reset = true;
                }
            }

            if (sort_reset)
            {
                SortData("");
            }
        }

        /// <summary>
        /// Re-sorts each column that still has a direction, one after another in column order. Each
        /// top-level call runs a single-column ApplySort, so the last such column in m_gridColumns
        /// decides the final top-level order.
        /// </summary>
        internal void ResumeSort()
        {
            foreach (C1DataColumn dc in m_gridColumns)
            {
                if (dc.SortDirection != SortDirEnum.None)
                {
                    SortData(dc);
                }
            }
        }

        bool NeedToResetFilter()
        {
            // True when the last condition passed to FilterData was not empty. The AllowFilter
            // setter uses it to decide whether turning filtering off must clear the data source.
            return _appliedFilterCondition != "";
        }

        void ReapplyFilter()
        {
            FilterData(FilterCondition);
        }

        /// <summary>
        /// Returns an empty condition here, so NeedToReapplyFilter is false and enabling filtering
        /// reapplies nothing unless an override supplies a condition.
        /// </summary>
        internal virtual string FilterCondition
        {
            get
            {
                return "";
            }
        }

        bool NeedToReapplyFilter()
        {
            return FilterCondition != "";
        }

        /// <summary>
        /// Applies a row filter to the first source found: an IBindingListView that supports
        /// filtering, then a DataView, then an IC1DataView. A binding list view without filtering
        /// support is skipped rather than failing. The condition is recorded as applied before any
        /// source is tried, so it is recorded even if setting it throws.
        /// </summary>
        internal void FilterData(string condition)
        {
            if (m_allowFilter)
            {
                _appliedFilterCondition = condition;
                try
                {
                    IBindingListView blv = _getBindingListView();
                    if (blv != null && blv.SupportsFiltering)
                    {
                        blv.Filter = condition;
                        if (_fireFilterEvents)
                            OnAfterFilter(new FilterEventArgs(condition));
                        return;
                    }
                    DataView dv = _getDataView();
                    if (dv != null)
                    {
                        dv.RowFilter = condition;
                        if (_fireFilterEvents)
                            OnAfterFilter(new FilterEventArgs(condition));
                        return;
                    }
                    C1.Data.IC1DataView c1dv = _getC1DataView();
                    if (c1dv != null)
                    {
                        c1dv.SetRowFilter(condition);
                        c1dv.Refresh();
                        if (_fireFilterEvents)
                            OnAfterFilter(new FilterEventArgs(condition));
                        return;
                    }
                }
                catch (Exception ex)
                {
                    ErrorEventArgs e = new ErrorEventArgs(ex);
                    NotifyError(e);
                    return;
                }
            }
            // Reached when filtering is off or no source was found. Only the Filter event fires,
            // and only while filter events are not suspended.
            if (_fireFilterEvents)
                OnFilter(new FilterEventArgs(condition));
        }

        /// <summary>
        /// Filters the child view selected by the row path and level, trying a DataView and then an
        /// IC1DataView. Unlike the top-level overload, it raises no Filter event when filtering is
        /// off or no view exists, and errors are reported without acting on the handler's answer.
        /// It writes the same _appliedFilterCondition field as the top-level filter.
        /// </summary>
        internal void FilterData(int[] rows, int level, string condition)
        {
            if (!m_allowFilter)
                return;
            _appliedFilterCondition = condition;
            try
            {
                DataView dv = _getDataView(rows, level);
                if (dv != null)
                {
                    dv.RowFilter = condition;
                    if (_fireFilterEvents)
                        OnAfterFilter(new FilterEventArgs(condition));
                    return;
                }
                C1.Data.IC1DataView c1dv = _getC1DataView(rows, level);
                if (c1dv != null)
                {
                    c1dv.SetRowFilter(condition);
                    c1dv.Refresh();
                    if (_fireFilterEvents)
                        OnAfterFilter(new FilterEventArgs(condition));
                }
            }
            catch (Exception ex)
            {
                ErrorEventArgs e = new ErrorEventArgs(ex);
                NotifyError(e);
            }
        }
        #endregion

        #region Design-Time helper methods
        /// <summary>
        /// Returns the C1DataColumn identified by the ordinal.
        /// </summary>
        /// <param name="ordinal"></param>
        /// <returns></returns>
        internal C1DataColumn getGridColumn(int ordinal)
        {
            // The ordinal is not range-checked here; an out-of-range value fails inside the column
            // collection.
            return m_gridColumns[ordinal];
        }

        /// <summary>
        /// Returns maximum number of data rows.
        /// </summary>
        /// <returns></returns>
        internal int getMaxRows()
        {
            int maxrows = 0;
            // On the design surface the grid shows two sample rows; see GetData, where row 0 shows
            // captions and other rows show field names. At run time the count is the bound list's
            // length, or 0 without a currency manager.
            if (m_bDesigner || isDesignMode())
            {
                maxrows = 2;
            }
            else if (!DesignMode)
            {
                if (m_currencyManager != null)
                    maxrows = m_currencyManager.List.Count;
            }
            return maxrows;
        }

        internal int getMaxViewRows()
        {
            // While an allowed add-new row is pending, the view's row count includes it, so one is
            // subtracted. For example, MaxRows 11 with a pending new row gives 10.
            if (m_allowAddnew && m_inAddnew)
                return m_views.CurrentView.MaxRows - 1;
            else
                return m_views.CurrentView.MaxRows;
        }
        #endregion

        #region methods to be overridden
        protected internal virtual bool canCreateSplits()
        {
            return false;
        }
        #endregion

        #region support methods
        /// <summary>
        /// These base hooks return no condition (empty text or null), meaning no grouped or
        /// hierarchical sort.
        /// </summary>
        internal virtual string buildGroupedSortCondition()
        {
            return "";
        }

        internal virtual ListSortDescriptionCollection buildGroupedSortConditionCollection()
        {
            return null;
        }

        internal virtual ListSortDescriptionCollection buildHierarchySortCondition()
        {
            return null;
        }
        #endregion

        #region nested data binding methods
        /// <summary>
        /// Returns the current row position of the currency manager.
        /// </summary>
        protected internal int RowPosition
        {
            get
            {
                // In unbound mode the position comes from the grid's own counter rather than a
                // currency manager; with neither, the position is 0.
                if (m_unboundMode)
                    return m_rowUnboundPosition;
                if (m_currencyManager == null)
                    return 0;
                return m_currencyManager.Position;
            }
        }

        /// <summary>
        /// Provides a basic method to obtain the data at the specified row and column
        /// </summary>
        /// <param name="row"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        internal virtual object GetData(int row, C1DataColumn dc, int originalRow = -1)
        {
            // Under the grid designer, sample data is produced instead of bound values: row 0
            // shows the column caption and every other row shows the field name.
            if (m_bDesigner)
            {
                if (row == 0)
                    return dc.Caption;
                else
                    return dc.DataField;
            }
            else if (isDesignMode())
            {
                return "";
            }
            if (m_currencyManager != null)
            {
                // The single row index is wrapped into a one-element row path and passed to the
                // path-based overload.
                int[] rows = new int[1]; rows[0] = row;
                return GetData(rows, dc, originalRow);
            }
            return String.Empty;
        }

        /// <summary>
        /// Reads a property straight from the top-level list. It returns "" rather than throwing
        /// for a missing source, a null row or an index out of range; for example, with 5 rows, row
        /// 5 gives "". A null value from the property itself is passed through.
        /// </summary>
        internal object GetData(int row, PropertyDescriptor pd)
        {
            if (m_currencyManager == null || m_data == null)
                return "";

            if (row < 0 || row > m_currencyManager.List.Count - 1)
                return "";

            object rowObj = m_currencyManager.List[row];
            if (rowObj != null)
                return pd.GetValue(rowObj);
            return "";
        }

        /// <summary>
        /// Reads a cell by row path. It checks designer mode, data availability and the row range
        /// first. Unbound columns are answered by the UnboundColumnFetch handler, top-level columns
        /// by the descriptor on the currency row, and child-level columns by the cached child list.
        /// </summary>
        internal virtual object GetData(int[] rows, C1DataColumn dc, int originalRow = -1)
        {
            if (m_bDesigner)
            {
                if (rows[0] == 0)
                    return dc.Caption;
                else
                    return dc.DataField;
            }
            else if (isDesignMode())
            {
                return "";
            }
            if (m_currencyManager == null || m_data == null)
                return "";

            // For a row outside the list, only boolean or checkbox-presented columns return their
            // DefaultValue text, so they can show a default state; every other column gets "".
            if (rows[0] < 0 || rows[0] > m_currencyManager.List.Count - 1)
            {
                string valStr = "";
                if (dc.DataType == typeof(System.Boolean) ||
                    (dc.ValueItems.Translate && dc.ValueItems.Presentation == PresentationEnum.CheckBox))
                {
                    if (!string.IsNullOrEmpty(dc.DefaultValue))
                    {
                        valStr = dc.DefaultValue;
                    }
                }

                return valStr;
            }

            // An empty DataField marks an unbound column. The row reported to the handler is
            // originalRow when the caller supplied one, otherwise rows[0].
            if (dc.DataField.Length == 0)
            {
                //raise unboundcolumnfetch
                UnboundColumnFetchEventArgs e = new UnboundColumnFetchEventArgs(originalRow != -1 ? originalRow : rows[0], m_gridColumns.IndexOf(dc), dc);
                NotifyUnboundColumnFetch(e);
                return e.Value;
            }
            // Once reading a property has thrown while m_allowSetWrongCols is set, its name is
            // stored in _wrongCols. After that, reads of that column return "" without calling
            // GetValue again.
            if (dc.m_desc == null || _wrongCols.Contains(dc.m_desc.Name))
                return "";
            object rowObj = m_currencyManager.List[rows[0]];
            if (rowObj != null)
            {
                try
                {
                    // Only top-level columns read from the currency row itself; this try covers
                    // only that read. Deeper levels fall through to the child list below, whose
                    // GetValue errors are not caught here.
                    if (dc.Level == 0)
                        return dc.m_desc.GetValue(rowObj);
                }
                catch
                {
                    if (m_allowSetWrongCols)
                        _wrongCols.Add(dc.m_desc.Name);
                    return "";
                }

                // The child row is item rows[dc.Level] of the list returned for this path. For
                // example, rows {3,1} with a Level 1 column reads item 1, and the Count check
                // turns an index past the end into "".
                IBindingList il = GetCachedBindingList(rows, dc.Level, true);
                if (il != null && il.Count > rows[dc.Level])
                {
                    rowObj = il[rows[dc.Level]];
                    return dc.m_desc.GetValue(rowObj);
                }
            }
            return "";
        }

        /// <summary>
        /// The display overloads map a null value to "", so painting code never receives null.
        /// </summary>
        internal virtual object GetDisplayData(int row, C1DataColumn dc, int originalRow = -1)
        {
            object obj = GetData(row, dc, originalRow);
            if (obj != null)
                return obj;
            return "";
        }

        internal virtual object GetDisplayData(int row, int[] rows, C1DataColumn dc)
        {
            object obj = GetData(rows, dc, -1);
            if (obj != null)
                return obj;
            return "";
        }

        internal virtual object GetDisplayData(C1DataColumn dc)
        {
            object obj = GetData(dc);
            if (obj != null)
                return obj;
            return "";
        }

        internal virtual object GetData(C1DataColumn dc)
        {
            // A top-level column is read at the currency position, a child-level column at the
            // current view's current row.
            int row = dc.Level == 0 ? RowPosition : m_views.CurrentView.m_currentRow;
            return GetData(row, dc, -1);
        }

        /// <summary>
        /// Method to set a cell as dirty.
        /// </summary>
        /// <param name="dc"></param>
        internal void SetDirty(C1DataColumn dc)
        {
            if (m_currencyManager != null)
            {
                int[] rows = new int[1];
                rows[0] = RowPosition;
                SetDirty(rows, dc);
            }
        }

        /// <summary>
        /// The first time a column is marked, the value read from the row at that moment is stored
        /// with it. Later marks keep that first value. OnChange fires on every call unless
        /// m_fireOnChange was cleared, and the flag is set back to true afterwards, so a
        /// suppression covers just one call.
        /// </summary>
        internal void SetDirty(int[] rows, C1DataColumn dc)
        {
            if (_ignoreDirty || m_currencyManager == null)
                return;

            if (!m_hashDirtyCols.Contains(dc))
            {
                int curRow = RowPosition;
                object origValue = GetData(rows, dc);
                m_hashDirtyCols.Add(dc, origValue);
                m_views.SetDirty(curRow, dc);
            }
            if (m_fireOnChange)
                OnChange(EventArgs.Empty);
            m_fireOnChange = true;
        }

        internal bool IsDirty()
        {
            return (m_hashDirtyCols.Count > 0);
        }

        internal bool IsDirty(C1DataColumn dc)
        {
            return m_hashDirtyCols.Count > 0 && m_hashDirtyCols.Contains(dc);
        }

        /// <summary>
        /// Undoes one column's edit. If other dirty columns remain, the stored value is written
        /// back. If it was the last dirty column, the whole row edit is cancelled instead: a
        /// pending add-new row is discarded, otherwise CancelCurrentEdit runs. With no matching
        /// dirty entry, only a pending add-new row is cancelled.
        /// </summary>
        internal virtual void ResetData(C1DataColumn dc)
        {
            if (m_hashDirtyCols.Count > 0)
            {
                if (m_hashDirtyCols.Contains(dc))
                {
                    // restore only the original value of the data column dc
                    object origVal = m_hashDirtyCols[dc];

                    m_hashDirtyCols.Remove(dc);
                    if (m_hashDirtyCols.Count == 0)
                    {
                        if (m_inAddnew)
                            CancelAddNew();
                        else
                        {
                            // Entries are added only by SetDirty, which returns early without a
                            // currency manager, so a non-empty dirty table implies one is present
                            // here.
                            m_currencyManager.CancelCurrentEdit();
                        }
                        m_hashDirtyCols.Clear();
                    }
                    else
                    {
                        // shouldDirty is false so that restoring the value does not put the column
                        // back into the dirty table.
                        SetData(dc, origVal, false);
                    }

                    m_views.RefreshRow(RowPosition);
                    m_views.SetDirty(RowPosition, dc);
                }
                else if (m_inAddnew)
                    CancelAddNew();
            }
            else if (m_inAddnew)
                CancelAddNew();
        }

        internal virtual bool SetData(C1DataColumn dc, object val)
        {
            return SetData(dc, val, true);
        }

        /// <summary>
        /// Treats null, DBNull and the zero-length string as empty; a string of spaces is not
        /// empty.
        /// </summary>
        internal static bool IsEmptyValue(object val)
        {
            if (val == null || val == DBNull.Value)
                return true;
            if (val is string && ((string)val).Length == 0)
                return true;
            return false;
        }

        /// <summary>
        /// The format counts as a percentage when it is "p" or "P" alone, or when "p" is followed
        /// by text that parses as an int. So "P2" gives true and "pct" gives false, and "p-1" also
        /// gives true because "-1" parses.
        /// </summary>
        bool IsPercentage(C1DataColumn dc)
        {
            if (!string.IsNullOrEmpty(dc.NumberFormat) &&
                dc.NumberFormat.StartsWith("p", StringComparison.InvariantCultureIgnoreCase))
            {
                int digit;
                if (dc.NumberFormat.Length == 1 || int.TryParse(dc.NumberFormat.Substring(1), out digit))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// With a percentage format, a string typed without a percent sign gets one appended. For
        /// example, "10" becomes "10%" and "10%" stays as it is; non-string values are never
        /// changed.
        /// </summary>
        object FixPercentage(C1DataColumn dc, object val)
        {
            object formattedValue = val;

            // while binding to database, the user may enter value like "10", the value will be saved as "10%"
            // but the GetData will still get a value "10"
            if (IsPercentage(dc) && val is string && !((string)val).Contains("%"))
            {
                formattedValue = val + "%";
            }

            return formattedValue;
        }

        /// <summary>
        /// Writes one value into a row object. Null becomes DBNull, percentage text is fixed, and
        /// the value is converted to the column type before the property is set. An IEditableObject
        /// row is put into edit mode and may be ended at once. Finally the column is optionally
        /// marked dirty. It returns false on failure unless an error handler marks the error
        /// Handled and Continue.
        /// </summary>
        internal bool UpdateValue(object rowObj, C1DataColumn dc, object val, bool shouldDirty, int[] rows)
        {
            // Mapping null to DBNull lets the later GetType and Equals calls run on a real object.
            if (val == null)
                val = DBNull.Value;

            val = this.FixPercentage(dc, val);

            try
            {
                // m_updating is true only while the write runs; both the normal path and the catch
                // block clear it.
                m_updating = true;
                IEditableObject ieo = rowObj as IEditableObject;
                if (ieo != null)
                    ieo.BeginEdit();
                bool coerced = false;
                if (dc.m_desc != null)
                {
                    // Conversion is skipped when the column type is object, when the value already
                    // has that exact type, or when the value is DBNull.
                    if (dc.DataType != typeof(object) && !val.GetType().Equals(dc.DataType) && !val.Equals(DBNull.Value))
                    {
                        try
                        {
                            // A Guid column receives a string through the Guid constructor,
                            // because that case is handled apart from the general type conversion.
                            if (dc.DataType == typeof(Guid) && val.GetType() == typeof(string))
                            {
                                val = new Guid((string)val);
                            }
                            else
                            {
                                val = C1.Win.TrueDBGrid.Util.Types.ChangeType(val, dc.DataType, CultureInfo.CurrentCulture);
                            }
                            
                        }
                        catch (Exception ex)
                        {
                            // If conversion fails, empty values become DBNull. Otherwise the raw
                            // value is tried on the property directly. If that also throws, Coerce
                            // to the property type is tried, and only a null result rethrows the
                            // first conversion error.
                            if (IsEmptyValue(val))
                                val = DBNull.Value;
                            else
                            {
                                try
                                {
                                    dc.m_desc.SetValue(rowObj, val);
                                    coerced = true;
                                }
                                catch (Exception)
                                {
                                    // unable to coerce, throw the first exception
                                    val = C1.Win.TrueDBGrid.Util.Types.Coerce(val, dc.m_desc.PropertyType);
                                    if (val == null)
                                        throw ex;
                                }
                            }
                        }
                    }
                    // coerced is true only when the raw value was already stored in the fallback,
                    // so the property is set exactly once.
                    if (!coerced)
                        dc.m_desc.SetValue(rowObj, val);

                    // The edit is ended at once only when _ignoreDirty is set and no notified
                    // add-new is in progress. With dirty columns, it ends only if the written row
                    // is not the view's current row; with none, it ends always. Otherwise the row
                    // stays in edit mode for a later commit.
                    if (ieo != null && !_notifiedAddnew)
                    {
                        // because the modifying row is not current row,
                        // we have to end edit right away
                        if (IsDirty())
                        {
                            if (_ignoreDirty && m_views.CurrentView.m_currentRow != rows[0])
                                ieo.EndEdit();
                        }
                        else
                        {
                            if (_ignoreDirty)
                                ieo.EndEdit();
                        }
                    }
                }
                else
                {
                    // Without a property descriptor the column is unbound, and the new value is
                    // handed to the UnboundColumnUpdated handler as text; DBNull becomes "".
                    UnboundColumnFetchEventArgs e = new UnboundColumnFetchEventArgs(rows[0], m_gridColumns.IndexOf(dc), dc, val.ToString());
                    NotifyUnboundColumnUpdated(e);
                }
                if (shouldDirty)
                    SetDirty(rows, dc);

                m_updating = false;
            }
            catch (Exception ex)
            {
                m_updating = false;
                ErrorEventArgs e = new ErrorEventArgs(ex);
                NotifyError(e);
                if (e.Handled && e.Continue)
                    return true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes to the row at the currency position and repaints that row only on success. With
        /// no currency manager or an empty list there is nothing to write, and true is returned.
        /// </summary>
        internal virtual bool SetData(C1DataColumn dc, object val, bool shouldDirty)
        {
            if (m_currencyManager != null && m_currencyManager.List.Count > 0)
            {
                int[] rows = new int[1];
                rows[0] = m_currencyManager.Position;
                object rowObj = m_currencyManager.List[rows[0]];
                bool retVal = UpdateValue(rowObj, dc, val, shouldDirty, rows);
                if (retVal)
                    m_views.RefreshRow(rows[0]);
                return retVal;
            }
            return true;
        }

        /// <summary>
        /// Writes a cell by row path. Top-level columns go straight to UpdateValue. Child-level
        /// columns use the cached child list, remembering the row in _modifiedChildRow, and fall
        /// back to walking DataRow relations. A null top-level row returns false.
        /// </summary>
        internal virtual bool SetData(int[] rows, C1DataColumn dc, object val)
        {
            if (m_currencyManager == null)
                return true;
            object rowObj = m_currencyManager.List[rows[0]];
            if (rowObj != null)
            {
                if (dc.Level == 0)
                {
                    return UpdateValue(rowObj, dc, val, true, rows);
                }
                else
                {
                    IBindingList il = GetCachedBindingList(rows, dc.Level);
                    if (il != null)
                    {
                        _modifiedChildRow = il[rows[dc.Level]];
                        return UpdateValue(_modifiedChildRow, dc, val, true, rows);
                    }

                    DataRowView drv = rowObj as DataRowView;
                    if (drv != null)
                    {
                        try
                        {
                            // The walk follows relation 0 from the top row, then at each level k
                            // picks child rows[k] and follows relation k. For example, rows
                            // {4,2,0} with Level 2: the children of row 4, then the children of
                            // child 2, then child 0 gets the value. This direct write skips type
                            // conversion and dirty marking.
                            DataRow[] childRows = drv.Row.GetChildRows(((PropertyDescriptor)(_relationProps[0])).Name);
                            for (int k = 1; k < dc.Level; k++)
                                childRows = childRows[rows[k]].GetChildRows(((PropertyDescriptor)(_relationProps[k])).Name);
                            if (childRows.Length > 0)
                            {
                                childRows[rows[dc.Level]][dc.DataField] = val;
                                return true;
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorEventArgs e = new ErrorEventArgs(ex);
                            NotifyError(e);
                            if (e.Handled && e.Continue)
                                return true;
                            return false;
                        }
                    }
                    else
                    {
                        // A row that is not a DataRowView and has no cached child list cannot be
                        // walked, so nothing is written and true is returned.
                        return true;
                    }

                }
            }
            return false;
        }

        internal bool RemoveRow()
        {
            // Deletes only when exactly one row is selected; zero or several selected rows return
            // false.
            if (m_selRows.Count != 1)
                return false;
            int[] rows = new int[1];
            rows[0] = (int)m_selRows[0];
            return RemoveRow(rows, 0);
        }

        /// <summary>
        /// Deletes the row at rows[level]; child levels are reached through DataRow relations.
        /// BeforeDelete can cancel the delete. Pending view and currency edits are cancelled and
        /// the dirty table is cleared before deleting. It returns false when deleting is not
        /// allowed, and true when there is no source or the list is empty.
        /// </summary>
        internal bool RemoveRow(int[] rows, int level)
        {
            bool retVal = true;

            if (m_currencyManager != null)
            {
                if (!m_allowDelete)
                    return false;
                if (m_currencyManager.List.Count > 0)
                {
                    CancelEventArgs e = new CancelEventArgs();
                    OnBeforeDelete(e);
                    if (e.Cancel)
                        return false;
                    m_views.CurrentView.CancelEdit();
                    bool orgAddNew = m_inAddnew;
                    m_currencyManager.CancelCurrentEdit();
                    m_hashDirtyCols.Clear();

                    // If the row was a pending add-new row, cancelling its edit above is the only
                    // removal done: no RemoveAt runs and AfterDelete is not raised.
                    if (!orgAddNew)
                    {
                        try
                        {
                            if (level == 0)
                            {
                                m_currencyManager.RemoveAt(rows[0]);
                            }
                            else
                            {
                                object rowObj = m_currencyManager.List[rows[0]];
                                if (rowObj != null)
                                {
                                    DataRowView drv = rowObj as DataRowView;
                                    if (drv != null)
                                    {
                                        DataRow[] childRows = drv.Row.GetChildRows(((PropertyDescriptor)(_relationProps[0])).Name);
                                        for (int k = 1; k < level; k++)
                                            childRows = childRows[rows[k]].GetChildRows(((PropertyDescriptor)(_relationProps[k])).Name);
                                        if (childRows.Length > 0)
                                        {
                                            // DataRow.Delete marks the child row deleted in its
                                            // table rather than taking it out of the list.
                                            childRows[rows[level]].Delete();
                                        }

                                    }
                                }
                            }
                            //remove rows from the UnboundCalcData
                            if (UnboundCalcData != null && level == 0)
                            {
                                // Row i of UnboundCalcData is removed alongside top-level row i,
                                // which keeps the two in step; child-level deletes leave the table
                                // unchanged.
                                foreach (int i in rows)
                                {
                                    UnboundCalcData.Rows.RemoveAt(i);
                                }
                            }

                            OnAfterDelete(System.EventArgs.Empty);
                        }
                        catch (Exception ex)
                        {
                            retVal = false;
                            ErrorEventArgs e2 = new ErrorEventArgs(ex);
                            NotifyError(e2);
                            if (e2.Handled && e2.Continue)
                                retVal = true;
                            return retVal;
                        }
                    }
                    // The add-new flag is cleared on both the pending-new path and the normal
                    // delete path.
                    m_inAddnew = false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Starts a new record. BeforeInsert can cancel it, and m_beforeInsertRaised is true only
        /// while that handler runs. The add-new flag is set before the On_AddNew notification, so
        /// handlers see it. Returns true when there is no source or adding is not allowed.
        /// </summary>
        internal bool AddNewRec()
        {
            if (m_currencyManager != null && m_allowAddnew)
            {
                m_beforeInsertRaised = true;
                CancelEventArgs ce = new CancelEventArgs();
                OnBeforeInsert(ce);
                m_beforeInsertRaised = false;
                if (ce.Cancel)
                    return false;
                try
                {
                    m_currencyManager.AddNew();
                    m_inAddnew = true;
                    this.On_AddNew(EventArgs.Empty);

                    // For each column with a DefaultValue, SetDirty runs first so the stored value
                    // is the new row's value before the default. SetData then writes the default
                    // with shouldDirty false, so ResetData can restore the blank value.
                    foreach (C1DataColumn dataColumn in m_gridColumns)
                    {
                        if (!string.IsNullOrEmpty(dataColumn.DefaultValue))
                        {
                            this.SetDirty(dataColumn);
                            this.SetData(dataColumn, dataColumn.DefaultValue, false);
                        } 
                    }
                }
                catch (Exception ex)
                {
                    ErrorEventArgs e = new ErrorEventArgs(ex);
                    NotifyError(e);
                    if (e.Handled && e.Continue)
                        return true;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Errors from CancelCurrentEdit are swallowed, so the add-new flag is always cleared once
        /// a pending new row is cancelled.
        /// </summary>
        internal void CancelAddNew()
        {
            if (m_allowAddnew && m_inAddnew)
            {
                try
                {
                    m_currencyManager.CancelCurrentEdit();
                }
                catch
                {
                }
                m_inAddnew = false;
            }
        }
        #endregion

        internal C1.Win.TrueDBGrid.Util.GridLines getRowDivider()
        {
            return m_rowDivider;
        }

        internal bool HadFocus
        {
            get
            {
                return m_hadFocus;
            }
        }

        /// <summary>
        /// The count of relation properties, which is the deepest child level a row path can reach.
        /// </summary>
        internal int GetMaxLevel()
        {
            return _relationProps.Count;
        }

        internal int GetBindingListLength(int[] rows, int level)
        {
            IBindingList il = GetCachedBindingList(rows, level, true);
            if (il == null)
                return 0;
            return il.Count;
        }

        internal bool isDesignMode()
        {
            return DesignMode;
        }

        /// <summary>
        /// Scrolls by a row and column offset. The new top row is clamped between 0 and
        /// getMaxRows(): top 5 with rows -8 gives 0, and top 5 with rows +3 when the maximum is 6
        /// gives 6. A column offset that runs past either edge throws, except that scrolling right
        /// when the last column is already fully visible returns quietly.
        /// </summary>
        internal void scrollControl(int cols, int rows)
        {
            View cview = m_views.CurrentView;

            if (rows != 0)
            {
                int top = cview.GetTopRow();
                top = Math.Max(0, top + rows);
                if (top > getMaxRows())
                    top = getMaxRows();
                cview.SetTopRow(top);
            }

            if (cols != 0)
            {
                int col;
                if (cols > 0)
                {
                    int right = cview.GetRightCol(false);
                    int lastCol = cview.PrevColumn(cview.MaxCols - 1);
                    if (right == lastCol && !cview.PartialColumn(right))
                        return;
                    // If left column plus offset passes the last column, no target exists and col
                    // becomes -1, which throws below. Otherwise nextColumn picks the column to
                    // show at the left.
                    if (cols + cview.GetLeftCol(false) > cview.PrevColumn(cview.MaxCols - 1))
                        col = -1;
                    else
                        col = cview.nextColumn(cview.GetLeftCol(false) + cols);
                }
                else
                {
                    // Scrolling left while the first column is already leftmost also yields -1 and
                    // throws.
                    if (cview.GetLeftCol(false) == cview.nextColumn(0))
                        col = -1;
                    else
                        col = cview.PrevColumn(cview.GetLeftCol(false) + cols);
                }
                if (col >= 0)
                    cview.SetLeftColumn(col);
                else
                    throw new Exception(Localization.DesignStrings.InvalidColumnOffset);
            }
        }

        /// <summary>
        /// Resets selection and rebuilds rows, and also columns unless holdfields is set. With
        /// holdfields, the existing columns are reattached to the schema. Without it, columns are
        /// recreated from the currency manager's item properties. In design mode the row count is
        /// 2, matching getMaxRows.
        /// </summary>
        internal void rebindData(bool holdfields)
        {
            m_selCols.Clear();
            m_selRows.Clear();
            int maxRows = 0;
            if (m_currencyManager != null)
                maxRows = m_currencyManager.List.Count;
            if (isDesignMode())
                maxRows = 2;

            if (holdfields)
            {
                AttachSchema(0, null, null);
                m_views.InitializeRows(maxRows);
            }
            else
            {
                m_gridColumns.Clear();
                PropertyDescriptorCollection pds = m_currencyManager.GetItemProperties();
                getSchema(pds);
                m_views.InitializeColumns(m_gridColumns);
                m_views.InitializeRows(maxRows);
            }
            m_views.resetColumnIndex();
            m_views.OnSizeChanged();
            Invalidate();
        }

        /// <summary>
        /// Chooses by layout. A modified layout or held fields keep the columns and reinitialize
        /// rows from the list count. A regular layout rebuilds the columns but leaves the rows as
        /// they are. Any other layout value does nothing.
        /// </summary>
        internal void rebindData()
        {
            if (m_layout == LayoutEnum.Modified || m_holdFields)
            {
                AttachSchema(0, null, null);
                m_views.InitializeColumns(m_gridColumns);
                m_views.InitializeRows(m_currencyManager.List.Count);
                m_views.OnSizeChanged();
                Invalidate();
            }
            else if (m_layout == LayoutEnum.Regular)
            {
                m_gridColumns.Clear();
                PropertyDescriptorCollection pds = m_currencyManager.GetItemProperties();
                getSchema(pds);
                m_views.InitializeColumns(m_gridColumns);
                m_views.OnSizeChanged();
                Invalidate();
            }
        }

        internal void themeChanged()
        {
            // The old theme is closed before Create fills _theme with a new one; nothing happens
            // when themes are unavailable.
            if (C1.Win.TrueDBGrid.Util.C1XpTheme.Available)
            {
                if (_theme != null)
                    _theme.Close();
                C1.Win.TrueDBGrid.Util.C1XpTheme.Create(this, ref _theme);
                Invalidate();
            }
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets the border for the control.
        /// </summary>
        [C1Description("Frame.BorderStyle", "Gets or sets the border for the control."), C1Category("Appearance"), Layout, Localizable(true)]
        [DefaultValue(BorderStyle.FixedSingle)]
        public BorderStyle BorderStyle
        {
            get
            {
                return m_borderStyle;
            }
            set
            {
                if (value != m_borderStyle)
                {
                    // Changing the border recreates the window handle so the new style is applied,
                    // then ComputeSize recalculates the layout.
                    m_borderStyle = value;
                    // recreate the handle
                    RecreateHandle();
                    ComputeSize();
                }
            }
        }

        /// <summary>
        /// Gets or sets the border color for the control.
        /// </summary>
        [C1Description("Frame.BorderColor", "Gets or sets the border color for the control."), C1Category("Appearance"), Layout, Localizable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public Color BorderColor
        {
            get
            {
                // An empty stored color means unset, and the getter reports
                // SystemColors.WindowFrame in that case.
                if (!m_borderColor.IsEmpty)
                    return m_borderColor;
                return SystemColors.WindowFrame;
            }
            set
            {
                if (m_borderColor != value)
                {
                    m_borderColor = value;
                    this.Invalidate();
                    // The parent's area under the control's bounds is also invalidated, children
                    // included, after the control repaints itself.
                    if (Parent != null)
                        Parent.Invalidate(Bounds, true);
                    OnBorderColorChanged(EventArgs.Empty);
                }
            }
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorderColor()
        {
            // The color is serialized only when one has been set and it differs from WindowFrame,
            // which is what the getter shows by default.
            return !m_borderColor.IsEmpty && (m_borderColor != SystemColors.WindowFrame);
        }
        /// <summary>
        /// Resets the border color of the control.
        /// </summary>
        protected void ResetBorderColor()
        {
            BorderColor = SystemColors.WindowFrame;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the InactiveStyle is applied
        /// to the grid when it loses focus.
        /// </summary>
        [C1Description("Frame.AllowInactiveStyle", "Gets or sets a value indicating whether the InactiveStyle is applied to the grid when it loses focus."), C1Category("Behavior"), Layout, Localizable(true)]
        [DefaultValue(false)]
        public bool AllowInactiveStyle
        {
            get
            {
                return _allowInactiveStyle;
            }
            set
            {
                if (_allowInactiveStyle != value)
                {
                    _allowInactiveStyle = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies if a user is allowed to sort columns.
        /// </summary>
        [C1Description("Frame.AllowSort", "Specifies if a user is allowed to sort columns."), C1Category("Behavior"), Layout, Localizable(true)]
        [DefaultValue(true)]
        public bool AllowSort
        {
            get
            {
                return m_allowSort;
            }
            set
            {
                // When turning sorting off, ResetSort runs while m_allowSort is still true.
                // SortData("") applies to the data only when sorting is allowed, so setting the
                // flag first would raise Sort but leave the data sorted.
                if (m_allowSort != value)
                {
                    if (!value)  // restore the original sort
                        ResetSort();
                    m_allowSort = value;
                }
            }
        }

        /// <summary>
        /// Specifies if the grid should automatically filter
        /// data in the filter bar.
        /// </summary>
        [C1Description("Frame.AllowFilter", "Specifies if the grid should automatically filter data in the filter bar."), C1Category("Behavior"), Layout, Localizable(true)]
        [DefaultValue(true)]
        public bool AllowFilter
        {
            get
            {
                return m_allowFilter;
            }
            set
            {
                // Turning filtering off clears any applied filter while filtering is still
                // allowed, for the same reason as AllowSort. Turning it on sets the flag first, so
                // ReapplyFilter can reach the data source. FilterChange is raised only when a
                // filter was actually cleared or reapplied.
                if (m_allowFilter != value)
                {
                    if (!value && NeedToResetFilter())
                    {
                        this.ResetFilter();
                        this.NotifyFilterChange(EventArgs.Empty);
                    }

                    m_allowFilter = value;
                    if (value && NeedToReapplyFilter())
                    {
                        ReapplyFilter();
                        this.NotifyFilterChange(EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Sets or retrieves the grid's caption text.
        /// </summary>
        [C1Description("Frame.Caption", "Sets or retrieves the grid's caption text."), C1Category("Appearance"), Layout, Localizable(true)]
        [DefaultValue("")]
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                if (_caption != value)
                {
                    // After the caption changes, the data area is recomputed and the views are
                    // resized from the old rectangle to the new one. The new rectangle is stored
                    // as the old one for the next change.
                    _caption = value;
                    calcDataArea();
                    m_views.ComputeViewSize(m_oldDataRect, m_dataRect);
                    m_oldDataRect = m_dataRect;
                    ComputeSize();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Sets or retrieves the height of the caption.
        /// </summary>
        [C1Description("Frame.CaptionHeight", "Sets or retrieves the height of the caption."), C1Category("Appearance"), Layout, Localizable(true)]
        public int CaptionHeight
        {
            get
            {
                return _captionHeight;
            }
            set
            {
                // Negative heights are ignored without error, unlike RowHeight, which throws.
                if (_captionHeight != value && value > -1)
                {
                    _captionHeight = value;
                    calcDataArea();
                    m_views.ComputeViewSize(m_oldDataRect, m_dataRect);
                    m_oldDataRect = m_dataRect;
                    ComputeSize();
                    Invalidate();
                }
            }
        }
        protected virtual bool ShouldSerializeCaptionHeight()
        {
            // The height is serialized only when it differs from the row height of the caption
            // style; ResetCaptionHeight restores that value.
            return _captionHeight != GetRowHeight(m_styleCaption);
        }
        protected void ResetCaptionHeight()
        {
            this.CaptionHeight = GetRowHeight(m_styleCaption);
        }
        /// <summary>
        /// Sets/returns height of each row in the grid
        /// </summary>
        [C1Description("Frame.RowHeight", "Sets/returns height of each row in the grid"), C1Category("Appearance"), Layout, Localizable(true)]
        public int RowHeight
        {
            get
            {
                return _rowHeight;
            }
            set
            {
                // A negative height throws ArgumentException. An unchanged value skips
                // setRowHeight.
                if (value < 0)
                    throw new ArgumentException(Localization.Strings.RowHeightMustBeNonNegative, "value");
                if (_rowHeight != value)
                    setRowHeight(value);
            }
        }
        protected virtual bool ShouldSerializeRowHeight()
        {
            // The default height is the normal style's font height plus 2, for example 15 for a
            // font height of 13, and only other heights are serialized.
            return _rowHeight != (m_styleNormal.Font.Height + 2);
        }
        #endregion
    }
}
