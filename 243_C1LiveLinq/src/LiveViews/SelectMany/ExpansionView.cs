/*
 * Builds and maintains a live SelectMany: for each row of the source view, it selects a collection
 * and keeps a separate inner projection view over it. The inner view computes results with the
 * two-argument result selector, with the outer argument fixed to that row. `_views` maps each
 * outer row to an Entry holding the selected collection and its inner view. Inner views forward
 * their row changes to the abstract innerView_Changed, and the derived class turns them into its
 * own events and counts. MaintainFromLogs reads the source's change log and handles it in a fixed
 * order: removals first, then maintenance of the existing inner views (which may re-select
 * collections), and additions last.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews.Projection;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Optimization;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Threading;
using C1.LiveLinq.Undo;
using C1.LiveLinq.Updates;
using C1.LiveLinq.Utils;

namespace C1.LiveLinq.LiveViews.SelectMany
{
    internal abstract class ExpansionView<TSource, TCollection, TResult> : UnaryView<TSource, TResult>, IExpansion
    {
        private static readonly bool Tracing = Trace.IsEnabledFor(typeof(ExpansionView<,,>));

        /// <summary>
        /// The two-argument transformation mapping an (outer item, inner item) pair to a result;
        /// each inner view gets a one-argument form of it with the outer row fixed.
        /// </summary>
        protected BinaryTransformation<TSource, TCollection, TResult> _transformation;
        /// <summary>
        /// One entry per outer row currently in the source. A duplicate row is rejected with
        /// InvalidOperationException during rebuild and add.
        /// </summary>
        protected Dictionary<ViewRow<TSource>, Entry> _views;
        /// <summary>
        /// True only while MaintainInnerViews walks the entries against a change map; the finally
        /// block resets it even if a step throws.
        /// </summary>
        internal bool _maintainingInnerViews;
        /// <summary>
        /// Nesting depth of MaintainFromLogs. Only the outermost call maintains the inner views when
        /// the source reports no changes.
        /// </summary>
        private int _maintaining;

        /// <summary>
        /// Hooks for the derived view: AddRows and ClearRows maintain its row bookkeeping, and the
        /// Process methods decide which events to raise when the outer side changes.
        /// </summary>
        protected abstract void AddRows(ResultView rows);
        protected abstract void ClearRows();
        protected abstract void ProcessCollectionChanged(Entry entry, IObservableSource<TCollection> collection);
        protected abstract void ProcessRemoved(ViewRow<TSource> row, int ordinal);
        protected abstract void innerView_Changed(object sender, RowChange<TResult> change);

        public Function<TSource, IObservableSource<TCollection>> CollectionSelector { get; private set; }
        LambdaExpression IExpansion.CollectionSelector { get { return CollectionSelector.Expression; } }
        LambdaExpression IExpansion.ResultSelector { get { return _transformation.Function.Expression; } }

        public override Transformation<TResult> Transformation { get { return _transformation; } }
        public override OperatorType OpType { get { return OperatorType.Expansion; } }
        internal override bool ProducesNewRows { get { return true; } }

        protected ExpansionView(UnaryViewArguments<TSource> args, Function<TSource, IObservableSource<TCollection>> collectionSelector, BinaryTransformation<TSource, TCollection, TResult> transformation)
            : base(args)
        {
            CollectionSelector = collectionSelector;
            _transformation = transformation;
            _transformation.Owner = this;
        }

        protected override void Initialize()
        {
            // The source's current row count is used as the initial dictionary capacity, since
            // there is one entry per outer row.
            _views = new Dictionary<ViewRow<TSource>, Entry>(Source.View.Count);
            base.Initialize();
        }

        protected override IEnumerable<TResult> CreateQuery()
        {
            // Produces the same result as plain LINQ to Objects: the collection selector's body is
            // cast to IEnumerable of the collection type, so Enumerable.SelectMany can run over
            // the source items.
            var enumerableCollectionSelector = new Function<TSource, IEnumerable<TCollection>>(
                Expression.Convert(CollectionSelector.Body, typeof(IEnumerable<TCollection>)),
                CollectionSelector.Parameter);
            return Source.View.AsItems().SelectMany(enumerableCollectionSelector.AsDelegate(), _transformation.AsDelegate());
        }

        protected override void RebuildCore()
        {
            // Every existing inner view is disposed and the bookkeeping cleared before one entry
            // is recreated for each current source row.
            ClearRows();
            foreach (var v in _views.Values)
                StopListening(v.InnerView);
            _views.Clear();

            foreach (var row in Source.View)
            {
                var entry = CreateEntry(row);
                // Each inner view is maintained before AddRows, so the row count recorded for it
                // is its up-to-date count.
                entry.InnerView.Maintain(false);
                AddRows(entry.InnerView);
                try
                {
                    _views.Add(row, entry);
                }
                catch (ArgumentException)
                {
                    // Two equal source rows would share one dictionary key, so a duplicate is
                    // reported as unsupported rather than as a raw ArgumentException.
                    throw new InvalidOperationException(EMLiveViews.LiveViews_DuplicatesNotSupported.InvariantFormat(row));
                }
                StartListening(entry.InnerView);
            }
        }

        protected Entry GetEntry(ViewRow<TSource> row)
        {
            Entry result;
            if (!_views.TryGetValue(row, out result))
                throw new InvalidOperationException(EMCommon.ObservableSource_ItemWasNotAdded.InvariantFormat(row));
            return result;
        }

        protected Function<TCollection, TResult> SubstituteParameter(ViewRow<TSource> item)
        {
            // Wraps the result selector so that its outer argument is always this row's current
            // Item, turning it into a function of the inner item alone.
            return new ParameterSubstitutor(_transformation.Function, item);
        }

        protected Entry CreateEntry(ViewRow<TSource> outer, IObservableSource<TCollection> inners)
        {
            // The one-argument transformation takes the outer source view's ResultInfo.
            var transformation = new UnaryTransformation<TCollection, TResult>(SubstituteParameter(outer), Source.View.ResultInfo, true);
            return new Entry
            {
                Item = outer.Item,
                Collection = inners,
                InnerView = CreateInnerView(outer, inners, transformation),
            };
        }

        protected Entry CreateEntry(ViewRow<TSource> row)
        {
            return CreateEntry(row, SelectCollection(row.Item));
        }

        protected ResultView CreateInnerView(ViewRow<TSource> outer, IObservableSource<TCollection> inners, UnaryTransformation<TCollection, TResult> transformation)
        {
            // A null collection is replaced with an empty source stub, so every outer row still
            // gets a working inner view.
            inners = inners ?? new ObservableSourceStub<TCollection>();
            var innerArgs = new UnaryViewArguments<TCollection>() { Source = inners.AsSetView().ToArg() };
            // The virtual CreateInnerViewCore lets a derived view create its own inner view; the
            // view is initialized before it is returned.
            var view = CreateInnerViewCore(outer, innerArgs, transformation);
            view.EnsureInitialized();
            return view;
        }

        protected virtual ResultView CreateInnerViewCore(ViewRow<TSource> outer, UnaryViewArguments<TCollection> args, UnaryTransformation<TCollection, TResult> transformation)
        {
            return new ResultView(this, outer, args, transformation);
        }

        public IObservableSource<TCollection> SelectCollection(TSource item)
        {
            try
            {
                return CollectionSelector.Invoke(item);
            }
            catch (Exception x)
            {
                // Any exception thrown by the user's collection selector is wrapped, with the
                // original kept as the inner exception.
                throw new InvalidOperationException(EMCommon.Exception_InCollectionSelector, x);
            }
        }

        protected virtual void MaintainInnerViews(ChangeMap<TSource> except)
        {
            // With no change map, there are no outer modifications, so each inner view only
            // processes its own collection's changes.
            if (except == null)
            {
                foreach (var v in _views.Values)
                    v.InnerView.Maintain(false);
                return;
            }

            _maintainingInnerViews = true;
            try
            {
                foreach (var pair in _views)
                {
                    var item = pair.Key;
                    var entry = pair.Value;
                    var view = entry.InnerView;

                    ChangeMap<TSource>.Entry changeEntry;
                    if (except.TryGetValue(item, out changeEntry))
                    {
                        // For an outer row that was modified or replaced, results that depend on
                        // the outer item are refreshed first, before any decision about its
                        // collection.
                        if (changeEntry.Type == RowChangeType.Replace || changeEntry.Type == RowChangeType.Modify)
                        {
                            UpdateAllItemsBecauseOfOuterModification(view);

                            var collectionChanged = false;
                            // The collection is re-selected only for unpinned rows. A Replace
                            // always swaps the inner view; a Modify swaps it only when the
                            // selector returns a different collection reference.
                            if (!item.IsPinned)
                            {
                                var collection = SelectCollection(item.Item);
                                if (changeEntry.Type == RowChangeType.Replace || collection != entry.Collection)
                                {
                                    ProcessCollectionChanged(entry, collection);
                                    collectionChanged = true;
                                }
                            }
                            // A swapped inner view is already current. An inner view whose source
                            // has no pending changes needs nothing more.
                            if (collectionChanged || !view.SourceLogsHasChanges)
                                continue;

                            // The rebuild is posted to the trampoline instead of running during
                            // this loop. The posted action skips views disposed in the meantime
                            // and keeps a snapshot of the old rows, so innerView_Changed can turn
                            // the resulting reset into per-row events.
                            Trampoline.Current.Post(() =>
                            {
                                if (view.IsDisposedOrDisposing)
                                    return;

                                Trace.WriteLineIf(Tracing, "View source has new change log entries. Going to Rebuild the view");
                                view.RowsBeforeRebuild = view.ToArray();
                                try
                                {
                                    view.Rebuild();
                                }
                                finally
                                {
                                    // The snapshot is cleared in finally, so a failed rebuild
                                    // cannot leave a stale snapshot behind.
                                    view.RowsBeforeRebuild = null;
                                }
                            });
                            continue;
                        }
                    }
                    // This branch covers rows that are not in the change map, and rows whose
                    // change is neither Modify nor Replace.
                    Trace.WriteLineIf(Tracing, "Item {0} is not modified. Going to maintain the view", item);
                    view.Maintain(false);
                }
            }
            finally
            {
                _maintainingInnerViews = false;
            }
        }

        private void UpdateAllItemsBecauseOfOuterModification(ResultView view)
        {
            // When the transformation keeps a reference to the outer argument, every existing
            // inner row is reported as modified, with ordinals 0, 1, 2 and so on. In all cases the
            // inner view is then told that its result selector changed.
            if (_transformation.PreservesRefToOuterArg)
            {
                var ordinal = 0;
                foreach (var row in view)
                    innerView_Changed(view, RowChange<TResult>.Modification(row, ordinal++));
            }
            view.ProcessResultSelectorChanged();
        }

        public override ViewMaintenanceMode MaintenanceMode
        {
            get { return base.MaintenanceMode; }
            set
            {
                // Inner views are held at Default while the outer mode changes. The finally block
                // then copies the outer view's resulting mode back to them, even if the base
                // setter throws, so both always match, as ValidateAnyway requires.
                if (MaintenanceMode == value)
                    return;

                if (_views != null)
                    foreach (var entry in _views.Values)
                        entry.InnerView.MaintenanceMode = ViewMaintenanceMode.Default;
                try
                {
                    base.MaintenanceMode = value;
                }
                finally
                {
                    if (_views != null)
                        foreach (var entry in _views.Values)
                            entry.InnerView.MaintenanceMode = base.MaintenanceMode;
                }
            }
        }

        protected void StartListening(ResultView view)
        {
            // Ties the inner view's listeners to this view's listeners and copies this view's
            // maintenance mode, which ValidateAnyway later checks.
            view._listenerDependency = view.Listeners.AddDependency(this.Listeners);
            view.MaintenanceMode = MaintenanceMode;
        }

        protected void StopListening(ResultView view)
        {
            // Releases the listener link, then disposes the inner view itself. Callers must not
            // use the inner view for maintenance afterwards.
            view._listenerDependency.Dispose();
            view.Dispose();
        }

        protected virtual void ProcessAdded(ViewRow<TSource> row)
        {
            var entry = CreateEntry(row);
            // New rows are numbered from the old Count. For example, with 5 rows already present
            // and an inner view of 3, the Add events carry ordinals 5, 6 and 7.
            var start = Count;
            try
            {
                _views.Add(row, entry);
            }
            catch (ArgumentException)
            {
                throw new InvalidOperationException(EMLiveViews.LiveViews_DuplicatesNotSupported.InvariantFormat(row));
            }
            entry.InnerView.Maintain(false);
            AddRows(entry.InnerView);

            Trace.WriteLineIf(Tracing, "Start listening inner view of row {0}", row);
            Trace.WriteLineIf(Tracing, "Maintenance mode = {0}", entry.InnerView.MaintenanceMode);
            StartListening(entry.InnerView);

            RaiseEvents(entry, RowChangeType.Add, start);
        }

        internal override sealed bool MaintainFromLogs()
        {
            var outer = _maintaining == 0;
            _maintaining++;
            try
            {
                // Changes are requested in order only when this view preserves order.
                var changes = Source.GetChanges(Order == ViewOrder.Preserved);
                if (changes == null)
                {
                    // Only the outermost call refreshes the inner views when there is no outer change.
                    // Nested calls leave the inner views to the outermost call's maintenance.
                    if (outer)
                        MaintainInnerViews(null);
                    return false;
                }

                // A reset log cannot be applied item by item, so the whole expansion is rebuilt
                // and true is returned.
                if (changes.IsReset)
                {
                    Rebuild();
                    return true;
                }

                ProcessLog(changes);
                return false;
            }
            finally
            {
                _maintaining--;
            }
        }

        protected override void ProcessLog(SourceChanges<TSource> changes)
        {
            Trace.WriteLineIf(Tracing, "Processing change log");
            // The cast assumes the source reports set changes; the resulting map is keyed by outer
            // row.
            var map = (changes as SourceChanges<TSource>.SetChanges)._changes;
            Trace.WriteAllIf(Tracing, "Change log", changes);

            var maintainAll = false;
            foreach (var pair in map)
            {
                var type = pair.Value.Type;
                // Removals are handled before MaintainInnerViews, so the entries of removed rows
                // are already gone and are not maintained.
                if (type == RowChangeType.Remove)
                {
                    var item = pair.Key;
                    Trace.WriteLineIf(Tracing, "Item removed: {0}", item);
                    ProcessRemoved(item, -1);
                }
                else if (type == RowChangeType.Modify || type == RowChangeType.Replace)
                {
                    maintainAll = true;
                }
            }

            // The change map is passed only if some row was modified or replaced; otherwise every
            // inner view gets a plain maintain.
            MaintainInnerViews(maintainAll ? map : null);

            // Additions come last, so a new row's inner view is created once and is not maintained
            // again in the same pass.
            foreach (var change in changes)
            {
                if (change.Type == RowChangeType.Add)
                {
                    Trace.WriteLineIf(Tracing, "Item added: {0}", change.Row);
                    ProcessAdded(change.Row);
                }
            }
        }

        internal override void ValidateAnyway(bool suppressItemValidation)
        {
            // validate inner views
            if (_views != null)
            {
                foreach (var entry in _views.Values)
                {
                    var view = entry.InnerView;
                    Ensure.DoesNotContainNulls(view);
                    // Each inner view must match this view's maintenance mode, listener state and
                    // deferral, as set up by StartListening and the MaintenanceMode setter.
                    Ensure.AreEqual(MaintenanceMode, view.MaintenanceMode);
                    Ensure.AreEqual(HasListeners, view.HasListeners);
                    Ensure.AreEqual(DeferredMaintenance, view.DeferredMaintenance);
                }
            }
            base.ValidateAnyway(suppressItemValidation);
        }

        protected void RaiseEvents(Entry entry, RowChangeType changeType, int ordinalStart)
        {
            RaiseEvents(entry.InnerView, changeType, ordinalStart);
        }

        protected void RaiseEvents(IEnumerable<ViewRow<TResult>> rows, RowChangeType changeType, int ordinalStart)
        {
            foreach (var r in rows)
                OnChanged(r, changeType, ordinalStart++);
        }

        public override void InitUpdaterProperties(UpdaterProperty[] properties)
        {
            _transformation.InitUpdaterProperties(Source.View, UpdateSide.Outer, properties);
        }

        public override Func<TResult> CreateNewItem
        {
            get
            {
                // Calls the source's item factory once just to probe it. A factory is exposed only
                // if the source can create an item and the collection selected for that item can
                // also create one.
                if (Source.View.CreateNewItem != null && SelectCollection(Source.View.CreateNewItem()).CreateNew != null)
                    return CreateNewResult;
                return null;
            }
        }

        private TResult CreateNewResult()
        {
            // Both conditions are checked again because they may no longer hold when the factory
            // runs; either failure throws InvalidOperationException.
            if (Source.View.CreateNewItem == null)
                throw new InvalidOperationException(EMCommon.CreateNew_IsDirty);

            var item = Source.View.CreateNewItem();
            var collection = SelectCollection(item);
            if (collection.CreateNew == null)
                throw new InvalidOperationException(EMCommon.CreateNew_IsDirty);

            // The result combines a fresh outer item with a fresh inner item created by the
            // collection that the outer item selects.
            return _transformation.Transform(item, collection.CreateNew());
        }

        protected override List<KeyValuePair<int?, LambdaExpression>> GetUsedExpressions()
        {
            var result = new List<KeyValuePair<int?, LambdaExpression>>();
            // Only the collection selector is reported, under key 0; the result selector belongs
            // to the transformation.
            result.Add(0, CollectionSelector.Expression);
            return result;
        }

        /// <summary>
        /// A result row remembers both sides: Outer is the source row and Inner is the collection
        /// row, which is null for a pending row created by AddNew.
        /// </summary>
        protected class ResultRow : UnaryRow<TCollection, TResult>, IExpansionResultRow
        {
            public ViewRow<TSource> Outer;

            public ViewRow<TCollection> Inner { get { return Source; } }
            internal override object ArgItem1 { get { return Outer != null ? Outer.ValueInternal : default(TCollection); } }
            internal override object ArgItem2 { get { return Inner != null ? Inner.Item : default(TCollection); } }

            internal override bool HasSameSourceAs(ViewRow other)
            {
                return Outer.HasSameSourceAs(other);
            }

            ViewRow IExpansionResultRow.Source { get { return Source; } }

            internal ResultRow(ViewRow<TSource> outer, ViewRow<TCollection> inner, TResult result, ExpansionView<TSource, TCollection, TResult> owner)
                : base(inner, result, owner)
            {
                Outer = outer;
            }

            internal override ViewRow GetUpdateTarget()
            {
                // Updates to a result row are directed to the outer source row.
                return Outer;
            }

            internal override IEnumerable<ViewRow> SourcesToPin()
            {
                // The outer row is always pinned; the inner row is pinned only when one exists.
                yield return Outer;
                if (Inner != null)
                    yield return Inner;
            }
        }

        /// <summary>
        /// Projection view over one outer row's collection. Its rows are ResultRows tied to that
        /// outer row, and its changes are routed to the owning expansion view.
        /// </summary>
        protected class ResultView : ProjectionSetView<TCollection, TResult>
        {
            /// <summary>
            /// Snapshot of the rows taken just before a queued rebuild; innerView_Changed uses it
            /// to turn the reset into Remove and Add events, then clears it.
            /// </summary>
            internal ViewRow<TResult>[] RowsBeforeRebuild;
            internal readonly ExpansionView<TSource, TCollection, TResult> _owner;
            public ViewRow<TSource> OuterRow { get; private set; }
            internal IDisposable _listenerDependency = Disposable.Empty;

            public ResultView(ExpansionView<TSource, TCollection, TResult> owner, ViewRow<TSource> outer, UnaryViewArguments<TCollection> inner, UnaryTransformation<TCollection, TResult> transformation) : base(inner, transformation)
            {
                _owner = owner;
                OuterRow = outer;
            }

            protected override UnaryView<TCollection, TResult> Clone(UnaryViewArguments<TCollection> args)
            {
                return new ResultView(_owner, OuterRow, args, _transformation.Clone());
            }

            protected override UnaryRow<TCollection, TResult> CreateRow(ViewRow<TCollection> source, TResult result)
            {
                return new ResultRow(OuterRow, source, result, _owner);
            }

            protected override void SendChange(RowChange<TResult> change)
            {
                // Changes from an inner view that is being disposed are dropped, so a swapped-out
                // or removed inner view cannot disturb the owner's counts.
                if (!IsDisposedOrDisposing)
                    _owner.innerView_Changed(this, change);
            }
        }

        protected class Entry
        {
            /// <summary>
            /// The outer item at the time the collection was selected; it is refreshed when the
            /// collection is swapped.
            /// </summary>
            public TSource Item;
            /// <summary>
            /// The collection reference is compared with a freshly selected one to decide whether
            /// the inner view must be replaced.
            /// </summary>
            public IObservableSource<TCollection> Collection;
            public ResultView InnerView;
        }

        /// <summary>
        /// Binds the outer argument of a two-argument result selector to one outer row, leaving a
        /// function of the inner item.
        /// </summary>
        private class ParameterSubstitutor : Function<TCollection, TResult>
        {
            private readonly Function<TSource, TCollection, TResult> _original;
            private readonly ViewRow<TSource> _sourceItem;

            public ParameterSubstitutor(Function<TSource, TCollection, TResult> original, ViewRow<TSource> sourceItem)
                : base(SubstituteParameter(original, sourceItem))
            {
                _original = original;
                _sourceItem = sourceItem;
            }

            private static Expression<Func<TCollection, TResult>> SubstituteParameter(Function<TSource, TCollection, TResult> original, ViewRow<TSource> arg)
            {
                // In expression form, the outer parameter is replaced by reading the Item property
                // of a constant holding the row, so each evaluation sees the row's current item.
                var body = Lambda.ExtractBody(
                    original.Expression,
                    System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Constant(arg), ViewRow<TSource>.ItemPropertyInfo),
                    original.Parameter2);

                return Lambda.Function<TCollection, TResult>(body, original.Parameter2);
            }

            protected override Func<TCollection, TResult> Compile()
            {
                var originalCompiled = _original.AsDelegate();
                // The compiled form reuses the original compiled delegate and reads
                // `_sourceItem.Item` on every call, instead of compiling the substituted
                // expression.
                return x => originalCompiled(_sourceItem.Item, x);
            }
        }
    }
}
