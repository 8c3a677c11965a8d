/*
 * Wraps a DataTable in a DataView, adds a column for each calculated field, and serves the
 * report's record navigation over that view. The constructor pushes a data scope, so the script
 * context evaluates filter, calculated-field and sort expressions against whichever row
 * _currentRecordIndex points at. The DataField values read that same index. Filters that do not
 * mention calculated fields run first, the calculated columns are then filled for the rows that
 * remain, and filters that do mention them run afterwards. Sorting builds a list of row indexes by
 * binary insertion, and the chosen enumerator maps every navigation call onto a row of the view.
 */
using System;
using System.Collections.Generic;
using C1.Win.FlexReport;
using C1.Win.FlexReport.ScriptEngine;
using System.Data;

namespace C1.Win.FlexReport
{
    // data handler that uses ADO .NET and supports filtering and sorting
    // and calculated fields
    internal class AdvancedDataHandler : DataSourceBasedDataHandler
    {
        /// <summary>
        /// Table passed to the constructor; calculated-field columns are appended to it in place.
        /// </summary>
        private DataTable _dataTable;
        /// <summary>
        /// View over _dataTable; the row filters and deletions made during construction decide
        /// which rows this handler enumerates.
        /// </summary>
        private DataView _dataView;

        /// <summary>
        /// Maps enumeration positions to view rows; it is replaced at the end of the constructor by
        /// the sorted or MaxRecords-limited enumerator.
        /// </summary>
        private DataEnumerator _dataEnumerator;
        /// <summary>
        /// Index into _dataView of the row that DataField.Value reads and that expressions are
        /// evaluated against.
        /// </summary>
        private int _currentRecordIndex;

        // item of the sorted list: evaluated sort values and the record index
        class SortedListItem
        {
            /// <summary>
            /// Evaluated sort keys, one per sort expression and in the same order; set to null once
            /// sorting is done.
            /// </summary>
            public object[] Values;
            /// <summary>
            /// Row index in _dataView, used by DataEnumeratorSorted to set the handler's current
            /// row.
            /// </summary>
            public int RecordIndex;
        }

        /// <summary>
        /// Row indexes kept ordered by their evaluated sort keys, filled one record at a time by
        /// Sort.
        /// </summary>
        class SortedList : List<SortedListItem>
        {
            /// <summary>
            /// Sort definitions the list was built from; the comparison itself uses the directions
            /// passed to FindObjectIndex.
            /// </summary>
            public SortDefinitionCollection Sorting;

            public SortedList(SortDefinitionCollection sorting)
            : base()
            {
                Sorting = sorting;
            }

            /// <summary>
            /// Compares keys left to right and returns at the first key that differs, negating the
            /// result for a Descending direction. For example, keys 5 and 3 give a positive result
            /// ascending and a negative one descending. If every key is equal the result is 0. v1,
            /// v2 and directions are expected to have matching lengths.
            /// </summary>
            private int Compare(ScriptEngine.ScriptEngine se, List<SortDirection> directions, object[] v1, object[] v2)
            {
                for (int i = 0; i < v1.Length; i++)
                {
                    int result = se.Compare(v1[i], v2[i]);
                    if (result != 0)
                    {
                        if (directions[i] == SortDirection.Descending)
                            return -result;
                        return result;
                    }
                }
                return 0;
            }

            // finds the object according to the sort ordering, or the position
            // at which the object should be inserted
            public bool FindObjectIndex(
                ReportScriptContextBase rsc,
                List<SortDirection> directions,
                object[] values,
                out int index)
            {
                // An empty list has no item to compare, so the insertion point is 0.
                if (Count == 0)
                {
                    index = 0;
                    return false;
                }

                int first, last;
                int result;

                // find item using the binary search
                first = 0;
                last = Count - 1;
                do
                {
                    // Midpoint of the remaining range, computed as first plus half the span.
                    index = (last - first) / 2 + first;
                    // A negative result means the probed item sorts before the new keys, so the
                    // search continues to its right.
                    result = Compare(rsc.ScriptEngine, directions, this[index].Values, values);
                    if (result == 0)
                    {
                        // On an equal key the matching item's index is returned, so Sort inserts
                        // the new record ahead of that item.
                        return true;
                    }
                    else if (result < 0)
                    {
                        first = index + 1;
                    }
                    else
                    {
                        last = index - 1;
                    }
                }
                while (first<=last);

                // When the search ends, first is the insertion point. Example: keys 1, 3, 5 and a
                // new key 4 probe index 1 (3 < 4, so first becomes 2), then index 2 (5 > 4, so
                // last becomes 1), and return 2, giving 1, 3, 4, 5.
                index = first;
                return false;
            }

