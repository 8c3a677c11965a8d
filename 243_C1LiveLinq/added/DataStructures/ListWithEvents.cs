// Written for the build: the array list that reports each change to its owner (the live views keep their
// rows in it, the materialized list its items; no part holds it). Each Add, Insert, RemoveAt, Clear and
// replacing set calls the owner's callback with the event data CreateEventData makes, unless the caller
// passes raiseEvents = false.
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.LiveLinq.DataStructures
{
    internal abstract class ListWithEventsBase<TData, TEventData> : IList<TData>
    {
        private readonly Action<TEventData> _onChanged;
        internal TData[] _items;
        internal int _size;

        /// <summary>The ordinal last found by a search; callers use it as a hint for the next search.</summary>
        internal int _lastUsedItem = -1;

        protected ListWithEventsBase(Action<TEventData> onChanged, int count)
        {
            _onChanged = onChanged;
            _items = new TData[Math.Max(count, 4)];
        }

        /// <summary>When false, adding an item that is already in the list throws.</summary>
        public bool MayContainDuplicates { get; set; }

        internal abstract TEventData CreateEventData(TData data, SourceChangeType changeType, int ordinal);

        private void Raise(TData data, SourceChangeType changeType, int ordinal)
        {
            if (_onChanged != null)
                _onChanged(CreateEventData(data, changeType, ordinal));
        }

        public int Count
        {
            get { return _size; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public TData this[int index]
        {
            get
            {
                if ((uint)index >= (uint)_size)
                    throw new ArgumentOutOfRangeException("index");
                return _items[index];
            }
            set
            {
                if ((uint)index >= (uint)_size)
                    throw new ArgumentOutOfRangeException("index");
                TData old = _items[index];
                _items[index] = value;
                if (!EqualityComparer<TData>.Default.Equals(old, value))
                {
                    Raise(old, SourceChangeType.Remove, index);
                    Raise(value, SourceChangeType.Add, index);
                }
            }
        }

        public void EnsureCapacity(int capacity)
        {
            if (_items.Length >= capacity)
                return;
            int newCapacity = Math.Max(capacity, _items.Length * 2);
            Array.Resize(ref _items, newCapacity);
        }

        public void Add(TData item)
        {
            Add(item, true);
        }

        public void Add(TData item, bool raiseEvents)
        {
            Insert(_size, item, raiseEvents);
        }

        public void Insert(int index, TData item)
        {
            Insert(index, item, true);
        }

        public void Insert(int index, TData item, bool raiseEvents)
        {
            if ((uint)index > (uint)_size)
                throw new ArgumentOutOfRangeException("index");
            if (!MayContainDuplicates && Contains(item))
                throw new InvalidOperationException(EMCommon.Collection_DuplicateItem.InvariantFormat(item));
            EnsureCapacity(_size + 1);
            if (index < _size)
                Array.Copy(_items, index, _items, index + 1, _size - index);
            _items[index] = item;
            _size++;
            if (raiseEvents)
                Raise(item, SourceChangeType.Add, index);
        }

        public void RemoveAt(int index)
        {
            RemoveAt(index, true);
        }

        public void RemoveAt(int index, bool raiseEvents)
        {
            if ((uint)index >= (uint)_size)
                throw new ArgumentOutOfRangeException("index");
            TData item = _items[index];
            _size--;
            if (index < _size)
                Array.Copy(_items, index + 1, _items, index, _size - index);
            _items[_size] = default(TData);
            if (_lastUsedItem >= _size)
                _lastUsedItem = -1;
            if (raiseEvents)
                Raise(item, SourceChangeType.Remove, index);
        }

        public bool Remove(TData item)
        {
            int index = IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool raiseEvents)
        {
            Array.Clear(_items, 0, _size);
            _size = 0;
            _lastUsedItem = -1;
            if (raiseEvents)
                Raise(default(TData), SourceChangeType.Reset, -1);
        }

        public bool Contains(TData item)
        {
            return IndexOf(item) >= 0;
        }

        public int IndexOf(TData item)
        {
            return Array.IndexOf(_items, item, 0, _size);
        }

        public int IndexOf(Predicate<TData> match)
        {
            for (int i = 0; i < _size; i++)
            {
                if (match(_items[i]))
                    return i;
            }
            return -1;
        }

        /// <summary>The last ordinal at or before startIndex that holds item, or -1.</summary>
        public int LastIndexOf(TData item, int startIndex)
        {
            return LastIndexOf(item, startIndex, startIndex + 1);
        }

        /// <summary>The last ordinal holding item among the count ordinals that end at startIndex, or -1.</summary>
        public int LastIndexOf(TData item, int startIndex, int count)
        {
            if (_size == 0)
                return -1;
            return Array.LastIndexOf(_items, item, startIndex, count);
        }

        /// <summary>True when the item at index is item.</summary>
        public bool SameItem(TData item, int index)
        {
            return index >= 0 && index < _size && EqualityComparer<TData>.Default.Equals(_items[index], item);
        }

        public void CopyTo(TData[] array, int arrayIndex)
        {
            array.CheckCopyToArgs(arrayIndex, _size);
            Array.Copy(_items, 0, array, arrayIndex, _size);
        }

        public IEnumerator<TData> GetEnumerator()
        {
            for (int i = 0; i < _size; i++)
                yield return _items[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A list that reports its changes as <see cref="SourceChangeEventArgs{T}"/>.
    /// </summary>
    internal class ListWithEvents<T> : ListWithEventsBase<T, SourceChangeEventArgs<T>>
    {
        public ListWithEvents(Action<SourceChangeEventArgs<T>> onChanged, int count)
            : base(onChanged, count)
        {
        }

        internal override SourceChangeEventArgs<T> CreateEventData(T data, SourceChangeType changeType, int ordinal)
        {
            return changeType == SourceChangeType.Reset
                ? SourceChangeEventArgs<T>.Reset
                : new SourceChangeEventArgs<T>(data, changeType, ordinal);
        }
    }
}
