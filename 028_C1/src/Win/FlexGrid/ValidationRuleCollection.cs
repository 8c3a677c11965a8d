using System;
using System.Collections.Generic;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Collection of validation rules.
    /// </summary>
    public class ValidationRuleCollection : IList<ValidationRule>
    {
        #region ** fields

        /// <summary>
        /// Null items are allowed and stored like any other rule; every method that touches
        /// ParentCollection checks for null first.
        /// </summary>
        List<ValidationRule> _list = new List<ValidationRule>();

        #endregion

        #region ** ctor

        /// <summary>
        /// The owning column is fixed for the collection's lifetime, and rules reach the grid
        /// through it.
        /// </summary>
        internal ValidationRuleCollection(Column column)
        {
            this.Column = column;
        }

        #endregion

        #region ** IList<ValidationRule>

        /// <summary>
        /// Gets or sets a rule at the specified index.
        /// </summary>
        /// <param name="index">Index of an item.</param>
        public ValidationRule this[int index]
        {
            get { return _list[index]; }

            // The indexer setter sets ParentCollection on the new rule and clears it on
            // the replaced one, like Add, Insert, Remove and RemoveAt.
            set
            {
                var old = _list[index];
                if (old != null)
                {
                    old.ParentCollection = null;
                }
                if (value != null)
                {
                    value.ParentCollection = this;
                }
                _list[index] = value;
            }
        }

        /// <summary>
        /// Returns the number of items contained in this collection
        /// </summary>
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is read-only.
        /// </summary>
        public bool IsReadOnly => false;
       
        /// <summary>
        /// Adds an item to the end of the collection.
        /// </summary>
        /// <param name="item">Item to be added.</param>
        public void Add(ValidationRule item)
        {
            // Each rule is linked back to this collection so it can find its column and grid. A
            // rule added to a second collection is relinked to the last one.
            if (item != null)
            {
                item.ParentCollection = this;
            }

            _list.Add(item);
        }

        /// <summary>
        /// Adds the elements of the specified collection to the end of the collection.
        /// </summary>
        /// <param name="collection">The collection whose elements should be added to the end of the collection. 
        /// The collection itself cannot be null, but it can contain elements that are null, if type 
        /// is a reference type.</param>
        public void AddRange(IEnumerable<ValidationRule> collection)
        {
            // Goes through Add so that every item gets its parent link; a null collection throws
            // when enumerated.
            foreach (var item in collection)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Removes all the items from collection.
        /// </summary>
        public void Clear()
        {
            // Clear empties the list but leaves ParentCollection set on the removed rules.
            _list.Clear();
        }

        /// <summary>
        /// Gets a value indicating whether an item is in the collection.
        /// </summary>
        /// <param name="item">Item to locate.</param>
        /// <returns>true if item is found in the collection; otherwise, false.</returns>
        public bool Contains(ValidationRule item)
        {
            return _list.Contains(item);
        }

        /// <summary>
        /// Copies the elements of the collection to an array, starting at a particular
        /// array index.
        /// </summary>
        /// <param name="array">Destination array.</param>
        /// <param name="arrayIndex">First index to receive data.</param>
        public void CopyTo(ValidationRule[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Returns an index of a specified item in the collection.
        /// </summary>
        /// <param name="item">Item to look for.</param>
        /// <returns>Zero-based index of requested item.</returns>
        public int IndexOf(ValidationRule item)
        {
            return _list.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item to collection at a specified index.
        /// </summary>
        /// <param name="index">Numeric index of an item.</param>
        /// <param name="item">Item to be added to the collection.</param>
        public void Insert(int index, ValidationRule item)
        {
            if (item != null)
            {
                item.ParentCollection = this;
            }

            _list.Insert(index, item);
        }

        /// <summary>
        /// Returns an <see cref="IEnumerator"/> that can be used to iterate through the collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator"/> for the entire collection.</returns>
        public IEnumerator<ValidationRule> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        /// <summary>
        /// Returns an <see cref="IEnumerator"/> that can be used to iterate through the collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator"/> for the entire collection.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Removes the first occurrence of a specific item from the collection.
        /// </summary>
        /// <param name="item">Item to remove.</param>
        /// <returns>true if item is successfully removed; otherwise, false. This method also returns false if item was not found in the collection.</returns>
        public bool Remove(ValidationRule item)
        {
            // The parent link is cleared even when the item is not in this list, for example when
            // it belongs to another collection.
            if (item != null)
            {
                item.ParentCollection = null;
            }    

            return _list.Remove(item);
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">A zero-based index of an element to remove.</param>
        public void RemoveAt(int index)
        {
            // Reading through the indexer throws for an index out of range before anything is
            // changed.
            var rule = this[index];

            if (rule != null)
            {
                rule.ParentCollection = null;
            }

            _list.RemoveAt(index);
        }

        #endregion

        #region ** properties

        internal Column Column
        {
            get;
        }

        #endregion

    }
}
