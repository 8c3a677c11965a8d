using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace C1.DataEngine
{
    /// <summary>
    /// Rows of a table or query result: items are read through the descriptors of
    /// <see cref="ITypedList.GetItemProperties"/>; the order can be sorted by one property.
    /// </summary>
    public interface IDataList : ITypedList
    {
        int Count { get; }

        object GetItem(int index);

        bool SupportsSorting { get; }

        PropertyDescriptor SortProperty { get; }

        ListSortDirection SortDirection { get; }

        void ApplySort(PropertyDescriptor property, ListSortDirection direction);

        void RemoveSort();
    }

    /// <summary>
    /// A view of the column arrays of a table or query result, in its own row order.
    /// </summary>
    public class DataList : IDataList
    {
        internal readonly string Name;
        internal readonly string[] Names;
        internal readonly Type[] Types;
        internal readonly object[][] Columns;
        readonly PropertyDescriptorCollection _properties;
        int[] _order;

        internal DataList(string name, string[] names, Type[] types, object[][] columns, int limit = 0)
        {
            Name = name;
            Names = names;
            Types = types;
            Columns = columns;
            int count = RowCount;
            if (limit > 0 && limit < count)
                count = limit;
            _order = Enumerable.Range(0, count).ToArray();
            _properties = new PropertyDescriptorCollection(names.Select((n, i) => (PropertyDescriptor)new ColumnDescriptor(n, types[i], columns[i])).ToArray());
        }

        internal int RowCount => Columns.Length == 0 ? 0 : Columns[0].Length;

        internal int IndexOf(string column) => Array.FindIndex(Names, n => string.Equals(n, column, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// A new view of the same rows, the first <paramref name="limit"/> ones (all for 0), unsorted.
        /// </summary>
        internal DataList View(int limit) => new DataList(Name, Names, Types, Columns, limit);

        public int Count => _order.Length;

        public object GetItem(int index) => new DataListRow(_order[index]);

        public bool SupportsSorting => true;

        public PropertyDescriptor SortProperty { get; private set; }

        public ListSortDirection SortDirection { get; private set; }

        /// <summary>
        /// Sorts by the column of the property's name; the sort is stable, so the order of an earlier
        /// sort stays among equal values.
        /// </summary>
        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            int c = property == null ? -1 : Array.IndexOf(Names, property.Name);
            if (c < 0)
                throw new ArgumentException("The list has no such column", nameof(property));
            var values = Columns[c];
            _order = (direction == ListSortDirection.Ascending
                ? _order.OrderBy(i => values[i], Comparer<object>.Default)
                : _order.OrderByDescending(i => values[i], Comparer<object>.Default)).ToArray();
            SortProperty = _properties[c];
            SortDirection = direction;
        }

        public void RemoveSort()
        {
            _order = _order.OrderBy(i => i).ToArray();
            SortProperty = null;
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) => _properties;

        public string GetListName(PropertyDescriptor[] listAccessors) => Name;

        /// <summary>
        /// Sorts a list by the named column.
        /// </summary>
        public static void Sort(IDataList list, string column, bool ascending)
        {
            var property = list.GetItemProperties(null).Find(column, true);
            if (property == null)
                throw new ArgumentException("Column not found", column);
            list.ApplySort(property, ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
        }

        /// <summary>
        /// Writes the rows of a list as CSV (a header line, then one line per row) or as a JSON array.
        /// </summary>
        public static void Write(IDataList list, TextWriter writer, OutputFormat format)
        {
            var properties = list.GetItemProperties(null).Cast<PropertyDescriptor>().ToArray();
            var rows = Enumerable.Range(0, list.Count).Select(i => list.GetItem(i)).Select(item => properties.Select(p => p.GetValue(item)).ToArray());
            if (format == OutputFormat.Json)
            {
                var objects = rows.Select(r => properties.Select((p, i) => new KeyValuePair<string, object>(p.Name, r[i])).ToDictionary(kv => kv.Key, kv => kv.Value));
                writer.WriteLine(JsonSerializer.Serialize(objects, new JsonSerializerOptions { WriteIndented = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals }));
                return;
            }
            writer.WriteLine(string.Join(",", properties.Select(p => CsvField(p.Name))));
            foreach (var r in rows)
                writer.WriteLine(string.Join(",", r.Select(v => CsvField(Convert.ToString(v, CultureInfo.InvariantCulture)))));
        }

        static string CsvField(string s)
        {
            if (s == null)
                return "";
            return s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? s : "\"" + s.Replace("\"", "\"\"") + "\"";
        }
    }

    /// <summary>
    /// An item of a <see cref="DataList"/>: the position of its row in the column arrays.
    /// </summary>
    internal class DataListRow
    {
        internal readonly int Index;

        internal DataListRow(int index)
        {
            Index = index;
        }
    }

    /// <summary>
    /// Reads and writes one column of <see cref="DataListRow"/> items.
    /// </summary>
    internal class ColumnDescriptor : PropertyDescriptor
    {
        readonly Type _type;
        readonly object[] _values;

        internal ColumnDescriptor(string name, Type type, object[] values) : base(name, null)
        {
            _type = type;
            _values = values;
        }

        public override Type ComponentType => typeof(DataListRow);
        public override bool IsReadOnly => false;
        public override Type PropertyType => _type;
        public override bool CanResetValue(object component) => false;
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) => false;
        public override object GetValue(object component) => _values[((DataListRow)component).Index];
        public override void SetValue(object component, object value) => _values[((DataListRow)component).Index] = value;
    }
}