            /// <summary>
            /// Wraps the record index and its keys in a new item and inserts it at the position
            /// FindObjectIndex returned.
            /// </summary>
            public SortedListItem Insert(int index, int recordIndex, object[] values)
            {
                SortedListItem item = new SortedListItem();
                item.RecordIndex = recordIndex;
                item.Values = values;
                base.Insert(index, item);
                return item;
            }
        }

        #region IDataEnumerator implementations
        //////////////////////////////////////////////////////////////////////////
        //
        //  Data enumerator implementations
        //

        private abstract class DataEnumerator
        {
            /// <summary>
            /// Handler whose _currentRecordIndex and _dataView the enumerators read and update.
            /// </summary>
            protected AdvancedDataHandler m_Owner;

            public DataEnumerator(AdvancedDataHandler owner)
            {
                m_Owner = owner;
            }

            /// <summary>
            /// Position in the enumeration's own order; setting it moves the owner's current row.
            /// </summary>
            public abstract int Position { get; set; }
            public abstract int Count { get; }
        }

        // DataEnumerator that ignores MaxRecords setting (used for sorting in data handler)
        private class DataEnumeratorIgnoreMaxRecords : DataEnumerator
        {
            public DataEnumeratorIgnoreMaxRecords(AdvancedDataHandler owner)
                :
                base(owner)
            {
            }

            /// <summary>
            /// Position equals the view row index, so every row of the view is reachable regardless
            /// of MaxRecords; ApplyFilter and Sort walk rows through this enumerator.
            /// </summary>
            public override int Position
            {
                get
                {
                    return m_Owner._currentRecordIndex;
                }
                set
                {
                    m_Owner._currentRecordIndex = value;
                }
            }

            public override int Count
            {
                get
                {
                    // Read live, so the count follows rows that ApplyFilter deletes during its
                    // walk.
                    return m_Owner._dataView.Count;
                }
            }
        }

        /// <summary>
        /// Base for enumerators whose Count is capped by DataSource.MaxRecords.
        /// </summary>
        abstract private class DataEnumeratorUsesMaxRecords : DataEnumerator
        {
            private int _count;

            public DataEnumeratorUsesMaxRecords(AdvancedDataHandler owner)
                :
                base(owner)
            {
                // Count is fixed once, at construction. MaxRecords of zero or less means no cap;
                // otherwise Count is the smaller of the cap and the view size, so MaxRecords 10
                // over 25 rows gives 10. The enumerator must therefore be created after all
                // filtering is done.
                if (m_Owner.DataSource.MaxRecords <= 0)
                    _count = m_Owner._dataView.Count;
                else
                    _count = System.Math.Min(m_Owner.DataSource.MaxRecords, m_Owner._dataView.Count);
            }


            public override int Count
            {
                get { return _count; }
            }
        }


        // simple data enumerator
        private class DataEnumeratorSimple : DataEnumeratorUsesMaxRecords
        {
            public DataEnumeratorSimple(AdvancedDataHandler owner)
                :
                base(owner)
            {
            }

            /// <summary>
            /// Positions map one to one onto view rows, limited only by the capped Count.
            /// </summary>
            public override int Position
            {
                get
                {
                    return m_Owner._currentRecordIndex;
                }
                set
                {
                    m_Owner._currentRecordIndex = value;
                }
            }
        }

        // data enumerator that respects the current sort order
        private class DataEnumeratorSorted : DataEnumeratorUsesMaxRecords
        {
            /// <summary>
            /// Row indexes in sorted order, as produced by Sort.
            /// </summary>
            public SortedList SortedList;
            /// <summary>
            /// Position within SortedList, kept separately because it differs from the view row
            /// index.
            /// </summary>
            private int _position;

