using C1.Olap.SSAS;
using Microsoft.AnalysisServices.AdomdClient;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Tuple = Microsoft.AnalysisServices.AdomdClient.Tuple;

namespace C1.Olap
{
    /// <summary>
    /// Generates summarized crosstab views from a flat list of data items.
    /// </summary>
    public class C1OlapEngine
    {
        #region ** fields
        private IEnumerable _dataSource;
        private C1OlapFieldList _fields, _rowFields, _columnFields, _filterFields, _valueFields;
        private C1OlapFieldList[] _fieldLists;
        private DataTable _olapTable;
        private ShowTotals _showTotalsCols = ShowTotals.GrandTotals, _showTotalsRows = ShowTotals.GrandTotals;
        private bool _showZeros = true, _showKeyColumns;
        private int _updating;
        private bool _validatingLists, _dirty, _dataChanged, _fieldsDirty;
        private int _itemCount, _filteredItemCount;
        private Dictionary<DataColumn, C1OlapKey> _columnKeys;
        private Dictionary<DataRow, C1OlapKey> _rowKeys;
        private class KeyTallyDictionary : Dictionary<C1OlapKey, C1OlapTally> { };
        private Dictionary<C1OlapKey, KeyTallyDictionary> _tallies;
        BackgroundWorker _backgroundWorker = new System.ComponentModel.BackgroundWorker();
        private bool _internalCancelled = false;
        private bool _backgroundCancelled = false;
        private ICollectionView _defaultView;
        internal bool isCubeConnected = false;
        internal AdomdConnection _connection;
        internal string _cubeName;
        readonly object _syncRoot = new object();
        #endregion

        #region ** object model

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapEngine"/> class.
        /// </summary>
        public C1OlapEngine()
        {
            _olapTable = new DataTable();

            _fields = new C1OlapFieldList(this);
            _rowFields = new C1OlapFieldList(this);
            _columnFields = new C1OlapFieldList(this);
            _valueFields = new C1OlapFieldList(this);
            _filterFields = new C1OlapFieldList(this);

            _valueFields.MaxItems = 1;
            _fieldLists = new C1OlapFieldList[] { _rowFields, _columnFields, _valueFields, _filterFields };

            _fields.ListChanged += _fields_ListChanged;
            _rowFields.ListChanged += _fields_ListChanged;
            _columnFields.ListChanged += _fields_ListChanged;
            _valueFields.ListChanged += _fields_ListChanged;
            _filterFields.ListChanged += _fields_ListChanged;

            _columnKeys = new Dictionary<DataColumn, C1OlapKey>();
            _rowKeys = new Dictionary<DataRow, C1OlapKey>();
            _tallies = new Dictionary<C1OlapKey, KeyTallyDictionary>();

            _showTotalsCols = ShowTotals.GrandTotals;
            _showTotalsRows = ShowTotals.GrandTotals;

            // create background worker
            _backgroundWorker.ProgressChanged += backgroundWorker_ProgressChanged;
            _backgroundWorker.DoWork += backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.WorkerSupportsCancellation = true;
        }
        #endregion

        #region ** public

        /// <summary>
        /// Gets or sets the source of data from which to display OLAP values.
        /// </summary>
        public IEnumerable DataSource
        {
            get { return _dataSource; }
            set
            {
                if (value != _dataSource)
                {
                    // disconnect old data source
                    var old = _dataSource as System.ComponentModel.IBindingList;
                    if (old != null) old.ListChanged -= _dataSource_ListChanged;

                    // set new data source
                    _dataSource = value;

                    // connect new data source
                    var nds = _dataSource as System.ComponentModel.IBindingList;
                    if (nds != null) nds.ListChanged += _dataSource_ListChanged;

                    // refresh
                    _dataChanged = true;
                    GetFieldsFromDataSource();
                }
            }
        }

        /// <summary>
        /// Gets a list of <see cref="C1OlapField"/> objects representing the available data fields.
        /// </summary>
        public C1OlapFieldList Fields
        {
            get { return _fields; }
        }

        /// <summary>
        /// Gets a list of <see cref="C1OlapField"/> objects used to produce row headers.
        /// </summary>
        public C1OlapFieldList RowFields
        {
            get { return _rowFields; }
        }

        /// <summary>
        /// Gets a list of <see cref="C1OlapField"/> objects used to produce column headers.
        /// </summary>
        public C1OlapFieldList ColumnFields
        {
            get { return _columnFields; }
        }

        /// <summary>
        /// Gets a list of one <see cref="C1OlapField"/> object used to produce values.
        /// </summary>
        public C1OlapFieldList ValueFields
        {
            get { return _valueFields; }
        }

        /// <summary>
        /// Gets the <see cref="C1OlapField"/> object used to produce values.
        /// </summary>
        public C1OlapField ValueField
        {
            get { return _valueFields.Count > 0 ? _valueFields[0] : null; }
        }

        /// <summary>
        /// Transposes the row and column fields.
        /// </summary>
        public void TransposeFields()
        {
            var colFields = new List<C1OlapField>();
            var rowFields = new List<C1OlapField>();
            foreach (var field in RowFields) rowFields.Add(field);
            foreach (var field in ColumnFields) colFields.Add(field);

            try
            {
                this.BeginUpdate();
                this.RowFields.Clear();
                this.ColumnFields.Clear();
                foreach (var field in rowFields) this.ColumnFields.Add(field);
                foreach (var field in colFields) this.RowFields.Add(field);
            }
            finally
            {
                this.EndUpdate();
            }
        }

        /// <summary>
        /// Gets a list of <see cref="C1OlapField"/> objects used to filter the data.
        /// </summary>
        public C1OlapFieldList FilterFields
        {
            get { return _filterFields; }
        }

        /// <summary>
        /// Gets a value indicating whether there are enough fields set up to produce a view.
        /// 
        /// Requires at least one <see cref="ValueFields"/> field defined,
        /// and at least one <see cref="RowFields"/> or <see cref="ColumnFields"/> field.
        /// </summary>
        public bool IsViewDefined
        {
            get
            {
                return _valueFields.Count > 0 && (_rowFields.Count > 0 || _columnFields.Count > 0);
            }
        }

