// Written for the build: the growing buffer that Sequence's caching enumerable fills while its source is
// enumerated (no part holds it). Items are kept in fixed-size pages, so growing never copies the items
// already stored.
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.LiveLinq
{
    internal sealed class PagedSequence<T> : ICollection<T>, ICollection
    {
        private const int PageSize = 256;
        private readonly List<T[]> _pages = new List<T[]>();
        private int _count;

        public int Count
        {
            get { return _count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T item)
        {
            int offset = _count % PageSize;
            if (offset == 0)
                _pages.Add(new T[PageSize]);
            _pages[_pages.Count - 1][offset] = item;
            _count++;
        }

        public void Clear()
        {
            _pages.Clear();
            _count = 0;
        }

        public bool Contains(T item)
        {
            var comparer = EqualityComparer<T>.Default;
            foreach (var x in this)
            {
                if (comparer.Equals(x, item))
                    return true;
            }
            return false;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            ((ICollection)this).CopyTo(array, arrayIndex);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            array.CheckCopyToArgs(index, _count);
            foreach (var item in this)
                array.SetValue(item, index++);
        }

        public bool Remove(T item)
        {
            throw new NotSupportedException();
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < _count; i++)
                yield return _pages[i / PageSize][i % PageSize];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }
    }
}
