// Written for the build: the live sorted view View<T>.OrderBy makes (OrderingViewImpl, with its wrapper
// OrderedView<T>), the wrapper of a group (GroupView) and the group list of a view's collection view
// (GroupByManager); no part holds them. The sorted view keeps its source's rows ordered by its key: an
// added row goes to its place, a modified one moves when its key changed, a removed one is dropped.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using C1.LiveLinq.LiveViews.Ordering;
using C1.LiveLinq.Metadata;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Utils.DataBinding;

namespace C1.LiveLinq.LiveViews.Ordering
{
    internal sealed class OrderingViewImpl<T> : UnaryView<T, T>, IOrdering
    {
        private readonly IOrderingKeySegment<T> _key;
        private RowListWithEvents<T> _rows;

        public OrderingViewImpl(UnaryViewArguments<T> args, IOrderingKeySegment<T> key)
            : base(args)
        {
            Argument.NotNull(key, "key");
            _key = key;
        }

        protected override void Initialize()
        {
            _rows = new RowListWithEvents<T>(OnChanged, Source.View.Count);
            base.Initialize();
        }

        internal override View<T> CreateWrapper()
        {
            return new OrderedView<T>(this);
        }

        internal new OrderedView<T> Wrapper
        {
            get { return (OrderedView<T>)base.Wrapper; }
        }

        public override OperatorType OpType
        {
            get { return OperatorType.Ordering; }
        }

        public override ViewType Type
        {
            get { return ViewType.List; }
        }

        /// <summary>The rows keep the order of the key, so operators over this view keep it too.</summary>
        public override ViewOrder Order
        {
            get { return ViewOrder.Preserved; }
        }

        internal override bool ProducesNewRows
        {
            get { return false; }
        }

        protected override bool HasRowsOfCore(ViewImpl<T> view)
        {
            return Source.View.HasRowsOf(view);
        }

        protected override UnaryView<T, T> Clone(UnaryViewArguments<T> args)
        {
            return new OrderingViewImpl<T>(args, _key);
        }

        protected override IEnumerable<T> CreateQuery()
        {
            return _key.OrderBy(Source.View.AsItems());
        }

        protected override int GetCount()
        {
            return _rows.Count;
        }

        public override int IndexOf(ViewRow<T> row)
        {
            return _rows.IndexOf(row);
        }

        public override ViewRow<T> this[int ordinal]
        {
            get { return _rows[ordinal]; }
        }

        protected override IEnumerator<ViewRow<T>> GetEnumeratorCore()
        {
            return _rows.GetEnumerator();
        }

        protected override void RebuildCore()
        {
            // A stable sort: rows with equal keys keep their source order.
            var sorted = Source.View.Select((row, i) => new KeyValuePair<int, ViewRow<T>>(i, row)).ToList();
            sorted.Sort((x, y) =>
            {
                int c = _key.Compare(x.Value.Item, y.Value.Item);
                return c != 0 ? c : x.Key.CompareTo(y.Key);
            });
            _rows.Clear(false);
            foreach (var pair in sorted)
                _rows.Add(pair.Value, false);
        }

        /// <summary>The ordinal a row with item goes to: after the rows whose keys are not greater.</summary>
        private int FindPlace(T item)
        {
            int lo = 0, hi = _rows.Count;
            while (lo < hi)
            {
                int mid = (lo + hi) / 2;
                if (_key.Compare(_rows[mid].Item, item) <= 0)
                    lo = mid + 1;
                else
                    hi = mid;
            }
            return lo;
        }

        private bool IsInPlace(int index)
        {
            var item = _rows[index].Item;
            return (index == 0 || _key.Compare(_rows[index - 1].Item, item) <= 0)
                && (index == _rows.Count - 1 || _key.Compare(item, _rows[index + 1].Item) <= 0);
        }

        protected override void ProcessLog(SourceChanges<T> changes)
        {
            foreach (var change in changes)
            {
                var row = change.Row;
                switch (change.Type)
                {
                    case RowChangeType.Add:
                        _rows.Insert(FindPlace(row.Item), row);
                        break;
                    case RowChangeType.Remove:
                        {
                            int index = _rows.IndexOf(row);
                            if (index >= 0)
                                _rows.RemoveAt(index, change.AlternativeItem);
                        }
                        break;
                    case RowChangeType.Modify:
                    case RowChangeType.Replace:
                        {
                            int index = _rows.IndexOf(row);
                            if (index < 0)
                            {
                                _rows.Insert(FindPlace(row.Item), row);
                            }
                            else if (!IsInPlace(index))
                            {
                                _rows.RemoveAt(index, change.AlternativeItem);
                                _rows.Insert(FindPlace(row.Item), row);
                            }
                            else
                            {
                                OnChanged(change.WithOrdinal(index));
                            }
                        }
                        break;
                }
            }
        }

        IList<IKeyComponent> IOrdering.Keys
        {
            get { return new IKeyComponent[] { _key }; }
        }
    }
}

namespace C1.LiveLinq.LiveViews
{
    /// <summary>A live view sorted by a key (the result of OrderBy).</summary>
    public class OrderedView<T> : View<T>
    {
        internal OrderedView(ViewImpl<T> rootOp)
            : base(rootOp)
        {
        }
    }

    /// <summary>The items of a grouped view that share the key <see cref="Key"/>.</summary>
    public class GroupView<TKey, TElement> : View<TElement>
    {
        internal GroupView(ViewImpl<TElement> rootOp)
            : base(rootOp)
        {
        }

        /// <summary>The key of the group.</summary>
        public TKey Key
        {
            get { return ((IGrouping<TKey, ViewRow<TElement>>)RootOp).Key; }
        }

        /// <summary>The group's operation (the group of the grouping view over TSource items).</summary>
        internal ViewImpl<TElement> GetImpl<TSource>()
        {
            return RootOp;
        }

        /// <summary>The Key property of group items.</summary>
        internal static readonly PropertyDescriptor KeyProperty =
            PropertyDescriptorExtensions.CreatePropertyDescriptor(typeof(GroupView<TKey, TElement>).GetProperty("Key"), typeof(GroupView<TKey, TElement>));

        /// <summary>The property of group items that gives the group itself, its elements.</summary>
        internal static readonly PropertyDescriptor ContentProperty =
            new ThisPropertyDescriptor(typeof(GroupView<TKey, TElement>), "Content");
    }

    /// <summary>
    /// The groups of a view's items by its group descriptions, kept by a collection view over the view.
    /// </summary>
    internal sealed class GroupByManager<T>
    {
        private readonly C1CollectionView<T> _collectionView;

        public GroupByManager(View<T> view, ObservableCollection<GroupDescription> groupDescriptions)
        {
            Argument.NotNull(view, "view");
            Argument.NotNull(groupDescriptions, "groupDescriptions");
            _collectionView = new C1CollectionView<T>(view, null);
            foreach (var description in groupDescriptions)
                _collectionView.GroupDescriptions.Add(description);
            groupDescriptions.CollectionChanged += (s, e) =>
            {
                _collectionView.GroupDescriptions.Clear();
                foreach (var description in groupDescriptions)
                    _collectionView.GroupDescriptions.Add(description);
            };
        }

        public ReadOnlyObservableCollection<object> Groups
        {
            get { return _collectionView.Groups; }
        }
    }
}
