/*
 * A two-level map: each first key leads to its own inner Dictionary keyed by the second key. The
 * two-key members go through that inner map; the setter, Add and Remove obtain it through
 * SafeGetInnerDictionary, while lookups only read it.
 */
using System.Collections.Generic;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.DataStructures
{
	[DoNotObfuscateType]
	internal class Dictionary<TKey1, TKey2, TValue> : Dictionary<TKey1, Dictionary<TKey2, TValue>>
	{
		internal Dictionary<TKey2, TValue> SafeGetInnerDictionary(TKey1 key1)
		{
			// Passes GetValue a factory that builds an empty inner dictionary, for a first key
			// that has none yet.
			return this.GetValue(key1, k => new Dictionary<TKey2, TValue>());
		}

		[DoNotPrune]
		[DoNotObfuscate]
		public TValue this[TKey1 key1, TKey2 key2]
		{
			get
			{
				// Throws KeyNotFoundException when either key is missing, unlike TryGetValue,
				// which returns false.
				return this[key1][key2];
			}
			set
			{
				SafeGetInnerDictionary(key1)[key2] = value;
			}
		}

		public bool TryGetValue(TKey1 key1, TKey2 key2, out TValue value)
		{
            value = default(TValue);
			Dictionary<TKey2, TValue> dictionary;
			if (!TryGetValue(key1, out dictionary)) return false;
			return dictionary.TryGetValue(key2, out value);
		}

		public TValue GetValue(TKey1 key1, TKey2 key2, TValue defaultValue)
		{
		    TValue result;
		    if (TryGetValue(key1, key2, out result)) return result;
		    return defaultValue;
		}

		public void Add(TKey1 key1, TKey2 key2, TValue value)
		{
			SafeGetInnerDictionary(key1).Add(key2, value);
		}

		public bool ContainsKey(TKey1 key1, TKey2 key2)
		{
			Dictionary<TKey2, TValue> dictionary;
			return TryGetValue(key1, out dictionary) && dictionary.ContainsKey(key2);
		}

		public bool Remove(TKey1 key1, TKey2 key2)
		{
			// Removing the last second key still leaves the inner dictionary, now empty, under
			// key1.
			return SafeGetInnerDictionary(key1).Remove(key2);
		}

		public bool ContainsValue(TValue value)
		{
			// Scans every inner dictionary in turn, so the cost grows with the total number of
			// entries.
			foreach (var innerDictionary in this.Values)
			{
				if (innerDictionary.ContainsValue(value)) return true;
			}
			return false;
		}
	}
}