            public DataEnumeratorSorted(AdvancedDataHandler owner, SortedList sortedList)
                :
                base(owner)
            {
                SortedList = sortedList;
            }

            public override int Position
            {
                get
                {
                    return _position;
                }
                set
                {
                    // A position before the start sets the current row to -1, and a position at or
                    // past Count sets it to Count. Otherwise the sorted item's RecordIndex becomes
                    // the current view row.
                    _position = value;
                    if (_position < 0)
                        m_Owner._currentRecordIndex = -1;
                    else if (_position >= Count)
                        m_Owner._currentRecordIndex = Count;
                    else
                        m_Owner._currentRecordIndex = SortedList[_position].RecordIndex;
                }
            }
        }

        #endregion
        #region DataField implementation

        // wraps access to the current record value
        private class DataField : FlexReport.DataField
        {
            public AdvancedDataHandler DataHandler;
            public DataColumn DataColumn;
            private bool _calculated;

            public DataField(AdvancedDataHandler dataHandler, DataColumn dataColumn, bool calculated)
            {
                DataHandler = dataHandler;
                DataColumn = dataColumn;
                _calculated = calculated;
            }

            // Name of the field
            public override string Name
            {
                get
                {
                    return DataColumn.ColumnName;
                }
            }

            /// <summary>
            /// True for the columns that were appended for calculated fields.
            /// </summary>
            public override bool Calculated
            {
                get
                {
                    return _calculated;
                }
            }

            // Type of the field
            public override System.Type Type
            {
                get
                {
                    return DataColumn.DataType;
                }
            }

            // Value of the field
            public override object Value
            {
                get
                {
                    // Checked against the view's full row count, not the enumerator's Count; any
                    // index outside it, such as -1, returns null.
                    if (DataHandler._currentRecordIndex < 0 ||
                        DataHandler._currentRecordIndex >= DataHandler._dataView.Count)
                        return null;

                    DataRowView row = DataHandler._dataView[DataHandler._currentRecordIndex];
                    // Reads the column by ordinal from the view row at the current index.
                    return row[DataColumn.Ordinal];
                }
            }
        }

        #endregion

