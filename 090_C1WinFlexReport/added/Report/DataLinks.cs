// The data links the report's data source picks by provider (DataLinkBase.GetDataLink, 037's OleDbLink.cs), in no
// part: ADO.NET links over a provider factory (OLE DB, ODBC, SQL Server Compact 3.5/4.0, SQLite, a named factory),
// which run the record source against the connection string and give a DataTable, and the XML file link, which
// reads a DataSet from the file the connection string names and gives the table the record source names.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.IO;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// A data link over an ADO.NET provider factory.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class DbLinkBase : DataLinkBase
	{
		/// <summary>The provider's factory, or null when the provider is not installed.</summary>
		protected abstract DbProviderFactory Factory { get; }

		public override bool Available
		{
			get { return Factory != null; }
		}

		/// <summary>
		/// Whether the connection string can be one of this provider's: it parses as a connection string and holds the
		/// keys the provider needs (<see cref="IsProviderConnectionString"/>).
		/// </summary>
		public override bool Validate(DataLinkParams dlp)
		{
			if (string.IsNullOrEmpty(dlp.ConnectionString))
				return false;
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			try
			{
				builder.ConnectionString = dlp.ConnectionString;
			}
			catch (ArgumentException)
			{
				return false;
			}
			return IsProviderConnectionString(builder);
		}

		/// <summary>Whether the parsed connection string holds the keys of this provider.</summary>
		protected abstract bool IsProviderConnectionString(DbConnectionStringBuilder builder);

		private DbCommand CreateCommand(DataLinkParams dlp, DbConnection connection)
		{
			DbCommand command = connection.CreateCommand();
			string recordSource = DefaultReplaceParameters(dlp, dlp.RecordSource);
			switch (dlp.RecordSourceType)
			{
				case RecordSourceType.StoredProcedure:
					command.CommandType = CommandType.StoredProcedure;
					command.CommandText = recordSource;
					break;
				case RecordSourceType.TableDirect:
					command.CommandText = "SELECT * FROM " + recordSource;
					break;
				case RecordSourceType.Auto:
					// A bare table name (a single identifier, bracketed or not) reads the whole table.
					string trimmed = recordSource == null ? string.Empty : recordSource.Trim();
					command.CommandText = trimmed.IndexOfAny(new char[] { ' ', '\t', '\r', '\n' }) < 0 || (trimmed.StartsWith("[") && trimmed.EndsWith("]") && trimmed.IndexOf(']') == trimmed.Length - 1)
						? "SELECT * FROM " + trimmed
						: trimmed;
					break;
				default:
					command.CommandText = recordSource;
					break;
			}
			if (dlp.CommandTimeOut > 0)
				command.CommandTimeout = dlp.CommandTimeOut;
			return command;
		}

		private DataTable Fill(DataLinkParams dlp, bool schemaOnly)
		{
			DbProviderFactory factory = Factory;
			if (factory == null)
				throw new DataAccessException(GetType().Name + ": the data provider is not installed.");
			using (DbConnection connection = factory.CreateConnection())
			{
				connection.ConnectionString = dlp.ConnectionString;
				connection.Open();
				using (DbTransaction transaction = connection.BeginTransaction(dlp.IsolationLevel))
				using (DbCommand command = CreateCommand(dlp, connection))
				{
					command.Transaction = transaction;
					DbDataAdapter adapter = factory.CreateDataAdapter();
					adapter.SelectCommand = command;
					DataTable table = new DataTable();
					if (schemaOnly)
						adapter.FillSchema(table, SchemaType.Source);
					else if (dlp.MaxRecords > 0)
						adapter.Fill(0, dlp.MaxRecords, table);
					else
						adapter.Fill(table);
					transaction.Commit();
					return table;
				}
			}
		}

		/// <summary>The rows of the record source, as a DataTable.</summary>
		public override object GetDataObject(DataLinkParams dlp)
		{
			return Fill(dlp, false);
		}

		/// <summary>The fields of the record source, read from its schema without its rows.</summary>
		protected override void GetDataSourceInfo(DataLinkParams dlp, DataSourceInfo dsi)
		{
			GetDataSourceInfo(Fill(dlp, true), dsi);
		}

		/// <summary>The factory registered under the invariant name, or null when it is not.</summary>
		protected static DbProviderFactory FindFactory(string invariantName)
		{
			try
			{
				return DbProviderFactories.GetFactory(invariantName);
			}
			catch (ArgumentException)
			{
				return null;
			}
		}

		/// <summary>Whether the connection string holds any of the keys.</summary>
		protected static bool HasKey(DbConnectionStringBuilder builder, params string[] keys)
		{
			foreach (string key in keys)
				if (builder.ContainsKey(key))
					return true;
			return false;
		}
	}

	/// <summary>The OLE DB link: a connection string with a Provider.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OledbLink : DbLinkBase
	{
		private static OledbLink _instance;

		public static OledbLink Instance
		{
			get { return _instance ?? (_instance = new OledbLink()); }
		}

		protected OledbLink()
		{
		}

		protected override DbProviderFactory Factory
		{
			get { return System.Data.OleDb.OleDbFactory.Instance; }
		}

		protected override bool IsProviderConnectionString(DbConnectionStringBuilder builder)
		{
			return HasKey(builder, "Provider");
		}
	}

	/// <summary>The ODBC link: a connection string with a Driver or a DSN.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OdbcLink : DbLinkBase
	{
		private static OdbcLink _instance;

		public static OdbcLink Instance
		{
			get { return _instance ?? (_instance = new OdbcLink()); }
		}

		protected OdbcLink()
		{
		}

		protected override DbProviderFactory Factory
		{
			get { return System.Data.Odbc.OdbcFactory.Instance; }
		}

		protected override bool IsProviderConnectionString(DbConnectionStringBuilder builder)
		{
			return HasKey(builder, "Driver", "DSN", "FileDSN");
		}
	}

	/// <summary>A link over a factory looked up by its invariant name: a connection string with a Data Source.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class RegisteredFactoryLink : DbLinkBase
	{
		private readonly string _invariantName;
		private DbProviderFactory _factory;
		private bool _looked;

		protected RegisteredFactoryLink(string invariantName)
		{
			_invariantName = invariantName;
		}

		protected override DbProviderFactory Factory
		{
			get
			{
				if (!_looked)
				{
					_factory = FindFactory(_invariantName);
					_looked = true;
				}
				return _factory;
			}
		}

		protected override bool IsProviderConnectionString(DbConnectionStringBuilder builder)
		{
			return HasKey(builder, "Data Source", "DataSource");
		}
	}

	/// <summary>The SQL Server Compact 3.5 link.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SqlServerCe3_5Link : RegisteredFactoryLink
	{
		private static SqlServerCe3_5Link _instance;

		public static SqlServerCe3_5Link Instance
		{
			get { return _instance ?? (_instance = new SqlServerCe3_5Link()); }
		}

		protected SqlServerCe3_5Link() : base("System.Data.SqlServerCe.3.5")
		{
		}
	}

	/// <summary>The SQL Server Compact 4.0 link.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SqlServerCe4_0Link : RegisteredFactoryLink
	{
		private static SqlServerCe4_0Link _instance;

		public static SqlServerCe4_0Link Instance
		{
			get { return _instance ?? (_instance = new SqlServerCe4_0Link()); }
		}

		protected SqlServerCe4_0Link() : base("System.Data.SqlServerCe.4.0")
		{
		}
	}

	/// <summary>The SQLite link.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SQLiteLink : RegisteredFactoryLink
	{
		private static SQLiteLink _instance;

		public static SQLiteLink Instance
		{
			get { return _instance ?? (_instance = new SQLiteLink()); }
		}

		protected SQLiteLink() : base("System.Data.SQLite")
		{
		}
	}

	/// <summary>The link over any registered provider factory, one instance per factory name.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DbFactoryLink : RegisteredFactoryLink
	{
		private static readonly Dictionary<string, DbFactoryLink> s_instances = new Dictionary<string, DbFactoryLink>(StringComparer.OrdinalIgnoreCase);

		public static DbFactoryLink Instances(string factoryName)
		{
			lock (s_instances)
			{
				DbFactoryLink link;
				if (!s_instances.TryGetValue(factoryName ?? string.Empty, out link))
				{
					link = new DbFactoryLink(factoryName ?? string.Empty);
					s_instances.Add(factoryName ?? string.Empty, link);
				}
				return link;
			}
		}

		protected DbFactoryLink(string factoryName) : base(factoryName)
		{
		}

		protected override bool IsProviderConnectionString(DbConnectionStringBuilder builder)
		{
			return builder.Count > 0;
		}
	}

	/// <summary>
	/// The XML file link: the connection string is the file (or its Data Source), the record source the table of the
	/// DataSet read from it (the first table when empty).
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class XmlLink : DataLinkBase
	{
		private static XmlLink _instance;

		public static XmlLink Instance
		{
			get { return _instance ?? (_instance = new XmlLink()); }
		}

		protected XmlLink()
		{
		}

		private static string GetFileName(DataLinkParams dlp)
		{
			string s = dlp.ConnectionString;
			if (string.IsNullOrEmpty(s))
				return null;
			s = s.Trim();
			if (s.IndexOf('=') >= 0)
			{
				DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
				try
				{
					builder.ConnectionString = s;
				}
				catch (ArgumentException)
				{
					return null;
				}
				object v;
				if (!builder.TryGetValue("Data Source", out v) || v == null)
					return null;
				s = v.ToString();
			}
			if (!Path.IsPathRooted(s) && dlp.Report != null)
			{
				string basePath = C1FlexReport.GetActualBasePath(dlp.Report);
				if (!string.IsNullOrEmpty(basePath))
					s = Path.Combine(basePath, s);
			}
			return s;
		}

		public override bool Validate(DataLinkParams dlp)
		{
			string fileName;
			try
			{
				fileName = GetFileName(dlp);
			}
			catch (ArgumentException)
			{
				return false;
			}
			return fileName != null && string.Equals(Path.GetExtension(fileName), ".xml", StringComparison.OrdinalIgnoreCase) && File.Exists(fileName);
		}

		public override object GetDataObject(DataLinkParams dlp)
		{
			DataSet ds = new DataSet();
			ds.ReadXml(GetFileName(dlp));
			string tableName = dlp.RecordSource == null ? string.Empty : dlp.RecordSource.Trim();
			if (tableName.Length == 0)
				return ds.Tables.Count > 0 ? ds.Tables[0] : null;
			if (!ds.Tables.Contains(tableName))
				throw new DataAccessException("XML file: no table " + tableName + ".");
			return ds.Tables[tableName];
		}

		protected override void GetDataSourceInfo(DataLinkParams dlp, DataSourceInfo dsi)
		{
			GetDataSourceInfo(GetDataObject(dlp), dsi);
		}
	}
}
