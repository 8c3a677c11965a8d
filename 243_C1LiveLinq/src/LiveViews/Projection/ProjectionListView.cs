/*
 * Keeps a projected list: one result row per source row, held in an event-raising row list in view
 * order. Source change logs are replayed one change at a time. With Preserved order, the source
 * ordinal places and locates each result row. Otherwise new rows are appended and existing rows
 * are found by scanning for their source row. Initialize creates the list and, for Preserved
 * order, requires and turns on item ordinals in the source. Dropping the order turns the view into
 * a set-based projection with a cloned transformation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.DataStructures;

namespace C1.LiveLinq.LiveViews.Projection
{
    internal class ProjectionListView<TSource, TResult> : ProjectionView<TSource, TResult>
    {
        private readonly ViewOrder _order;
        private static readonly bool Tracing = Trace.IsEnabledFor(typeof(ProjectionListView<,>));

        /// <summary>
        /// Holds the result rows in view order. The list reports its changes through the OnChanged
        /// callback given in Initialize.
        /// </summary>
        private RowListWithEvents<UnaryRow<TSource, TResult>, TResult> _rows;

        public override ViewOrder Order
        {
            get
            {
                return _order;
            }
        }

        internal override ViewImpl<TResult> DestroyOrder()
        {
            // The transformation is cloned because the ProjectionView constructor makes the new
            // view its Owner, and this view still owns the current one.
            return new ProjectionSetView<TSource, TResult>(ViewArgs.DestroyOrder(), _transformation.Clone());
        }

        public override ViewType Type
        {
            get
            {
                return ViewType.List;
            }
        }

        /// <summary>
        /// Runs inside the constructor's base call, before _order is assigned, so the order must
        /// come in as a parameter.
        /// </summary>
        internal static UnaryViewArguments<TSource> ConvertSourceForList(
            UnaryViewArguments<TSource> args,
            ViewOrder order
        )
        {
            // When the order is NotPreserved, the source arguments drop their order, so the source does
            // not have to keep its ordering.
            if (order == ViewOrder.NotPreserved)
            {
                args = args.DestroyOrder();
            }
            return args;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectionListView{TSource, TResult}"/> class.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="transformation">Optional projection delegate.</param>
        /// <param name="order">The order.</param>
        public ProjectionListView(
            UnaryViewArguments<TSource> args,
            UnaryTransformation<TSource, TResult> transformation,
            ViewOrder order
        )
            : base(
                ConvertSourceForList(args, order),
                transformation
            )
        {
            _order = order;
        }

        protected override void Initialize()
        {
            // Created here, not in the constructor, so nothing can use _rows before Initialize
            // runs.
            _rows = new RowListWithEvents<UnaryRow<TSource, TResult>, TResult>(OnChanged, Source.View.Count)
                {
                    MayContainDuplicates = true,
                };
            // Preserved order depends on the ordinals carried by source changes. If the source
            // cannot provide them, initialization fails immediately; if it can, they are switched
            // on.
            if (Order == ViewOrder.Preserved)
            {
                if (!Source.View.SupportsItemOrdinals)
                {
                    throw new InvalidOperationException(EMLiveViews.View_SourceOfOrderedViewDoesntSupportOrdinals);
                }
                Source.View.EnableItemOrdinals();
            }
            // Runs after _rows exists, so anything the base initialization triggers can already
            // use the list.
            base.Initialize();
        }

        protected override UnaryView<TSource, TResult> Clone(UnaryViewArguments<TSource> args)
        {
            return new ProjectionListView<TSource, TResult>(args, _transformation.Clone(), _order);
        }

        protected override UnaryView<TSource, TResult2> Clone<TResult2>(UnaryTransformation<TSource, TResult2> transformation)
        {
            // Changing the result type keeps this view's order and clones the source arguments.
            return new ProjectionListView<TSource, TResult2>(ViewArgs.Clone(), transformation, Order);
        }

        /// <summary>
        /// Finds the result row for a source row, for views whose ordinals are not usable. It first
        /// tries the cached _lastUsedItem index, with a range check because removals can leave it
        /// out of range. Otherwise it scans linearly and caches any hit. A miss costs O(n) and
        /// returns -1.
        /// </summary>
        private int IndexOf(ViewRow<TSource> row)
        {
            if (_rows._lastUsedItem >= 0 && _rows._lastUsedItem < Count && row == _rows[_rows._lastUsedItem].Source)
            {
                return _rows._lastUsedItem;
            }
            for (var i = 0; i < _rows.Count; i++)
            {
                if (row == _rows[i].Source)
                {
                    return _rows._lastUsedItem = i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Only UnaryRow instances can belong to this list, so rows of any other type give -1.
        /// </summary>
        public override int IndexOf(ViewRow<TResult> row)
        {
            var prow = row as UnaryRow<TSource, TResult>;
            if (prow == null)
            {
                return -1;
            }
            return _rows.IndexOf(prow);
        }

        protected override IEnumerator<ViewRow<TResult>> GetEnumeratorCore()
        {
            return _rows.GetRowEnumerator();
        }

        protected override int GetCount()
        {
            return _rows.Count;
        }

        public override ViewRow<TResult> this[int ordinal]
        {
            get
            {
                return _rows[ordinal];
            }
        }

        /// <summary>
        /// Changes are applied in log order, and each one carries the source ordinal used when
        /// order is preserved.
        /// </summary>
        protected override void ProcessLog(SourceChanges<TSource> changes)
        {
            foreach (var change in changes)
            {
                ProcessChange(change.Row, change.Type, change.Ordinal);
            }
        }

        private void ProcessChange(ViewRow<TSource> row, RowChangeType changeType, int ordinal)
        {
            switch (changeType)
            {
                case RowChangeType.Add:
                    ProcessAddition(row, ordinal);
                    break;

                case RowChangeType.Modify:
                    ProcessEdit(row, ordinal, true);
                    break;

                case RowChangeType.Replace:
                    ProcessEdit(row, ordinal, false);
                    break;

                case RowChangeType.Remove:
                    ProcessRemove(row, ordinal);
                    break;

                case RowChangeType.Reset:
                    Rebuild();
                    break;

                default:
                    throw new ArgumentOutOfRangeException("changeType");
            }
        }

        private void ProcessAddition(ViewRow<TSource> sourceRow, int ordinal)
        {
            // With Preserved order, the ordinal must be between 0 and Count inclusive, where Count
            // appends. Example: with 3 rows, ordinal 3 inserts at the end and 4 throws. Unordered
            // views reject only ordinal > Count, so a negative ordinal passes and the row is
            // appended.
            if ((_order == ViewOrder.Preserved && ordinal < 0) || ordinal > Count)
            {
                throw new InvalidOperationException(EMLiveViews.View_InvalidOrdinalInOrderedView.InvariantFormat(this, ordinal, sourceRow, RowChangeType.Add));
            }
            var resultRow = CreateRow(sourceRow, _transformation.Transform(sourceRow.Item));
            if (_order == ViewOrder.Preserved)
            {
                _rows.Insert(ordinal, resultRow);
            }
            else
            {
                _rows.Add(resultRow);
            }
        }

        private void ProcessEdit(
            ViewRow<TSource> sourceRow,
            int ordinal,
            bool sourceItemModified
        )
        {
            ordinal = FixOrdinal(sourceRow, ordinal);
            var resultRow = _rows[ordinal];
            UpdateRow(resultRow, ordinal, sourceItemModified);
        }

        /// <summary>
        /// Converts the incoming ordinal to the index of sourceRow's result row. Unordered views
        /// ignore the given ordinal, search by source row and throw if the row was never added.
        /// Ordered views check the range 0..Count-1. Both paths then confirm that the row at that
        /// index wraps sourceRow, so a stale ordinal throws instead of changing another row.
        /// </summary>
        private int FixOrdinal(ViewRow<TSource> sourceRow, int ordinal)
        {
            if (_order != ViewOrder.Preserved)
            {
                ordinal = IndexOf(sourceRow);
                if (ordinal == -1)
                {
                    throw ExceptionBuilder.ItemIsNotAdded(sourceRow);
                }
            }
            else if (ordinal < 0 || ordinal >= Count)
            {
                throw new InvalidOperationException(EMLiveViews.View_InvalidOrdinalInOrderedView.InvariantFormat(this, ordinal, sourceRow, RowChangeType.Modify));
            }
            if (_rows[ordinal].Source != sourceRow)
            {
                throw new InvalidOperationException(EMLiveViews.View_InvalidOrdinalInOrderedView.InvariantFormat(this, ordinal, sourceRow, RowChangeType.Modify));
            }
            return ordinal;
        }

        private void ProcessRemove(ViewRow<TSource> sourceRow, int ordinal)
        {
            Trace.WriteLineIf(Tracing, "Source row removed: {0}", sourceRow);
            ordinal = FixOrdinal(sourceRow, ordinal);
            ViewRow<TResult> resultRow = _rows[ordinal];
            Trace.WriteLineIf(Tracing, "Removing result row {0}", resultRow);
            ((ListWithEventsBase<UnaryRow<TSource, TResult>, RowChange<TResult>>)_rows).RemoveAt(ordinal, false);
            OnChanged(resultRow, RowChangeType.Remove, ordinal);
        }

        protected override void RebuildCore()
        {
            // Refills from the current source contents in enumeration order, creating each result
            // row with the transformation applied.
            _rows.Clear(false);
            foreach (var row in Source.View)
            {
                _rows.Add(CreateRow(row), false);
            }
        }

        /// <summary>
        /// Recomputes every result row after the projection function changes, passing each row's
        /// list index as its ordinal.
        /// </summary>
        public override void ProcessResultSelectorChanged()
        {
            for (var i = 0; i < _rows.Count; i++)
            {
                UpdateRow(_rows[i], i, false);
            }
        }

    }
}
