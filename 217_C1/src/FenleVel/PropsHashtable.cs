/*
 * Keeps a sparse map from integer property keys to values of T in two index-aligned arrays, with a
 * BitVector128 that marks which keys are present. SetPropValue and DeletePropValue change the two
 * arrays together, one element at a time, and update the matching bit. Native serialization writes
 * the flags and the key array through the virtual NS_ members; values are not written here.
 */
using C1.FenleVel.Serialization;
using System;
using C1.FenleVel.NativeSerialization;
using System.ComponentModel;

namespace C1.FenleVel
{
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class PropsHashtable<T> : IC1NativeSerializable
	{
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		private const int c_pidFlags = c_pidFirst;
		private const int c_pidKeys = c_pidFirst + 1;

		/// <summary>
		/// Each key is used as a bit index here, so a key is present exactly when its bit is set.
		/// </summary>
		private BitVector128 _flags;
		private int[] _keys;
		private T[] _values;

		internal virtual bool ShouldSerialize()
		{
			return _flags.ShouldSerialize() || (_keys != null && _keys.Length > 0) || (_values != null && _values.Length > 0);
		}

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			if (_flags.ShouldSerialize())
				writer.WriteStructProp(c_pidFlags, _flags);
			writer.WriteIntArrayProp(c_pidKeys, _keys);
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
				NS_DeserializeProp(reader);
		}
		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidFlags: reader.ReadStruct(ref _flags); break;
				case c_pidKeys: _keys = reader.ReadIntArray(); break;
			}
		}

		internal BitVector128 Flags
		{
			get { return _flags; }
			set { _flags = value; }
		}

		public void Clear()
		{
			_keys = null; _values = null;
			_flags.Clear();
		}

		public int GetPropIndex(int propKey)
		{
			if (_keys == null) return -1;
			// The bit check rejects absent keys before the linear scan of the key array.
			if (!_flags.IsBitSet(propKey)) return -1;
			for (int i = 0; i < _keys.Length; i++)
			{
				if (_keys[i] == propKey)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Example: with keys [3, 7], setting key 5 appends it to give [3, 7, 5] and puts its value
		/// in the last slot, while setting key 7 replaces values[1] in place.
		/// </summary>
		public void SetPropValue(int propKey, T value)
		{
			_flags.SetBit(propKey, true);
			if (_keys == null)
			{
				_keys = new[] { propKey };
				_values = new[] { value };
				return;
			}
			var idx = GetPropIndex(propKey);
			if (idx != -1)
			{
				_values[idx] = value;
				return;
			}
			var t = _keys;
			_keys = new int[_keys.Length + 1];
			Array.Copy(t, _keys, t.Length); t = null;
			_keys[_keys.Length - 1] = propKey;
			var v = _values;
			_values = new T[_values.Length + 1];
			Array.Copy(v, _values, v.Length); v = null;
			_values[_values.Length - 1] = value;
		}

		public virtual void DeletePropValue(int propKey)
		{
			var idx = GetPropIndex(propKey);
			if (idx == -1) return;
			_flags.SetBit(propKey, false);
			// Removing the only key resets both arrays to null, so IsEmpty and Count report empty.
			if (_keys.Length == 1)
			{
				_keys = null;
				_values = null;
				return;
			}
			var t = _keys;
			_keys = new int[_keys.Length - 1];
			// Example: deleting key 7 from [3, 7, 5] at idx 1 copies [3] and then [5], giving [3,
			// 5]; values shrinks the same way.
			Array.Copy(t, 0, _keys, 0, idx);
			Array.Copy(t, idx + 1, _keys, idx, t.Length - idx - 1);
			t = null;
			var v = _values;
			_values = new T[_values.Length - 1];
			Array.Copy(v, 0, _values, 0, idx);
			Array.Copy(v, idx + 1, _values, idx, v.Length - idx - 1);
			v = null;
		}

		public bool IsEmpty()
		{
			return _keys == null || _keys.Length == 0;
		}

		public bool IsPropExists(int propKey)
		{
			return _flags.IsBitSet(propKey);
		}

		public int Count => _keys == null ? 0 : _keys.Length;
		/// <summary>
		/// Returns the live array rather than a copy, so changes through it bypass the flag bits.
		/// </summary>
		public int[] Keys
		{
			get { return _keys; }
			internal set { _keys = value; }
		}
		public T[] Values
		{
			get { return _values; }
			internal set { _values = value; }
		}

		#region IC1NativeSerializable

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			this.NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			this.NS_Deserialize(reader);
		}

		#endregion
	}
}