        #region Constructor section
        ////////////////////////////////////////////////////////////////////////////
        //
        //  Constructor section
        //
        public AdvancedDataHandler(DataSource dataSource, DataTable dataTable, string externalFilter)
            :
            base(dataSource)
        {
            _dataTable = dataTable;
            // Columns present before calculated fields are added. Columns from this index on count
            // as calculated, both for DataField.Calculated and when matching fields to columns
            // below.
            int userDefinedColumnCount = _dataTable.Columns.Count;

            // add calculated fields to dataTable
            foreach (CalculatedField calculatedField in DataSource.CalculatedFields)
            {
                // A calculated field whose name is already a column gets a warning and no column,
                // so the existing column keeps its data.
                if (_dataTable.Columns.IndexOf(calculatedField.Name) >= 0)
                {
                    Report.AddToLog(C1.Win.Document.LogEntrySeverity.Warning, Strings.DataSourceFieldAlreadyExists, calculatedField.Name, DataSource.Name);
                }
                else
                {
                    _dataTable.Columns.Add(calculatedField.Name, calculatedField.Type);
                }
            }

            // build fields
            List<FlexReport.DataField> dataFields = new List<FlexReport.DataField>();
            for (int i = 0; i < _dataTable.Columns.Count; i++)
            {
                // Columns at or past userDefinedColumnCount are flagged as calculated.
                dataFields.Add(new DataField(this, _dataTable.Columns[i], i >= userDefinedColumnCount));
            }
            m_Fields = new DataFieldCollection(dataFields);

            // create the DataView
            _dataView = new DataView(_dataTable);

            // calculate expressions and add them to data view
            ReportScriptContextBase sc = DataSource.ParentReport.ScriptContext;
            // The data scope must be pushed before ParseGlobalScripts and before every Parse or
            // Evaluate below. The finally block pops it even if parsing throws.
            sc.PushDataScope(new DataHandlerDataScope(this, dataSource, dataSource.Name));
            sc.ParseGlobalScripts();
            // Load mode stays on while calculated values are written; EndLoadData in the finally
            // block turns it off again.
            _dataTable.BeginLoadData();
            try
            {
                // A temporary enumerator over all view rows, so ApplyFilter sees every row before
                // any MaxRecords cap applies.
                _dataEnumerator = new DataEnumeratorIgnoreMaxRecords(this);

                bool calculatedFilter = false;
                if (!string.IsNullOrEmpty(externalFilter))
                {
                    // An external filter that names a calculated field must wait until those
                    // columns hold values.
                    calculatedFilter = AreCalculatedFieldsReferenced(externalFilter);
                }

                // if the filter refers to the calculated fields we apply it after computing those fields
                bool calculatedDataSourceFilter = false;

                // filtering
                ExpressionInfo filterExpression = null;
                if (!string.IsNullOrEmpty(DataSource.Filter))
                {
                    calculatedDataSourceFilter = AreCalculatedFieldsReferenced(DataSource.Filter);
                    // Only a VBScript filter is parsed by the script engine; a parse failure
                    // throws DataAccessException naming the filter and the data source.
                    if(DataSource.FilterSyntax == FilterExpressionSyntax.VBScript)
                    {
                        filterExpression = sc.Parse(DataSource.Filter);
                        if (filterExpression == null)
                        {
                            throw new DataAccessException(String.Format(Strings.DataSourceInvalidFilterExpression, DataSource.Filter, DataSource.Name));
                        }
                    }
                }

                // filter using the DataView.RowFilter
                if (!calculatedFilter && !string.IsNullOrEmpty(externalFilter))
                {
                    // Assigned directly, so when the external filter runs first it becomes the
                    // base that later SetFilter calls extend.
                    _dataView.RowFilter = externalFilter;
                }

                if (!calculatedDataSourceFilter && !string.IsNullOrEmpty(DataSource.Filter))
                {
                    // ADOSquareBracket filters are added to DataView.RowFilter. Other syntaxes go
                    // through ApplyFilter, which deletes rows whose expression fails.
                    if (DataSource.FilterSyntax == FilterExpressionSyntax.ADOSquareBracket)
                    {
                        SetFilter(_dataView, DataSource.Filter);
                    }
                    else
                    {
                        ApplyFilter(sc, filterExpression);
                    }
                }

                // Runs only when at least one calculated column was actually added.
                if (userDefinedColumnCount < _dataTable.Columns.Count)
                {
                    // parse calculated field expressions
                    ExpressionInfo[] calcFieldsExpressions =
                        new ExpressionInfo[DataSource.CalculatedFields.Count];
                    // The column added for each calculated field; -1 for one that got no column.
                    int[] columnIndex = new int[DataSource.CalculatedFields.Count];
                    // Calculated columns were appended in field order, with duplicates skipped, so
                    // nextColumn advances only when a field finds its column. Example: table
                    // columns A and B with calculated fields X, A, Y add X at 2 and Y at 3, so
                    // columnIndex becomes 2, -1, 3.
                    int nextColumn = userDefinedColumnCount;
                    for (int i = 0; i < DataSource.CalculatedFields.Count; i++)
                    {
                        CalculatedField calculatedField =
                            DataSource.CalculatedFields[i];
                        columnIndex[i] = -1;
                        if (nextColumn < _dataTable.Columns.Count && _dataTable.Columns[nextColumn].ColumnName == calculatedField.Name)
                            columnIndex[i] = nextColumn++;
                        // A field with no column or no expression keeps a null entry and is
                        // skipped in the loop below; an expression that fails to parse throws
                        // DataAccessException.
                        if (columnIndex[i] >= 0 && !string.IsNullOrEmpty(calculatedField.Expression))
                        {
                            calcFieldsExpressions[i] = sc.Parse(calculatedField.Expression);
                            if (calcFieldsExpressions[i] == null)
                            {
                                throw new DataAccessException(
                                    String.Format(Strings.DataSourceInvalidCalculatedFieldExpression,
                                    calculatedField.Expression, calculatedField.Name, DataSource.Name));
                            }
                        }
                    }

                    // Setting _currentRecordIndex directly makes each Evaluate see that row
                    // through the data scope.
                    _currentRecordIndex = 0;
                    while (_currentRecordIndex < _dataView.Count)
                    {
                        for (int i = 0; i < DataSource.CalculatedFields.Count; i++)
                        {
                            if (calcFieldsExpressions[i] != null)
                            {
                                object value;
                                sc.Evaluate(calcFieldsExpressions[i].Expression, null, out value);
                                // A null result is stored as DBNull.Value, the DataRow marker for
                                // a missing value.
                                if (value == null)
                                    _dataView[_currentRecordIndex][columnIndex[i]] = DBNull.Value;
                                else
                                    _dataView[_currentRecordIndex][columnIndex[i]] = value;
                            }
                        }
                        _currentRecordIndex++;
                    }
                }
                // Filters that were deferred because they mention calculated fields are applied
                // now that those columns hold values.
                if (calculatedFilter && !string.IsNullOrEmpty(externalFilter))
                {
                    SetFilter(_dataView, externalFilter);
                }
                if (calculatedDataSourceFilter && !string.IsNullOrEmpty(DataSource.Filter))
                {
                    if (DataSource.FilterSyntax == FilterExpressionSyntax.ADOSquareBracket)
                    {
                        SetFilter(_dataView, DataSource.Filter);
                    }
                    else
                    {
                        ApplyFilter(sc, filterExpression);
                    }
                }

                // sorting
                if (DataSource.SortDefinitions.Count > 0)
                {
                    // Sorting is skipped for an empty view, or when no definition specifies
                    // sorting; the simple enumerator then follows view order.
                    if (_dataView.Count > 0 && DataSource.SortDefinitions.IsSortingSpecified())
                    {
                        // Sort visits all remaining rows regardless of MaxRecords. The sorted
                        // enumerator applies the cap afterwards, so the first MaxRecords records
                        // in sorted order are kept.
                        SortedList sl = Sort(DataSource.SortDefinitions, sc, new DataEnumeratorIgnoreMaxRecords(this));

                        _dataEnumerator = new DataEnumeratorSorted(this, sl);
                    }
                    else
                        _dataEnumerator = new DataEnumeratorSimple(this);
                }
                else
                    _dataEnumerator = new DataEnumeratorSimple(this);

            }
            finally
            {
                _dataTable.EndLoadData();
                sc.PopDataScope();
            }
        }

