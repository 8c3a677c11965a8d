/*
 * Keeps one value per key: Push stores or replaces a value, and Pull or TryPull take a value out
 * while removing its key, so a pulled value can be taken only once. The other members pass
 * straight through to a private Dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace C1.LiveLinq.DataStructures
{
    [DebuggerDisplay("{_items}")]
    class Associations<TKey, TValue>
    {
        readonly Dictionary<TKey, TValue> _items; 

        public Associations()
        {
            _items = new Dictionary<TKey, TValue>();
        }

        public int Count { get { return _items.Count; } }

        public void Push(TKey key, TValue value)
        {
            _items[key] = value;
        }

        public bool TryPull(TKey key, out TValue value)
        {
            // Remove with an out value finds and deletes the entry in one step. On a missing key
            // it returns false and leaves value at its default.
            return _items.Remove(key, out value);
        }

        public TValue Pull(TKey key)
        {
            TValue value;
            if (!_items.Remove(key, out value))
                throw new ArgumentException(EMCommon.DataStructures_KeyNotFound);
            return value;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _items.TryGetValue(key, out value);
        }

        public TValue this[TKey key]
        {
            get { return _items[key]; }
            set { _items[key] = value; }
        }

        public void Clear()
        {
            _items.Clear();
        }

        public bool Remove(TKey key)
        {
            return _items.Remove(key);
        }
    }
}
