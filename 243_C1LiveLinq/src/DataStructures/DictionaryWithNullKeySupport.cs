/*
 * Implements IDictionary so that a null key is allowed. Non-null keys live in an ordinary
 * Dictionary, and a null key's entry is held in a separate value field plus a presence flag.
 * Members check for a null key first and handle it with those two fields, since the inner
 * Dictionary throws ArgumentNullException on null keys. Enumeration and copying put the null-key
 * entry ahead of the map's entries. The Keys and Values views are created once and then read the
 * owner's fields on each call.
 */
using System;
using System.Collections.Generic;

namespace C1.LiveLinq.DataStructures
{
	//Workaround for .NET 4 WP7/Silverlight 4 that don't support null keys in Dictionary
	[System.Diagnostics.DebuggerTypeProxy(typeof(SequenceDebugView))]
	internal class DictionaryWithNullKeySupport<TKey, TValue> : IDictionary<TKey, TValue>
	{
		Dictionary<TKey, TValue> _map = new Dictionary<TKey, TValue>();

		TValue _nullKeyValue;
		/// <summary>
		/// True only while a null-key entry exists. _nullKeyValue has meaning only then, because a
		/// stored default value would look the same as no entry.
		/// </summary>
		bool _hasNullValueKey;

		public void Add(TKey key, TValue value)
		{
			if (key == null)
			{
				// Mirrors Dictionary.Add: a second Add with a null key fails instead of replacing
				// the value.
				if (_hasNullValueKey)
					throw new ArgumentException(EMDataStructures.DuplicateKey);
				_nullKeyValue = value;
				_hasNullValueKey = true;
			}
			else _map.Add(key, value);
		}

        public TValue this[TKey key]
		{
			get
			{
				if (key == null)
				{
					if (_hasNullValueKey) return _nullKeyValue;
					// A missing null key raises ArgumentException here, while a missing non-null
					// key raises the inner map's KeyNotFoundException.
					throw new ArgumentException(StringExtensions.InvariantFormat(EMDataStructures.KeyNotFound, key));
				}
				return _map[key];
			}
			set
			{
				if (key == null)
				{
					// Setting with a null key stores the value and adds the null-key entry if it
					// was absent.
					_nullKeyValue = value;
					_hasNullValueKey = true;
				}
				else _map[key] = value;
			}
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
		    value = default(TValue);
			if (key == null)
			{
				if (!_hasNullValueKey) return false;
				value = _nullKeyValue;
				return true;
			}
			return _map.TryGetValue(key, out value);
		}

		public bool ContainsKey(TKey key)
		{
			if (key == null) return _hasNullValueKey;
			return _map.ContainsKey(key);
		}

		public bool ContainsValue(TValue value)
		{
			// Searches the map's values first. The null-key value counts only while the flag is
			// set, so a leftover default value is not matched.
			return _map.ContainsValue(value) || (_hasNullValueKey && EqualityComparer<TValue>.Default.Equals(_nullKeyValue, value));
		}

		ICollection<TKey> _keys;
		public ICollection<TKey> Keys
		{
			get { return _keys ?? (_keys = new KeyCollectionWithNullKey(this)); }
		}

		ICollection<TValue> _values;
		public ICollection<TValue> Values
		{
			get { return _values ?? (_values = new ValueCollectionWithNullKey(this)); }
		}

		public bool Remove(TKey key)
		{
			if (key == null)
			{
				if (!_hasNullValueKey) return false;
				_hasNullValueKey = false;
				// Resetting to default drops the reference to the removed value.
				_nullKeyValue = default(TValue);
				return true;
			}
			return _map.Remove(key);
		}

		public void Clear()
		{
			_hasNullValueKey = false;
			_nullKeyValue = default(TValue);
			_map.Clear();
		}
		
		bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
		{
			get { return false; }
		}

		public int Count
		{
			get
			{
				var result = _map.Count;
				// For example, two non-null keys plus a null-key entry give 3.
				if (_hasNullValueKey) result++;
				return result;
			}
		}

