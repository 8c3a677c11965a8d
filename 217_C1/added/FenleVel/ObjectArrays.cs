// Object arrays in the native serialization: CalculatedValuesHashtable writes its values by hand
// as an array of objects. Written from its calls: a count (-1 for null) and each item as an object with its type.
using System;

namespace C1.FenleVel.NativeSerialization
{
	partial class C1WriterBase
	{
		/// <summary>
		/// Writes an array of objects as a property when it has items: the count, then each item (null items too)
		/// with its type. <paramref name="useBaseOnProperty"/> asks items whose type can be based on another object
		/// to be written that way; no type of this engine can, so every item is written whole.
		/// </summary>
		public void WriteObjectArrayProp<T>(int propId, T[] v, bool canBeReferenced, bool useBaseOnProperty)
		{
			if (v == null || v.Length == 0)
				return;
			WriteInt(propId);
			WriteInt(v.Length);
			foreach (T item in v)
				WriteObject(item, canBeReferenced, true);
		}
	}

	partial class C1ReaderBase
	{
		/// <summary>Reads an array of objects as C1WriterBase.WriteObjectArrayProp writes it (-1 for null).</summary>
		public T[] ReadObjectArray<T>()
		{
			int count = ReadInt();
			if (count < 0)
				return null;
			T[] result = new T[count];
			for (int i = 0; i < count; i++)
				result[i] = (T)ReadObject(null, null, typeof(T));
			return result;
		}
	}
}
