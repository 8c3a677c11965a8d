/*
 * Chooses the data link that turns a report data source description into a data object, and
 * formats report parameter values for insertion into record source text. DataLinkParams holds a
 * snapshot of a DataSource's settings or of explicit arguments. GetDataLink maps its DataProvider
 * to a link, probing each link's Available and Validate in a fixed order when the provider is
 * Default. DataLinkBase supplies schema extraction that sorts fields into image and text lists,
 * plus parameter formatting and DefaultReplaceParameters. ExternalObjectLink applies that
 * substitution before loading a recordset class from an assembly named by the connection string.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Globalization;
using BELVIVAN.Document;
using System.ComponentModel;
using System.Data.Odbc;

namespace BELVIVAN.Report
{
	/// <summary>
	/// Do not use this class.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public struct DataLinkParams
	{
		/// <summary>
		/// Do not use this field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataProvider DataProvider;
		/// <summary>
		/// Do not use this field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ConnectionString;
		/// <summary>
		/// Do not use this field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string FactoryName;
		/// <summary>
		/// Do not use this field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IsolationLevel IsolationLevel;
		/// <summary>
		/// Do not use this field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int CommandTimeOut;
		/// <summary>
		/// Do not use this field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int MaxRecords;
		/// <summary>
		/// Do not use this field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RecordSourceType RecordSourceType;
		/// <summary>
		/// Do not use this field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string RecordSource;
		/// <summary>
		/// Do not use this field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FlexReport Report;
		/// <summary>
		/// Do not use this field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ParameterPassingMode ParameterPassingMode;
		/// <summary>
		/// Do not use this field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool EncloseParameterValues;

		/// <summary>
		/// Do not use this constructor.
		/// </summary>
		/// <param name="dataSource">The source of the data.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataLinkParams(DataSource dataSource)
		{
			// Field values are copied at construction, so later reassignments on the DataSource
			// are not seen by this struct.
			FactoryName = dataSource.FactoryName;
			DataProvider = dataSource.DataProvider;
			ConnectionString = dataSource.ConnectionString;
			IsolationLevel = dataSource.IsolationLevel;
			CommandTimeOut = dataSource.CommandTimeOut;
			MaxRecords = dataSource.MaxRecords;
			RecordSourceType = dataSource.RecordSourceType;
			RecordSource = dataSource.RecordSource;
            Report = dataSource.ParentReport;
            ParameterPassingMode = dataSource.ParameterPassingMode;
            EncloseParameterValues = dataSource.EncloseParameterValues;
		}

		/// <summary>
		/// Do not use this constructor.
		/// </summary>
		/// <param name="dataProvider">Do not use this parameter.</param>
		/// <param name="connectionString">Do not use this parameter.</param>
		/// <param name="factoryName">Do not use this parameter.</param>
		/// <param name="isolationLevel">Do not use this parameter.</param>
		/// <param name="commandTimeOut">Do not use this parameter.</param>
		/// <param name="maxRecords">Do not use this parameter.</param>
		/// <param name="recordSourceType">Do not use this parameter.</param>
		/// <param name="recordSource">Do not use this parameter.</param>
        /// <param name="parameterPassingMode">Do not use this parameter.</param>
        /// <param name="encloseParameterValues">Do not use this parameter.</param>
		/// <param name="report">Do not use this parameter.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataLinkParams(DataProvider dataProvider, string connectionString, string factoryName, IsolationLevel isolationLevel,
			int commandTimeOut, int maxRecords, RecordSourceType recordSourceType, string recordSource, ParameterPassingMode parameterPassingMode,
            bool encloseParameterValues, FlexReport report)
		{
			// Same fields as the DataSource overload, taken from the arguments without any checks.
			DataProvider = dataProvider;
			ConnectionString = connectionString;
			FactoryName = factoryName;
			IsolationLevel = isolationLevel;
			CommandTimeOut = commandTimeOut;
			MaxRecords = maxRecords;
			RecordSourceType = recordSourceType;
			RecordSource = recordSource;
			Report = report;
			EncloseParameterValues = encloseParameterValues;
			ParameterPassingMode = parameterPassingMode;
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ReportParameterCollection Parameters
		{
			get
			{
				// Parameters come from the report, so a struct without a report yields null, and
				// DefaultReplaceParameters then returns its text unchanged.
				if (Report != null)
					return Report.Parameters;
				return null;
			}
		}
	}

	/// <summary>
	/// Base of all links: subclasses must supply Validate and GetDataObject, and may override the
	/// protected schema and formatting hooks.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	abstract public class DataLinkBase
	{
		/// <summary>
		/// With EncloseParameterValues set, dates and strings are wrapped in single quotes and
		/// array values in parentheses with comma separators. Square brackets mark explicit
		/// parameter references.
		/// </summary>
		internal const string c_DefaultDateParamDelimiter = "'";
		internal const string c_StringParamDelimiter = "'";
		internal const string c_MultiValueParamOpenBracket = "(";
		internal const string c_MultiValueParamCloseBracket = ")";
		/// <summary>
		/// Do not use this field.
		/// </summary>
		public const string c_MultiValueParamValueDelimiter = ",";
		/// <summary>
		/// Do not use this field.
		/// </summary>
		public const char c_IdentOpenBracket = '[';
		/// <summary>
		/// Do not use this field.
		/// </summary>
		public const char c_IdentCloseBracket = ']';

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		abstract public bool Validate(DataLinkParams dlp);

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		abstract public object GetDataObject(DataLinkParams dlp);

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool Available
		{
			// Links report available by default; provider probing skips any link that returns
			// false.
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected DataLinkBase()
		{
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		/// <param name="dlp">Do not use this parameter.</param>
		/// <param name="dsi">Do not use this parameter.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void GetDataSourceInfo(DataLinkParams dlp, DataSourceInfo dsi)
		{
			// The default schema is empty; links that can describe their fields override this.
			dsi.Clear(null);
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		/// <param name="dlp">Do not use this parameter.</param>
		/// <returns>Information about the fields of the data source.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual DataSourceInfo GetDataSourceInfo(DataLinkParams dlp)
		{
			// The overridable fill never throws out of this method. Any exception is stored in the
			// returned info through Clear(ex), so callers inspect the info instead of catching.
			DataSourceInfo dsi = new DataSourceInfo();
			try
			{
				GetDataSourceInfo(dlp, dsi);
			}
			catch (Exception ex)
			{
				dsi.Clear(ex);
			}
			return dsi;
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool IsImageField(Type fieldType)
		{
			// Only byte arrays and System.Drawing.Image count as image fields; every other type
			// goes to TextFields.
			return (fieldType == typeof(byte[])) || (fieldType == typeof(System.Drawing.Image));
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void GetDataSourceInfo(DataTable dataTable, DataSourceInfo dsi)
		{
			// Every column goes into Fields and into exactly one of ImageFields or TextFields, in
			// column order, keeping MaxLength.
			foreach (DataColumn column in dataTable.Columns)
			{
				FieldInfo fi = new FieldInfo(column.ColumnName, column.DataType, column.MaxLength);
				dsi.Fields.Add(fi);
				if (IsImageField(column.DataType))
					dsi.ImageFields.Add(fi);
				else
					dsi.TextFields.Add(fi);
			}
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void GetDataSourceInfo(Object dataObject, DataSourceInfo dsi)
		{
			// DataView also implements IList, so it must be tested before the IList branch.
			// Otherwise its fields would come from reflecting over its row objects instead of the
			// table's columns.
			if (dataObject is DataTable)
			{
				GetDataSourceInfo((DataTable)dataObject, dsi);
				return;
			}
			if (dataObject is DataView)
			{
				// The view's underlying table supplies the schema.
				GetDataSourceInfo(((DataView)dataObject).Table, dsi);
				return;
			}
			if (dataObject is IC1FlexReportRecordset)
			{
				IC1FlexReportRecordset rs = (IC1FlexReportRecordset)dataObject;
				// Names and types are paired by index, and the loop follows fieldNames, so both
				// arrays are expected to have the same length.
				string[] fieldNames = rs.GetFieldNames();
				Type[] fieldTypes = rs.GetFieldTypes();
				for (int i = 0; i < fieldNames.Length; i++)
				{
					FieldInfo fi = new FieldInfo(fieldNames[i], fieldTypes[i]);
					dsi.Fields.Add(fi);
					if (IsImageField(fi.DataType))
						dsi.ImageFields.Add(fi);
					else
						dsi.TextFields.Add(fi);
				}
				return;
			}
			if (dataObject is System.Collections.IList)
			{
				// Same first-element reflection as ListDataHandler: an empty list or a null first
				// element adds no fields and does not throw.
				System.Reflection.PropertyInfo[] properties = ListDataHandler.GetProperties((System.Collections.IList)dataObject);
				if (properties != null && properties.Length > 0)
				{
					for (int i = 0; i < properties.Length; i++)
					{
						FieldInfo fi = new FieldInfo(properties[i].Name, properties[i].PropertyType);
						dsi.Fields.Add(fi);
						if (IsImageField(fi.DataType))
							dsi.ImageFields.Add(fi);
						else
							dsi.TextFields.Add(fi);
					}
				}
				return;
			}
			// Any other object, including a null recordset from ExternalObjectLink, ends here by
			// throwing; the public GetDataSourceInfo wrapper records that error in the info.
			throw new DataAccessException(String.Format(Strings.DataSourceObjectCannotUsed, dataObject.ToString()));
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static DataLinkBase GetDataLink(DataLinkParams dlp)
		{
			// Default is resolved before the switch, so the switch never sees it; any value
			// without a case raises ArgumentException.
			DataProvider dataProvider = dlp.DataProvider;
			if (dataProvider == DataProvider.Default)
			{
				dataProvider = GetDataProviderForConnectionString(dlp);
			}

			switch (dataProvider)
			{
				case DataProvider.ExternalObject:
					// Each provider maps to the Instance of its link class, except
					// DbProviderFactory, whose link is obtained for dlp.FactoryName.
					return ExternalObjectLink.Instance;
				case DataProvider.ODBC:
					return OdbcLink.Instance;
				case DataProvider.OLEDB:
					return OledbLink.Instance;
				case DataProvider.SqlServerCe3_5:
					return SqlServerCe3_5Link.Instance;
				case DataProvider.SqlServerCe4_0:
					return SqlServerCe4_0Link.Instance;
				case DataProvider.SQLite:
					return SQLiteLink.Instance;
				case DataProvider.XmlFile:
					return XmlLink.Instance;
				case DataProvider.DbProviderFactory:
					return DbFactoryLink.Instances(dlp.FactoryName);
				default:
					throw new System.ArgumentException();
			}
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static DataProvider GetDataProviderForConnectionString(DataLinkParams dlp)
		{
			// The first link that is Available and accepts dlp wins, so the order decides
			// overlaps: XML and external objects are tried before the database links, and ODBC is
			// tried after them. ExternalObjectLink's check loads the assembly named by
			// ConnectionString. The factory link is tried only when a FactoryName is set. OLEDB is
			// returned when nothing validates, even though its own check failed.
			if (XmlLink.Instance.Available && XmlLink.Instance.Validate(dlp))
				return DataProvider.XmlFile;
			if (ExternalObjectLink.Instance.Available && ExternalObjectLink.Instance.Validate(dlp))
				return DataProvider.ExternalObject;
			if (OledbLink.Instance.Available && OledbLink.Instance.Validate(dlp))
				return DataProvider.OLEDB;
			if (SqlServerCe3_5Link.Instance.Available && SqlServerCe3_5Link.Instance.Validate(dlp))
				return DataProvider.SqlServerCe3_5;
			if (SqlServerCe4_0Link.Instance.Available && SqlServerCe4_0Link.Instance.Validate(dlp))
				return DataProvider.SqlServerCe4_0;
			if (SQLiteLink.Instance.Available && SQLiteLink.Instance.Validate(dlp))
				return DataProvider.SQLite;
			if (OdbcLink.Instance.Available && OdbcLink.Instance.Validate(dlp))
				return DataProvider.ODBC;
			if ((dlp.FactoryName != null) && DbFactoryLink.Instances(dlp.FactoryName).Available && DbFactoryLink.Instances(dlp.FactoryName).Validate(dlp))
				return DataProvider.DbProviderFactory;
			return DataProvider.OLEDB;
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual string DateTimeToString(DataLinkParams dlp, DateTime value)
		{
			// Uses the current culture, so the text follows the running thread's date format;
			// quotes are added only when EncloseParameterValues is set.
			string s = value.ToString(CultureInfo.CurrentCulture);
            if (dlp.EncloseParameterValues)
                s = c_DefaultDateParamDelimiter + s + c_DefaultDateParamDelimiter;
            return s;
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual string ParameterValueToString(DataLinkParams dlp, object value)
		{
			// Numbers use the invariant culture, so 1.5 stays 1.5 even under a culture that writes
			// 1,5; numbers and booleans are never enclosed.
			if (value is double)
				return ((double)value).ToString(CultureInfo.InvariantCulture);
			if (value is float)
				return ((float)value).ToString(CultureInfo.InvariantCulture);
			if (value is Decimal)
				return ((Decimal)value).ToString(CultureInfo.InvariantCulture);
			if (value is sbyte)
				return ((sbyte)value).ToString(CultureInfo.InvariantCulture);
			if (value is byte)
				return ((byte)value).ToString(CultureInfo.InvariantCulture);
			if (value is short)
				return ((short)value).ToString(CultureInfo.InvariantCulture);
			if (value is int)
				return ((int)value).ToString(CultureInfo.InvariantCulture);
			if (value is long)
				return ((long)value).ToString(CultureInfo.InvariantCulture);
			if (value is ushort)
				return ((ushort)value).ToString(CultureInfo.InvariantCulture);
			if (value is uint)
				return ((uint)value).ToString(CultureInfo.InvariantCulture);
			if (value is ulong)
				return ((ulong)value).ToString(CultureInfo.InvariantCulture);
			// Lowercase true or false rather than the True or False of bool.ToString.
			if (value is bool)
				return (bool)value ? "true" : "false";
			if (value is DateTime)
				return DateTimeToString(dlp, (DateTime)value);
			// Everything else goes through ToString, so the caller must not pass null; the
			// ReportParameter overload swaps nulls for defaults first. When enclosing, each single
			// quote is doubled and then the whole is wrapped, e.g. it's becomes 'it''s'.
			string s = value.ToString();
			if (dlp.EncloseParameterValues)
			{
				s = s.Replace(c_StringParamDelimiter, c_StringParamDelimiter + c_StringParamDelimiter);
				s = String.Format("{0}{1}{0}", c_StringParamDelimiter, s);
			}
			return s;
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		protected virtual object GetDefParameterValue(ReportParameter parameter)
		{
			// Defaults used for missing values. Date, DateTime and Time all use the current
			// moment, so the substituted text changes between runs; unlisted types throw
			// InvalidOperationException.
			switch (parameter.DataType)
			{
				case ParameterType.Boolean:
					return false;
				case ParameterType.Date:
				case ParameterType.DateTime:
				case ParameterType.Time:
					return DateTime.Now;
				case ParameterType.Double:
					return 0.0;
				case ParameterType.Integer:
					return 0;
				case ParameterType.String:
					return String.Empty;
				default:
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		protected virtual string ParameterValueToString(DataLinkParams dlp, ReportParameter p)
		{
			string s;
			// A null value formats the type default, e.g. an Integer parameter gives 0, wrapped as
			// (0) only for a multi-value parameter with enclosing on.
			if (Utils.IsNull(p.Value))
			{
				s = ParameterValueToString(dlp, GetDefParameterValue(p));
				if (p.MultiValue && dlp.EncloseParameterValues)
					s = c_MultiValueParamOpenBracket + s + c_MultiValueParamCloseBracket;
				return s;
			}
			// A non-array value is a single value under the same bracketing rule.
			System.Array a = p.Value as System.Array;
			if (a == null)
			{
				s = ParameterValueToString(dlp, p.Value);
				if (p.MultiValue && dlp.EncloseParameterValues)
					s = c_MultiValueParamOpenBracket + s + c_MultiValueParamCloseBracket;
				return s;
			}
			// An empty array is formatted as the default value alone.
			if (a.Length == 0)
				s = ParameterValueToString(dlp, GetDefParameterValue(p));
			else
			{
				StringBuilder sb = new StringBuilder();
				// Each element is followed by a comma, and null elements use the default. Example:
				// {1, null, 3} on an Integer parameter builds 1,0,3, and the trailing comma is
				// then removed.
				for (int i = 0; i < a.GetLength(0); i++)
				{
					object v = a.GetValue(i);
					if (Utils.IsNull(v))
						sb.Append(ParameterValueToString(dlp, GetDefParameterValue(p)));
					else
						sb.Append(ParameterValueToString(dlp, v));
					sb.Append(c_MultiValueParamValueDelimiter);
				}
				sb.Remove(sb.Length - 1, 1);
				s = sb.ToString();
			}

			// Array results are bracketed whenever enclosing is on, regardless of MultiValue, so
			// {1, null, 3} becomes (1,0,3).
			if (dlp.EncloseParameterValues)
				return c_MultiValueParamOpenBracket + s + c_MultiValueParamCloseBracket;
			return s;
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		protected string DefaultReplaceParameters(DataLinkParams dlp, string s)
		{
			// With no text or no parameters, the input is returned as is.
			if (String.IsNullOrEmpty(s) || (dlp.Parameters == null) || (dlp.Parameters.Count <= 0))
				return s;
			StringBuilder sb = new StringBuilder(s.Length);
			int position = 0;
			while (position < s.Length)
			{
				// Explicit reference: scan forward to the closing bracket.
				if (s[position] == c_IdentOpenBracket)
				{
					int i = position;
					while (position < s.Length && s[position] != c_IdentCloseBracket)
						position++;

					// With no closing bracket, the rest of the text from the opening bracket is
					// copied verbatim, and the loop ends because position is at the end.
					if (position >= s.Length)
						sb.Append(s, i, position - i);
					else
					{
						string name = s.Substring(i + 1, position - i - 1); // skip brackets

						ReportParameter p = dlp.Parameters.FindByName(name) as ReportParameter;
						// Unknown names are copied back with both brackets, so that text reaches
						// the data source untouched.
						if (p == null)
							sb.Append(s, i, position - i + 1);
						else
                            sb.Append(ParameterValueToString(dlp, p));
						// Steps past the closing bracket.
						position++;
					}
				}
				else
				{
					int i;
                    // Bare names are matched case-insensitively at the current position, and the
                    // first parameter in collection order wins, with no word-boundary test. With
                    // Id listed before IdMax, the text IdMax becomes Id's value followed by Max.
                    for (i = 0; i < dlp.Parameters.Count; i++)
                    {
						string name = dlp.Parameters[i].Name;
						if (!String.IsNullOrEmpty(name))
						{
							if (String.Compare(s, position, name, 0, name.Length, StringComparison.OrdinalIgnoreCase) == 0)
								break;
						}
					}
                    if (i < dlp.Parameters.Count)
                    {
                        sb.Append(ParameterValueToString(dlp, dlp.Parameters[i]));
                        // Resumes right after the matched name.
                        position += dlp.Parameters[i].Name.Length;
                    }
                    else
                    {
                        // No name starts here, so one character is copied and matching retries at
                        // the next position.
                        sb.Append(s[position]);
                        position++;
                    }
				}
			}
			return sb.ToString();
		}
	}

	/// <summary>
	/// Do not use this class.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ExternalObjectLink : DataLinkBase
	{
		/// <summary>
		/// Created on first use of Instance and shared afterwards.
		/// </summary>
		private static ExternalObjectLink _instance = null;
		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static ExternalObjectLink Instance
		{
			get
			{
				if (_instance == null)
					_instance = new ExternalObjectLink();
				return _instance;
			}
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected ExternalObjectLink()
		{
		}

		private IC1FlexReportRecordset CreateRecordset(DataLinkParams dlp)
		{
			// Parameters are substituted first, then the text is split at the first semicolon into
			// a type name and a string handed to the object's Params. Example: Ns.Orders;top=10
			// gives type Ns.Orders and Params top=10, while text with no semicolon leaves Params
			// null.
			string recordSource = DefaultReplaceParameters(dlp, dlp.RecordSource);
			int pos = recordSource.IndexOf(';');
			string className, extParams;
			if (pos == -1)
			{
				className = recordSource;
				extParams = null;
			}
			else
			{
				className = recordSource.Substring(0, pos);
				extParams = recordSource.Substring(pos + 1);
			}
			// The assembly is named by the connection string; if it cannot be loaded there is no
			// recordset.
			System.Reflection.Assembly assembly = GetExternalAssembly(dlp.ConnectionString, dlp.Report);
			if (assembly == null)
				return null;
			// Case-sensitive type lookup that returns null instead of throwing.
			Type objType = assembly.GetType(className, false, false);
			if (objType == null)
				return null;
			// The type must implement an interface with this name and have a parameterless
			// constructor; each failed check returns null rather than throwing.
			if (Utils.GetInterface(objType, "IC1FlexReportExternalRecordset", false) == null)
				return null;

			System.Reflection.ConstructorInfo ctor = Utils.GetParameterlessCtor(objType);
			if (ctor == null)
				return null;
			try
			{
				IC1FlexReportExternalRecordset externalRecordset = ctor.Invoke(null) as IC1FlexReportExternalRecordset;
				if (externalRecordset == null)
					return null;
				externalRecordset.Params = extParams;
				return externalRecordset.GetRecordset();
			}
			catch
			{
				// Exceptions from the constructor, the Params setter or GetRecordset are reported
				// as a null recordset.
				return null;
			}
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void GetDataSourceInfo(DataLinkParams dlp, DataSourceInfo dsi)
		{
			// The external class is instantiated and GetRecordset run just to read field names and
			// types.
			GetDataSourceInfo(CreateRecordset(dlp), dsi);
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static System.Reflection.Assembly GetExternalAssembly(string fileName, FlexReport report)
		{
			// Empty names, and connection strings that begin with Provider=, never load an
			// assembly.
			if (String.IsNullOrEmpty(fileName))
				return null;
			if (fileName.StartsWith("Provider=", StringComparison.OrdinalIgnoreCase))
				return null;
			try
			{
				// The name is resolved against the report's base path. When the parser yields
				// nothing, the text is loaded as an assembly name; otherwise the resolved file is
				// loaded by its full path. Any exception gives null.
				FileNameParser parser = FileNameParser.Open(fileName, FlexReport.GetActualBasePath(report), false);
				if (parser == null)
					return System.Reflection.Assembly.Load(new System.Reflection.AssemblyName(fileName));
				return System.Reflection.Assembly.LoadFile(parser.FullFileName);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Do not use this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetDataObject(DataLinkParams dlp)
		{
			// Null when the class cannot be found or built.
			return CreateRecordset(dlp);
		}
        
        /// <summary>
        /// Verifies whether the data source specified by the data link parameters can be used by this data link.
        /// </summary>
        /// <param name="dlp">A structure containing data link parameters.</param>
        /// <returns>True if the data link can use the data source specified by the data link parameters. False otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Validate(DataLinkParams dlp)
		{
			// Succeeds whenever the assembly loads, without looking at the record source. During
			// provider probing, this link therefore claims any connection string that names a
			// loadable assembly.
			return GetExternalAssembly(dlp.ConnectionString, dlp.Report) != null;
		}
	}
}
