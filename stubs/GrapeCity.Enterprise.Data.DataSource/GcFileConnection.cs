// Stand-in for the data-source library GrapeCity.Enterprise.Data (not in the tree, not served): base of the
// file data sources. Open() reads the file named by the connection string's "Uri" into an in-memory SQLite
// table named DefaultTable; commands then run as SQL on Microsoft.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace GrapeCity.Enterprise.Data.DataSource
{
    public abstract class GcFileConnection : DbConnection
    {
        readonly SqliteConnection _db = new SqliteConnection("Data Source=:memory:");

        protected GcFileConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }

        public override string Database => "DefaultTable";

        public override string DataSource => new DbConnectionStringBuilder { ConnectionString = ConnectionString }.TryGetValue("Uri", out var uri) ? (string)uri : null;

        public override string ServerVersion => _db.ServerVersion;

        public override ConnectionState State => _db.State;

        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException();

        public override void Close() => _db.Close();

        public override void Open()
        {
            var path = DataSource ?? throw new ArgumentException("The connection string names no Uri");
            Read(File.ReadAllText(path), out var names, out var rows);
            _db.Open();
            var columns = names.Select((n, i) => "\"" + n.Replace("\"", "\"\"") + "\" " + Affinity(rows.Select(r => r[i]).Where(v => v != null).ToList()));
            using (var create = _db.CreateCommand())
            {
                create.CommandText = "CREATE TABLE DefaultTable (" + string.Join(", ", columns) + ")";
                create.ExecuteNonQuery();
            }
            using (var transaction = _db.BeginTransaction())
            using (var insert = _db.CreateCommand())
            {
                insert.CommandText = "INSERT INTO DefaultTable VALUES (" + string.Join(", ", names.Select((n, i) => "$p" + i)) + ")";
                var parameters = names.Select((n, i) => insert.Parameters.Add(new SqliteParameter("$p" + i, null))).ToArray();
                foreach (var row in rows)
                {
                    for (int i = 0; i < parameters.Length; i++)
                        parameters[i].Value = i < row.Length && row[i] != null ? row[i] : DBNull.Value;
                    insert.ExecuteNonQuery();
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// The column type under which SQLite stores the values: numbers written as text become numbers.
        /// </summary>
        static string Affinity(List<object> values)
        {
            if (values.Count == 0)
                return "TEXT";
            if (values.All(v => v is long || v is bool || v is string s && long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out _)))
                return "INTEGER";
            if (values.All(v => v is long || v is double || v is string s && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _)))
                return "REAL";
            return "TEXT";
        }

        /// <summary>
        /// Reads the column names and rows (strings, numbers, booleans or null) of the file's text.
        /// </summary>
        protected abstract void Read(string text, out string[] names, out List<object[]> rows);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => _db.BeginTransaction(isolationLevel);

        protected override DbCommand CreateDbCommand() => _db.CreateCommand();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _db.Dispose();
            base.Dispose(disposing);
        }
    }
}
