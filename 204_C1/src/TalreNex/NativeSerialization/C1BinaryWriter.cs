/*
 * Writes values in binary form to a stream. A BinaryWriter subclass with Unicode encoding does the
 * writing, and object graphs are framed with null flags, kind codes, type identifiers and
 * reference ids. WriteObject(object, bool, bool) picks the encoding: self-serializing objects
 * write themselves, objects with a registered serializer go through it, lengths, images and icons
 * have their own layouts, and listed primitive and drawing types go through the static delegate
 * table. Any other value is stored as its type name plus the string from its TypeConverter. The
 * inherited Serializer supplies type ids, type names and reference ids. Dispose clears _writer, so
 * every write must come before it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;

namespace C1.TalreNex.NativeSerialization
{
    internal class C1BinaryWriter : C1WriterBase
    {
        /// <summary>
        /// Each table entry writes the kind code from Codes first, then the value's payload through
        /// the matching typed writer.
        /// </summary>
        private delegate void WriteDelegate(C1BinaryWriter writer, object v);
        /// <summary>
        /// Keyed by exact runtime type, because WriteObject looks up v.GetType(). A subclass or an
        /// enum that is not listed finds no entry and falls through to the TypeConverter path.
        /// </summary>
        private static Dictionary<Type, WriteDelegate> s_WriteDelegateByType;
        /// <summary>
        /// Runs once per process. Dictionary.Add throws on a duplicate key, so each type can appear
        /// only once here.
        /// </summary>
        static C1BinaryWriter()
        {
            s_WriteDelegateByType = new Dictionary<Type, WriteDelegate>();
            // DBNull has no payload, so only its kind code is written.
            s_WriteDelegateByType.Add(typeof(DBNull), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.DBNull); });
            s_WriteDelegateByType.Add(typeof(Byte), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.Byte); writer.WriteByte((Byte)v); });
            s_WriteDelegateByType.Add(typeof(Int32), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.Int32); writer.WriteInt((Int32)v); });
            s_WriteDelegateByType.Add(typeof(Int16), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.Int16); writer.WriteInt16((Int16)v); });
            s_WriteDelegateByType.Add(typeof(Int64), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.Int64); writer.WriteInt64((Int64)v); });
            s_WriteDelegateByType.Add(typeof(UInt32), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.UInt32); writer.WriteUint((UInt32)v); });
            s_WriteDelegateByType.Add(typeof(UInt16), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.UInt16); writer.WriteUint16((UInt16)v); });
            s_WriteDelegateByType.Add(typeof(UInt64), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.UInt64); writer.WriteUint64((UInt64)v); });
            s_WriteDelegateByType.Add(typeof(decimal), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.Decimal); writer.WriteDecimal((decimal)v); });
            s_WriteDelegateByType.Add(typeof(Single), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.Single); writer.WriteFloat((float)v); });
            s_WriteDelegateByType.Add(typeof(Double), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.Double); writer.WriteDouble((double)v); });
            s_WriteDelegateByType.Add(typeof(string), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.String); writer.WriteString((string)v); });
            s_WriteDelegateByType.Add(typeof(Boolean), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.Boolean); writer.WriteBool((bool)v); });
            s_WriteDelegateByType.Add(typeof(Color), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.Color); writer.WriteColor((Color)v); });
            // Each enum is cast to int and then widened to the Int64 that WriteEnum takes, so
            // every enum payload is eight bytes.
            s_WriteDelegateByType.Add(typeof(ImageAlignHorzEnum), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.ImageAlignHorzEnum); writer.WriteEnum((int)(ImageAlignHorzEnum)v); });
            s_WriteDelegateByType.Add(typeof(ImageAlignVertEnum), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.ImageAlignVertEnum); writer.WriteEnum((int)(ImageAlignVertEnum)v); });
            s_WriteDelegateByType.Add(typeof(AlignHorzEnum), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.AlignHorzEnum); writer.WriteEnum((int)(AlignHorzEnum)v); });
            s_WriteDelegateByType.Add(typeof(AlignVertEnum), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.AlignVertEnum); writer.WriteEnum((int)(AlignVertEnum)v); });
            s_WriteDelegateByType.Add(typeof(TextPositionEnum), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.TextPositionEnum); writer.WriteEnum((int)(TextPositionEnum)v); });
            s_WriteDelegateByType.Add(typeof(FlowAlignEnum), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.FlowAlignEnum); writer.WriteEnum((int)(FlowAlignEnum)v); });
            s_WriteDelegateByType.Add(typeof(WordWrapMode), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.WordWrapMode); writer.WriteEnum((int)(WordWrapMode)v); });
            s_WriteDelegateByType.Add(typeof(DateTime), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.DateTime); writer.WriteDateTime((DateTime)v); });
            s_WriteDelegateByType.Add(typeof(Type), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.Type); writer.WriteType((Type)v); });
            s_WriteDelegateByType.Add(typeof(Rectangle), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.Rectangle); writer.WriteRectangle((Rectangle)v); });
            s_WriteDelegateByType.Add(typeof(char), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.Char); writer.WriteChar((char)v); });
            s_WriteDelegateByType.Add(typeof(char[]), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.CharArray); writer.WriteCharArray((char[])v); });
            s_WriteDelegateByType.Add(typeof(int[]), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.IntArray); writer.WriteIntArray((int[])v); });
            s_WriteDelegateByType.Add(typeof(string[]), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.StringArray); writer.WriteStringArray((string[])v); });
            s_WriteDelegateByType.Add(typeof(float[]), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.FloatArray); writer.WriteFloatArray((float[])v); });
            s_WriteDelegateByType.Add(typeof(double[]), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.DoubleArray); writer.WriteDoubleArray((double[])v); });
            s_WriteDelegateByType.Add(typeof(Color[]), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.ColorArray); writer.WriteColorArray((Color[])v); });
            s_WriteDelegateByType.Add(typeof(RectangleF), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.RectangleF); writer.WriteRectangleF((RectangleF)v); });
            s_WriteDelegateByType.Add(typeof(PointF), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.PointF); writer.WritePointF((PointF)v); });
            s_WriteDelegateByType.Add(typeof(byte[]), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.ByteArray); writer.WriteByteArray((byte[])v); });
            // Struct arrays use the base class's WriteStructArray, which in turn relies on each
            // element's own Serialize.
            s_WriteDelegateByType.Add(typeof(Unit[]), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.UnitArray); writer.WriteStructArray<Unit>((Unit[])v); });
            s_WriteDelegateByType.Add(typeof(UnitPoint[]), delegate(C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.UnitPointArray); writer.WriteStructArray<UnitPoint>((UnitPoint[])v); });
            s_WriteDelegateByType.Add(typeof(System.Drawing.Printing.PaperKind), delegate (C1BinaryWriter writer, object v) { writer.WriteInt((int)Codes.PaperKind); writer.WriteEnum((int)(System.Drawing.Printing.PaperKind)v); });
        }
        public C1BinaryWriter(Stream stream)
            : base(stream)
        {
            // The wrapper writes straight into the same stream the base class was given.
            _writer = new Writer(stream);
        }
        /// <summary>
        /// The empty Dispose override means Close on this writer does not close the caller's
        /// stream, so the stream stays usable after this serializer is disposed.
        /// </summary>
        private class Writer : BinaryWriter
        {
            /// <summary>
            /// A scratch buffer that is reused across string writes and only grows, so writing many
            /// short strings after a long one allocates nothing.
            /// </summary>
            Byte[] _buf;
            public Writer(System.IO.Stream stream)
                : base(stream, Encoding.Unicode)
            {
            }
            protected override void Dispose(bool disposing)
            {
            }
            /// <summary>
            /// This method hides BinaryWriter.Write(string), and _writer is typed as Writer, so
            /// every string written through _writer uses this layout: an int byte count followed by
            /// raw UTF-16 code units. For example, "ab" writes the int 4 and then four bytes.
            /// Callers must not pass null; WriteString and WriteType check for it first.
            /// </summary>
            public void Write(string s)
            {
                // The value is bytes, not characters: two bytes per UTF-16 code unit.
                int len = s.Length * 2;
                if (_buf == null || _buf.Length < len)
                {
                    _buf = new byte[len];
                }
                // Only the first len bytes are sent, so leftover bytes from a longer earlier
                // string in _buf never reach the stream.
                Buffer.BlockCopy(s.ToCharArray(), 0, _buf, 0, len);
                Write(len);
                Write(_buf, 0, len);
            }
        }
        private Writer _writer;
        /// <summary>
        /// Writes a 0 when the value is null or may not be shared; otherwise it writes the id that
        /// Serializer assigns to this instance.
        /// </summary>
        private void WriteRefId(object v, bool canBeReferenced)
        {
            if (canBeReferenced && v != null)
            {
                _writer.Write(Serializer.GetRefId(v));
            }
            else
            {
                _writer.Write(0);
            }
        }
        /// <summary>
        /// Closing the Writer leaves the underlying stream open. Setting _writer to null makes a
        /// second Dispose do nothing.
        /// </summary>
        public override void Dispose()
        {
            if (_writer != null)
            {
                _writer.Close();
                _writer = null;
            }
        }
        /// <summary>
        /// A known type is written as its numeric id with the sign bit set: id 5 becomes
        /// 0x80000005. An unknown type is written as a length-prefixed name, and that length is
        /// never negative for an ordinary string, so the top bit of the first four bytes tells the
        /// two forms apart. A 0 means no type was written.
        /// </summary>
        public override void WriteObjType(object o, bool writeType)
        {
            if (writeType)
            {
                // Uses the exact runtime type of o, so o must not be null when writeType is true.
                var type = o.GetType();
                var typeId = Serializer.GetTypeId(type);
                if (typeId != 0)
                {
                    WriteUint((uint)(typeId | Int32.MinValue));
                }
                else
                {
                    _writer.Write(Serializer.GetTypeName(type));
                }
            }
            else
            {
                WriteUint(0);
            }
        }
        public override void WriteInt(int v)
        {
            _writer.Write(v);
        }
        public override void WriteInt64(Int64 v)
        {
            _writer.Write(v);
        }
        /// <summary>
        /// A bool flag comes first, true for null. A non-null string then follows as a byte count
        /// plus UTF-16 data.
        /// </summary>
        public override void WriteString(string v)
        {
            if (v == null)
            {
                _writer.Write(true);
            }
            else
            {
                _writer.Write(false);
                _writer.Write(v);
            }
        }
        public override void WriteBool(bool v)
        {
            _writer.Write(v);
        }
        /// <summary>
        /// Always eight bytes, whatever the width of the enum's underlying type.
        /// </summary>
        public override void WriteEnum(Int64 v)
        {
            _writer.Write(v);
        }
        public override void WriteDouble(double v)
        {
            _writer.Write(v);
        }
        public override void WriteByte(byte v)
        {
            _writer.Write(v);
        }
        public override void WriteInt16(short v)
        {
            _writer.Write(v);
        }
        public override void WriteUint(UInt32 v)
        {
            _writer.Write(v);
        }
        public override void WriteUint16(UInt16 v)
        {
            _writer.Write(v);
        }
        public override void WriteUint64(UInt64 v)
        {
            _writer.Write(v);
        }
        public override void WriteFloat(float v)
        {
            _writer.Write(v);
        }
        public override void WriteDecimal(decimal v)
        {
            _writer.Write(v);
        }
        /// <summary>
        /// Only the 32-bit ARGB value is stored, so a named colour and an unnamed colour with the
        /// same channels are written identically.
        /// </summary>
        public override void WriteColor(Color v)
        {
            _writer.Write(v.ToArgb());
        }
        /// <summary>
        /// Only Ticks is written; DateTime.Kind is not part of the payload.
        /// </summary>
        public override void WriteDateTime(DateTime v)
        {
            _writer.Write(v.Ticks);
        }
        /// <summary>
        /// There is no null flag here: null is written as an empty name, that is, a zero byte
        /// count.
        /// </summary>
        public override void WriteType(Type v)
        {
            if (v == null)
            {
                _writer.Write(string.Empty);
            }
            else
            {
                _writer.Write(Serializer.GetTypeName(v));
            }
        }
        public override void WriteChar(char v)
        {
            _writer.Write(v);
        }
        /// <summary>
        /// Writes an int byte count and then the whole content. Null writes count 0, the same as an
        /// empty stream.
        /// </summary>
        public override void WriteStream(Stream v)
        {
            if (v == null)
            {
                WriteInt(0);
                return;
            }
            WriteInt((int)(v.Length));
            // Rewinds the stream before copying, so the caller's current position does not matter,
            // but the stream must support seeking.
            v.Seek(0, SeekOrigin.Begin);
            Utils.CopyStream(v, _writer.BaseStream);
        }
        /// <summary>
        /// The struct writes its own fields, and a trailing int 0 closes it.
        /// </summary>
        public override void WriteStruct<T> (T v)
        {
            v.Serialize(this);
            WriteInt(0);
        }
        /// <summary>
        /// A null object takes a single true byte. Otherwise the layout is: false, the
        /// SerializableObj code, the type (an id, a name or 0), the reference id, the object's own
        /// fields, and the ObjEnd code.
        /// </summary>
        public override void WriteObject(IC1NativeSerializable v, bool canBeReferenced, bool writeType)
        {
            if (v == null)
            {
                _writer.Write(true);
            }
            else
            {
                _writer.Write(false);
                _writer.Write((int)AnyObjCode.SerializableObj);
                WriteObjType(v, writeType);
                WriteRefId(v, canBeReferenced);
                v.Serialize(this);
                WriteInt((int)AnyCode.ObjEnd);
                Serializer.CheckSerializeProgress(v);
            }
        }
        /// <summary>
        /// Same framing as the overload above, except that the type written is the serializer's own
        /// type, not the value's. The body and its termination are left to
        /// objectSerializer.Serialize.
        /// </summary>
        public override void WriteObject(object v, ObjectSerializerBase objectSerializer, bool canBeReferenced, bool writeType, bool writeObjectSerializerType)
        {
            if (v == null)
            {
                _writer.Write(true);
            }
            else
            {
                _writer.Write(false);
                _writer.Write((int)AnyObjCode.SerializerObj);
                WriteObjType(objectSerializer, writeObjectSerializerType);
                WriteRefId(v, canBeReferenced);
                objectSerializer.Serialize(this, v, writeType);
                Serializer.CheckSerializeProgress(v);
            }
        }
        /// <summary>
        /// The order of checks decides the encoding. An object that serializes itself wins over a
        /// registered serializer, and lengths, images and icons are handled before the exact-type
        /// delegate table.
        /// </summary>
        public override void WriteObject(object v, bool canBeReferenced, bool throwExceptionIfCanNotBeSerialized)
        {
            if (v == null)
            {
                WriteBool(true);
                return;
            }
            var obj = v as IC1NativeSerializable;
            if (obj != null)
            {
                // A type is always written here, so the data can be read without knowing the
                // expected type in advance.
                WriteObject(obj, canBeReferenced, true);
                return;
            }
            var objectSerializer = NativeSerializer.GetObjectSerializer(v);
            if (objectSerializer != null)
            {
                WriteObject(v, objectSerializer, canBeReferenced, true, true);
                return;
            }
            var len = v as LengthBase;
            if (len != null)
            {
                // Every non-null branch writes false first, matching the null flag that the object
                // overloads write.
                WriteBool(false);
                WriteInt((int)Codes.Length);
                WriteLength(len);
                return;
            }
            var img = v as Image;
            if (img != null)
            {
                WriteBool(false);
                WriteInt((int)Codes.Image);
                WriteImage(img);
                return;
            }
            var icon = v as Icon;
            if (icon != null)
            {
                WriteBool(false);
                WriteInt((int)Codes.Icon);
                WriteIcon(icon);
                return;
            }
            WriteDelegate writeDelegate;
            // Only an exact type match counts; for example, an int[] matches while a derived or
            // boxed-other type does not.
            if (s_WriteDelegateByType.TryGetValue(v.GetType(), out writeDelegate))
            {
                WriteBool(false);
                writeDelegate(this, v);
                return;
            }
            var type = v.GetType();
            var typeConverter = NativeSerializer.GetTypeConverter(type);
            // The fallback needs a converter that can go to a string and back, because only the
            // string form is stored.
            bool bNotSupported = ((typeConverter == null) || !typeConverter.CanConvertFrom(typeof(string))
                                  || !typeConverter.CanConvertTo(typeof(string)));
            string sTyped = null;
            if (!bNotSupported)
            {
                // A converter that throws while converting is treated the same as one that is
                // missing.
                try
                {
                    sTyped = (string)typeConverter.ConvertTo(v, typeof(string));
                }
                catch
                {
                    bNotSupported = true;
                }
            }
            if (bNotSupported)
            {
                // If the caller does not ask for an exception, a single true null flag is written,
                // so the value reads back as null instead of stopping the write.
                if (throwExceptionIfCanNotBeSerialized)
                {
                    throw new Exception(string.Format("Cannot serialize object of type [{0}].", v.GetType().Name));
                }
                else
                {
                    _writer.Write(true);
                    return;
                }
            }
            else
            {
                // Layout: false, the TypeConverterObj code, the type name, the converted text, and
                // then the reference id. Here the id comes after the payload, unlike the other
                // object forms.
                _writer.Write(false);
                _writer.Write((int)AnyObjCode.TypeConverterObj);
                _writer.Write(Serializer.GetTypeName(type));
                _writer.Write(sTyped);
                WriteRefId(v, canBeReferenced);
                return;
            }
        }
        /// <summary>
        /// Writes the id of an instance that was already written, or 0 for null.
        /// </summary>
        public override void WriteRef(object v)
        {
            WriteRefId(v, true);
        }
        public override void WriteImage(Image v)
        {
            if (v == null)
            {
                WriteInt(0);
                return;
            }
            // The image is first saved in its own RawFormat. If that gives no stream, it is saved
            // again as PNG.
            var imgStream = GraphicsUtils.SaveImageToStream(v, v.RawFormat);
            if (imgStream == null)
            {
                imgStream = GraphicsUtils.SaveImageToStream(v, System.Drawing.Imaging.ImageFormat.Png);
            }
            WriteStream(imgStream);
        }
        public override void WriteIcon(Icon v)
        {
            if (v == null)
            {
                WriteInt(0);
                return;
            }
            // The memory stream lives only for this call. WriteStream rewinds it after Save, so
            // the whole icon is copied.
            using (var iconStream = new MemoryStream())
            {
                v.Save(iconStream);
                WriteStream(iconStream);
            }
        }
        /// <summary>
        /// Each length starts with a LengthCode. Null writes EmptyLength and auto writes
        /// AutoLength, both with no payload; the other kinds append their data.
        /// </summary>
        public override void WriteLength(LengthBase v)
        {
            if (v == null)
            {
                WriteInt((int)LengthCode.EmptyLength);
                return;
            }
            if (v is LengthAuto)
            {
                WriteInt((int)LengthCode.AutoLength);
                return;
            }
            var aLen = v as LengthAbs;
            if (aLen != null)
            {
                WriteInt((int)LengthCode.AbsLength);
                // An absolute length is an eight-byte double value followed by its units as an
                // eight-byte enum.
                WriteDouble(aLen.Value);
                WriteEnum((int)aLen.Units);
                return;
            }
            var rLen = v as LengthRef;
            if (rLen != null)
            {
                WriteInt((int)LengthCode.RefLength);
                // A reference length stores its dimension and then its element structs.
                WriteEnum((int)rLen.Dimension);
                WriteStructArray(rLen.Elements);
                return;
            }
            var expLen = v as LengthExp;
            if (expLen != null)
            {
                // An expression length writes its element count, then one code per element,
                // followed by that element's payload if it has one.
                WriteInt((int)LengthCode.ExprLength);
                WriteInt(expLen.Elements.Length);
                for (int i = 0; i < expLen.Elements.Length; i++)
                {
                    object obj = expLen.Elements[i];
                    // The operator markers are shared instances, so they are matched by reference
                    // and written as bare codes.
                    if (obj == LengthExp.Add)
                        WriteInt((int)LengthCode.Add);
                    else if (obj == LengthExp.Sub)
                        WriteInt((int)LengthCode.Sub);
                    else if (obj == LengthExp.Mul)
                        WriteInt((int)LengthCode.Mul);
                    else if (obj == LengthExp.Div)
                        WriteInt((int)LengthCode.Div);
                    else if (obj == LengthExp.Percent)
                        WriteInt((int)LengthCode.Percent);
                    else if (obj == LengthExp.UnMinus)
                        WriteInt((int)LengthCode.UnMinus);
                    else if (obj == LengthExp.UnPlus)
                        WriteInt((int)LengthCode.UnPlus);
                    else if (obj == LengthExp.Bracket)
                        WriteInt((int)LengthCode.Bracket);
                    else if (obj == LengthExp.EmptyArg)
                        WriteInt((int)LengthCode.EmptyArg);
                    else if (expLen.Elements[i] is LengthExp.OpFunction)
                    {
                        var f = expLen.Elements[i] as LengthExp.OpFunction;
                        // Only the Min and Max functions have codes; any other function algorithm
                        // raises an exception. Each function also records its operand count.
                        if (f.FunctionAlg == LengthExp.Min)
                            WriteInt((int)LengthCode.MinFunction);
                        else if (f.FunctionAlg == LengthExp.Max)
                            WriteInt((int)LengthCode.MaxFunction);
                        else
                            throw new Exception();
                        WriteInt(f.OperandCount);
                    }
                    else if (expLen.Elements[i] is Unit)
                    {
                        WriteInt((int)LengthCode.UnitArg);
                        // A Unit element is written recursively through its AsUnit length.
                        WriteLength(((Unit)expLen.Elements[i]).AsUnit);
                    }
                    else if (expLen.Elements[i] is LengthBase)
                    {
                        WriteInt((int)LengthCode.LengthArg);
                        WriteLength(expLen.Elements[i] as LengthBase);
                    }
                    else
                    {
                        WriteInt((int)LengthCode.ObjectArg);
                        // Any other element goes through the general dispatcher without a
                        // reference id, and it throws if the element cannot be serialized.
                        WriteObject(expLen.Elements[i], false, true);
                    }
                }
            }
        }
    }
}
