// The binary (.c1db) reader, which no part holds, written from its callers (NativeSerializer.InternalDeserialize and
// the engine's NS_Deserialize / IC1NativeSerializable.Deserialize over C1ReaderBase): it reads back what
// src/TalreNex/NativeSerialization/C1BinaryWriter.cs writes, in the same layout (a null flag before each object, then
// its kind code, its type, its reference id and its data; strings as a null flag and a byte count of UTF-16 text).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;

namespace C1.TalreNex.NativeSerialization
{
	internal class C1BinaryReader : C1ReaderBase
	{
		private BinaryReader _reader;

		public C1BinaryReader(Stream stream)
		{
			// The stream belongs to the caller: the reader is not disposed (which would close it), only dropped.
			_reader = new BinaryReader(stream, Encoding.Unicode);
		}

		public override void Dispose()
		{
			_reader = null;
		}

		/// <summary>Reads a byte-count prefixed UTF-16 string (C1BinaryWriter's Writer.Write(string), no null flag).</summary>
		private string ReadRawString()
		{
			int len = _reader.ReadInt32();
			return ReadRawString(len);
		}

		private string ReadRawString(int byteCount)
		{
			if (byteCount < 0 || (byteCount & 1) != 0)
				throw new FormatException(string.Format("Invalid string length [{0}].", byteCount));
			return Encoding.Unicode.GetString(ReadBytes(byteCount));
		}

		private byte[] ReadBytes(int count)
		{
			byte[] bytes = _reader.ReadBytes(count);
			if (bytes.Length != count)
				throw new EndOfStreamException();
			return bytes;
		}

		#region primitives
		public override int ReadInt() { return _reader.ReadInt32(); }
		public override Int64 ReadInt64() { return _reader.ReadInt64(); }
		public override bool ReadBool() { return _reader.ReadBoolean(); }
		public override Int64 ReadEnum() { return _reader.ReadInt64(); }
		public override double ReadDouble() { return _reader.ReadDouble(); }
		public override byte ReadByte() { return _reader.ReadByte(); }
		public override short ReadInt16() { return _reader.ReadInt16(); }
		public override UInt32 ReadUint() { return _reader.ReadUInt32(); }
		public override UInt16 ReadUint16() { return _reader.ReadUInt16(); }
		public override UInt64 ReadUint64() { return _reader.ReadUInt64(); }
		public override float ReadFloat() { return _reader.ReadSingle(); }
		public override decimal ReadDecimal() { return _reader.ReadDecimal(); }
		public override char ReadChar() { return _reader.ReadChar(); }

		public override Color ReadColor()
		{
			return Color.FromArgb(_reader.ReadInt32());
		}

		public override DateTime ReadDateTime()
		{
			return new DateTime(_reader.ReadInt64());
		}

		/// <summary>A null flag (true: null), then the text.</summary>
		public override string ReadString()
		{
			if (_reader.ReadBoolean())
				return null;
			return ReadRawString();
		}

		/// <summary>The type's alias or name; an empty name is no type.</summary>
		public override Type ReadType()
		{
			string name = ReadRawString();
			if (name.Length == 0)
				return null;
			Type type = Serializer.GetTypeByName(name);
			if (type == null)
				throw new FormatException(string.Format("Type [{0}] cannot be resolved.", name));
			return type;
		}

		/// <summary>The stored bytes (a count, 0 for none), or null.</summary>
		private MemoryStream ReadStream()
		{
			int len = _reader.ReadInt32();
			if (len <= 0)
				return null;
			return new MemoryStream(ReadBytes(len));
		}

		public override Image ReadImage()
		{
			MemoryStream stream = ReadStream();
			// The image keeps reading its stream, which is therefore not closed.
			return stream == null ? null : Image.FromStream(stream);
		}

		public override Icon ReadIcon()
		{
			MemoryStream stream = ReadStream();
			return stream == null ? null : new Icon(stream);
		}
		#endregion

		#region types, references, lengths
		/// <summary>0: no type; the top bit set: a registered type id; else the byte count of the type's name.</summary>
		public override void ReadObjType(out string typeFullName, out int typeId)
		{
			int v = _reader.ReadInt32();
			typeFullName = null;
			typeId = SerializerBase.c_NullTypeId;
			if (v == 0)
				return;
			if ((v & Int32.MinValue) != 0)
				typeId = v & Int32.MaxValue;
			else
				typeFullName = ReadRawString(v);
		}

