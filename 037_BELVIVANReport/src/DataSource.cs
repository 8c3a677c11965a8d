using System;
using System.ComponentModel;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Data.OleDb;
using System.Data.Odbc;

namespace BELVIVAN.Report
{
	#region DataSource
	/// <summary>
	/// The DataSource class describes the base report's data source.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[DefaultProperty("RecordSource")]
	public class DataSource : StrongNamedReportObject
	{
		#region private fields
		FlexReport _owner;
		DataProvider _dataProvider;
		string _connectionString;
		ParameterPassingMode _parameterPassingMode;
		string _recordSource;
		RecordSourceType _recordSourceType;
		string _filter;
		FilterExpressionSyntax _filterSyntax;
		int _maxRecords;
		SortDefinitionCollection _sortDefinitions;
		CalculatedFieldCollection _calculatedFields;
		bool _encloseParameterValues = c_DefEncloseParameterValues;
		int _commandTimeOut = c_DefCommandTimeout;
		IsolationLevel _isolationLevel = c_DefIsolationLevel;
		/// <summary>
		/// can contain a DataSet/DataTable/DataView/DataReader or IList
		/// </summary>
		object _dataObject;
		/// <summary>
		/// contains a name extracted from a ConnectionString
		/// </summary>
		string _factoryName;
		DataLinkBase _dataLink;
		DataSourceInfo _dataSourceInfo;
		DataHandler _dataHandler;
		DataTable _cachedData = null;
		#endregion

		#region constants
		/// <summary>
		/// Default isolation level
		/// </summary>
		public const IsolationLevel c_DefIsolationLevel = IsolationLevel.ReadCommitted;
		const DataProvider c_DefDataProvider = DataProvider.Auto;
		/// <summary>
		/// A timeout of -1 is the default and is not written when saved.
		/// </summary>
		const int c_DefCommandTimeout = -1;
		const RecordSourceType c_DefRecordSourceType = RecordSourceType.Auto;
		const FilterExpressionSyntax c_DefFilterSyntax = FilterExpressionSyntax.DataView;
		/// <summary>
		/// Zero means no row limit. Open also treats negative values as no limit.
		/// </summary>
		const int c_DefMaxRecords = 0;
		const bool c_DefEncloseParameterValues = true;
		// default is 'Default' to provide compatibility with previous releases.
		const ParameterPassingMode c_DefParameterPassingMode = ParameterPassingMode.Default;
		#endregion

		#region ctor
		/// <summary>
		/// Create an instance of the DataSource class.
		/// </summary>
		public DataSource()
		{
			_sortDefinitions = new SortDefinitionCollection(this);
			_calculatedFields = new CalculatedFieldCollection(this);
		}
		#endregion

