/*
 * Exposes a typed live view whose items are the values of its rows, backed by a ViewImpl<T> root
 * operator reached through RootOp and its FrontEnd. The first time it is materialized, it
 * subscribes to the front end's row collection and turns row-level change, collection and property
 * notifications into item-level ones raised from this view. Each query operator (Select, Where,
 * Join, GroupBy, SelectMany, Concat, Union, OrderBy) calls OnExpectedToBeLoaded, builds argument
 * objects from RootOp, constructs a new operator and returns its Wrapper, so queries chain into a
 * graph of live operators. Mutating list members either throw AttemptUpdate or forward to the
 * non-generic IList implementation. Attached views register a subquery view on the root operator
 * under a key, and later calls with that key return the same view.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Expression = System.Linq.Expressions.Expression;
using System.Collections;
using System.Collections.ObjectModel;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Utils.DataBinding;
using C1.LiveLinq.Utils;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.LiveViews
{
    /// <summary>
    /// Represents a live view with items of type <typeparamref name="T"/>.
    /// </summary>
    [DebuggerDisplay("Count={Count}")]
    [DebuggerTypeProxy(typeof(SequenceDebugView))]
	public class View<T>
        : View
        , IList<T>
        , IObservableSource<T>
        , Listeners.IWithDeferredMode
        , Indexing.IIndexedSource<T>
    {
        /// <summary>
        /// Set once EnsureMaterialized has hooked the row collection events, so later calls add no
        /// second set of handlers, which would make every forwarded notification fire twice.
        /// </summary>
        private bool _rowsAreWired;
        /// <summary>
        /// Backing delegate for the Changed event; it is only touched inside the synchronized
        /// accessors and read once per notification in OnRowsChanged.
        /// </summary>
        private EventHandler<SourceChangeEventArgs<T>> _changed;
        /// <summary>
        /// Created on the first GetGroups call and reused afterwards.
        /// </summary>
        private GroupByManager<T> _groupBy;

        /// <summary>
        /// The constructor hands a ViewImpl&lt;T&gt; to the base, so this cast recovers the typed
        /// operator from the untyped base property.
        /// </summary>
        [DoNotObfuscate]
        internal new ViewImpl<T> RootOp => (ViewImpl<T>)base.RootOp;

        /// <summary>
        /// Supplies the row collection, the item indexes and the row-collection-initialized
        /// notification used by this view.
        /// </summary>
        [DoNotObfuscate, DoNotPrune]
        internal ViewFrontEnd<T> FrontEnd => RootOp.FrontEnd;

        /// <summary>
        /// With ensureLoaded true, loading is requested before wiring; the Changed add accessor
        /// passes false so that subscribing only wires the row events and does not force a load.
        /// </summary>
        internal override void EnsureMaterialized(bool ensureLoaded)
        {
            if (ensureLoaded)
            {
                OnExpectedToBeLoaded();
            }
            if (!_rowsAreWired)
            {
                Rows._rows.Changed += OnRowsChanged;
                Rows._rows.CollectionChanged += OnRowCollectionChanged;
                // Re-raises the row collection's property changes as this view's own, with the
                // view rather than the rows as sender.
                Rows._rows.PropertyChanged += (_, e) => _propertyChanged(this, e);
                _rowsAreWired = true;
            }
        }

        /// <summary>
        /// A Reset carries no item, so the shared Reset instance is returned; every other change
        /// type keeps its type and ordinal and casts the row's ValueInternal to T.
        /// </summary>
        static SourceChangeEventArgs<T> ConvertEventArg(SourceChangeEventArgs<ViewRow> e)
        {
            switch (e.ChangeType)
            {
                case SourceChangeType.Reset:
                    return SourceChangeEventArgs<T>.Reset;
                default:
                    return new SourceChangeEventArgs<T>((T)e.Item.ValueInternal, e.ChangeType, e.Ordinal);
            }
        }

        /// <summary>
        /// Copies _changed to a local first, so an unsubscribe that runs between the null check and
        /// the call cannot leave a null delegate to invoke.
        /// </summary>
        void OnRowsChanged(object sender, SourceChangeEventArgs<ViewRow> e)
        {
            var handler = _changed;
            if (handler != null)
            {
                var g = e as RowChange<T>.RowChangeEventArgs<ViewRow>;
                // A Replace coming from the underlying row change reaches subscribers as two
                // events at the same ordinal: for example, replacing at ordinal 3 raises
                // Remove(AlternativeItem, 3) and then Add(Row.Item, 3).
                if (g != null && g.OriginalChange.Type == RowChangeType.Replace)
                {
                    handler(this, new SourceChangeEventArgs<T>(g.OriginalChange.AlternativeItem, SourceChangeType.Remove, e.Ordinal));
                    handler(this, new SourceChangeEventArgs<T>(g.OriginalChange.Row.Item, SourceChangeType.Add, e.Ordinal));
                }
                else
                {
                    handler(this, ConvertEventArg(e));
                }
            }

            // Runs whether or not anyone subscribed to Changed, so the current position returns to
            // the first row after every reset when MoveToFirstOnReset is set.
            if (e.ChangeType == SourceChangeType.Reset && MoveToFirstOnReset)
            {
                MoveToFirst();
            }
        }

        /// <summary>
        /// Rebuilds collection-changed arguments so listeners receive row values instead of ViewRow
        /// objects; the original arguments are used only to read the action, items and indexes.
        /// </summary>
        void OnRowCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var handler = _collectionChanged;
            if (handler == null)
            {
                return;
            }

            // Reads only element 0 of each item list, so every rebuilt argument describes a
            // single-item change.
            Func<System.Collections.IList, object> selector = rows => ((ViewRow)rows[0]).Value;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    e = new NotifyCollectionChangedEventArgs(e.Action, selector(e.NewItems), e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    e = new NotifyCollectionChangedEventArgs(e.Action, selector(e.OldItems), e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // This constructor takes the new item, then the old item, then the index.
                    e = new NotifyCollectionChangedEventArgs(e.Action, selector(e.NewItems), selector(e.OldItems), e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Move:
                    // For Move the constructor order is the item, the new index and then the old
                    // index.
                    e = new NotifyCollectionChangedEventArgs(e.Action, selector(e.NewItems), e.NewStartingIndex, e.OldStartingIndex);
                    break;
                // Reset carries no items, so the original arguments are passed on unchanged.
                case NotifyCollectionChangedAction.Reset:
                    break;
            }

            handler(this, e);
        }

        /// <summary>
        /// Adapts an object-typed handler by wrapping each typed event; disposing the result
        /// removes that exact wrapper. Subscribing through Changed also materializes the row
        /// wiring.
        /// </summary>
        internal override IDisposable Bind(Action<SourceChangeEventArgs<object>> handler)
        {
            EventHandler<SourceChangeEventArgs<T>> onChanged = (s, e) => handler(new SourceChangeEventArgs<object>(e.Item, e.ChangeType, e.Ordinal));
            Changed += onChanged;
            return Disposable.Create(() => Changed -= onChanged);
        }

        /// <summary>
        /// Gets the <see cref="IndexCollection{T}"/> of this view.
        /// </summary>
        public new Indexing.IndexCollection<T> Indexes
        {
            get
            {
                // Reading the indexes forces the view to load first, so the index collection is
                // never handed out for an unloaded view.
                OnExpectedToBeLoaded();
                return FrontEnd.ItemIndexes;
            }
        }

        Indexing.ScannerCollection<T> Indexing.IIndexedSource<T>.Indexes => Indexes;

        internal new ViewRowCollection<T> Rows => (ViewRowCollection<T>)base.Rows;

        /// <summary>
        /// The base class obtains its row collection through this override, so Rows and GetRows
        /// both resolve to the front end's collection.
        /// </summary>
        internal override ViewRowCollection GetRows() => FrontEnd.RowCollection;

        /// <summary>
        /// Casts each row to ViewRow&lt;T&gt;; enumeration, Contains, CopyTo, Remove and IndexOf
        /// all walk the rows through this sequence.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<ViewRow<T>> RowSeq => Rows.Cast<ViewRow<T>>();

        /// <summary>
        /// Virtual, so a derived view can supply its own row collection type built on the same
        /// front end.
        /// </summary>
        [DoNotObfuscate]
        internal virtual ViewRowCollection<T> CreateRowCollection()
        {
            return new ViewRowCollection<T>(this.FrontEnd);
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="View{T}"/> class.
        /// </summary>
        [DoNotObfuscate]
        internal View(ViewImpl<T> rootOp)
            : base(rootOp)
        { }

        #region IEnumerable<T>

        /// <summary>
        /// Returns an <see cref="IEnumerator{T}" /> that iterates through the content of this view.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerator{T}" /> interface instance that iterates through the content of this view.
        /// </returns>
        public IEnumerator<T> GetEnumerator()
        {
            // The iterator is lazy: rows are read when enumeration runs, not when GetEnumerator is
            // called, and each yields its Item.
            foreach (var row in this.RowSeq)
            {
                yield return row.Item;
            }
        }

        #endregion

        #region ICollection<T>

        void ICollection<T>.Add(T item)
        {
            // Views cannot be extended through ICollection<T>; AttemptUpdate supplies the
            // exception to throw.
            throw AttemptUpdate();
        }

        /// <summary>
        /// Determines whether this view contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the view.</param>
        /// <returns>
        /// true if <paramref name="item" /> is found in the view; otherwise, false.
        /// </returns>
        public bool Contains(T item)
        {
            // Linear scan that compares rows with ItemIs and stops at the first match; an empty
            // view returns false.
            foreach (var row in this.RowSeq)
            {
                if (row.ItemIs(item))
                {
                    return true;
                }
            }
            return false;
        }

        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            // Validation runs before the empty check, so invalid arguments throw even when the
            // view has no rows; otherwise items are written in row order starting at arrayIndex.
            array.CheckCopyToArgs(arrayIndex, this.Count);
            if (this.Count == 0)
            {
                return;
            }
            foreach (var row in this.RowSeq)
            {
                array[arrayIndex++] = row.Item;
            }
        }

        bool ICollection<T>.Remove(T item)
        {
            return Remove(item);
        }

        /// <summary>
        /// Finds the row holding the item and removes that row from Rows; the short-circuit returns
        /// false without calling Rows.Remove when no row matches.
        /// </summary>
        bool Remove(T item)
        {
            var row = this.RowSeq.FindRow(item);
            return row != null && Rows.Remove(row);
        }

        /// <summary>
        /// Clearing is done by the non-generic IList implementation, so both interfaces share one
        /// code path.
        /// </summary>
        void ICollection<T>.Clear()
        {
            ((IList)this).Clear();
        }

        #endregion

        #region IList<T>

        void IList<T>.Insert(int index, T item)
        {
            // Inserting at a position is rejected like Add, by throwing the AttemptUpdate
            // exception.
            throw AttemptUpdate();
        }

        /// <summary>
        /// Gets the value at the specified ordinal.
        /// </summary>
        /// <value>
        /// The value at the specified <paramref name="ordinal" />.
        /// </value>
        /// <param name="ordinal">The ordinal of the value to get.</param>
        public T this[int ordinal] => (T)Rows[ordinal].ValueInternal;

        /// <summary>
        /// Reads go to the public indexer; writes through IList&lt;T&gt; always throw.
        /// </summary>
        T IList<T>.this[int index]
        {
            get => this[index];
            set => throw AttemptUpdate();
        }

        /// <summary>
        /// Determines the index of a specific value in this <see cref="View{T}" />.
        /// </summary>
        /// <param name="item">The object to locate in this view.</param>
        /// <returns>
        /// The index of <paramref name="item" /> if found in the view; otherwise, -1.
        /// </returns>
        public int IndexOf(T item)
        {
            // Returns whatever index FindRow reports through its out parameter; the documented
            // result for a missing item is -1.
            int index;
            RowSeq.FindRow(item, out index);
            return index;
        }

        /// <summary>
        /// Forwards to the non-generic RemoveAt so both list interfaces remove rows the same way.
        /// </summary>
        void IList<T>.RemoveAt(int index)
        {
            ((IList)this).RemoveAt(index);
        }

        #endregion

        #region IObservableSource

        /// <summary>
        /// Exposes the rows as an observable source, so the deleted-state and ordinal queries below
        /// are answered by the row collection.
        /// </summary>
        IObservableSource<ViewRow> RowsObservableSource => Rows;

        bool IObservableSource<T>.IsDeletedStateAvailable => RowsObservableSource.IsDeletedStateAvailable;

        /// <summary>
        /// Occurs when this view is about to be changed.
        /// </summary>
        public event EventHandler<SourceChangeEventArgs<T>> Changed
        {
            // The accessors are synchronized on the instance. The add side wires the rows (without
            // loading) and reports the new listener before storing it; the remove side detaches
            // first and reports afterwards.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                EnsureMaterialized(false);
                OnListenersChanged(value, true);
                _changed += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _changed -= value;
                OnListenersChanged(value, false);
            }
        }

        void IObservableSource<T>.EnableItemOrdinals()
        {
            EnableItemOrdinals();
        }

        /// <summary>
        /// Ordinals are kept by the row collection, so enabling them here enables them there.
        /// </summary>
        internal override void EnableItemOrdinals()
        {
            RowsObservableSource.EnableItemOrdinals();
        }

        bool IObservableSource<T>.SupportsItemOrdinals => RowsObservableSource.SupportsItemOrdinals;

        /// <summary>
        /// New items are created by the root operator's factory.
        /// </summary>
        Func<T> IObservableSource<T>.CreateNew => RootOp.CreateNewItem;

        #endregion

        #region Ops

        internal ViewArgument<T> ToArg() => RootOp.ToArg();

        [DoNotObfuscate]
        internal UnaryViewArguments<T> MakeUnaryViewArgs() => RootOp.MakeUnaryViewArgs();

        /// <summary>
        /// The combined view is an update target when either side is one: outer true and inner
        /// false gives true.
        /// </summary>
        BinaryViewArgs<T, TInner> MakeBinaryViewArgs<TInner>(ViewImpl<TInner> inner)
        {
            return new BinaryViewArgs<T, TInner> {
                Outer = this.ToArg(),
                Inner = inner.ToArg(),
                IsUpdateTarget = this.IsUpdateTarget || inner.IsUpdateTarget
            };
        }

        LiveViews.Join.JoinViewArgs<T, TInner, TKey> MakeJoinArgs<TInner, TKey>(Expression<Func<T, TKey>> outerKeySelector, ViewImpl<TInner> inner, Expression<Func<TInner, TKey>> innerKeySelector)
        {
            // A join may have at most one update-target side, so both being targets is rejected;
            // the XOR below is then true exactly when one side is a target.
            if (this.IsUpdateTarget && inner.IsUpdateTarget)
            {
                throw new InvalidOperationException(EMLiveViews.BinaryView_BothArgumentsAreUpdateTargets);
            }
            return new LiveViews.Join.JoinViewArgs<T, TInner, TKey>
            {
                Outer = new LiveViews.Join.JoinSide<T, TKey>(this.RootOp, outerKeySelector.ToFunc()),
                Inner = new LiveViews.Join.JoinSide<TInner, TKey>(inner, innerKeySelector.ToFunc()),
                IsUpdateTarget = this.IsUpdateTarget ^ inner.IsUpdateTarget
            };
        }

        LiveViews.Transformation.UnaryTransformation<T, TResult> CreateTransformation<TResult>(Expression<Func<T, TResult>> function)
        {
            // Unary transformations are built from the compiled selector and the root operator's
            // result info; the trailing true is fixed for every unary transformation made here.
            return new LiveViews.Transformation.UnaryTransformation<T, TResult>(function.ToFunc(), this.RootOp.ResultInfo, true);
        }

        LiveViews.Transformation.BinaryTransformation<T, TInner, TResult> CreateTransformation<TInner, TResult>(Expression<Func<T, TInner, TResult>> function, ViewImpl<TInner>? innerView)
        {
            // A null inner view, as passed by the parameter-dependent SelectMany branch, yields no
            // inner result info.
            var inner = innerView == null ? null : innerView.ResultInfo;
            return new LiveViews.Transformation.BinaryTransformation<T, TInner, TResult>(function.ToFunc(), this.RootOp.ResultInfo, inner);
        }

        /// <summary>
        /// Projects each view row into a new form and return it as a new view.
        /// </summary>
        /// <typeparam name="TResult">The type of the <paramref name="selector" /> result view rows.</typeparam>
        /// <param name="selector">A projection function to apply to each view row.</param>
        /// <returns>
        /// A new <see cref="View{TResult}" /> whose view row contain the result of invoking the projection function on each row of this instance.
        /// </returns>
        public View<TResult> Select<TResult>(Expression<Func<T, TResult>> selector)
        {
            Argument.NotNull(selector, nameof(selector));

            // An identity selector such as x => x has the parameter itself as body, so TResult
            // equals T and this view is returned without building a projection.
            if ((object)selector.Parameters[0] == (object)selector.Body)
            {
                return this as View<TResult>; // reuse this view in this degenerate case
            }

            this.OnExpectedToBeLoaded();

            // A view that does not preserve order projects into a set view; otherwise a list view
            // keeps the order given by OrderForNewOperators.
            if (this.RootOp.OrderForNewOperators == ViewOrder.NotPreserved)
            {
                return new LiveViews.Projection.ProjectionSetView<T, TResult>(this.MakeUnaryViewArgs(), this.CreateTransformation(selector)).Wrapper;
            }
            else
            {
                return new LiveViews.Projection.ProjectionListView<T, TResult>(this.MakeUnaryViewArgs(), this.CreateTransformation(selector), this.RootOp.OrderForNewOperators).Wrapper;
            }
        }

        /// <summary>
        /// Filters a view of values based on a predicate.
        /// </summary>
        /// <param name="predicate">The function to test each view row for a condition.</param>
        /// <returns>
        /// A new <see cref="View{T}" /> whose view rows satisfy the <paramref name="predicate" />.
        /// </returns>
        public View<T> Where(Expression<Func<T, bool>> predicate)
        {
            Argument.NotNull(predicate, nameof(predicate));

            this.OnExpectedToBeLoaded();

            ViewOrder order = this.RootOp.OrderForNewOperators;
            ViewImpl<T> result;
            // Preserved order uses an ordered selection list, PartiallyPreserved a selection list
            // whose flag is true in that case, and NotPreserved a set view; any other value fails
            // the assertion and returns null.
            switch (order)
            {
                case ViewOrder.Preserved:
                    result = new LiveViews.Selection.OrderedSelectionListView<T>(this.MakeUnaryViewArgs(), predicate.ToFunc(), true);
                    break;
                case ViewOrder.PartiallyPreserved:
                    result = new LiveViews.Selection.SelectionListView<T>(this.MakeUnaryViewArgs(), predicate.ToFunc(), order == ViewOrder.PartiallyPreserved);
                    break;
                case ViewOrder.NotPreserved:
                    result = new LiveViews.Selection.SelectionSetView<T>(this.MakeUnaryViewArgs(), predicate.ToFunc());
                    break;
                default:
                    Ensure.Fail();
                    return null;
            }

            return result.Wrapper;
        }


        public View<TResult> Join<TInner, TKey, TResult>(IObservableSource<TInner> inner, Expression<Func<T, TKey>> outerKeySelector, Expression<Func<TInner, TKey>> innerKeySelector, Expression<Func<T, TInner, TResult>> resultSelector)
        {
            Argument.NotNull(inner, nameof(inner));
            Argument.NotNull(outerKeySelector, nameof(outerKeySelector));
            Argument.NotNull(innerKeySelector, nameof(innerKeySelector));
            Argument.NotNull(resultSelector, nameof(resultSelector));

            this.OnExpectedToBeLoaded();

            // The inner source is turned into a set view, and the join result is always a set view
            // whatever this view's order setting.
            var innerView = inner.AsSetView();

            var res = new LiveViews.Join.EquiJoinSetView<T, TInner, TKey, TResult>(
                MakeJoinArgs(outerKeySelector, innerView, innerKeySelector),
                CreateTransformation(resultSelector, innerView));
            return res.Wrapper;
        }

        public View<TResult> GroupJoin<TInner, TKey, TResult>(IObservableSource<TInner> inner, Expression<Func<T, TKey>> outerKeySelector, Expression<Func<TInner, TKey>> innerKeySelector, Expression<Func<T, GroupView<TKey, TInner>, TResult>> resultSelector)
        {
            Argument.NotNull(inner, nameof(inner));
            Argument.NotNull(outerKeySelector, nameof(outerKeySelector));
            Argument.NotNull(innerKeySelector, nameof(innerKeySelector));
            Argument.NotNull(resultSelector, nameof(resultSelector));

            this.OnExpectedToBeLoaded();

            // The result selector gets each outer item together with the group of inner items
            // whose key matches it.
            var innerView = inner.AsSetView();
            var res = new LiveViews.Join.GroupJoinSetView<T, TInner, TKey, TResult>(
                MakeJoinArgs(outerKeySelector, innerView, innerKeySelector),
                new LiveViews.Join.GroupJoinView<T, TInner, TKey, TResult>.GroupJoinTransformation(
                    resultSelector.ToFunc(),
                    this.RootOp.ResultInfo,
                    innerView.ResultInfo));
            return res.Wrapper;
        }

        public OrderedView<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector) =>
            this.OrderBy(keySelector, ascending: true);

        public OrderedView<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> keySelector) =>
            this.OrderBy(keySelector, ascending: false);

        /// <summary>
        /// Builds an ordering view with a single key segment; ascending picks the direction passed
        /// to the segment.
        /// </summary>
        internal OrderedView<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector, bool ascending)
        {
            Argument.NotNull(keySelector, nameof(keySelector));

            this.OnExpectedToBeLoaded();

            return new LiveViews.Ordering.OrderingViewImpl<T>(
                    this.MakeUnaryViewArgs(),
                    new LiveViews.Ordering.OrderingKeySegment<T, TKey>(keySelector.ToFunc(), ascending))
                    .Wrapper;
        }

        public View<GroupView<TKey, T>> GroupBy<TKey>(Expression<Func<T, TKey>> keySelector)
        {
            Argument.NotNull(keySelector, nameof(keySelector));

            this.OnExpectedToBeLoaded();

            // With no element selector the shared identity transformation is used, so each group
            // holds the original items.
            var elementSelector = LiveViews.Transformation.IdentityUnaryTransformation<T>.Instance;
            return new LiveViews.Grouping.GroupingListView<T, TKey, T>(this.MakeUnaryViewArgs(), keySelector.ToFunc(), elementSelector).Wrapper;
        }

        public View<GroupView<TKey, TElement>> GroupBy<TKey, TElement>(Expression<Func<T, TKey>> keySelector, Expression<Func<T, TElement>> elementSelector)
        {
            Argument.NotNull(keySelector, nameof(keySelector));
            Argument.NotNull(elementSelector, nameof(elementSelector));

            this.OnExpectedToBeLoaded();

            return new LiveViews.Grouping.GroupingListView<T, TKey, TElement>(this.MakeUnaryViewArgs(), keySelector.ToFunc(), this.CreateTransformation(elementSelector)).Wrapper;
        }

        /// <summary>
        /// Rewrites the result selector into one over the group: the key parameter becomes g.Key
        /// and the items parameter becomes g cast to IEnumerable&lt;TElement&gt;. For example (k,
        /// items) =&gt; items.Count() becomes g =&gt; ((IEnumerable&lt;TElement&gt;)g).Count(),
        /// which is then applied with Select to the grouped view. The key and element selectors are
        /// checked in the GroupBy overload called below.
        /// </summary>
        public View<TResult> GroupBy<TKey, TElement, TResult>(Expression<Func<T, TKey>> keySelector, Expression<Func<T, TElement>> elementSelector, Expression<Func<TKey, IEnumerable<TElement>, TResult>> resultSelector)
        {
            Argument.NotNull(resultSelector, nameof(resultSelector));

            var g = Expression.Parameter(typeof(GroupView<TKey, TElement>), "g");
            var key = Expression.Property(g, "Key");
            var items = Expression.Convert(g, typeof(IEnumerable<TElement>));
            var function = Lambda.Function<GroupView<TKey, TElement>, TResult>(
                resultSelector.Body.Replace(x => x == resultSelector.Parameters[0] ? key
                                               : x == resultSelector.Parameters[1] ? items
                                               : ExpressionExtensions.Nothing),
                g);
            return this.GroupBy(keySelector, elementSelector).Select(function);
        }

        public View<TResult> SelectMany<TCollection, TResult>(Expression<Func<T, IObservableSource<TCollection>>> collectionSelector, Expression<Func<T, TCollection, TResult>> resultSelector)
        {
            Argument.NotNull(collectionSelector, nameof(collectionSelector));
            Argument.NotNull(resultSelector, nameof(resultSelector));

            this.OnExpectedToBeLoaded();

            // When IsDependentOnParameters reports true, the expansion view calls the compiled
            // selector for each outer item; otherwise the selector body is evaluated once with no
            // item bound, and a cartesian product pairs every outer item with that single inner
            // source.
            if (collectionSelector.IsDependentOnParameters())
            {
                var func = CreateTransformation(resultSelector, (ViewImpl<TCollection>?)null);
                return new LiveViews.SelectMany.ExpansionSetView<T, TCollection, TResult>(
                    this.MakeUnaryViewArgs(),
                    collectionSelector.ToFunc(),
                    func).Wrapper;
            }
            else
            {
                var innerView = collectionSelector.Body.Eval<IObservableSource<TCollection>>().AsSetView();

                var func = CreateTransformation(resultSelector, innerView);
                return new LiveViews.SelectMany.CartesianProductSetView<T, TCollection, TResult>(
                    MakeBinaryViewArgs(innerView),
                    func).Wrapper;
            }
        }

        public View<TResult> SelectMany<TResult>(Expression<Func<T, IObservableSource<TResult>>> selector)
        {
            Argument.NotNull(selector, nameof(selector));

            this.OnExpectedToBeLoaded();

            // The combiner returns its second argument, so each result is the inner element
            // itself.
            LiveViews.Transformation.BinaryTransformation<T, TResult, TResult> combiner = LiveViews.Transformation.SecondParameterBinaryTransformation<T, TResult>.Instance;
            if (selector.IsDependentOnParameters())
            {
                return new LiveViews.SelectMany.ExpansionSetView<T, TResult, TResult>(
                    this.MakeUnaryViewArgs(),
                    selector.ToFunc(),
                    combiner).Wrapper;
            }
            else
            {
                var innerView = selector.Body.Eval<IObservableSource<TResult>>().AsSetView();
                return new LiveViews.SelectMany.CartesianProductSetView<T, TResult, TResult>(
                    MakeBinaryViewArgs(innerView),
                    combiner).Wrapper;
            }
        }

        public View<T> Concat(IObservableSource<T> second)
        {
            Argument.NotNull(second, nameof(second));

            this.OnExpectedToBeLoaded();
            // The second source is made live with preserved order; if either side does not
            // preserve order the result is a set view, and only when both preserve it does a list
            // view keep the concatenated order.
            var innerView = second.AsLive(ViewOrder.Preserved);
            if (this.RootOp.OrderForNewOperators == ViewOrder.NotPreserved || innerView.RootOp.OrderForNewOperators == ViewOrder.NotPreserved)
            {
                return new LiveViews.Union.ConcatSetView<T>(this.MakeBinaryViewArgs(innerView.RootOp)).Wrapper;
            }
            else
            {
                return new LiveViews.Union.ConcatListView<T>(this.MakeBinaryViewArgs(innerView.RootOp)).Wrapper;
            }
        }

        public View<T> Union(IObservableSource<T> second)
        {
            Argument.NotNull(second, nameof(second));

            this.OnExpectedToBeLoaded();
            var innerView = second.AsLive(ViewOrder.Preserved);
            // Union always produces a set view, whatever the order settings of the two inputs.
            return new LiveViews.Union.UnionSetView<T>(this.MakeBinaryViewArgs(innerView.RootOp)).Wrapper;
        }

        /// <summary>
        /// Defines a view bound to this instance that can be referenced in the <see cref="View{TResult}"/> returned from <paramref name="selector"/>.
        /// </summary>
        /// <typeparam name="TResult">The type of the result view rows.</typeparam>
        /// <param name="selector">A projection function to apply to the attached view.</param>
        /// <returns>
        /// A new <see cref="View{TResult}"/> from the <paramref name="selector"/> function.
        /// </returns>
        public View<TResult> AttachView<TResult>(Func<View<T>, View<TResult>> selector)
        {
            // Uses the singleton key, so this overload can attach only one view and cannot be
            // combined with keyed attachments.
            return AttachView(ViewImpl._singletonAttachedObjectKey, selector);
        }

        /// <summary>
        /// Defines a view bound to this instance that can be referenced in the <see cref="View{TResult}"/> returned from <paramref name="selector"/>.
        /// </summary>
        /// <typeparam name="TResult">The type of the result view rows.</typeparam>
        /// <param name="subqueryId">The unique identifier of the subquery.</param>
        /// <param name="selector">A projection function to apply to the attached view.</param>
        /// <returns>
        /// A new <see cref="View{TResult}"/> from the <paramref name="selector"/> function.
        /// </returns>
        public View<TResult> AttachView<TResult>(object subqueryId, Func<View<T>, View<TResult>> selector)
        {
            Argument.NotNull(subqueryId, nameof(subqueryId));
            Argument.NotNull(selector, nameof(selector));

            // A key that was used before returns its stored view; if that view has a different
            // type, the failed cast becomes an ArgumentException naming the key and both types.
            if (RootOp.UserAttachedObjects.TryGetValue(subqueryId, out object obj))
            {
                //The view was already created; just return it.
                try
                {
                    return (View<TResult>)obj;
                }
                catch (InvalidCastException)
                {
                    throw new ArgumentException(nameof(subqueryId), EMLiveViews.View_AttachView_InvalidKey.InvariantFormat(
                        subqueryId, obj.GetType(), typeof(View<TResult>)));
                }
            }
            else
            {
                // Singleton and keyed attachments exclude each other: the singleton is allowed
                // only when nothing is attached, and a keyed view only when the singleton is
                // absent. For example, after AttachView(selector), a call to AttachView("a",
                // selector) throws.
                if (subqueryId == ViewImpl._singletonAttachedObjectKey)
                {
                    if (RootOp.UserAttachedObjects.Count > 0)
                    {
                        throw new InvalidOperationException(EMLiveViews.View_AlreadyHasAttachedViews);
                    }
                }
                else if (RootOp.UserAttachedObjects.ContainsKey(ViewImpl._singletonAttachedObjectKey))
                {
                    throw new InvalidOperationException(EMLiveViews.View_AlreadyHasAttachedViews);
                }
                // The selector builds the view from this one; a result already attached to another
                // view is rejected before it is stored under the key and attached to this root
                // operator.
                var res = selector.Invoke(this);
                if (res.RootOp.IsAttachedToAnotherView)
                {
                    throw new InvalidOperationException(EMLiveViews.View_IsAlreadyAttached);
                }

                RootOp.UserAttachedObjects.Add(subqueryId, res);
                res.RootOp.AttachTo(RootOp);
                return res;
            }
        }

        /// <summary>
        /// Defines an <see cref="AggregationView{T,TResult}"/> that can be referenced in the <see cref="View{TResult}"/> of the parent view.
        /// </summary>
        /// <typeparam name="TResult">The type of the result view rows.</typeparam>
        /// <param name="subqueryId">The unique identifier of the subquery.</param>
        /// <param name="selector">A function that creates the aggregation view.</param>
        /// <returns>
        /// The new <see cref="AggregationView{T,TResult}"/>.
        /// </returns>
        public AggregationView<T, TResult> AttachAggregationView<TResult>(object subqueryId, Func<View<T>, AggregationView<T, TResult>> selector)
        {
            // The result is cast back to AggregationView, so a key that already holds a view of
            // another type fails the cast.
            return (AggregationView<T, TResult>)AttachView<TResult>(subqueryId, v => selector(v));
        }

        /// <summary>
        /// Defines an <see cref="AggregationView{T,TResult}"/> that can be referenced in the <see cref="View{TResult}"/> of the parent view.
        /// </summary>
        /// <typeparam name="TResult">The type of the result view rows.</typeparam>
        /// <param name="selector">A function that creates the aggregation view.</param>
        /// <returns>
        /// The new <see cref="AggregationView{T,TResult}"/>.
        /// </returns>
        public AggregationView<T, TResult> AttachAggregationView<TResult>(Func<View<T>, AggregationView<T, TResult>> selector)
        {
            return AttachAggregationView(ViewImpl._singletonAttachedObjectKey, selector);
        }

        #endregion

        internal override void OnViewInitialized()
        {
            base.OnViewInitialized();

            // Declared as null first so the lambda can remove itself; it runs once, refreshing the
            // collection view, moving to the first item and unsubscribing.
            EventHandler? moveToFirst = null;
            moveToFirst = (a, b) =>
            {
                ((ICollectionView)this).Refresh();
                MoveToFirst();
                FrontEnd.RowCollectionInitialized -= moveToFirst;
            };

            // If the row collection is already initialized the handler runs at once; otherwise it
            // waits for the front end's initialization event.
            if (FrontEnd.IsRowCollectionInitialized)
            {
                moveToFirst(null, null);
            }
            else
            {
                FrontEnd.RowCollectionInitialized += moveToFirst;
            }
        }

        internal override View<object> AsDynamicCore()
        {
            // Only views that have a result-selector transformation can become dynamic.
            if (this.RootOp.Transformation == null)
            {
                throw new NotSupportedException(EMLiveViews.View_NoResultSelector);
            }

            // A view already typed as object whose items are enhanced is returned as is.
            if (this is View<object> && RootOp.ItemsAreEnhanced)
            {
                return (View<object>)(object)this;
            }

            var function = this.RootOp.Transformation.Function;
            // A null replacement means the function could not be converted, and the message
            // reports that a result selector producing an anonymous type was expected; otherwise
            // the root operator is cloned with the converted function.
            var replacement = ViewItemEnhancement.ConvertToDynamic(function);
            if (replacement == null)
            {
                throw new NotSupportedException((EMLiveViews.View_ResultSelectorWithAnonymousTypeExpected).InvariantFormat(function));
            }

            return RootOp.Clone<object>(replacement).Wrapper;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString() => RootOp.ToString();

        internal override System.Collections.IList GetList()
        {
            // The WPF binding mode receives a collection view proxy over this view, while any
            // other mode binds straight to the row collection.
            return GetBindingMode() == DataBindingMode.WPF ? new CollectionViewProxy(this) : (IList)Rows;
        }

        /// <summary>
        /// Listener counts are kept by the root operator, which is also notified from the Changed
        /// accessors.
        /// </summary>
        internal override void IncreaseListenerCount(Delegate handler) => RootOp.IncreaseListenerCount(handler);

        internal override void DecreaseListenerCount(Delegate handler) => RootOp.DecreaseListenerCount(handler);

        internal override ReadOnlyObservableCollection<object> GetGroups()
        {
            if (_groupBy == null)
            {
                // The manager is built over the row collection's group descriptions the first time
                // groups are requested.
                _groupBy = new GroupByManager<T>(this, Rows.GroupDescriptions);
            }
            return _groupBy.Groups;
        }

        [DoNotObfuscate, DoNotPrune]
        internal override ICollectionView CreateCollectionView()
        {
            // Each call creates a new collection view over this view, passing null as the second
            // constructor argument.
            return new C1CollectionView<T>(this, null);
        }
    }
}
