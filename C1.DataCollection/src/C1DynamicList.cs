// Written for the build: the sparse lists the grid control layer (027's and 096's GridControlAdapter) keeps its
// row and column infos and sizes in; no part holds them. Built once here, under the namespace the callers name;
// the Blazor grid (216) and the WinUI grid (163) are granted access in InternalsVisibleTo.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataCollection
{
    /// <summary>
    /// A list of <paramref name="count"/> items that start as the default value; ranges can be inserted, removed,
    /// moved and cleared back to the default.
    /// </summary>
    internal class C1DynamicList<T>
    {
        private readonly List<T> _items;
        private readonly T _default;

        public C1DynamicList(int count, int chunkSize) : this(count, default(T), chunkSize)
        {
        }

        protected C1DynamicList(int count, T defaultValue, int chunkSize)
        {
            _default = defaultValue;
            _items = Enumerable.Repeat(defaultValue, count).ToList();
        }

        public int Count => _items.Count;

        public T this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        /// <summary>
        /// The items with their indexes; with <paramref name="ignoreDefault"/> only those that differ from the default.
        /// </summary>
        public IEnumerable<Tuple<int, T>> GetItems(bool ignoreDefault = false)
        {
            for (int i = 0; i < _items.Count; i++)
                if (!ignoreDefault || !EqualityComparer<T>.Default.Equals(_items[i], _default))
                    yield return Tuple.Create(i, _items[i]);
        }

        public void InsertRange(int index, int count) => _items.InsertRange(index, Enumerable.Repeat(_default, count));

        public void RemoveRange(int index, int count) => _items.RemoveRange(index, count);

        public void ClearRange(int index, int count)
        {
            for (int i = index; i < index + count && i < _items.Count; i++)
                _items[i] = _default;
        }

        public void MoveRange(int oldIndex, int newIndex, int count)
        {
            var moved = _items.GetRange(oldIndex, count);
            _items.RemoveRange(oldIndex, count);
            _items.InsertRange(newIndex, moved);
        }
    }

    /// <summary>
    /// A list of lengths (row heights, column widths) that also gives the offset of an item: the sum of the lengths
    /// before it.
    /// </summary>
    internal class C1LengthList : C1DynamicList<double>
    {
        public C1LengthList(int count, double defaultValue, int chunkSize) : base(count, defaultValue, chunkSize)
        {
        }

        /// <summary>
        /// Sets a length and returns how much it grew (negative when it shrank).
        /// </summary>
        public double SetItem(int index, double value)
        {
            var old = this[index];
            this[index] = value;
            return value - old;
        }

        public double GetOffset(int index)
        {
            double offset = 0;
            for (int i = 0; i < index && i < Count; i++)
                offset += this[i];
            return offset;
        }
    }
}
