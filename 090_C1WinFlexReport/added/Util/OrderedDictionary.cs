// The report's dictionary that keeps its keys in the order they were added (the mode aggregate, MedianAggregate.cs,
// counts values in it and sorts the counts stably, so among equal counts the value met first comes first; the legacy
// chart's renderer keeps its categories and series in it, in the order the data gives them). In no part.
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.FlexReport.Util
{
	internal class OrderedDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
	{
		private readonly Dictionary<TKey, int> _indexes = new Dictionary<TKey, int>();
		private readonly List<KeyValuePair<TKey, TValue>> _items = new List<KeyValuePair<TKey, TValue>>();

		public int Count
		{
			get { return _items.Count; }
		}

		public bool ContainsKey(TKey key)
		{
			return _indexes.ContainsKey(key);
		}

		/// <summary>The value of the key; setting a new key adds it at the end, setting a known key keeps its place.</summary>
		public TValue this[TKey key]
		{
			get { return _items[_indexes[key]].Value; }
			set
			{
				int index;
				if (_indexes.TryGetValue(key, out index))
					_items[index] = new KeyValuePair<TKey, TValue>(key, value);
				else
				{
					_indexes.Add(key, _items.Count);
					_items.Add(new KeyValuePair<TKey, TValue>(key, value));
				}
			}
		}

		/// <summary>The value at the position (in the order of adding).</summary>
		public TValue this[int index]
		{
			get { return _items[index].Value; }
		}

		/// <summary>The keys in the order they were added.</summary>
		public IEnumerable<TKey> Keys
		{
			get
			{
				foreach (KeyValuePair<TKey, TValue> item in _items)
					yield return item.Key;
			}
		}

		/// <summary>Adds a new key at the end; a known key is an error, as in a dictionary.</summary>
		public void Add(TKey key, TValue value)
		{
			_indexes.Add(key, _items.Count);
			_items.Add(new KeyValuePair<TKey, TValue>(key, value));
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			int index;
			if (_indexes.TryGetValue(key, out index))
			{
				value = _items[index].Value;
				return true;
			}
			value = default(TValue);
			return false;
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
