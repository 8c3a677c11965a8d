/*
 * Tells SQL Server connections from others by the connection's runtime type, choosing the paging
 * and insert SQL.
 */
using System.Data.Common;

namespace C1.DataCollection.AdoNet
{
    internal static class DBConnectionEx
    {
        public static bool IsSQLServer(this DbConnection connection)
        {
            // Only the Microsoft.Data.SqlClient connection type matches; any other provider takes
            // the LIMIT/OFFSET and last_insert_rowid() paths.
            return connection.GetType().FullName == "Microsoft.Data.SqlClient.SqlConnection";
        }
    }
}
