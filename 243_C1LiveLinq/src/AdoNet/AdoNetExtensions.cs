using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Metadata;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.AdoNet
{
    /// <summary>
    /// Contains helper methods for working with indexed dataset.
    /// </summary>
    [Hint(typeof(AdoNetExtensions.AdoNetHintConverter))]
    public static class AdoNetExtensions
    {
        /// <summary>
        /// Identity keys in ExtendedProperties; being private object instances, they cannot clash
        /// with keys added by other code.
        /// </summary>
        internal static readonly object DataSetLoadingKey = new object();
        internal static readonly object DataTableIndexedKey = new object();
        /// <summary>
        /// Builds or retrieves an indexed data table for the <see cref="DataTable"/> provided.
        /// The indexed table is created once per DataTable and then reused.
        /// It follows the changes made to the source DataTable.
        /// </summary>
        /// <param name="table">The source DataTable.</param>
        /// <returns>The indexed table.</returns>
        public static IndexedDataTable<DataRow> AsIndexed(this DataTable table)
        {
            return AsIndexed<DataRow>(table);
        }
        /// <summary>
        /// Builds or retrieves an indexed data table for the <see cref="DataTable"/> provided.
        /// The indexed table is created once per DataTable and then reused.
        /// It follows the changes made to the source DataTable.
        /// </summary>
        /// <typeparam name="TRow">The expected type of row in the table.</typeparam>
        /// <param name="table">The source DataTable. It must contain rows of assignable type.</param>
        /// <returns>The indexed table.</returns>
        public static IndexedDataTable<TRow> AsIndexed<TRow>(this DataTable table)
            where TRow : DataRow
        {
            Argument.NotNull(table, "table");
            IndexedDataTable<TRow> result;
            // Caches one indexed table per DataTable, so every call for the same table shares its
            // indexes and listeners.
            if (table.ExtendedProperties.ContainsKey(DataTableIndexedKey))
            {
                // The cast throws if the table was first indexed with a different row type.
                result = (IndexedDataTable<TRow>)table.ExtendedProperties[DataTableIndexedKey];
            }
            else
            {
                result = new IndexedDataTable<TRow>(new DataView(table));
                table.ExtendedProperties.Add(DataTableIndexedKey, result);
            }
            return result;
        }
        /// <summary>
        /// Builds or retrieves an indexed data table for the typed table provided.
        /// The indexed table is created once per table and then reused.
        /// It follows the changes made to the source table.
        /// </summary>
        /// <typeparam name="TRow">The type of row in the table.</typeparam>
        /// <param name="table">The source typed table.</param>
        /// <returns>The indexed table.</returns>
        public static IndexedDataTable<TRow> AsIndexed<TRow>(this TypedTableBase<TRow> table)
            where TRow : DataRow
        {
            return AsIndexed<TRow>((DataTable)table);
        }
        /// <summary>
        /// Builds a live view over the indexed data table
        /// returned by the <see cref="AsIndexed(DataTable)"/> method.
        /// Use this method when you don't need strong typing of the rows,
        /// because the row type is <see cref="System.Data.DataRow"/>.
        /// </summary>
        /// <param name="table">The DataTable to get a view for.</param>
        /// <returns>The view over the indexed table.</returns>
        /// <seealso cref="AsIndexed(DataTable)"/>
        public static View<DataRow> AsLive(this DataTable table)
        {
            return AsLive<DataRow>(table);
        }
        /// <summary>
        /// Builds a live view over the indexed data table
        /// returned by the <see cref="AsIndexed{TRow}(DataTable)"/> method.
        /// </summary>
        /// <typeparam name="TRow">The expected row type in the indexed table.</typeparam>
        /// <param name="table">The DataTable to get a view for.</param>
        /// <returns>The view over the indexed table.</returns>
        /// <seealso cref="AsIndexed{TRow}(DataTable)"/>
        public static View<TRow> AsLive<TRow>(this DataTable table)
            where TRow : DataRow
        {
            // The cast picks the IObservableSource AsLive overload rather than the DataTable
            // extension itself, which would recurse.
            return ((IObservableSource<TRow>)table.AsIndexed<TRow>()).AsLive();
        }
        /// <summary>
        /// Builds a live view over the indexed data table
        /// returned by the <see cref="AsIndexed{TRow}(TypedTableBase{TRow})"/> method.
        /// </summary>
        /// <typeparam name="TRow">The type of row in the typed table.</typeparam>
        /// <param name="table">The typed table to get a view for.</param>
        /// <returns>The view over the indexed table.</returns>
        /// <seealso cref="AsIndexed{TRow}(TypedTableBase{TRow})"/>
        public static View<TRow> AsLive<TRow>(this TypedTableBase<TRow> table)
            where TRow : DataRow
        {
            return AsLive<TRow>((DataTable)table);
        }
        /// <summary>
        /// Provides a hint to the live query engine that the value in the specified column
        /// is (or should be) indexed. The method is meant to be used inside queries only;
        /// calling it directly throws an exception.
        /// </summary>
        /// <typeparam name="T">The type of value to read.</typeparam>
        /// <param name="row">The row to read the value from.</param>
        /// <param name="columnIndex">The index of the column to fetch.</param>
        public static T IndexedField<T>(this DataRow row, int columnIndex)
        {
            // This method only marks a column inside a query expression; the hint converter
            // rewrites the call before it runs.
            throw Hints.CalledException(MethodBase.GetCurrentMethod());
        }
        /// <summary>
        /// Provides a hint to the live query engine that the value in the specified column
        /// is (or should be) indexed. The method is meant to be used inside queries only;
        /// calling it directly throws an exception.
        /// </summary>
        /// <typeparam name="T">The type of value to read.</typeparam>
        /// <param name="row">The row to read the value from.</param>
        /// <param name="column">The column to fetch.</param>
        public static T IndexedField<T>(this DataRow row, DataColumn column)
        {
            throw Hints.CalledException(MethodBase.GetCurrentMethod());
        }
        /// <summary>
        /// Provides a hint to the live query engine that the value in the specified column
        /// is (or should be) indexed. The method is meant to be used inside queries only;
        /// calling it directly throws an exception.
        /// </summary>
        /// <typeparam name="T">The type of value to read.</typeparam>
        /// <param name="row">The row to read the value from.</param>
        /// <param name="columnName">The name of the column to fetch.</param>
        public static T IndexedField<T>(this DataRow row, string columnName)
        {
            throw Hints.CalledException(MethodBase.GetCurrentMethod());
        }
        /// <summary>
        /// Provides a hint to the live query engine that the value in the specified column
        /// is (or should be) indexed. The method is meant to be used inside queries only;
        /// calling it directly throws an exception.
        /// </summary>
        /// <typeparam name="T">The type of value to read.</typeparam>
        /// <param name="row">The row to read the value from.</param>
        /// <param name="columnIndex">The index of the column to fetch.</param>
        /// <param name="action">The alternative index creation strategy.</param>
        public static T IndexedField<T>(this DataRow row, int columnIndex, IndexingHintAction action)
        {
            throw Hints.CalledException(MethodBase.GetCurrentMethod());
        }
        /// <summary>
        /// Provides a hint to the live query engine that the value in the specified column
        /// is (or should be) indexed. The method is meant to be used inside queries only;
        /// calling it directly throws an exception.
        /// </summary>
        /// <typeparam name="T">The type of value to read.</typeparam>
        /// <param name="row">The row to read the value from.</param>
        /// <param name="column">The column to fetch.</param>
        /// <param name="action">The alternative index creation strategy.</param>
        public static T IndexedField<T>(this DataRow row, DataColumn column, IndexingHintAction action)
        {
            throw Hints.CalledException(MethodBase.GetCurrentMethod());
        }
        /// <summary>
        /// Provides a hint to the live query engine that the value in the specified column
        /// is (or should be) indexed. The method is meant to be used inside queries only;
        /// calling it directly throws an exception.
        /// </summary>
        /// <typeparam name="T">The type of value to read.</typeparam>
        /// <param name="row">The row to read the value from.</param>
        /// <param name="columnName">The name of the column to fetch.</param>
        /// <param name="action">The alternative index creation strategy.</param>
        public static T IndexedField<T>(this DataRow row, string columnName, IndexingHintAction action)
        {
            throw Hints.CalledException(MethodBase.GetCurrentMethod());
        }
        /// <summary>
        /// Only tables that already have an indexed table are affected; tables indexed later during
        /// a batch are not suspended.
        /// </summary>
        private static void ManageUpdate(this DataSet dataSet, bool begin)
        {
            foreach (DataTable table in dataSet.Tables)
            {
                if (table.ExtendedProperties.Contains(DataTableIndexedKey))
                {
                    var indexedTable = table.ExtendedProperties[DataTableIndexedKey] as IIndexedDataTable;
                    if (begin)
                        indexedTable.BeginUpdate();
                    else
                        indexedTable.EndUpdate();
                }
            }
        }
        /// <summary>
        /// Suspends notifications of the indexed tables of the set while updating the tables.
        /// It is used to improve the efficiency of operation.
        /// </summary>
        /// <param name="dataSet">The dataset that is being updated.</param>
        /// <remarks>
        /// Indexed tables that follow the dataset receive a notification for each changed row.
        /// By using the method, you can suspend their notifications until all rows are filled in.
        /// <para>Call <see cref="EndUpdate"/> method to resume suspended notifications.</para>
        /// <para>The methods can be nested.</para>
        /// </remarks>
        public static void BeginUpdate(this DataSet dataSet)
        {
            Argument.NotNull(dataSet, "dataSet");
            // The nesting depth is kept in the data set's ExtendedProperties, so it is shared by
            // every caller using this data set.
            int loadingLevel = 0;
            if (dataSet.ExtendedProperties.ContainsKey(DataSetLoadingKey))
                loadingLevel = (int)dataSet.ExtendedProperties[DataSetLoadingKey];

            // Only the outermost call suspends the tables; nested calls only raise the depth. For
            // example, two Begin calls give depth 2, and the tables are suspended once.
            if (loadingLevel == 0)
                dataSet.ManageUpdate(begin: true);

            dataSet.ExtendedProperties[DataSetLoadingKey] = ++loadingLevel;
        }
        /// <summary>
        /// Resumes notifications of the indexed tables of the set after updating the tables.
        /// </summary>
        /// <param name="dataSet">The dataset that is being updated.</param>
        /// <remarks>
        /// Notifications are resumed when the outermost call is ended.
        /// <para>Call <see cref="BeginUpdate"/> method to suspend notifications.</para>
        /// <para>The methods can be nested.</para>
        /// </remarks>
        public static void EndUpdate(this DataSet dataSet)
        {
            Argument.NotNull(dataSet, "dataSet");
            int loadingLevel = 0;
            if (dataSet.ExtendedProperties.ContainsKey(DataSetLoadingKey))
                loadingLevel = (int)dataSet.ExtendedProperties[DataSetLoadingKey];

            // An unmatched EndUpdate is ignored rather than driving the depth below zero.
            if (loadingLevel == 0)
                return;

            dataSet.ExtendedProperties[DataSetLoadingKey] = --loadingLevel;

            // Tables resume only when the depth returns to zero, which is also when their
            // collected changes are processed.
            if (loadingLevel == 0)
                dataSet.ManageUpdate(begin: false);
        }
        /// <summary>
        /// Converts indexed field hints into regular field access for the live query engine.
        /// </summary>
        [DoNotObfuscate]
        internal sealed class AdoNetHintConverter:HintConverterBase
        {
            /// <summary>
            /// Maps the type of the column argument (int, string or DataColumn) to the matching
            /// two-argument DataRowExtensions.Field overload.
            /// </summary>
            private static readonly Dictionary<Type, MethodInfo> _fieldMethods =
                typeof(DataRowExtensions).GetMember("Field").OfType<MethodInfo>()
                .Where(m => m.GetParameters().Length == 2).ToDictionary(m => m.GetParameters()[1].ParameterType);

            /// <summary>
            /// Maps the column argument type to the IndexedField overload that takes an
            /// IndexingHintAction.
            /// </summary>
            private static readonly Dictionary<Type, MethodInfo> _fullIndexedMethods =
                typeof(AdoNetExtensions).GetMember("IndexedField").OfType<MethodInfo>()
                .Where(m => m.GetParameters().Length == 3).ToDictionary(m => m.GetParameters()[1].ParameterType);

            public override IndexingHint Convert(ref Expression expression)
            {
                var call = expression as MethodCallExpression;
                // Keeps the generic value type of the hinted call, so the row.Field call returns
                // the same type.
                var method = _fieldMethods[call.Arguments[1].Type].MakeGenericMethod(call.Method.GetGenericArguments());
                expression = Expression.Call(null, method, call.Arguments[0], call.Arguments[1]);
                // The third argument is taken to be the IndexingHintAction, which is evaluated to
                // pick the hint.
                return call.Arguments[2].Eval<IndexingHintAction>().ToIndexingHint();
            }

            protected override Expression FixVariableSettingCore(Expression expression)
            {
                var call = expression as MethodCallExpression;
                var indexedMethod = _fullIndexedMethods[call.Arguments[1].Type];
                return FixVariableSettingHelper(call, indexedMethod);
            }
        }
    }
}
