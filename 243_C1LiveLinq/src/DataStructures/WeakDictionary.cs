/*
 * Dictionary that holds its keys weakly and its values strongly. Each stored key sits in a
 * KeyEntry that stays strong while it is added and is made weak right after. Lookups wrap the
 * probe key in a fresh strong entry, and the entry comparer matches entries by the key comparer
 * and a hash cached at creation. Collect runs before each Add and each indexer set, and removes
 * entries whose key has been collected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace C1.LiveLinq.DataStructures
{
    [DebuggerDisplay("Count = {Count}")]
    [DebuggerTypeProxy(typeof(SequenceDebugView))]
    internal class WeakDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        #region KeyEntry

        class KeyEntry
        {
            public readonly int HashCode;
            TKey _key;
            WeakReference _ref;

            /// <summary>
            /// An entry that has not been made weak, such as a lookup probe, counts as alive.
            /// </summary>
            public bool IsAlive { get { return _ref == null || _ref.IsAlive; } }
            public TKey Key { get { return _ref != null ? (TKey)_ref.Target : _key; } }

            /// <summary>
            /// key must not be null, since calling GetHashCode on it would throw
            /// NullReferenceException.
            /// </summary>
            public KeyEntry(TKey key)
            {
                _key = key;
                HashCode = key.GetHashCode();  // cache hashcode because it otherwise can fail later when REF becomes dead
            }

            /// <summary>
            /// Idempotent; swaps the strong key for a WeakReference, so only references held
            /// elsewhere keep the key alive.
            /// </summary>
            public void MakeWeak()
            {
                if (_ref != null)
                    return;

                _ref = new WeakReference(_key);
                _key = default(TKey);
            }
        }

        class KeyEntryComparer : IEqualityComparer<KeyEntry>
        {
            IEqualityComparer<TKey> _keyComparer;

            public KeyEntryComparer(IEqualityComparer<TKey> keyComparer)
            {
                _keyComparer = keyComparer ?? EqualityComparer<TKey>.Default;
            }

            public bool Equals(KeyEntry x, KeyEntry y)
            {
                // An entry whose key was collected equals only itself, so lookups can no longer find
                // it.
                if (ReferenceEquals(x, y))
                    return true;
                return x.IsAlive && y.IsAlive && _keyComparer.Equals(x.Key, y.Key);
            }

            /// <summary>
            /// Uses the cached hash, so a dead entry still hashes to its bucket and Collect can
            /// remove it by reference.
            /// </summary>
            public int GetHashCode(KeyEntry obj)
            {
                return obj.HashCode;
            }
        }

        #endregion

        #region Internals

        Dictionary<KeyEntry, TValue> _store;

        KeyEntry ToEntry(TKey key)
        {
            return new KeyEntry(key);
        }

        #endregion

        #region Constructors

        public WeakDictionary()
            : this(null)
        { }

        public WeakDictionary(IEqualityComparer<TKey> comparer)
        {
            var entryComparer = new KeyEntryComparer(comparer);
            _store = new Dictionary<KeyEntry, TValue>(entryComparer);
        }

        #endregion

        #region IDictionary<TKey,TValue> Members

        public void Add(TKey key, TValue value)
        {
            Collect();

            // The entry is made weak only after Dictionary.Add succeeds; on a duplicate key, Add
            // throws ArgumentException and the strong entry is dropped.
            var entry = ToEntry(key);
            _store.Add(entry, value);
            entry.MakeWeak();
        }

        public bool Remove(TKey key)
        {
            // Removal, lookups and reads build a strong probe entry, which matches the stored weak
            // entry while its key is alive.
            return _store.Remove(ToEntry(key));
        }

        public TValue this[TKey key]
        {
            get { return _store[ToEntry(key)]; }
            set
            {
                Collect();

                var entry = ToEntry(key);
                // On an existing key, the Dictionary keeps its stored entry and replaces only the
                // value, so the new probe entry is discarded; only a newly stored entry is made
                // weak.
                bool exists = _store.ContainsKey(entry);
                _store[entry] = value;
                if (!exists)
                    entry.MakeWeak();
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _store.TryGetValue(ToEntry(key), out value);
        }

        public bool ContainsKey(TKey key)
        {
            return _store.ContainsKey(ToEntry(key));
        }

        public bool ContainsValue(TValue value)
        {
            return _store.ContainsValue(value);
        }

        public void Collect()
        {
            if (_store.Count == 0)
                return;

            // Dead entries are gathered first, because removing from a Dictionary while
            // enumerating its keys would throw.
            List<KeyEntry> deadKeys = null;

            foreach (KeyEntry entry in _store.Keys)
            {
                if (!entry.IsAlive)
                {
                    if (deadKeys == null)
                        deadKeys = new List<KeyEntry>();
                    deadKeys.Add(entry);
                }
            }

            if (deadKeys == null)
                return;

            foreach (KeyEntry entry in deadKeys)
                _store.Remove(entry);
        }

        public void Clear()
        {
            _store.Clear();
        }

        #endregion

        #region IEnumerable<KeyValuePair<TKey,TValue>> Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Nothing is collected here, so a key that has died since the last Collect is still
            // listed with its value, and for reference-type keys it comes out as null.
            foreach (KeyValuePair<KeyEntry, TValue> pair in _store)
                yield return new KeyValuePair<TKey, TValue>(pair.Key.Key, pair.Value);
        }

        #endregion
    }
}
