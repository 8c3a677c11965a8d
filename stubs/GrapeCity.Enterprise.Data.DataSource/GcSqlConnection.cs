// Stand-in for the data-source library GrapeCity.Enterprise.Data (not in the tree, not served): the SQL Server
// connection. No SQL Server runs on this machine, so Open() says so and no command is made.
using System;
using System.Data;
using System.Data.Common;

namespace GrapeCity.Enterprise.Data.DataSource.SqlServer
{
    public class GcSqlConnection : DbConnection
    {
        public GcSqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }
        public override string Database => null;
        public override string DataSource => null;
        public override string ServerVersion => null;
        public override ConnectionState State => ConnectionState.Closed;
        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException();
        public override void Close() { }
        public override void Open() => throw new InvalidOperationException("GcSqlConnection stand-in: no SQL Server can be reached from this machine.");
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => throw new InvalidOperationException("The connection is not open.");
        protected override DbCommand CreateDbCommand() => throw new InvalidOperationException("The connection is not open.");
    }
}
