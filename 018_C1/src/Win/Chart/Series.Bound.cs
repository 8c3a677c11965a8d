/*
 * Converts a bound property of each item in a data source into arrays of doubles for a chart
 * series. BoundSeriesArrays keeps the Binding and BindingX names and the items source, turns them
 * into a list of dimension names, and on the first request for a dimension creates a
 * ReflectedDoubles for that one name. ReflectedDoubles reads the values from a DataTable, DataSet,
 * DataView, DataViewManager, BindingSource, dynamic object or plain enumerable. The arrays and
 * data types stay cached per dimension until a binding changes or a source is assigned. Property
 * getters are cached per thread, and they are compiled to delegates only for sources estimated at
 * 2000 items or more.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Dynamic;

using C1.Chart;

using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

namespace C1.Win.Chart
{
    /// <summary>
    /// Reads one named value from objects or data tables as doubles. GetValueType reports the value
    /// type found by the most recent lookup made through this instance.
    /// </summary>
    internal class ReflectedDoubles
    {
        /// <summary>
        /// Per-thread single-entry cache of the last property resolved, shared by every instance
        /// on that thread, plus a dictionary of earlier ones. The value type belongs to each
        /// instance.
        /// </summary>
        [ThreadStatic] private static DelegateHolder _lastDH;
        [ThreadStatic] private static PropertyInfo _lastPropInfo;
        private Type _lastType;

        /// <summary>
        /// Holds a property and its optional compiled getters. At most one of the two delegates is
        /// set, and both stay null when delegates are off or the property is Nullable&lt;&gt;, so
        /// callers fall back to PropertyInfo.GetValue.
        /// </summary>
        class DelegateHolder
        {
            public PropertyInfo pi;
            public Func<object, double> pgDouble;
            public Func<object, object> pgObject;

            public DelegateHolder(PropertyInfo pi)
            {
                this.pi = pi;
            }
        }
        /// <summary>
        /// Holds older holders pushed out of the single-entry cache and is created on the first
        /// push. Because it is thread-static, its entries outlive any single instance.
        /// </summary>
        [ThreadStatic] static Dictionary<PropertyInfo, DelegateHolder> _delegates;

        /// <summary>
        /// Compiled getters for dynamic objects, keyed by runtime type and owned by this instance
        /// only.
        /// </summary>
        Dictionary<Type, Delegate> _dynDict = new Dictionary<Type, Delegate>();

        bool _useDelegate;
        string _binding;

        /// <summary>
        /// An estimatedCount of -1, which callers pass when they cannot count the source, also
        /// keeps reflection; 2000 is the first count that switches to compiled getters.
        /// </summary>
        public ReflectedDoubles(int estimatedCount, string binding)
        {
            _binding = binding;

            // When handling large item collections create and pass delegates for the binding and values instead of invoking by reflection
            _useDelegate = estimatedCount >= 2000;
        }

        /// <summary>
        /// Returns null when the type has no public property named by the binding. Holders are
        /// shared across all bindings and instances on a thread through the static cache.
        /// </summary>
        DelegateHolder getDelegate(Type ty)
        {
            // GetProperty matches only public properties by exact name, so a dotted binding such
            // as "A.B" finds nothing here.
            PropertyInfo pi = ty.GetProperty(_binding);
            if (pi == null)
                return null;

            // Fast path: this is the same property as the thread's last lookup, so the current
            // holder is reused without touching the dictionary.
            if (pi == _lastPropInfo)
            {
                _lastType = pi.PropertyType;
                return _lastDH;
            }

            DelegateHolder dh = null;
            // On a dictionary hit the current last holder is stored first, so it is not lost when
            // the hit becomes the new last entry.
            if (_delegates != null && _delegates.ContainsKey(pi))
            {
                if (!_delegates.ContainsKey(_lastPropInfo))
                    _delegates.Add(_lastPropInfo, _lastDH);

                _lastDH = _delegates[pi];
                _lastPropInfo = pi;
                _lastType = pi.PropertyType;

                return _lastDH;
            }

            dh = new DelegateHolder(pi);
            Type dataType = dh.pi.PropertyType;

            if (_useDelegate)
            {
                // Nullable<> properties get no delegate, so both getters stay null and readers use
                // PropertyInfo.GetValue instead.
                if (dataType != typeof(string) && dataType.IsGenericType &&
                    dataType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    dh.pgObject = null;
                    dh.pgDouble = null;
                }
                else
                {
                    MethodInfo mi_get = dh.pi.GetGetMethod();

                    // Builds o => ((DeclaringType)o).get_Prop() converted to double or to object.
                    // The parameter is typed object so that one delegate type serves every item
                    // type.
                    var p_x = Expression.Parameter(typeof(object), "o");

                    var ax = Expression.Call(Expression.Convert(p_x,
                            mi_get.DeclaringType),
                            mi_get);

                    // DateTime and string have no numeric conversion in an expression, so their
                    // getter returns the boxed value and the caller converts it.
                    if (dataType == typeof(DateTime) || dataType == typeof(string))
                    {
                        var lambdaExpr = Expression.Lambda<Func<object, object>>(Expression.Convert(ax, typeof(object)), p_x);
                    
                        dh.pgObject = lambdaExpr.Compile();
                        dh.pgDouble = null;
                    }
                    else
                    {
                        var lambdaExpr = Expression.Lambda<Func<object, double>>(Expression.Convert(ax, typeof(double)), p_x);
                    
                        dh.pgObject = null;
                        dh.pgDouble = lambdaExpr.Compile();
                    }
                }
            }

            // The previous last holder is pushed into the dictionary before it is replaced, and
            // the dictionary is created on the first push.
            if (_lastDH != null)
            {
                if (_delegates == null)
                {
                    _delegates = new Dictionary<PropertyInfo, DelegateHolder>();
                    _delegates.Add(_lastPropInfo, _lastDH);
                }
                else
                {
                    if (!_delegates.ContainsKey(_lastPropInfo))
                        _delegates.Add(_lastPropInfo, _lastDH);
                }
            }

            // The new holder becomes the thread's last entry and is added to the dictionary only
            // when a later lookup displaces it.
            _lastDH = dh;
            _lastType = dataType;
            _lastPropInfo = pi;

            return dh;
        }
        public Type GetValueType()
        {
            return _lastType;
        }
        double GetVaue(object o, IDynamicMetaObjectProvider dp)
        {
            // ExpandObject is not really dynamic
            if (o is System.Dynamic.ExpandoObject)
            {
                var dict = (System.Collections.Generic.IDictionary<string, object>)o;
                object vo = Double.NaN;
                dict.TryGetValue(_binding, out vo);
                return C1.Chart.DataUtils.ToDouble(vo); ;
            }

            Type oty = o.GetType();
            Delegate dg;
            // Builds a C# runtime member-get binder once per runtime type and compiles it into a
            // delegate that takes the object; later calls reuse it through DynamicInvoke.
            if (!_dynDict.TryGetValue(oty, out dg))
            {
                //Get the dynamic metaobject for the input data.
                var dpin = Expression.Parameter(typeof(object));
                var mobj = dp.GetMetaObject(dpin);

                //Create the binder.
                var getMemberBinder =
                    Microsoft.CSharp.RuntimeBinder.Binder.GetMember(
                        CSharpBinderFlags.None, this._binding, o.GetType(),
                        new CSharpArgumentInfo[] {
                            CSharpArgumentInfo.Create(
                                CSharpArgumentInfoFlags.None, null)
                        });

                //Get the dynamic expression from the metaobject and link to
                //the call-site binder.
                var dynexpr = mobj.BindGetMember(getMemberBinder as GetMemberBinder);

                //Create an expression tree around the dynamic expression.
                LambdaExpression lambda = Expression.Lambda(dynexpr.Expression, dpin);

                //Combile the expression into a regular delegate.
                dg = lambda.Compile();
                _dynDict[oty] = dg;
            }
            return C1.Chart.DataUtils.ToDouble(dg.DynamicInvoke(new object[] { o }));
        }
        public double GetDoubleValue(object o)
        {
            // Dynamic objects always take the binder path, even when getDelegate could find a real
            // property on them.
            if (o is IDynamicMetaObjectProvider mop)
            {
                return GetVaue(o, mop);
            }
            Type oty = o.GetType();
            object va = null;
            DelegateHolder dh = getDelegate(oty);
            if (_useDelegate)
            {
                if (dh != null)
                {
                    if (dh.pgDouble != null)
                    {
                        return dh.pgDouble(o);
                    }
                    else if (dh.pgObject != null)
                    {
                        va = dh.pgObject(o);
                    }
                    else
                    {
                        va = dh.pi.GetValue(o, null);
                    }
                }
            }
            else if (dh != null)
            {
                va = dh.pi.GetValue(o, null);
            }

            return DataUtils.ToDouble(va);
        }
        /// <summary>
        /// Dispatches on the kind of source. IListSource types come first: a DataTable is read by
        /// column, a DataSet by dotted path, and any other IListSource through its list if that
        /// list is a DataView or DataViewManager. Any IEnumerable comes next, with a BindingSource
        /// replaced by its List. Returns null when nothing matches or no value can be read.
        /// </summary>
        public double[] GetDoubleValues(object itemSource, int count)
        {
            double[] dvals = null;
            IEnumerable values = null;
            if (itemSource is IListSource)
            {
                if (itemSource is DataTable)
                    dvals = getDoubleValuesDataTable(itemSource as DataTable, _binding);
                else if (itemSource is DataSet)
                    dvals = getDoubleValuesDataSet(itemSource as DataSet);
                else
                {
                    IList list = ((IListSource)itemSource).GetList();
                    if (list is DataViewManager)
                        dvals = getDoubleValuesDataViewManager(list as DataViewManager);
                    else if (list is DataView)
                        dvals = getDoubleValuesDataView(list as DataView);
                }
            }
            // A DataTable or DataSet is not IEnumerable, so when such a source finds no column the
            // method returns null.
            if (dvals == null && itemSource is IEnumerable)
            {
                if (itemSource is System.Windows.Forms.BindingSource)
                    values = (itemSource as System.Windows.Forms.BindingSource).List;
                else
                    values = (IEnumerable)itemSource;
            }
            if (values != null)
            {
                if (values is DataViewManager)
                    dvals = getDoubleValuesDataViewManager(values as DataViewManager);
                else if (values is DataView)
                    dvals = getDoubleValuesDataView(values as DataView);
                else
                    dvals = getDoubleValuesIEnumerable(values, count);
            }
            return dvals;
        }

        /// <summary>
        /// Fills an array of length count, the caller's item count, from any enumerable. Returns
        /// null when count &lt;= 0 or when no item yields a value.
        /// </summary>
        private double[] getDoubleValuesIEnumerable(IEnumerable items, int count)
        {
            double[] dvals = (items == null || count <= 0 ? null : new double[count]);
            if (dvals == null) return null;

            // Starts at -1 because every write uses ++i, so the first item lands at index 0.
            int i = -1;

            // Get the data type of the first element which is not null
            DelegateHolder dh = null;
            object va = null;
            // Probe loop: it finds the first non-null item that has a non-null value. The getter
            // resolved for that item then serves every item, and the type of its value chooses the
            // conversion below.
            foreach (object o in items)
            {
                if (o == null) continue;
                Type oty = o.GetType();
                dh = getDelegate(oty);
                if (dh != null)
                {
                    va = dh.pi.GetValue(o, null);
                    if (va != null) break;
                    continue;
                }
                // dynamic handling
                if (o is IDynamicMetaObjectProvider mop)
                {
                    va = GetVaue(o, mop);
                    if (va != null) break;
                    continue;
                }

                va = DataUtils.GetValue(o, _binding);
                if (va != null)
                {
                    break;
                }
            }

            // If all the values are null, return with null
            if (va == null) return null;

            // No property was found by reflection, so each item goes through the dynamic binder or
            // DataUtils.GetValue, and null items become NaN.
            if (dh == null)
            {
                foreach (object o in items)
                {
                    double dval = Double.NaN;
                    if (o is IDynamicMetaObjectProvider mop)
                    {
                        dval = GetVaue(o, mop);
                    }
                    else if (o != null) dval = DataUtils.ToDouble(DataUtils.GetValue(o, _binding));
                    dvals[++i] = dval;
                }
            }
            else
            {
                if (dh.pgDouble != null)
                {
                    foreach (object o in items)
                        dvals[++i] = o == null ? Double.NaN : dh.pgDouble(o);
                }
                else if (dh.pgObject != null)
                {
                    // Dates become OLE Automation values: whole days since the OLE base date plus
                    // the time as a fraction, so noon adds 0.5.
                    if (va is DateTime)
                    {
                        foreach (object o in items)
                        {
                            object r = o == null ? null : dh.pgObject(o);
                            if (r != null)
                            {
                                double dd = ((DateTime)r).ToOADate();
                                dvals[++i] = dd;
                            }
                            else
                            {
                                dvals[++i] = Double.NaN;
                            }
                        }
                    }
                    else if (va is string)
                    {
                        foreach (object o in items)
                        {
                            object r = o == null ? null : dh.pgObject(o);
                            if (r != null)
                            {
                                double dval = Double.NaN;
                                Double.TryParse((string)va, out dval);
                            }
                            dvals[++i] = Double.NaN;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    // Reflection path. The index check stops writing once the array is full, so
                    // items past count are dropped.
                    foreach (object o in items)
                    {
                        va = o == null ? null : dh.pi.GetValue(o, null);
                        if (i < dvals.Length - 1)
                            dvals[++i] = DataUtils.ToDouble(va);
                    }
                }
            }

            return check(dvals);
        }
        /// <summary>
        /// Returns null when no element passes DataUtils.IsValid, so an array holding only invalid
        /// values is treated like an unbound one.
        /// </summary>
        private double[] check(double[] dvals)
        {
            bool has = false;
            foreach (var d in dvals)
            {
                if (DataUtils.IsValid(d))
                {
                    has = true;
                    break;
                }
            }
            if (!has)
                return null;
            return dvals;
        }

        /// <summary>
        /// Converts one column, found by name, into doubles. Returns null for an empty table or a
        /// missing column; a conversion failure on a row becomes NaN instead of stopping the read.
        /// </summary>
        private double[] getDoubleValuesDataTable(DataTable dt, string binding)
        {
            if (dt == null || dt.Rows.Count <= 0) return null;
            int count = dt.Rows.Count;

            double[] dvals = null;
            int k = dt.Columns.IndexOf(binding);
            if (k >= 0)
            {
                // Records the column type so that GetValueType reports it for table sources, which
                // never go through getDelegate.
                Type dtype = _lastType = dt.Columns[k].DataType;
                dvals = new double[count];
                int i = 0;

                if (dtype == typeof(double))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        double dval = Double.NaN;
                        try
                        {
                            // Unboxing a DBNull cell throws here, so null cells end up as NaN.
                            dval = (double)dr.ItemArray[k];
                        }
                        catch
                        {
                            dval = Double.NaN;
                        }
                        dvals[i++] = dval;
                    }
                }
                else if (dtype == typeof(DateTime))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        double dval = Double.NaN;
                        try
                        {
                            dval = ((DateTime)dr.ItemArray[k]).ToOADate();
                        }
                        catch
                        {
                            dval = Double.NaN;
                        }
                        dvals[i++] = dval;
                    }
                }
                else if (dtype == typeof(string))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        double dval = Double.NaN;
                        try
                        {
                            // Non-string cells such as DBNull keep the initial NaN. A failed parse
                            // sets dval to 0, so it is reset to NaN.
                            if (dr.ItemArray[k] is string && !Double.TryParse((string)dr.ItemArray[k], out dval))
                                dval = Double.NaN;
                        }
                        catch
                        {
                            dval = Double.NaN;
                        }
                        dvals[i++] = dval;
                    }
                }
                else
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        dvals[i++] = DataUtils.ToDouble(dr.ItemArray[k]);
                    }
                }
            }
            return dvals;
        }

        /// <summary>
        /// Finds the table named by a dotted binding and reads the binding's last segment as the
        /// column name, comparing names case-insensitively. For example, "Shop.Orders.Amount" needs
        /// DataSetName Shop, table Orders and column Amount, while "Orders.Amount" skips the data
        /// set name. "Amount" alone takes the only table, or else the first table that has that
        /// column. Bindings with more than three segments find no table and return null.
        /// </summary>
        private double[] getDoubleValuesDataSet(DataSet ds)
        {
            double[] dvals = null;
            string[] names = _binding.Split(new char[] { '.' });
            DataTable dt = null;
            bool ic = true;
            switch (names.Length)
            {
                case 3: // dataset.table.vale
                    if (String.Compare(names[0], ds.DataSetName, ic) == 0)
                    {
                        foreach (DataTable xdt in ds.Tables)
                        {
                            if (String.Compare(xdt.TableName, names[1], ic) == 0)
                            {
                                dt = xdt;
                                break;
                            }
                        }
                    }
                    break; ;
                case 2:  // table.value
                    foreach (DataTable xdt in ds.Tables)
                    {
                        if (String.Compare(xdt.TableName, names[0], ic) == 0)
                        {
                            dt = xdt;
                            break;
                        }
                    }
                    break;
                case 1:  //  value
                    if (ds.Tables.Count == 1)
                    {
                        dt = ds.Tables[0];
                    }
                    else
                    {
                        foreach (DataTable xdt in ds.Tables)
                        {
                            foreach (DataColumn dc in xdt.Columns)
                            {
                                if (String.Compare(dc.ColumnName, names[0], ic) == 0)
                                {
                                    dt = xdt;
                                    break;
                                }
                            }
                            if (dt != null)
                                break;
                        }
                    }
                    break;
            }

            if (dt != null)
            {
                dvals = getDoubleValuesDataTable(dt, names[names.Length - 1]);
            }
            return dvals;
        }

        /// <summary>
        /// ToTable copies the rows visible through the view, so the view's filter and sort apply.
        /// The full binding string is used as the column name.
        /// </summary>
        private double[] getDoubleValuesDataView(DataView dv)
        {
            return getDoubleValuesDataTable(dv.ToTable(), _binding);
        }
        /// <summary>
        /// Resolves through the manager's DataSet using the same dotted-path rules.
        /// </summary>
        private double[] getDoubleValuesDataViewManager(DataViewManager dvm)
        {
            return getDoubleValuesDataSet(dvm.DataSet);
        }
    }

    /// <summary>
    /// Caches, for each binding dimension, the values read from the items source and their data
    /// type. The caches fill lazily and are dropped by clearCache whenever a binding changes or
    /// ItemSource is assigned.
    /// </summary>
    internal class BoundSeriesArrays
    {
        string _binding;
        string _bindingX;
        object _itemsSource;

        IEnumerable _itemsEnumerable = null;
        string[] _bindingNames = null;
        double[][] _values = null;
        Type[] _dataType = null;

        int _knownLength = -1;        // the length is known or not, initially = -1, means not known

        public BoundSeriesArrays()
        {
        }
        public BoundSeriesArrays(string binding, string bindingX, object itemsSource)
        {
            _binding = binding;
            _bindingX = bindingX;
            _itemsSource = itemsSource;
        }

        /// <summary>
        /// Builds the dimension name list and empty per-dimension caches. It needs a source and a
        /// non-blank Binding; BindingX may be blank.
        /// </summary>
        private bool initBoundSeries()
        {
            if (_itemsSource == null ||
                String.IsNullOrWhiteSpace(_binding))
                return false;

            // reset the cached arrays when the Binding or ItemSource changes
            string bind = (String.IsNullOrWhiteSpace(_bindingX) ? "" : _bindingX) + "," + (String.IsNullOrWhiteSpace(_binding) ? "" : _binding);
            // The first two names then trade places, so the X name, which leads the combined
            // string, ends up at index 1 and the first Binding name becomes dimension 0.
            _bindingNames = DataUtils.SplitBindings(bind);
            // X property need swap the order.
            string s = _bindingNames[0];
            _bindingNames[0] = _bindingNames[1];
            _bindingNames[1] = s;
            _values = new double[_bindingNames.Length][];
            _dataType = new Type[_bindingNames.Length];
            return true;
        }

        /// <summary>
        /// Clears the caches only when the value actually changes. The ref parameter lets one
        /// helper serve both binding fields.
        /// </summary>
        private void setBinding(ref string binding, string value)
        {
            if (binding != value)
            {
                binding = value;
                clearCache();
            }
        }

        // corresponds to hte C1Chart.Binding property
        public string Binding
        {
            get { return _binding; }
            set { setBinding(ref _binding, value); }
        }

        // corresponding to the C1Chart.BindingX property
        public string BindingX
        {
            get { return _bindingX; }
            set { setBinding(ref _bindingX, value); }
        }

        // corresponds to the C1Chart.ItemsSource property
        public object ItemSource
        {
            get { return _itemsSource; }
            set
            {
                // Unlike the binding setters, assigning the same source again still clears the
                // caches, which forces the data to be read again.
                _itemsSource = value;
                clearCache();
            }
        }
        // returns number of bindings defined in the Binding property, which is also the number of
        //	the value arrays for the series.
        public int GetBindingCount()
        {
            // Builds the name list lazily and returns 0 when there is no source or no Binding.
            if (_bindingNames == null && !initBoundSeries())
            {
                return 0;
            }
            if (_bindingNames == null) return 0;
            return _bindingNames.Length;
        }

        // Returns the values for the given dimension, first build the cache if needed.
        public double[] GetValues(int dim)
        {
            // Returns null for an out-of-range dimension, a missing source or Binding, or a
            // dimension whose values could not be read.
            if (!buildCache(dim))
                return null;
            return _values[dim];
        }
        // Returns the data type for the given dimension, first build the cache if needed.
        public Type GetDataType(int dim)
        {
            if (!buildCache(dim))
                return null;
            return _dataType[dim];
        }

        // Return the data item count in the ItemSource, -1 means cannot foregone the count.
        public int GetCount()
        {
            return getCount();
        }

        // Returns the binding item name for the given item, first build the cache if needed.
        //	Return null if dim is out of range
        public string GetBinding(int dim, bool fieldOnly = false)
        {
            if (_bindingNames == null && !initBoundSeries())
                return null;

            if (dim < 0 || dim >= _bindingNames.Length) return null;
            string bindname = _bindingNames[dim];
            if (fieldOnly)
            {
                int p = bindname.LastIndexOf('.');
                if (p >= 0)
                {
                    bindname = bindname.Substring(p + 1);
                }
            }
            return bindname;
        }
        // Returns the binding item name for all the items, first build the cache if needed.
        public string[] GetBindings(bool fieldsOnly)
        {
            if (_bindingNames == null && !initBoundSeries())
                return null;
            // Returns a copy so callers cannot change the cached names. fieldsOnly keeps the part
            // after the last dot, so "Orders.Amount" gives "Amount".
            string[] names = _bindingNames.Clone() as string[];
            if (fieldsOnly)
            {
                for (int j = 0; j < names.Length; j++)
                {
                    string name = names[j];
                    int i = name.LastIndexOf('.');
                    if (i >= 0)
                    {
                        names[j] = name.Substring(i + 1);
                    }
                }
            }
            return names;
        }


        public void ResetAll()
        {
            _binding = _bindingX = null;
            _itemsSource = null;
            clearCache();
        }
        /// <summary>
        /// Drops every cache and reads every dimension again.
        /// </summary>
        public void RebuildAll()
        {
            clearCache();
            if (_values == null && !initBoundSeries())
                return;

            for (int i = 0; i < _bindingNames.Length; i++)
            {
                buildCache(i);
            }
        }

        void clearCache()
        {
            _values = null;
            _bindingNames = null;
            _dataType = null;

            _itemsEnumerable = null;
            _knownLength = -1;
        }

        /// <summary>
        /// A dimension is read once and kept after a successful read. A failed read leaves null, so
        /// the next call tries again.
        /// </summary>
        bool buildCache(int dim)
        {
            if (_values == null && !initBoundSeries())
                return false;

            if (dim < 0 || dim >= _bindingNames.Length) return false;

            if (_values[dim] == null)
                bindValues(dim);
            return true;
        }

        /// <summary>
        /// Counts the source once and keeps the result in _knownLength until clearCache. An
        /// ICollection gives its Count directly; other enumerables are walked starting from -1, so
        /// the increment before the loop yields 0 and three items give 3. A source that is not
        /// IEnumerable keeps -1.
        /// </summary>
        int getCount()
        {
            if (_itemsSource is IEnumerable)
            {
                _itemsEnumerable = (IEnumerable)_itemsSource;
            }

            if (_itemsEnumerable != null && (_knownLength < 0))
            {
                if (_itemsEnumerable is ICollection)
                    _knownLength = ((ICollection)_itemsEnumerable).Count;
                else
                {
                    _knownLength++;
                    foreach (object o in _itemsEnumerable)      // iterate to get count
                    {
                        _knownLength++;
                    }
                }
            }

            return _knownLength;
        }

        // populate the cache for values
        private bool bindValues(int dim)
        {
            // Empty names, such as one from a blank BindingX, are skipped and leave the dimension
            // null.
            string bi = _bindingNames[dim];
            if (bi.Length > 0)
            {
                // An empty enumerable fails early. Non-enumerable sources such as DataTable or
                // DataSet skip counting and keep _knownLength at -1, so ReflectedDoubles runs
                // without compiled getters.
                if (_itemsSource is IEnumerable && getCount() <= 0)
                    return false;

                ReflectedDoubles refdoubles = new ReflectedDoubles(_knownLength, bi);

                _values[dim] = refdoubles.GetDoubleValues(_itemsSource, _knownLength);
                _dataType[dim] = refdoubles.GetValueType();
                // String data yields no usable numbers, so the values are dropped while the type
                // stays available to GetDataType.
                if (_dataType[dim] == typeof(string)) _values[dim] = null;       // We are not interested in string values / but keep the type
            }
            return _values[dim] != null;            // if successfully bound, the array won't be empty
        }
    }
}
