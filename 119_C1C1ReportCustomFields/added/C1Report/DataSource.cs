// The data of a report: a table given in code (Recordset), or a connection string and record source kept as the
// definition's text and opened through OLE DB when the report renders without a table.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Xml;

namespace C1.C1Report
{
	/// <summary>The data source of a report.</summary>
	public class DataSource
	{
		string _connectionString = string.Empty;
		string _recordSource = string.Empty;
		string _filter = string.Empty;
		int _maxRecords;

		/// <summary>Gets or sets the OLE DB connection string (kept as text; used only when no <see cref="Recordset"/> is set).</summary>
		public string ConnectionString { get { return _connectionString; } set { _connectionString = value ?? string.Empty; } }
		/// <summary>Gets or sets the table name or SQL statement read through the connection.</summary>
		public string RecordSource { get { return _recordSource; } set { _recordSource = value ?? string.Empty; } }
		/// <summary>Gets or sets a filter over the records (DataView row filter syntax).</summary>
		public string Filter { get { return _filter; } set { _filter = value ?? string.Empty; } }
		/// <summary>Gets or sets the largest number of records read (0 for all).</summary>
		public int MaxRecords { get { return _maxRecords; } set { _maxRecords = value; } }
		/// <summary>Gets or sets the data given in code: a <see cref="DataTable"/>, <see cref="DataView"/> or <see cref="DataSet"/> (its first table).</summary>
		public object Recordset { get; set; }

		/// <summary>Gets the records the report renders, in their source order, after <see cref="Filter"/> and <see cref="MaxRecords"/>.</summary>
		internal List<DataRow> GetRows(out DataTable table)
		{
			table = GetTable();
			List<DataRow> rows = new List<DataRow>();
			if (table == null)
				return rows;
			DataView view = new DataView(table);
			if (_filter.Length > 0)
				view.RowFilter = _filter;
			foreach (DataRowView rv in view)
			{
				if (_maxRecords > 0 && rows.Count >= _maxRecords)
					break;
				rows.Add(rv.Row);
			}
			return rows;
		}

		DataTable GetTable()
		{
			object rs = Recordset;
			if (rs is DataTable) return (DataTable)rs;
			if (rs is DataView) return ((DataView)rs).ToTable();
			if (rs is DataSet) return ((DataSet)rs).Tables.Count > 0 ? ((DataSet)rs).Tables[0] : null;
			if (rs != null)
				throw new NotSupportedException("Recordset must be a DataTable, DataView or DataSet.");
			if (_connectionString.Length == 0 || _recordSource.Length == 0)
				return null;
			// the record source is the definition's own text: a table name or a statement
			string sql = _recordSource.IndexOf(' ') < 0 ? "SELECT * FROM [" + _recordSource.Trim('[', ']') + "]" : _recordSource;
			DataTable table = new DataTable();
			using (OleDbDataAdapter da = new OleDbDataAdapter(sql, _connectionString))
				da.Fill(table);
			return table;
		}

		internal void CopyFrom(DataSource ds)
		{
			_connectionString = ds._connectionString; _recordSource = ds._recordSource; _filter = ds._filter;
			_maxRecords = ds._maxRecords; Recordset = ds.Recordset;
		}

		internal void Load(XmlNode node)
		{
			_connectionString = ReportXml.ReadString(node, "ConnectionString", string.Empty);
			_recordSource = ReportXml.ReadString(node, "RecordSource", string.Empty);
			_filter = ReportXml.ReadString(node, "Filter", string.Empty);
			_maxRecords = ReportXml.ReadInt(node, "MaxRecords", 0);
		}

		internal void Save(XmlNode node)
		{
			ReportXml.Write(node, "ConnectionString", _connectionString);
			ReportXml.Write(node, "RecordSource", _recordSource);
			if (_filter.Length > 0) ReportXml.Write(node, "Filter", _filter);
			if (_maxRecords > 0) ReportXml.Write(node, "MaxRecords", _maxRecords);
		}
	}
}