		void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
		{
			Add(item.Key, item.Value);
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
		{
			TValue temp;
			// Matches only when the key exists and its value equals item.Value under the default
			// comparer.
			return TryGetValue(item.Key, out temp) && EqualityComparer<TValue>.Default.Equals(temp, item.Value);
		}

		void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			array.CheckCopyToArgs(arrayIndex, Count);
			if (Count == 0) return;
			// Follows enumeration order, so the null-key pair comes first. With arrayIndex 2, a
			// null-key entry and two others, slots 2, 3 and 4 are filled.
			foreach (var keyValuePair in this)
			{
				array[arrayIndex++] = keyValuePair;
			}
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
		{
			TValue temp;
			// Short-circuiting means Remove runs only after both the key and the value have
			// matched.
			return TryGetValue(item.Key, out temp) && EqualityComparer<TValue>.Default.Equals(temp, item.Value) && Remove(item.Key);
		}

		IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
		{
			return GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			// The null-key pair is produced before the map's entries.
			if (_hasNullValueKey) yield return new KeyValuePair<TKey, TValue>(default(TKey), _nullKeyValue);
			foreach (var keyValuePair in _map)
			{
				yield return keyValuePair;
			}
		}

		/// <summary>
		/// A view of the owner's keys that reads the owner's map and flag at each call, so it
		/// reflects later changes.
		/// </summary>
		private class KeyCollectionWithNullKey : ICollection<TKey>
		{
			public KeyCollectionWithNullKey(DictionaryWithNullKeySupport<TKey, TValue> owner)
			{
				_owner = owner;
			}

			DictionaryWithNullKeySupport<TKey, TValue> _owner;

			ICollection<TKey> BaseList
			{
				get { return _owner._map.Keys; }
			}

			bool HasNullKeyValue
			{
				get { return _owner._hasNullValueKey; }
			}

			public IEnumerator<TKey> GetEnumerator()
			{
				if (HasNullKeyValue) yield return default(TKey);
				foreach (var value in BaseList)
				{
					yield return value;
				}
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			public void Add(TKey item)
			{
				BaseList.Add(item);
			}

			public void Clear()
			{
				BaseList.Clear();
			}

			public bool Contains(TKey item)
			{
				// A null key is answered from the flag, because the map's key collection never
				// holds null.
				if (item == null) return HasNullKeyValue;
				return BaseList.Contains(item);
			}

			public void CopyTo(TKey[] array, int arrayIndex)
			{
				array.CheckCopyToArgs(arrayIndex, Count);
				// The null key goes first, keeping the same order as enumeration.
				if (HasNullKeyValue) array[arrayIndex++] = default(TKey);
				BaseList.CopyTo(array, arrayIndex);
			}

			public bool Remove(TKey item)
			{
				return BaseList.Remove(item);
			}

			public int Count
			{
				get
				{
					var result = BaseList.Count;
					if (HasNullKeyValue) result++;
					return result;
				}
			}

			/// <summary>
			/// Reports the read-only state of the map's key collection, which is also where Add,
			/// Clear and Remove are forwarded.
			/// </summary>
			public bool IsReadOnly
			{
				get { return BaseList.IsReadOnly; }
			}
		}

		/// <summary>
		/// A view of the owner's values that includes the null-key value while the flag is set.
		/// </summary>
		private class ValueCollectionWithNullKey : ICollection<TValue>
		{
			public ValueCollectionWithNullKey(DictionaryWithNullKeySupport<TKey, TValue> owner)
			{
				_owner = owner;
			}

			DictionaryWithNullKeySupport<TKey, TValue> _owner;

			ICollection<TValue> BaseList
			{
				get { return _owner._map.Values; }
			}

			bool HasNullKeyValue
			{
				get { return _owner._hasNullValueKey; }
			}

			TValue NullKeyValue
			{
				get { return _owner._nullKeyValue; }
			}

			public IEnumerator<TValue> GetEnumerator()
			{
				if (HasNullKeyValue) yield return _owner._nullKeyValue;
				foreach (var value in BaseList)
				{
					yield return value;
				}
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			public void Add(TValue item)
			{
				BaseList.Add(item);
			}

			public void Clear()
			{
				BaseList.Clear();
			}

			public bool Contains(TValue item)
			{
				// Checks the map's values first, then the null-key value under the default
				// comparer.
				return BaseList.Contains(item) || (HasNullKeyValue && EqualityComparer<TValue>.Default.Equals(item, NullKeyValue));
			}

			public void CopyTo(TValue[] array, int arrayIndex)
			{
				array.CheckCopyToArgs(arrayIndex, Count);
				// Writes the null-key value ahead of the map's values, matching GetEnumerator.
				if (HasNullKeyValue) array[arrayIndex++] = NullKeyValue;
				BaseList.CopyTo(array, arrayIndex);
			}

			public bool Remove(TValue item)
			{
				return BaseList.Remove(item);
			}

			public int Count
			{
				get
				{
					var result = BaseList.Count;
					if (HasNullKeyValue) result++;
					return result;
				}
			}

			public bool IsReadOnly
			{
				get { return BaseList.IsReadOnly; }
			}
		}
	}
}
