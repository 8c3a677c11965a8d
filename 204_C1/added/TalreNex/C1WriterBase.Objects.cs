// C1WriterBase's object writes (see C1WriterBase.cs): the serializer that numbers the objects and types, the
// object writes the binary subclass (src/TalreNex/NativeSerialization/C1BinaryWriter.cs) overrides, and the
// object and reference properties written over them.
using System;
using System.Collections;
using System.Collections.Specialized;

namespace C1.TalreNex.NativeSerialization
{
	internal abstract partial class C1WriterBase
	{
		private NativeSerializer _serializer;

		/// <summary>The serializer this writer writes for (reference ids, type ids and names).</summary>
		internal NativeSerializer Serializer
		{
			get { return _serializer; }
			set { _serializer = value; }
		}

		public abstract void WriteObjType(object o, bool writeType);
		public abstract void WriteObject(IC1NativeSerializable v, bool canBeReferenced, bool writeType);
		public abstract void WriteObject(object v, ObjectSerializerBase objectSerializer, bool canBeReferenced, bool writeType, bool writeObjectSerializerType);
		public abstract void WriteObject(object v, bool canBeReferenced, bool throwExceptionIfCanNotBeSerialized);
		public abstract void WriteRef(object v);
		public abstract void WriteLength(LengthBase v);

		/// <summary>Writes any value, referencable, throwing when it cannot be stored.</summary>
		public void WriteObject(object v)
		{
			WriteObject(v, true, true);
		}

		/// <summary>Writes a value through <paramref name="objectSerializer"/> (its type is not written).</summary>
		public void WriteObject(object v, ObjectSerializerBase objectSerializer)
		{
			WriteObject(v, objectSerializer, false, false, false);
		}

		public void WriteObjectProp(int propId, object v)
		{
			WriteObjectProp(propId, v, true, true);
		}

		/// <summary>Writes an object property (a null value is written as null).</summary>
		public void WriteObjectProp(int propId, object v, bool canBeReferenced, bool writeType)
		{
			WriteInt(propId);
			IC1NativeSerializable ns = v as IC1NativeSerializable;
			if (ns != null)
				WriteObject(ns, canBeReferenced, writeType);
			else
				WriteObject(v, canBeReferenced, true);
		}

		public void WriteObjectPropIfNotNull(int propId, object v)
		{
			WriteObjectPropIfNotNull(propId, v, true, true);
		}

		public void WriteObjectPropIfNotNull(int propId, object v, bool canBeReferenced)
		{
			WriteObjectPropIfNotNull(propId, v, canBeReferenced, true);
		}

		/// <summary>
		/// Writes an object property when the value is there; a self-serializing object is written with its type when
		/// <paramref name="writeType"/>, other values through their serializer or converter.
		/// </summary>
		public void WriteObjectPropIfNotNull(int propId, object v, bool canBeReferenced, bool writeType)
		{
			if (v == null)
				return;
			WriteInt(propId);
			IC1NativeSerializable ns = v as IC1NativeSerializable;
			if (ns != null)
				WriteObject(ns, canBeReferenced, writeType);
			else
				WriteObject(v, canBeReferenced, true);
		}

		public void WriteObjectPropIfNotNull(int propId, object v, ObjectSerializerBase objectSerializer)
		{
			WriteObjectPropIfNotNull(propId, v, objectSerializer, true, true, false);
		}

		/// <summary>Writes a value through <paramref name="objectSerializer"/> as a property when the value is there.</summary>
		public void WriteObjectPropIfNotNull(int propId, object v, ObjectSerializerBase objectSerializer, bool canBeReferenced, bool writeType, bool writeObjectSerializerType)
		{
			if (v == null)
				return;
			WriteInt(propId);
			WriteObject(v, objectSerializer, canBeReferenced, writeType, writeObjectSerializerType);
		}

		/// <summary>Writes a list property through <paramref name="listSerializer"/> when the list has items.</summary>
		public void WriteListPropIfNotEmpty(int propId, IList v, ObjectSerializerBase listSerializer, bool canBeReferenced)
		{
			if (v == null || v.Count == 0)
				return;
			WriteInt(propId);
			WriteObject(v, listSerializer, canBeReferenced, true, false);
		}

		/// <summary>Writes a style property when the style sets anything.</summary>
		public void WriteStylePropIfNotEmpty(int propId, Style style)
		{
			if (style == null || !style.ShouldSerialize())
				return;
			WriteInt(propId);
			WriteObject(style, false, false);
		}

		public void WriteRefProp(int propId, object v)
		{
			if (v == null)
				return;
			WriteInt(propId);
			WriteRef(v);
		}

		/// <summary>Writes a string dictionary as its count and key/value pairs, when it has entries.</summary>
		public void WriteStringDictionaryProp(int propId, System.Collections.Generic.Dictionary<string, string> v)
		{
			if (v == null || v.Count == 0)
				return;
			WriteInt(propId);
			WriteInt(v.Count);
			foreach (System.Collections.Generic.KeyValuePair<string, string> entry in v)
			{
				WriteString(entry.Key);
				WriteString(entry.Value);
			}
		}
	}
}
