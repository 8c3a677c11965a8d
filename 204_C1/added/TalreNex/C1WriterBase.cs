// The native (binary, .c1db) writer's base, which no part holds, written from its callers: the engine's objects
// (IC1NativeSerializable.Serialize, NS_Serialize) and its binary subclass src/TalreNex/NativeSerialization/C1BinaryWriter.cs,
// which overrides the primitive writes. A property is written as its id followed by its value, and only when it
// differs from its default; an object's properties end with the id 0 (the subclass writes it after the object),
// which C1ReaderBase.ReadProp reads as the end.
using System;
using System.Drawing;
using System.IO;

namespace C1.TalreNex.NativeSerialization
{
	internal abstract partial class C1WriterBase : IDisposable
	{
		protected C1WriterBase(Stream stream)
		{
		}

		#region primitives (the binary subclass writes them)
		public abstract void WriteInt(int v);
		public abstract void WriteInt64(Int64 v);
		public abstract void WriteString(string v);
		public abstract void WriteBool(bool v);
		public abstract void WriteEnum(Int64 v);
		public abstract void WriteDouble(double v);
		public abstract void WriteByte(byte v);
		public abstract void WriteInt16(short v);
		public abstract void WriteUint(UInt32 v);
		public abstract void WriteUint16(UInt16 v);
		public abstract void WriteUint64(UInt64 v);
		public abstract void WriteFloat(float v);
		public abstract void WriteDecimal(decimal v);
		public abstract void WriteColor(Color v);
		public abstract void WriteDateTime(DateTime v);
		public abstract void WriteType(Type v);
		public abstract void WriteChar(char v);
		public abstract void WriteStream(Stream v);
		public abstract void WriteStruct<T>(T v) where T : struct, IC1NativeSerializable;
		public abstract void WriteImage(Image v);
		public abstract void WriteIcon(Icon v);

		/// <summary>Closes the writer; the stream stays open (it belongs to the caller).</summary>
		public virtual void Dispose()
		{
		}

		public void Close()
		{
			Dispose();
		}
		#endregion

		#region composite values
		public void WriteRectangle(Rectangle v)
		{
			WriteInt(v.X);
			WriteInt(v.Y);
			WriteInt(v.Width);
			WriteInt(v.Height);
		}

		public void WriteRectangleF(RectangleF v)
		{
			WriteFloat(v.X);
			WriteFloat(v.Y);
			WriteFloat(v.Width);
			WriteFloat(v.Height);
		}

		public void WritePointF(PointF v)
		{
			WriteFloat(v.X);
			WriteFloat(v.Y);
		}

		/// <summary>Writes the six elements of a transform (a null matrix writes the identity).</summary>
		public void WriteMatrix(System.Drawing.Drawing2D.Matrix v)
		{
			float[] elements = v == null ? new float[] { 1, 0, 0, 1, 0, 0 } : v.Elements;
			for (int i = 0; i < 6; i++)
				WriteFloat(elements[i]);
		}

		// Arrays: a count (-1 for null) followed by the items.
		public void WriteCharArray(char[] v)
		{
			WriteInt(v == null ? -1 : v.Length);
			if (v != null)
				foreach (char c in v)
					WriteChar(c);
		}

		public void WriteIntArray(int[] v)
		{
			WriteInt(v == null ? -1 : v.Length);
			if (v != null)
				foreach (int i in v)
					WriteInt(i);
		}

		public void WriteStringArray(string[] v)
		{
			WriteInt(v == null ? -1 : v.Length);
			if (v != null)
				foreach (string s in v)
					WriteString(s);
		}

		public void WriteFloatArray(float[] v)
		{
			WriteInt(v == null ? -1 : v.Length);
			if (v != null)
				foreach (float f in v)
					WriteFloat(f);
		}

		public void WriteDoubleArray(double[] v)
		{
			WriteInt(v == null ? -1 : v.Length);
			if (v != null)
				foreach (double d in v)
					WriteDouble(d);
		}

		public void WriteColorArray(Color[] v)
		{
			WriteInt(v == null ? -1 : v.Length);
			if (v != null)
				foreach (Color c in v)
					WriteColor(c);
		}

