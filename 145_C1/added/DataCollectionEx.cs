using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Reflection.Emit;
using PropertyAttributes = System.Reflection.PropertyAttributes;
using System.Runtime.CompilerServices;

namespace C1.DataCollection
{
    /// <summary>
    /// The filter-changed notice of a data collection (no part holds it): the handler runs when the
    /// collection has been rebuilt under a filter expression other than the one it had before.
    /// </summary>
    internal static class DataCollectionFilterEx
    {
        private static readonly ConditionalWeakTable<object, Dictionary<EventHandler, NotifyCollectionChangedEventHandler>> _handlers
            = new ConditionalWeakTable<object, Dictionary<EventHandler, NotifyCollectionChangedEventHandler>>();

        public static void AttachFilterChanged<T>(this IDataCollection<T> collection, EventHandler handler)
        {
            var last = collection.GetFilterExpression();
            NotifyCollectionChangedEventHandler onChanged = (s, e) =>
            {
                var current = collection.GetFilterExpression();
                if (e.Action == NotifyCollectionChangedAction.Reset && !ReferenceEquals(current, last))
                {
                    last = current;
                    handler(collection, EventArgs.Empty);
                }
            };
            _handlers.GetOrCreateValue(collection)[handler] = onChanged;
            collection.CollectionChanged += onChanged;
        }

        public static void DetachFilterChanged<T>(this IDataCollection<T> collection, EventHandler handler)
        {
            if (_handlers.TryGetValue(collection, out var map) && map.TryGetValue(handler, out var onChanged))
            {
                collection.CollectionChanged -= onChanged;
                map.Remove(handler);
            }
        }
    }
}

namespace C1.DataCollection.BindingList
{
    /// <summary>
    /// Shows a binding list (a DataTable's view) as a filterable data collection (no part holds this
    /// assembly). Each row is read into an object of a type made for the list, with one property per
    /// column, so filters can be generated and evaluated on it; the rows are read again whenever the
    /// list changes.
    /// </summary>
    public static class BindingListEx
    {
        public static IDataCollection<object> AsDataCollection(this DataTable table)
        {
            return table.DefaultView.AsDataCollection();
        }

        public static IDataCollection<object> AsDataCollection(this IBindingListView list)
        {
            // Filtering reads the rows on the caller's thread: the table is not safe to read from a
            // worker, and ApplyFilter waits for the filtering on the thread a worker's continuation
            // would be posted to (the UI thread), so it would never return.
            return new C1FilterDataCollection<object>(new BindingListRows(list)) { RunSynchronously = true };
        }

        private class BindingListRows : IEnumerable, INotifyCollectionChanged
        {
            private readonly IBindingListView _list;
            private PropertyDescriptorCollection _columns;
            private Type _rowType;

            public BindingListRows(IBindingListView list)
            {
                _list = list;
                _list.ListChanged += (s, e) =>
                {
                    if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
                        || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                    {
                        _rowType = null;
                    }
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                };
            }

            public event NotifyCollectionChangedEventHandler CollectionChanged;

            public IEnumerator GetEnumerator()
            {
                if (_rowType == null)
                {
                    _columns = _list is ITypedList typed ? typed.GetItemProperties(null) : _list.Count > 0 ? TypeDescriptor.GetProperties(_list[0]) : new PropertyDescriptorCollection(null);
                    _rowType = MakeRowType(_columns);
                }
                var columns = new List<PropertyDescriptor>();
                var fields = new List<FieldInfo>();
                foreach (PropertyDescriptor column in _columns)
                {
                    columns.Add(column);
                    fields.Add(_rowType.GetField("_" + column.Name));
                }
                foreach (var item in _list)
                {
                    var row = Activator.CreateInstance(_rowType);
                    for (int i = 0; i < columns.Count; i++)
                    {
                        var value = columns[i].GetValue(item);
                        fields[i].SetValue(row, value == DBNull.Value ? null : value);
                    }
                    yield return row;
                }
            }

            private static ModuleBuilder _module;

            private static Type MakeRowType(PropertyDescriptorCollection columns)
            {
                if (_module == null)
                {
                    _module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("C1.DataCollection.BindingList.Rows"), AssemblyBuilderAccess.Run).DefineDynamicModule("Rows");
                }
                var type = _module.DefineType("Row" + Guid.NewGuid().ToString("N"), TypeAttributes.Public | TypeAttributes.Class);
                foreach (PropertyDescriptor column in columns)
                {
                    var valueType = column.PropertyType.IsValueType && Nullable.GetUnderlyingType(column.PropertyType) == null
                        ? typeof(Nullable<>).MakeGenericType(column.PropertyType) : column.PropertyType;
                    var field = type.DefineField("_" + column.Name, valueType, FieldAttributes.Public);
                    var property = type.DefineProperty(column.Name, PropertyAttributes.None, valueType, null);
                    var getter = type.DefineMethod("get_" + column.Name, MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig, valueType, Type.EmptyTypes);
                    var il = getter.GetILGenerator();
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldfld, field);
                    il.Emit(OpCodes.Ret);
                    property.SetGetMethod(getter);
                    var display = column.DisplayName != column.Name ? column.DisplayName : null;
                    if (display != null)
                    {
                        property.SetCustomAttribute(new CustomAttributeBuilder(typeof(DisplayNameAttribute).GetConstructor(new[] { typeof(string) }), new object[] { display }));
                    }
                }
                return type.CreateType();
            }
        }
    }
}
