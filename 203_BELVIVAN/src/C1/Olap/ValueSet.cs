using System;
using System.Collections.Generic;
using System.Collections;

namespace C1.Olap
{
    /// <summary>
    /// Represents a set of values in which no value may occur more than once.
    /// </summary>
    /// <typeparam name="T">Type of values in the set.</typeparam>
    public class ValueSet<T> : IEnumerable<T>
    {
        #region ** fields
        /// <summary>
        /// Backed by a dictionary's keys. Enumeration has followed insertion order as long as
        /// nothing was removed, and Sort relies on that.
        /// </summary>
        private Dictionary<T, bool> _d;
        #endregion

        #region ** ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ValueSet&lt;T>"/> class.
        /// </summary>
        public ValueSet()
        {
            _d = new Dictionary<T, bool>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueSet&lt;T>"/> class using the specified
        /// equality comparer.
        /// </summary>
        /// <param name="comparer">Equality comparer used to compare values.</param>
        public ValueSet(IEqualityComparer<T> comparer)
        {
            _d = new Dictionary<T, bool>(comparer);
        }
        #endregion

        #region ** methods
        /// <summary>
        /// Adds a value to this <see cref="ValueSet&lt;T>"/>.
        /// </summary>
        /// <param name="value">Value to add.</param>
        public void Add(T value)
        {
            // Adding an existing value does nothing, which removes duplicates.
            _d[value] = true;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ValueSet&lt;T>"/> contains a given value.
        /// </summary>
        /// <param name="value">Value to search for in this <see cref="ValueSet&lt;T>"/>.</param>
        /// <returns>Whether this <see cref="ValueSet&lt;T>"/> contains the given value.</returns>
        public bool Contains(T value)
        {
            return _d.ContainsKey(value);
        }

        /// <summary>
        /// Clears the contents of this <see cref="ValueSet&lt;T>"/>.
        /// </summary>
        public void Clear()
        {
            _d.Clear();
        }

        /// <summary>
        /// Gets the number of values in this <see cref="ValueSet&lt;T>"/>.
        /// </summary>
        /// <returns>Number of values in this <see cref="ValueSet&lt;T>"/>.</returns>
        public int Count
        {
            get { return _d.Count; }
        }

        /// <summary>
        /// Sorts the items of this <see cref="ValueSet&lt;T>"/>. 
        /// </summary>
        public void Sort()
        {
            var l = new List<T>();
            foreach (var value in this)
            {
                l.Add(value);
            }
            // Sort rebuilds the set in sorted order, which Clear followed by Add reproduces in
            // enumeration.
            l.Sort(new Comparer());
            this.Clear();
            foreach (var value in l)
            {
                this.Add(value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ValueSet&lt;T>"/> contains the same
        /// values as a given array.
        /// </summary>
        /// <param name="values">Array to compare to this <see cref="ValueSet&lt;T>"/>.</param>
        /// <returns>Whether this <see cref="ValueSet&lt;T>"/> contains the same values as the given array.</returns>
        public bool SameValues(T[] values)
        {
            if (values == null || values.Length != Count)
            {
                return false;
            }
            for (int i = 0; i < values.Length; i++)
            {
                if (!Contains(values[i]))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region ** util
        /// <summary>
        /// Gets a simple list object that contains all the items in this <see cref="ValueSet&lt;T>"/>, enabling 
        /// the list to be modified without modifying this <see cref="ValueSet&lt;T>"/>.
        /// </summary>
        public List<T> ToList()
        {
            var result = new List<T>();
            foreach (var value in this)
            {
                result.Add(value);
            }
            return result;
        }
        /// <summary>
        /// Gets an array containing all the items in this <see cref="ValueSet&lt;T>"/>, enabling 
        /// the list to be modified without modifying this <see cref="ValueSet&lt;T>"/>.
        /// </summary>
        public T[] ToArray()
        {
            var result = new T[Count];
            int i = 0;
            foreach (var value in this)
            {
                result[i++] = value;
            }
            return result;
        }
        #endregion

        #region ** IEnumerable<T> Members

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return _d.Keys.GetEnumerator();
        }

        #endregion

        #region ** IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _d.Keys.GetEnumerator();
        }

        #endregion

        #region ** nested classes

        /// <summary>
        /// Values that are not comparable sort after comparable ones. Comparing values of different
        /// types can throw.
        /// </summary>
        class Comparer : IComparer<T>
        {
            public int Compare(T x, T y)
            {
                var ix = x as IComparable;
                var iy = y as IComparable;
                if (ix != null && iy != null)
                {
                    return ix.CompareTo(iy);
                }
                if (ix == null && iy == null)
                {
                    return 0;
                }
                if (ix != null)
                {
                    return -1;
                }
                return 1;
            }
        }
        #endregion
    }
}
