using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using C1.Win.C1Document;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// The DataSource class represents a means of retrieving data from an OLEDB, ODBC, or ADO.NET data source.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[DefaultProperty("RecordSource")]
	public class DataSource : StrongNamedReportObject
	{
		// default values
		public const IsolationLevel c_DefIsolationLevel = IsolationLevel.ReadCommitted;
		const DataProvider c_DefDataProvider = DataProvider.Auto;
		const int c_DefCommandTimeout = -1;
		const RecordSourceType c_DefRecordSourceType = RecordSourceType.Auto;
		const FilterExpressionSyntax c_DefFilterSyntax = FilterExpressionSyntax.DataView;
		const int c_DefMaxRecords = 0;
		const bool c_DefEncloseParameterValues = true;
		const ParameterPassingMode c_DefParameterPassingMode = ParameterPassingMode.Default;

		private C1FlexReport _owner;
		private DataProvider _dataProvider = c_DefDataProvider;
		private string _connectionString;
		private bool _encloseParameterValues = c_DefEncloseParameterValues;
		private ParameterPassingMode _parameterPassingMode = c_DefParameterPassingMode;
		private string _recordSource;
		private RecordSourceType _recordSourceType = c_DefRecordSourceType;
		private string _filter;
		private FilterExpressionSyntax _filterSyntax = c_DefFilterSyntax;
		private int _maxRecords = c_DefMaxRecords;
		private SortDefinitionCollection _sortDefinitions;
		private CalculatedFieldCollection _calculatedFields;
		private int _commandTimeOut = c_DefCommandTimeout;
		private IsolationLevel _isolationLevel = c_DefIsolationLevel;
		private object _dataObject;
		private string _factoryName;

		private DataLinkBase _dataLink;
		private DataSourceInfo _dataSourceInfo;
		private DataHandler _dataHandler;
		private DataTable _cachedData;

		/// <summary>
		/// Create a new instance of DataSource.
		/// </summary>
		public DataSource()
		{
			_sortDefinitions = new SortDefinitionCollection(this);
			_calculatedFields = new CalculatedFieldCollection(this);
		}

		internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// Copies every row of the recordset into a new DataTable, starting from the first record.
		/// One value buffer is reused for every row; Rows.Add copies its values.
		/// </summary>
		DataTable BuildDataTable(IC1FlexReportRecordset recordset)
		{
			DataTable dataTable = new DataTable();
			dataTable.BeginLoadData();
			Type[] fieldTypes = recordset.GetFieldTypes();
			string[] fieldNames = recordset.GetFieldNames();
			for (int i = 0; i < fieldTypes.Length; i++)
				dataTable.Columns.Add(fieldNames[i], fieldTypes[i]);
			int fieldCount = fieldTypes.Length;
			object[] values = new object[fieldCount];
			recordset.MoveFirst();

			while (!recordset.EOF())
			{
				for (int i = 0; i < fieldCount; i++)
					values[i] = recordset.GetFieldValue(i);
				dataTable.Rows.Add(values);
				recordset.MoveNext();
			}
			dataTable.EndLoadData();
			return dataTable;
		}

		DataTable BuildDataTable(DataView dataView)
		{
			return dataView.ToTable();
		}

		DataTable BuildDataTable(DataTable dataTable)
		{
			return dataTable.Copy();
		}

		/// <summary>
		/// Notifies that QueryRecordSource call is about to be made.
		/// </summary>
		internal void BeforeRender()
		{
			// Lets each sort definition prepare before the query is made; AfterRender is the
			// matching call afterwards.
			foreach (SortDefinition sortDef in _sortDefinitions)
				sortDef.BeforeRender();
		}

		/// <summary>
		/// Notifies that QueryRecordSource call has been made.
		/// </summary>
		internal void AfterRender()
		{
			foreach (SortDefinition sortDef in _sortDefinitions)
				sortDef.AfterRender();
		}

		/// <summary>
		/// Reset the cached data if any.
		/// </summary>
		internal void ResetCachedData()
		{
			_cachedData = null;
		}

		void BuildFromDataView(DataView dataView, string externalFilterExpression)
		{
			if (SortDefinitions.Count <= 0 && string.IsNullOrEmpty(externalFilterExpression) &&
				string.IsNullOrEmpty(Filter) && _calculatedFields.Count <= 0 &&
				MaxRecords <= 0)
			{
				_dataHandler = new DataViewDataHandler(this, dataView);
			}
			else
				_dataHandler = new AdvancedDataHandler(this, BuildDataTable(dataView), externalFilterExpression);
		}

		/// <summary>
		/// Uses the list directly when no processing is needed. Otherwise the list is converted to
		/// a DataTable, and a list that cannot be converted gives an empty handler.
		/// </summary>
		void BuildFromIList(System.Collections.IList dataObject, string externalFilterExpression)
		{
			// A data view (the list of a data set's table) is read by its columns, as Open reads one.
			if (dataObject is DataView)
				BuildFromDataView((DataView)dataObject, externalFilterExpression);
			else if (SortDefinitions.Count <= 0 && string.IsNullOrEmpty(externalFilterExpression) &&
				string.IsNullOrEmpty(Filter) && _calculatedFields.Count <= 0 &&
				MaxRecords <= 0)
			{
				_dataHandler = new ListDataHandler(this, dataObject);
			}
			else
			{
				DataTable dataTable = ListDataHandler.BuildDataTable(dataObject);
				if (dataTable == null)
					_dataHandler = EmptyDataHandler.Instance;
				else
					_dataHandler = new AdvancedDataHandler(this, dataTable, externalFilterExpression);
			}
		}

		/// <summary>
		/// Create appropriate instance of DataHandler. Should not be called by users.
		/// </summary>
		/// <param name="externalFilterExpression">The external filter expression.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Open(string externalFilterExpression)
		{
			// A recordset assigned by the caller takes priority. Only when none is set is data
			// fetched through the DataLink.
			object dataObject = _dataObject;
			bool useOwnData = dataObject == null;
			if (useOwnData)
			{
				// Fetched data is cached only when the parent report has an Owner. Without one the
				// data is fetched again on every Open.
				if (ParentReport.Owner == null)
					dataObject = DataLink.GetDataObject(new DataLinkParams(this));
				else
				{
					// A copy is handed out, as the handler adds calculated columns to it.
					if (_cachedData != null)
						dataObject = _cachedData.Copy();
					else
					{
						dataObject = DataLink.GetDataObject(new DataLinkParams(this));
						// Only a DataTable result is cached. Any other object type leaves the
						// cache null and is fetched again next time.
						_cachedData = dataObject as DataTable;
						if (_cachedData != null)
							dataObject = _cachedData.Copy();
					}
				}
			}
			if (dataObject == null)
				_dataHandler = EmptyDataHandler.Instance;
			else if (dataObject is DataTable && useOwnData)
			{
				// NOTE: if user provides a data table we let him handle things in his way
				_dataHandler = new AdvancedDataHandler(this, (DataTable)dataObject, externalFilterExpression);
			}
			else if (dataObject is IC1FlexReportRecordset)
			{
				// With no sorting, filtering, calculated fields or record limit, the recordset is
				// read directly. Otherwise it is first copied into a DataTable so that the
				// advanced handler can process it.
				if (SortDefinitions.Count <= 0 && string.IsNullOrEmpty(externalFilterExpression) &&
					string.IsNullOrEmpty(Filter) && _calculatedFields.Count <= 0 &&
					MaxRecords <= 0)
				{
					_dataHandler = new FlexReportRecordsetDataHandler(this, (IC1FlexReportRecordset)dataObject);
				}
				else
					_dataHandler = new AdvancedDataHandler(this, BuildDataTable((IC1FlexReportRecordset)dataObject), externalFilterExpression);
			}
			else if (dataObject is DataView)
				BuildFromDataView((DataView)dataObject, externalFilterExpression);
			else if (dataObject is DataTable)
			{
				// A caller's table is copied when there are calculated fields or the filter syntax
				// is not DataView, so that the caller's table itself is left unchanged.
				if (_calculatedFields.Count <= 0 && _filterSyntax == FilterExpressionSyntax.DataView)
				{
					_dataHandler = new AdvancedDataHandler(this, (DataTable)dataObject, externalFilterExpression);
				}
				else
					_dataHandler = new AdvancedDataHandler(this, BuildDataTable((DataTable)dataObject), externalFilterExpression);
			}
			else if (dataObject is System.Collections.IList)
			{
				BuildFromIList((System.Collections.IList)dataObject, externalFilterExpression);
			}
			else if (dataObject is IListSource)
			{
				IListSource listSource = (IListSource)dataObject;
				// For a list of lists, RecordSource names the member list. The name is compared
				// without regard to case, and failing to find it raises an error.
				if (listSource.ContainsListCollection)
				{
					if (string.IsNullOrEmpty(RecordSource))
						throw new DataAccessException(string.Format(Strings.DataSourceIListSourceCannotUsed1, dataObject.GetType().FullName));
					ITypedList typedData = listSource.GetList() as ITypedList;
					if (typedData == null)
						throw new DataAccessException(string.Format(Strings.DataSourceIListSourceCannotUsed2, dataObject.GetType().FullName));
					foreach (PropertyDescriptor property in typedData.GetItemProperties(null))
					{
						if (string.Compare(property.Name, RecordSource, true) == 0)
						{
							// The properties describe the list's items (a data set's list holds
							// one), so the value is read from its first item; a result that is
							// not an IList gives the empty handler.
							System.Collections.IList items = typedData as System.Collections.IList;
							System.Collections.IList data = items != null && items.Count > 0 ? property.GetValue(items[0]) as System.Collections.IList : null;
							if (data == null)
								_dataHandler = EmptyDataHandler.Instance;
							else
								BuildFromIList(data, externalFilterExpression);
							return;
						}
					}
					throw new DataAccessException(string.Format(Strings.DataSourceIListSourceCannotUsed3, dataObject.GetType().FullName, RecordSource));
				}
				else
				{
					System.Collections.IList data = listSource.GetList();
					if (data == null)
					{
						_dataHandler = EmptyDataHandler.Instance;
					}
					else
						BuildFromIList(data, externalFilterExpression);
				}
			}
			else
				throw new DataAccessException(string.Format(Strings.DataSourceObjectCannotUsed, dataObject.ToString()));
		}

		/// <summary>
		/// Destroy DataHandler. Should not be called by users.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Close()
		{
			// Safe to call more than once; the handler is disposed only once.
			if (_dataHandler != null)
			{
				_dataHandler.Dispose();
				_dataHandler = null;
			}
		}

		internal override INamedList Collection
		{
			get
			{
				return _owner != null ? _owner.DataSources : null;
			}
		}

		/// <summary>
		/// Returns a reference to the DataHandler.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataHandler DataHandler
		{
			get { return _dataHandler; }
		}

		internal bool Empty
		{
			// A data source that has not been opened counts as empty.
			get { return _dataHandler == null || _dataHandler.Count <= 0; }
		}

		/// <summary>
		/// Sets a table, view, recordset, or list for use by the DataSource.
		/// </summary>
		/// <param name="value">An instance of the data source.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetRecordset(object value)
		{
			// Null clears the assigned object. Any type outside the ones Open can handle is
			// rejected here rather than at render time.
			if (value != null && !(value is IC1FlexReportRecordset || value is DataView || value is DataTable ||
				value is IListSource || value is System.Collections.IList))
				throw new ArgumentException();
			_dataObject = value;
			ResetDataSourceInfo();
		}

		/// <summary>
		/// Whether a specified report parameter is used in the data source definition.
		/// </summary>
		/// <param name="rp">A report parameter.</param>
		/// <returns>true if specified parameter is referenced in the data source definition; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsParameterReferenced(ReportParameter rp)
		{
			if (StringParser.ContainsIdent(_recordSource, rp.Name))
				return true;
			if (StringParser.ContainsIdent(_filter, rp.Name))
				return true;
			foreach (SortDefinition sd in _sortDefinitions)
				if (StringParser.ContainsIdent((string)sd.Expression, rp.Name))
					return true;
			foreach (CalculatedField cf in _calculatedFields)
				if (StringParser.ContainsIdent(cf.Expression, rp.Name))
					return true;
			return false;
		}

		/// <summary>
		/// Resets all data source's information.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDataSourceInfo()
		{
			_dataSourceInfo = null;
		}

		/// <summary>
		/// Copies the contents of a specified DataSource object to this DataSource object.
		/// </summary>
		/// <param name="source">The instance of DataSource to copy from.</param>
		public void AssignFrom(DataSource source)
		{
			AssignFrom(source, false);
		}

		/// <summary> Copies the contents of a specified ReportObject object to this ReportObject object. </summary>
		/// <param name="source"> A ReportObject object to copy from. </param>
		/// <param name="assignName"> Specifies whether the name should be assigned to. </param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			// Copies settings, but not the assigned recordset or the cached data. The cached link
			// and info are dropped so they are rebuilt from the copied settings.
			base.AssignFrom(source, assignName);
			DataSource e = source as DataSource;
			if (e != null)
			{
				_dataProvider = e._dataProvider;
				_connectionString = e._connectionString;
				_factoryName = e._factoryName;
				_recordSource = e._recordSource;
				_recordSourceType = e._recordSourceType;
				_filter = e._filter;
				_filterSyntax = e._filterSyntax;
				_maxRecords = e._maxRecords;
				_commandTimeOut = e._commandTimeOut;
				_isolationLevel = e._isolationLevel;
				_sortDefinitions.AssignFrom(e._sortDefinitions);
				((OwnedCollection<CalculatedField>)_calculatedFields).AssignFrom(e._calculatedFields);
				_encloseParameterValues = e._encloseParameterValues;
				_parameterPassingMode = e._parameterPassingMode;
				// The cached data table belongs to the old settings too.
				_dataSourceInfo = null;
				_dataLink = null;
				ResetCachedData();
			}
		}

		/// <summary>
		/// Returns string representation of this DataSource, 
		/// which is actually the data source name given by user.
		/// </summary>
		/// <returns>A string that represents the DataSource.</returns>
		public override string ToString()
		{
			return _name;
		}

		/// <summary>
		/// Fetches the data source info.
		/// </summary>
		/// <param name="force">if set to <c>true</c> will refetch the info even if it was already fetched some time ago.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FetchDataSourceInfo(bool force)
		{
			// Info comes from the assigned object when there is one; otherwise it comes from the
			// DataLink, which may connect to the database.
			if (force)
				_dataSourceInfo = null;
			if (_dataSourceInfo == null)
			{
				if (_dataObject == null)
					_dataSourceInfo = DataLink.GetDataSourceInfo(new DataLinkParams(this));
				else
				{
					_dataSourceInfo = new DataSourceInfo();
					DataLinkBase.GetDataSourceInfo(_dataObject, _dataSourceInfo);
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override C1FlexReport ParentReport
		{
			get { return _owner; }
			internal set { _owner = value; }
		}

		/// <summary>
		/// The mode of passing parameters to the data engine. In Literal mode parameters are passed as is,
		/// so any required quotes must either be part of parameter values themselves, or specified by EncloseParameterValues.
		/// </summary>
		[DefaultValue(DataSource.c_DefParameterPassingMode)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Data")]
		[C1Description("DataSource.ParameterPassingMode", "The mode of passing parameters to the data engine. In Literal mode parameters are passed as is, so any required quotes must either be part of parameter values themselves, or specified by EncloseParameterValues.")]
		public ParameterPassingMode ParameterPassingMode
		{
			get { return _parameterPassingMode; }
			set
			{
				if (_parameterPassingMode == value)
					return;
				_parameterPassingMode = value;
				// Both the schema info and the cached rows may depend on how parameters are
				// passed, so both are reset.
				ResetDataSourceInfo();
				ResetCachedData();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Indicates whether parameter values in SQL should be eclosed in appropriate quotes. Used only with Literal ParameterPassingMode.
		/// </summary>
		[DefaultValue(DataSource.c_DefEncloseParameterValues)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Data")]
		[C1Description("DataSource.EncloseParameterValues", "Indicates whether parameter values in SQL should be eclosed in appropriate quotes. Used only with Literal ParameterPassingMode.")]
		public bool EncloseParameterValues
		{
			get { return _encloseParameterValues; }
			set
			{
				if (_encloseParameterValues == value)
					return;
				_encloseParameterValues = value;
				ResetDataSourceInfo();
				ResetCachedData();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Returns a reference to the DataLink object, which is unique for the data source.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataLinkBase DataLink
		{
			get
			{
				// The link is created lazily. Setters for connection-related settings clear it so
				// that it is rebuilt.
				if (_dataLink == null)
					_dataLink = DataLinkBase.GetDataLink(new DataLinkParams(this));
				return _dataLink;
			}
		}

		/// <summary>
		/// Returns a reference to the DataSourceInfo for the DataSource object.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceInfo DataSourceInfo
		{
			get
			{
				FetchDataSourceInfo(false);
				return _dataSourceInfo;
			}
		}

		/// <summary>
		/// Indicates whether data source info was fetched.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsDataSourceInfoFetched
		{
			get
			{
				return _dataSourceInfo != null;
			}
		}

		/// <summary>
		/// The data source type. Auto is not recommended as it usually causes connecting to the data source to take longer.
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
					return;
				_dataProvider = value;
				// A provider change needs a new link, and it also makes the info and cached rows
				// stale.
				_dataLink = null;
				ResetDataSourceInfo();
				ResetCachedData();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The connection string used to open a database.
		/// </summary>
		[Browsable(false)]
		[C1Category("Data")]
		[C1Description("DataSource.ConnectionString", "The connection string used to open a database.")]
		public string ConnectionString
		{
			get { return _connectionString; }
			set
			{
				if (_connectionString == value)
					return;
				_connectionString = value;
				_dataLink = null;
				ResetDataSourceInfo();
				ResetCachedData();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The DbFactoryName string used to open a database.
		/// </summary>
		[Browsable(false)]
		[C1Category("Data")]
		[C1Description("DataSource.FactoryName", "The DbFactoryName string used to open a database.")]
		public string FactoryName
		{
			get { return _factoryName; }
			set
			{
				if (_factoryName == value)
					return;
				_factoryName = value;
				_dataLink = null;
				ResetDataSourceInfo();
				ResetCachedData();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The SQL statement, the name of a table or view, or the name of a stored procedure.
		/// </summary>
		[Browsable(false)]
		[C1Category("Data")]
		[C1Description("DataSource.RecordSource", "The SQL statement, the name of a table or view, or the name of a stored procedure.")]
		public string RecordSource
		{
			get { return _recordSource; }
			set
			{
				if (_recordSource == value)
					return;
				_recordSource = value;
				ResetDataSourceInfo();
				ResetCachedData();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The type of the record source - Text (SQL), Stored Procedure, Table, or Auto. Auto is not recommended as connecting may take longer.
		/// </summary>
		[Browsable(false)]
		[C1Category("Data")]
		[C1Description("DataSource.RecordSourceType", "The type of the record source - Text (SQL), Stored Procedure, Table, or Auto. Auto is not recommended as connecting may take longer.")]
		public RecordSourceType RecordSourceType
		{
			get { return _recordSourceType; }
			set
			{
				if (_recordSourceType == value)
					return;
				_recordSourceType = value;
				ResetDataSourceInfo();
				ResetCachedData();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Syntax used by the filter property.
		/// </summary>
		[DefaultValue(DataSource.c_DefFilterSyntax)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Data")]
		[C1Description("DataSource.FilterSyntax", "Syntax used by the filter property.")]
		public FilterExpressionSyntax FilterSyntax
		{
			get { return _filterSyntax; }
			set
			{
				if (_filterSyntax == value)
					return;
				_filterSyntax = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Expression used to filter data rows fetched by the data source.
		/// </summary>
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Data")]
		[C1Description("DataSource.Filter", "Expression used to filter data rows fetched by the data source.")]
		public string Filter
		{
			get { return _filter; }
			set
			{
				if (_filter == value)
					return;
				_filter = value;
				// The filter is applied when the data is opened, so cached rows stay valid and no
				// reset is needed.
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The maximum number of data rows to be included in the report (zero includes all rows).
		/// </summary>
		[DefaultValue(DataSource.c_DefMaxRecords)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Data")]
		[C1Description("DataSource.MaxRecords", "The maximum number of data rows to be included in the report (zero includes all rows).")]
		public int MaxRecords
		{
			get { return _maxRecords; }
			set
			{
				if (_maxRecords == value)
					return;
				_maxRecords = value;
				// Cached rows are reset when the record limit changes.
				ResetCachedData();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Number of seconds to wait before the data connection times out (-1 uses the default value, usually 30s).
		/// </summary>
		[DefaultValue(DataSource.c_DefCommandTimeout)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Data")]
		[C1Description("DataSource.CommandTimeOut", "Number of seconds to wait before the data connection times out (-1 uses the default value, usually 30s).")]
		public int CommandTimeOut
		{
			get { return _commandTimeOut; }
			set
			{
				if (_commandTimeOut == value)
					return;
				_commandTimeOut = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// A Recordset object, which represents the rows returned from the data source.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Recordset
		{
			get { return _dataObject; }
			set
			{
				if (_dataObject == value)
					return;
				SetRecordset(value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Isolation level for OleDBTransaction used to retrieve the report data.
		/// </summary>
		[DefaultValue(DataSource.c_DefIsolationLevel)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Data")]
		[C1Description("DataSource.IsolationLevel", "Isolation level for OleDBTransaction used to retrieve the report data.")]
		public IsolationLevel IsolationLevel
		{
			get { return _isolationLevel; }
			set
			{
				if (_isolationLevel == value)
					return;
				_isolationLevel = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the collection of sorting definitions.
		/// </summary>
		[Browsable(false)]
		public SortDefinitionCollection SortDefinitions
		{
			get { return _sortDefinitions; }
		}

		/// <summary>
		/// Gets the collection of calculated fields.
		/// </summary>
		[Browsable(false)]
		public CalculatedFieldCollection CalculatedFields
		{
			get { return _calculatedFields; }
		}

		/// <summary>
		/// Converts text with the invariant culture and returns null when parsing fails. A Boolean
		/// is true only for "True" in any case; any other text gives false rather than null.
		/// </summary>
		object StringToParameterValue(string s, ParameterType parameterType)
		{
			switch (parameterType)
			{
				case ParameterType.Boolean:
					return string.Compare(s, bool.TrueString, true) == 0;
				case ParameterType.Date:
				case ParameterType.DateTime:
				case ParameterType.Time:
					DateTime dt;
					if (DateTime.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt))
						return dt;
					break;
				case ParameterType.Float:
					double d;
					if (double.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out d))
						return d;
					break;
				case ParameterType.Integer:
					int i;
					if (int.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out i))
						return i;
					break;
				default:
					return s;
			}
			return null;
		}

		/// <summary>
		/// Builds a parameter from a parsed declaration. Index 0 is the name, 1 the type, 2 the
		/// default value and 3 a '|'-separated list of allowed values. A missing or unknown type
		/// falls back to String.
		/// </summary>
		ReportParameter CreateReportParameter(List<string> paramInfo)
		{
			ParameterType parameterType = ParameterType.String;
			object value = null;
			string[] allowedValues = null;
			bool multiValue = false;
			if (paramInfo.Count > 1)
			{
				switch (paramInfo[1].ToLower(System.Globalization.CultureInfo.InvariantCulture))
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
					// A "list" type becomes a multi-value String parameter.
					case "list":
						parameterType = ParameterType.String;
						multiValue = true;
						break;
				}
			}
			if (paramInfo.Count > 2)
			{
				// The default value may be quoted in the declaration, so the quotes are removed
				// before conversion. A value that cannot be converted leaves Value null.
				string valueString = Legacy.Utils.Unquote(paramInfo[2]);
				value = StringToParameterValue(valueString, parameterType);
			}
			if (paramInfo.Count > 3)
			{
				allowedValues = paramInfo[3].Split('|');
			}
			ReportParameter rp = new ReportParameter();
			rp.Name = paramInfo[0];
			rp.DataType = parameterType;
			rp.MultiValue = multiValue;
			rp.Value = value;
			// add a.v. if any
			if (allowedValues != null)
			{
				for (int i = 0; i < allowedValues.Length; i++)
				{
					// Allowed values that do not convert to the parameter type are dropped. Each
					// kept value uses its original text as its label.
					object v = StringToParameterValue(allowedValues[i], parameterType);
					if (v != null)
						rp.AllowedValuesDefinition.Values.Add(new ReportLabeledValue(v, allowedValues[i]));
				}
			}
			return rp;
		}

		static readonly StringParser.Params s_ReportParameterParams = new StringParser.Params
		{
			IdentOpenBracket = '[',
			IdentCloseBracket = ']',
			IgnoreCase = true,
			QuotesChar = null,
		};

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ParseParameters(string fullString, ReportParameterCollection parameters)
		{
			if (string.IsNullOrEmpty(fullString))
				return fullString;
			string query = fullString.Trim();
			if (string.IsNullOrEmpty(query))
				return fullString;
			// Only text that begins with the PARAMETERS keyword, in any case, carries
			// declarations; all other text passes through unchanged.
			if (!query.ToUpper().StartsWith("PARAMETERS"))
				return fullString;
			// The first ';' ends the declaration block; a declaration without one is left
			// untouched and the text is returned as it was.
			int paramsEnd = query.IndexOf(';');
			if (paramsEnd < 0)
				return fullString;
			string fullQuery = query.Substring(paramsEnd + 1).Trim();
			// The parameter list starts just past the keyword and its following character and runs
			// through the first ';', so paramsString always ends with ';'. For "PARAMETERS a int;"
			// paramsEnd is 16 and the slice is Substring(11, 6), "a int;".
			string paramsString = query.Substring(11, paramsEnd - 10);
			int i = 0;
			int start = 0;
			List<string> paramInfo = new List<string>(4);
			// BeginUpdate and EndUpdate bracket the additions. If a declaration throws, EndUpdate
			// is not reached.
			parameters.BeginUpdate();
			while (i < paramsString.Length)
			{
				// skip leading spaces
				while (paramsString[i] <= 32 && i < paramsString.Length) i++;
				char endStringChar = '\0';
				// Bracketed names and quoted or '#'-delimited values may contain spaces and
				// commas, so they are read up to their matching closing character.
				switch (paramsString[i])
				{
					case '[':
						endStringChar = ']';
						break;
					case '#':
					case '\'':
					case '"':
						endStringChar = paramsString[i];
						break;
				}
				string paramInfoPart;
				if (endStringChar != '\0')
				{
					i++;
					start = i;
					while (i < paramsString.Length && paramsString[i] != endStringChar) i++;
					paramInfoPart = paramsString.Substring(start, i - start);
					// Steps past the closing delimiter, so the separator check below sees the
					// character after it.
					i++; // skip ] or # or " or '
				}
				else
				{
					start = i;
					while (paramsString[i] != ',' && paramsString[i] != ';' && paramsString[i] > 32 && i < paramsString.Length) i++;
					paramInfoPart = paramsString.Substring(start, i - start);
				}
				paramInfo.Add(paramInfoPart);
				// A ',' or ';' closes one declaration. Its parts are name, type, default value and
				// allowed values, in that order, and each closed declaration becomes one
				// parameter.
				if (i < paramsString.Length && (paramsString[i] == ';' || paramsString[i] == ','))
				{
					if (paramInfo.Count > 0)
					{
						parameters.Add(CreateReportParameter(paramInfo));
					}
					paramInfo.Clear();
					i++;
				}
			}
			parameters.EndUpdate();
			return fullQuery;
		}

		internal override void Import(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			_connectionString = Legacy.Utils.ReadString(node, "ConnectionString", null);
			_factoryName = Legacy.Utils.ReadString(node, "FactoryName", null);
			// Legacy query text may start with a PARAMETERS block. The block is moved into the
			// report's parameters, and only the query after it is kept.
			_recordSource = ParseParameters(Legacy.Utils.ReadString(node, "RecordSource", null), ParentReport.Parameters);
			// Legacy imports always use Auto for the record source type and Literal for parameter
			// passing, whatever the node holds.
			_recordSourceType = RecordSourceType.Auto;
			_filter = ParseParameters(Legacy.Utils.ReadString(node, "Filter", null), ParentReport.Parameters);
			_maxRecords = Legacy.Utils.ReadInt(node, "MaxRecords", c_DefMaxRecords);
			_commandTimeOut = Legacy.Utils.ReadInt(node, "CommandTimeOut", c_DefCommandTimeout);
			_isolationLevel = Legacy.Utils.ReadEnum<IsolationLevel>(node, "IsolationLevel", c_DefIsolationLevel);
			_dataProvider = Legacy.Utils.ReadEnum<DataProvider>(node, "DataProvider", c_DefDataProvider);
			_parameterPassingMode = ParameterPassingMode.Literal;
		}

		private static readonly PropsTable s_PropsTable = new PropsTable();

		class PropsTable : PropsTable<DataSource>
		{
			const string c_propDataProvider = "DataProvider";
			const string c_propConnectionString = "ConnectionString";
			const string c_propRecordSource = "RecordSource";
			const string c_propRecordSourceType = "RecordSourceType";
			const string c_propFilter = "Filter";
			const string c_propFilterSyntax = "FilterSyntax";
			const string c_propMaxRecords = "MaxRecords";
			const string c_propCommandTimeOut = "CommandTimeout";
			const string c_propIsolationLevel = "IsolationLevel";
			const string c_propSorting = "Sorting";
			const string c_propSortDefinitions = "SortDefinitions";
			const string c_propCalculatedFields = "CalculatedFields";
			const string c_propEncloseParameterValues = "EncloseParameterValues";
			const string c_propParameterPassingMode = "ParameterPassingMode";
			const string c_propFactoryName = "FactoryName";

			public PropsTable()
			{
				RegisterProp(c_propDataProvider,
					(w, o) => w.WriteEnum(c_propDataProvider, o._dataProvider, c_DefDataProvider),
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
						(w, o) => w.WriteEnum(c_propRecordSourceType, o._recordSourceType, c_DefRecordSourceType),
						(r, o) => o._recordSourceType = r.ReadEnum<RecordSourceType>());
				RegisterProp(c_propFilter,
						(w, o) => w.WriteIfNotNullOrEmpty(c_propFilter, o._filter),
						(r, o) => o._filter = r.ReadString());
				RegisterProp(c_propFilterSyntax,
						(w, o) => w.WriteEnum(c_propFilterSyntax, o._filterSyntax, c_DefFilterSyntax),
						(r, o) => o._filterSyntax = r.ReadEnum<FilterExpressionSyntax>());
				RegisterProp(c_propMaxRecords,
						(w, o) => w.WriteInt(c_propMaxRecords, o._maxRecords, c_DefMaxRecords),
						(r, o) => o._maxRecords = r.ReadInt());
				RegisterProp(c_propCommandTimeOut,
						(w, o) => w.WriteInt(c_propCommandTimeOut, o._commandTimeOut, c_DefCommandTimeout),
						(r, o) => o._commandTimeOut = r.ReadInt());
				RegisterProp(c_propIsolationLevel,
						(w, o) => w.WriteEnum(c_propIsolationLevel, o._isolationLevel, c_DefIsolationLevel),
						(r, o) => o._isolationLevel = r.ReadEnum<IsolationLevel>());
				RegisterProp(c_propSortDefinitions,
					(w, o) =>
					{
						// Empty collections are not written, so loading leaves the collections
						// empty.
						if (o._sortDefinitions.Count > 0)
							w.WriteCollection(c_propSortDefinitions, o._sortDefinitions, false, false, false, true);
					},
					(r, o) => r.ReadCollection(o._sortDefinitions, null));
				RegisterProp(c_propCalculatedFields,
					(w, o) =>
					{
						if (o._calculatedFields.Count > 0)
							w.WriteCollection(c_propCalculatedFields, o._calculatedFields, false, false, false, true);
					},
					(r, o) => r.ReadCollection(o._calculatedFields, null));
				RegisterProp(c_propEncloseParameterValues,
					(w, o) => w.WriteBool(c_propEncloseParameterValues, o._encloseParameterValues, c_DefEncloseParameterValues),
					(r, o) => o._encloseParameterValues = r.ReadBool());
				RegisterProp(c_propParameterPassingMode,
					(w, o) => w.WriteEnum(c_propParameterPassingMode, o._parameterPassingMode, c_DefParameterPassingMode),
					(r, o) => o._parameterPassingMode = r.ReadEnum<ParameterPassingMode>());

				// old deprecated props
				RegisterProp(c_propSorting,
					(w, o) => { },
					(r, o) => r.ReadCollection(o._sortDefinitions, null));

			}


		}
	}
}
