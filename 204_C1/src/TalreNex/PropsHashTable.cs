/*
 * A small property map keyed by integer ids, held as parallel key and value arrays. A flag vector
 * with one bit per key allows quick presence checks. Setting a key sets its bit and either
 * overwrites the value or grows both arrays by one. Deleting a key clears the bit and shrinks the
 * arrays. Native serialization writes the flags and keys but not the values.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using C1.TalreNex.NativeSerialization;
namespace C1.TalreNex
{
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal abstract class PropsHashtable<T> : IC1NativeSerializable
	{
		/// <summary>
		/// Bit propKey is set exactly when propKey is present in _keys, as long as changes go
		/// through SetPropValue and DeletePropValue.
		/// </summary>
		private BitVector128 _flags;

		/// <summary>
		/// _keys and _values stay the same length, and index i of one matches index i of the other.
		/// </summary>
		private int[] _keys;

		private T[] _values;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;

		private const int c_pidFlags = 1;

		private const int c_pidKeys = 2;

		internal BitVector128 Flags
		{
			get
			{
				return _flags;
			}
			set
			{
				_flags = value;
			}
		}

		/// <summary>
		/// Returns false only when no flag is set and both arrays are null or empty.
		/// </summary>
		internal virtual bool ShouldSerialize()
		{
			if (!_flags.ShouldSerialize() && (_keys == null || _keys.Length == 0) && (_values == null || _values.Length == 0))
			{
				return false;
			}
			return true;
		}

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			if (_flags.ShouldSerialize())
			{
				writer.WriteStructProp(1, _flags);
			}
			// Values are not written here. After loading, _keys can be filled while _values is
			// still null.
			writer.WriteIntArrayProp(2, _keys);
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				NS_DeserializeProp(reader);
			}
		}

		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
			case 1:
				reader.ReadStruct(ref _flags);
				break;
			case 2:
				_keys = reader.ReadIntArray();
				break;
			}
		}

		public void Clear()
		{
			_keys = null;
			_values = null;
			_flags.Clear();
		}

		/// <summary>
		/// The flag bit is tested first, so keys known to be absent skip the linear scan. Returns
		/// -1 when the key is missing.
		/// </summary>
		public int GetPropIndex(int propKey)
		{
			if (_keys == null)
			{
				return -1;
			}
			if (!_flags.IsBitSet(propKey))
			{
				return -1;
			}
			for (int i = 0; i < _keys.Length; i++)
			{
				if (_keys[i] == propKey)
				{
					return i;
				}
			}
			return -1;
		}

		public void SetPropValue(int propKey, T value)
		{
			// The bit is set before the lookup so that GetPropIndex, which needs the bit, can find
			// an existing key.
			_flags.SetBit(propKey, value: true);
			if (_keys == null)
			{
				_keys = new int[1] { propKey };
				_values = new T[1] { value };
				return;
			}
			int propIndex = GetPropIndex(propKey);
			if (propIndex != -1)
			{
				_values[propIndex] = value;
				return;
			}
			// Growing adds one slot at a time, so n inserts copy O(n²) elements. The new key and
			// value go at the end.
			int[] array = _keys;
			_keys = new int[_keys.Length + 1];
			Array.Copy(array, _keys, array.Length);
			array = null;
			_keys[_keys.Length - 1] = propKey;
			T[] array2 = _values;
			_values = new T[_values.Length + 1];
			Array.Copy(array2, _values, array2.Length);
			array2 = null;
			_values[_values.Length - 1] = value;
		}

		public virtual void DeletePropValue(int propKey)
		{
			int propIndex = GetPropIndex(propKey);
			if (propIndex == -1)
			{
				return;
			}
			_flags.SetBit(propKey, value: false);
			// Deleting the last key sets both arrays back to null, so IsEmpty and Count see them
			// as empty.
			if (_keys.Length == 1)
			{
				_keys = null;
				_values = null;
				return;
			}
			// Copies the parts before and after propIndex. For keys [3,7,9], deleting 7 finds
			// index 1 and leaves [3,9].
			int[] array = _keys;
			_keys = new int[_keys.Length - 1];
			Array.Copy(array, 0, _keys, 0, propIndex);
			Array.Copy(array, propIndex + 1, _keys, propIndex, array.Length - propIndex - 1);
			array = null;
			T[] array2 = _values;
			_values = new T[_values.Length - 1];
			Array.Copy(array2, 0, _values, 0, propIndex);
			Array.Copy(array2, propIndex + 1, _values, propIndex, array2.Length - propIndex - 1);
			array2 = null;
		}

		public bool IsEmpty()
		{
			return _keys == null || _keys.Length == 0;
		}

		/// <summary>
		/// Reads only the flag vector, so it gives no index.
		/// </summary>
		public bool IsPropExists(int propKey)
		{
			return _flags.IsBitSet(propKey);
		}

		public int Count
		{
			get
			{
				if (_keys != null)
				{
					return _keys.Length;
				}
				return 0;
			}
		}

		/// <summary>
		/// Returns the live array, not a copy. Null when empty.
		/// </summary>
		public int[] Keys
		{
			get
			{
				return _keys;
			}
			internal set
			{
				_keys = value;
			}
		}

		public T[] Values
		{
			get
			{
				return _values;
			}
			internal set
			{
				_values = value;
			}
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}
	}
}