		public override void ReadRef(SetReferencedObjectDelegate setter)
		{
			int refId = _reader.ReadInt32();
			if (refId == 0)
				setter(null);
			else
				Serializer.AddRefMethod(refId, setter);
		}

		public override LengthBase ReadLength()
		{
			LengthCode code = (LengthCode)_reader.ReadInt32();
			switch (code)
			{
				case LengthCode.EmptyLength:
					return null;
				case LengthCode.AutoLength:
					return LengthAuto.Value;
				case LengthCode.AbsLength:
					{
						double value = ReadDouble();
						return new LengthAbs(value, (UnitTypeEnum)(int)ReadEnum());
					}
				case LengthCode.RefLength:
					{
						DimensionEnum dimension = (DimensionEnum)(int)ReadEnum();
						return new LengthRef(dimension, ReadStructArray<LengthRef.Element>());
					}
				case LengthCode.ExprLength:
					{
						object[] elements = new object[ReadInt()];
						for (int i = 0; i < elements.Length; i++)
							elements[i] = ReadExpressionElement();
						return new LengthExp(elements);
					}
				default:
					throw new FormatException(string.Format("Invalid length code [{0}].", (int)code));
			}
		}

		private object ReadExpressionElement()
		{
			LengthCode code = (LengthCode)_reader.ReadInt32();
			switch (code)
			{
				case LengthCode.Add: return LengthExp.Add;
				case LengthCode.Sub: return LengthExp.Sub;
				case LengthCode.Mul: return LengthExp.Mul;
				case LengthCode.Div: return LengthExp.Div;
				case LengthCode.Percent: return LengthExp.Percent;
				case LengthCode.UnMinus: return LengthExp.UnMinus;
				case LengthCode.UnPlus: return LengthExp.UnPlus;
				case LengthCode.Bracket: return LengthExp.Bracket;
				case LengthCode.EmptyArg: return LengthExp.EmptyArg;
				case LengthCode.MinFunction: return new LengthExp.OpFunction(LengthExp.Min, ReadInt());
				case LengthCode.MaxFunction: return new LengthExp.OpFunction(LengthExp.Max, ReadInt());
				case LengthCode.UnitArg: return new Unit(ReadLength());
				case LengthCode.LengthArg: return ReadLength();
				case LengthCode.ObjectArg: return ReadObject(null, null, null);
				default:
					throw new FormatException(string.Format("Invalid length expression code [{0}].", (int)code));
			}
		}
		#endregion

		#region objects
		/// <summary>
		/// Reads an object in any of the forms C1BinaryWriter.WriteObject writes: a self-serializing object (read into
		/// <paramref name="o"/> when it is of the stored type), a value read by an object serializer
		/// (<paramref name="objectSerializer"/>, else the one stored), a type converter's string, or a coded value.
		/// </summary>
		public override object ReadObject(object o, ObjectSerializerBase objectSerializer, Type type)
		{
			if (_reader.ReadBoolean())
				return null;
			int code = _reader.ReadInt32();
			switch (code)
			{
				case (int)AnyObjCode.SerializableObj:
					return ReadSerializableObject(o, type);
				case (int)AnyObjCode.SerializerObj:
					{
						string serializerTypeName;
						int serializerTypeId;
						ReadObjType(out serializerTypeName, out serializerTypeId);
						int refId = _reader.ReadInt32();
						if (objectSerializer == null)
							objectSerializer = Serializer.GetObjectSerializer(serializerTypeName, serializerTypeId);
						objectSerializer.Deserialize(this, type, refId, ref o);
						return o;
					}
				case (int)AnyObjCode.TypeConverterObj:
					{
						string typeName = ReadRawString();
						string text = ReadRawString();
						int refId = _reader.ReadInt32();
						Type storedType = Serializer.GetTypeByName(typeName);
						if (storedType == null)
							throw new FormatException(string.Format("Type [{0}] cannot be resolved.", typeName));
						TypeConverter converter = NativeSerializer.GetTypeConverter(storedType);
						if (converter == null)
							throw new FormatException(string.Format("Type [{0}] has no converter from a string.", typeName));
						object v = converter.ConvertFrom(text);
						Serializer.AddRef(refId, v);
						return v;
					}
				default:
					return ReadCodedValue((Codes)code);
			}
		}

