// Collection helpers of C1.Data that no part holds, written from their callers: the observable set the client
// table keeps its entities in, the live Where/page copies of query results and the one-way sync of a page.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using C1.LiveLinq;
using C1.LiveLinq.Utils;

namespace C1.Data.Util
{
    /// <summary>A set of items that reports each added and removed item (and item changes) as a LiveLinq source.</summary>
    internal class ObservableSet<T> : IObservableSource<T>, ICollection<T>
    {
        private readonly HashSet<T> _items = new HashSet<T>();
        private readonly bool _supportsItemOrdinals;

        /// <summary>When false, Clear reports each removed item instead of one Reset.</summary>
        internal bool _allowRaiseReset = true;

        public ObservableSet(bool supportsItemOrdinals)
        {
            _supportsItemOrdinals = supportsItemOrdinals;
        }

        public event EventHandler<SourceChangeEventArgs<T>> Changed;

        protected void OnChanged(T item, SourceChangeType changeType, string propertyName = null)
        {
            var handler = Changed;
            if (handler == null) return;
            var e = new SourceChangeEventArgs<T>(item, changeType, -1);
            if (propertyName != null) e.Details = propertyName;
            handler(this, e);
        }

        public bool Add(T item)
        {
            if (!_items.Add(item)) return false;
            OnChanged(item, SourceChangeType.Add);
            return true;
        }

        void ICollection<T>.Add(T item) => Add(item);

        public bool Remove(T item)
        {
            if (!_items.Remove(item)) return false;
            OnChanged(item, SourceChangeType.Remove);
            return true;
        }

        public void UnionWith(IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
                Add(item);
        }

        public void Clear()
        {
            if (_items.Count == 0) return;
            if (_allowRaiseReset)
            {
                _items.Clear();
                OnChanged(default(T), SourceChangeType.Reset);
            }
            else
            {
                foreach (var item in _items.ToList())
                    Remove(item);
            }
        }

        public bool Contains(T item) => _items.Contains(item);

        public int Count => _items.Count;

        public bool IsReadOnly => false;

        public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void EnableItemOrdinals()
        {
            if (!_supportsItemOrdinals)
                throw new NotSupportedException();
        }

        public bool SupportsItemOrdinals => false;

        public bool IsDeletedStateAvailable => false;

        public Func<T> CreateNew => null;
    }
}

namespace C1.Data.Collections
{
    internal static class CollectionSync
    {
        /// <summary>Keeps target equal to the source collection until the returned object is disposed.
        /// With synchronizeReset, target is filled from source at once.</summary>
        public static IDisposable SyncOneWay<T>(this ReadOnlyObservableCollection<T> source, ObservableCollection<T> target, bool synchronizeReset = false)
        {
            if (synchronizeReset)
                Reset(target, source);
            NotifyCollectionChangedEventHandler handler = (s, e) => Apply(target, e, source);
            ((INotifyCollectionChanged)source).CollectionChanged += handler;
            return Disposable.Create(() => ((INotifyCollectionChanged)source).CollectionChanged -= handler);
        }

        /// <summary>Applies a change of a source to its copy; a change it can't place resets the copy from source.</summary>
        internal static void Apply<T>(ObservableCollection<T> copy, NotifyCollectionChangedEventArgs e, IEnumerable<T> source)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewStartingIndex >= 0 && e.NewStartingIndex <= copy.Count)
                    {
                        int i = e.NewStartingIndex;
                        foreach (T item in e.NewItems)
                            copy.Insert(i++, item);
                        return;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldStartingIndex >= 0 && e.OldStartingIndex + e.OldItems.Count <= copy.Count)
                    {
                        for (int k = 0; k < e.OldItems.Count; k++)
                            copy.RemoveAt(e.OldStartingIndex);
                        return;
                    }
                    break;
            }
            Reset(copy, source);
        }

        internal static void Reset<T>(ObservableCollection<T> copy, IEnumerable<T> items)
        {
            var list = items.ToList();
            if (copy.SequenceEqual(list)) return;
            copy.Clear();
            foreach (var item in list)
                copy.Add(item);
        }
    }
}

namespace C1.Data
{
    using C1.Data.Util;

    /// <summary>Live copies of an observable collection: they are recomputed whenever the source changes.</summary>
    internal static class CollectionExtensions
    {
        /// <summary>Makes dest hold the items of src (LiveLinq's SyncOnce as an extension).</summary>
        public static void SyncOnce<T>(this ICollection<T> dest, IEnumerable<T> src)
        {
            C1.CollectionExtensions.SyncOnce(dest, src);
        }

        public static ReadOnlyObservableCollection<T> LiveWhere<T>(INotifyCollectionChanged source, Func<T, bool> predicate)
        {
            return Live<T>(source, items => items.Where(predicate));
        }

        public static ReadOnlyObservableCollection<T> LivePage<T>(INotifyCollectionChanged source, int pageSize, int pageIndex)
        {
            return Live<T>(source, items => items.Skip(pageSize * pageIndex).Take(pageSize));
        }

        private static ReadOnlyObservableCollection<T> Live<T>(INotifyCollectionChanged source, Func<IEnumerable<T>, IEnumerable<T>> select)
        {
            var items = (IEnumerable<T>)source;
            var copy = new ObservableCollection<T>(select(items));
            source.CollectionChanged += (s, e) => Collections.CollectionSync.Reset(copy, select(items));
            return new ReadOnlyObservableCollection<T>(copy);
        }
    }
}
