/*
 * Maintains the set (unordered) flavour of a live SelectMany result, where row positions do not
 * matter and every change event is raised with ordinal -1. It extends ExpansionView with a running
 * total of inner-view rows (`_resultCount`) and a list of pending rows created through AddNew that
 * have an outer row but no inner item yet. Inner-view events arrive in innerView_Changed, which
 * adjusts the total before forwarding them. After every maintenance pass and every change-log
 * pass, MaintainNewRows refreshes the pending rows and drops those whose outer row has become
 * detached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Optimization;
using C1.LiveLinq.Threading;
using C1.LiveLinq.Utils;
using C1.LiveLinq.Undo;
using C1.LiveLinq.Updates;
using C1.LiveLinq.LiveViews.Constant;
using C1.LiveLinq.LiveViews.Grouping;
using C1.LiveLinq.LiveViews.Ordering;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.LiveViews.Projection;
using C1.LiveLinq.LiveViews.Linking;
using C1.LiveLinq.LiveViews.Filtering;
using C1.LiveLinq.LiveViews.Skipping;
using C1.LiveLinq.LiveViews.Taking;
using C1.LiveLinq.LiveViews.SetOperations;
using C1.LiveLinq.LiveViews.Transformation;

namespace C1.LiveLinq.LiveViews.SelectMany
{
    internal sealed class ExpansionSetView<TSource, TCollection, TResult> : ExpansionView<TSource, TCollection, TResult>
    {
        private static readonly bool Tracing = Trace.IsEnabledFor(typeof(ExpansionSetView<,,>));

        /// <summary>
        /// Sum of Count over all inner views in `_views`, kept up to date on every add, remove,
        /// swap and reset. Pending AddNew rows are not included; GetCount adds them separately.
        /// </summary>
        private int _resultCount;
        /// <summary>
        /// Rows added through AddNew that have no inner item yet; they are enumerated after all
        /// inner-view rows and count toward Count.
        /// </summary>
        private TempNewRows<TResult> _tempNewRows;

        public ExpansionSetView(UnaryViewArguments<TSource> args, Function<TSource, IObservableSource<TCollection>> collectionSelector, BinaryTransformation<TSource, TCollection, TResult> transformation)
            : base(args, collectionSelector, transformation)
        {
            _tempNewRows = new TempNewRows<TResult>(this);
        }

        protected override UnaryView<TSource, TResult> Clone(UnaryViewArguments<TSource> args)
        {
            return new ExpansionSetView<TSource, TCollection, TResult>(args, CollectionSelector, _transformation.Clone());
        }

        protected override UnaryView<TSource, TResult2> Clone<TResult2>(UnaryTransformation<TSource, TResult2> transformation)
        {
            throw new InternalException();
        }

        /// <summary>
        /// Builds a view with a different result type: the lambda becomes a two-argument function
        /// of the outer and inner items, the transformation is cloned around it, and the arguments
        /// are cloned while the collection selector is kept.
        /// </summary>
        internal override ViewImpl<TResult2> Clone<TResult2>(LambdaExpression resultSelector)
        {
            var function = new Function<TSource, TCollection, TResult2>(resultSelector);
            var newTransformation = _transformation.Clone<TResult2>(function);
            return new ExpansionSetView<TSource, TCollection, TResult2>(ViewArgs.Clone(), CollectionSelector, newTransformation);
        }

        public override ViewType Type
        {
            get { return ViewType.Set; }
        }

        protected override ResultView CreateInnerViewCore(ViewRow<TSource> outer, UnaryViewArguments<TCollection> args, UnaryTransformation<TCollection, TResult> transformation)
        {
            return new ResultView(this, outer, args, transformation);
        }

        /// <summary>
        /// Pending rows are refreshed only after the inner views have been maintained, so their
        /// results reflect the latest outer state.
        /// </summary>
        protected override void MaintainInnerViews(ChangeMap<TSource> except)
        {
            base.MaintainInnerViews(except);
            MaintainNewRows();
        }

        /// <summary>
        /// Recomputes each pending row's result through the transformation, then drops the rows
        /// whose outer row has been detached. Dropping them raises Remove events.
        /// </summary>
        private void MaintainNewRows()
        {
            foreach (var newRow in _tempNewRows)
                _transformation.UpdateRow(newRow, -1, true, false);

            _tempNewRows.RemoveRowsWithDetachedSources();
        }


        protected override void AddNewCore(ViewImpl.ItemAddingOutput output)
        {
            using (DeferMaintenance())
            {
                // The new outer row comes from the source view's own AddNew. The result is
                // computed with default(TCollection) as the inner argument, because there is no
                // inner item yet. Deferring maintenance keeps the source's new-row change from
                // being processed before the pending row is registered.
                var sourceRow = Source.View.AddNewOpInternal(output).Cast<ViewRow<TSource>>().First();
                var result = _transformation.Transform(sourceRow.Item, default(TCollection));
                // A null inner row marks this as a pending row; ResultRow.SourcesToPin then pins
                // only the outer row.
                var resultRow = new ResultRow(sourceRow, null, result, this);
                _tempNewRows.Add(resultRow);
            }
        }

        protected override void ClearRows()
        {
            _resultCount = 0;
        }

        protected override void AddRows(ResultView rows)
        {
            _resultCount += rows.Count;
        }

        /// <summary>
        /// Rows come out inner view by inner view in dictionary order, followed by the pending
        /// rows. The set view promises no particular order.
        /// </summary>
        protected override IEnumerator<ViewRow<TResult>> GetEnumeratorCore()
        {
            foreach (var v in _views.Values)
                foreach (var row in v.InnerView)
                    yield return row;

            foreach (var row in _tempNewRows)
                yield return row;
        }

        protected override int GetCount()
        {
            return _resultCount + _tempNewRows.Count;
        }

        protected override void ProcessCollectionChanged(Entry entry, IObservableSource<TCollection> collection)
        {
            var oldInnerView = entry.InnerView;
            var outer = oldInnerView.OuterRow;
            // The old rows are copied before StopListening disposes the old inner view, so their
            // Remove events can still be raised afterwards.
            var oldRows = oldInnerView.ToArray();
            // The new inner view is built with a clone of the old inner view's transformation,
            // which keeps the same substituted outer row.
            var newInnerView = CreateInnerView(outer, collection, oldInnerView._transformation.Clone());
            StopListening(oldInnerView);
            entry.Collection = collection;
            entry.InnerView = newInnerView;
            entry.Item = outer.Item;
            // Only the difference is applied. For example, replacing a collection of 3 rows with
            // one of 5 adds 2 to the total.
            _resultCount += newInnerView.Count - oldRows.Length;
            StartListening(newInnerView);

            // All old rows are reported removed before any new row is reported added. The ordinal
            // -1 is used because the set view has no positions.
            RaiseEvents(oldRows, RowChangeType.Remove, -1);
            RaiseEvents(newInnerView, RowChangeType.Add, -1);
        }

        protected override void ProcessRemoved(ViewRow<TSource> item, int ordinal)
        {
            // GetEntry throws InvalidOperationException if the outer row was never added, so an
            // unknown row leaves the dictionary and the total unchanged.
            var v = GetEntry(item).InnerView;
            _views.Remove(item);
            _resultCount -= v.Count;
            StopListening(v);
            RaiseEvents(v, RowChangeType.Remove, -1);
        }

        protected override void innerView_Changed(object sender, RowChange<TResult> change)
        {
            Trace.WriteLineIf(Tracing, "Received inner view change event: Item = {0}, Type = {1}", change.Row, change.Type);
            var innerView = (ResultView)sender;
            switch (change.Type)
            {
                case RowChangeType.Add:
                    ++_resultCount;
                    break;
                case RowChangeType.Remove:
                    --_resultCount;
                    break;
                case RowChangeType.Reset:
                    // A snapshot exists only when MaintainInnerViews queued a rebuild of this
                    // inner view. In that case the reset becomes per-row Remove and Add events,
                    // the total is corrected by the size difference, and the Reset itself is not
                    // forwarded.
                    if (innerView.RowsBeforeRebuild != null)
                    {
                        foreach (var oldRow in innerView.RowsBeforeRebuild)
                            OnChanged(oldRow, RowChangeType.Remove);
                        foreach (var newRow in innerView)
                            OnChanged(newRow, RowChangeType.Add);
                        _resultCount = _resultCount
                            - innerView.RowsBeforeRebuild.Length
                            + innerView.Count;
                        innerView.RowsBeforeRebuild = null;
                        return;
                    }
                    else
                    {
                        // Without a snapshot, the size change is unknown, so the total is
                        // recomputed from every inner view before the Reset is forwarded.
                        _resultCount = _views.Values.Sum(v => v.InnerView.Count);
                    }
                    break;
            }
            OnChanged(change);
        }

        protected override void ProcessLog(SourceChanges<TSource> changes)
        {
            base.ProcessLog(changes);
            MaintainNewRows();
        }

        internal override void ValidateAnyway(bool suppressItemValidation)
        {
            // Validation counts the rows by enumerating them and checks that the incremental total
            // plus the pending rows matches that count.
            var availableResultCount = Sequence.ActualCount(this);
            Ensure.AreEqual(_resultCount + _tempNewRows.Count, availableResultCount);

            _tempNewRows.ValidateAnyway();
            base.ValidateAnyway(suppressItemValidation);
        }
    }
}
