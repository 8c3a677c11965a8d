using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection.AdoNet
{
    /// <summary>
    /// Virtual data collection that loads the items of a database table page by page.
    /// </summary>
    public class C1AdoNetVirtualDataCollection<T> : C1VirtualDataCollection<T> where T : class
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1AdoNetVirtualDataCollection{T}"/> class.
        /// </summary>
        public C1AdoNetVirtualDataCollection(DbConnection connection, string tableName,
            IEnumerable<string> fields = null, int maxParallelRequests = 4, int maxActiveRequests = 4, TimeSpan? requestDelay = null)
            : base(maxParallelRequests, maxActiveRequests, requestDelay)
        {
            Connection = connection;
            TableName = tableName;
            Fields = fields;
            Columns = Array.Empty<Helper.ColumnInfo>();
        }


        private DbConnection Connection { get; set; }
        private string TableName { get; set; }
        private int? CountRecords { get; set; }
        private IEnumerable<string> Fields { get; set; }
        private IReadOnlyCollection<Helper.ColumnInfo> Columns { get; set; }
        private string[] PrimaryKeys
        {
            get
            {
                var columns = Columns.Where(c => c.IsPrimaryKey).Select(c => c.Name).ToArray();
                return columns;
            }
        }

        private string[] AllColumns
        {
            get
            {
                var columns = Columns.Select(c => c.Name).ToArray();
                return columns;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this collection supports sorting.
        /// </summary>
        public override bool CanSort(params SortDescription[] sortDescriptions)
        {
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether this collection supports filtering.
        /// </summary>
        public override bool CanFilter(FilterExpression filterExpression)
        {
            return true;
        }

        /// <summary>
        /// Gets a page of items from the underlying items collection
        /// </summary>
        /// <param name="pageIndex">The index of the page that should be loaded.</param>
        /// <param name="startingIndex">The index of the first item that should be contained in the page.</param>
        /// <param name="count">The number of items that should be contained in the page.</param>
        /// <param name="sortDescriptions">A collection of SortDescription objects describing the desired sort order.</param>
        /// <param name="filterExpression">An expression describing the desired filtering.</param>
        protected async override Task<Tuple<int, IReadOnlyList<T>>> GetPageAsync(int pageIndex, int startingIndex, int count,
            IReadOnlyList<SortDescription> sortDescriptions = null, FilterExpression filterExpression = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            if (Connection.State != System.Data.ConnectionState.Open)
                await Connection.OpenAsync(cancellationToken);

            string orderBy = Helper.BuildOrderByString(sortDescriptions);
            string where = Helper.BuildWhereString(filterExpression);
            // Counted with every page: the filter and the edits change the count.
            var dbCountCommand = Connection.CreateCommand();
            dbCountCommand.CommandText = $"SELECT COUNT(*) FROM {Helper.EscapeTable(TableName)} {where}";
            var b = await dbCountCommand.ExecuteScalarAsync(cancellationToken);
            CountRecords = Convert.ToInt32(b);

            var dbCommand = Connection.CreateCommand();
            if (Connection.IsSQLServer())
            {
                // see: https://msdn.microsoft.com/de-de/library/ms188385.aspx
                orderBy = string.IsNullOrWhiteSpace(orderBy) ? "ORDER BY @@VERSION" : orderBy;
                dbCommand.CommandText = $"SELECT {Helper.BuildSelectString(Fields)} FROM {Helper.EscapeTable(TableName)} {where} {orderBy} OFFSET {startingIndex} ROWS FETCH NEXT {count} ROWS ONLY";
            }
            else
            {
                // default LIMIT
                dbCommand.CommandText = $"SELECT {Helper.BuildSelectString(Fields)} FROM {Helper.EscapeTable(TableName)} {where} {orderBy} LIMIT {count} OFFSET {startingIndex}";
            }

            List<T> items = new List<T>();
            using (var dataReader = await dbCommand.ExecuteReaderAsync(CommandBehavior.KeyInfo, cancellationToken))
            {
                if (Columns == null || Columns.Count == 0)
                {
                    try
                    {
                        Columns = Helper.GetTableColumns(dataReader).ToArray();
                    }
                    catch
                    {
                        Columns = Array.Empty<Helper.ColumnInfo>();
                    }
                    DetermineItemType(dataReader);
                }

                while (await dataReader.ReadAsync(cancellationToken))
                {
                    items.Add((T)Helper.CreateItem(GetItemType(), dataReader));
                }
            }

            return new Tuple<int, IReadOnlyList<T>>(CountRecords.Value, items);
        }

        /// <summary>
        /// Determines the item type from the given data reader.
        /// </summary>
        /// <param name="dataReader">The data reader of the loaded page.</param>
        protected virtual void DetermineItemType(DbDataReader dataReader)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this collection can replace the item at the specified index with the give item.
        /// </summary>
        /// <param name="index">The index to determine whether it may be replaced.</param>
        /// <param name="item">The item to determine whether it may replace the item at the specific index.</param>
        public override bool CanReplace(int index, T item)
        {
            return PrimaryKeys.Length > 0;
        }

        /// <summary>
        /// Replaces the item at the specified index with the given item.
        /// </summary>
        /// <param name="index">The index of the item that should be replaced with the specified item.</param>
        /// <param name="item">The item that should be placed at the specified index in the collection.</param>
        protected async override Task<int> ReplaceAsyncOverride(int index, T item, CancellationToken cancellationToken = default(CancellationToken))
        {
            T refItem = base[index];

            var dbCommand = Connection.CreateCommand();
            var writableColumns = Columns.Where(c => !c.IsReadOnly).Select(c => c.Name).ToArray();
            IEnumerable<string> columns = Fields == null ? writableColumns : writableColumns.Intersect(Fields);

            var keyColumns = PrimaryKeys.Length > 0 ? PrimaryKeys : AllColumns;

            dbCommand.CommandText = $"UPDATE {Helper.EscapeTable(TableName)} {Helper.BuildSetString(columns, item)} {Helper.BuildWhereString(Helper.BuildWhereFromItem(keyColumns, refItem))}";
            await dbCommand.ExecuteNonQueryAsync(cancellationToken);

            return index;
        }

        /// <summary>
        /// Gets a value indicating whether this collection can remove the item at the specified index.
        /// </summary>
        /// <param name="index">The index to determine whether the item may be removed.</param>
        public override bool CanRemove(int index)
        {
            return PrimaryKeys.Length > 0;
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The index of the item to remove.</param>
        protected async override Task RemoveAsyncOverride(int index, CancellationToken cancellationToken = default(CancellationToken))
        {
            T refItem = base[index];

            var dbCommand = Connection.CreateCommand();
            dbCommand.CommandText = "DELETE FROM " + Helper.EscapeTable(TableName) + " " + Helper.BuildWhereString(Helper.BuildWhereFromItem(PrimaryKeys, refItem));
            await dbCommand.ExecuteNonQueryAsync(cancellationToken);
        }

        /// <summary>
        /// Gets a value indicating whether this collection can insert the item at the specified index.
        /// </summary>
        /// <param name="index">The index to determine whether the item may be inserted.</param>
        /// <param name="item">The item to determine whether it may be inserted at the specified index.</param>
        public override bool CanInsert(int index, T item)
        {
            return true;
        }

        /// <summary>
        /// Inserts the item at the specific position.
        /// </summary>
        /// <param name="index">The index where the item is inserted.</param>
        /// <param name="item">The item to insert into the collection.</param>
        protected async override Task<int> InsertAsyncOverride(int index, T item, CancellationToken cancellationToken = default(CancellationToken))
        {
            var dbCommand = Connection.CreateCommand();

            var writableColumns = Columns.Where(c => !c.IsReadOnly).Select(c => c.Name).ToArray();
            IEnumerable<string> columns = Fields == null ? writableColumns : writableColumns.Intersect(Fields);

            var dbDataInsertCommandText = $"INSERT INTO {Helper.EscapeTable(TableName)} ({string.Join(", ", columns)}) {Helper.BuildValuesString(columns, item)}";
            if (Connection.IsSQLServer())
            {
                var identityColumns = Columns.Where(c => c.IsIdentity).ToArray();
                dbCommand.CommandText = dbDataInsertCommandText;
                await dbCommand.ExecuteNonQueryAsync(cancellationToken);
                if (identityColumns.Length > 0)
                {
                    try
                    {
                        dbCommand = Connection.CreateCommand();
                        dbCommand.CommandText = $"SELECT @@IDENTITY";
                        using (var dataReader = await dbCommand.ExecuteReaderAsync(cancellationToken))
                        {
                            if (await dataReader.ReadAsync(cancellationToken))
                            {
                                if (identityColumns.Length == dataReader.FieldCount)
                                {
                                    for (int i = 0; i < identityColumns.Length; ++i)
                                    {
                                        var prop = this.GetItemType().GetProperties().Where(p => identityColumns[i].Name.Equals(p.Name, System.StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                                        if (prop != null)
                                            Helper.SetItemProperty(dataReader, i, item, prop);
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                var primaryKeyColumns = Columns.Where(c => c.IsPrimaryKey).ToArray();

                var dbRefreshCommand = $"SELECT * FROM {Helper.EscapeTable(TableName)} WHERE {string.Join(" AND ", primaryKeyColumns.Select(pkc => $"[{pkc.Name}] = last_insert_rowid()"))}";
                dbCommand.CommandText = dbDataInsertCommandText + "; " + dbRefreshCommand;
                using (var dataReader = await dbCommand.ExecuteReaderAsync(cancellationToken))
                {
                    if (await dataReader.ReadAsync(cancellationToken))
                    {
                        Helper.SetItemProperties(this.GetItemType().GetProperties(), dataReader, item);
                    }
                }
            }
            return index;
        }
    }
}
