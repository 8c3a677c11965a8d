using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using C1.Core;
using C1.DataCollection.AdoNet;

namespace C1.DataCollection.AdoNet
{
    /// <summary>
    /// Provides a virtualized connection to a tabular data source, implementing <see cref="IC1CursorDataCollection" /> and the CRUD operations.
    /// Operations (i.e. <c>Replace</c>, <c>Remove</c> and <c>Insert</c>) will perform actions against the database and will typically
    /// require <see cref="DbConnection"/>, a <c>tableName</c> and <c>ItemType</c> to be defined.
    /// </summary>
    public class C1AdoNetCursorDataCollection<T> : C1CursorDataCollection<T, bool>
        where T : class, new()
    {
        #region Properties
        /// <summary>
        /// Gets the database <see cref="DbConnection"/> used to communitcate with the data source.
        /// </summary>
        public DbConnection Connection { get; private set; }

        /// <summary>
        /// Gets the name of the table whose data will be returned with the <see cref="IC1DataCollection.Read" /> operation.
        /// </summary>
        public string TableName { get; private set; }

        /// <summary>
        /// Gets the pageSize used to obtain additional data from the data source.
        /// </summary>
        public int PageSize { get; private set; }

        /// <summary>
        /// Gets the collection of field names that will returned from the <see cref="DbConnection"/>, if applicable.
        /// If null, all fields will be returned.
        /// </summary>
        public IEnumerable<string> Fields { get; private set; }

        private DbCommand Command { get; set; }

        private DbDataReader DataReader { get; set; }

        private IReadOnlyCollection<Helper.ColumnInfo> Columns { get; set; }

        private string[] PrimaryKeys
        {
            get
            {
                return Columns.Where(c => c.IsPrimaryKey).Select(c => c.Name).ToArray();
            }
        }

        private string[] AllColumns
        {
            get
            {
                return Columns.Select(c => c.Name).ToArray();
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="C1AdoNetCursorDataCollection{T}"/> class.
        /// </summary>
        /// <param name="connection">The database <see cref="DbConnection"/> used to communitcate with the data source..</param>
        /// <param name="tableName">The name of the table whose data will be returned with the <see cref="IC1DataCollection.Read" /> operation.</param>
        /// <param name="fields">The collection of field names that will returned from the <see cref="DbConnection"/>, if applicable.
        /// If null, all fields will be returned.</param>
        /// <param name="pageSize">The pageSize used to obtain additional data from the data source.</param>
        public C1AdoNetCursorDataCollection(DbConnection connection, string tableName, IEnumerable<string> fields = null, int pageSize = 50)
        {
            Connection = connection;
            TableName = tableName;
            Fields = fields;
            PageSize = pageSize;
            Columns = new Helper.ColumnInfo[0];
        }
        #endregion

        #region C1DataCollection implementation
        public override T this[int index]
        {
            get
            {
                var item = base[index];

                return Clone(item);
            }
        }

        private T Clone(T item)
        {
            // if available, clone item
            ICloneable itemClone = item as ICloneable;
            if (itemClone != null)
            {
                return (T)itemClone.Clone();
            }

            // have to do it the manual way
            if (item == null)
            {
                throw new Exception("Could not clone a null item.");
            }
            var ret = TypeEx.New(item.GetType()) as T;
            if (ret == null)
            {
                throw new Exception("Could not clone item.");
            }
            foreach (var p in item.GetType().GetRuntimeProperties())
            {
                try
                {
                    if (p.CanRead && p.CanWrite)
                    {
                        p.SetValue(ret, p.GetValue(item, null), null);
                    }
                }
                catch
                {
                }
            }
            return ret;
        }

        protected override async Task ConnectAsyncOverride(CancellationToken cancellationToken)
        {
            if (Connection.State == System.Data.ConnectionState.Open)
            {
                return;
            }

            await Connection.OpenAsync(cancellationToken);

            using (var command = Connection.CreateCommand())
            {

                command.CommandText = string.Format(
                    "SELECT {0} FROM {1}",
                    Helper.BuildSelectString(Fields),
                    Helper.EscapeTable(TableName));

                using (var dataReader = await command.ExecuteReaderAsync(CommandBehavior.KeyInfo, cancellationToken))
                {
                    try
                    {
                        Columns = Helper.GetTableColumns(dataReader).ToArray();
                    }
                    catch
                    {
                        Columns = new Helper.ColumnInfo[0];
                    }

                    DetermineItemType(dataReader);
                }
            }
        }

        public override bool CanSort(params SortDescription[] sortDescriptions)
        {
            // sorting indices between items in this collection and the DB is not an issue,
            // and the flag itself doesn't control sorting or anything, so we can just return
            // true here. In other implementations we might want to be more specific.
            return true;
        }

        public override bool CanFilter(FilterExpression filterExpression)
        {
            // filter is applied directly to DB query string, so no issues with this
            // being used to filter in a way that can't be implemented with a filter
            return true;
        }

        protected override async Task<Tuple<bool, IReadOnlyList<T>>> GetPageAsync(
            int startingIndex,
            bool pageToken,
            int? count = null,
            IReadOnlyList<SortDescription> sortDescriptions = null,
            FilterExpression filterExpression = null,
            CancellationToken cancellationToken = new CancellationToken())
        {
            if (startingIndex == 0 || DataReader == null)
            {
                Command?.Dispose();
                DataReader?.Close();
                Command = Connection.CreateCommand();

                var orderBy = Helper.BuildOrderByString(sortDescriptions);
                var where = Helper.BuildWhereString(filterExpression);
                Command.CommandText = string.Format(
                    "SELECT {0} FROM {1} {2} {3}",
                    Helper.BuildSelectString(Fields),
                    Helper.EscapeTable(TableName),
                    where,
                    orderBy);

                var dataReader = await Command.ExecuteReaderAsync(CommandBehavior.KeyInfo, cancellationToken);
                DataReader = dataReader;
            }

            var items = new List<T>();

            var hasMoreItemsToFetch = true;

            for (var i = 0; i < PageSize; i++)
            {
                if (!await DataReader.ReadAsync(cancellationToken))
                {
                    DataReader.Close();
                    hasMoreItemsToFetch = false;
                    break;
                }

                items.Add((T)Helper.CreateItem(GetItemType(), DataReader));
            }

            return new Tuple<bool, IReadOnlyList<T>>(hasMoreItemsToFetch, items);
        }

        protected virtual void DetermineItemType(DbDataReader dataReader)
        {
        }

        public override bool CanReplace(int index, T item)
        {
            // until we can get primary keys automatically
            return PrimaryKeys.Length > 0;
        }

        protected override async Task<int> ReplaceAsyncOverride(int index, T item, CancellationToken cancellationToken)
        {
            var replacedItem = base[index];

            var command = Connection.CreateCommand();

            // get non-identity columns for updating, if columns not manually set
            var updateColumns = Columns.Where(c => !c.IsReadOnly).Select(c => c.Name).ToArray();

            var columns = Fields == null ? updateColumns : updateColumns.Intersect(Fields);
            var primaryKeys = PrimaryKeys.Length > 0 ? PrimaryKeys : AllColumns;

            command.CommandText = string.Format(
                "UPDATE {0} {1} {2}",
                Helper.EscapeTable(TableName),
                Helper.BuildSetString(columns, item),
                Helper.BuildWhereString(Helper.BuildWhereFromItem(primaryKeys, replacedItem)));

            await command.ExecuteNonQueryAsync(cancellationToken);

            return index;
        }

        public override bool CanRemove(int index)
        {
            // until we can get primary keys automatically
            return PrimaryKeys.Length > 0;
        }

        protected override async Task RemoveAsyncOverride(int index, CancellationToken cancellationToken)
        {
            var removedItem = base[index];

            var command = Connection.CreateCommand();
            command.CommandText = "DELETE FROM " + Helper.EscapeTable(TableName)
                + " " + Helper.BuildWhereString(Helper.BuildWhereFromItem(PrimaryKeys, removedItem));

            await command.ExecuteNonQueryAsync(cancellationToken);
        }

        public override bool CanInsert(int index, T item)
        {
            return true;
        }

        protected override async Task<int> InsertAsyncOverride(int index, T item, CancellationToken cancellationToken)
        {
            var command = Connection.CreateCommand();

            // get non-identity columns for updating, if columns not manually set
            var columns = Columns
                .Where(c => !c.IsReadOnly)
                .Select(c => c.Name)
                .ToArray();

            var upserted = Fields == null ? columns : columns.Intersect(Fields).ToArray();

            var commandString = string.Format(
                "INSERT INTO {0} ({1}) {2}",
                Helper.EscapeTable(TableName),
                string.Join(", ", upserted),
                Helper.BuildValuesString(upserted, item));

            if (Connection.IsSQLServer())
            {
                command.CommandText = commandString;
                await command.ExecuteNonQueryAsync(cancellationToken);

                var identityColumns = Columns.Where(c => c.IsIdentity).ToArray();
                if (identityColumns.Length > 0)
                {
                    try
                    {
                        var c = Connection.CreateCommand();
                        c.CommandText = "SELECT @@IDENTITY";
                        using (var dataReader = await c.ExecuteReaderAsync(cancellationToken))
                        {
                            if (await dataReader.ReadAsync(cancellationToken)
                                && identityColumns.Length == dataReader.FieldCount)
                            {
                                for (var i = 0; i < identityColumns.Length; i++)
                                {
                                    var itemPropertyInfo = GetItemType().GetProperties().Where(p =>
                                        identityColumns[i].Name.Equals(p.Name,
                                            StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

                                    if (itemPropertyInfo != null)
                                    {
                                        Helper.SetItemProperty(dataReader, i, item, itemPropertyInfo);
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            else
            {
                var primaryKeyColumns = Columns.Where(c => c.IsPrimaryKey).ToArray();
                var readCommand = $"SELECT * FROM {Helper.EscapeTable(TableName)} WHERE "
                    + string.Join(" AND ", primaryKeyColumns.Select(pkc => $"[{pkc.Name}] = last_insert_rowid()"));
                command.CommandText = $"{commandString}; {readCommand}";

                using (var dataReader = await command.ExecuteReaderAsync(cancellationToken))
                {
                    if (await dataReader.ReadAsync(cancellationToken))
                    {
                        Helper.SetItemProperties(GetItemType().GetProperties(), dataReader, item);
                    }
                }
            }

            return index;
        }
        #endregion
    }

    /// <summary>
    /// Provides a virtualized connection to a tabular data source, implementing <see cref="IC1CursorDataCollection" /> and the CRUD operations.
    /// Operations (i.e. <c>Replace</c>, <c>Remove</c> and <c>Insert</c>) will perform actions against the database and will typically
    /// require <see cref="DbConnection"/>, a <c>tableName</c> and <c>ItemType</c> to be defined.
    /// </summary>
    public class C1AdoNetCursorDataCollection : C1AdoNetCursorDataCollection<object>
    {
        #region Properties
        private Type ItemType { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="C1AdoNetCursorDataCollection"/> class.
        /// </summary>
        /// <param name="connection">The table storage connection to use when working with collection.</param>
        /// <param name="tableName">The name of the table whose data will be returned with the <see cref="IC1DataCollection.Read" /> operation.</param>
        /// <param name="fields">The collection of field names that will returned from the <see cref="DbConnection"/>, if applicable.
        /// If null, all fields will be returned.</param>
        /// <param name="pageSize">The pageSize used to obtain additional data from the data source.</param>
        public C1AdoNetCursorDataCollection(DbConnection connection, string tableName, IEnumerable<string> fields = null, int pageSize = 50)
            : base(connection, tableName, fields, pageSize)
        {
        }
        #endregion

        #region C1AdoNetCursorDataCollection implementation
        public override Type GetItemType()
        {
            return ItemType ?? typeof(object);
        }

        protected override void DetermineItemType(DbDataReader dataReader)
        {
            ItemType = Helper.CreateItemType(dataReader);
        }
        #endregion
    }
}
