/*
 * Writes a document as nested named properties. Every value is framed by WriteStartProp and
 * WriteEndProp, and subclasses supply those two calls plus the raw primitive writers. The
 * overloads that take a name wrap one raw write in that frame. The overloads that also take a
 * default value skip the property entirely when the value equals the default. WriteObject decides
 * how an arbitrary object is written: null, IC1Serializable, enum, an entry in the static
 * system-type table, or else an exception or a null property. Collections and dictionaries write
 * one child property per item inside their own frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Globalization;
using System.ComponentModel;
using System.Text;

namespace BELVIVAN.Document.Serialization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract partial class C1WriterBase : C1WriterReaderBase
    {
        public C1WriterBase(C1Serializer serializer) : base(serializer)
        {
        }

        /// <summary>
        /// Pairs the alias written into the property header for a system type with the delegate
        /// that writes that type's raw value.
        /// </summary>
        private class SysType
        {
            public String Alias;
            public WriteSysTypeDelegate Method;

            public SysType(String alias, WriteSysTypeDelegate method)
            {
                Alias = alias;
                Method = method;
            }
        }

        private delegate void WriteSysTypeDelegate(C1WriterBase writer, object v);

        /// <summary>
        /// Shared by all writers and filled once by the static constructor. Lookup uses the exact
        /// runtime type, so types not listed here, such as Int64 or Byte, are not found and fall
        /// through in WriteObject.
        /// </summary>
        private static Dictionary<Type, SysType> s_SysTypes;

        /// <summary>
        /// Each delegate casts the boxed value to the type it is keyed under. The cast matches
        /// because WriteObject looks entries up by v.GetType().
        /// </summary>
        static C1WriterBase()
        {
            s_SysTypes = new Dictionary<System.Type, SysType>();

            s_SysTypes.Add(typeof(Int32), new SysType(c_sysInteger, (writer, v) =>
            {
                writer.WriteInt((Int32)v);
            }));

            s_SysTypes.Add(typeof(String), new SysType(c_sysString, (writer, v) =>
            {
                writer.WriteString((String)v);
            }));

            s_SysTypes.Add(typeof(Double), new SysType(c_sysDouble, (writer, v) =>
            {
                writer.WriteDouble((Double)v);
            }));

            s_SysTypes.Add(typeof(Single), new SysType(c_sysFloat, (writer, v) =>
            {
                writer.WriteFloat((Single)v);
            }));

            s_SysTypes.Add(typeof(Color), new SysType(c_sysColor, (writer, v) =>
            {
                writer.WriteColor((Color)v);
            }));

            s_SysTypes.Add(typeof(DateTime), new SysType(c_sysDateTime, (writer, v) =>
            {
                writer.WriteDateTime((DateTime)v);
            }));

            s_SysTypes.Add(typeof(Boolean), new SysType(c_sysBoolean, (writer, v) =>
            {
                writer.WriteBool((Boolean)v);
            }));

            s_SysTypes.Add(typeof(C1ImageHelper), new SysType(c_sysImage, (writer, v) =>
            {
                writer.WriteImage((C1ImageHelper)v);
            }));

            s_SysTypes.Add(typeof(Byte[]), new SysType(c_sysBytes, (writer, v) =>
            {
                writer.WriteBytes((Byte[])v);
            }));

            s_SysTypes.Add(typeof(Point), new SysType(c_sysPoint, (writer, v) =>
            {
                writer.WritePoint((Point)v);
            }));
        }

        /// <summary>
        /// Subclasses write the property header. isNull marks a null value with no content. sys is
        /// a system-type alias or null. A null type means no type name is written, and refId comes
        /// from Serializer.GetRefId or is 0 when callers do not allow referencing.
        /// </summary>
        protected abstract void WriteStartProp(string name, bool isNull, string sys, Type type, C1TypeNameEncodingMode typeNameEncoding, int refId);
        protected abstract void WriteEndProp();
        protected abstract void WriteChar(char v);
        protected abstract void WriteString(string v);
        protected abstract void WriteInt(int v);
        protected abstract void WriteLong(long v);
        protected abstract void WriteEnum<T>(T v) where T : struct;
        protected abstract void WriteBool(bool v);
        protected abstract void WriteDouble(double v);
        protected abstract void WriteFloat(float v);
        protected abstract void WriteColor(Color v);
        protected abstract void WriteCultureInfo(System.Globalization.CultureInfo cultureInfo);
        protected abstract void WriteByte(byte v);
        protected abstract void WriteDateTime(DateTime v);
        protected abstract void WriteImage(C1ImageHelper image);
        protected abstract void WriteBytes(Byte[] v);

        /// <summary>
        /// Point, Size, Thickness, Rect and CornerRadius are stored as strings built by
        /// C1Serializer, which the reader's Try...FromString methods parse back.
        /// </summary>
        protected void WritePoint(Point v)
        {
            WriteString(C1Serializer.PointToString(v));
        }

        protected void WriteSize(Size v)
        {
            WriteString(C1Serializer.SizeToString(v));
        }

        protected void WriteThickness(Thickness v)
        {
            WriteString(C1Serializer.ThicknessToString(v));
        }

        protected void WriteRect(Rect v)
        {
            WriteString(C1Serializer.RectToString(v));
        }

        protected void WriteCornerRadius(CornerRadius v)
        {
            WriteString(C1Serializer.CornerRadiusToString(v));
        }

        /// <summary>
        /// Types are always written with full-name encoding, which ReadType then resolves through
        /// the serializer.
        /// </summary>
        protected void WriteType(Type type)
        {
            WriteString(this.Serializer.EncodeTypeName(type, C1TypeNameEncodingMode.FullName));
        }

        /// <summary>
        /// Always writes the type and a reference id. v must not be null, because v.GetType() is
        /// called before anything is written.
        /// </summary>
        internal void WriteRootObject(string name, IC1Serializable v, C1TypeNameEncodingMode typeNameEncoding)
        {
            WriteStartProp(name, false, null, v.GetType(), typeNameEncoding, Serializer.GetRefId(v));
            v.Serialize(this);
            WriteEndProp();
        }

        /// <summary>
        /// The object writes its own members as child properties between the start and end calls.
        /// The runtime type is passed only when an encoding is requested, and a reference id only
        /// when canBeReferenced is set.
        /// </summary>
        internal void WriteObject(string name, IC1Serializable v, bool canBeReferenced, C1TypeNameEncodingMode typeNameEncoding)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
            }
            else
            {
                WriteStartProp(name, false, null, typeNameEncoding != C1TypeNameEncodingMode.None ? v.GetType() : null, typeNameEncoding,
                    canBeReferenced ? Serializer.GetRefId(v) : 0);
                v.Serialize(this);
            }
            WriteEndProp();
        }

        /// <summary>
        /// writeType true maps to FullName encoding and false to None.
        /// </summary>
        public void WriteObject(string name, IC1Serializable v, bool canBeReferenced, bool writeType)
        {
            WriteObject(name, v, canBeReferenced, writeType ? C1TypeNameEncodingMode.FullName : C1TypeNameEncodingMode.None);
        }

        public void WriteObject(string name, object v, bool canBeReferenced, bool writeType, bool throwExceptionIfCanNotBeSerialized)
        {
            WriteObject(name, v, canBeReferenced,
                writeType ? C1TypeNameEncodingMode.FullName : C1TypeNameEncodingMode.None, throwExceptionIfCanNotBeSerialized);
        }

        /// <summary>
        /// The dispatch order matters: null, then IC1Serializable, then enum, then the system-type
        /// table, then the fallback. An enum is written by its ToString text with the c_sysEnum
        /// alias and its type, and never gets a reference id. A value such as the Int32 3 matches
        /// the table and is written with alias c_sysInteger through WriteInt(3), with no type name.
        /// Anything else throws, or is written as a null property when
        /// throwExceptionIfCanNotBeSerialized is false.
        /// </summary>
        public void WriteObject(string name, object v, bool canBeReferenced, C1TypeNameEncodingMode typeNameEncoding, bool throwExceptionIfCanNotBeSerialized)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
                WriteEndProp();
                return;
            }
            IC1Serializable serializable = v as IC1Serializable;
            if (serializable != null)
            {
                WriteObject(name, serializable, canBeReferenced, typeNameEncoding);
                return;
            }

            Type type = v.GetType();

            if (type.IsEnum)
            {
                WriteStartProp(name, false, c_sysEnum, type, typeNameEncoding, 0);
                WriteString(v.ToString());
                WriteEndProp();
                return;
            }

            SysType sys;
            if (s_SysTypes.TryGetValue(type, out sys))
            {
                WriteStartProp(name, false, sys.Alias, null, C1TypeNameEncodingMode.None,
                    canBeReferenced ? Serializer.GetRefId(v) : 0);
                sys.Method(this, v);
                WriteEndProp();
                return;
            }

            if (throwExceptionIfCanNotBeSerialized)
            {
                throw new System.Exception(String.Format( Strings.CannotSerializeObject, type.Name));
            }
            else
            {
            	WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
                WriteEndProp();
            }
        }

        /// <summary>
        /// In this overload, items without an alias always carry full type names.
        /// </summary>
        public void WriteCollection(string name, ICollection v, bool canBeReferenced, bool writeType, bool itemsCanBeReferenced, bool throwExceptionIfCanNotBeSerialized)
        {
            WriteCollection(name, v, canBeReferenced, writeType ? C1TypeNameEncodingMode.FullName : C1TypeNameEncodingMode.None,
                itemsCanBeReferenced, C1TypeNameEncodingMode.FullName, throwExceptionIfCanNotBeSerialized);
        }

        /// <summary>
        /// A null collection becomes a null property, and an empty one becomes a start and end with
        /// no children. Each null item is written as a null "Item". When the serializer has an
        /// alias for an item's type, that alias becomes the property name and no type name is
        /// written; otherwise the item is written as "Item" with itemsTypeNameEncoding.
        /// </summary>
        public void WriteCollection(string name, ICollection v, bool canBeReferenced, C1TypeNameEncodingMode collectionTypeNameEncoding,
            bool itemsCanBeReferenced, C1TypeNameEncodingMode itemsTypeNameEncoding, bool throwExceptionIfCanNotBeSerialized)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
                WriteEndProp();
                return;
            }

            WriteStartProp(name, false, null, collectionTypeNameEncoding != C1TypeNameEncodingMode.None ? v.GetType() : null, collectionTypeNameEncoding,
                canBeReferenced ? Serializer.GetRefId(v) : 0);
            foreach (object item in v)
            {
                if (item == null)
                {
                    WriteStartProp("Item", true, null, null, C1TypeNameEncodingMode.None, 0);
                    WriteEndProp();
                    continue;
                }

                String typeAlias = Serializer.GetTypeAlias(item.GetType());
                if (String.IsNullOrEmpty(typeAlias))
                {
                    WriteObject("Item", item, itemsCanBeReferenced, itemsTypeNameEncoding, throwExceptionIfCanNotBeSerialized);
                }
                else
                {
                    WriteObject(typeAlias, item, itemsCanBeReferenced, false, throwExceptionIfCanNotBeSerialized);
                }
            }
            WriteEndProp();
        }

        /// <summary>
        /// Each entry is written as two sibling properties, "Key" followed by "Value", in
        /// enumerator order. A reader has to pair them in that order. Both go through WriteObject,
        /// so null keys or values and unsupported types follow its rules.
        /// </summary>
        public void WriteDictionary(string name, IDictionary v, bool canBeReferenced, C1TypeNameEncodingMode collectionTypeNameEncoding,
            bool itemsCanBeReferenced, C1TypeNameEncodingMode itemsTypeNameEncoding, bool throwExceptionIfCanNotBeSerialized)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
                WriteEndProp();
                return;
            }

            WriteStartProp(name, false, null, collectionTypeNameEncoding != C1TypeNameEncodingMode.None ? v.GetType() : null, collectionTypeNameEncoding,
                canBeReferenced ? Serializer.GetRefId(v) : 0);
            IDictionaryEnumerator i = v.GetEnumerator();
            while (i.MoveNext())
            {
                WriteObject("Key", i.Key, itemsCanBeReferenced, itemsTypeNameEncoding, throwExceptionIfCanNotBeSerialized);
                WriteObject("Value", i.Value, itemsCanBeReferenced, itemsTypeNameEncoding, throwExceptionIfCanNotBeSerialized);
            }
            WriteEndProp();
        }

        /// <summary>
        /// Frames the raw image write as a named, non-null property with no type or reference id.
        /// </summary>
        public void WriteImage(string name, C1ImageHelper v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteImage(v);
            WriteEndProp();
        }

        /// <summary>
        /// Named writers wrap one raw write in a non-null property header with no alias, type or
        /// reference id.
        /// </summary>
        public void WriteString(string name, string v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteString(v);
            WriteEndProp();
        }

        /// <summary>
        /// Skips the property when v equals the default. Strings compare by value, so null against
        /// a null default is also skipped.
        /// </summary>
        public void WriteString(string name, string v, string dv)
        {
            if (v != dv)
            {
                WriteString(name, v);
            }
        }

        /// <summary>
        /// Writes nothing for null or empty strings.
        /// </summary>
        public void WriteIfNotNullOrEmpty(string name, string v)
        {
            if (!String.IsNullOrEmpty(v))
            {
                WriteString(name, v);
            }
        }

        public void WriteChar(string name, char v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteChar(v);
            WriteEndProp();
        }

        public void WriteChar(string name, char v, char dv)
        {
            if (v != dv)
            {
                WriteChar(name, v);
            }
        }

        public void WriteInt(string name, int v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteInt(v);
            WriteEndProp();
        }

        public void WriteInt(string name, int v, int dv)
        {
            if (v != dv)
            {
                WriteInt(name, v);
            }
        }

        public void WriteLong(string name, long v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteLong(v);
            WriteEndProp();
        }

        public void WriteLong(string name, long v, long dv)
        {
            if (v != dv)
            {
                WriteLong(name, v);
            }
        }

        public void WriteEnum<T>(string name, T v) where T : struct
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteEnum<T>(v);
            WriteEndProp();
        }

        /// <summary>
        /// Enums compare through Equals because T is an unconstrained struct, and == is not
        /// available for it.
        /// </summary>
        public void WriteEnum<T>(string name, T v, T dv) where T : struct
        {
            if (!v.Equals(dv))
            {
                WriteEnum<T>(name, v);
            }
        }

        /// <summary>
        /// A null value sets isNull in the header and writes no content. The end call is made
        /// either way.
        /// </summary>
        public void WriteNullableEnum<T>(string name, T? v) where T : struct
        {
            WriteStartProp(name, !v.HasValue, null, null, C1TypeNameEncodingMode.None, 0);
            if (v.HasValue)
            {
                WriteEnum<T>(v.Value);
            }
            WriteEndProp();
        }

        /// <summary>
        /// Nullable Equals treats two nulls as equal, so a null value with a null default writes
        /// nothing.
        /// </summary>
        public void WriteNullableEnum<T>(string name, T? v, T? dv) where T : struct
        {
            if (!v.Equals(dv))
            {
                WriteNullableEnum<T>(name, v);
            }
        }

        public void WriteBool(string name, bool v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteBool(v);
            WriteEndProp();
        }

        public void WriteBool(string name, bool v, bool dv)
        {
            if (v != dv)
            {
                WriteBool(name, v);
            }
        }

        public void WriteNullableBool(string name, bool? v)
        {
            WriteStartProp(name, !v.HasValue, null, null, C1TypeNameEncodingMode.None, 0);
            if (v.HasValue)
            {
                WriteBool(v.Value);
            }
            WriteEndProp();
        }

        public void WriteNullableBool(string name, bool? v, bool? dv)
        {
            if (v != dv)
            {
                WriteNullableBool(name, v);
            }
        }

        public void WriteDouble(string name, double v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteDouble(v);
            WriteEndProp();
        }

        /// <summary>
        /// Doubles are compared through Utils.AreDoublesSame, not !=, to decide whether to skip.
        /// </summary>
        public void WriteDouble(string name, double v, double dv)
        {
            if (!Utils.AreDoublesSame(v, dv))
            {
                WriteDouble(name, v);
            }
        }

        public void WriteNullableDouble(string name, double? v)
        {
            WriteStartProp(name, !v.HasValue, null, null, C1TypeNameEncodingMode.None, 0);
            if (v.HasValue)
            {
                WriteDouble(v.Value);
            }
            WriteEndProp();
        }

        /// <summary>
        /// Uses nullable Equals, so a null value and a null default are equal and skipped.
        /// </summary>
        public void WriteNullableDouble(string name, double? v, double? dv)
        {
            if (!v.Equals(dv))
            {
                WriteNullableDouble(name, v);
            }
        }

        public void WriteFloat(string name, float v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteFloat(v);
            WriteEndProp();
        }

        public void WriteFloat(string name, float v, float dv)
        {
            if (v != dv)
            {
                WriteFloat(name, v);
            }
        }

        /// <summary>
        /// Extracts the mask bit with Utils.GetFlag and writes it as a bool named name, skipped
        /// when it equals dv. ReadFlag restores the bit.
        /// </summary>
        public void WriteFlag(string name, int flags, int mask, bool dv)
        {
            WriteBool(name, Utils.GetFlag(flags, mask), dv);
        }

        public void WriteColor(string name, Color v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteColor(v);
            WriteEndProp();
        }

        /// <summary>
        /// The skip test uses ColorEx.AreColorsEqual rather than ==.
        /// </summary>
        public void WriteColor(string name, Color v, Color dv)
        {
            if (!BELVIVAN.Core.ColorEx.AreColorsEqual(v, dv))
            {
                WriteColor(name, v);
            }
        }

        public void WriteNullableColor(string name, Color? v)
        {
            WriteStartProp(name, !v.HasValue, null, null, C1TypeNameEncodingMode.None, 0);
            if (v.HasValue)
            {
                WriteColor(v.Value);
            }
            WriteEndProp();
        }

        public void WriteNullableColor(string name, Color? v, Color? dv)
        {
            if (v != dv)
            {
                WriteNullableColor(name, v);
            }
        }

        /// <summary>
        /// A null culture is written as a null property with no content.
        /// </summary>
        public void WriteCultureInfo(string name, CultureInfo v)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
            }
            else
            {
                WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
                WriteCultureInfo(v);
            }
            WriteEndProp();
        }

        public void WriteCultureInfo(string name, CultureInfo v, CultureInfo dv)
        {
            // Equality is decided by Utils.IsCulturesSame.
            if (!Utils.IsCulturesSame(v, dv))
            {
                WriteCultureInfo(name, v);
            }
        }

        /// <summary>
        /// Stores WebName, which ReadEncoding looks up by name. v must not be null, since its
        /// WebName is read.
        /// </summary>
        public void WriteEncoding(string name, Encoding v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteString(v.WebName);
            WriteEndProp();
        }

        public void WriteByte(string name, byte v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteByte(v);
            WriteEndProp();
        }

        public void WriteByte(string name, byte v, byte dv)
        {
          if (v != dv)
          {
            WriteByte(name, v);
          }
        }

        public void WritePoint(string name, Point v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WritePoint(v);
            WriteEndProp();
        }

        public void WritePoint(string name, Point v, Point dv)
        {
            if (v != dv)
            {
                WritePoint(name, v);
            }
        }

        public void WriteSize(string name, Size v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteSize(v);
            WriteEndProp();
        }

        public void WriteSize(string name, Size v, Size dv)
        {
            if (v != dv)
            {
                WriteSize(name, v);
            }
        }

        public void WriteThickness(string name, Thickness v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteThickness(v);
            WriteEndProp();
        }

        public void WriteThickness(string name, Thickness v, Thickness dv)
        {
            if (v != dv)
            {
                WriteThickness(name, v);
            }
        }

        public void WriteRect(string name, Rect v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteRect(v);
            WriteEndProp();
        }

        public void WriteRect(string name, Rect v, Rect dv)
        {
            if (v != dv)
            {
                WriteRect(name, v);
            }
        }

        public void WriteCornerRadius(string name, CornerRadius v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteCornerRadius(v);
            WriteEndProp();
        }

        public void WriteCornerRadius(string name, CornerRadius v, CornerRadius dv)
        {
            if (!v.Equals(dv))
            {
                WriteCornerRadius(name, v);
            }
        }

        /// <summary>
        /// Brushes always carry their full type name and are never given a reference id.
        /// </summary>
        public void WriteBrush(string name, C1Brush v)
        {
            WriteObject(name, v, false, true);
        }

        /// <summary>
        /// Skips the write only for a solid brush whose colour equals dv. Null brushes and every
        /// other brush kind are always written, and null becomes a null property.
        /// </summary>
        public void WriteBrush(string name, C1Brush v, Color dv)
        {
            var solidBrush = v as C1SolidBrush;
            if (solidBrush != null)
            {
                if (BELVIVAN.Core.ColorEx.AreColorsEqual(solidBrush.Color, dv))
                    return;
            }
            WriteBrush(name, v);
        }

        public void WriteType(string name, Type v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteType(v);
            WriteEndProp();
        }

        public void WriteType(string name, Type v, Type dv)
        {
            // Compares Type instances by reference.
            if (v != dv)
            {
                WriteType(name, v);
            }
        }

        /// <summary>
        /// A null array becomes a null property. An empty array is still written with content.
        /// </summary>
        public void WriteBytes(string name, Byte[] v)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
            }
            else
            {
                WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
                WriteBytes(v);
            }
            WriteEndProp();
        }

        /// <summary>
        /// Writes nothing for null or zero-length arrays.
        /// </summary>
        public void WriteBytesIfNotEmpty(String name, Byte[] v)
        {
            if (v != null && v.Length > 0)
            {
                this.WriteBytes(name, v);
            }
        }
    }
}
