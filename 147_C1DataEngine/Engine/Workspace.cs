using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace C1.DataEngine
{
    /// <summary>
    /// A folder of tables and queries: each column of a table or query result is stored in its own file
    /// (see <see cref="ColumnFile"/>); the tables, their columns and the query definitions are listed in
    /// the metadata file "workspace.json".
    /// </summary>
    public partial class Workspace : IDisposable
    {
        const string MetaFileName = "workspace.json";
        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        readonly Dictionary<string, DataList> _memory = new Dictionary<string, DataList>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Kinds of files left on disk by <see cref="Dispose"/>.
        /// </summary>
        public KeepFileType KeepFiles { get; set; } = KeepFileType.InputAndOutput;

        /// <summary>
        /// Whether joins computed for one query may serve another; this engine computes each join
        /// for its query.
        /// </summary>
        public bool ReuseJoins { get; set; }

        public string Folder { get; private set; }

        public WorkspaceMeta Meta { get; private set; } = new WorkspaceMeta();

        /// <summary>
        /// Opens (or creates) the workspace in a folder.
        /// </summary>
        public void Init(string folder)
        {
            Directory.CreateDirectory(folder);
            Folder = folder;
            var path = Path.Combine(folder, MetaFileName);
            Meta = File.Exists(path) ? JsonSerializer.Deserialize<WorkspaceMeta>(File.ReadAllText(path), JsonOptions) : new WorkspaceMeta();
            Meta.Folder = folder;
            _memory.Clear();
            OnInitialize();
        }

        /// <summary>
        /// Writes the metadata file.
        /// </summary>
        public void Save() => File.WriteAllText(Path.Combine(Folder, MetaFileName), JsonSerializer.Serialize(Meta, JsonOptions));

        public bool TableExists(string name) => Meta.Find(name)?.IsQuery == false;

        public bool QueryExists(string name) => Meta.Find(name)?.IsQuery == true;

        /// <summary>
        /// Rows of a table, the first <paramref name="limit"/> ones (all for 0).
        /// </summary>
        public IDataList GetTableData(string name, int limit) =>
            TableExists(name) ? Load(name).View(limit) : throw new ArgumentException("Table not found", name);

        /// <summary>
        /// Rows of a query's result (running it where its result files are gone), the first
        /// <paramref name="limit"/> ones (all for 0).
        /// </summary>
        public IDataList GetQueryData(string name, int limit) =>
            QueryExists(name) ? Load(name).View(limit) : throw new ArgumentException("Query not found", name);

        /// <summary>
        /// Adds a query named "queryN" on the tables of the conditions among the members of
        /// <paramref name="query"/>: a <see cref="Condition"/> or <see cref="ColumnCondition"/> member
        /// selects rows; a member "*" takes every column of those tables.
        /// </summary>
        public dynamic query(object query)
        {
            var conditions = new List<ColumnCondition>();
            bool all = false;
            foreach (var property in query.GetType().GetProperties())
            {
                var value = property.GetValue(query);
                if (value is ColumnCondition c)
                    conditions.Add(c);
                else if (value is Condition condition)
                    conditions.AddRange(condition.Conditions);
                else if ("*".Equals(value))
                    all = true;
            }
            var tables = conditions.Select(c => c.Column.Source).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
            if (tables.Length == 0)
                throw new ArgumentException("The query names no table");
            string name;
            int n = 0;
            do
                name = "query" + ++n;
            while (Meta.Find(name) != null);
            return AddQuery(new RuntimeQuery
            {
                name = name,
                tables = tables,
                columns = all ? tables.SelectMany(t => Meta.Find(t).Columns.Select(c => new RuntimeColumn(t + "." + c.Name, null, c.Name))).ToArray() : new RuntimeColumn[0],
                range = conditions.Select(c => c.ToRange()).ToArray(),
            });
        }

        /// <summary>
        /// Removes, of a table or query, what <paramref name="types"/> names; its rows held in memory are
        /// released in every case.
        /// </summary>
        public void Clear(string name, ClearFileType types)
        {
            var entry = Meta.Find(name);
            _memory.Remove(name);
            if (entry == null)
                return;
            if ((types & (entry.IsQuery ? ClearFileType.OutputFiles : ClearFileType.TableFiles)) != 0)
                DeleteFiles(entry);
            if ((types & ClearFileType.MetaData) != 0)
                Meta.Tables.Remove(entry);
        }

        /// <summary>
        /// Applies <see cref="Clear(string, ClearFileType)"/> to every table and query.
        /// </summary>
        public void Clear(ClearFileType types)
        {
            _memory.Clear();
            foreach (var entry in Meta.Tables.ToList())
                Clear(entry.Name, types);
        }

        /// <summary>
        /// Deletes the files that <see cref="KeepFiles"/> does not keep and saves the metadata if it is kept.
        /// </summary>
        public void Dispose()
        {
            if (Folder == null)
                return;
            foreach (var entry in Meta.Tables)
                if ((KeepFiles & (entry.IsQuery ? KeepFileType.QueryFile : KeepFileType.TableFile)) == 0)
                    DeleteFiles(entry);
            if ((KeepFiles & KeepFileType.TableMetaFile) != 0)
                Save();
            else
                File.Delete(Path.Combine(Folder, MetaFileName));
            _memory.Clear();
        }

        /// <summary>
        /// Stores a table, replacing one of that name.
        /// </summary>
        internal void AddTable(string name, string[] names, Type[] types, object[][] columns)
        {
            Clear(name, ClearFileType.All);
            var entry = new TableMeta { Name = name };
            Meta.Tables.Add(entry);
            Store(entry, new DataList(name, names, types, columns));
        }

        internal ExpandoObject AddQuery(RuntimeQuery query)
        {
            Clear(query.name, ClearFileType.All);
            var entry = new TableMeta { Name = query.name, IsQuery = true, Query = query, Columns = query.columns.Select(c => new ColumnMeta { Name = c.ResultName, Operation = c.operation }).ToList() };
            Meta.Tables.Add(entry);
            var result = new ExpandoObject();
            var members = (IDictionary<string, object>)result;
            foreach (var c in entry.Columns)
                members[c.Name] = new Column(entry.Name, c.Name);
            members["Query"] = new Query(this, entry.Name);
            return result;
        }

        internal DataList Execute(string name)
        {
            var entry = Meta.Find(name);
            if (entry?.IsQuery != true)
                throw new ArgumentException("Query not found", name);
            DeleteFiles(entry);
            _memory.Remove(name);
            Store(entry, QueryEngine.Run(this, entry.Query));
            return _memory[name].View(0);
        }

        /// <summary>
        /// All rows of a table or query, from memory, else from its files, else (a query) by running it.
        /// </summary>
        internal DataList Load(string name)
        {
            if (_memory.TryGetValue(name, out var data))
                return data;
            var entry = Meta.Find(name) ?? throw new ArgumentException("Table or query not found", name);
            if (entry.IsQuery && !entry.Columns.All(c => File.Exists(Meta.FilePath(entry, c))))
                return Execute(name);
            var types = entry.Columns.Select(c => Type.GetType("System." + c.DisplayType)).ToArray();
            data = new DataList(entry.Name, entry.Columns.Select(c => c.Name).ToArray(), types,
                entry.Columns.Select((c, i) => ColumnFile.Read(Meta.FilePath(entry, c), types[i])).ToArray());
            _memory[name] = data;
            return data;
        }

        void Store(TableMeta entry, DataList data)
        {
            entry.Count = data.RowCount;
            entry.Columns = data.Names.Select((n, i) => new ColumnMeta { Name = n, DisplayType = data.Types[i].Name, Operation = entry.Query?.columns[i].operation }).ToList();
            for (int i = 0; i < data.Names.Length; i++)
                ColumnFile.Write(Meta.FilePath(entry, entry.Columns[i]), data.Types[i], data.Columns[i]);
            _memory[entry.Name] = data;
        }

        void DeleteFiles(TableMeta entry)
        {
            foreach (var c in entry.Columns)
            {
                File.Delete(Meta.FilePath(entry, c));
                File.Delete(Meta.FilePath(entry, c) + ".str");
            }
        }
    }

    /// <summary>
    /// The tables and queries of a workspace.
    /// </summary>
    public class WorkspaceMeta
    {
        public List<TableMeta> Tables { get; set; } = new List<TableMeta>();

        [JsonIgnore]
        internal string Folder { get; set; }

        internal TableMeta Find(string name) => Tables.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));

        internal string FilePath(TableMeta entry, ColumnMeta column) => Path.Combine(Folder, entry.Name + "_" + entry.Columns.IndexOf(column) + ".col");

        /// <summary>
        /// The column files of a table or query (of all for null) that exist, of the kinds in
        /// <paramref name="types"/> (table files, query output files).
        /// </summary>
        public IEnumerable<ColumnFileInfo> GetFiles(string name, ClearFileType types)
        {
            foreach (var entry in Tables.Where(t => name == null || string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)))
                if ((types & (entry.IsQuery ? ClearFileType.OutputFiles : ClearFileType.TableFiles)) != 0)
                    foreach (var c in entry.Columns.Where(c => File.Exists(FilePath(entry, c))))
                        yield return new ColumnFileInfo { FullName = entry.Name + "." + c.Name, DisplayType = c.DisplayType, Operation = c.Operation, Filename = FilePath(entry, c) };
        }
    }

    public class TableMeta
    {
        public string Name { get; set; }
        public bool IsQuery { get; set; }
        public long Count { get; set; }
        public List<ColumnMeta> Columns { get; set; } = new List<ColumnMeta>();
        public RuntimeQuery Query { get; set; }
    }

    public class ColumnMeta
    {
        public string Name { get; set; }
        /// <summary>Name of the column's type in namespace System (String, Double, DateTime...).</summary>
        public string DisplayType { get; set; }
        /// <summary>Operation of a query column (Sum, Year...), null for a plain column.</summary>
        public string Operation { get; set; }
    }

    public class ColumnFileInfo
    {
        public string FullName { get; set; }
        public string DisplayType { get; set; }
        public string Operation { get; set; }
        public string Filename { get; set; }
    }

    /// <summary>
    /// Imports data into a table of a workspace.
    /// </summary>
    public abstract class Connector
    {
        protected Connector(Workspace workspace)
        {
            Workspace = workspace;
        }

        public Workspace Workspace { get; }

        /// <summary>
        /// Imports the data into the table <paramref name="tableName"/>, replacing one of that name.
        /// </summary>
        public abstract void GetData(string tableName);
    }

    /// <summary>
    /// Imports the rows that an ADO.NET command reads.
    /// </summary>
    public class DbConnector : Connector
    {
        public DbConnector(Workspace workspace, DbConnection connection, DbCommand command) : base(workspace)
        {
            Connection = connection;
            Command = command;
        }

        public DbConnection Connection { get; }

        public DbCommand Command { get; }

        public override void GetData(string tableName)
        {
            using (var reader = Command.ExecuteReader())
            {
                var names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
                var types = Enumerable.Range(0, reader.FieldCount).Select(i => ColumnFile.Normalize(reader.GetFieldType(i))).ToArray();
                var rows = new List<object[]>();
                while (reader.Read())
                    rows.Add(Enumerable.Range(0, names.Length).Select(i => reader.IsDBNull(i) ? null
                        : types[i] == typeof(string) ? Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture) : reader.GetValue(i)).ToArray());
                Workspace.AddTable(tableName, names, types, Enumerable.Range(0, names.Length).Select(i => rows.Select(r => r[i]).ToArray()).ToArray());
            }
        }
    }
}
