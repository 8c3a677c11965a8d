// Written for the build: a typed list over an untyped IList (the observable list adapter, result-order keys
// and the collection-view decorators wrap lists with it; no part holds it). Reads cast the items to T;
// writes go to the wrapped list.
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.LiveLinq.Collections
{
    internal class ListAdapter<T> : IList<T>, IList, IListAdapter
    {
        private readonly IList _list;

        public ListAdapter(IList list)
        {
            Argument.NotNull(list, "list");
            _list = list;
        }

        public object OriginalList
        {
            get { return _list; }
        }

        public T this[int index]
        {
            get { return (T)_list[index]; }
            set { _list[index] = value; }
        }

        object IList.this[int index]
        {
            get { return _list[index]; }
            set { _list[index] = value; }
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public bool IsReadOnly
        {
            get { return _list.IsReadOnly; }
        }

        bool IList.IsFixedSize
        {
            get { return _list.IsFixedSize; }
        }

        object ICollection.SyncRoot
        {
            get { return _list.SyncRoot; }
        }

        bool ICollection.IsSynchronized
        {
            get { return _list.IsSynchronized; }
        }

        public void Add(T item)
        {
            _list.Add(item);
        }

        int IList.Add(object value)
        {
            return _list.Add(value);
        }

        public void Clear()
        {
            _list.Clear();
        }

        public bool Contains(T item)
        {
            return _list.Contains(item);
        }

        bool IList.Contains(object value)
        {
            return _list.Contains(value);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            _list.CopyTo(array, index);
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (object item in _list)
                yield return (T)item;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        public int IndexOf(T item)
        {
            return _list.IndexOf(item);
        }

        int IList.IndexOf(object value)
        {
            return _list.IndexOf(value);
        }

        public void Insert(int index, T item)
        {
            _list.Insert(index, item);
        }

        void IList.Insert(int index, object value)
        {
            _list.Insert(index, value);
        }

        public bool Remove(T item)
        {
            int index = _list.IndexOf(item);
            if (index < 0)
                return false;
            _list.RemoveAt(index);
            return true;
        }

        void IList.Remove(object value)
        {
            _list.Remove(value);
        }

        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }
    }
}
