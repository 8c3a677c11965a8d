/*
 * Reads one named field from every element of a data source and returns the values as a double
 * array, with `NaN` where a value cannot be converted. `GetDoubleValues` dispatches on the source
 * kind. `DataTable`, `DataSet`, `DataView` and `DataViewManager` are read through columns, and any
 * other `IEnumerable` is read through a public property found by reflection. When the size
 * estimate is at least 2000, `getDelegate` compiles expression-tree getters for the property. The
 * resulting holders are cached per thread: the most recent one sits in `_lastDH`/`_lastPropInfo`
 * and earlier ones in a dictionary keyed by `PropertyInfo`. `GetValueType` reports the property or
 * column type seen by the last lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq.Expressions;
using System.Reflection;


namespace C1.Blazor.Chart
{
    // class used to return double values reflected by property on elements of the sequence
    // if the type of the property is not double, the values are converted in the process
    // incorrect conversions yield double.NaN
    internal class ReflectedDoubles
    {
        /// <summary>
        /// Pairs a property with optional compiled getters. `pgDouble` is set for numeric-style
        /// types. `pgObject` is set for `DateTime` and `string`. When both are null, callers fall
        /// back to `PropertyInfo.GetValue`.
        /// </summary>
        class DelegateHolder
        {
            public PropertyInfo pi;
            public Func<object, double> pgDouble;
            public Func<object, object> pgObject;

            public DelegateHolder(PropertyInfo pi)
                : base()
            {
                this.pi = pi;
            }
        }

        /// <summary>
        /// These caches are static per thread, so they are shared by every instance on one
        /// thread, keyed only by the PropertyInfo; the value type belongs to each instance.
        /// </summary>
        [ThreadStatic] static DelegateHolder _lastDH;
        [ThreadStatic] static PropertyInfo _lastPropInfo;
        /// <summary>
        /// Per instance, unlike the caches: it records the type of the property or column this
        /// instance last resolved.
        /// </summary>
        Type _lastType = null;
        [ThreadStatic] static Dictionary<PropertyInfo, DelegateHolder> _delegates;

        bool _useDelegate = false;
        string _binding;

        public ReflectedDoubles(int estimatedCount, string binding)
        {
            _binding = binding;
            // Compiling a getter costs more than a few reflection calls, so compiled getters are
            // only built for 2000 or more items. -1, passed for non-enumerable sources, never
            // enables them.
            _useDelegate = estimatedCount >= 2000;
        }


        /// <summary>
        /// Returns null when the item type has no public property with the binding name. Callers
        /// turn that into `NaN` or a null result.
        /// </summary>
        private DelegateHolder getDelegate(Type ty)
        {
            PropertyInfo pi = ty.GetProperty(_binding);
            if (pi == null)
            {
                return null;
            }

            // Fast path for the most common case, where consecutive items share one property.
            // Whichever instance first built this holder decided whether it carries compiled
            // getters.
            if (pi == _lastPropInfo)
            {
                _lastType = pi.PropertyType;
                return _lastDH;
            }

            DelegateHolder dh = null;
            if (_delegates != null && _delegates.ContainsKey(pi))
            {
                // Before the last-used holder is replaced, it is saved in the dictionary so it can
                // be found again later.
                if (!_delegates.ContainsKey(_lastPropInfo))
                {
                    _delegates.Add(_lastPropInfo, _lastDH);
                }
                _lastDH = _delegates[pi];
                
                _lastPropInfo = pi;
                _lastType = pi.PropertyType;
                return _lastDH;
            }
            dh = new DelegateHolder(pi);

            Type pType = dh.pi.PropertyType;

            if (_useDelegate)
            {
                // Nullable value types get no compiled getter. Both delegates stay null, so
                // reading goes through `GetValue`, and a null value becomes `NaN`.
                if (pType != typeof(string) && pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    dh.pgObject = null;
                    dh.pgDouble = null;
                }
                else
                {
                    var getMethod = dh.pi.GetGetMethod();
                    //// expr : {(object o) => (Convert(((YourDataType)o).XXX))}
                    ParameterExpression param = Expression.Parameter(typeof(object), "o");

                    // Builds `(object o) => ((DeclaringType)o).Property`, casting the untyped item
                    // before calling the getter.
                    MethodCallExpression expr = Expression.Call(Expression.Convert(param, getMethod.DeclaringType), getMethod);
                    // `DateTime` and `string` cannot be turned into a double by a plain cast, so
                    // they are boxed to object and converted by the caller.
                    if (pType == typeof(DateTime) || pType == typeof(string))
                    {
                        Expression<Func<object, object>> lambda = Expression.Lambda<Func<object, object>>(Expression.Convert(expr, typeof(object)), param);
                        dh.pgObject = lambda.Compile();
                        dh.pgDouble = null;
                    }
                    else
                    {
                        // All other types are cast to double inside the compiled lambda, so the
                        // hot loop calls one delegate per item.
                        Expression<Func<object, double>> lambda = Expression.Lambda<Func<object, double>>(Expression.Convert(expr, typeof(double)), param);
                        dh.pgObject = null;
                        dh.pgDouble = lambda.Compile();
                    }
                }
            }

            // Keeps the holder being replaced, so the dictionary ends up holding every holder
            // built on this thread except, possibly, the current last one.
            if (_lastDH != null)
            {
                if (_delegates == null)
                {
                    _delegates = new Dictionary<PropertyInfo, DelegateHolder>();
                    _delegates.Add(_lastPropInfo, _lastDH);
                }
                else if(!_delegates.ContainsKey(_lastPropInfo))
                {
                    _delegates.Add(_lastPropInfo, _lastDH);
                }
            }

            _lastDH = dh;
            _lastType = pType;
            _lastPropInfo = pi;
            return dh;
        }

        public Type GetValueType()
        {
            return _lastType;
        }

        public double GetDoubleValue(object o)
        {
            Type ty = o.GetType();
            double val = double.NaN;
            Object vo = null;
            DelegateHolder dh = getDelegate(ty);
            
            // Without compiled getters, the plain reflection read is used even when a cached
            // holder has delegates.
            if (_useDelegate)
            {
                if (dh != null)
                {
                    if (dh.pgDouble != null)
                    {
                        val = (double)dh.pgDouble(o);
                        return val;
                    }
                    else if (dh.pgObject != null)
                    {
                        vo = dh.pgObject(o);
                    }
                    else vo = dh.pi.GetValue(o, null);
                }
            }
            else if (dh != null) vo = dh.pi.GetValue(o, null);

            if (vo is double)
            {
                val = (double)vo;
            }
            else if (vo is DateTime)
            {
                val = ((DateTime)vo).ToOADate();
            }
            else if (vo is string)
            {
                double v;
                if (double.TryParse((string)vo, out v))
                {
                    val = v;
                }
            }
            else if (vo == null)
            {
                val = double.NaN;
            }
            else
            {
                // general try
                try
                {
                    // Handles types such as `int`, `decimal` or `bool` (`true` gives 1). Types
                    // that cannot be converted throw here and end up as `NaN`.
                    val = Convert.ToDouble(vo);
                }
                catch
                {
                    val = double.NaN;
                }
            }

            return val;
        }

        /// <summary>
        /// Analyze and generate a list of double value
        /// </summary>
        /// <param name="itemSource">The single object, a list of objects or a database source</param>
        /// <param name="count">The count of member in the itemsource</param>
        /// <returns>sequence of double values. Array elements is NaN if the type cannot be converted to double.</returns>
        public double[] GetDoubleValues(object itemSource, int count)
        {
            double[] values = null;
            IEnumerable ie = null;
            if (itemSource is IListSource)
            {
                if (itemSource is DataTable)
                {
                    values = getDoubleValuesDataTable(itemSource as DataTable, _binding);
                }
                else if (itemSource is DataSet)
                {
                    values = getDoubleValuesDataSet(itemSource as DataSet);
                }
                else
                {
                    IList list = ((IListSource)itemSource).GetList();
                    if (list is DataViewManager)
                    {
                        values = getDoubleValuesDataViewManager(list as DataViewManager);
                    }
                    else if (list is DataView)
                    {
                        values = getDoubleValuesDataView(list as DataView);
                    }
                }
            }

            // A plain sequence is tried only when no table-based path produced values. This also
            // covers a `DataView` or `DataViewManager` passed in directly.
            if (values == null && itemSource is IEnumerable)
            {
                ie = itemSource as IEnumerable;
            }

            if (ie != null)
            {
                if (ie is DataViewManager)
                {
                    values = getDoubleValuesDataViewManager(ie as DataViewManager);
                }
                else if (ie is DataView)
                {
                    values = getDoubleValuesDataView(ie as DataView);
                }
                else
                { 
                    values = getDoubleValuesIEnumerable(ie, count);
                }
            }


            return values;
        }
        /// <summary>
        /// Two passes over `items`, so the sequence must be enumerable twice and yield the same
        /// elements. The array has `count` slots: a sequence longer than `count` overflows it, and
        /// a shorter one leaves trailing zeros.
        /// </summary>
        private double[] getDoubleValuesIEnumerable(IEnumerable items, int count)
        {
            double[] tvalues = items == null || count <= 0 ? null : new double[count];
            if (tvalues == null)
            {
                return null;
            }

            int i = -1;
            DelegateHolder first = null;
            Object vo = null;
            // First pass: find the first non-null item that has the property and a non-null value.
            // That holder and value choose the conversion path for the whole sequence.
            foreach (object o in items)
            {
                if (o == null) continue;
                Type t = o.GetType();
                first = getDelegate(t);

                if (first != null)
                {
                    vo = first.pi.GetValue(o, null);
                    if (vo != null)
                    {
                        break;
                    }
                }
            }
            // Also covers the case where every item is null, lacks the property, or holds null.
            // The method then returns null rather than an all-`NaN` array.
            if (vo == null)
            {
                return null;
            }

            if (first.pgDouble != null)
            {
                // Second pass starts again from the first item. For example, [A{V=2}, null,
                // A{V=5}] gives [2, NaN, 5]. The holder found for the first item is applied to
                // every item.
                foreach (object o in items)
                {
                    tvalues[++i] = o == null ? double.NaN : (double)first.pgDouble(o);
                }
            }
            else if (first.pgObject != null)
            {
                if (vo is DateTime)
                {
                    foreach (object o in items)
                    {
                        Object dt = o == null ? null : first.pgObject(o);
                        if (dt != null)
                        {
                            double r = (double)((DateTime)dt).ToOADate();
                            tvalues[++i] = r;
                        }
                        else
                        {
                            tvalues[++i] = double.NaN;
                        }
                    }
                }
                else if (vo is string)
                {
                    foreach (object o in items)
                    {
                        object s = o == null ? null : first.pgObject(o);
                        double v = double.NaN;
                        if (s != null && !double.TryParse((string)s, out v))
                        {
                            v = double.NaN;
                        }
                        tvalues[++i] = v;
                    }
                }
                else return null;
            }
            else
            {
                foreach (object o in items)
                {
                    double val = double.NaN;
                    // Uses the first item's `PropertyInfo` for every element, so all items are
                    // expected to share the declaring type.
                    vo = o == null ? null : first.pi.GetValue(o, null);

                    if (vo is double)
                    {
                        val = (double)vo;
                    }
                    else if (vo is DateTime)
                    {
                        val = ((DateTime)vo).ToOADate();
                    }
                    else if (vo is string)
                    {
                        double v;
                        if (double.TryParse((string)vo, out v))
                        {
                            val = v;
                        }
                    }
                    else if (vo == null)
                    {
                        val = double.NaN;
                    }
                    else
                    {
                        // general try
                        try
                        {
                            val = Convert.ToDouble(vo);
                        }
                        catch
                        {
                            val = double.NaN;
                        }
                    }
                    tvalues[++i] = val;
                }
            }

            return tvalues;
        }

        /// <summary>
        /// Reads one column, found by name, from every row, and records the column's `DataType` as
        /// the value type. A missing column or an empty table gives null.
        /// </summary>
        private double[] getDoubleValuesDataTable(DataTable dt, string binding)
        {
            if (dt == null || dt.Rows.Count <= 0)
            {
                return null;
            }

            int rows = dt.Rows.Count;
            double[] tvalues = null;

            int index = dt.Columns.IndexOf(binding);
            if (index >= 0)
            {
                Type type = _lastType = dt.Columns[index].DataType;
                tvalues = new double[rows];
                int n = 0;

                if (type == typeof(double))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        double v = double.NaN;
                        try
                        {
                            // `DBNull` and other cells that fail the cast become `NaN` instead of
                            // stopping the loop.
                            v = (double)row.ItemArray[index];
                        }
                        catch
                        {
                            v = double.NaN;
                        }
                        tvalues[n++] = v;
                    }
                }
                else if (type == typeof(DateTime))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        double d = double.NaN;
                        try
                        {
                            DateTime dtime = (DateTime)row.ItemArray[index];
                            d = dtime.ToOADate();
                        }
                        catch
                        {
                            d = double.NaN;
                        }
                        tvalues[n++] = d;
                    }
                }
                else if (type == typeof(string))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        double v = double.NaN;
                        try
                        {
                            // Only string cells are parsed. `DBNull` and other cell values keep
                            // `NaN`.
                            if (row.ItemArray[index] is string)
                            {
                                if (!double.TryParse((string)row.ItemArray[index], out v))
                                {
                                    v = double.NaN;
                                }
                            }
                        }
                        catch
                        {
                            v = double.NaN;
                        }
                        tvalues[n++] = v;
                    }
                }
                else
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        double v = double.NaN;

                        try
                        {
                            v = Convert.ToDouble(row.ItemArray[index]);
                        }
                        catch
                        {
                            v = double.NaN;
                        }

                        tvalues[n++] = v;
                    }
                }
            }

            return tvalues;
        }

        /// <summary>
        /// Picks the table from the dotted binding, with names compared ignoring case.
        /// "DataSetName.Table.Column" requires the set's name to match. "Table.Column" matches by
        /// table name. A bare "Column" uses the only table, or otherwise the first table that has
        /// that column. Any other number of parts gives null.
        /// </summary>
        private double[] getDoubleValuesDataSet(DataSet ds)
        {
            var tvalues = (double[])null;
            string[] arr = _binding.Split('.');
            DataTable dt = null;

            const bool _ignoreCase = true;

            switch (arr.Length)
            {
                case 3:
                    if (string.Compare(arr[0], ds.DataSetName, _ignoreCase) == 0)
                    {
                        foreach (DataTable t in ds.Tables)
                        {
                            if (string.Compare(t.TableName, arr[1], _ignoreCase) == 0)
                            {
                                dt = t;
                                break;
                            }
                        }
                    }
                    break;
                case 2:
                    foreach (DataTable t in ds.Tables)
                    {
                        if (string.Compare(t.TableName, arr[0], _ignoreCase) == 0)
                        {
                            dt = t;
                            break;
                        }
                    }
                    break;
                case 1:
                    if (ds.Tables.Count == 1)
                    {
                        dt = ds.Tables[0];
                    }
                    else
                    {
                        foreach (DataTable t in ds.Tables)
                        {
                            foreach (DataColumn dc in t.Columns)
                            {
                                if (string.Compare(dc.ColumnName, arr[0], _ignoreCase) == 0)
                                {
                                    dt = t;
                                    break;
                                }
                            }
                            if (dt != null)
                            {
                                break;
                            }
                        }
                    }
                    break;
            }

            if (dt != null)
            {
                // Only the last dotted part is used as the column name. For example,
                // "Sales.Amount" reads column "Amount" from table "Sales".
                tvalues = getDoubleValuesDataTable(dt, arr[arr.Length - 1]);
            }

            return tvalues;
        }

        private double[] getDoubleValuesDataView(DataView dv)
        {
            // `ToTable` copies the rows visible through the view into a new table, so the values
            // follow the view's filter and sort.
            return getDoubleValuesDataTable(dv.ToTable(), _binding);
        }

        private double[] getDoubleValuesDataViewManager(DataViewManager dvm)
        {
            // Reads the manager's `DataSet` tables directly, using the same dotted-binding rules
            // as a `DataSet` source.
            return getDoubleValuesDataSet(dvm.DataSet);
        }
    }
}
