/*
 * Reports per-row and per-cell errors from IDataErrorInfo items and manages expression-editor
 * collections for grid and footer expressions, which are loaded from an assembly at runtime and
 * reached only through reflection (DataSource, DataMember, Columns, Remove, Rename).
 * UnboundCalcData is a DataTable kept in step with those collections: it gets one column per grid
 * expression column, and its rows are padded or trimmed to getMaxRows. Every expression operation
 * first passes IsExpressionSupported, so none of them has any effect until a collection has been
 * attached and the grid is bound or ForceExpressionSupported is set. The nested GridPosition
 * snapshots sort, expanded groups and the current row so they can be reapplied later.
 * ArrayListWrapper exposes an ArrayList as an IBindingList that raises ListChanged events.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Reflection;

namespace C1.Win.TrueDBGrid.BaseGrid
{
    public abstract partial class Frame : System.Windows.Forms.Control, ISupportInitialize
	{
        internal static bool m_deserializing = false;

        /// <summary>
        /// Returns the row-level Error text of the item at index rows[level] in the binding list
        /// cached for that level. The result is empty when no error image is set, the list is null,
        /// or the item does not implement IDataErrorInfo. Any exception, such as a bad index, is
        /// swallowed and also yields an empty string, so callers never need to guard this call.
        /// </summary>
        internal string rowError(int[] rows, int level)
        {
            if (_errorImage != null)
            {
                try
                {
                    IBindingList list = GetCachedBindingList(rows, level);
                    if(list != null)
                    {
                        // rows holds one row index per hierarchy level, so rows[level] selects the
                        // item within this level's list.
                        IDataErrorInfo info = list[rows[level]] as IDataErrorInfo;
                        if (info != null)
                            return info.Error ?? string.Empty;
                    }
                }
                catch (Exception) { }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the cell error for dc by indexing the item's IDataErrorInfo with the column's
        /// DataField. The lookup uses the column's own level for both the cached list and the row
        /// index, rows[dc.Level].
        /// </summary>
        internal string colError(int[] rows, C1DataColumn dc)
        {
            if (_errorImage != null)
            {
                try
                {
                    // The column is skipped when it is unbound (empty DataField), has no m_desc,
                    // or previously failed. _wrongCols is keyed by field name, so one failure
                    // disables the lookup for every column that shares that DataField.
                    if (dc.DataField.Length > 0 && dc.m_desc != null && !_wrongCols.Contains(dc.DataField))
                    {
                        IBindingList list = GetCachedBindingList(rows, dc.Level); ;
                        if (list != null)
                        {
                            IDataErrorInfo info = list[rows[dc.Level]] as IDataErrorInfo;
                            if (info != null)
                                return info[dc.DataField] ?? string.Empty;
                        }
                    }
                }
                catch (Exception) { _wrongCols.Add(dc.DataField); }
            }
            return string.Empty;
        }

        /// <summary>
        /// True only for a non-empty error text; a null Error from the item is returned by rowError
        /// as an empty string.
        /// </summary>
        internal bool hasRowError(int[] rows, int level)
        {
            return rowError(rows, level).Length > 0;
        }

        /// <summary>
        /// True only for a non-empty cell error text; every failure path in colError yields empty,
        /// so false.
        /// </summary>
        internal bool hasColError(int[] rows, C1DataColumn dc)
        {
            return colError(rows, dc).Length > 0;
        }

        #region ** CellEditor Support
        /// <summary>
        /// Created lazily and recreated after disposal, so each access returns a form that has not
        /// been disposed.
        /// </summary>
        internal DropDownForm DropDownForm
        {
            get
            {
                if (_dropDownForm == null || _dropDownForm.IsDisposed)
                {
                    _dropDownForm = new DropDownForm(this);
                }
                return _dropDownForm;
            }
        }
        #endregion

        #region internal properties
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal object ExpressionEditors { get;set;}
        internal object FooterExpressionEditors { get; set; }
        internal bool ForceExpressionSupported { get; set; }
        /// <summary>
        /// Maps an ExpressionType to its collection. Any other value yields null, which makes
        /// IsExpressionSupported false for that type.
        /// </summary>
        internal object ChooseExpressionCollection(ExpressionType type)
        {
            switch (type)
            {
                case ExpressionType.Grid:
                    return ExpressionEditors;
                case ExpressionType.Footer:
                    return FooterExpressionEditors;
                default:
                    return null;
            }

        }
        /// <summary>
        /// Types other than Grid and Footer are ignored, so nothing is stored for them.
        /// </summary>
        internal void SetExpressionCollection(object collection, ExpressionType type)
        {
            switch (type)
            {
                case ExpressionType.Grid:
                    ExpressionEditors = collection;
                    break;
                case ExpressionType.Footer:
                    FooterExpressionEditors = collection;
                    break;
            }

        }
        /// <summary>
        /// Holds calculated values for grid expression columns: one object-typed column per
        /// expression column name and, once it has columns, as many rows as getMaxRows reports.
        /// </summary>
        internal System.Data.DataTable UnboundCalcData { get; set; }
        internal virtual object FooterItemContext { get { return null; } }
        /// <summary>
        /// Requires both an attached collection for the type and either bound mode or
        /// ForceExpressionSupported.
        /// </summary>
        internal bool IsExpressionSupported(ExpressionType type)
        {
            return ChooseExpressionCollection(type) != null && (ForceExpressionSupported || IsBoundMode);
        }
        /// <summary>
        /// Reads the collection's Columns property by reflection. Null when grid expressions are
        /// unsupported or the collection type has no such property. The cast throws if the property
        /// holds something other than a List&lt;string&gt;.
        /// </summary>
        internal List<string> ExpressionColumns
        {
            get
            {
                if (IsExpressionSupported(ExpressionType.Grid))
                {
                    PropertyInfo info = ExpressionEditors.GetType().GetProperty("Columns");
                    if (info != null)
                        return (List<string>)info.GetValue(ExpressionEditors, null);
                }
                return null;
            }
        }

        

        /// <summary>
        /// Loads the expression editor assembly relative to the executing one and creates its
        /// collection type by name. Only when an instance is created is it stored for the given
        /// type, and the grid's current DataSource and DataMember are then pushed into it. The
        /// store must come first, because both update calls look the collection up through
        /// ChooseExpressionCollection.
        /// </summary>
        internal void AttachExpressionEditor(ExpressionType type)
        {
            C1.Reflection.AssemblyLoader asm = new C1.Reflection.AssemblyLoader("C1.Win.ExpressionEditor", Assembly.GetExecutingAssembly());
            if (asm != null)
            {
                object c = asm.CreateInstance("C1.Win.ExpressionEditor.ExpressionEditorCollection", null);
                if (c != null)
                {
                    this.SetExpressionCollection(c, type);
                    UpdateExpressionSource(type);
                    UpdateExpressionDataMember(type);
                }
            }
        }

        /// <summary>
        /// Any non-null, non-empty string passes, including one made only of spaces.
        /// </summary>
        internal bool IsValidColumnName(string name)
        {
            return name != null && name != "";
        }
        /// <summary>
        /// For grid expressions, the matching UnboundCalcData column is dropped first. For both
        /// types, the collection's Remove method is invoked by reflection and its bool result is
        /// returned. The result is false when expressions are unsupported or the collection type
        /// has no Remove method.
        /// </summary>
        internal bool RemoveExpressionEditor(string name, ExpressionType type)
        {
            if (IsExpressionSupported(type))
            {
                if (type == ExpressionType.Grid && UnboundCalcData.Columns.Contains(name))
                    UnboundCalcData.Columns.Remove(name);
                object collection = this.ChooseExpressionCollection(type);
                MethodInfo m = collection.GetType().GetMethod("Remove");
                if (m != null)
                {
                    return (bool)m.Invoke(collection, new object[] { name });
                }
            }
            return false;
        }
        /// <summary>
        /// An invalid new name turns the rename into a removal of oldName. For example,
        /// RenameExpressionEditor("Total", "", Grid) removes "Total" and returns the result of
        /// Remove.
        /// </summary>
        internal bool RenameExpressionEditor(string oldName, string newName, ExpressionType type)
        {
            if (IsExpressionSupported(type))
            {
                if (IsValidColumnName(newName))
                {
                    // The calculated column is not renamed in place. The old column and its values
                    // are dropped, and an empty column named newName is added and sized to the
                    // current row count.
                    if (type == ExpressionType.Grid && UnboundCalcData.Columns.Contains(oldName))
                    {
                        UnboundCalcData.Columns.Remove(oldName);
                        this.UpdateUnboundCalcData(newName);
                    }
                    object collection = this.ChooseExpressionCollection(type);
                    // The collection's Rename is found by reflection; if it is absent, the method
                    // returns false even though the UnboundCalcData column has already been
                    // replaced.
                    MethodInfo m = collection.GetType().GetMethod("Rename");
                    if (m != null)
                    {
                        return (bool)m.Invoke(collection, new object[] { oldName, newName });
                    }
                }
                else
                {
                    return this.RemoveExpressionEditor(oldName, type);
                }

            }
            return false;
        }

        /// <summary>
        /// Copies the grid's DataSource into the collection when the two differ; the comparison is
        /// object reference equality. It returns true only when a change was made outside a data
        /// source assignment: while _settingDataSource is set, the value is still copied but the
        /// method reports false.
        /// </summary>
        internal bool UpdateExpressionSource(ExpressionType type)
        {
            if (IsExpressionSupported(type))
            {
                object collection = this.ChooseExpressionCollection(type);
                PropertyInfo pi = collection.GetType().GetProperty("DataSource");
                if (pi != null && pi.GetValue(collection,null) != DataSource)
                {
                    pi.SetValue(collection, DataSource, null);
                    return !_settingDataSource;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares DataMember as strings, so an equal value held by a different string instance
        /// does not trigger a write. Returns true whenever the value was changed.
        /// </summary>
        internal bool UpdateExpressionDataMember(ExpressionType type)
        {
            if (IsExpressionSupported(type))
            {
                object collection = this.ChooseExpressionCollection(type);
                PropertyInfo pi = collection.GetType().GetProperty("DataMember");
                if (pi != null && (string)pi.GetValue(collection, null) != DataMember)
                {
                    pi.SetValue(collection, DataMember, null);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// No-op in the base class; the editor form is only shown by an override.
        /// </summary>
        internal virtual void OpenExpressionEditorForm(C1DataColumn col)
        {
        }
        /// <summary>
        /// No-op in the base class; checks happen only in an override.
        /// </summary>
        internal virtual void CheckExpressions()
        {
        }
        /// <summary>
        /// Empties every row and then lets UpdateUnboundCalcData add fresh rows up to getMaxRows,
        /// so the table keeps its columns and row count but loses all values. If the table did not
        /// exist yet, it is created with no columns.
        /// </summary>
        internal void ClearUnboundCalcData()
        {
            if (IsExpressionSupported(ExpressionType.Grid))
            {
                if (UnboundCalcData != null)
                    UnboundCalcData.Rows.Clear();
                this.UpdateUnboundCalcData();
            }
        }
        /// <summary>
        /// On the first call this only creates an empty, column-less table. Afterwards, if the
        /// table has columns, its rows are padded or trimmed to getMaxRows. For example, 3 rows
        /// with getMaxRows 5 adds 2 new rows; 7 rows with getMaxRows 5 removes indices 6 and then
        /// 5. A table with no columns keeps its rows untouched.
        /// </summary>
        internal void UpdateUnboundCalcData()
        {
            if (IsExpressionSupported(ExpressionType.Grid))
            {
                if (UnboundCalcData == null)
                    UnboundCalcData = new System.Data.DataTable("UnboundCalcData");
                else if (UnboundCalcData.Columns.Count > 0)
                {
                    int rMax = this.getMaxRows();
                    if (rMax > UnboundCalcData.Rows.Count)
                    {
                        for (int i = UnboundCalcData.Rows.Count; i < rMax; i++)
                            UnboundCalcData.Rows.Add(UnboundCalcData.NewRow());
                    }
                    else if (rMax < UnboundCalcData.Rows.Count)
                    {
                        // Removal runs from the end so that the indices still to be removed stay
                        // valid.
                        for (int i = UnboundCalcData.Rows.Count - 1; i >= rMax; i--)
                            UnboundCalcData.Rows.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Ensures a column named columnName exists. A new column is added as object-typed and the
        /// rows are then sized by UpdateUnboundCalcData, which returns at once after creating the
        /// table. For an existing column, values are kept unless clear is true, in which case each
        /// row's cell for that column is set to null.
        /// </summary>
        internal void UpdateUnboundCalcData(string columnName, bool clear=false)
        {
            if (IsExpressionSupported(ExpressionType.Grid))
            {
                if (UnboundCalcData == null)
                    UnboundCalcData = new System.Data.DataTable("UnboundCalcData");
                if(!UnboundCalcData.Columns.Contains(columnName))
                {
                    UnboundCalcData.Columns.Add(columnName, typeof(object));
                    this.UpdateUnboundCalcData();
                } else {
                    if(clear){
                        foreach (var row in UnboundCalcData.Rows)
                        {
                            ((System.Data.DataRow)row)[columnName] = null;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Captures the grid's sort, its opened group rows and its current row at construction, so
        /// Restore can reapply them after the data has been reloaded or regrouped. With a null
        /// frame nothing is captured and Restore returns immediately.
        /// </summary>
        internal class GridPosition
        {
            readonly int _currentRow;
            private object _sort;
            private readonly Frame _frame;
            public GridPosition(Frame frame)
            {
                if (frame != null)
                {
                    _frame = frame;
                    SaveSort();
                    SaveExpandedGroups();
                    _currentRow = frame.RowPosition;
                }
            }

            public int CurrentRow { get { return _currentRow; } }

            /// <summary>
            /// Reapplies the sort only when asked, then the group expansion, and sets the current
            /// row last. Group rows are matched by their GroupedText rather than by index, so they
            /// are found again even if a re-sort moved them.
            /// </summary>
            public void Restore(bool restoreSort)
            {
                if (_frame == null)
                    return;

                if (restoreSort)
                    RestoreSort();
                RestoreExpandedGroups();

                _frame.SetCurrentRow(CurrentRow);
            }


            /// <summary>
            /// Adds the GroupedText of every opened group row to its view's ExpandedGroupRows
            /// without duplicates. Entries are never removed here, so texts saved earlier persist
            /// even if those groups are now closed. The saved set lives on each GroupByView, not in
            /// this object.
            /// </summary>
            internal void SaveExpandedGroups()
            {
                if (_frame.m_splits == null || _frame.m_splits.Count == 0)
                    return;

                foreach (View view in _frame.m_splits)
                {
                    GroupByView groupByView = view as GroupByView;
                    if (groupByView != null)
                    {
                        for (int i = 0; i < groupByView.m_rows.Count; i++)
                        {
                            GroupRow groupRow = groupByView.m_rows[i] as GroupRow;
                            if (groupRow != null)
                            {
                                if (groupRow.Opened && !groupByView.ExpandedGroupRows.Contains(groupRow.GroupedText))
                                    groupByView.ExpandedGroupRows.Add(groupRow.GroupedText);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Opens the saved groups and closes the other opened ones. Each saved text is consumed
            /// once it has been matched.
            /// </summary>
            private void RestoreExpandedGroups()
            {
                if (_frame.m_splits == null || _frame.m_splits.Count == 0)
                    return;

                List<int> processedViews = new List<int>();
                foreach (View view in _frame.m_splits)
                {
                    GroupByView groupByView = view as GroupByView;
                    // Views are processed once per m_vertScrollGroup, so splits that share a
                    // vertical scroll group are toggled only once.
                    if (groupByView != null && !processedViews.Contains(view.m_vertScrollGroup))
                    {
                        processedViews.Add(view.m_vertScrollGroup);
                        for (int i = 0; i < groupByView.m_rows.Count; i++)
                        {
                            GroupRow groupRow = groupByView.m_rows[i] as GroupRow;
                            if (groupRow != null)
                            {
                                if (groupByView.ExpandedGroupRows.Contains(groupRow.GroupedText))
                                {
                                    if (!groupRow.Opened)
                                        groupByView.ToggleRow(i);

                                    groupByView.ExpandedGroupRows.Remove(groupRow.GroupedText);
                                    // Once every saved text has been matched, the scan stops, and
                                    // rows after this one keep their current open state.
                                    if (groupByView.ExpandedGroupRows.Count == 0)
                                        break;
                                }
                                else if (groupRow.Opened)
                                {
                                    groupByView.ToggleRow(i);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Keeps a ListSortDescriptionCollection when the binding list view supports advanced
            /// sorting, and otherwise a sort string. RestoreSort dispatches on which of the two was
            /// stored.
            /// </summary>
            private void SaveSort()
            {
                IBindingListView view = _frame._getBindingListView();
                if ((view != null) && view.SupportsAdvancedSorting)
                    _sort = _frame.buildGroupedSortConditionCollection();
                else
                {
                    _sort = _frame.buildGroupedSortCondition();
                }
            }

            /// <summary>
            /// Any exception from reapplying the sort is swallowed. A null or unexpected stored
            /// value does nothing.
            /// </summary>
            public void RestoreSort()
            {
                try
                {
                    if (_sort is string)
                        _frame.SortData((string)_sort);
                    else if (_sort is ListSortDescriptionCollection)
                        _frame.SortData((ListSortDescriptionCollection)_sort);
                }
                catch
                { }
            }

            /// <summary>
            /// Unlike SaveExpandedGroups, this also removes the texts of groups that are now
            /// closed, so each view's set matches the current open state exactly.
            /// </summary>
            public void UpdateExpandedGroups()
            {
                if (_frame.m_splits == null || _frame.m_splits.Count == 0)
                    return;

                foreach (View view in _frame.m_splits)
                {
                    GroupByView groupByView = view as GroupByView;
                    if (groupByView != null)
                    {
                        for (int i = 0; i < groupByView.m_rows.Count; i++)
                        {
                            GroupRow groupRow = groupByView.m_rows[i] as GroupRow;
                            if (groupRow != null)
                            {
                                if (groupRow.Opened && !groupByView.ExpandedGroupRows.Contains(groupRow.GroupedText))
                                    groupByView.ExpandedGroupRows.Add(groupRow.GroupedText);
                                if (!groupRow.Opened && groupByView.ExpandedGroupRows.Contains(groupRow.GroupedText))
                                    groupByView.ExpandedGroupRows.Remove(groupRow.GroupedText);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a collection of property descriptors with the chain of parent descriptors they
        /// belong under.
        /// </summary>
        internal class PropertyDesc
        {
            public PropertyDesc(PropertyDescriptorCollection propertyDescriptors, PropertyDescriptor[] parents)
            {
                this.PropertyDescriptors = propertyDescriptors;
                this.Parents = parents;
            }

            public PropertyDescriptorCollection PropertyDescriptors { get; set; }

            public PropertyDescriptor[] Parents { get; set; }
        }

        /// <summary>
        /// Adapts an ArrayList to IBindingList; reads and writes pass straight through to it. Add,
        /// Insert and RemoveAt raise ListChanged with the affected index. Remove(object), Clear and
        /// the indexer setter raise no event. AddNew returns null, and every sorting, searching and
        /// indexing member throws NotSupportedException.
        /// </summary>
        internal class ArrayListWrapper : IBindingList
        {
            private readonly ArrayList _internalList;

            public ArrayListWrapper(ArrayList list)
            {
                _internalList = list;
            }


            #region IEnumerable Members

            public IEnumerator GetEnumerator()
            {
                return _internalList.GetEnumerator();
            }

            #endregion

            #region ICollection Members

            public int Count
            {
                get { return _internalList.Count; }
            }

            public Boolean IsSynchronized
            {
                get { return _internalList.IsSynchronized; }
            }

            public Object SyncRoot
            {
                get { return _internalList.SyncRoot; }
            }

            public void CopyTo(Array array, int index)
            {
                _internalList.CopyTo(array, index);
            }

            #endregion

            #region IList Members

            public bool IsFixedSize
            {
                get { return _internalList.IsFixedSize; }
            }

            public bool IsReadOnly
            {
                get { return _internalList.IsReadOnly; }
            }

            public object this[int index]
            {
                get { return _internalList[index]; }
                set { _internalList[index] = value; }
            }

            public void Clear()
            {
                _internalList.Clear();
            }

            public bool Contains(object value)
            {
                return _internalList.Contains(value);
            }

            public int IndexOf(object value)
            {
                return _internalList.IndexOf(value);
            }

            public void Remove(object value)
            {
                _internalList.Remove(value);
            }

            /// <summary>
            /// The count taken before appending is the new item's index. For example, with 4 items
            /// the value lands at index 4, and the ItemAdded event carries 4.
            /// </summary>
            public int Add(object value)
            {
                int index = _internalList.Count;
                _internalList.Add(value);

                OnInsertComplete(index, value);
                return index;
            }

            public void Insert(int index, object value)
            {
                _internalList.Insert(index, value);

                OnInsertComplete(index, value);
            }

            /// <summary>
            /// The item is read before removal so it can still be handed to OnRemoveComplete; the
            /// event reports the index the item used to occupy.
            /// </summary>
            public void RemoveAt(int index)
            {
                Object obj = _internalList[index];
                _internalList.RemoveAt(index);

                OnRemoveComplete(index, obj);
            }
            #endregion

            #region IBindingList Members

            /// <summary>
            /// Raises nothing when there are no subscribers.
            /// </summary>
            protected virtual void OnListChanged(ListChangedEventArgs ev)
            {
                if (ListChanged != null)
                    ListChanged(this, ev);
            }

            /// <summary>
            /// Gets whether you can update items in the list.  
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.AllowEdit.
            /// </remarks>
            bool IBindingList.AllowEdit
            {
                get { return true; }
            }

            /// <summary>
            /// Gets whether you can add items to the list using AddNew.
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.AllowNew.
            /// </remarks>
            bool IBindingList.AllowNew
            {
                get { return false; }
            }

            /// <summary>
            /// Gets whether you can remove items from the list.
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.AllowRemove.
            /// </remarks>
            bool IBindingList.AllowRemove
            {
                get { return true; }
            }

            /// <summary>
            /// Gets whether a ListChanged event is raised when the list changes or an item in the list changes.
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.SupportsChangeNotification.
            /// </remarks>
            bool IBindingList.SupportsChangeNotification
            {
                get { return true; }
            }

            /// <summary>
            /// Gets whether the list supports searching using the Find method.
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.SupportsSearching.
            /// </remarks>
            bool IBindingList.SupportsSearching
            {
                get { return false; }
            }

            /// <summary>
            /// Gets whether the list supports sorting.
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.SupportsSorting.
            /// </remarks>
            bool IBindingList.SupportsSorting
            {
                get { return false; }
            }

            /// <summary>
            /// Occurs when the list changes or an item in the list changes.
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.ListChanged.
            /// </remarks>
            public event ListChangedEventHandler ListChanged;

            /// <summary>
            /// Adds a new item to the list.
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.AddNew.
            /// </remarks>
            object IBindingList.AddNew()
            {
                return null;
            }

            /// <summary>
            /// Gets whether the items in the list are sorted.
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.IsSorted.
            /// </remarks>
            bool IBindingList.IsSorted
            {
                get { throw new NotSupportedException(); }
            }

            /// <summary>
            /// Gets the direction the items in the list are sorted.
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.SortDirection.
            /// </remarks>
            ListSortDirection IBindingList.SortDirection
            {
                get { throw new NotSupportedException(); }
            }

            /// <summary>
            /// Gets the System.ComponentModel.PropertyDescriptor that is being used for
            /// sorting.
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.SortProperty.
            /// </remarks>
            PropertyDescriptor IBindingList.SortProperty
            {
                get { throw new NotSupportedException(); }
            }

            /// <summary>
            /// Adds the System.ComponentModel.PropertyDescriptor to the indexes used for
            /// searching.
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.AddIndex.
            /// </remarks>
            void IBindingList.AddIndex(PropertyDescriptor property)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Sorts the list based on a System.ComponentModel.PropertyDescriptor and
            /// a System.ComponentModel.ListSortDirection.
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.ApplySort.
            /// </remarks>
            void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Returns the index of the row that has the given System.ComponentModel.PropertyDescriptor.
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.Find.
            /// </remarks>
            int IBindingList.Find(PropertyDescriptor property, object key)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Removes the System.ComponentModel.PropertyDescriptor from the indexes used for
            /// searching.
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.RemoveIndex.
            /// </remarks>
            void IBindingList.RemoveIndex(PropertyDescriptor property)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Removes any sort applied with ApplySort.
            /// </summary>
            /// 
            /// <remarks>
            /// From IBindingList.RemoveSort.
            /// </remarks>
            void IBindingList.RemoveSort()
            {
                throw new NotSupportedException();
            }

            protected void OnInsertComplete(int index, object value)
            {
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            }

            protected void OnRemoveComplete(int index, object value)
            {
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            }

            readonly ListChangedEventArgs resetEvent = new ListChangedEventArgs(ListChangedType.Reset, -1);

            protected void OnSetComplete(int index, object oldValue, object newValue)
            {
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            }
            #endregion
        }

        /// <summary>
        /// Holds two related values, a bool flag and a row object.
        /// </summary>
        internal struct SyncPosition
        {
            internal bool _syncPosition;
            internal object _currentRowObj;
        }

        /// <summary>
        /// Static, so one table is shared by every Frame instance in the process.
        /// </summary>
        internal static Hashtable _cursors = new Hashtable();
    }

}