        /// <summary>
        /// Gets a value indicating whether there are enough fields set up
        ///  to connect to an OLAP cube.
        /// </summary>
        internal bool IsCubeViewDefined
        {
            get
            {
                return _valueFields.Count + _rowFields.Count + _columnFields.Count > 0;
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether to show row subtotals in the view.
        /// </summary>
        public ShowTotals ShowTotalsRows
        {
            get { return _showTotalsRows; }
            set
            {
                if (value != _showTotalsRows)
                {
                    _showTotalsRows = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether to show column subtotals in the view.
        /// </summary>
        public ShowTotals ShowTotalsColumns
        {
            get { return _showTotalsCols; }
            set
            {
                if (value != _showTotalsCols)
                {
                    _showTotalsCols = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether to show row subtotals in the view.
        /// </summary>
        /// <remarks>
        /// Please use <seealso cref="ShowTotalsRows"/> instead.
        /// </remarks>
        [Obsolete("Please use ShowTotalsRows instead."), EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShowTotalsRow
        {
            // Any value other than NoTotals reads as true.
            get { return _showTotalsRows == 0 ? false : true; }
            set
            {
                if (value != ShowTotalsRow)
                {
                    _showTotalsRows = value ? ShowTotals.GrandTotals : ShowTotals.None;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether to show column subtotals in the view.
        /// </summary>
        /// <remarks>
        /// Please use <seealso cref="ShowTotalsColumns"/> instead.
        /// </remarks>
        [Obsolete("Please use ShowTotalsColumns instead."), EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShowTotalsColumn
        {
            get { return _showTotalsCols == 0 ? false : true; }
            set
            {
                if (value != ShowTotalsColumn)
                {
                    _showTotalsCols = value ? ShowTotals.GrandTotals : ShowTotals.None;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether to show key columns in the view.
        /// </summary>
        public bool ShowKeyColumns
        {
            get { return _showKeyColumns; }
            set
            {
                if (value != _showKeyColumns)
                {
                    _showKeyColumns = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether zeros (instead of empty cells) for empty cells 
        ///  will be shown.
        /// </summary>
        public bool ShowZeros
        {
            get { return _showZeros; }
            set
            {
                if (value != _showZeros)
                {
                    _showZeros = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="DataTable"/> holding the processed OLAP results.
        /// </summary>
        public DataTable OlapTable
        {
            get { return _olapTable; }
        }

        /// <summary>
        /// Gets the collection view containing raw data.
        /// </summary>
        public ICollectionView OlapDefaultView
        {
            get
            {
                if (_defaultView == null)
                {
                    _defaultView = new C1OlapCollectionView(this);
                }

                return _defaultView;
            }
        }

        /// <summary>
        /// Gets the total number of items found on the last update.
        /// </summary>
        public int ItemCount
        {
            get { return _itemCount; }
        }

        /// <summary>
        /// Gets the number of items processed on the last update.
        /// </summary>
        public int FilteredItemCount
        {
            get { return _filteredItemCount; }
        }

        /// <summary>
        /// Gets a description of the summarized data, based on the current system culture settings.
        /// </summary>
        /// <returns>A string that can be used as the view's title.</returns>
        public string GetViewTitle()
        {
            var by = BELVIVAN.Olap.Resources.Resources.By.ToLower();
            var and = BELVIVAN.Olap.Resources.Resources.And.ToLower();
            return GetViewTitle(by, and);
        }

        /// <summary>
        /// Gets a description of the summarized data, using custom 'by' and 'and' strings.
        /// </summary>
        /// <param name="by">Text to display between aggregate and grouping.</param>
        /// <param name="and">Text to display between row and column grouping.</param>
        /// <returns>A string describing the results.</returns>
        public string GetViewTitle(string by, string and)
        {
            string v = GetTitle(this.ValueFields);
            string r = GetTitle(this.RowFields);
            string c = GetTitle(this.ColumnFields);

            return string.Format("{0} {1} {2}{3}{4}",
                v,
                by,
                r,
                r.Length > 0 && c.Length > 0 ? " " + and + " " : string.Empty,
                c);
        }
        private string GetTitle(C1OlapFieldList fields)
        {
            var sb = new StringBuilder();
            foreach (var field in fields)
            {
                if (sb.Length > 0) sb.Append(", ");
                sb.Append(field.Caption);
            }
            return sb.ToString().Trim();
        }

        /// <summary>
        /// Suspends updates.
        /// </summary>
        public void BeginUpdate()
        {
            _updating++;
        }

        /// <summary>
        /// Resumes updates.
        /// </summary>
        public void EndUpdate()
        {
            // Calls nest. The counter is clamped to 0 so extra EndUpdate calls cannot leave
            // updates suspended. A pending Update runs once, at the outermost EndUpdate.
            _updating--;
            if (_updating <= 0)
            {
                _updating = 0;
                if (_dirty)
                {
                    Update();
                }
            }
        }

        /// <summary>
        /// Occurs before the control updates its data.
        /// </summary>
        public event EventHandler Updating;
        /// <summary>
        /// Raises the <see cref="Updating"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnUpdating(EventArgs e)
        {
            if (Updating != null) Updating(this, e);
        }

        /// <summary>
        /// Occurs after the control has updated the data.
        /// </summary>
        public event EventHandler Updated;
        /// <summary>
        /// Raises the <see cref="Updated"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnUpdated(EventArgs e)
        {
            if (Updated != null) Updated(this, e);
        }

        /// <summary>
        /// Occurs after the engine has loaded its fields.
        /// </summary>
        public event EventHandler LoadedFields;
        /// <summary>
        /// Raises the <see cref="LoadedFields"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnLoadedFields(EventArgs e)
        {
            if (LoadedFields != null) LoadedFields(this, e);
        }

        /// <summary>
        /// Builds the output table using the current element source and table structure.
        /// </summary>
        public void Update()
        {
            // delay if we're updating
            if (_updating > 0)
            {
                _dirty = true;
                return;
            }

            // A run in progress is cancelled; both flags make RunWorkerCompleted call Update again once
            // it ends. The counts, field values and tallies the worker fills are reset only then, never
            // under the running worker (a reset here raced with it and left the cancelled run's partial
            // tallies in the restarted one).
            if (_backgroundWorker.IsBusy)
            {
                _internalCancelled = true;
                _backgroundCancelled = true;
                _backgroundWorker.CancelAsync();
                return;
            }

            _itemCount = _filteredItemCount = 0;

            // make sure we have fields
            if (_fields.Count == 0 && _dataSource != null)
            {
                GetFieldsFromDataSource();
            }

            // update field values if we have new data
            if (_dataChanged || _fieldsDirty)
            {
                // Cached distinct values are cleared here and refilled during the background pass
                // when data or fields changed.
                if (_dataSource != null)
                {
                    foreach (var field in _fields)
                    {
                        field.Values.Clear();
                    }
                }
            }
            
            // initialize working dictionary
            _tallies.Clear();

            if (_dataSource != null || (isCubeConnected && IsCubeViewDefined))
            {
                // start background processing (the worker is idle: a busy one was cancelled above)
                _backgroundWorker.RunWorkerAsync();
            }
            else
            {
                // process empty table (no background needed)
                _dataChanged = false;
                _dirty = false;
                OnUpdating(EventArgs.Empty);
                UpdateOutputTable();
                OnUpdated(EventArgs.Empty);
            }
        }

        private void CreateOlapKey(CellSet cellSet, int rkStart, int rkStep, int ckStart, int ckStep, DoWorkEventArgs e)
        {
            Axis rowAxe = null;
            Axis colAxe = null;

            // Axis 0 is columns whenever columns or several measures exist; otherwise the rows
            // occupy axis 0.
            if (ColumnFields.Count > 0 || ValueFields.Count > 1)
            {
                colAxe = cellSet.Axes[0];
                if (RowFields.Count > 0)
                {
                    rowAxe = cellSet.Axes[1];
                }
            }
            else if (RowFields.Count > 0)
            {
                rowAxe = cellSet.Axes[0];
            }

            CreateRowKeys(cellSet, rowAxe, colAxe, rkStart, rkStep, ckStart, ckStep, e);
            
        }

        private void CreateRowKeys(CellSet cellSet, Axis rowAxe, Axis columnAxe, int rkStart, int rkStep, int ckStart, int ckStep, DoWorkEventArgs e)
        {
            int rows = 0;
            // Row levels run from rkStart up to and including the field count, so the leaf level
            // is always visited.
            for (int rkIndex = rkStart; rkIndex <= RowFields.Count; rkIndex += rkStep)
            {
                int index = 0;
                if (RowFields.Count == 0)
                {
                    // Validate if it is a Total Row Grand Total.
                    CreateSingleRowKey(cellSet, columnAxe, null, rkIndex, ckStart, ckStep, ref index, e);
                }
                else
                { 
                    // Create the row tuple;
                    if (rowAxe != null)
                    {
                        foreach (Tuple rowTuple in rowAxe.Set.Tuples)
                        {
                            object[] rowData = new object[rowTuple.Members.Count];
                            var isGTotalRow = CheckGrandTotal(rowTuple, rkIndex, true);
                            // If the level is zero is a Total Grand. It have to appear always
                            var isSTotalRow = CheckSubTotal(rowTuple, rkIndex, true);
                            var isLeafMemberRow = CheckLeafMember(rowTuple, rkIndex, true);

                            if (_backgroundWorker.CancellationPending == true)
                            {
                                e.Cancel = true;
                                break;
                            }

                            // Progress divides this row pass by the number of row-key levels
                            // visited. With 2 row fields and subtotals (start 0, step 1), the
                            // divisor is 2-0-1+2 = 3. With grand totals (start 0, step 2), it is
                            // 2-0-2+2 = 2. So 50 of 100 tuples yields 50*100/100/3 = 16.
                            var progress = ((rows++ * 100) / rowAxe.Set.Tuples.Count) / (RowFields.Count - rkStart - rkStep + 2);
                            if (progress > 0) _backgroundWorker.ReportProgress(progress);

                            // Tuples that are neither a grand total, a subtotal nor a leaf at this
                            // level are skipped. The index still advances so cell positions stay
                            // aligned with the axis.
                            if (isGTotalRow == false && isSTotalRow == false && isLeafMemberRow == false)
                            {
                                index++;
                                continue; // Nothing to do
                            }
                            else
                            {
                                // Here thee tupla is OK to show.
                                for (int i = 0; i < rowTuple.Members.Count; i++)
                                {
                                    rowData[i] = rowTuple.Members[i].Caption;
                                    if (i < RowFields.Count)
                                    {
                                        RowFields[i].Values.Add(rowTuple.Members[i].Caption);
                                    }
                                }
                                CreateSingleRowKey(cellSet, columnAxe, rowData, rkIndex, ckStart, ckStep, ref index, e);
                            }
                        }
                    }
                }
            }
        }
        private void CreateSingleRowKey(CellSet cellSet, Axis columnAxe, object[] data,
                                        int rowFieldsIndex, int ckStart, int ckStep, ref int rowIndex, DoWorkEventArgs e)
        {
            KeyTallyDictionary colTallies;

            // get tallies for this cell
            var key = new C1OlapKey(RowFields, rowFieldsIndex, (object)data);
            if (!_tallies.TryGetValue(key, out colTallies))
            {
                colTallies = new KeyTallyDictionary();
                _tallies[key] = colTallies;
            }

            // build column keys
            CreateColumnKeys(columnAxe, colTallies, cellSet, ckStart, ckStep, ref rowIndex, e);
        }

        private void CreateColumnKeys(Axis columnAxe, KeyTallyDictionary rowTallies, CellSet cellSet, int ckStart, int ckStep, ref int rowIndex, DoWorkEventArgs e)
        {
            // Create the columns tuple;
            int columns = 0;
            for (int ckIndex = ckStart; ckIndex <= ColumnFields.Count; ckIndex += ckStep)
            {
                int index = 0;
                if (ColumnFields.Count > 0 || ValueFields.Count > 1)
                {
                    if (columnAxe != null)
                    {
                        foreach (Tuple colTuple in columnAxe.Set.Tuples)
                        {
                            bool isGTotalCol = CheckGrandTotal(colTuple, ckIndex, false);
                            bool isSTotalCol = CheckSubTotal(colTuple, ckIndex, false);
                            bool isLeafMemberCol = CheckLeafMember(colTuple, ckIndex, false);
                            object[] colData = new object[colTuple.Members.Count];

                            if (_backgroundWorker.CancellationPending == true)
                            {
                                e.Cancel = true;
                                break;
                            }

                            if (RowFields.Count == 0)
                            {
                                // Column progress is reported only when there are no row fields;
                                // otherwise the row loop already reports it. The divisor counts
                                // column-key levels in the same way as the row pass.
                                var progress = ((columns++ * 100) / columnAxe.Set.Tuples.Count) / (ColumnFields.Count - ckStart - ckStep + 2);
                                if (progress > 0) _backgroundWorker.ReportProgress(progress);
                            }

                            if (isGTotalCol == false && isSTotalCol == false && isLeafMemberCol == false)
                            {
                                index++;
                                continue; // Nothing to do
                            }
                            else
                            {
                                // Here thee tupla is OK to show.
                                for (int i = 0; i < colTuple.Members.Count; i++)
                                {
                                    colData[i] = colTuple.Members[i].Caption;
                                    if (i < ColumnFields.Count)
                                    {
                                        ColumnFields[i].Values.Add(colTuple.Members[i].Caption);
                                    }
                                }
                                int valuesIndex = 0;
                                if (ValueFields.Count > 1)
                                {
                                    var colMemberCount = colTuple.Members.Count;
                                    foreach (C1OlapField field in ValueFields)
                                    {
                                        // Selects the measure by matching its caption against the
                                        // last tuple member. If no caption matches, index 0 is
                                        // used.
                                        if (field.Caption.Equals(colTuple.Members[colMemberCount - 1].Caption))
                                        {
                                            valuesIndex = ValueFields.IndexOf(field);
                                        }
                                    }
                                }
                                int cellValueIndex = GetCellValueIndex(columnAxe, rowIndex, index, valuesIndex);
                                object value = cellSet.Cells[cellValueIndex].Value;
                                CreateSingleColumnKey(rowTallies, value, colData, ckIndex, valuesIndex);
                                index++;
                            }

                        }
                    }
                } 
                else
                {
                    int cellValueIndex = GetCellValueIndex(columnAxe, rowIndex, 0, 0);
                    // This reads the cell by row index directly; the computed cellValueIndex is
                    // not used here.
                    object value = cellSet.Cells[rowIndex].Value;
                    CreateSingleColumnKey(rowTallies, value, null, ckIndex, 0);
                }
            }
            // The row index advances once per row key, whichever column branch ran, so
            // GetCellValueIndex tracks the row's position in the cell set.
            rowIndex++;
        }

        private void CreateSingleColumnKey(KeyTallyDictionary rowTallies, object value, object[] data, int columnFieldsIndex, int valueFieldsIndex)
        {
            // build column key
            C1OlapTally tally;
            var key = new C1OlapKey(_columnFields, columnFieldsIndex, _valueFields, valueFieldsIndex, (object)data);
            if (!rowTallies.TryGetValue(key, out tally))
            {
                tally = rowTallies[key] = new C1OlapTally();
            }

            // add value to tally
            tally.AddValue(value);
        }

        private int GetCellValueIndex(Axis columnAxe, int rowIndex, int columnIndex, int valueFieldsIndex)
        {
            if (RowFields.Count > 0)
            {
                if (ColumnFields.Count > 0)
                {
                    // Row-major cell addressing. Row 2 with 10 column tuples and column 3 maps to
                    // cell 2*10+3 = 23.
                    return rowIndex * columnAxe.Set.Tuples.Count + columnIndex;
                }
                else
                {
                    // With no column fields but several measures, the measures form the column
                    // axis. Row 2 with 3 measures and column 1 maps to cell 2*3+1 = 7.
                    return ValueFields.Count > 1 ? rowIndex * ValueFields.Count + columnIndex : rowIndex;
                }
            }
            else
            {
                // With no row fields, the cell set is one-dimensional and is indexed by the column
                // position alone.
                return ColumnFields.Count > 0 ? columnIndex : valueFieldsIndex;
            }
        }


        /// <summary>
        /// A grand total exists only at level 0. Every member of the tuple must come from an All
        /// level, one for each field on that axis.
        /// </summary>
        private bool CheckGrandTotal(Tuple tuple, int level, bool checkRow)
        {
            if (level != 0) return false;
            int allSelectionCount = 0;
            foreach (Member m in tuple.Members)
            {
                if (m.ParentLevel.LevelType == LevelTypeEnum.All)
                    allSelectionCount++;
            }
            if (checkRow)
                return allSelectionCount == this.RowFields.Count;
            return allSelectionCount == this.ColumnFields.Count;
        }

        /// <summary>
        /// A subtotal at level L has real members in the first L positions. Exactly (field count -
        /// L) All-level members must come after them. Level 0 is left to CheckGrandTotal.
        /// </summary>
        private bool CheckSubTotal(Tuple tuple, int level, bool checkRow)
        {
            if (tuple.Members.Count == 0 || level == 0) return false;
            int i = 0;
            bool isSTotal = true;
            var levelCount = 0;
            foreach (Member m in tuple.Members)
            {
                if (i < level) // Before the current sub total level
                {
                    if (m.ParentLevel.LevelType == LevelTypeEnum.All)
                        isSTotal = false;
                }
                else // After the current sub total level
                {
                    if (m.ParentLevel.LevelType == LevelTypeEnum.All)
                        levelCount++;
                }
                i++;
            }
            if (isSTotal == false) return false; // If is false, it is not a sub total.

            if (checkRow)
                isSTotal = levelCount == this.RowFields.Count - level;
            else
                isSTotal = levelCount == this.ColumnFields.Count - level;
            return isSTotal;
        }

        private bool CheckLeafMember(Tuple tuple, int level, bool checkRow)
        {
            if (tuple.Members.Count == 0 || level == 0) return false;
            // When several measures sit on columns, the last member of a column tuple is the
            // measure, so it is excluded from the level count.
            var memberCount = checkRow ?
                    tuple.Members.Count :
                    this.ValueFields.Count > 1 ? tuple.Members.Count - 1 : tuple.Members.Count;// One ValueField have to be in cols

            // A leaf is a tuple whose members equal the requested level and that has no All-level
            // member.
            if (memberCount == level)
            {
                bool isLeafMember = true;
                foreach (Member m in tuple.Members)
                {
                    if (m.ParentLevel.LevelType == LevelTypeEnum.All)
                    {
                        isLeafMember = false;
                        break;
                    }
                }
                return isLeafMember;
            }
            return false;
        }
        #region ** OLAP properties
        /// <summary>
        /// Gets the <see cref="C1OlapKey"/> that defines a <see cref="DataRow"/> within 
        /// the <see cref="OlapTable"/>.
        /// </summary>
        /// <param name="row">Row 'before' creating the <see cref="ColumnFields"/>.</param>
        /// <returns>An <see cref="C1OlapKey"/> object identifying the key.</returns>
        public C1OlapKey GetOlapKey(DataRow row)
        {
            C1OlapKey key;
            if (!_rowKeys.TryGetValue(row, out key)) return null;
            return key;
        }
        /// <summary>
        /// Gets the <see cref="C1OlapKey"/> that defines a <see cref="DataColumn"/> within 
        /// the <see cref="OlapTable"/>.
        /// </summary>
        /// <param name="column">A <see cref="DataColumn"/> to get the key from.</param>
        /// <returns>An <see cref="C1OlapKey"/> object identifying the key.</returns>
        public C1OlapKey GetOlapKey(DataColumn column)
        {
            C1OlapKey key;
            if (!_columnKeys.TryGetValue(column, out key)) return null;
            return key;
        }
        /// <summary>
        /// Gets the <see cref="C1OlapTally"/> for a given row/column key.
        /// </summary>
        /// <param name="rowKey">Row key to get.</param>
        /// <param name="colKey">Column key to get.</param>
        /// <returns>A <see cref="C1OlapTally"/> object with the subtotals that match the given keys.</returns>
        private C1OlapTally GetOlapTally(C1OlapKey rowKey, C1OlapKey colKey)
        {
            if (rowKey != null && colKey != null)
            {
                // Throws KeyNotFoundException if either key is absent. Callers pass keys taken
                // from _tallies itself.
                return _tallies[rowKey][colKey];
            }
            else if (rowKey != null)
            {
                var t = new C1OlapTally();
                var dict = _tallies[rowKey];
                foreach (var key in dict.Keys)
                {
                    t.AddTally(dict[key]);
                }
                return t;
            }
            else if (colKey != null)
            {
                var t = new C1OlapTally();
                foreach (var key in _tallies.Keys)
                {
                    C1OlapTally tally;
                    if (_tallies[key].TryGetValue(colKey, out tally))
                    {
                        t.AddTally(tally);
                    }
                }
                return t;
            }
            else
            {
                var t = new C1OlapTally();
                foreach (var dict in _tallies.Values)
                {
                    foreach (var tally in dict.Values)
                    {
                        t.AddTally(tally);
                    }
                }
                return t;
            }
        }

        /// <summary>
        /// Gets the data source items that make up a cell inside the output pivot table.
        /// </summary>
        /// <param name="row">Row containing the cell.</param>
        /// <param name="column">Column containing the cell.</param>
        /// <returns>A list with the <see cref="DataSource"/> items that make up the cell.</returns>
        public IList GetDetail(DataRow row, DataColumn column)
        {
            var rowKey = GetOlapKey(row);
            var colKey = GetOlapKey(column);
            List<object> list = new List<object>();
            if (isCubeConnected == false)
            {
                foreach (var item in _dataSource)
                {
                    if (ApplyFilter(item))
                    {
                        if (rowKey == null || rowKey.MatchesItem(item))
                        {
                            if (colKey == null || colKey.MatchesItem(item))
                            {
                                list.Add(item);
                            }
                        }
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Gets the <see cref="DataSource"/> items that make up a cell inside the output pivot table.
        /// </summary>
        /// <param name="row">Row containing the cell.</param>
        /// <param name="columnName">Name of the column containing the cell.</param>
        /// <returns>A list with the <see cref="DataSource"/> items that make up the cell.</returns>
        public IList GetDetail(DataRow row, string columnName)
        {
            return GetDetail(row, _olapTable.Columns[columnName]);
        }
        #endregion

        #endregion

        #region ** helpers
        /// <summary>
        /// Gets an array with all the field lists that hold fields that are
        /// active in the pivot table.
        /// </summary>
        internal C1OlapFieldList[] PivotLists { get { return _fieldLists; } }
        #endregion

        #region ** implementation

        // update fields from data source
        void GetFieldsFromDataSource()
        {
            BeginUpdate();
            _fields.Clear();

            // get item properties from data source
            PropertyDescriptorCollection props = null;
            if (_dataSource != null)
            {
                if (_dataSource is ITypedList)
                {
                    props = ((ITypedList)_dataSource).GetItemProperties(null);
                }
                if (props == null)
                {
                    // Properties are taken from the first item only; an empty source falls through
                    // to the generic argument.
                    foreach (var item in _dataSource)
                    {
                        props = TypeDescriptor.GetProperties(item);
                        break;
                    }
                }
                if (props == null)
                {
                    // create fields from the generic type
                    var t = _dataSource.GetType().GetGenericArguments();
                    if (t.Length == 1)
                    {
                        props = TypeDescriptor.GetProperties(t[0]);
                    }
                }
            }

            // got properties? add them as fields
            if (props != null)
            {
                // Fill the field list
                var list = new List<PropertyDescriptor>();
                foreach (PropertyDescriptor pd in props)
                {
                    var type = pd.PropertyType;

                    // We modified this IF to remove binary types
                    if (!type.IsArray && !(typeof(Image).IsAssignableFrom(type)) && !(typeof(IList).IsAssignableFrom(type)))
                    {
                        list.Add(pd);
                    }
                }
                // Fields are sorted by property name, using a culture-sensitive comparison.
                list.Sort(new PropertyDescriptorNameComparer());

                foreach (PropertyDescriptor pd in list)
                {
                    _fields.Add(new C1OlapField(this, pd));
                }
            }

            // handle the case when the DataSource is a DataTable,DataView or DataViewManager
            var dv = _dataSource as DataView;
            if (dv != null)
            {
                var table = dv.Table;
                // fix field captions (show caption from columns, fix for bug# 16650) 
                foreach (var field in _fields)
                {
                    if (table.Columns.Contains(field.Name))
                    {
                        var dc = table.Columns[field.Name];
                        // A DataView source uses the column captions when they differ from the
                        // names.
                        if (dc.Caption != dc.ColumnName) field.Caption = dc.Caption;
                    }
                }
            }
            
            // LoadedFields fires and the dirty flag clears only when at least one field was found.
            if (_fields.Count > 0)
            {
                _fieldsDirty = false;
                OnLoadedFields(EventArgs.Empty);
            }

            EndUpdate();
        }

        // data source changed, call Update on UI thread
        void _dataSource_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            _dataChanged = true;
            Update();
        }

        // field list changed, protect rules, call Update when done
        void _fields_ListChanged(object sender, ListChangedEventArgs e)
        {
            // invalidate Fields if the list is changing
            if (sender == (object)_fields && !isCubeConnected)
                _fieldsDirty = true;

            // validate list changes (prevent re-entrance while we do this)
            if (!_validatingLists)
            {
                try
                {
                    _validatingLists = true;
                    ValidateLists(sender, e);
                }
                finally
                {
                    _validatingLists = false;
                }

                // update output table
                Update();
            }
        }


        // make sure lists are valid based on one change in one list
        void ValidateLists(object sender, ListChangedEventArgs e)
        {
            var list = sender as C1OlapFieldList;

            // Remove duplicated fields in each list
            RemoveDuplicateFields(_fields);
            foreach (var fl in PivotLists)
            {
                RemoveDuplicateFields(fl);
            }
            
            // remove fields from PivotLists that aren't in Fields
            foreach (var fl in PivotLists)
            {
                for (int i = 0; i < fl.Count; i++)
                {
                    // Cube fields are built outside Fields, so this pruning is skipped when a cube
                    // is connected.
                    if (!_fields.Contains(fl[i]) && !isCubeConnected)
                    {
                        fl.RemoveAt(i);
                        i--;
                    }
                }
            }

            // only fields can be shared between lists (all other lists are exclusive)
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                var field = list[e.NewIndex];
                if (list != _fields)
                {
                    foreach (var fl in this.PivotLists)
                    {
                        if (fl != list && fl.Contains(field))
                        {
                            fl.Remove(field);
                        }
                    }
                }
            }

            // force each list to contain no more than MaxItems
            foreach (var pl in PivotLists)
            {
                // A negative MaxItems means no limit.
                var max = pl.MaxItems < 0 ? int.MaxValue : pl.MaxItems;
                if (pl.Count > max)
                {
                    var newf = e != null && e.NewIndex > -1 ? list[e.NewIndex] : null;
                    while (pl.Count > max)
                    {
                        var index = pl.Count - 1;
                        // When trimming, the just-added field is kept by removing the one before
                        // it instead. The exception is when that field is the only one left.
                        if (pl[index] == newf && index > 0)
                        {
                            index--;
                        }
                        pl.RemoveAt(index);
                    }
                }
            }
        }

        void RemoveDuplicateFields(C1OlapFieldList list)
        {
            for (int i = 0; i < list.Count - 1; i++)
            {
                for (int j = i + 1; j < list.Count; j++)
                {
                    if (object.Equals(list[i], list[j]))
                    {
                        list.RemoveAt(j);
                        j--;
                    }
                }
            }
        }

        // apply filter to item
        bool ApplyFilter(object dataObject)
        {
            foreach (var f in _fields)
            {
                if (f.ParentList != null)
                {
                    if (f.Filter.IsActive)
                    {
                        var value = f.GetValue(dataObject);
                        if (!f.Filter.Apply(value)) return false;
                    }
                }
            }
            return true;
        }

        // fill up the output DataTable
        void UpdateOutputTable()
        {
            var dt = _olapTable;

            // prepare output DataTable
            dt.BeginLoadData();
            dt.Columns.Clear();
            dt.Rows.Clear();
            dt.DefaultView.Sort = null;
            dt.DefaultView.RowFilter = null;
            _columnKeys.Clear();
            _rowKeys.Clear();

            // Key columns come first, then one double column per column key, in sorted key order.
            if (IsViewDefined || IsCubeViewDefined)
            {
                // build lists of row and column keys
                var rowKeys = new ValueSet<C1OlapKey>();
                foreach (var rowKey in _tallies.Keys)
                {
                    rowKeys.Add(rowKey);
                }
                rowKeys.Sort();

                var colKeys = new ValueSet<C1OlapKey>();
                foreach (var rowKey in _tallies.Keys)
                {
                    var dict = _tallies[rowKey];
                    foreach (var colKey in dict.Keys)
                    {
                        colKeys.Add(colKey);
                    }
                }
                colKeys.Sort();

                // add row key columns
                if (ShowKeyColumns)
                {
                    foreach (var field in RowFields)
                    {
                        dt.Columns.Add(field.Name, typeof(string));
                    }
                }

                // add data columns
                foreach (var colKey in colKeys)
                {
                    string name = colKey.ToString();
                    var dc = dt.Columns.Add(name, typeof(double));
                    if (ShowZeros)
                    {
                        // With ShowZeros, empty cells default to 0. Otherwise they stay DBNull,
                        // and zero aggregates are not written either.
                        dc.DefaultValue = 0.0;
                    }
                    _columnKeys[dc] = colKey;
                }

                // add data rows
                foreach (var rowKey in rowKeys)
                {
                    // create row
                    DataRow row = dt.NewRow();
                    _rowKeys[row] = rowKey;

                    // add key information (row headers and values)
                    if (ShowKeyColumns)
                    {
                        for (int i = 0; i < RowFields.Count; i++)
                        {
                            string name = RowFields[i].Name;
                            row[name] = rowKey.GetFormattedValue(i);
                        }
                    }
                    var dict = _tallies[rowKey];
                    foreach (var colKey in dict.Keys)
                    {
                        if (colKey.ValueField != null)
                        {
                            var subtotal = colKey.ValueField.Subtotal;
                            var tally = GetOlapTally(rowKey, colKey);

                            // get cell value
                            string name = colKey.ToString();
                            double cellValue = tally.GetAggregate(subtotal);

                            // save value in existing cell
                            if (ShowZeros || cellValue != 0)
                            {
                                row[name] = cellValue;
                            }
                        }
                    }

                    // add row to table
                    dt.Rows.Add(row);
                }
            }
            dt.EndLoadData();
        }

        internal Dictionary<DataRow, bool> GetTotalRows()
        {
            // dictionary with row totals
            var dict = new Dictionary<DataRow, bool>();
            foreach (DataRow row in _olapTable.Rows)
            {
                var key = GetOlapKey(row);
                // A row is a total when its key has fewer values than there are row fields, or
                // when it has no key.
                if (key == null || key.Values.Length < _rowFields.Count)
                {
                    dict[row] = true;
                }
            }
            // done
            return dict;
        }
        internal Dictionary<DataColumn, bool> GetTotalColumns()
        {
            // dictionary with column totals
            var dict = new Dictionary<DataColumn, bool>();
            foreach (DataColumn col in _olapTable.Columns)
            {
                var key = GetOlapKey(col);
                if (key == null || key.Values.Length < _columnFields.Count)
                {
                    dict[col] = true;
                }
            }
            // done
            return dict;
        }
        #endregion

        
        #region ** Backgroud Processing

        /// <summary>
        /// Occurs when the control updates its data with information about its progress.
        /// </summary>
        public event EventHandler<System.ComponentModel.ProgressChangedEventArgs> UpdateProgressChanged;
        /// <summary>
        /// Cancels the update operation.
        /// </summary>
        public void CancelUpdate()
        {
            // Only the user flag is set, so completion stops without restarting.
            _backgroundCancelled = true;
            _backgroundWorker.CancelAsync();
        }

        void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // NoTotals starts at the deepest level, so only leaf keys are built. Any other setting
            // starts at level 0, which is the grand total.
            var rkStart = this._showTotalsRows == ShowTotals.None ? _rowFields.Count : 0;
            // GrandTotals steps by the field count, so only level 0 and the leaf level are
            // visited. With 3 row fields the levels are 0 and 3, and subtotal levels 1 and 2 are
            // skipped. Math.Max keeps the step at least 1 so the loop ends when there are no
            // fields.
            var rkStep = this._showTotalsRows == ShowTotals.GrandTotals ? Math.Max(1, _rowFields.Count) : 1;

            var ckStart = this._showTotalsCols == ShowTotals.None ? _columnFields.Count : 0;
            var ckStep = this._showTotalsCols == ShowTotals.GrandTotals ? Math.Max(1, _columnFields.Count) : 1;

            if (_dataSource != null)
            {
                // iterate items in source
                foreach (var item in _dataSource)
                {
                    // retrieve field values for the first time
                    if (_dataChanged || _fieldsDirty)
                    {
                        // Each item's field values are collected only after a data or field
                        // change; this fills the lists cleared in Update.
                        foreach (var field in _fields)
                        {
                            // get value and add key
                            var key = field.GetValue(item);
                            if (key != null) field.Values.Add(key);
                        }
                    }
                    
                    // apply filter
                    _itemCount = _itemCount + 1;
                    // Items are counted even when no view is defined, so ItemCount reflects the
                    // whole source.
                    if (IsViewDefined && ApplyFilter(item))
                    {
                        _filteredItemCount = _filteredItemCount + 1; // count filtered items

                        // update progress indicator
                        if (_backgroundWorker.CancellationPending == true)
                        {
                            e.Cancel = true;
                            return;
                        }
                        if (_dataSource is System.Collections.ICollection)
                        {
                            // This assumes the source count is nonzero, which holds because an
                            // item is being enumerated. The percent counts filtered items only, so
                            // it may end below 100.
                            var progress = (_filteredItemCount * 100 / (_dataSource as ICollection).Count);
                            _backgroundWorker.ReportProgress(progress);
                        }

                        // iterate row keys
                        for (int rkIndex = rkStart; rkIndex <= _rowFields.Count; rkIndex += rkStep)
                        {
                            KeyTallyDictionary colTallies;

                            // get tallies for this cell
                            var key = new C1OlapKey(_rowFields, rkIndex, item);
                            if (!_tallies.TryGetValue(key, out colTallies))
                            {
                                colTallies = new KeyTallyDictionary();
                                _tallies[key] = colTallies;
                            }

                            // iterate column keys
                            for (int ckIndex = ckStart; ckIndex <= _columnFields.Count; ckIndex += ckStep)
                            {
                                // iterate column values
                                for (int vfIndex = 0; vfIndex < _valueFields.Count; vfIndex++)
                                {
                                    // build column key
                                    C1OlapTally tally;
                                    var colKey = new C1OlapKey(
                                        _columnFields, ckIndex, _valueFields, vfIndex, item);
                                    if (!colTallies.TryGetValue(colKey, out tally))
                                    {
                                        tally = colTallies[colKey] = new C1OlapTally();
                                    }

                                    // update tally
                                    var value = _valueFields[vfIndex].GetValue(item);
                                    var weight = _valueFields[vfIndex].GetWeight(item);
                                    tally.AddValue(value, weight);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (isCubeConnected && IsCubeViewDefined)
                {
                    CellSet cellSet = null;
                    MdxQueryBuilder _builder = new MdxQueryBuilder(this);
                    string query = _builder.BuildQuery();
                    try
                    {
                        cellSet = MdxCommand.ExecuteCellSet(this, query);
                    }
                    catch (Exception exception)
                    {
                        // report the exception
                        MessageBox.Show(exception.Message);
                        return;
                    }
                    CreateOlapKey(cellSet, rkStart, rkStep, ckStart, ckStep, e);

                    // Set Values
                    for(int i = 0; i < this.ValueFields.Count; i++)
                    {
                        foreach(var cell in cellSet.Cells)
                        {
                            if (cell.Value != null)
                            {
                                this.ValueFields[i].Values.Add(cell.Value);
                            }
                        }
                    }

                    // Set Filters
                    if (cellSet.FilterAxis != null)
                    {
                        for (int i = 0; i < this.FilterFields.Count; i++)
                        {
                            foreach (Hierarchy h in cellSet.FilterAxis.Set.Hierarchies)
                            {
                                // Stops at the first measure hierarchy, so filter hierarchies
                                // after it are not scanned.
                                if (h.ParentDimension.DimensionType == DimensionTypeEnum.Measure) break;//measures don´t have to be evaluate here
                                if ((this.FilterFields[i] as C1CubeField).UniqueName == h.UniqueName)
                                {
                                    LevelCollection levels = h.Levels;
                                    // The All level is skipped so the filter lists real members.
                                    foreach (Member m in ((levels.Count > 1) && (levels[0].LevelType == LevelTypeEnum.All) ? levels[1] : levels[0]).GetMembers())
                                    {
                                        this.FilterFields[i].Values.Add(m.Caption);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (UpdateProgressChanged != null) UpdateProgressChanged(this, e);
        }

        void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // check whether to cancel or continue
            if (_backgroundCancelled || e.Cancelled)
            {
                _backgroundCancelled = false;
                // An internal cancel means Update was called during a run; the work is restarted
                // with the current settings (and reset state). A user cancel raises the events but
                // leaves the output table untouched.
                if (_internalCancelled)
                {
                    _internalCancelled = false;
                    Update();
                }
                else
                {
                    _dataChanged = false;
                    _dirty = false;
                    OnUpdating(e);
                    OnUpdated(e);
                }
            }
            else
            {
                _dataChanged = false;
                _dirty = false;
                OnUpdating(e);
                UpdateOutputTable();
                OnUpdated(e);
            }
        }
        #endregion
        #region ** Serialization

        #region ** special serialize xml for (null) properties
        private class PropertyDescriptorNameComparer : IComparer<PropertyDescriptor>
        {
            public int Compare(PropertyDescriptor x, PropertyDescriptor y)
            {
                return string.Compare(x.Name, y.Name);
            }
        }
        
        /// <summary>
        /// Writes all read/write properties listed in the XML view definition into the XmlWriter.
        /// </summary>
        /// <param name="xw">The XmlWriter instance.</param>
        /// <remarks>
        /// This XML does not include the Source property as it is not persisted in the XML view
        /// definition. Usually, the Source will be set through markup, and loading the ViewDefinition
        /// will not clear it unless the XML view description explicitly specifies one.
        ///
        /// The ViewDefinition property returns this XML as a string.
        /// The WriteXml(string filename) variant lets you persist this XML in a local file.
        /// </remarks>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("C1OlapEngine");
            xw.WriteAttributeString("ShowZeros", ShowZeros.ToString());
            xw.WriteAttributeString("ShowTotalsRows", ShowTotalsRows.ToString());
            xw.WriteAttributeString("ShowTotalsColumns", ShowTotalsColumns.ToString());

            // write all fields field
            bool hasFieldWeights = false;
            xw.WriteStartElement("Fields");
            foreach (C1OlapField field in Fields)
            {
                field.WriteXml(xw);
                hasFieldWeights |= field.WeightField != null;
            }
            xw.WriteEndElement();


            // write field weights
            if (hasFieldWeights)
            {
                xw.WriteStartElement("FieldWeights");
                foreach (C1OlapField field in Fields)
                {
                    if (field.WeightField != null)
                    {
                        xw.WriteStartElement("Field");
                        xw.WriteAttributeString("field", field.Name);
                        xw.WriteAttributeString("weight", field.WeightField.Name);
                        xw.WriteEndElement();
                    }
                }
                xw.WriteEndElement();
            }

            // write pivot fields
            WritePivotFields(xw, "RowFields", RowFields);
            WritePivotFields(xw, "ColumnFields", ColumnFields);
            WritePivotFields(xw, "ValueFields", ValueFields);
            WritePivotFields(xw, "FilterFields", FilterFields);

            // done
            xw.WriteEndElement();
        }
        static void WritePivotFields(XmlWriter xw, string name, C1OlapFieldList fields)
        {
            // write each pivot field with a filter
            var defaultMaxItems = name == "ValueFields" ? 1 : -1;
            if (fields.MaxItems != defaultMaxItems || fields.Count > 0)
            {
                xw.WriteStartElement(name);
                if (fields.MaxItems != defaultMaxItems)
                {
                    xw.WriteAttributeString("MaxItems", fields.MaxItems.ToString());
                }
                foreach (C1OlapField field in fields)
                {
                    xw.WriteStartElement("Field");
                    xw.WriteAttributeString("name", field.Name);
                    if (field is C1CubeField)
                    {
                        var cubeField = field as C1CubeField;
                        xw.WriteAttributeString("UniqueName", cubeField.UniqueName);
                        xw.WriteAttributeString("DimensionType", cubeField.DimensionType.ToString());
                    }
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
            }
        }
        /// <summary>
        /// Persists the view definition onto an XML file.
        /// </summary>
        /// <param name="path">The filename for the persisted object.</param>
        /// <remarks>
        /// This method is just a wrapper for WriteXml(XmlWriter) and serializes the ViewDefinition in XML format.
        /// </remarks>
        public void WriteXml(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                using (var xw = XmlWriter.Create(fs, GetXmlWriterSettings()))
                {
                    WriteXml(xw);
                }
            }
        }

        /// <summary>
        /// Reads the view definition from a XML stream.
        /// </summary>
        /// <param name="xr">The XmlReader positioned on a valid OLAP view definition.</param>
        /// <remarks>
        /// This XML does not include the Source property as it is not persisted in the XML view
        /// definition. Usually, the Source will be set through markup, and loading the ViewDefinition
        /// will not clear it unless the XML view description explicitly specifies one.
        /// 
        /// The ViewDefinition property is a wrapper that accepts a string with this XML format.
        /// The ReadXml(string filename) variant lets you load this XML from a local file.
        /// </remarks>
        public void ReadXml(XmlReader xr)
        {
            try
            {
                BeginUpdate();
                // Settings are reset to their defaults before reading, so attributes missing from
                // the XML do not keep their previous values. BeginUpdate defers the single rebuild
                // until the end.
                ShowTotalsRows = ShowTotals.GrandTotals;
                ShowTotalsColumns = ShowTotals.GrandTotals;
                ShowZeros = true;
                RowFields.Clear();
                ColumnFields.Clear();
                ValueFields.Clear();
                FilterFields.Clear();
                foreach (var field in Fields) field.WeightField = null;

                // load fields, weights and pivot lists
                for (bool done = false; !done; done = !xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        switch (xr.Name)
                        {
                            case "C1OlapEngine":
                                if (xr.MoveToAttribute("ShowTotalsRows"))
                                {
                                    ShowTotalsRows = (ShowTotals)Enum.Parse(typeof(ShowTotals), xr.Value, true);
                                }
                                if (xr.MoveToAttribute("ShowTotalsColumns"))
                                {
                                    ShowTotalsColumns = (ShowTotals)Enum.Parse(typeof(ShowTotals), xr.Value, true);
                                }
                                // for backward compatibility
                                if (xr.MoveToAttribute("ShowTotalsRow"))
                                {
                                    ShowTotalsRows = (bool.Parse(xr.Value) == true) ? ShowTotals.GrandTotals : ShowTotals.None;
                                }
                                if (xr.MoveToAttribute("ShowTotalsColumn"))
                                {
                                    ShowTotalsColumns = (bool.Parse(xr.Value) == true) ? ShowTotals.GrandTotals : ShowTotals.None;
                                }
                                if (xr.MoveToAttribute("ShowZeros"))
                                {
                                    ShowZeros = bool.Parse(xr.Value);
                                }
                                break;
                            case "Fields":
                                // Fields are reloaded from the source or cube only if the field
                                // list was marked dirty.
                                if (_fieldsDirty)
                                {
                                    GetFieldsFromDataSource();
                                    if (isCubeConnected && _dataSource == null && _connection.Cubes != null)
                                    {
                                        foreach (CubeDef cubeDef in _connection.Cubes)
                                        {
                                            if (cubeDef.Type == CubeType.Cube)
                                            {
                                                GetFieldsFromCube(cubeDef);
                                            }
                                        }
                                    }
                                }
                                ReadFields(xr, Fields);
                                break;
                            case "FieldWeights":
                                ReadFieldWeights(xr, Fields);
                                break;
                            case "RowFields":
                                ReadFieldNames(xr, RowFields, -1);
                                break;
                            case "ColumnFields":
                                ReadFieldNames(xr, ColumnFields, -1);
                                break;
                            case "ValueFields":
                                ReadFieldNames(xr, ValueFields, 1);
                                break;
                            case "FilterFields":
                                ReadFieldNames(xr, FilterFields, -1);
                                break;
                        }
                    }

                    // hit the end?
                    if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "C1OlapEngine")
                    {
                        break;
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
        }
        static void ReadFields(XmlReader xr, C1OlapFieldList list)
        {
            // read fields
            xr = xr.ReadSubtree();
            // Fields not named in the XML are removed from the list after reading.
            var fields = new List<C1OlapField>(list);
            for (bool done = false; !done; done = !xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element && xr.Name == "Field" && xr.MoveToAttribute("name"))
                {
                    var field = list[xr.Value];
                    xr.MoveToElement();
                    field.ReadXml(xr.ReadSubtree());
                    fields.Remove(field);
                }
            }

            // remove fields that were not read from XML
            foreach (var field in fields)
            {
                list.Remove(field);
            }
        }
        static void ReadFieldWeights(XmlReader xr, C1OlapFieldList list)
        {
            // read fields
            xr = xr.ReadSubtree();
            for (bool done = false; !done; done = !xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element && xr.Name == "Field" && xr.MoveToAttribute("field"))
                {
                    var field = list[xr.Value];
                    if (xr.MoveToAttribute("weight"))
                    {
                        field.WeightField = list[xr.Value];
                    }
                }
            }
        }
        static void ReadFieldNames(XmlReader xr, C1OlapFieldList list, int maxItems)
        {
            // A MaxItems attribute overrides the default passed in. If parsing fails, TryParse
            // sets maxItems to 0.
            var mi = xr.GetAttribute("MaxItems");
            if (mi != null)
            {
                int.TryParse(mi, out maxItems);
            }
            list.MaxItems = maxItems;

            // read fields
            xr = xr.ReadSubtree();
            list.Clear();
            for (bool done = false; !done; done = !xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element && xr.Name == "Field" && xr.MoveToAttribute("name"))
                {
                    list.Add(xr.Value);
                    C1CubeField cubeField = list[list.Count - 1] as C1CubeField;
                    if (xr.MoveToAttribute("UniqueName") && cubeField != null)
                    {
                        cubeField.UniqueName = xr.Value;
                    }
                    // The DimensionType attribute is written only for cube fields, so cubeField is
                    // expected to be non-null here.
                    if (xr.MoveToAttribute("DimensionType"))
                    {
                        switch (xr.Value)
                        {
                            case "Dimension":
                                cubeField.DimensionType = DimensionType.Dimension;
                                break;
                            case "Measure":
                                cubeField.DimensionType = DimensionType.Measure;
                                break;
                            case "Kpi":
                                cubeField.DimensionType = DimensionType.Kpi;
                                break;
                            case "NameSet":
                                cubeField.DimensionType = DimensionType.NameSet;
                                break;
                            case "Attribute":
                                cubeField.DimensionType = DimensionType.Attribute;
                                break;
                            case "Folder":
                                cubeField.DimensionType = DimensionType.Folder;
                                break;
                            case "Hierarchy":
                                cubeField.DimensionType = DimensionType.Hierarchy;
                                break;
                            case "Date":
                                cubeField.DimensionType = DimensionType.Date;
                                break;
                            case "Currency":
                                cubeField.DimensionType = DimensionType.Currency;
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads the view definition from an XML file.
        /// </summary>
        /// <param name="path">The filename for the persisted object.</param>
        /// <remarks>
        /// This method is just a wrapper for ReadXml(XmlReader) and deserializes the ViewDefinition in XML format.
        /// </remarks>
        public void ReadXml(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                var xr = XmlReader.Create(fs);
                ReadXml(xr);
            }
        }

        /// <summary>
        /// Gets or sets the view definition expressed as an XML string.
        /// </summary>
        public string ViewDefinition
        {
            get
            {
                var sb = new StringBuilder();
                using (var xw = XmlWriter.Create(sb, GetXmlWriterSettings()))
                {
                    WriteXml(xw);
                }
                return sb.ToString();
            }
            set
            {
                var reader = XmlReader.Create(new StringReader(value));
                ReadXml(reader);
            }
        }

        // points of consistency...
        internal static XmlWriterSettings GetXmlWriterSettings()
        {
            return new XmlWriterSettings()
            {
                Encoding = Encoding.UTF8,
                Indent = true,
                OmitXmlDeclaration = true,
            };
        }
        #endregion

        internal object SyncRoot
        {
            get { return _syncRoot; }
        }

        internal void ConnectCube(string cubeName, string connectionString)
        {
            _cubeName = cubeName;
            // Clearing the data source makes Update take the cube path.
            DataSource = null;
            _connection = new AdomdConnection(connectionString);
            _connection.Open();
            // A cube view allows several measures at once, unlike the one-value default for flat
            // data.
            ValueFields.MaxItems = 100; // maximum measures to display
            isCubeConnected = true;
            foreach (CubeDef cubeDef in this._connection.Cubes)
            {
                if (cubeDef.Type == CubeType.Cube)
                {
                    if (cubeDef.Name == cubeName)
                        GetFieldsFromCube(cubeDef);
                }
            }
        }

        internal void DisconnectCube()
        { 
            _connection.Close();
            isCubeConnected = false;
        }

        private void GetFieldsFromCube(CubeDef cube)
        {
            BeginUpdate();
            _fields.Clear();
            _rowFields.Clear();
            _columnFields.Clear();
            _filterFields.Clear();
            _valueFields.Clear();
 
            // Create all Dimension fields.
            foreach (Dimension dim in cube.Dimensions)
            {
                if (dim.DimensionType != DimensionTypeEnum.Measure)
                {
                    C1CubeField cubeField = new C1CubeField(this, dim.Caption, DimensionType.Dimension, false);
                    _fields.Add(CreateSubFolders(cubeField, dim) as C1OlapField);
                }
                else // Create all Measure fields.
                {
                    List<string> displayFolders = new List<string>();
                    foreach (Measure m in cube.Measures)
                    {
                        string dFolder = GetDisplayFolder(m, syncRoot: _syncRoot);
                        if (displayFolders.Contains(dFolder) == false)
                        {
                            displayFolders.Add(dFolder);
                            C1CubeField folder = new C1CubeField(this, dFolder, DimensionType.Measure, false);
                            _fields.Add(folder);
                            folder.SubFields.Add(new C1CubeField(this, m.Caption, m.UniqueName, null, DimensionType.Measure));
                        }
                        else
                        {
                            // Measures are added to every top-level folder whose caption equals
                            // the display folder. Measures with an empty group name share one
                            // folder.
                            foreach (C1CubeField folder in _fields)
                            {
                                if (folder.Caption == dFolder)
                                {
                                    folder.SubFields.Add(new C1CubeField(this, m.Caption, m.UniqueName, null, DimensionType.Measure));
                                }
                            }
                        }
                    }
                }
            }

            // Create all KPI Fields.
            C1CubeField kpiRoot= new C1CubeField(this, "KPIs", DimensionType.Kpi, false);
            foreach (Kpi kpi in cube.Kpis)
            {
                // The backslash-separated display folder becomes nested folder fields. Existing
                // folders are reused so KPIs that share a path merge.
                string[] kpiDisplayFolders = kpi.DisplayFolder.Split('\\');
                C1CubeField actualRoot = kpiRoot;
                for(int i= 0; i< kpiDisplayFolders.Length; i++)
                {
                    C1CubeField newField = new C1CubeField(this, kpiDisplayFolders[i], DimensionType.Folder, false);
                    if (actualRoot.ContainsFolder(kpiDisplayFolders[i]) == false)
                    {
                        actualRoot.SubFields.Add(newField);
                        actualRoot = newField;
                    }
                    else
                    {
                        actualRoot = actualRoot.FindSubFieldByName(kpiDisplayFolders[i]);
                    }
                }
                actualRoot.SubFields.Add(new C1CubeField(this, kpi.Caption, kpi.Properties.Find("KPI_VALUE").Value.ToString(), null, DimensionType.Kpi));
            }
            _fields.Add(kpiRoot);
            EndUpdate();
        }

        // Auxiliar function to create each Dimension List.
        private C1CubeField CreateSubFolders(C1CubeField root, Dimension dim)
        {
            foreach (Hierarchy h in dim.Hierarchies)
            {
                string[] folders = h.DisplayFolder.Split('\\');
                C1CubeField actualRoot = root;
                for(int i=0; i< folders.Length; i++)
                {
                    // Empty segments, such as those from an empty DisplayFolder, are skipped so
                    // the hierarchy attaches directly to its parent.
                    if(folders[i].Equals(string.Empty) == false)
                    {
                        C1CubeField newf = new C1CubeField(this, folders[i], DimensionType.Folder, false);
                        if(actualRoot.ContainsFolder(folders[i]) == false)
                        {
                            actualRoot.SubFields.Add(newf);
                            actualRoot = newf;
                        }
                        else
                        {
                            actualRoot = actualRoot.FindSubFieldByName(folders[i]);
                        }
                    }
                }
                actualRoot.SubFields.Add(new C1CubeField(this, h.Caption, h.UniqueName, h, DimensionType.Hierarchy));
            }
            return root;
        }

        // Get the measure group name as an Display folder to avoid clients measure groups that don´t have this property.
        private static string GetDisplayFolder(Measure m, object syncRoot)
        {
            // Property access on ADOMD metadata is serialized through the engine's shared lock.
            lock (syncRoot)
            {
                Property property = m.Properties.Find("MEASUREGROUP_NAME");
                if (property != null && property.Value != null)
                {
                    return property.Value.ToString();
                }
                return string.Empty;
            }
        }
        #endregion
    }
}
