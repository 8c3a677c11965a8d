using System;
using System.ComponentModel;

namespace BELVIVAN.Document
{
	/// <summary>
	/// Implements a specialized hash table that maps Int32 keys to objects.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PropsHashTable<T>
	{
		private const int c_BitsPerBlock = 32;
		//max no. of elements, before converting to base impl
		private const int c_MaxSize = 96;

		//supports a fast element exists test
		private uint[] _flags;
		//this holds the keys and values "as is"
		private int[] _keys;
		private T[] _values;

		//read a flag
		private bool GetBit(int index)
		{
			if (_flags == null)
				return false;

			// The key is used as a bit index without range checks; with the three blocks made in
			// SetBit, only keys 0..95 fit and others throw IndexOutOfRangeException.
			return (_flags[index / c_BitsPerBlock] & ((uint)1 << (index % c_BitsPerBlock))) != 0;
		}

		//write a flag
		private void SetBit(int index, bool value)
		{
			if (value)
			{
				if (_flags == null)
					_flags = new uint[3];

				_flags[index / c_BitsPerBlock] |= (uint)1 << (index % c_BitsPerBlock);
			}
			else
			{
				if (_flags == null)
					return;

				_flags[index / c_BitsPerBlock] &= ~((uint)1 << (index % c_BitsPerBlock));
			}
		}

		/// <summary>
		/// Clears the hash table.
		/// </summary>
		public void Clear()
		{
			_flags  = null;
			_keys   = null;
			_values = null;
		}

		/// <summary>
		/// Gets the index of the object that corresponds to a specified recordId (prop key).
		/// </summary>
		/// <param name="propKey">Property key to find value for</param>
		/// <returns>index of value if found, otherwise -1</returns>
		public int GetPropIndex(int propKey)
		{
			if (_keys == null)
				return -1;

			int ix;

			// The bit check rejects absent keys cheaply before the search of the key array.
			if (GetBit(propKey) && Utils.FastFind(_keys, propKey, out ix))
				return ix;

			return -1;
		}

		/// <summary>
		/// Gets or sets the property value that corresponds to a specified propKey.
		/// </summary>
		/// <param name="propKey">Property key to find or set value for</param>
		/// <param name="value">The value to set the property to.</param>
		public void SetPropValue(int propKey, T value)
		{
			//UISPFixed 14088: turn on the bit always!
			SetBit(propKey, true);

			if (_keys == null)
			{
				_keys = new[] { propKey };
				_values = new[] { value };
				return;
			}

			//see if it already exists
			int ix;

			// When the key is missing, ix is taken as the insertion point that keeps _keys sorted
			// for later FastFind calls.
			if (Utils.FastFind(_keys, propKey, out ix))
			{
				_values[ix] = value;
				return;
			}

			//otherwise need to enlarge the array
			var keys = _keys;
			var vals = _values;
			// Each insert or delete makes new arrays one slot larger or smaller, so the cost of
			// every change grows with Count.
			_keys   = new int[_keys.Length + 1];
			_values = new T[_values.Length + 1];

			if (ix > 0)
			{
				Array.Copy(keys, _keys, ix);
				Array.Copy(vals, _values, ix);
			}

			_keys[ix] = propKey;
			_values[ix] = value;

			if (ix < _keys.Length - 1)
			{
				// Moves the tail from ix onwards up by one to make room for the new key.
				Array.Copy(keys, ix, _keys, ix + 1, keys.Length - ix);
				Array.Copy(vals, ix, _values, ix + 1, vals.Length - ix);
			}
		}

		/// <summary>
		/// Deletes a value from the specified property key.
		/// </summary>
		/// <param name="propKey">Property key to find value for</param>
		public virtual void DeletePropValue(int propKey)
		{
			int ix = GetPropIndex(propKey);

			if (ix == -1)
				return;

			// Removing the last key drops every array, _flags included, so the table goes back to
			// its empty state.
			if (_keys.Length == 1)
			{
				Clear();
				return;
			}

			SetBit(propKey, false);

			var keys = _keys;
			var vals = _values;

			_keys   = new int[_keys.Length - 1];
			_values = new T[_values.Length - 1];

			if (ix > 0)
			{
				Array.Copy(keys, _keys, ix);
				Array.Copy(vals, _values, ix);
			}

			if (ix < _keys.Length)
			{
				// Moves the tail after ix down by one over the removed slot.
				Array.Copy(keys, ix + 1, _keys, ix, keys.Length - ix - 1);
				Array.Copy(vals, ix + 1, _values, ix, vals.Length - ix - 1);
			}
		}

		/// <summary>
		/// Gets a value indicating the specified hash table is empty.
		/// </summary>
		/// <returns>true if the specified hash table is empty; otherwise, false.</returns>
		public bool IsEmpty()
		{
			return _keys == null || _keys.Length == 0;
		}

		/// <summary>
		/// Determines whether the specified recordId (prop key) exists.
		/// </summary>
		/// <param name="propKey">Property key to find value for</param>
		/// <returns>true if the recordId exists, otherwise false.</returns>
		public bool IsPropExists(int propKey)
		{
			// Reads only the bit, without searching the key array.
			return GetBit(propKey);
		}

		/// <summary>
		/// Gets the number of properties in the hash table.
		/// </summary>
		public int Count
		{
			get { return _keys == null ? 0 : _keys.Length; }
		}

		/// <summary>
		/// this is used for clone
		/// </summary>
		[CLSCompliant(false)]
		public uint[] Flags
		{
			get { return _flags; }
			internal set { _flags = value; }
		}

		/// <summary>
		/// this is used for clone
		/// </summary>
		public int[] Keys
		{
			get { return _keys; }
			internal set { _keys = value; }
		}

		/// <summary>
		/// this is used for clone
		/// </summary>
		public T[] Values
		{
			get { return _values; }
			internal set { _values = value; }
		}
	}
}
