/*
 * Implements the concrete data handlers that report code walks record by record.
 * AdvancedDataHandler takes a DataTable, adds columns for calculated fields, and fills them. It
 * applies the data source filter and an external filter, either through the DataView RowFilter or
 * by deleting rows that fail a script expression, and can build a sorted index of row positions. A
 * private enumerator then turns handler positions into the view row index that its fields read.
 * BookmarkListDataHandler walks a list of a parent handler's bookmarks, moving the parent to each
 * one and sharing its fields. DataViewDataHandler uses the list-position logic of
 * ListBasedDataHandler over a ready DataView, and FlexReportRecordsetDataHandler passes every
 * navigation call to an IC1FlexReportRecordset.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using BELVIVAN.Report.ScriptEngine;
using System.Runtime.CompilerServices;
using BELVIVAN.Document.Drawing;
using System.Windows;
using BELVIVAN.Report.ScriptEngine.VisualBasic;

namespace BELVIVAN.Report
{
    #region DataHandler specific for document instances
    /// <summary>
    /// Advanced data handler based on the DataTable and DataView.
    /// All the data processing (filtering, sorting, adding calculated fields) is performed
    /// by ADO.NET tools.
    /// </summary>
    internal class AdvancedDataHandler : DataSourceBasedDataHandler
    {
        /// <summary>
        /// The table passed in. The constructor adds columns to it for calculated fields and writes
        /// their values into its rows, so the caller's table object is changed.
        /// </summary>
        private DataTable _dataTable;
        /// <summary>
        /// View over _dataTable that carries any ADO.NET RowFilter and from which failing rows are
        /// deleted. Every row index in this class, including _currentRecordIndex and
        /// SortedListItem.RecordIndex, is an index into this view.
        /// </summary>
        private DataView _dataView;
        /// <summary>
        /// During construction this is a DataEnumeratorIgnoreMaxRecords. At the end of the
        /// constructor it is replaced by a simple or sorted enumerator that honours MaxRecords.
        /// </summary>
        private DataEnumerator _dataEnumerator;
        /// <summary>
        /// Index of the current row in _dataView, written by the enumerators and read by every
        /// DataField.Value. A negative value, or one at or past the view count, means there is no
        /// current row.
        /// </summary>
        private int _currentRecordIndex;

        /// <summary>
        /// The steps run in a set order. Columns for calculated fields are added and field objects
        /// are built. Filters that do not mention calculated fields are applied. Calculated values
        /// are then computed for the rows that remain, filters that do mention them are applied,
        /// and sorting comes last so it sees final values. The data scope pushed below is popped in
        /// the finally block even when a parse error throws DataAccessException.
        /// </summary>
        public AdvancedDataHandler(DataSource dataSource, DataTable dataTable, string externalFilter)
            : base(dataSource)
        {
            _dataTable = dataTable;

            // Add table columns for calculated fields
            int originalColumnCount = _dataTable.Columns.Count;
            foreach (CalculatedField field in this.DataSource.CalculatedFields)
            {
                // A calculated field whose name already exists as a column gets no column of its
                // own. A warning is logged, and the value loop later skips the field because no
                // added column matches it.
                if (_dataTable.Columns.IndexOf(field.Name) >= 0)
                {
                    this.Report.AddToLog(BELVIVAN.Document.LogEntrySeverity.Warning,
                        Strings.DataSourceFieldAlreadyExists,
                        field.Name, this.DataSource.Name);
                }
                else
                {
                    // Added columns come after all original columns, in CalculatedFields order;
                    // the column-matching cursor below relies on this.
                    _dataTable.Columns.Add(field.Name, field.Type);
                }
            }

            // Build data fields collection
            List<BELVIVAN.Report.DataField> dataFieldsList = new List<BELVIVAN.Report.DataField>();
            for (int i = 0; i < _dataTable.Columns.Count; i++)
            {
                // Columns at or past originalColumnCount were added above, so their fields report
                // Calculated as true. Example: 3 source columns plus 2 added columns give fields 3
                // and 4 flagged as calculated.
                dataFieldsList.Add(new DataField(this, _dataTable.Columns[i], i >= originalColumnCount));
            }
            m_Fields = new DataFieldCollection(dataFieldsList);

            // Create data view
            _dataView = new DataView(_dataTable);

            // Open script context
            ReportScriptContextBase sc = this.DataSource.ParentReport.ScriptContext;
            // The scope makes this handler's fields visible to the script context while the
            // filter, calculated field and sort expressions are parsed and evaluated.
            sc.PushDataScope(new DataHandlerDataScope(this, dataSource, dataSource.Name));
            sc.ParseGlobalScripts();

            // Populate calculated fields
            _dataTable.BeginLoadData();

            try
            {
                // Positions during construction ignore MaxRecords, so every row in the view is
                // filtered, calculated and sorted.
                _dataEnumerator = new DataEnumeratorIgnoreMaxRecords(this);

                // A filter that names a calculated field has to wait until calculated values are
                // written. Other filters run first, so the calculated-value loop visits fewer
                // rows.
                bool externalFilterUsesCalculatedFields = false;
                if (!string.IsNullOrEmpty(externalFilter))
                    externalFilterUsesCalculatedFields = AreCalculatedFieldsReferenced(externalFilter);

                bool filterUsesCalculatedFields = false;
                ExpressionInfo filterExpressionInfo = null;
                if (!string.IsNullOrEmpty(this.DataSource.Filter))
                {
                    filterUsesCalculatedFields = AreCalculatedFieldsReferenced(this.DataSource.Filter);

                    // A VBScript filter is parsed once, before any row is touched, so an invalid
                    // expression throws early. ADO.NET syntax goes to RowFilter instead.
                    if (this.DataSource.FilterSyntax == FilterExpressionSyntax.VBScript)
                    {
                        filterExpressionInfo = sc.Parse(this.DataSource.Filter);
                        if (filterExpressionInfo == null)
                        {
                            throw new DataAccessException(string.Format(Strings.DataSourceInvalidFilterExpression,
                                this.DataSource.Filter, this.DataSource.Name));
                        }
                    }
                }

                // The external filter only ever goes to RowFilter, so it is handled as ADO.NET
                // syntax.
                if (!externalFilterUsesCalculatedFields && !string.IsNullOrEmpty(externalFilter))
                    _dataView.RowFilter = externalFilter;

                if (!filterUsesCalculatedFields && !string.IsNullOrEmpty(this.DataSource.Filter))
                {
                    if (this.DataSource.FilterSyntax == FilterExpressionSyntax.ADONET)
                    {
                        SetFilter(_dataView, this.DataSource.Filter);
                    }
                    else
                    {
                        // ApplyFilter runs while _dataEnumerator still ignores MaxRecords, so all
                        // rows of the view are tested.
                        ApplyFilter(sc, filterExpressionInfo);
                    }
                }

                // True only when at least one calculated field got its own column.
                if (originalColumnCount < _dataTable.Columns.Count)
                {
                    // ei and columnIndex run parallel to CalculatedFields. An entry stays null or
                    // -1 for a field with no added column or an empty expression, and that field's
                    // column is left unwritten.
                    ExpressionInfo[] ei = new ExpressionInfo[this.DataSource.CalculatedFields.Count];
                    int[] columnIndex = new int[this.DataSource.CalculatedFields.Count];
                    int nextColumn = originalColumnCount;
                    for (int i = 0; i < this.DataSource.CalculatedFields.Count; i++)
                    {
                        CalculatedField field = this.DataSource.CalculatedFields[i];
                        columnIndex[i] = -1;
                        // Because added columns follow CalculatedFields order, one forward cursor
                        // pairs them up. Example: 3 original columns and fields A (already a
                        // column), B, C. A finds column 3 named B and gets -1, B takes 3, and C
                        // takes 4.
                        if (nextColumn < _dataTable.Columns.Count && _dataTable.Columns[nextColumn].ColumnName == field.Name)
                            columnIndex[i] = nextColumn++;
                        if (columnIndex[i] >= 0 && !string.IsNullOrEmpty(field.Expression))
                        {
                            ei[i] = sc.Parse(field.Expression);

                            // A null parse result marks an invalid expression; this throws before
                            // any row is written.
                            if (ei[i] == null)
                            {
                                throw new DataAccessException(string.Format(Strings.DataSourceInvalidCalculatedFieldExpression,
                                    field.Expression, field.Name, this.DataSource.Name));
                            }
                        }
                    }

                    _currentRecordIndex = 0;
                    // The loop advances _currentRecordIndex, which the enumerator and the fields
                    // read, so each evaluation sees the row being written. Calculated field i is
                    // stored in the column that was added for it.
                    while (_currentRecordIndex < _dataView.Count)
                    {
                        // Fields are evaluated in CalculatedFields order within a row, so an
                        // expression that reads a calculated field listed earlier sees the value
                        // already written for this row.
                        for (int i = 0; i < this.DataSource.CalculatedFields.Count; i++)
                        {
                            if (ei[i] != null)
                            {
                                object val;
                                sc.Evaluate(ei[i].Expression, null, out val);

                                // A null script result is stored as DBNull.Value, the DataTable
                                // marker for a missing value.
                                if (val == null)
                                    _dataView[_currentRecordIndex][columnIndex[i]] = DBNull.Value;
                                else
                                    _dataView[_currentRecordIndex][columnIndex[i]] = val;
                            }
                        }
                        _currentRecordIndex++;
                    }
                }

                // Calculated values exist now, so filters that reference them can run; SetFilter
                // ANDs each one with any filter set earlier.
                if (externalFilterUsesCalculatedFields && !string.IsNullOrEmpty(externalFilter))
                    SetFilter(_dataView, externalFilter);

                if (filterUsesCalculatedFields && !string.IsNullOrEmpty(this.DataSource.Filter))
                {
                    if (this.DataSource.FilterSyntax == FilterExpressionSyntax.ADONET)
                    {
                        SetFilter(_dataView, this.DataSource.Filter);
                    }
                    else
                    {
                        ApplyFilter(sc, filterExpressionInfo);
                    }
                }

                // If sorting specified, handle separately, otherwise use the _dataView as is
                if (this.DataSource.SortDefinitions.Count > 0)
                {
                    // With no rows left, or with definitions that IsSortingSpecified rejects, no
                    // sort index is built and view order is kept.
                    if (_dataView.Count > 0 && this.DataSource.SortDefinitions.IsSortingSpecified())
                    {
                        // Sort walks every view row with a fresh enumerator that ignores
                        // MaxRecords; the sorted enumerator then limits access to the first
                        // MaxRecords entries in sorted order.
                        SortedList sortedList = Sort(this.DataSource.SortDefinitions, sc,
                            new DataEnumeratorIgnoreMaxRecords(this));
                        // From here on, positions are indexes into sortedList, not view rows.
                        _dataEnumerator = new DataEnumeratorSorted(this, sortedList);
                    }
                    else
                        _dataEnumerator = new DataEnumeratorSimple(this);
                }
                else
                {
                    // Without sort definitions, positions stay view row indexes, capped by
                    // MaxRecords.
                    _dataEnumerator = new DataEnumeratorSimple(this);
                }
            }
            finally
            {
                // EndLoadData pairs with BeginLoadData above. Popping the scope here keeps the
                // script context's scope stack balanced whether or not construction threw.
                _dataTable.EndLoadData();
                sc.PopDataScope();
            }
        }

        /// <summary>
        /// Checks if the filter references any calculated field.
        /// </summary>
        /// <param name="filter">The filter expression.</param>
        /// <returns>True if the filter references any calculated field, false otherwise.</returns>
        private bool AreCalculatedFieldsReferenced(string filter)
        {
            // The test is a text search of the filter for each calculated field name, using
            // StringParser.IndexOfIndent with the DefaultIgnoreCase parameters. The first match
            // returns true.
            foreach (CalculatedField field in this.DataSource.CalculatedFields)
            {
                if (StringParser.IndexOfIndent(filter, field.Name, StringParser.Params.DefaultIgnoreCase) >= 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Tests each row in view order with the parsed filter expression and deletes every row for
        /// which it evaluates to false.
        /// </summary>
        private void ApplyFilter(ReportScriptContextBase sc, ExpressionInfo filterExpression)
        {
            _dataEnumerator.Position = 0;

            while (_dataEnumerator.Position < _dataEnumerator.Count)
            {
                // Position sets _currentRecordIndex, which the fields read, so the expression sees
                // the row at the current position.
                if (!sc.Evaluate(filterExpression.Expression, true))
                {
                    // The deleted row leaves the view and Count shrinks, so the position is not
                    // advanced because the next row has moved into it. Example: with rows 0..4, if
                    // row 1 fails, old row 2 is now at index 1 and is tested next.
                    _dataView.Delete(_dataEnumerator.Position);
                }
                else
                    _dataEnumerator.Position++;
            }
        }

        /// <summary>
        /// Builds a list of view row indexes ordered by the sort definitions. Each row's key values
        /// are evaluated once, and the row is inserted at the place found by binary search.
        /// </summary>
        private SortedList Sort(SortDefinitionCollection sorting,
            ReportScriptContextBase sc, DataEnumerator dataEnumerator)
        {
            List<ExpressionInfo> sortExpressions = new List<ExpressionInfo>();
            List<SortDirection> sortDirections = new List<SortDirection>();

            foreach (SortDefinition sortDefinition in sorting)
            {
                // Definitions with an empty expression are skipped together with their direction,
                // so sortDirections stays aligned with sortExpressions.
                if (!string.IsNullOrEmpty(sortDefinition.Expression))
                {
                    ExpressionInfo exprInfo = sc.Parse(sortDefinition.Expression.Value);
                    if (exprInfo == null)
                    {
                        throw new DataAccessException(string.Format(Strings.DataSourceSortExpressionInvalid,
                            sortDefinition.Expression.Value, sorting.Owner.Name));
                    }
                    sortExpressions.Add(exprInfo);
                    sortDirections.Add(sortDefinition.Direction.Value);
                }
            }

            SortedList sortedList = new SortedList(sorting);

            int count = dataEnumerator.Count;
            dataEnumerator.Position = 0;
            while (dataEnumerator.Position < count)
            {
                // A new array is made for each row because it is kept in that row's sorted item
                // and compared against during later insertions.
                object[] sortValues = new object[sortExpressions.Count];
                for (int i = 0; i < sortExpressions.Count; i++)
                    sc.Evaluate(sortExpressions[i].Expression, null, out sortValues[i]);

                int insIndex;
                // When an equal key already exists, index is that item's position, and Insert
                // places the new row in front of it.
                sortedList.FindObjectIndex(sc, sortDirections, sortValues, out insIndex);
                // Position is stored as the record index; with the ignore-max-records enumerator
                // it is the view row index itself.
                sortedList.Insert(insIndex, dataEnumerator.Position, sortValues);
                dataEnumerator.Position++;
            }

            // Speed up garbage collection of the calculated sort expression values
            foreach (SortedListItem item in sortedList)
                item.Values = null;

            return sortedList;
        }

        /// <summary>
        /// Combines the new filter with the current RowFilter using AND. Example: RowFilter "Qty
        /// &gt; 0" plus "Price &lt; 10" gives "(Qty &gt; 0) and (Price &lt; 10)".
        /// </summary>
        private void SetFilter(DataView dataView, string filter)
        {
            if (string.IsNullOrEmpty(_dataView.RowFilter))
                _dataView.RowFilter = filter;
            else
                _dataView.RowFilter = String.Format("({0}) and ({1})", _dataView.RowFilter, filter);
        }

        #region DataHandler implementation

        public override bool BOF()
        {
            // Positions are those of the current enumerator: view rows, or sorted-list indexes
            // when a sort is active.
            return (_dataEnumerator.Position == 0);
        }

        public override bool EOF()
        {
            // Uses the enumerator's Count, which MaxRecords can cap, so EOF can be reached before
            // the last view row.
            return (_dataEnumerator.Position >= _dataEnumerator.Count);
        }

        public override void MoveFirst()
        {
            _dataEnumerator.Position = 0;
        }

        public override void MoveLast()
        {
            // On an empty set this sets Position to -1, which leaves no current row, so the fields
            // return null.
            _dataEnumerator.Position = _dataEnumerator.Count - 1;
        }

        public override void MoveNext()
        {
            // MoveNext stops at Count, one past the last record, which is the EOF position.
            if (_dataEnumerator.Position < _dataEnumerator.Count) _dataEnumerator.Position++;
        }

        public override void MovePrevious()
        {
            if (_dataEnumerator.Position > 0) _dataEnumerator.Position--;
        }

        public override int GetBookmark()
        {
            // A bookmark is the enumerator position, so passing it back to SetBookmark returns to
            // the same place in either sorted or unsorted order.
            return _dataEnumerator.Position;
        }

        public override void SetBookmark(int bookmark)
        {
            _dataEnumerator.Position = bookmark;
        }

        /// <summary>
        /// Returns the number of records in the data source.
        /// </summary>
        public override int Count
        {
            get { return _dataEnumerator.Count; }
        }

        #endregion // DataHandler implementation

        #region Public properties

        public DataView DataView
        {
            get { return _dataView; }
        }

        #endregion // Public properties

        #region Class SortedList

        /// <summary>
        /// Pairs a view row index with its evaluated sort keys. Values is needed only while
        /// inserting and is cleared once the list is built.
        /// </summary>
        class SortedListItem
        {
            internal object[] Values;
            internal int RecordIndex;
        }

        /// <summary>
        /// List kept in the order that Compare defines; an item's list index is the sorted position
        /// used by DataEnumeratorSorted.
        /// </summary>
        class SortedList : List<SortedListItem>
        {
            public SortDefinitionCollection Sorting;

            public SortedList(SortDefinitionCollection sorting)
                : base()
            {
                this.Sorting = sorting;
            }

            /// <summary>
            /// Compares key arrays from left to right; the first unequal key decides, negated when
            /// its direction is Descending. Example: with keys (A asc, B desc), comparing (1,5)
            /// with (1,7) ties on A, B gives a negative result, and negation makes it positive, so
            /// (1,5) sorts after (1,7).
            /// </summary>
            private int Compare(ScriptEngine.ScriptEngine se, List<SortDirection> directions, object[] v1, object[] v2)
            {
                for (int i = 0; i < v1.Length; i++)
                {
                    int r = se.Compare(v1[i], v2[i]);
                    if (r != 0)
                    {
                        if (directions[i] == SortDirection.Descending) return -r;
                        return r;
                    }
                }
                return 0;
            }

            /// <summary>
            /// Binary search. Returns true with an equal item's index, or false with the index
            /// where values would be inserted to keep the order. Example: for keys 1,3,5 and value
            /// 4, index 1 (3&lt;4) moves i to 2, index 2 (5&gt;4) moves j to 1, and the loop ends
            /// with index 2.
            /// </summary>
            public bool FindObjectIndex(ReportScriptContextBase rsc,
                List<SortDirection> directions,
                object[] values, out int index)
            {
                // For an empty list the insertion point is 0; the do-while below needs at least
                // one item.
                if (this.Count == 0)
                {
                    index = 0;
                    return false;
                }

                int i = 0;
                int j = this.Count - 1;
                do
                {
                    index = ((j - i) / 2) + i;
                    int r = Compare(rsc.ScriptEngine, directions, this[index].Values, values);
                    if (r == 0) return true;
                    if (r < 0) i = index + 1;
                    else j = index - 1;
                } while (i <= j);

                index = i;
                return false;
            }

            public SortedListItem Insert(int index, int recordIndex, object[] values)
            {
                SortedListItem item = new SortedListItem() 
                                                    { RecordIndex = recordIndex, Values = values };
                this.Insert(index, item);
                return item;
            }
        }

        #endregion // SortedList

        #region DataEnumerator classes

        /// <summary>
        /// Turns a handler position into _currentRecordIndex and gives the number of reachable
        /// positions. Subclasses differ in whether MaxRecords applies and whether positions follow
        /// sorted order.
        /// </summary>
        private abstract class DataEnumerator
        {
            protected AdvancedDataHandler m_Owner;
            
            public DataEnumerator(AdvancedDataHandler owner)
            {
                m_Owner = owner;
            }

            public abstract int Position { get; set; }
            public abstract int Count { get; }
        }

        private class DataEnumeratorIgnoreMaxRecords : DataEnumerator
        {
            public DataEnumeratorIgnoreMaxRecords(AdvancedDataHandler owner)
                : base(owner) { }

            public override int Position
            {
                get { return m_Owner._currentRecordIndex; }
                set { m_Owner._currentRecordIndex = value; }
            }

            public override int Count
            {
                get { return m_Owner._dataView.Count; }
            }
        }

        /// <summary>
        /// Caps Count at MaxRecords when that value is positive. Example: MaxRecords 100 with 250
        /// view rows gives 100, and MaxRecords 0 gives 250. The count is taken once, when the
        /// enumerator is built.
        /// </summary>
        private abstract class DataEnumeratorUsesMaxRecords : DataEnumerator
        {
            private int _count;

            public DataEnumeratorUsesMaxRecords(AdvancedDataHandler owner)
                : base(owner) 
            {
                if (m_Owner.DataSource.MaxRecords <= 0)
                {
                    _count = m_Owner._dataView.Count;
                }
                else
                {
                    _count = Math.Min(m_Owner.DataSource.MaxRecords, m_Owner._dataView.Count);
                }
            }

            public override int Count
            {
                get { return _count; }
            }
        }

        /// <summary>
        /// Position is the view row index itself, so records come in view order.
        /// </summary>
        private class DataEnumeratorSimple : DataEnumeratorUsesMaxRecords
        {
            public DataEnumeratorSimple(AdvancedDataHandler owner)
                : base(owner) 
            { 
            }

            public override int Position
            {
                get { return m_Owner._currentRecordIndex; }
                set { m_Owner._currentRecordIndex = value; }
            }
        }

        private class DataEnumeratorSorted : DataEnumeratorUsesMaxRecords
        {
            public SortedList SortedList;
            private int _position;

            public DataEnumeratorSorted(AdvancedDataHandler owner, SortedList sortedList)
                : base(owner) 
            { 
                this.SortedList = sortedList ;
            }

            /// <summary>
            /// Maps sorted position _position to its view row through SortedList. A negative
            /// position sets _currentRecordIndex to -1, and a position at or past Count sets it to
            /// Count.
            /// </summary>
            public override int Position
            {
                get { return _position; }
                set 
                { 
                    _position = value;
                    if (_position < 0)
                        m_Owner._currentRecordIndex = -1;
                    else if (_position >= this.Count)
                        m_Owner._currentRecordIndex = this.Count;
                    else
                        m_Owner._currentRecordIndex = this.SortedList[_position].RecordIndex;
                }
            }
        }


        #endregion // DataEnumerator classes

        #region Data field implementation

        /// <summary>
        /// Column-backed field whose value comes from the row at the handler's _currentRecordIndex,
        /// so it follows whichever enumerator is active.
        /// </summary>
        private class DataField : BELVIVAN.Report.DataField
        {
            public AdvancedDataHandler DataHandler;
            public DataColumn DataColumn;
            private bool _calculated;

            public DataField(AdvancedDataHandler dataHandler, DataColumn dataColumn, bool calculated)
            {
                this.DataHandler = dataHandler;
                this.DataColumn = dataColumn;
                _calculated = calculated;
            }

            #region DataField implementation

            public override string Name
            {
                get { return this.DataColumn.ColumnName; }
            }

            public override bool Calculated
            {
                get { return _calculated; }
            }

            public override Type Type
            {
                get { return this.DataColumn.DataType; }
            }

            public override object Value
            {
                get
                {
                    // Returns null when there is no current row, for example after MoveLast on an
                    // empty set.
                    if (DataHandler._currentRecordIndex < 0 ||
                        DataHandler._currentRecordIndex >= DataHandler._dataView.Count)
                        return null;
                    // Reads by column ordinal from the view row; calculated columns hold the
                    // values written in the constructor.
                    return DataHandler._dataView[DataHandler._currentRecordIndex][this.DataColumn.Ordinal];
                }
            }

            #endregion

        }

        #endregion // Data field implementation
    }

    /// <summary>
    /// Data handler class to access data through collections of bookmarks organized into a tree used to
    /// group data.
    /// </summary>
    internal class BookmarkListDataHandler : DataHandler
    {
        /// <summary>
        /// Handler that holds the records; this class only moves it.
        /// </summary>
        private DataHandler _parentDataHandler;
        /// <summary>
        /// Bookmarks of the parent handler in the order they are walked; each one is passed to the
        /// parent's SetBookmark.
        /// </summary>
        private List<int> _bookmarks;
        /// <summary>
        /// Index into _bookmarks, not a parent bookmark; it equals Count at EOF.
        /// </summary>
        private int _position;

        public BookmarkListDataHandler(List<int> bookmarks, DataHandler parentDataHandler)
        {
            _bookmarks = bookmarks;
            _parentDataHandler = parentDataHandler;
            _position = 0;
            // The parent's own field collection, so field values come from whatever record the
            // parent is on.
            m_Fields = _parentDataHandler.Fields;
        }

        #region DataHandler implementation

        /// <summary>
        /// Tests if the datahandler is on the first position.
        /// </summary>
        public override bool BOF()
        {
            return (_position == 0);
        }

        /// <summary>
        /// Tests if the datahandler is on the position following the last one.
        /// </summary>
        public override bool EOF()
        {
            return (_position >= _bookmarks.Count);
        }

        /// <summary>
        /// Moves to the first position.
        /// </summary>
        public override void MoveFirst()
        {
            _position = 0;
            // The parent moves along with the local position so the shared fields read the record
            // for this bookmark.
            _parentDataHandler.SetBookmark(_bookmarks[0]);
        }

        /// <summary>
        /// Moves to the last position.
        /// </summary>
        public override void MoveLast()
        {
            _position = _bookmarks.Count - 1;
            _parentDataHandler.SetBookmark(_bookmarks[_position]);
        }

        /// <summary>
        /// Moves to the next position.
        /// </summary>
        public override void MoveNext()
        {
            if (_position < _bookmarks.Count)
            {
                _position++;

                if (_position < _bookmarks.Count)
                    _parentDataHandler.SetBookmark(_bookmarks[_position]);
                else
                {
                    // Past the last bookmark, the parent is moved to its own position after its
                    // last record instead of staying on the last bookmarked one.
                    _parentDataHandler.MoveLast();
                    _parentDataHandler.MoveNext();
                }
            }
        }

        /// <summary>
        /// Moves to the previous position.
        /// </summary>
        public override void MovePrevious()
        {
            if (_position > 0)
            {
                _position--;
                _parentDataHandler.SetBookmark(_bookmarks[_position]);
            }
        }

        /// <summary>
        /// Returns a bookmark for the current position.
        /// </summary>
        public override int GetBookmark()
        {
            // Returns the local index, so a bookmark from this handler only makes sense to this
            // handler's SetBookmark.
            return _position;
        }

        /// <summary>
        /// Moves to a position corresponding to the bookmark.
        /// </summary>
        public override void SetBookmark(int bookmark)
        {
            // A bookmark at or past Count moves the parent past its last record, as MoveNext does
            // at the end.
            _position = bookmark;
            if (bookmark < _bookmarks.Count)
                _parentDataHandler.SetBookmark(_bookmarks[_position]);
            else
            {
                _parentDataHandler.MoveLast();
                _parentDataHandler.MoveNext();
            }
        }

        /// <summary>
        /// Returns the number of records in the data source.
        /// </summary>
        public override int Count
        {
            get { return _bookmarks.Count; }
        }

        #endregion // DataHandler implementation

    }

    /// <summary>
    /// Data handler class to access data stored in a DataView object.
    /// </summary>
    internal class DataViewDataHandler : ListBasedDataHandler
    {
        private DataView _dataView;

        public DataViewDataHandler(DataSource dataSource, DataView dataView)
            : base(dataSource)
        {
            // Positions from ListBasedDataHandler are row indexes into this view as given.
            _dataView = dataView;

            // Create fields
            List<BELVIVAN.Report.DataField> dataFieldsList = new List<BELVIVAN.Report.DataField>();
            // One field per table column. Values are read through the view, so only rows the view
            // exposes are returned.
            for (int i = 0; i < _dataView.Table.Columns.Count; i++)
            {
                dataFieldsList.Add(new DataField(this, i));
            }
            m_Fields = new DataFieldCollection(dataFieldsList);
        }

        #region Public properties

        public DataView DataView
        {
            get { return _dataView; }
        }

        #endregion // Public properties

        #region DataHandler implementation

        /// <summary>
        /// Returns the number of records in the data source.
        /// </summary>
        public override int Count
        {
            // This count sets the EOF and MoveNext limits in ListBasedDataHandler.
            get { return _dataView.Count; }
        }

        #endregion

        #region Data field implementation

        private class DataField : ListBasedDataHandler.DataField
        {
            public DataColumn DataColumn;

            public DataField(DataViewDataHandler dataHandler, int index)
                : base(dataHandler)
            {
                this.DataColumn = dataHandler.DataView.Table.Columns[index];
            }

            #region Public properties

            public new DataViewDataHandler DataHandler
            {
                // Casts the base handler back to DataViewDataHandler so that Value can reach its
                // DataView.
                get { return (DataViewDataHandler) base.DataHandler; }
            }
            #endregion

            #region DataField implementation

            public override string Name
            {
                get { return this.DataColumn.ColumnName; }
            }

            public override Type Type
            {
                get { return this.DataColumn.DataType; }
            }

            public override object Value
            {
                get 
                {
                    // Returns null for positions outside 0..Count-1, which includes the EOF
                    // position Count.
                    if (this.DataHandler.Position < 0 ||
                        this.DataHandler.Position >= this.DataHandler.Count)
                        return null;
                    // Reads by ordinal from the view row at the base class position.
                    return this.DataHandler.DataView[this.DataHandler.Position][this.DataColumn.Ordinal];
                }
            }

            #endregion

        }
        #endregion
    }

    /// <summary>
    /// Data handler class to access data through the FlexReport recordset wrapped by an object.
    /// </summary>
    internal class FlexReportRecordsetDataHandler : DataSourceBasedDataHandler
    {
        /// <summary>
        /// The recordset holds the cursor; this handler keeps no position of its own.
        /// </summary>
        private IC1FlexReportRecordset _recordset;
        private string[] _fieldNames;
        private Type[] _fieldTypes;

        public FlexReportRecordsetDataHandler(DataSource dataSource, IC1FlexReportRecordset recordset)
            : base(dataSource)
        {
            _recordset = recordset;
            // Names and types are read once. Field i uses entry i of both arrays, and the number
            // of fields follows _fieldNames.
            _fieldNames = _recordset.GetFieldNames();
            _fieldTypes = _recordset.GetFieldTypes();

            // Create fields
            List<BELVIVAN.Report.DataField> dataFieldsList = new List<BELVIVAN.Report.DataField>();
            for (int i = 0; i < _fieldNames.Length; i++)
            {
                dataFieldsList.Add(new DataField(this, i));
            }
            m_Fields = new DataFieldCollection(dataFieldsList);
        }

        #region DataHandler implementation

        /// <summary>
        /// This and every navigation call below pass straight to the recordset, so BOF, EOF and
        /// bookmarks follow its rules.
        /// </summary>
        public override bool BOF()
        {
            return _recordset.BOF();
        }

        public override bool EOF()
        {
            return _recordset.EOF();
        }

        public override void MoveFirst()
        {
            _recordset.MoveFirst();
        }

        public override void MoveLast()
        {
            _recordset.MoveLast();
        }

        public override void MovePrevious()
        {
            _recordset.MovePrevious();
        }

        public override void MoveNext()
        {
            _recordset.MoveNext();
        }

        public override int GetBookmark()
        {
            return _recordset.GetBookmark();
        }

        public override void SetBookmark(int bookmark)
        {
            _recordset.SetBookmark(bookmark);
        }

        #endregion

        #region Public properties

        public IC1FlexReportRecordset Recordset
        {
            get { return _recordset; }
        }

        #endregion

        #region DataHandler implementation

        /// <summary>
        /// Returns the number of records in the data source.
        /// </summary>
        public override int Count
        {
            get { return _recordset.Count; }
        }

        #endregion // DataHandler implementation

        #region Data field implementation

        private class DataField : BELVIVAN.Report.DataField
        {
            public FlexReportRecordsetDataHandler DataHandler;
            public int Index;

            public DataField(FlexReportRecordsetDataHandler dataHandler, int index)
            {
                this.DataHandler = dataHandler;
                this.Index = index;
            }

            #region DataField implementation

            public override string Name
            {
                get { return this.DataHandler._fieldNames[Index]; }
            }

            public override Type Type
            {
                get { return this.DataHandler._fieldTypes[Index]; }
            }

            public override bool Calculated
            {
                get { return false; }
            }

            public override object Value
            {
                get
                {
                    // Returns null at EOF; otherwise the value comes from the recordset's current
                    // record by field index.
                    if (this.DataHandler.EOF())
                        return null;
                    return this.DataHandler.Recordset.GetFieldValue(Index);
                }
            }

            #endregion

        }
        #endregion
    }
    #endregion // DataHandler specific for document instances
}
