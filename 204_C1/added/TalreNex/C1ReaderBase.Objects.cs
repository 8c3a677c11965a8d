// C1ReaderBase's object reads (see C1ReaderBase.cs): the serializer that resolves references and types while a
// document is read, and the object reads a binary reader implements (no part holds one).
using System;
using System.Collections;
using System.Collections.Specialized;

namespace C1.TalreNex.NativeSerialization
{
	internal abstract partial class C1ReaderBase
	{
		private NativeSerializer _serializer;

		/// <summary>The serializer this reader reads for (references, types, the objects being read).</summary>
		internal NativeSerializer Serializer
		{
			get { return _serializer; }
			set { _serializer = value; }
		}

		public abstract void ReadObjType(out string typeFullName, out int typeId);
		public abstract Type ReadType();
		public abstract LengthBase ReadLength();

		/// <summary>Reads an object into <paramref name="o"/> (or a new one) through <paramref name="objectSerializer"/>
		/// when given, else by its stored kind; <paramref name="type"/> is the type expected.</summary>
		public abstract object ReadObject(object o, ObjectSerializerBase objectSerializer, Type type);

		/// <summary>Reads a reference and hands the referenced object to <paramref name="setter"/> once it is read.</summary>
		public abstract void ReadRef(SetReferencedObjectDelegate setter);

		public object ReadObject()
		{
			return ReadObject(null, null, null);
		}

		public object ReadObject(object o)
		{
			return ReadObject(o, null, null);
		}

		public object ReadObject(object o, ObjectSerializerBase objectSerializer)
		{
			return ReadObject(o, objectSerializer, null);
		}

		/// <summary>Reads a style property into <paramref name="style"/> (as C1WriterBase.WriteStylePropIfNotEmpty writes it).</summary>
		public Style ReadStyle(Style style)
		{
			return (Style)ReadObject(style, null, typeof(Style));
		}

		/// <summary>Reads a reference and adds the referenced object to <paramref name="list"/>.</summary>
		public void ReadRef(IList list)
		{
			int index = list.Add(null);
			ReadRef(delegate(object v) { list[index] = v; });
		}

		/// <summary>Reads a transform as written by C1WriterBase.WriteMatrix.</summary>
		public System.Drawing.Drawing2D.Matrix ReadMatrixObject()
		{
			float[] e = ReadMatrix();
			return new System.Drawing.Drawing2D.Matrix(e[0], e[1], e[2], e[3], e[4], e[5]);
		}

		/// <summary>Reads the end mark of a positionally written object (the id 0).</summary>
		public void ReadEnd()
		{
			int mark = ReadInt();
			if (mark != 0)
				throw new FormatException(string.Format("End of object expected, [{0}] found.", mark));
		}

		public System.Collections.Generic.Dictionary<string, string> ReadStringDictionary()
		{
			int count = ReadInt();
			System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>();
			for (int i = 0; i < count; i++)
			{
				string key = ReadString();
				result[key] = ReadString();
			}
			return result;
		}
	}
}
