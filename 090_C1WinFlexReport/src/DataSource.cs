using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Data.Common;
using System.Globalization;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Legacy;
using System.Security.Permissions;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Constains information about the database and properties which specify
    /// how to open it and which data to retrieve.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DefaultProperty("RecordSource")]
    public class DataSource : StrongNamedReportObject
    {
        #region Constants

        /// <summary>
        /// Default Isolation Level.
        /// </summary>
        public const IsolationLevel c_DefIsolationLevel = IsolationLevel.ReadCommitted;

        private const DataProvider c_DefDataProvider = DataProvider.Auto;
        private const int c_DefCommandTimeout = -1;
        private const RecordSourceType c_DefRecordSourceType = RecordSourceType.Auto;
        private const FilterExpressionSyntax c_DefFilterSyntax = FilterExpressionSyntax.DataView;
        private const int c_DefMaxRecords = 0;
        private const bool c_DefEncloseParameterValues = true;
        private const ParameterPassingMode c_DefParameterPassingMode = ParameterPassingMode.Default;

        #endregion

        #region Fields

        private C1FlexReport _owner = null;
        private DataProvider _dataProvider = c_DefDataProvider;
        private string _connectionString = null;
        private ParameterPassingMode _parameterPassingMode = c_DefParameterPassingMode;
        private bool _encloseParameterValues = c_DefEncloseParameterValues;
        private string _recordSource = null;
        private RecordSourceType _recordSourceType = c_DefRecordSourceType;
        private string _filter = null;
        private FilterExpressionSyntax _filterSyntax = c_DefFilterSyntax;
        private int _maxRecords = c_DefMaxRecords;
        private int _commandTimeOut = c_DefCommandTimeout;
        private IsolationLevel _isolationLevel = c_DefIsolationLevel;
        private SortDefinitionCollection _sortDefinitions = null;
        private CalculatedFieldCollection _calculatedFields = null;
        private object _dataObject = null;
        private string _factoryName = null;
        private DataLinkBase _dataLink = null;
        private DataSourceInfo _dataSourceInfo = null;
        private DataHandler _dataHandler = null;
        private DataTable _cachedData = null;

        #endregion

        #region Object Model

        /// <summary>
        /// Creates a new data source for a report.
        /// </summary>
        public DataSource()
        {
            _sortDefinitions = new SortDefinitionCollection(this);
            _calculatedFields = new CalculatedFieldCollection(this);
        }
        #region PropertiesTable

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion
        #endregion

        #region Internal - Helper methods

        /// <summary>
        /// Copies every row of the recordset into a new table. The column order and types follow
        /// the recordset's field lists, which are assumed to have equal length.
        /// </summary>
        private DataTable BuildDataTable(IC1FlexReportRecordset recordset)
        {
            DataTable dt = new DataTable();

            // Begin/EndLoadData suspend index and constraint maintenance while the rows are loaded
            // in bulk.
            dt.BeginLoadData();
            Type[] fieldTypes = recordset.GetFieldTypes();
            string[] fieldNames = recordset.GetFieldNames();

            for (int i = 0; i < fieldTypes.Length; i++)
            {
                dt.Columns.Add(fieldNames[i], fieldTypes[i]);
            }

            int fieldCount = fieldTypes.Length;
            // One array is reused for every row. Rows.Add copies the values into the new DataRow,
            // so overwriting the array for the next record is harmless.
            object[] row = new object[fieldCount];

            // Rewinds first, so a recordset that was already advanced is still read in full.
            recordset.MoveFirst();

            while (!recordset.EOF())
            {
                for (int i = 0; i < fieldCount; i++)
                {
                    row[i] = recordset.GetFieldValue(i);
                }

                dt.Rows.Add(row);
                recordset.MoveNext();
            }
            dt.EndLoadData();

            return dt;
        }

        private DataTable BuildDataTable(DataView dataView)
        {
            return dataView.ToTable();
        }

        private DataTable BuildDataTable(DataTable dataTable)
        {
            return (DataTable)dataTable.Copy();
        }

        internal void BeforeRender()
        {
            foreach (SortDefinition sd in _sortDefinitions)
            {
                sd.BeforeRender();
            }
        }

        internal void AfterRender()
        {
            foreach (SortDefinition sd in _sortDefinitions)
            {
                sd.AfterRender();
            }
        }

        internal void ResetCachedData()
        {
            _cachedData = null;
        }

        private void BuildFromDataView(DataView dataView, string externalFilterExpression)
        {
            if (SortDefinitions.Count <= 0 && string.IsNullOrEmpty(externalFilterExpression) && string.IsNullOrEmpty(Filter) && _calculatedFields.Count <= 0 && MaxRecords <= 0)
            {
                _dataHandler = new DataViewDataHandler(this, dataView);
            }
            else
            {
                _dataHandler = new AdvancedDataHandler(this, BuildDataTable(dataView), externalFilterExpression);
            }
        }

        /// <summary>
        /// A list with no sorting, filtering, calculated fields or record limit is wrapped
        /// directly. Otherwise it is turned into a DataTable so AdvancedDataHandler can process it,
        /// and a list that cannot be converted yields an empty handler. A data view (the list of a
        /// data set's table) is read by its columns, as Open reads one.
        /// </summary>
        private void BuildFromIList(IList dataObject, string externalFilterExpression)
        {
            if (dataObject is DataView)
            {
                BuildFromDataView((DataView)dataObject, externalFilterExpression);
            }
            else if (SortDefinitions.Count <= 0 && string.IsNullOrEmpty(externalFilterExpression) && string.IsNullOrEmpty(Filter) && _calculatedFields.Count <= 0 && MaxRecords <= 0)
            {
                _dataHandler = new ListDataHandler(this, dataObject);
            }
            else
            {
                DataTable dt = ListDataHandler.BuildDataTable(dataObject);
                if (dt == null)
                {
                    _dataHandler = EmptyDataHandler.Instance;
                }
                else
                {
                    _dataHandler = new AdvancedDataHandler(this, dt, externalFilterExpression);
                }
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Opens a data source (or returns it from the cache).
        /// </summary>
        /// <param name="externalFilterExpression">External filter expression.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Open(string externalFilterExpression)
        {
            object dataObj = _dataObject;
            // A null Recordset means the data comes from the connection through DataLink. Only
            // that data is cached or used without copying.
            bool internalDataObj = (dataObj == null);

            if (internalDataObj)
            {
                // Check whether we're used directly or within a report.
                if (ParentReport.Owner == null)
                {
                    // We're used directly, so we always want a new recordset from the
                    // database and don't need any caching.
                    dataObj = DataLink.GetDataObject(new DataLinkParams(this));
                }
                else // We're used within a report.
                {
                    if (_cachedData != null)
                    {
                        // We already used cached data once before in this report, so we can
                        // have a copy of it again (the handler adds calculated columns to it).
                        dataObj = _cachedData.Copy();
                    }
                    else
                    {
                        // Cache was empty; let's cache the first data we receive from the database.
                        dataObj = DataLink.GetDataObject(new DataLinkParams(this));
                        // Only a DataTable result is cached. For any other result type the cache
                        // stays null, and every Open inside the report queries again.
                        _cachedData = dataObj as DataTable;
                        if (_cachedData != null)
                            dataObj = _cachedData.Copy();
                    }
                }
            }

            if (dataObj == null)
            {
                _dataHandler = EmptyDataHandler.Instance;
            }
            else if ((dataObj is DataTable) && internalDataObj)
            {
                _dataHandler = new AdvancedDataHandler(this, (DataTable)dataObj, externalFilterExpression);
            }
            else if (dataObj is IC1FlexReportRecordset)
            {
                // A recordset can be streamed directly only when no sorting, filtering, calculated
                // field or MaxRecords limit is needed. Otherwise it is read completely into a
                // DataTable.
                if (SortDefinitions.Count <= 0 && string.IsNullOrEmpty(externalFilterExpression) && string.IsNullOrEmpty(Filter) && _calculatedFields.Count <= 0 && MaxRecords <= 0)
                {
                    _dataHandler = new FlexReportRecordsetDataHandler(this, (IC1FlexReportRecordset)dataObj);
                }
                else
                {
                    _dataHandler = new AdvancedDataHandler(this, BuildDataTable((IC1FlexReportRecordset)dataObj), externalFilterExpression);
                }
            }
            else if (dataObj is DataView)
            {
                BuildFromDataView((DataView)dataObj, externalFilterExpression);
            }
            else if (dataObj is DataTable)
            {
                // A table supplied by the caller is used in place only when there are no
                // calculated fields and the filter uses DataView syntax. In every other case a
                // copy is made, so changes stay on the copy and the caller's table keeps its
                // original columns.
                if (_calculatedFields.Count <= 0 && _filterSyntax == FilterExpressionSyntax.DataView)
                {
                    _dataHandler = new AdvancedDataHandler(this, (DataTable)dataObj, externalFilterExpression);
                }
                else
                {
                    _dataHandler = new AdvancedDataHandler(this, BuildDataTable((DataTable)dataObj), externalFilterExpression);
                }
            }
            else if (dataObj is IList)
            {
                BuildFromIList((IList)dataObj, externalFilterExpression);
            }
            else if (dataObj is IListSource)
            {
                IListSource src = (IListSource)dataObj;

                // A list source that holds several collections requires RecordSource to name one
                // of them. The match is not case-sensitive.
                if (src.ContainsListCollection)
                {
                    if (string.IsNullOrEmpty(RecordSource))
                    {
                        throw new DataAccessException(string.Format(Strings.DataSourceIListSourceCannotUsed1, dataObj.GetType().FullName));// "Specified data object of type '{0}' cannot be used with this data source. Specify RecordSource property to indicate which collection to use."
                    }

                    ITypedList typedList = src.GetList() as ITypedList;
                    if (typedList == null)
                    {
                        throw new DataAccessException(string.Format(Strings.DataSourceIListSourceCannotUsed2, dataObj.GetType().FullName)); //"Specified data object of type '{0}' cannot be used with this data source. Specify object which implements ITypedList interface to get access to the indicated collection."
                    }

                    foreach (PropertyDescriptor pd in typedList.GetItemProperties(null))
                    {
                        if (string.Compare(pd.Name, RecordSource, true) == 0)
                        {
                            // The properties describe the list's items (a data set's list holds
                            // one), so the value is read from its first item; a non-IList result
                            // gives the empty handler.
                            IList items = typedList as IList;
                            IList dataList = items != null && items.Count > 0 ? pd.GetValue(items[0]) as IList : null;
                            if (dataList == null)
                            {
                                _dataHandler = EmptyDataHandler.Instance;
                            }
                            else
                            {
                                BuildFromIList(dataList, externalFilterExpression);
                            }
                            // The first property whose name matches wins, and once it is found the
                            // method returns without checking further names.
                            return;
                        }
                    }

                    throw new DataAccessException(string.Format(Strings.DataSourceIListSourceCannotUsed3, dataObj.GetType().FullName, RecordSource)); //"Specified data object of type '{0}' cannot be used with this data source. Type '{0}' doesn't have collection '{1}'."
                }
                else
                {
                    // A list source with a single list gives an empty handler when that list is
                    // null.
                    IList dataList = src.GetList();
                    if (dataList == null)
                    {
                        _dataHandler = EmptyDataHandler.Instance;
                    }
                    else
                    {
                        BuildFromIList(dataList, externalFilterExpression);
                    }
                }
            }
            else
            {
                throw new DataAccessException(string.Format(Strings.DataSourceObjectCannotUsed, dataObj.ToString()));// "Specified data object of type '{0}' cannot be used with this data source."
            }
        }

        /// <summary>
        /// Releases all unmanaged resources and performs other cleanup operations
        /// when disposing this object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Close()
        {
            // The handler is nulled after disposing it so a second Close does nothing.
            if (_dataHandler != null)
            {
                _dataHandler.Dispose();
                _dataHandler = null;
            }
        }

        internal override INamedList Collection
        {
            get { return (_owner != null) ? _owner.DataSources : null; }
        }

        /// <summary>
        /// Actual instance of data handler to be used in reporting. It is public to
        /// allow FlexReport run on Silverlight subset of CLR.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public DataHandler DataHandler
        {
            get { return _dataHandler; }
        }

        /// <summary>
        /// Gets a value indicating whether the data source object is empty.
        /// </summary>
        internal bool Empty
        {
            // Counts as empty both before Open and after Close, when no handler exists, and when
            // the handler has no rows.
            get { return _dataHandler == null || !(_dataHandler.Count > 0); }
        }

        /// <summary>
        /// Sets the data object to use with this data source.
        /// It is public to allow FlexReport run on Silverlight subset of CLR.
        /// </summary>
        /// <param name="value">The data object to set.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetRecordset(object value)
        {
            // Accepts null, which switches back to the connection, or one of the five object kinds
            // that Open can handle. Anything else is rejected here rather than failing later in
            // Open.
            if (value != null && !(value is IC1FlexReportRecordset) && !(value is DataView) && !(value is DataTable) && !(value is IListSource) && !(value is IList))
            {
                throw new ArgumentException();
            }

            _dataObject = value;
            // Schema information describes the previous data object, so it is dropped.
            ResetDataSourceInfo();
        }

        /// <summary>
        /// Checks if referfenced by <see cref="RecordSource"/> or <see cref="Filter"/>
        /// or from values of any <see cref="SortDefinition"/> expressions.
        /// It is public to allow FlexReport run on Silverlight subset of CLR.
        /// </summary>
        /// <param name="rp">Report Parameters collection reference</param>
        /// <returns>True if target report parameter is referenced in RecordSource,Filter,SortDefinitions or Calculated Fields</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsParameterReferenced(ReportParameter rp)
        {
            // A parameter counts as referenced if its name appears as an identifier in the record
            // source, the filter, any sort expression or any calculated field expression.
            if (StringParser.ContainsIdent(_recordSource, rp.Name))
            {
                return true;
            }
            if (StringParser.ContainsIdent(_filter, rp.Name))
            {
                return true;
            }
            foreach (SortDefinition sd in _sortDefinitions)
            {
                if (StringParser.ContainsIdent((string)sd.Expression, rp.Name))
                {
                    return true;
                }
            }
			foreach (CalculatedField cf in _calculatedFields)
            {
                if (StringParser.ContainsIdent(cf.Expression, rp.Name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resets the data source information retrieved from the database.
        /// It is public to allow FlexReport run on Silverlight subset of CLR.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetDataSourceInfo()
        {
            _dataSourceInfo = null;
        }

        /// <summary>
        /// Assigns data source properties from another data source.
        /// </summary>
        /// <param name="source">Source data source.</param>
        public void AssignFrom(DataSource source)
        {
            AssignFrom(source, false);
        }
        /// <summary>
        /// Assigns object properties from another object.
        /// </summary>
        /// <param name="source">Source object.</param>
        /// <param name="assignName">Indicates whether to assign the object's name.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);
            DataSource ds = source as DataSource;
            if (ds != null)
            {
                _dataProvider = ds._dataProvider;
                _connectionString = ds._connectionString;
                _factoryName = ds._factoryName;
                _recordSource = ds._recordSource;
                _recordSourceType = ds._recordSourceType;
                _filter = ds._filter;
                _filterSyntax = ds._filterSyntax;
                _maxRecords = ds._maxRecords;
                _commandTimeOut = ds._commandTimeOut;
                _isolationLevel = ds._isolationLevel;
                // The collections are filled by copying their contents, so this instance keeps its
                // own collection objects.
                _sortDefinitions.AssignFrom((OwnedCollection<SortDefinition>)(ds._sortDefinitions));
                ((OwnedCollection<CalculatedField>)_calculatedFields).AssignFrom((OwnedCollection<CalculatedField>)(ds._calculatedFields));
                _encloseParameterValues = ds._encloseParameterValues;
                _parameterPassingMode = ds._parameterPassingMode;
                // The cached schema, data link and data table belong to the old settings, so they
                // are rebuilt lazily on next use. The data object is not copied.
                _dataSourceInfo = null;
                _dataLink = null;
                ResetCachedData();
            }
        }

        /// <summary>
        /// Returns a human readable representation of this object.
        /// </summary>
        /// <returns>Returns a human readable representation of this object.</returns>
        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Retrieves the data source information from the database.
        /// It is public to allow FlexReport run on Silverlight subset of CLR.
        /// </summary>
        /// <param name="force"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FetchDataSourceInfo(bool force)
        {
            // Forcing discards the cached schema so it is fetched again.
            if (force) { _dataSourceInfo = null; }

            if (_dataSourceInfo == null)
            {
                // Without a data object the schema comes from the connection. Otherwise it is read
                // from the object itself.
                if (_dataObject == null)
                {
                    _dataSourceInfo = DataLink.GetDataSourceInfo(new DataLinkParams(this));
                }
                else
                {
                    _dataSourceInfo = new DataSourceInfo();
                    DataLinkBase.GetDataSourceInfo(_dataObject, _dataSourceInfo);
                }
            }
        }
        #endregion

        #region ** IReportObject

        /// <summary>
        /// Indicates the parent <see cref="C1.Win.FlexReport.C1FlexReport"></see> of the current object.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override C1FlexReport ParentReport
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        #endregion

        #region ** properties

        /// <summary>
        /// Specifies how the parameters are passed to the datasource.
        /// </summary>
        [DefaultValue(c_DefParameterPassingMode)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Category("Data")]
        [C1Description("DataSource.ParameterPassingMode", "The mode of passing parameters to the data engine. In Literal mode parameters are passed as is, so any required quotes must either be part of parameter values themselves, or specified by EncloseParameterValues.")]
        public ParameterPassingMode ParameterPassingMode
        {
            get
            {
                return _parameterPassingMode;
            }
            set
            {
                if (_parameterPassingMode == value)
                {
                    return;
                }
                // Changing how parameters are passed can change the query result, so both the
                // schema and the cached rows are discarded.
                _parameterPassingMode = value;
                ResetDataSourceInfo();
                ResetCachedData();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Indicates whether parameter values in SQL should be eclosed in appropriate quotes.
        /// Used only with Literal ParameterPassingMode.
        /// </summary>
        [DefaultValue(c_DefEncloseParameterValues)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Category("Data")]
        [C1Description("DataSource.EncloseParameterValues", "Indicates whether parameter values in SQL should be eclosed in appropriate quotes. Used only with Literal ParameterPassingMode.")]
        public bool EncloseParameterValues
        {
            get
            {
                return _encloseParameterValues;
            }
            set
            {
                if (_encloseParameterValues == value)
                {
                    return;
                }
                _encloseParameterValues = value;
                ResetDataSourceInfo();
                ResetCachedData();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the <see cref="C1.Win.FlexReport.DataLinkBase"/> object to be used to open a data source 
        /// for this <see cref="C1.Win.FlexReport.DataSource"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public DataLinkBase DataLink
        {
            get
            {
                // Created on first use from the current settings. The setters for provider,
                // connection string and factory name clear it so that it is rebuilt.
                if (_dataLink == null)
                {
                    _dataLink = DataLinkBase.GetDataLink(new DataLinkParams(this));
                }
                return _dataLink;
            }
        }

        /// <summary>
        /// Gets the <see cref="C1.Win.FlexReport.DataSourceInfo"/> object for this <see cref="C1.Win.FlexReport.DataSource"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public DataSourceInfo DataSourceInfo
        {
            get
            {
                // The schema is fetched lazily, which may open a database connection when it is
                // first read.
                FetchDataSourceInfo(false);
                return _dataSourceInfo;
            }
        }

        /// <summary>
        /// Determines whether source info is already fetched (calculated if analyzed).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool IsDataSourceInfoFetched
        {
            get
            {
                return _dataSourceInfo != null;
            }
        }

        /// <summary>
        /// Specifies how the data source type:Auto, Table, StoredProcedure, or Text (SQL).
        /// Auto requires substantial time to detremine the type and may fit only for first experiments.
        /// </summary>
        [Browsable(false)]
        [C1Category("Data")]
        [C1Description("DataSource.DataProvider", "The data source type. Auto is not recommended as it usually causes connecting to the data source to take longer.")]
        public DataProvider DataProvider
        {
            get
            {
                return _dataProvider;
            }
            set
            {
                if (_dataProvider == value)
                {
                    return;
                }
                _dataProvider = value;
                // A different provider needs a different data link, so the link is rebuilt as well
                // as the schema and cache.
                _dataLink = null;
                ResetDataSourceInfo();
                ResetCachedData();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Specifies the connection string used to open a database.
        /// </summary>
        [Browsable(false)]
        [C1Category("Data")]
        [C1Description("DataSource.ConnectionString", "The connection string used to open a database.")]
        public string ConnectionString
        {
            get
            {
                return _connectionString;
            }
            set
            {
                if (_connectionString == value)
                {
                    return;
                }
                _connectionString = value;
                _dataLink = null;
                ResetDataSourceInfo();
                ResetCachedData();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Specifies the DbFactoryName used to open a database.
        /// </summary>
        [Browsable(false)]
        [C1Category("Data")]
        [C1Description("DataSource.FactoryName", "The DbFactoryName string used to open a database.")]
        public string FactoryName
        {
            get
            {
                return _factoryName;
            }
            set
            {
                if (_factoryName == value)
                {
                    return;
                }
                _factoryName = value;
                _dataLink = null;
                ResetDataSourceInfo();
                ResetCachedData();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Specifies a SQL statement, the name of a table or view, or the name of a stored procedure.
        /// </summary>
        [Browsable(false)]
        [C1Category("Data")]
        [C1Description("DataSource.RecordSource", "The SQL statement, the name of a table or view, or the name of a stored procedure.")]
        public string RecordSource
        {
            get
            {
                return _recordSource;
            }
            set
            {
                if (_recordSource == value)
                {
                    return;
                }
                // A new query invalidates both the cached schema and the cached rows.
                _recordSource = value;
                ResetDataSourceInfo();
                ResetCachedData();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Specifies how the RecordSource string should be interpreted:ext (SQL), Stored Procedure, Table, or Auto.
        /// Auto requires substantial time to detremine the type and may fit only for first experiments.
        /// </summary> 
        [Browsable(false)]
        [C1Category("Data")]
        [C1Description("DataSource.RecordSourceType", "The type of the record source - Text (SQL), Stored Procedure, Table, or Auto. Auto is not recommended as connecting may take longer.")]
        public RecordSourceType RecordSourceType
        {
            get
            {
                return _recordSourceType;
            }
            set
            {
                if (_recordSourceType == value)
                {
                    return;
                }
                _recordSourceType = value;
                ResetDataSourceInfo();
                ResetCachedData();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Specifies syntax used by the <see cref="Filter"/> property.
        /// FullSQL syntax requires substantial time to analyze and detremine.
        /// </summary>
        [DefaultValue(c_DefFilterSyntax)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Category("Data")]
        [C1Description("DataSource.FilterSyntax", "Syntax used by the filter property.")]
        public FilterExpressionSyntax FilterSyntax
        {
            get
            {
                return _filterSyntax;
            }
            set
            {
                if (_filterSyntax == value)
                {
                    return;
                }
                // The cached rows are not cleared here, unlike the connection-related setters.
                _filterSyntax = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Specifies an expression used to filter the data rows fetched by the DataSource.
        /// </summary>
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Category("Data")]
        [C1Description("DataSource.Filter", "Expression used to filter data rows fetched by the data source.")]
        public string Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                if (_filter == value)
                {
                    return;
                }
                // The filter is not part of the cached query result, so the cached rows stay
                // valid. The filter is applied again when the data is opened.
                _filter = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// If non-zero, par tells the maximum number of data rows to be included in the report.
        /// </summary>
        [DefaultValue(c_DefMaxRecords)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Category("Data")]
        [C1Description("DataSource.MaxRecords", "The maximum number of data rows to be included in the report (zero includes all rows).")]
        public int MaxRecords
        {
            get
            {
                return _maxRecords;
            }
            set
            {
                if (_maxRecords == value)
                {
                    return;
                }
                // Clears the cached rows but keeps the schema, because a different row limit does
                // not change the columns.
                _maxRecords = value;
                ResetCachedData();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Specifies the number of seconds to await before the connection attempt times out.
        /// Value -1 uses the default required by the data provider (usually 30s). Specified value may be restricted by data provider
        /// </summary>
        [DefaultValue(c_DefCommandTimeout)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Category("Data")]
        [C1Description("DataSource.CommandTimeOut", "Number of seconds to wait before the data connection times out (-1 uses the default value, usually 30s).")]
        public int CommandTimeOut
        {
            get
            {
                return _commandTimeOut;
            }
            set
            {
                if (_commandTimeOut == value)
                {
                    return;
                }
                // The timeout does not reset the cache or the schema.
                _commandTimeOut = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the IC1fFlexReportRecordset to be used with this DataSource object.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Recordset
        {
            get
            {
                return _dataObject;
            }
            set
            {
                // The comparison is by reference. Assigning the same object again does not reset
                // the schema or raise a change notification.
                if (_dataObject == value)
                {
                    return;
                }
                SetRecordset(value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Isolation level for
        /// data provider used to retrieve the report data.
        /// </summary>
        [DefaultValue(c_DefIsolationLevel)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Category("Data")]
        [C1Description("DataSource.IsolationLevel", "Isolation level for OleDBTransaction used to retrieve the report data.")]
        public IsolationLevel IsolationLevel
        {
            get
            {
                return _isolationLevel;
            }
            set
            {
                if (_isolationLevel == value)
                {
                    return;
                }
                _isolationLevel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Collection of specifications how data should be sorted form multiple columns with sort direction and custom comparer.
        /// </summary>
        [Browsable(false)]
        public SortDefinitionCollection SortDefinitions
        {
            get { return _sortDefinitions; }
        }
        /// <summary>
        /// The CalculatedFieldCollection object returns a collection of calculated fields. Calculated fields can be used for grouping and sorting of the sections
        /// </summary>
        [Browsable(false)]
        public CalculatedFieldCollection CalculatedFields
        {
            get { return _calculatedFields; }
        }

        #endregion

        #region Parsing parameters

        private static readonly StringParser.Params s_ReportParameterParams = new StringParser.Params
        {
            IdentOpenBracket = '[',
            IdentCloseBracket = ']',
            IgnoreCase = true,
            QuotesChar = null
        };

        /// <summary>
        /// Converts declaration text to a typed value using the invariant culture, so a declaration
        /// reads the same on every machine. Returns null when a date or number does not parse.
        /// </summary>
        private object StringToParameterValue(string s, ParameterType parameterType)
        {
            switch (parameterType)
            {
                case ParameterType.Boolean:
                    // Any text other than "true" (in any case) gives false, never null. Because of
                    // that, boolean allowed values are never dropped.
                    return string.Compare(s, "true", true) == 0;
                case ParameterType.Date:
                case ParameterType.DateTime:
                case ParameterType.Time:
                    DateTime dt;
                    if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    {
                        return dt;
                    }
                    break;
                case ParameterType.Float:
                    double d;
                    if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                    {
                        return d;
                    }
                    break;
                case ParameterType.Integer:
                    int i;
                    if (int.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out i))
                    {
                        return i;
                    }
                    break;
                // String and any other type return the text as is.
                default:
                    return s;
            }
            return null;
        }

        /// <summary>
        /// Builds one report parameter from its parsed parts. Index 0 is the name, 1 the type
        /// keyword, 2 the default value and 3 the allowed values. Missing trailing parts leave a
        /// String parameter with no value and no allowed list.
        /// </summary>
        private ReportParameter CreateReportParameter(List<string> paramInfo)
        {
            ParameterType parameterType = ParameterType.String;
            object value = null;
            string[] allowedValues = null;
            bool multiValue = false;

            if (paramInfo.Count > 1)
            {
                // Type keywords are matched without regard to case. An unknown keyword silently
                // keeps the String type and does not raise an error.
                switch (paramInfo[1].ToLower(CultureInfo.InvariantCulture))
                {
                    case "date":
                        parameterType = ParameterType.Date;
                        break;
                    case "datetime":
                        parameterType = ParameterType.DateTime;
                        break;
                    case "time":
                        parameterType = ParameterType.Time;
                        break;
                    case "bit":
                    case "byte":
                    case "int":
                    case "short":
                    case "long":
                        parameterType = ParameterType.Integer;
                        break;
                    case "single":
                    case "ieeesingle":
                    case "double":
                    case "ieeedouble":
                    case "currency":
                        parameterType = ParameterType.Float;
                        break;
                    case "boolean":
                    case "bool":
                    case "yesno":
                        parameterType = ParameterType.Boolean;
                        break;
                    case "text":
                    case "string":
                        parameterType = ParameterType.String;
                        break;
                    // "list" is not a separate data type. It is a String parameter that accepts
                    // several values.
                    case "list":
                        parameterType = ParameterType.String;
                        multiValue = true;
                        break;
                }
            }

            if (paramInfo.Count > 2)
            {
                // The default value is unquoted before conversion. If conversion fails, Value
                // stays null rather than the parameter being rejected.
                string s = Utils.Unquote(paramInfo[2]);
                value = StringToParameterValue(s, parameterType);
            }

            if (paramInfo.Count > 3)
            {
                // Allowed values are separated by '|', for example "a|b|c" gives three entries.
                // Each entry is converted with the parameter's type.
                allowedValues = paramInfo[3].Split('|');
            }

            var rp = new ReportParameter();
            rp.Name = paramInfo[0];
            rp.DataType = parameterType;
            rp.MultiValue = multiValue;
            rp.Value = value;
            if (allowedValues != null)
            {
                for (int i = 0; i < allowedValues.Length; i++)
                {
                    object avalue = StringToParameterValue(allowedValues[i], parameterType);
                    // Entries that do not convert to the parameter's type are dropped. The raw
                    // text is kept as the label, and the converted value is what is stored.
                    if (avalue != null)
                    {
                        rp.AllowedValuesDefinition.Values.Add(new ReportLabeledValue(avalue, allowedValues[i]));
                    }
                }
            }

            return rp;
        }

        /// <summary>
        /// If the string is prefixed by PARAMETERS declaration, adds all found parameters to the collection,
        /// and returns the string after removal of PARAMETERS declaration.
        /// If the string is not prefixed by PARAMETERS declaration, returns the string without any changes. 
        /// It is public to allow FlexReport run on Silverlight subset of CLR.
        /// </summary>
        /// <param name="fullString">String to parse</param>
        /// <param name="parameters">Collection where new parameters will be added</param>
        /// <returns>String after removal right PARAMETERS prefix</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ParseParameters(string fullString, ReportParameterCollection parameters)
        {
            if (string.IsNullOrEmpty(fullString))
            {
                return fullString;
            }

            // Leading whitespace is ignored when looking for the keyword. On every early return
            // the untrimmed original is given back, not this trimmed copy.
            string s = fullString.Trim();
            if (string.IsNullOrEmpty(s))
            {
                return fullString;
            }

            // The keyword test ignores case, but only at the very start of the trimmed text. A
            // PARAMETERS clause later in the string is left alone and the string is returned
            // unchanged.
            if (!s.ToUpper().StartsWith("PARAMETERS"))
            {
                return fullString;
            }

            // Without a ';' there is no end to the declaration, so nothing is parsed and the
            // original string, untrimmed, is returned.
            int endIndex = s.IndexOf(';');
            if (endIndex < 0)
            {
                return fullString;
            }

            // Only the text after the first ';' is returned to the caller, so a query that starts
            // with a PARAMETERS declaration is stripped of it before it is used as RecordSource or
            // Filter.
            string theRest = s.Substring(endIndex + 1).Trim();
            // Keeps everything after the 10-character keyword "PARAMETERS" and the character that
            // follows it, up to and including the terminating ';'. For "PARAMETERS a int;" the
            // semicolon is at index 16, so Substring(11, 6) yields "a int;". The ';' is kept so
            // the parser below sees a final terminator and emits the last parameter.
            string paramString = s.Substring(11, endIndex - 10);

            int p = 0;
            int bi = 0;
            List<string> paramInfo = new List<string>();
            // BeginUpdate and EndUpdate bracket every Add, so the collection is notified once
            // after the whole declaration is parsed instead of once per parameter.
            parameters.BeginUpdate();

            // Each parameter is a run of space-separated parts: name, optional type, optional
            // default, optional '|'-separated allowed values. A ',' or ';' ends the parameter; for
            // example "[Start] date #1/1/2020#," gives the parts Start, date and 1/1/2020.
            while (p < paramString.Length)
            {
                // Skips whitespace and control characters (anything at or below ' ') between
                // parts.
                while (paramString[p] <= ' ' && p < paramString.Length) { p++; }

                // An opening '[', '#', single quote or double quote starts a delimited part that
                // may contain spaces and commas. The delimiters themselves are not included in the
                // part.
                char termChar = '\0';
                switch (paramString[p])
                {
                    case '[':
                        termChar = ']';
                        break;
                    case '#':
                        termChar = '#';
                        break;
                    case '\'':
                        termChar = '\'';
                        break;
                    case '"':
                        termChar = '"';
                        break;
                }

                string nextPart;
                if (termChar != '\0')
                {
                    p++;
                    bi = p;
                    while (p < paramString.Length && paramString[p] != termChar) { p++; }
                    nextPart = paramString.Substring(bi, p - bi);
                    // Steps past the closing delimiter, so the next character read is the
                    // separator after the part.
                    p++;
                }
                else
                {
                    bi = p;
                    // An undelimited part ends at a ',', a ';' or any whitespace, whichever comes
                    // first.
                    while (paramString[p] != ',' && paramString[p] != ';' && paramString[p] > ' ' && p < paramString.Length) { p++; }
                    nextPart = paramString.Substring(bi, p - bi);
                }
                paramInfo.Add(nextPart);

                // Parts collect in paramInfo until a separator closes the parameter. A part that
                // is followed only by whitespace simply continues the same parameter.
                if (p < paramString.Length && (paramString[p] == ';' || paramString[p] == ','))
                {
                    // paramInfo always holds at least the part just added, so every ',' or ';'
                    // produces a parameter, even when that part is empty.
                    if (paramInfo.Count > 0)
                    {
                        parameters.Add(CreateReportParameter(paramInfo));
                    }
                    // Cleared so the next parameter starts from its name.
                    paramInfo.Clear();
                    p++;
                }
            }

            parameters.EndUpdate();

            return theRest;
        }
        #endregion Parsing parameters

        #region ** IC1Serializable

        /// <summary>
        /// Reads the older settings format. Any PARAMETERS declaration at the start of RecordSource
        /// or Filter is moved into the report's parameters.
        /// </summary>
        internal override void Import(XmlNodeWrapperBase node)
        {
            _connectionString = Utils.ReadString(node, "ConnectionString", null);
            _factoryName = Utils.ReadString(node, "FactoryName", null);
            // Needs ParentReport to be set before import, since declared parameters are added to
            // its collection.
            _recordSource = ParseParameters(Utils.ReadString(node, "RecordSource", null), ParentReport.Parameters);
            // RecordSourceType is always reset to its default on import.
            _recordSourceType = c_DefRecordSourceType;
            _filter = ParseParameters(Utils.ReadString(node, "Filter", null), ParentReport.Parameters);
            _maxRecords = Utils.ReadInt(node, "MaxRecords", c_DefMaxRecords);
            _commandTimeOut = Utils.ReadInt(node, "CommandTimeOut", c_DefCommandTimeout);
            _isolationLevel = Utils.ReadEnum<IsolationLevel>(node, "IsolationLevel", c_DefIsolationLevel);
            _dataProvider = Utils.ReadEnum<DataProvider>(node, "DataProvider", c_DefDataProvider);
            // Imported reports always use Literal parameter passing, regardless of the default.
            _parameterPassingMode = ParameterPassingMode.Literal;
        }
        #endregion

        #region ** PropsTable

        private static readonly PropsTable s_PropsTable = new PropsTable();

        private sealed class PropsTable : ReportObject.PropsTable<DataSource>
        {
            #region Constants

            private const string c_propDataProvider = "DataProvider";
            private const string c_propConnectionString = "ConnectionString";
            private const string c_propRecordSource = "RecordSource";
            private const string c_propRecordSourceType = "RecordSourceType";
            private const string c_propFilter = "Filter";
            private const string c_propFilterSyntax = "FilterSyntax";
            private const string c_propMaxRecords = "MaxRecords";
            private const string c_propCommandTimeOut = "CommandTimeout";
            private const string c_propIsolationLevel = "IsolationLevel";
            private const string c_propSorting = "Sorting";
            private const string c_propSortDefinitions = "SortDefinitions";
            private const string c_propCalculatedFields = "CalculatedFields";
            private const string c_propEncloseParameterValues = "EncloseParameterValues";
            private const string c_propParameterPassingMode = "ParameterPassingMode";
            private const string c_propFactoryName = "FactoryName";

            #endregion

            #region ctor

            public PropsTable()
            {
                RegisterProp(c_propDataProvider,
                    (w, o) => w.WriteEnum<DataProvider>(c_propDataProvider, o._dataProvider, c_DefDataProvider),
                    (r, o) => o._dataProvider = r.ReadEnum<DataProvider>());

                RegisterProp(c_propConnectionString,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_propConnectionString, o._connectionString),
                    (r, o) => o._connectionString = r.ReadString());

                RegisterProp(c_propFactoryName,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_propFactoryName, o._factoryName),
                    (r, o) => o._factoryName = r.ReadString());

                RegisterProp(c_propRecordSource,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_propRecordSource, o._recordSource),
                    (r, o) => o._recordSource = r.ReadString());

                RegisterProp(c_propRecordSourceType,
                    (w, o) => w.WriteEnum<RecordSourceType>(c_propRecordSourceType, o._recordSourceType, c_DefRecordSourceType),
                    (r, o) => o._recordSourceType = r.ReadEnum<RecordSourceType>());

                RegisterProp(c_propFilter,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_propFilter, o._filter),
                    (r, o) => o._filter = r.ReadString());

                RegisterProp(c_propFilterSyntax,
                    (w, o) => w.WriteEnum<FilterExpressionSyntax>(c_propFilterSyntax, o._filterSyntax, c_DefFilterSyntax),
                    (r, o) => o._filterSyntax = r.ReadEnum<FilterExpressionSyntax>());

                RegisterProp(c_propMaxRecords,
                    (w, o) => w.WriteInt(c_propMaxRecords, o._maxRecords, c_DefMaxRecords),
                    (r, o) => o._maxRecords = r.ReadInt());

                RegisterProp(c_propCommandTimeOut,
                    (w, o) => w.WriteInt(c_propCommandTimeOut, o._commandTimeOut, c_DefCommandTimeout),
                    (r, o) => o._commandTimeOut = r.ReadInt());

                RegisterProp(c_propIsolationLevel,
                    (w, o) => w.WriteEnum<IsolationLevel>(c_propIsolationLevel, o._isolationLevel, c_DefIsolationLevel),
                    (r, o) => o._isolationLevel = r.ReadEnum<IsolationLevel>());

                // Empty collections are not written at all, so reading gives the collections their
                // state from construction.
                RegisterProp(c_propSortDefinitions,
                    (w, o) => { if (o._sortDefinitions.Count > 0) w.WriteCollection(c_propSortDefinitions, o._sortDefinitions, false, false, false, true); },
                    (r, o) => r.ReadCollection(o._sortDefinitions, null));

                RegisterProp(c_propCalculatedFields,
                    (w, o) => { if (o._calculatedFields.Count > 0) w.WriteCollection(c_propCalculatedFields, o._calculatedFields, false, false, false, true); },
                    (r, o) => r.ReadCollection(o._calculatedFields, null));

                RegisterProp(c_propEncloseParameterValues,
                    (w, o) => w.WriteBool(c_propEncloseParameterValues, o._encloseParameterValues, c_DefEncloseParameterValues),
                    (r, o) => o._encloseParameterValues = r.ReadBool());

                RegisterProp(c_propParameterPassingMode,
                    (w, o) => w.WriteEnum<ParameterPassingMode>(c_propParameterPassingMode, o._parameterPassingMode, c_DefParameterPassingMode),
                    (r, o) => o._parameterPassingMode = r.ReadEnum<ParameterPassingMode>());

                // backward compatibility for c_propSorting (ignore written props, read to SortDefinitions)
                RegisterProp(c_propSorting,
                    (w, o) => { },
                    (r, o) => r.ReadCollection(o._sortDefinitions, null));
            }

            #endregion ctor
        }
        #endregion
    }
}