        /// <summary>
        /// Returns true as soon as StringParser.IndexOfIndent finds any calculated field name in
        /// the filter text; with no calculated fields the result is false.
        /// </summary>
        private bool AreCalculatedFieldsReferenced(string filter)
        {
            foreach (CalculatedField calculatedField in DataSource.CalculatedFields)
            {
                if (StringParser.IndexOfIndent(filter, calculatedField.Name, StringParser.Params.DefaultIgnoreCase) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        private void ApplyFilter(ReportScriptContextBase sc, ExpressionInfo filterExpression)
        {
            // Here _dataEnumerator is the IgnoreMaxRecords one, so Position is the view row index
            // that the expression sees.
            _dataEnumerator.Position = 0;
            while (_dataEnumerator.Position < _dataEnumerator.Count)
            {
                bool pass = sc.Evaluate(filterExpression.Expression, true);
                if (!pass)
                {
                    // Deleting the current row shifts the next row into this position, so Position
                    // advances only when a row passes. Count drops with each deletion, which ends
                    // the loop.
                    _dataView.Delete(_dataEnumerator.Position);
                }
                else
                {
                    _dataEnumerator.Position++;
                }
            }
        }

        private SortedList Sort(SortDefinitionCollection sorting, ReportScriptContextBase sc, DataEnumerator dataEnumerator)
        {
            // Parallel lists: expressions[i] is paired with directions[i].
            List<ExpressionInfo> expressions = new List<ExpressionInfo>();
            List<SortDirection> directions = new List<SortDirection>();

            foreach (SortDefinition sortDef in sorting)
            {
                // Definitions with an empty expression are skipped; an expression that fails to
                // parse throws DataAccessException naming it and the owning data source.
                if (!string.IsNullOrEmpty(sortDef.Expression))
                {
                    ExpressionInfo expr = sc.Parse(sortDef.Expression.Value);

                    if (expr == null)
                    {
                        throw new DataAccessException(string.Format(Strings.DataSourceSortExpressionInvalid,
                            sortDef.Expression.Value, sorting.Owner.Name));
                    }

                    expressions.Add(expr);
                    directions.Add(sortDef.Direction.Value);
                }
            }

            SortedList sortedList = new SortedList(sorting);

            // n is read once. The enumerator passed in ignores MaxRecords, so every view row is
            // inserted.
            int n = dataEnumerator.Count;
            dataEnumerator.Position = 0;
            while (dataEnumerator.Position < n)
            {
                // evaluate expression
                object[] values = new object[expressions.Count];
                for (int i = 0; i < expressions.Count; i++)
                {
                    // Each expression is evaluated for the current row, because setting Position
                    // moved _currentRecordIndex.
                    sc.Evaluate(expressions[i].Expression, null, out values[i]);
                }

                // find position in sorted list
                int index;
                // The found flag is ignored, because index is the right insertion point either
                // way. Each record costs a binary search plus a list insert.
                sortedList.FindObjectIndex(sc, directions, values, out index);

                // insert it in sorted list
                sortedList.Insert(index, dataEnumerator.Position, values);

                // move to next object
                dataEnumerator.Position++;
            }

            // we are not interested in values anymore
            foreach (SortedListItem item in sortedList)
            {
                // The keys are only needed while inserting; clearing them leaves only the row
                // indexes.
                item.Values = null;
            }

            return sortedList;
        }

        /// <summary>
        /// Adds the filter to the existing RowFilter with and: "Qty &gt; 0" plus "Price &lt; 10"
        /// gives "(Qty &gt; 0) and (Price &lt; 10)".
        /// </summary>
        private void SetFilter(DataView dataView, string filter)
        {
            if (string.IsNullOrEmpty(_dataView.RowFilter))
                _dataView.RowFilter = filter;
            else
                _dataView.RowFilter = string.Format("({0}) and ({1})", _dataView.RowFilter, filter);
        }
        #endregion

        #region DataHandler implementation
        ////////////////////////////////////////////////////////////////////////////
        //
        //  DataHandler implementation
        //

        public override bool BOF()
        {
            // BOF is true only at position 0.
            return _dataEnumerator.Position == 0;
        }

        public override bool EOF()
        {
            // EOF once Position reaches Count, which MoveNext allows as the position one past the
            // last record.
            return _dataEnumerator.Position >= _dataEnumerator.Count;
        }

        public override void MoveFirst()
        {
            _dataEnumerator.Position = 0;
        }

        public override void MoveLast()
        {
            // On an empty handler this sets Position to -1.
            _dataEnumerator.Position = _dataEnumerator.Count - 1;
        }

        public override void MoveNext()
        {
            // Stops at Count, so repeated MoveNext calls stay at EOF.
            if (_dataEnumerator.Position < _dataEnumerator.Count)
                _dataEnumerator.Position++;
        }

        public override void MovePrevious()
        {
            if (_dataEnumerator.Position > 0)
                _dataEnumerator.Position--;

        }

        /// <summary>
        /// Bookmarks are enumeration positions, which are sorted positions when sorting applies,
        /// not view row indexes.
        /// </summary>
        public override int GetBookmark()
        {
            return _dataEnumerator.Position;
        }

        public override void SetBookmark(int bookmark)
        {
            _dataEnumerator.Position = bookmark;
        }

        /// <summary>
        /// After construction this is the MaxRecords-capped count of the final enumerator.
        /// </summary>
        public override int Count
        {
            get { return _dataEnumerator.Count; }
        }

        #endregion

        #region Public interface
        ////////////////////////////////////////////////////////////////////////////
        //
        //  Public interface
        //

        public DataView DataView
        {
            get { return _dataView; }
        }

        #endregion
    }
}