		public void WriteByteArray(byte[] v)
		{
			WriteInt(v == null ? -1 : v.Length);
			if (v != null)
				foreach (byte b in v)
					WriteByte(b);
		}

		public void WriteStructArray<T>(T[] v) where T : struct, IC1NativeSerializable
		{
			WriteInt(v == null ? -1 : v.Length);
			if (v != null)
				foreach (T item in v)
					WriteStruct(item);
		}
		#endregion

		#region properties (id, then value; skipped when equal to the default)
		public void WriteIntProp(int propId, int v)
		{
			WriteInt(propId);
			WriteInt(v);
		}

		public void WriteIntProp(int propId, int v, int defValue)
		{
			if (v != defValue)
				WriteIntProp(propId, v);
		}

		public void WriteUint64Prop(int propId, UInt64 v, UInt64 defValue)
		{
			if (v == defValue)
				return;
			WriteInt(propId);
			WriteUint64(v);
		}

		public void WriteBoolProp(int propId, bool v, bool defValue)
		{
			if (v == defValue)
				return;
			WriteInt(propId);
			WriteBool(v);
		}

		public void WriteFloatProp(int propId, float v)
		{
			WriteInt(propId);
			WriteFloat(v);
		}

		public void WriteFloatProp(int propId, float v, float defValue)
		{
			if (v == defValue)
				return;
			WriteInt(propId);
			WriteFloat(v);
		}

		public void WriteByteProp(int propId, byte v, byte defValue)
		{
			if (v == defValue)
				return;
			WriteInt(propId);
			WriteByte(v);
		}

		public void WriteEnumProp(int propId, Int64 v)
		{
			WriteInt(propId);
			WriteEnum(v);
		}

		public void WriteEnumProp(int propId, Int64 v, Int64 defValue)
		{
			if (v == defValue)
				return;
			WriteInt(propId);
			WriteEnum(v);
		}

		public void WriteStringProp(int propId, string v)
		{
			WriteInt(propId);
			WriteString(v);
		}

		public void WriteStringPropIfNotEmpty(int propId, string v)
		{
			if (!string.IsNullOrEmpty(v))
				WriteStringProp(propId, v);
		}

		public void WriteDateTimeProp(int propId, DateTime v, DateTime defValue)
		{
			if (v == defValue)
				return;
			WriteInt(propId);
			WriteDateTime(v);
		}

		public void WriteTypeProp(int propId, Type v)
		{
			WriteInt(propId);
			WriteType(v);
		}

		public void WriteTypePropIfNotNull(int propId, Type v)
		{
			if (v != null)
				WriteTypeProp(propId, v);
		}

		public void WriteStructProp<T>(int propId, T v) where T : struct, IC1NativeSerializable
		{
			WriteInt(propId);
			WriteStruct(v);
		}

		public void WriteStructProp<T>(int propId, T v, T defValue) where T : struct, IC1NativeSerializable
		{
			if (!v.Equals(defValue))
				WriteStructProp(propId, v);
		}

		public void WriteStructArrayProp<T>(int propId, T[] v) where T : struct, IC1NativeSerializable
		{
			if (v == null)
				return;
			WriteInt(propId);
			WriteStructArray(v);
		}

		/// <summary>An array property is written only when the array is there and not empty.</summary>
		public void WriteIntArrayProp(int propId, int[] v)
		{
			if (v == null || v.Length == 0)
				return;
			WriteInt(propId);
			WriteIntArray(v);
		}

		public void WriteStringArrayProp(int propId, string[] v)
		{
			if (v == null || v.Length == 0)
				return;
			WriteInt(propId);
			WriteStringArray(v);
		}

		public void WriteImagePropIfNotNull(int propId, Image v)
		{
			if (v == null)
				return;
			WriteInt(propId);
			WriteImage(v);
		}

		public void WriteIconPropIfNotNull(int propId, Icon v)
		{
			if (v == null)
				return;
			WriteInt(propId);
			WriteIcon(v);
		}
		#endregion
	}
}
