// The native (binary, .c1db) reader's base, which no part holds, written from its callers (the engine's
// IC1NativeSerializable.Deserialize / NS_Deserialize). The binary reader itself is in no part; this base reads the
// composite values and properties over the primitive reads, in the layout C1WriterBase writes them: a property is
// its id (0 ends the object) followed by its value.
using System;
using System.Drawing;

namespace C1.TalreNex.NativeSerialization
{
	internal abstract partial class C1ReaderBase : IDisposable
	{
		private int _propId;

		#region primitives (a binary subclass reads them)
		public abstract int ReadInt();
		public abstract Int64 ReadInt64();
		public abstract string ReadString();
		public abstract bool ReadBool();
		public abstract Int64 ReadEnum();
		public abstract double ReadDouble();
		public abstract byte ReadByte();
		public abstract short ReadInt16();
		public abstract UInt32 ReadUint();
		public abstract UInt16 ReadUint16();
		public abstract UInt64 ReadUint64();
		public abstract float ReadFloat();
		public abstract decimal ReadDecimal();
		public abstract Color ReadColor();
		public abstract DateTime ReadDateTime();
		public abstract char ReadChar();
		public abstract Image ReadImage();
		public abstract Icon ReadIcon();

		public virtual void Dispose()
		{
		}

		public void Close()
		{
			Dispose();
		}
		#endregion

		#region properties
		/// <summary>The id of the property ReadProp has just read.</summary>
		public int PropId
		{
			get { return _propId; }
		}

		/// <summary>Reads the next property id; false at the end of the object (id 0).</summary>
		public bool ReadProp()
		{
			_propId = ReadInt();
			return _propId != 0;
		}

		/// <summary>Reads a struct's properties (up to its end mark) into <paramref name="v"/>.</summary>
		public void ReadStruct<T>(ref T v) where T : struct, IC1NativeSerializable
		{
			// Boxed so the interface call fills the copy that is then stored back.
			IC1NativeSerializable boxed = v;
			boxed.Deserialize(this);
			v = (T)boxed;
		}

		public T[] ReadStructArray<T>() where T : struct, IC1NativeSerializable
		{
			int count = ReadInt();
			if (count < 0)
				return null;
			T[] result = new T[count];
			for (int i = 0; i < count; i++)
				ReadStruct(ref result[i]);
			return result;
		}
		#endregion

		#region composite values
		public Rectangle ReadRectangle()
		{
			int x = ReadInt();
			int y = ReadInt();
			int width = ReadInt();
			int height = ReadInt();
			return new Rectangle(x, y, width, height);
		}

		public RectangleF ReadRectangleF()
		{
			float x = ReadFloat();
			float y = ReadFloat();
			float width = ReadFloat();
			float height = ReadFloat();
			return new RectangleF(x, y, width, height);
		}

		public PointF ReadPointF()
		{
			float x = ReadFloat();
			float y = ReadFloat();
			return new PointF(x, y);
		}

		/// <summary>Reads the six elements of a transform (m11, m12, m21, m22, dx, dy) as C1WriterBase.WriteMatrix writes them.</summary>
		public float[] ReadMatrix()
		{
			float[] e = new float[6];
			for (int i = 0; i < 6; i++)
				e[i] = ReadFloat();
			return e;
		}

		public int[] ReadIntArray()
		{
			int count = ReadInt();
			if (count < 0)
				return null;
			int[] result = new int[count];
			for (int i = 0; i < count; i++)
				result[i] = ReadInt();
			return result;
		}

		public string[] ReadStringArray()
		{
			int count = ReadInt();
			if (count < 0)
				return null;
			string[] result = new string[count];
			for (int i = 0; i < count; i++)
				result[i] = ReadString();
			return result;
		}

		public float[] ReadFloatArray()
		{
			int count = ReadInt();
			if (count < 0)
				return null;
			float[] result = new float[count];
			for (int i = 0; i < count; i++)
				result[i] = ReadFloat();
			return result;
		}

		public Color[] ReadColorArray()
		{
			int count = ReadInt();
			if (count < 0)
				return null;
			Color[] result = new Color[count];
			for (int i = 0; i < count; i++)
				result[i] = ReadColor();
			return result;
		}
		#endregion
	}
}
