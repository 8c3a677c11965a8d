/*
 * Exposes the rows of a DataEngine query result as a bindable, sortable and filterable collection
 * of generated wrapper objects. The constructor runs the base query, and UpdateCollection reads
 * the result's property descriptors, builds a wrapper type once with Reflection.Emit, and
 * allocates an empty slot array sized to the row count. The indexer fills slots lazily by wrapping
 * the raw row. FilterAsync turns supported filter expressions into DataEngine conditions, runs a
 * new workspace query, and keeps any previous sort. SortAsync sorts the current list in place.
 * Both reset the slots, and Dispose clears every filter query's files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using System.Threading.Tasks;
using C1.DataCollection;

namespace C1.DataEngine
{
    /// <summary>
    /// Collection that enables binding on query results data.
    /// </summary>
    /// <remarks>
    /// <para>Query results are stored into a file using the API of C1.DataEngine library.</para>
    /// <para>This collection can be used to navigate and filter the queried content.</para>
    /// </remarks>
    public class C1DataEngineCollection : C1DataCollectionBase<object>, ISupportFiltering, ISupportSorting, IDisposable
    {
        /// <summary>
        /// Name of the generated field that holds the raw row; CreateItemType defines it and
        /// CreateItem fills it by this same name.
        /// </summary>
        private static string ITEM_WRAPPER_ITEM_FIELD = "__item";

        public C1DataEngineCollection(Workspace workspace, ExpandoObject baseQuery)
        {
            // Input and output files are kept; Dispose later clears the output and temp files of
            // each query recorded in _queryResults, then the tables and in-memory data.
            workspace.KeepFiles = KeepFileType.InputAndOutput;
            Workspace = workspace;
            BaseQuery = baseQuery;

            // BaseQuery is read dynamically and must expose a Query member whose Execute returns
            // an IDataList; otherwise the cast yields null and UpdateCollection fails on its first
            // call.
            _currentList = ((dynamic)baseQuery).Query.Execute() as IDataList;
            UpdateCollection();
        }

        public void Dispose()
        {
            // Only queries created by FilterAsync are listed here, so the base query's own output
            // is not cleared per name, only by the final TablesAndInMemory clear.
            _queryResults.ForEach(name =>
            {
                Workspace.Clear(name, ClearFileType.OutputAndTempFiles);
            });
            Workspace.Clear(ClearFileType.TablesAndInMemory);
        }

        /// <summary>
        /// Gets the DataEngine workspace of the query results
        /// </summary>
        public Workspace Workspace { get; private set; }

        /// <summary>
        /// Gets the query of current collection content
        /// </summary>
        public ExpandoObject BaseQuery { get; private set; }

        /// <summary>
        /// Returns the <see cref="Type"/> associated with this collection's content.
        /// </summary>
        public override Type GetItemType()
        {
            return _itemType;
        }

        /// <summary>
        /// Returns the item stored at the given position in the collection.
        /// </summary>
        public override object this[int index]
        {
            get
            {
                // Slots start as null after each UpdateCollection, so the first read of an index
                // wraps the raw row and caches the wrapper; sorting or filtering discards the
                // cache.
                var obj = base[index];
                if (obj == null)
                {
                    obj = CreateItem(_itemType, ItemProperties, _currentList.GetItem(index));
                    InternalList[index] = obj;
                }

                return obj;
            }
        }

        /// <summary>
        /// Gets the internal data structure used for storing the C1DataEngine query results.
        /// </summary>
        protected new object[] InternalList
        {
            // UpdateCollection always assigns an object array to the base list, so this cast lets
            // the indexer write cached wrappers by position.
            get { return base.InternalList as object[]; }
        }

        /// <summary>
        /// Gets the filter expression
        /// </summary>
        public FilterExpression FilterExpression { get; private set; }

        /// <summary>
        /// Raise when the filtering has changed
        /// </summary>
        public event EventHandler FilterChanged;

        /// <summary>
        /// Determines whether this collection can apply filtering using the specified filter expression
        /// </summary>
        /// <param name="filterExpression">Definition of a filtering expression to be checked</param>
        /// <returns>
        ///   <c>true</c> if this collection can be filtered using the specified filter expression; otherwise, <c>false</c>.
        /// </returns>
        public bool CanFilter(FilterExpression filterExpression)
        {
            // Accepted shapes: null (no filter), one operation, an And of operations only, or an
            // Or of operations on one path. For example, Price > 10 And Qty < 5 is accepted; Price
            // = 1 Or Qty = 2 is rejected; an And nested inside an And is rejected.
            filterExpression = filterExpression?.Reduce();

            if (filterExpression != null &&
                !(filterExpression is FilterOperationExpression) &&
                (!(filterExpression is FilterNaryExpression c) ||
                    c.FilterCombination != FilterCombination.And ||
                    !c.Expressions.All(e => e is FilterOperationExpression)))
            {
                // An Or is only turned into a single column condition chain by
                // GetConditionFromExpression, so every operand must target the same path.
                if (filterExpression is FilterNaryExpression d && d.FilterCombination == FilterCombination.Or)
                {
                    if (d.Expressions.All(e => e is FilterOperationExpression))
                    {
                        // An empty Or passes the All check but has zero distinct paths, so it is
                        // rejected.
                        return d.Expressions.Cast<FilterOperationExpression>().Select(e => e.FilterPath).Distinct().Count() == 1;
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asynchronously applies a filter to the collection using the specified filter expression.
        /// </summary>
        /// <param name="filterExpression">Definition of a filtering expression to be applied</param>
        /// <param name="cancellationToken">Used to cancel the async operation.</param>
        /// <returns>the async operation's <see cref="Task"/>.</returns>
        public Task FilterAsync(FilterExpression filterExpression, CancellationToken cancellationToken = default(CancellationToken))
        {
            filterExpression = filterExpression?.Reduce();
            if (!CanFilter(filterExpression))
            {
                throw new NotSupportedException("The specified filter expression is not supported by this collection");
            }

            // The list returned by Execute carries no sort, so the current sort is saved here and
            // reapplied to the new list below.
            var oldProp = _currentList.SortProperty;
            var oldDir = _currentList.SortDirection;

            // A null filter, or an And whose operands produce no column condition, yields null and
            // restores the base query's content.
            var cond = GetConditionFromExpression(filterExpression);

            if (cond != null)
            {
                // Each filter creates a new workspace query; its name is recorded so Dispose can
                // clear its files.
                dynamic queried = Workspace.query(new { p = "*", c = cond });
                _currentList = queried.Query.Execute();
                _queryResults.Add(queried.Query.Name);
                UpdateCollection();
            }
            else
            {
                _currentList = ((dynamic)BaseQuery).Query.Execute();
                UpdateCollection();
            }

            if (oldProp != null)
            {
                _currentList.ApplySort(oldProp, oldDir);
            }

            FilterExpression = filterExpression;
            // Reset makes bound views re-read count and items, since every slot was discarded by
            // UpdateCollection; FilterChanged is raised after it.
            OnCollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            FilterChanged?.Invoke(this, new EventArgs());

            // All work is done synchronously, so the task is already complete and the cancellation
            // token is not consulted.
            return Task.FromResult<bool>(true);
        }

        private object GetConditionFromExpression(FilterExpression filterExpression)
        {
            switch (filterExpression)
            {
                // Operands are joined with +, the first one being wrapped in a new Condition. For
                // Price > 10 And Qty < 5 this gives new Condition(Price.Gt(10)) + Qty.Lt(5).
                // Operands that produce no ColumnCondition are skipped, and if none remain the
                // result is null.
                case FilterNaryExpression filterNaryExpression when filterNaryExpression.FilterCombination == FilterCombination.And:
                    Condition condition = null;

                    foreach (var exp in filterNaryExpression.Expressions)
                    {
                        if (GetConditionFromExpression(exp) is ColumnCondition cond)
                        {
                            condition = condition != null ? condition + cond : new Condition(cond);
                        }
                    }
                    return condition;

                case FilterNaryExpression filterNaryOrExpression when filterNaryOrExpression.FilterCombination == FilterCombination.Or:

                    ColumnCondition columnCondition = null;
                    // CanFilter has already required every operand to be an operation on the same
                    // path, so the column is looked up once from the first operand.
                    var expressions = filterNaryOrExpression.Expressions.Cast<FilterOperationExpression>();

                    // BaseQuery doubles as a dictionary from column name to Column; a path that is
                    // not a key throws KeyNotFoundException, and a value that is not a Column
                    // gives null.
                    var column = ((IDictionary<string, object>)BaseQuery)[expressions.First().FilterPath] as Column;

                    foreach (var expression in expressions)
                    {
                        if (columnCondition == null)
                        {
                            // For Price = 1 Or Price = 5 the chain becomes Price.Eq(1), then Eq(5)
                            // applied after Or(), on that result.
                            columnCondition = GetCondition(expression, column);
                        }
                        else
                        {
                            // Later operands are chained onto the condition built so far, after
                            // an Or, rather than onto the column.
                            columnCondition = GetCondition(expression, columnCondition.Or());
                        }
                    }

                    return columnCondition;

                case FilterOperationExpression operationExpression:
                    var path = ((IDictionary<string, object>)BaseQuery)[operationExpression.FilterPath] as Column;
                    return GetCondition(operationExpression, path);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps a single operation onto the Column's condition methods; the text variants use the
        /// same Eq and Ne as the plain ones. An unsupported operation returns null, which an And
        /// skips and which otherwise means no filter.
        /// </summary>
        private static ColumnCondition GetCondition(FilterOperationExpression op, Column column)
        {
            switch (op.FilterOperation)
            {
                case FilterOperation.Equal:
                    return column.Eq(op.Value);
                case FilterOperation.NotEqual:
                    return column.Ne(op.Value);
                case FilterOperation.GreaterThan:
                    return column.Gt(op.Value);
                case FilterOperation.GreaterThanOrEqual:
                    return column.Gte(op.Value);
                case FilterOperation.LessThan:
                    return column.Lt(op.Value);
                case FilterOperation.LessThanOrEqual:
                    return column.Lte(op.Value);
                case FilterOperation.EqualText:
                    return column.Eq(op.Value);
                case FilterOperation.NotEqualText:
                    return column.Ne(op.Value);
                case FilterOperation.Contains:
                    return column.Cnt(op.Value);
                case FilterOperation.StartsWith:
                    return column.Bw(op.Value);
                case FilterOperation.EndsWith:
                    return column.Ew(op.Value);
                // For values [A, B, C] the result is column.Eq(A).Or().Eq(B).Or().Eq(C); an empty
                // sequence returns null, and a non-enumerable Value throws in the foreach.
                case FilterOperation.IsOneOf:
                    ColumnCondition cond = null;
                    foreach (var obj in op.Value as IEnumerable)
                    {
                        if (cond != null)
                        {
                            cond = cond.Or().Eq(obj);
                        }
                        else
                        {
                            cond = column.Eq(obj);
                        }
                    }
                    return cond;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Overload used to continue an existing chain in an Or expression; the same operation
        /// mapping is applied to the given condition instead of to a Column.
        /// </summary>
        private static ColumnCondition GetCondition(FilterOperationExpression op, ColumnCondition columnCondition)
        {
            switch (op.FilterOperation)
            {
                case FilterOperation.Equal:
                    return columnCondition.Eq(op.Value);
                case FilterOperation.NotEqual:
                    return columnCondition.Ne(op.Value);
                case FilterOperation.GreaterThan:
                    return columnCondition.Gt(op.Value);
                case FilterOperation.GreaterThanOrEqual:
                    return columnCondition.Gte(op.Value);
                case FilterOperation.LessThan:
                    return columnCondition.Lt(op.Value);
                case FilterOperation.LessThanOrEqual:
                    return columnCondition.Lte(op.Value);
                case FilterOperation.EqualText:
                    return columnCondition.Eq(op.Value);
                case FilterOperation.NotEqualText:
                    return columnCondition.Ne(op.Value);
                case FilterOperation.Contains:
                    return columnCondition.Cnt(op.Value);
                case FilterOperation.StartsWith:
                    return columnCondition.Bw(op.Value);
                case FilterOperation.EndsWith:
                    return columnCondition.Ew(op.Value);
                case FilterOperation.IsOneOf:
                    // The given condition is the starting point here, so every value, including
                    // the first, is appended with Or().Eq.
                    var cond = columnCondition;
                    foreach (var obj in op.Value as IEnumerable)
                    {
                        cond = cond.Or().Eq(obj);
                    }
                    return cond;
                default:
                    return null;
            }
        }

        private void UpdateCollection()
        {
            // Descriptors are refreshed from each new list, but the wrapper type is only built on
            // the first call, so later results must expose the same property names; CreateItem
            // looks up a generated field per descriptor name.
            ItemProperties = _currentList.GetItemProperties(null);

            if (_itemType == null)
            {
                _itemType = CreateItemType(ItemProperties);
            }

            // A fresh array of nulls, one per row, drops all cached wrappers; the indexer then
            // rewraps rows from the current list on demand.
            base.InternalList = new object[_currentList.Count];
        }

        /// <summary>
        /// Raise when the sorting has changed
        /// </summary>
        public event EventHandler SortChanged;

        /// <summary>
        /// Names of the queries created by FilterAsync, kept for Dispose.
        /// </summary>
        private List<string> _queryResults = new List<string>();

        private IDataList _currentList;
        /// <summary>
        /// Descriptors of the current list's rows, read by CreateItem and by SortAsync when looking
        /// up the sort property.
        /// </summary>
        private PropertyDescriptorCollection ItemProperties;
        /// <summary>
        /// Generated wrapper type, created once and reused for every later list.
        /// </summary>
        private Type _itemType;

        /// <summary>
        /// Gets the sort descriptions.
        /// </summary>
        public IReadOnlyList<SortDescription> SortDescriptions
        {
            get
            {
                // The underlying list holds at most one sort property, so the result has zero or
                // one entry.
                if (_currentList.SortProperty == null)
                {
                    return new SortDescription[0];
                }

                return new SortDescription[1] { new SortDescription(_currentList.SortProperty.Name, _currentList.SortDirection == ListSortDirection.Ascending ? SortDirection.Ascending : SortDirection.Descending) };

            }
        }

        /// <summary>
        /// Determines whether this collection can be sorted using the specified sortDescriptions with respect to the current sort descriptions.
        /// </summary>
        /// <param name="sortDescriptions">The sort descriptions.</param>
        /// <returns></returns>
        public bool CanSort(params SortDescription[] sortDescriptions)
        {
            if (_currentList.SupportsSorting)
            {
                // Only one sort level is supported; an empty array passes, since its length is 0,
                // and SortAsync treats it as removing the sort.
                if (sortDescriptions == null)
                {
                    return false;
                }

                return sortDescriptions.Length <= 1;
            }
            return false;
        }

        /// <summary>
        /// Asynchronously sorts the collection using the specified sort descriptions.
        /// </summary>
        /// <param name="sortDescriptions">The sort descriptions.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only the first description is used; a null or empty array removes the sort.
            var sortDescriptor = sortDescriptions?.FirstOrDefault();
            if (sortDescriptor != null)
            {
                // The sort property is matched by name against the row descriptors, falling back
                // to the generated type's properties if no descriptors are loaded yet.
                var prop = (ItemProperties ?? TypeDescriptor.GetProperties(GetItemType())).Cast<PropertyDescriptor>().FirstOrDefault(pd => pd.Name == sortDescriptor.SortPath);
                _currentList.ApplySort(prop, sortDescriptor.Direction == SortDirection.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
            }
            else
            {
                _currentList.RemoveSort();
            }

            // The list is reordered in place, so the cached wrappers no longer match their
            // positions and are discarded here.
            UpdateCollection();

            SortChanged?.Invoke(this, new EventArgs());
            return Task.FromResult<bool>(true);
        }

        /// <summary>
        /// Emits a public type in a run-only dynamic assembly. It has an object field holding the
        /// raw row and, per descriptor, a PropertyDescriptor field named with a leading underscore
        /// plus a property of the same name. For a descriptor Price this gives field _Price and
        /// property Price, typed by MakeNullableType applied to the descriptor's type.
        /// </summary>
        private static Type CreateItemType(PropertyDescriptorCollection properties)
        {
            string assemblyName = "DynamicAssembly";
            var an = new AssemblyName(assemblyName);
            var typeBuilder = AssemblyBuilder.DefineDynamicAssembly(an, AssemblyBuilderAccess.Run).DefineDynamicModule(an.Name + ".dll").DefineType("MyDynamicType", TypeAttributes.Public);
            var itemFieldBuilder = typeBuilder.DefineField(ITEM_WRAPPER_ITEM_FIELD, typeof(object), FieldAttributes.Public); // object reference used to get value per property descriptor
            foreach (PropertyDescriptor prop in properties)
            {
                var itemType = prop.PropertyType.MakeNullableType();
                var propertyName = prop.Name; // property name
                CreateProperty(typeBuilder, itemFieldBuilder, propertyName, itemType);
            }

            // Finalizing the builder produces the runtime type that UpdateCollection caches for
            // the collection's lifetime.
            return typeBuilder.CreateTypeInfo();
        }

        /// <summary>
        /// The getter pushes the descriptor field, then the row field, and calls
        /// GetPropertyDescriptorValue&lt;T&gt;. The setter pushes the same two fields plus the
        /// incoming value and calls SetPropertyDescriptorValue&lt;T&gt;. So every property read or
        /// write goes through the descriptor against the wrapped row.
        /// </summary>
        private static void CreateProperty(TypeBuilder tb, FieldBuilder itemFieldBuilder, string propertyName, Type propertyType)
        {
            var fieldBuilder = tb.DefineField("_" + propertyName, typeof(PropertyDescriptor), FieldAttributes.Public);

            var propertyBuilder = tb.DefineProperty(propertyName, PropertyAttributes.HasDefault, propertyType, null);
            var getPropMthdBldr = tb.DefineMethod("get_" + propertyName, MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.SpecialName, propertyType, Type.EmptyTypes);
            var getIl = getPropMthdBldr.GetILGenerator();

            getIl.Emit(OpCodes.Ldarg_0);
            getIl.Emit(OpCodes.Ldfld, fieldBuilder);      // push the property descriptor onto the stack
            getIl.Emit(OpCodes.Ldarg_0);
            getIl.Emit(OpCodes.Ldfld, itemFieldBuilder); // push the item onto the stack
            // The helper is found by name at runtime and must stay public and static; renaming it
            // makes GetMethod return null and type creation fail.
            getIl.Emit(OpCodes.Call, typeof(C1DataEngineCollection).GetMethod("GetPropertyDescriptorValue").MakeGenericMethod(propertyType));
            getIl.Emit(OpCodes.Ret);

            var setPropMthdBldr = tb.DefineMethod("set_" + propertyName, MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.SpecialName, null, new Type[] { propertyType });
            var setIl = setPropMthdBldr.GetILGenerator();

            setIl.Emit(OpCodes.Ldarg_0);
            setIl.Emit(OpCodes.Ldfld, fieldBuilder);      // push the property descriptor onto the stack
            setIl.Emit(OpCodes.Ldarg_0);
            setIl.Emit(OpCodes.Ldfld, itemFieldBuilder); // push the item onto the stack
            setIl.Emit(OpCodes.Ldarg_1);
            setIl.Emit(OpCodes.Call, typeof(C1DataEngineCollection).GetMethod("SetPropertyDescriptorValue").MakeGenericMethod(propertyType));
            setIl.Emit(OpCodes.Ret);

            propertyBuilder.SetGetMethod(getPropMthdBldr);
            propertyBuilder.SetSetMethod(setPropMthdBldr);
        }

        /// <summary>
        /// Creates a wrapper instance, stores the raw row in the row field, then stores each
        /// descriptor in its matching underscore field so the generated accessors can use it.
        /// </summary>
        private static object CreateItem(Type type, PropertyDescriptorCollection propertiesDescriptors, object o)
        {
            var t = type.New();
            type.GetField(ITEM_WRAPPER_ITEM_FIELD).SetValue(t, o);

            for (var i = 0; i < propertiesDescriptors.Count; i++)
            {
                var item = propertiesDescriptors[i];
                type.GetField("_" + item.Name).SetValue(t, item);
            }
            return t;
        }

        /// <summary>
        /// Used by dynamically generated properties to get values from the wrapped value using the wrapper's field/property descriptor
        /// </summary>
        public static T GetPropertyDescriptorValue<T>(PropertyDescriptor propertyDescriptor, object item)
        {
            // A DBNull value becomes default(T), which is null for nullable or reference property
            // types; any other value is cast to T and throws InvalidCastException on a mismatch.
            var v = propertyDescriptor.GetValue(item);
            if (v == DBNull.Value)
            {
                return default(T);
            }
            return (T)v;
        }

        /// <summary>
        /// Used by dynamically generated properties to set values to the wrapped value using the wrapper's field/property descriptor
        /// </summary>
        public static void SetPropertyDescriptorValue<T>(PropertyDescriptor propertyDescriptor, object item, T value)
        {
            // Writes go straight through the descriptor onto the wrapped row object.
            propertyDescriptor.SetValue(item, value);
        }
    }
}