		private object ReadSerializableObject(object o, Type type)
		{
			string typeFullName;
			int typeId;
			ReadObjType(out typeFullName, out typeId);
			int refId = _reader.ReadInt32();
			bool isStructToBeCreated;
			// Only an object of the type expected (a serializable object, by default) is made; the serializer makes it of
			// the stored type, and of the type expected only where none is stored.
			Type storedType = typeId != SerializerBase.c_NullTypeId ? Serializer.GetTypeById(typeId) : (string.IsNullOrEmpty(typeFullName) ? null : Serializer.GetTypeByName(typeFullName));
			if (storedType != null && !(type ?? typeof(IC1NativeSerializable)).IsAssignableFrom(storedType))
				throw new FormatException(string.Format("The stored type [{0}] is not a {1}.", storedType.FullName, (type ?? typeof(IC1NativeSerializable)).Name));
			Serializer.CheckObject(typeFullName, typeId, storedType == null ? type : null, ref o, out isStructToBeCreated);
			// The object is known under its id before its data is read, so its children can refer to it; while it is
			// read it is the parent of the objects read in it.
			Serializer.AddRef(refId, o);
			if (!isStructToBeCreated)
				Serializer.PushDeserializedObject(o);
			((IC1NativeSerializable)o).Deserialize(this);
			if (!isStructToBeCreated)
				Serializer.PopDeserializedObject();
			return o;
		}

		private object ReadCodedValue(Codes code)
		{
			switch (code)
			{
				case Codes.DBNull: return DBNull.Value;
				case Codes.Byte: return ReadByte();
				case Codes.Int32: return ReadInt();
				case Codes.Int16: return ReadInt16();
				case Codes.Int64: return ReadInt64();
				case Codes.UInt32: return ReadUint();
				case Codes.UInt16: return ReadUint16();
				case Codes.UInt64: return ReadUint64();
				case Codes.Decimal: return ReadDecimal();
				case Codes.Single: return ReadFloat();
				case Codes.Double: return ReadDouble();
				case Codes.String: return ReadString();
				case Codes.Boolean: return ReadBool();
				case Codes.Color: return ReadColor();
				case Codes.ImageAlignHorzEnum: return (ImageAlignHorzEnum)(int)ReadEnum();
				case Codes.ImageAlignVertEnum: return (ImageAlignVertEnum)(int)ReadEnum();
				case Codes.AlignHorzEnum: return (AlignHorzEnum)(int)ReadEnum();
				case Codes.AlignVertEnum: return (AlignVertEnum)(int)ReadEnum();
				case Codes.TextPositionEnum: return (TextPositionEnum)(int)ReadEnum();
				case Codes.FlowAlignEnum: return (FlowAlignEnum)(int)ReadEnum();
				case Codes.WordWrapMode: return (WordWrapMode)(int)ReadEnum();
				case Codes.DateTime: return ReadDateTime();
				case Codes.Type: return ReadType();
				case Codes.Rectangle: return ReadRectangle();
				case Codes.Char: return ReadChar();
				case Codes.CharArray:
					{
						int count = ReadInt();
						if (count < 0)
							return null;
						char[] chars = new char[count];
						for (int i = 0; i < count; i++)
							chars[i] = ReadChar();
						return chars;
					}
				case Codes.IntArray: return ReadIntArray();
				case Codes.StringArray: return ReadStringArray();
				case Codes.FloatArray: return ReadFloatArray();
				case Codes.DoubleArray:
					{
						int count = ReadInt();
						if (count < 0)
							return null;
						double[] values = new double[count];
						for (int i = 0; i < count; i++)
							values[i] = ReadDouble();
						return values;
					}
				case Codes.ColorArray: return ReadColorArray();
				case Codes.RectangleF: return ReadRectangleF();
				case Codes.PointF: return ReadPointF();
				case Codes.ByteArray:
					{
						int count = ReadInt();
						return count < 0 ? null : ReadBytes(count);
					}
				case Codes.UnitArray: return ReadStructArray<Unit>();
				case Codes.UnitPointArray: return ReadStructArray<UnitPoint>();
				case Codes.PaperKind: return (System.Drawing.Printing.PaperKind)(int)ReadEnum();
				case Codes.Length: return ReadLength();
				case Codes.Image: return ReadImage();
				case Codes.Icon: return ReadIcon();
				default:
					throw new FormatException(string.Format("Invalid value code [{0}].", (int)code));
			}
		}
		#endregion
	}
}
