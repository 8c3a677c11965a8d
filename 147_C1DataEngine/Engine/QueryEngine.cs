using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace C1.DataEngine
{
    /// <summary>
    /// Creates and deletes the queries of a workspace.
    /// </summary>
    public static class QueryFactory
    {
        /// <summary>
        /// Adds the query to the workspace (replacing one of that name) and returns an object with a
        /// member for each result column and a member Query to run it with.
        /// </summary>
        public static dynamic CreateQueryFromRuntimeQuery(Workspace workspace, RuntimeQuery query) => workspace.AddQuery(query);

        public static void Delete(Workspace workspace, string name)
        {
            if (!workspace.QueryExists(name))
                throw new ArgumentException("Query not found", name);
            workspace.Clear(name, ClearFileType.All);
        }
    }

    /// <summary>
    /// A query of a workspace.
    /// </summary>
    public class Query
    {
        readonly Workspace _workspace;

        internal Query(Workspace workspace, string name)
        {
            _workspace = workspace;
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Runs the query, stores its result files and returns its rows.
        /// </summary>
        public IDataList Execute() => _workspace.Execute(Name);
    }

    /// <summary>
    /// Runs a <see cref="RuntimeQuery"/>: joins the rows of its base tables, keeps those that meet the
    /// range conditions, then computes the columns, grouping by the columns without an aggregate where
    /// there is one.
    /// </summary>
    internal static class QueryEngine
    {
        static readonly string[] Aggregates = { "Sum", "Avg", "Count", "First", "Last", "Max", "Min" };
        static readonly string[] Arithmetic = { "Add", "Sub", "Mul", "Div" };
        static readonly string[] DateParts = { "Year", "Month", "Day", "DayOfYear", "DayOfWeek", "Hour", "Minute", "Second", "Millisecond" };

        internal static DataList Run(Workspace workspace, RuntimeQuery q)
        {
            var sources = q.tables.Select(workspace.Load).ToArray();

            (int s, int c) Resolve(string full)
            {
                int dot = full.LastIndexOf('.');
                string table = dot < 0 ? q.tables[0] : full.Substring(0, dot);
                int s = Array.FindIndex(q.tables, t => string.Equals(t, table, StringComparison.OrdinalIgnoreCase));
                int c = s < 0 ? -1 : sources[s].IndexOf(full.Substring(dot + 1));
                if (c < 0)
                    throw new ArgumentException("Unknown column " + full);
                return (s, c);
            }
            object Value(int[] row, (int s, int c) col) => sources[col.s].Columns[col.c][row[col.s]];
            string Key(object v) => v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture);

            var rows = Enumerable.Range(0, sources[0].RowCount).Select(i => new[] { i }).ToList();
            for (int s = 1; s < sources.Length; s++)
            {
                // An inner join on the first join condition between this table and one joined before;
                // without one, every pair of rows.
                var link = (q.joins ?? new RuntimeJoinCondition[0]).Select(j => (a: Resolve(j.from), b: Resolve(j.to)))
                    .Where(j => (j.a.s == s && j.b.s < s) || (j.b.s == s && j.a.s < s))
                    .Select(j => j.a.s == s ? (known: j.b, added: j.a) : (known: j.a, added: j.b)).ToList();
                var right = sources[s];
                if (link.Count == 0)
                {
                    rows = rows.SelectMany(r => Enumerable.Range(0, right.RowCount).Select(i => r.Append(i).ToArray())).ToList();
                    continue;
                }
                var added = link[0].added;
                var known = link[0].known;
                var lookup = Enumerable.Range(0, right.RowCount).Where(i => right.Columns[added.c][i] != null).ToLookup(i => Key(right.Columns[added.c][i]));
                rows = rows.SelectMany(r => lookup[Key(Value(r, known))].Select(i => r.Append(i).ToArray())).ToList();
            }

            foreach (var range in q.range ?? new RuntimeRangeCondition[0])
            {
                var col = Resolve(range.name);
                rows = rows.Where(r => Matches(Value(r, col), range.expr)).ToList();
            }

            var columns = q.columns.Select(c => (op: c.operation, src: c.names.Select(Resolve).ToArray())).ToArray();
            foreach (var c in columns)
                if (c.op != null && !Aggregates.Contains(c.op) && !Arithmetic.Contains(c.op) && !DateParts.Contains(c.op))
                    throw new ArgumentException("Unknown column operation " + c.op);

            object Eval(int k, int[] row)
            {
                var (op, src) = columns[k];
                var v = Value(row, src[0]);
                if (v == null)
                    return null;
                if (Arithmetic.Contains(op))
                {
                    var w = Value(row, src[1]);
                    if (w == null)
                        return null;
                    double x = Convert.ToDouble(v), y = Convert.ToDouble(w);
                    return op == "Add" ? x + y : op == "Sub" ? x - y : op == "Mul" ? x * y : x / y;
                }
                if (DateParts.Contains(op))
                {
                    var d = Convert.ToDateTime(v);
                    switch (op)
                    {
                        case "Year": return d.Year;
                        case "Month": return d.Month;
                        case "Day": return d.Day;
                        case "DayOfYear": return d.DayOfYear;
                        case "DayOfWeek": return (int)d.DayOfWeek;
                        case "Hour": return d.Hour;
                        case "Minute": return d.Minute;
                        case "Second": return d.Second;
                        default: return d.Millisecond;
                    }
                }
                return v;
            }

            var types = columns.Select(c =>
                c.op == "Count" || DateParts.Contains(c.op) ? typeof(int) :
                c.op == "Sum" || c.op == "Avg" || Arithmetic.Contains(c.op) ? typeof(double) :
                sources[c.src[0].s].Types[c.src[0].c]).ToArray();

            List<object[]> result;
            var aggregated = Enumerable.Range(0, columns.Length).Where(k => Aggregates.Contains(columns[k].op)).ToList();
            if (aggregated.Count == 0)
                result = rows.Select(r => Enumerable.Range(0, columns.Length).Select(k => Eval(k, r)).ToArray()).ToList();
            else
            {
                var keys = Enumerable.Range(0, columns.Length).Except(aggregated).ToList();
                result = rows.GroupBy(r => string.Join("\u001f", keys.Select(k => Key(Eval(k, r)) ?? "\u0000")))
                    .Select(g => Enumerable.Range(0, columns.Length).Select(k =>
                        aggregated.Contains(k) ? Aggregate(columns[k].op, g.Select(r => Eval(k, r)).Where(v => v != null).ToList()) : Eval(k, g.First())).ToArray())
                    .ToList();
            }

            return new DataList(q.name, q.columns.Select(c => c.ResultName).ToArray(), types,
                Enumerable.Range(0, columns.Length).Select(k => result.Select(r => r[k]).ToArray()).ToArray());
        }

        static object Aggregate(string op, List<object> values)
        {
            switch (op)
            {
                case "Count": return values.Count;
                case "Sum": return values.Sum(Convert.ToDouble);
                case "First": return values.FirstOrDefault();
                case "Last": return values.LastOrDefault();
            }
            if (values.Count == 0)
                return null;
            if (op == "Avg")
                return values.Average(Convert.ToDouble);
            var sorted = values.OrderBy(v => v, Comparer<object>.Default);
            return op == "Max" ? sorted.Last() : sorted.First();
        }

        /// <summary>
        /// Whether a value meets the operations of a range condition.
        /// </summary>
        internal static bool Matches(object value, RuntimeRangeExpression[] expressions)
        {
            bool any = false, all = true;
            foreach (var e in expressions)
            {
                if (e.operation == "Or")
                {
                    any |= all;
                    all = true;
                }
                else
                    all &= Test(value, e.operation, e.operand is JsonElement j ? (j.ValueKind == JsonValueKind.String ? j.GetString() : j.GetRawText()) : e.operand);
            }
            return any || all;
        }

        static bool Test(object value, string operation, object operand)
        {
            switch (operation)
            {
                case "Cnt":
                case "Bw":
                case "Ew":
                    if (value == null)
                        return false;
                    string text = Convert.ToString(value, CultureInfo.InvariantCulture), pattern = Convert.ToString(operand, CultureInfo.InvariantCulture) ?? "";
                    return operation == "Cnt" ? text.IndexOf(pattern, StringComparison.OrdinalIgnoreCase) >= 0
                        : operation == "Bw" ? text.StartsWith(pattern, StringComparison.OrdinalIgnoreCase)
                        : text.EndsWith(pattern, StringComparison.OrdinalIgnoreCase);
                case "Eq": return Compare(value, operand) == 0;
                case "Ne": return Compare(value, operand) != 0;
                case "Gt": return value != null && operand != null && Compare(value, operand) > 0;
                case "Gte": return value != null && operand != null && Compare(value, operand) >= 0;
                case "Lt": return value != null && operand != null && Compare(value, operand) < 0;
                case "Lte": return value != null && operand != null && Compare(value, operand) <= 0;
                default: throw new ArgumentException("Unknown range operation " + operation);
            }
        }

        /// <summary>
        /// Compares a column value with an operand, converting the operand (e.g. a string given on a
        /// command line) to the value's type.
        /// </summary>
        static int Compare(object value, object operand)
        {
            if (value == null || operand == null)
                return value == null && operand == null ? 0 : value == null ? -1 : 1;
            if (value.GetType() != operand.GetType())
            {
                try
                {
                    operand = Convert.ChangeType(operand, value.GetType(), CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return string.Compare(Convert.ToString(value, CultureInfo.InvariantCulture), Convert.ToString(operand, CultureInfo.InvariantCulture), StringComparison.Ordinal);
                }
            }
            return Comparer<object>.Default.Compare(value, operand);
        }
    }
}