		#region Serialization
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : PropsTable<DataSource>
		{
			private const string c_propDataProvider = "DataProvider";
			private const string c_propConnectionString = "ConnectionString";
			private const string c_propRecordSource = "RecordSource";
			private const string c_propRecordSourceType = "RecordSourceType";
			private const string c_propFilter = "Filter";
			private const string c_propFilterSyntax = "FilterSyntax";
			private const string c_propMaxRecords = "MaxRecords";
			private const string c_propCommandTimeOut = "CommandTimeout";
			private const string c_propIsolationLevel = "IsolationLevel";
			private const string c_propSorting = "Sorting"; // legacy
			private const string c_propSortDefinitions = "SortDefinitions";
			private const string c_propCalculatedFields = "CalculatedFields";
			private const string c_propEncloseParameterValues = "EncloseParameterValues";
			private const string c_propParameterPassingMode = "ParameterPassingMode";
			private const string c_propFactoryName = "FactoryName";

			public PropsTable() 
			{
				RegisterProp(
                    c_propDataProvider,
                    (w, o) => w.WriteEnum<DataProvider>(c_propDataProvider, o._dataProvider, c_DefDataProvider),
                    (r, o) => o._dataProvider = r.ReadEnum<DataProvider>()
                    );
                RegisterProp(
                    c_propConnectionString,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_propConnectionString, o._connectionString),
                    (r, o) => o._connectionString = r.ReadString()
                    );
                RegisterProp(
                    c_propFactoryName,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_propFactoryName, o._factoryName),
                    (r, o) => o._factoryName = r.ReadString()
                    );
                RegisterProp(
                    c_propRecordSource,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_propRecordSource, o._recordSource),
                    (r, o) => o._recordSource = r.ReadString()
                    );
                RegisterProp(
                    c_propRecordSourceType,
                    (w, o) => w.WriteEnum<RecordSourceType>(c_propRecordSourceType, o._recordSourceType, c_DefRecordSourceType),
                    (r, o) => o._recordSourceType = r.ReadEnum<RecordSourceType>()
                    );
                RegisterProp(
                    c_propFilter,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_propFilter, o._filter),
                    (r, o) => o._filter = r.ReadString()
                    );
                RegisterProp(
                    c_propFilterSyntax,
                    (w, o) => w.WriteEnum<FilterExpressionSyntax>(c_propFilterSyntax, o._filterSyntax, c_DefFilterSyntax),
                    (r, o) => o._filterSyntax = r.ReadEnum<FilterExpressionSyntax>()
                    );
                RegisterProp(
                    c_propMaxRecords,
                    (w, o) => w.WriteInt(c_propMaxRecords, o._maxRecords, c_DefMaxRecords),
                    (r, o) => o._maxRecords = r.ReadInt()
                    );
                RegisterProp(
                    c_propCommandTimeOut,
                    (w, o) => w.WriteInt(c_propCommandTimeOut, o._commandTimeOut, c_DefCommandTimeout),
                    (r, o) => o._commandTimeOut = r.ReadInt()
                    );
                RegisterProp(
                    c_propIsolationLevel,
                    (w, o) => w.WriteEnum<IsolationLevel>(c_propIsolationLevel, o._isolationLevel, c_DefIsolationLevel),
                    (r, o) => o._isolationLevel = r.ReadEnum<IsolationLevel>()
                    );
                RegisterProp(
                    c_propSortDefinitions,
                    (w, o) =>
                    {
                        // Empty collections are not written, so they take up nothing in the saved
                        // report.
                        if (o._sortDefinitions.Count > 0)
                        {
                            w.WriteCollection(
                                c_propSortDefinitions,
                                o._sortDefinitions,
                                false, false, false, true
                                );
                        }
                    },
                    (r, o) => r.ReadCollection(o._sortDefinitions, null)
                    );
                RegisterProp(
                    c_propCalculatedFields,
                    (w, o) =>
                    {
                        if (o._calculatedFields.Count > 0)
                        {
                            w.WriteCollection(
                                c_propCalculatedFields,
                                o._calculatedFields,
                                false, false, false, true
                                );
                        }
                    },
                    (r, o) => r.ReadCollection(o._calculatedFields, null)
                    );
                RegisterProp(
                    c_propEncloseParameterValues,
                    (w, o) => w.WriteBool(c_propEncloseParameterValues, o._encloseParameterValues, c_DefEncloseParameterValues),
                    (r, o) => o._encloseParameterValues = r.ReadBool()
                    );
                RegisterProp(
                    c_propParameterPassingMode,
                    (w, o) => w.WriteEnum<ParameterPassingMode>(c_propParameterPassingMode, o._parameterPassingMode, c_DefParameterPassingMode),
                    (r, o) => o._parameterPassingMode = r.ReadEnum<ParameterPassingMode>()
                    );
                // legacy
                RegisterProp(
                    c_propSorting,
                    (w, o) => { },
                    (r, o) => r.ReadCollection(o._sortDefinitions, null)
                    );
            }
		}

		private static readonly PropsTable s_PropsTable = new PropsTable();
		#endregion

		#region private methods
		/// <summary>
		/// Copies the whole recordset into a new DataTable, using the recordset's field names and
		/// types as the columns. The recordset is rewound to the first record before reading.
		/// </summary>
		DataTable BuildDataTable(IC1FlexReportRecordset recordset)
		{
			DataTable table = new DataTable();
			table.BeginLoadData();
			Type[] types = recordset.GetFieldTypes();
			string[] names = recordset.GetFieldNames();
			for (int i = 0; i < types.Length; i++)
			{
				table.Columns.Add(names[i], types[i]);
			}
			int colCount = types.Length;
			// One values buffer is reused for every row. Rows.Add copies the values into the
			// table's storage, so reusing the buffer is fine.
			object[] values = new object[colCount];
			recordset.MoveFirst();
			while (!recordset.EOF())
			{
				for (int i = 0; i < colCount; i++)
				{
					values[i] = recordset.GetFieldValue(i);
				}
				table.Rows.Add(values);
				recordset.MoveNext();
			}
			table.EndLoadData();
			return table;
		}
		DataTable BuildDataTable(DataView dataView)
		{
			return dataView.ToTable();
		}
		DataTable BuildDataTable(DataTable dataTable)
		{
			return dataTable.Copy();
		}
		internal void BeforeRender()
		{
			foreach (SortDefinition sd in _sortDefinitions)
				sd.BeforeRender();
		}
		internal void AfterRender()
		{
			foreach (SortDefinition sd in _sortDefinitions)
				sd.AfterRender();
		}
		internal void ResetCachedData()
		{
			_cachedData = null;
		}
		
		void BuildFromDataView(DataView dataView, string externalFilterExpression)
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
		/// A plain list is wrapped directly when no sorting, filtering, row limit or calculated
		/// fields are needed. Otherwise it is converted to a DataTable. If conversion yields null,
		/// the empty handler is used. A data view (the list of a data set's table) is read by its
		/// columns, as Open reads one.
		/// </summary>
		void BuildFromIList(IList dataObject, string externalFilterExpression)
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
					_dataHandler = EmptyDataHandler.Instance;
				else
					_dataHandler = new AdvancedDataHandler(this, dt, externalFilterExpression);
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Opens the data source and returns a data handler object for further use.
		/// </summary>
		/// <param name="externalFilterExpression">Allows applying additional filters to the Recordset. Only Filter property syntax can be used.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Open(string externalFilterExpression)
		{
			// A recordset assigned through SetRecordset takes priority. Only when none is set is
			// data fetched through the DataLink.
			object dataObject = _dataObject;
			bool tempRecordset = dataObject == null;
			if (tempRecordset)
			{
				// When the report has an Owner, the fetched table is cached and reused on later
				// opens. Setters that change the query or connection clear the cache. Filter,
				// FilterSyntax, CommandTimeOut and IsolationLevel changes do not clear it.
				if (ParentReport.Owner == null)
					dataObject = DataLink.GetDataObject(new DataLinkParams(this));
				else
				{
					if (_cachedData != null)
						dataObject = _cachedData.Copy();
					else
					{
						dataObject = DataLink.GetDataObject(new DataLinkParams(this));
						// Only a DataTable result is cached. Any other result type is fetched
						// again on every open.
						_cachedData = dataObject as DataTable;
						if (_cachedData != null)
							dataObject = _cachedData.Copy();
					}
				}
			}
			if (dataObject == null)
			{
				_dataHandler = EmptyDataHandler.Instance;
				return;
			}

			// A table this data source fetched itself is used directly, with no copy, because no
			// caller shares it.
			if (dataObject is DataTable && tempRecordset)
			{
				_dataHandler = new AdvancedDataHandler(this, (DataTable)dataObject, externalFilterExpression);
				return;
			}

			if (dataObject is IC1FlexReportRecordset)
			{
				// With no sorting, filtering, row limit or calculated fields, the recordset is
				// read in place. Otherwise it is first copied into a DataTable so those operations
				// can be applied.
				if (SortDefinitions.Count <= 0 && string.IsNullOrEmpty(externalFilterExpression) && string.IsNullOrEmpty(Filter) && _calculatedFields.Count <= 0 && MaxRecords <= 0)
				{
					_dataHandler = new FlexReportRecordsetDataHandler(this, (IC1FlexReportRecordset) dataObject);
				}
				else
				{
					_dataHandler = new AdvancedDataHandler(this, BuildDataTable((IC1FlexReportRecordset)dataObject), externalFilterExpression);
				}
			}
			else if (dataObject is DataView)
			{
				BuildFromDataView((DataView)dataObject, externalFilterExpression);
			}
			else if (dataObject is DataTable)
			{
				// A caller-supplied table is copied before calculated fields are added, or when
				// the filter syntax is not Simple, so the caller's table is not changed.
				if (_calculatedFields.Count <= 0 && FilterExpressionSyntax.Simple == _filterSyntax)
				{
					_dataHandler = new AdvancedDataHandler(this, (DataTable)dataObject, externalFilterExpression);
				}
				else
				{
					_dataHandler = new AdvancedDataHandler(this, BuildDataTable((DataTable)dataObject), externalFilterExpression);
				}
			}
			else if (dataObject is IList)
			{
				BuildFromIList((IList)dataObject, externalFilterExpression);
			}
			else if (dataObject is IListSource)
			{
				IListSource ils = (IListSource) dataObject;
				// A list source that holds several lists (a DataSet, for example) needs
				// RecordSource to pick one by name. The name match ignores case.
				if (ils.ContainsListCollection)
				{
					if (string.IsNullOrEmpty(RecordSource))
						throw new DataAccessException(string.Format(Strings.DataSourceIListSourceCannotUsed1, dataObject.GetType().FullName));

					ITypedList tl = ils.GetList() as ITypedList;
					if (tl == null)
						throw new DataAccessException(string.Format(Strings.DataSourceIListSourceCannotUsed2, dataObject.GetType().FullName));

					PropertyDescriptorCollection pdc = tl.GetItemProperties(null) as PropertyDescriptorCollection;
					foreach (PropertyDescriptor pd in pdc)
					{
						if (string.Compare(pd.Name, RecordSource, true) == 0)
						{
							// The properties describe the list's items (a data set's list holds
							// one), so the value is read from its first item. A list property
							// that is not an IList yields null here, and the empty handler is used.
							IList items = tl as IList;
							IList list = items != null && items.Count > 0 ? pd.GetValue(items[0]) as IList : null;
							if (list == null)
								_dataHandler = EmptyDataHandler.Instance;
							else
								BuildFromIList(list, externalFilterExpression);
							return;
						}
					}
					throw new DataAccessException(string.Format(Strings.DataSourceIListSourceCannotUsed3, dataObject.GetType().FullName, RecordSource));
				}

				IList l = ils.GetList();
				if (l == null)
					_dataHandler = EmptyDataHandler.Instance;
				else
					BuildFromIList(l, externalFilterExpression);
			}
			else
				throw new DataAccessException(string.Format(Strings.DataSourceObjectCannotUsed, dataObject.ToString()));
		}

		/// <summary>
		/// Closes the data source.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Close()
		{
			if (_dataHandler != null)
			{
				_dataHandler.Dispose();
				_dataHandler = null;
			}
		}
		#endregion

		#region ** object model
		internal override INamedList Collection
		{
			get { return _owner == null ? null : _owner.DataSources; }
		}
		/// <summary>
		/// Returns current data handler object.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataHandler DataHandler
		{
			get { return _dataHandler; }
		}
		internal bool Empty
		{
			// A data source that has not been opened also counts as empty.
			get { return _dataHandler == null || _dataHandler.Count <= 0; }
		}
		/// <summary>
		/// Specifies a recordset to explicitly read data from. 
		/// </summary>
		/// <remarks>Typically used in the Master-Detail report scenarios
		/// (IC1FlexReportRecordset, System.Data.DataView, System.Data.DataTable, or IList).
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetRecordset(object value)
		{
			// Null clears the explicit recordset, so the data source falls back to its connection.
			// Any other type outside the supported set is rejected.
			if (value != null &&
				!(value is IC1FlexReportRecordset) &&
				!(value is DataView) &&
				!(value is DataTable) &&
				!(value is IListSource) &&
				!(value is IList))
				throw new ArgumentException();
			_dataObject = value;
			// Cached schema information describes the previous recordset, so it is cleared.
			ResetDataSourceInfo();
		}
		/// <summary>
		/// Determines if referenced by the data source parameter is used
		/// in different properties of the DataSource class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsParameterReferenced(ReportParameter rp)
		{
			// Reports whether the parameter name appears as an identifier in the record source,
			// the filter, any sort expression or any calculated field expression.
			if (StringParser.ContainsIdent(_recordSource, rp.Name))
				return true;
			if (StringParser.ContainsIdent(_filter, rp.Name))
				return true;
			foreach (SortDefinition sd in _sortDefinitions)
				if (StringParser.ContainsIdent(sd.Expression, rp.Name))
					return true;
			foreach (CalculatedField cf in _calculatedFields)
				if (StringParser.ContainsIdent(cf.Expression, rp.Name))
					return true;
			return false;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDataSourceInfo()
		{
			_dataSourceInfo = null;
		}
		/// <summary>
		/// Copies properties of the specified data source.
		/// </summary>
		public void AssignFrom(DataSource source)
		{
			AssignFrom(source, false);
		}
		/// <summary>
		/// Copies properties of the other <see cref="ReportObject"/>.
		/// </summary>
		/// <param name="source">A <see cref="ReportObject"/> that is the source of the copy operation.</param>
		/// <param name="assignName">Set this parameter to <b>true</b> to copy the name 
		/// of the source object.</param>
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
				_sortDefinitions.AssignFrom(ds._sortDefinitions);
				_calculatedFields.AssignFrom(ds._calculatedFields);
				_encloseParameterValues = ds._encloseParameterValues;
				_parameterPassingMode = ds._parameterPassingMode;
				// The copied settings may point to a different connection, so the cached link,
				// schema and data table are dropped and rebuilt on next use.
				_dataSourceInfo = null;
				_dataLink = null;
				ResetCachedData();
			}
		}
		/// <summary>
		/// Gets the data source name.
		/// </summary>
		/// <returns>The data source name.</returns>
		public override string ToString()
		{
			return _name;
		}

		/// <summary>
		/// Fetches DataSoiurceInfo instance.
		/// </summary>
		/// <param name="force">If parameter is false than instance is fetched only once. Otherwise it fetches every time.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FetchDataSourceInfo(bool force)
		{
			if (force)
				_dataSourceInfo = null;
			if (_dataSourceInfo == null)
			{
				// Without an explicit recordset, the schema comes from the connection. Otherwise
				// it is read from the recordset object itself.
				if (_dataObject == null)
					_dataSourceInfo = DataLink.GetDataSourceInfo(new DataLinkParams(this));
				else
				{
					_dataSourceInfo = new DataSourceInfo();
					DataLinkBase.GetDataSourceInfo(_dataObject, _dataSourceInfo);
				}
			}
		}
		#endregion

		#region object model
		/// <summary>
		/// Gets or sets a flex grid report object to which the data source belongs.
		/// </summary>
		/// <remarks>This read-write parameter should not be used directly.</remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override FlexReport ParentReport
		{
			get { return _owner; }
			internal set { _owner = value; }
		}
		/// <summary>
		/// Gets or sets a data provider type.
		/// </summary>
		public DataProvider DataProvider
		{
			get { return _dataProvider; }
			set
			{
				if (_dataProvider == value)
					return;
				_dataProvider = value;
				// Provider, connection string and factory name determine which link is built, so
				// the link is rebuilt on next access.
				_dataLink = null; // force re-creation
				ResetDataSourceInfo();
				ResetCachedData();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets a data parameters passing mode for literal mode for queries.
		/// </summary>
		[DefaultValue(ParameterPassingMode.Default)]
		public ParameterPassingMode ParameterPassingMode
		{
			get { return _parameterPassingMode; }
			set
			{
				if (_parameterPassingMode == value)
					return;
				_parameterPassingMode = value;
				ResetDataSourceInfo();
				ResetCachedData();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets a boolean value indicating whether to enclose string parameters into quotes and
		/// to format date parameters before embedding them into SQL.
		/// </summary>
		[DefaultValue(true)]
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
		/// Gets or sets a data connection string. 
		/// </summary>
		/// <remarks>ConnectionString can contain information about an interprovider. It can also specify 
		/// a user name and password to establish a connection. The ConnectionString can contain information 
		/// about an interprovider and can match the provider name specified by the FactoryName property. 
		/// Please visit https://www.connectionstrings.com for more information.</remarks>
		public string ConnectionString
		{
			get { return _connectionString; }
			set
			{
				if (_connectionString == value)
					return;
				_connectionString = value;
				_dataLink = null; // force re-creation
				ResetDataSourceInfo();
				ResetCachedData();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets a string that contains the data provider factory name.
		/// </summary>
		/// <remarks>
		/// You can refer to DbProviderFactory class for getting a name of data provider factory
		/// or to machine.config file to view  the list of installed data provider factories.
		/// </remarks>
		public string FactoryName
		{
			get { return _factoryName; }
			set
			{
				if (_factoryName == value)
					return;
				_factoryName = value;
				_dataLink = null; // force re-creation
				ResetDataSourceInfo();
				ResetCachedData();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets a string that specifies a table or stored procedure name.
		/// </summary>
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
		/// Gets or sets a flag indicating whether RecordSource stores a name record source,
		/// an SQL query or some auto-detecting is working.
		/// </summary>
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
		/// Gets or sets a filter expression syntax.
		/// </summary>
		[DefaultValue(FilterExpressionSyntax.DataView)]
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
		/// Gets or sets a filter expression that excludes rows based on a filter criteria.
		/// </summary>
		[DefaultValue(null)]
		public string Filter
		{
			get { return _filter; }
			set
			{
				if (_filter == value)
					return;
				_filter = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Limits the records retrieved from the data source.
		/// </summary>
		/// <remarks>Zero means no limit.</remarks>
		[DefaultValue(c_DefMaxRecords)]
		public int MaxRecords
		{
			get { return _maxRecords; }
			set
			{
				if (_maxRecords == value)
					return;
				_maxRecords = value;
				// Changing the row limit changes the fetched data, so the cached table is cleared.
				// Schema information is kept.
				ResetCachedData();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets value of the command timeout used in queries.
		/// </summary>
		[DefaultValue(c_DefCommandTimeout)]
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
		/// Specifies a recordset to explicitly read data from. Typically used in the Master-Detail report scenarios.
		/// </summary>
		/// <remarks>DataView, DataTable, IC1FlexReportRecordset or IList).</remarks>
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
		/// Gets a DataLink object that is used to manipulate native data.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataLinkBase DataLink
		{
			get
			{
				if (_dataLink == null)
					_dataLink = DataLinkBase.GetDataLink(new DataLinkParams(this));
				return _dataLink;
			}
		}
		/// <summary>
		/// Gets a data source information specified in the <see cref="DataSource"/> object.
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
		/// Gets a value indicating whether the <see cref="DataSourceInfo"/> property was set.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsDataSourceInfoFetched
		{
			get { return _dataSourceInfo != null; }
		}
		/// <summary>
		/// Gets or sets a transaction isolation level. Default isolation level is ReadCommitted.
		/// </summary>
		[DefaultValue(c_DefIsolationLevel)]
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
		/// Gets a collection of sorting definitions.
		/// </summary>
		///
		[Browsable(false)]
		public SortDefinitionCollection SortDefinitions
		{
			get { return _sortDefinitions; }
		}
		/// <summary>
		/// Gets a collection of additional fields to attach to the data source.
		/// </summary>
		[Browsable(false)]
		public CalculatedFieldCollection CalculatedFields
		{
			get { return _calculatedFields; }
		}
		#endregion

		#region Parsing parameters from ConnectionString
		static readonly StringParser.Params s_ReportParameterParams = new StringParser.Params
		{
			IdentOpenBracket = '[',
			IdentCloseBracket = ']',
			IgnoreCase = true,
			QuotesChar = null
		};

		/// <summary>
		/// Converts using the invariant culture. It returns null when a date or number does not
		/// parse. Boolean is true only for "true" in any case; anything else gives false rather
		/// than null.
		/// </summary>
		object StringToParameterValue(string s, ParameterType parameterType)
		{
			// convert string into an appropriate object
			switch (parameterType)
			{
				case ParameterType.Boolean:
					return string.Compare(s, "true", true) == 0;
				case ParameterType.DateTime:
				case ParameterType.Time:
				case ParameterType.Date:
					DateTime dt;
					if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
						return dt;
					break;
				case ParameterType.Double:
					double d;
					if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
						return d;
					break;
				case ParameterType.Integer:
					int i;
					if (int.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out i))
						return i;
					break;
				default:
					// Types not listed here, including String, keep the raw text.
					return s;
			}
			return null;
		}
		/// <summary>
		/// Builds a parameter from positional tokens: [0] name, [1] legacy type name, [2] default
		/// value, [3] allowed values separated by '|'. Missing tokens leave the String type, a null
		/// value and no allowed values. An unknown type name keeps String.
		/// </summary>
		ReportParameter CreateReportParameter(List<string> paramInfo)
		{
			ParameterType parameterType = ParameterType.String;
			object val = null;
			string[] allowedValues = null;
			bool isMultiValue = false;
			if (paramInfo.Count > 1)
			{
				switch (paramInfo[1].ToLower(CultureInfo.InvariantCulture))
				{
					// legacy ProParameterTypes.VarType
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
						parameterType = ParameterType.Double;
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
					// "list" declares a multi-value string parameter.
					case "list":
						parameterType = ParameterType.String;
						isMultiValue = true;
						break;
					default:
						// ignore
						break;
				}
			}
			if (paramInfo.Count > 2)
			{
				// legacy ProParameterTypes.VBDefaultValue
				string s = Legacy.Utils.Unquote(paramInfo[2]);
				val = StringToParameterValue(s, parameterType);
			}
			if (paramInfo.Count > 3)
			{
				// legacy ProParameterTypes.VBListValue
				allowedValues = paramInfo[3].Split('|');
			}
			ReportParameter rp = new ReportParameter
			{
				Name = paramInfo[0],
				DataType = parameterType,
				MultiValue = isMultiValue,
				Value = val
			};
			if (allowedValues != null)
			{
				for (int i = 0; i < allowedValues.Length; i++)
				{
					// Allowed values that cannot be converted to the parameter type are skipped.
					// The original text is kept as the label.
					object v = StringToParameterValue(allowedValues[i], parameterType);
					if (v != null)
						rp.AllowedValuesDefinition.Values.Add(new ReportLabeledValue(v, allowedValues[i]));
				}
			}
			return rp;
		}
		/// <summary>
		/// Removes a 'Parameters' statement from the connection string.
		/// </summary>
		/// <param name="fullString">The connection string value.</param>
		/// <param name="parameters">Report parameters to store declared variables.</param>
		/// <returns>The new connection string value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ParseParameters(string fullString, ReportParameterCollection parameters)
		{
			// return original string if the input string is empty
			if (string.IsNullOrEmpty(fullString))
				return fullString;
			string connectionString = fullString.Trim();
			// return original string if the input string does not contain parameter declarations
			if (string.IsNullOrEmpty(connectionString))
				return fullString;
			// Only text that begins with PARAMETERS (in any case) is treated as a declaration
			// list. Any other input is returned unchanged, including its original leading
			// whitespace.
			if (!connectionString.ToUpper().StartsWith("PARAMETERS"))
				return fullString;
			int semiColon = connectionString.IndexOf(';');
			if (semiColon < 0)
				return fullString;

			// The text after the first ';' is returned as the new record source or filter, with
			// the declarations removed.
			string query = connectionString.Substring(semiColon + 1).Trim();
			// Text between the 11-character "PARAMETERS " prefix and the first ';', with the ';'
			// itself kept at the end. For "PARAMETERS [a] int;SELECT ...", semiColon is 17, so the
			// substring starts at 11 and has length 7, ending on the ';'. The loop relies on that
			// trailing ';' to end the last declaration.
			string parameterString = connectionString.Substring(11, semiColon - 10/* IndexOf(';')*/);
			int i = 0;
			int idxStart = 0;
			List<string> paramInfo = new List<string>();
			// Parameter additions are batched between BeginUpdate and EndUpdate. If an exception
			// is thrown while parsing, EndUpdate is not reached.
			parameters.BeginUpdate();
			while (i < parameterString.Length)
			{
				// skip spaces
				while (parameterString[i] <= ' ' && i < parameterString.Length)
					i++;

				char endStrChar = '\0';
				switch (parameterString[i])
				{
					case '[':
						endStrChar = ']';
						break;
					case '#':
						endStrChar = '#';
						break;
					case '\'':
						endStrChar = '\'';
						break;
					case '\"':
						endStrChar = '\"';
						break;
				}
				string str;
				if (endStrChar != '\0') // string with separators
				{
					i++;
					idxStart = i;
					// An opening bracket, '#' or quote runs to the matching close character. The
					// close character itself is skipped and is not part of the token.
					while (i < parameterString.Length && parameterString[i] != endStrChar)
						i++;
					str = parameterString.Substring(idxStart, i - idxStart);
					i++; // skip the end of string
				}
				else
				{
					idxStart = i;
					// An unbracketed token ends at a comma, a semicolon or any whitespace or
					// control character.
					while (parameterString[i] != ',' && parameterString[i] != ';' && parameterString[i] > ' ' && i < parameterString.Length)
						i++;
					str = parameterString.Substring(idxStart, i - idxStart);
				}
				paramInfo.Add(str);
				// A ';' or ',' closes one declaration: the collected tokens (name, type, default,
				// allowed values) become one ReportParameter, and collection starts over. Tokens
				// before a closing separator that never appears are dropped.
				if (i < parameterString.Length && (parameterString[i] == ';' || parameterString[i] == ','))
				{
					// end of parameter declaration - create new parameter
					if (paramInfo.Count > 0)
						parameters.Add(CreateReportParameter(paramInfo));
					paramInfo.Clear();
					i++;
				}
			}
			parameters.EndUpdate();
			return query;
		}
		#endregion

		/// <summary>
		/// Reads the older report definition format. PARAMETERS declarations at the start of
		/// RecordSource and Filter are moved into the report's parameter collection, so
		/// ParentReport must already be set when this runs.
		/// </summary>
		internal override void Import(XmlNodeWrapperBase node)
		{
			_connectionString = Legacy.Utils.ReadString(node, "ConnectionString");
			_factoryName = Legacy.Utils.ReadString(node, "FactoryName");
			_recordSource = ParseParameters(Legacy.Utils.ReadString(node, "RecordSource"), ParentReport.Parameters); // legacy compat
			// RecordSourceType, FilterSyntax, EncloseParameterValues, calculated fields and
			// sorting are not read here. RecordSourceType is forced to Auto; the others keep their
			// current values.
			_recordSourceType = RecordSourceType.Auto;
			_filter = ParseParameters(Legacy.Utils.ReadString(node, "Filter"), ParentReport.Parameters); // legacy compat
			_maxRecords = Legacy.Utils.ReadInt(node, "MaxRecords", c_DefMaxRecords);
			_commandTimeOut = Legacy.Utils.ReadInt(node, "CommandTimeOut", c_DefCommandTimeout);
			_isolationLevel = Legacy.Utils.ReadEnum(node, "IsolationLevel", c_DefIsolationLevel);
			_dataProvider = Legacy.Utils.ReadEnum(node, "DataProvider", c_DefDataProvider);
			// Imported definitions always pass parameters as literals, whatever the default mode
			// is for new data sources.
			_parameterPassingMode = ParameterPassingMode.Literal; // legacy behavior
		}
	}
	#endregion
}
