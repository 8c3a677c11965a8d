/*
 * Emits an object graph as nested named properties, each value bracketed by WriteStartProp and
 * WriteEndProp; derived writers supply those brackets and the primitive emitters. The public named
 * overloads wrap one primitive in such a bracket, and the overloads taking a default value write
 * nothing when the value equals that default. WriteObject dispatches an arbitrary value as null,
 * as an IC1Serializable that serializes its own members between the brackets, as an enum, or as a
 * type registered in s_SysTypes. Collections and dictionaries recurse through it for each item.
 * Reference ids come from Serializer.GetRefId only where the caller allows references; otherwise 0
 * is passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;

namespace C1.Win.Document.Serialization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract partial class C1WriterBase : C1WriterReaderBase
    {
        /// <summary>
        /// Maps a runtime type to the alias stored with the value and the writer method that emits
        /// it. WriteObject looks up the Image entry for any image and the exact type for anything
        /// else, so any other unlisted type gets no entry.
        /// </summary>
        private static Dictionary<Type, SysType> s_SysTypes = new Dictionary<Type, SysType>();

        /// <summary>
        /// Fills the table once with ten entries, each pairing an alias with a lambda that unboxes
        /// the value and calls the matching typed writer. Long, char, byte and Size have no entry
        /// here, and enums are handled separately in WriteObject.
        /// </summary>
        static C1WriterBase()
        {
            s_SysTypes.Add(typeof(int), new SysType(c_sysInteger, (writer, v) => writer.WriteInt((int)v)));
            s_SysTypes.Add(typeof(string), new SysType(c_sysString, (writer, v) => writer.WriteString((string)v)));
            s_SysTypes.Add(typeof(double), new SysType(c_sysDouble, (writer, v) => writer.WriteDouble((double)v)));
            s_SysTypes.Add(typeof(float), new SysType(c_sysFloat, (writer, v) => writer.WriteFloat((float)v)));
            s_SysTypes.Add(typeof(Color), new SysType(c_sysColor, (writer, v) => writer.WriteColor((Color)v)));
            s_SysTypes.Add(typeof(DateTime), new SysType(c_sysDateTime, (writer, v) => writer.WriteDateTime((DateTime)v)));
            s_SysTypes.Add(typeof(bool), new SysType(c_sysBoolean, (writer, v) => writer.WriteBool((bool)v)));
            s_SysTypes.Add(typeof(Image), new SysType(c_sysImage, (writer, v) => writer.WriteImage((Image)v)));
            s_SysTypes.Add(typeof(byte[]), new SysType(c_sysBytes, (writer, v) => writer.WriteBytes((byte[])v)));

            s_SysTypes.Add(typeof(Point), new SysType(c_sysPoint, (writer, v) => writer.WritePoint((Point)v)));
        }

        public C1WriterBase(C1Serializer serializer) : base(serializer)
        {
        }

        #region stubs
        /// <summary>
        /// Opens a property. isNull marks an absent value, sys carries a registered alias, and type
        /// with typeNameEncoding controls whether a type name is written. The callers here pass
        /// refId 0 when the value must not be referenceable. Every call in this class is matched by
        /// exactly one WriteEndProp.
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
        protected abstract void WriteCultureInfo(CultureInfo cultureInfo);
        protected abstract void WriteByte(byte v);
        protected abstract void WriteDateTime(DateTime v);
        protected abstract void WriteImage(Image image);
        protected abstract void WriteBytes(byte[] v);
        #endregion
        #region main
        #region utils
        /// <summary>
        /// Structured values are stored as a single string built by C1Serializer; ReadPoint,
        /// ReadSize and the other readers parse it back with the Try…FromString counterparts.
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
        /// Always uses FullName, whatever encoding mode is chosen elsewhere, so that ReadType can
        /// resolve the name through Serializer.ResolveType.
        /// </summary>
        protected void WriteType(Type type)
        {
            WriteString(Serializer.EncodeTypeName(type, C1TypeNameEncodingMode.FullName));
        }

        #endregion
        #region root
        /// <summary>
        /// The root always records its runtime type with the given encoding and always receives a
        /// reference id. Its members are then serialized between the brackets; unlike WriteObject,
        /// there is no null branch.
        /// </summary>
        internal void WriteRootObject(string name, IC1Serializable v, C1TypeNameEncodingMode typeNameEncoding)
        {
            WriteStartProp(name, false, null, v.GetType(), typeNameEncoding, Serializer.GetRefId(v));
            v.Serialize(this);
            WriteEndProp();
        }
        #endregion
        #region object
        /// <summary>
        /// A null value becomes a null-flagged property with no type and no id. Otherwise the
        /// runtime type is written only when typeNameEncoding is not None, and a reference id only
        /// when canBeReferenced is true. v.Serialize runs between the brackets so its properties
        /// nest inside this one, and both branches share the single WriteEndProp.
        /// </summary>
        internal void WriteObject(string name, IC1Serializable v, bool canBeReferenced, C1TypeNameEncodingMode typeNameEncoding)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
            }
            else
            {
                WriteStartProp(name, false, null, typeNameEncoding != C1TypeNameEncodingMode.None ? v.GetType() : null, typeNameEncoding, canBeReferenced ? Serializer.GetRefId(v) : 0);
                v.Serialize(this);
            }
            WriteEndProp();
        }

        /// <summary>
        /// The bool writeType maps true to FullName and false to None; the object overload below
        /// does the same.
        /// </summary>
        public void WriteObject(string name, IC1Serializable v, bool canBeReferenced, bool writeType)
        {
            WriteObject(name, v, canBeReferenced, writeType ? C1TypeNameEncodingMode.FullName : C1TypeNameEncodingMode.None);
        }

        public void WriteObject(string name, object v, bool canBeReferenced, bool writeType, bool throwExceptionIfCanNotBeSerialized)
        {
            WriteObject(name, v, canBeReferenced, writeType ? C1TypeNameEncodingMode.FullName : C1TypeNameEncodingMode.None, throwExceptionIfCanNotBeSerialized);
        }

        /// <summary>
        /// IC1Serializable is tested before enums and registered types, so a serializable object
        /// never goes through the alias table.
        /// </summary>
        public void WriteObject(string name, object v, bool canBeReferenced, C1TypeNameEncodingMode typeNameEncoding, bool throwExceptionIfCanNotBeSerialized)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
                WriteEndProp();
            }
            else if (v is IC1Serializable s)
            {
                WriteObject(name, s, canBeReferenced, typeNameEncoding);
            }
            else
            {
                Type type = v.GetType();
                // An enum gets the enum alias plus its type, never a reference id, and its value
                // is written as a name string rather than a number.
                if (type.IsEnum)
                {
                    WriteStartProp(name, false, c_sysEnum, type, typeNameEncoding, 0);
                    WriteString(C1XmlWriter.DeclaredEnumName(v)); // by its first declared name (see C1XmlWriter.WriteEnum)
                    WriteEndProp();
                }
                else
                {
                    // Lookup is by exact type except for images: any Image subclass, such as a
                    // Bitmap, is redirected to the Image entry, while other types must match a key
                    // exactly. Registered values carry the alias instead of a type name, so the
                    // type argument is null and the encoding is None.
                    if (s_SysTypes.TryGetValue(v is Image ? typeof(Image) : type, out var sysType))
                    {
                        WriteStartProp(name, false, sysType.Alias, null, C1TypeNameEncodingMode.None, canBeReferenced ? Serializer.GetRefId(v) : 0);
                        sysType.Method(this, v);
                        WriteEndProp();
                    }
                    else
                    {
                        // For an unregistered type, either an exception naming the type is thrown
                        // or a null-flagged property is written, so the property name still
                        // appears in the output.
                        if (throwExceptionIfCanNotBeSerialized)
                            throw new Exception(string.Format(Strings.CannotSerializeObject, type.Name));
                        WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
                        WriteEndProp();
                    }
                }
            }
        }
        #endregion
        #region collections
        /// <summary>
        /// In this overload, item type names always use FullName, whatever writeType says about the
        /// collection itself.
        /// </summary>
        public void WriteCollection(string name, ICollection v, bool canBeReferenced, bool writeType, bool itemsCanBeReferenced, bool throwExceptionIfCanNotBeSerialized)
        {
            WriteCollection(name, v, canBeReferenced, writeType ? C1TypeNameEncodingMode.FullName : C1TypeNameEncodingMode.None, itemsCanBeReferenced, C1TypeNameEncodingMode.FullName, throwExceptionIfCanNotBeSerialized);
        }

        public void WriteCollection(string name, ICollection v, bool canBeReferenced, C1TypeNameEncodingMode collectionTypeNameEncoding, bool itemsCanBeReferenced, C1TypeNameEncodingMode itemsTypeNameEncoding, bool throwExceptionIfCanNotBeSerialized)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
                WriteEndProp();
            }
            else
            {
                WriteStartProp(name, false, 
                    null, 
                    collectionTypeNameEncoding != C1TypeNameEncodingMode.None ? v.GetType() : null, 
                    collectionTypeNameEncoding, 
                    canBeReferenced ? Serializer.GetRefId(v) : 0);
                // Items are written in enumeration order, and a null item becomes a null-flagged
                // "Item". When Serializer.GetTypeAlias gives a non-empty alias for the item's
                // type, that alias becomes the property name and no type name is written. Without
                // an alias, the item is named "Item" and carries its type according to
                // itemsTypeNameEncoding.
                foreach (var item in v)
                {
                    if (item == null)
                    {
                        WriteStartProp("Item", true, null, null, C1TypeNameEncodingMode.None, 0);
                        WriteEndProp();
                    }
                    else
                    {
                        var name1 = Serializer.GetTypeAlias(item.GetType());
                        if (string.IsNullOrEmpty(name1))
                        {
                            WriteObject("Item", item, itemsCanBeReferenced, itemsTypeNameEncoding, throwExceptionIfCanNotBeSerialized);
                        }
                        else
                        {
                            WriteObject(name1, item, itemsCanBeReferenced, false, throwExceptionIfCanNotBeSerialized);
                        }
                    }
                }

                WriteEndProp();
            }
        }
        #endregion
        #region dictionary
        /// <summary>
        /// Each entry becomes two sibling properties, "Key" then "Value", in enumerator order, with
        /// the same reference and type-name settings. No wrapper groups a pair, so a pair is
        /// identified only by its position.
        /// </summary>
        public void WriteDictionary(string name, IDictionary v, bool canBeReferenced, C1TypeNameEncodingMode collectionTypeNameEncoding, bool itemsCanBeReferenced, C1TypeNameEncodingMode itemsTypeNameEncoding, bool throwExceptionIfCanNotBeSerialized)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
                WriteEndProp();
            }
            else
            {
                WriteStartProp(name, false, null, collectionTypeNameEncoding != C1TypeNameEncodingMode.None ? v.GetType() : null, collectionTypeNameEncoding, canBeReferenced ? Serializer.GetRefId(v) : 0);
                var enumerator = v.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    WriteObject("Key", enumerator.Key, itemsCanBeReferenced, itemsTypeNameEncoding, throwExceptionIfCanNotBeSerialized);
                    WriteObject("Value", enumerator.Value, itemsCanBeReferenced, itemsTypeNameEncoding, throwExceptionIfCanNotBeSerialized);
                }

                WriteEndProp();
            }
        }
        #endregion
        #region image
        /// <summary>
        /// Always marked non-null, with no type and no reference id, whatever v is.
        /// </summary>
        public void WriteImage(string name, Image v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteImage(v);
            WriteEndProp();
        }
        #endregion
        #region string
        public void WriteString(string name, string v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteString(v);
            WriteEndProp();
        }

        /// <summary>
        /// When v equals dv, nothing at all is written, so the property is absent from the output.
        /// Strings compare by value, and two nulls also count as equal.
        /// </summary>
        public void WriteString(string name, string v, string dv)
        {
            if (v == dv) return;
            WriteString(name, v);
        }

        /// <summary>
        /// Both null and the empty string are skipped; any other string is written, even
        /// whitespace.
        /// </summary>
        public void WriteIfNotNullOrEmpty(string name, string v)
        {
            if (string.IsNullOrEmpty(v)) return;
            WriteString(name, v);
        }
        #endregion
        #region char
        public void WriteChar(string name, char v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteChar(v);
            WriteEndProp();
        }

        public void WriteChar(string name, char v, char dv)
        {
            if (v == dv) return;
            WriteChar(name, v);
        }
        #endregion
        #region int
        public void WriteInt(string name, int v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteInt(v);
            WriteEndProp();
        }
        public void WriteInt(string name, int v, int dv)
        {
            if (v == dv) return;
            WriteInt(name, v);
        }
        #endregion
        #region long
        public void WriteLong(string name, long v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteLong(v);
            WriteEndProp();
        }

        public void WriteLong(string name, long v, long dv)
        {
            if (v == dv) return;
            WriteLong(name, v);
        }
        #endregion
        #region enum
        public void WriteEnum<T>(string name, T v) where T : struct
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteEnum(v);
            WriteEndProp();
        }

        /// <summary>
        /// Compares the two enum values with Equals; a match writes nothing.
        /// </summary>
        public void WriteEnum<T>(string name, T v, T dv) where T : struct
        {
            if (v.Equals(dv)) return;
            WriteEnum(name, v);
        }

        /// <summary>
        /// The null flag is !v.HasValue, and the value is emitted only when present, so null
        /// produces an empty null-flagged property. The nullable bool, double and color overloads
        /// follow the same pattern.
        /// </summary>
        public void WriteNullableEnum<T>(string name, T? v) where T : struct
        {
            WriteStartProp(name, !v.HasValue, null, null, C1TypeNameEncodingMode.None, 0);
            if (v.HasValue)
            {
                WriteEnum(v.Value);
            }
            WriteEndProp();
        }

        /// <summary>
        /// Nullable equality treats two nulls as equal and null versus a value as different, so
        /// null against a non-null default is still written.
        /// </summary>
        public void WriteNullableEnum<T>(string name, T? v, T? dv) where T : struct
        {
            if (v.Equals(dv)) return;
            WriteNullableEnum(name, v);
        }
        #endregion
        #region bool
        public void WriteBool(string name, bool v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteBool(v);
            WriteEndProp();
        }

        public void WriteBool(string name, bool v, bool dv)
        {
            if (v == dv) return;
            WriteBool(name, v);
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
            if (v == dv) return;
            WriteNullableBool(name, v);
        }
        #endregion
        #region double
        public void WriteDouble(string name, double v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteDouble(v);
            WriteEndProp();
        }

        public void WriteDouble(string name, double v, double dv)
        {
            // Equality here is decided by Utils.AreDoublesSame rather than ==, whereas the
            // nullable overload below uses plain Equals.
            if (Utils.AreDoublesSame(v, dv)) return;
            WriteDouble(name, v);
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

        public void WriteNullableDouble(string name, double? v, double? dv)
        {
            if (v.Equals(dv)) return;
            WriteNullableDouble(name, v);
        }
        #endregion
        #region float
        public void WriteFloat(string name, float v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteFloat(v);
            WriteEndProp();
        }

        public void WriteFloat(string name, float v, float dv)
        {
            if (v == dv) return;
            WriteFloat(name, v);
        }
        #endregion
        #region flag
        /// <summary>
        /// Stores one bit of flags as a bool property, skipped when the bit equals dv; ReadFlag
        /// restores it by setting or clearing the same mask.
        /// </summary>
        public void WriteFlag(string name, int flags, int mask, bool dv)
        {
            WriteBool(name, Utils.GetFlag(flags, mask), dv);
        }
        #endregion
        #region color
        public void WriteColor(string name, Color v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteColor(v);
            WriteEndProp();
        }

        public void WriteColor(string name, Color v, Color dv)
        {
            // Colors are compared with C1Colors.AreColorsEqual here, while the nullable overload
            // compares with the Nullable == operator.
            if (C1.Win.Interop.C1Colors.AreColorsEqual(v, dv)) return;
            WriteColor(name, v);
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
            if (v == dv) return;
            WriteNullableColor(name, v);
        }
        #endregion
        #region culture
        /// <summary>
        /// A null culture becomes a null-flagged property with no value after it.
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
            // Utils.IsCulturesSame decides whether the culture matches the default.
            if (Utils.IsCulturesSame(v, dv)) return;
            WriteCultureInfo(name, v);
        }
        #endregion
        #region encoding
        /// <summary>
        /// Stores WebName, a name rather than a code page, so ReadEncoding takes its name branch. v
        /// must not be null, because WebName is read unconditionally.
        /// </summary>
        public void WriteEncoding(string name, Encoding v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteString(v.WebName);
            WriteEndProp();
        }
        #endregion
        #region byte
        public void WriteByte(string name, byte v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteByte(v);
            WriteEndProp();
        }

        public void WriteByte(string name, byte v, byte dv)
        {
            if (v == dv) return;
            WriteByte(name, v);
        }
        #endregion
        #region point
        public void WritePoint(string name, Point v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WritePoint(v);
            WriteEndProp();
        }

        public void WritePoint(string name, Point v, Point dv)
        {
            if (v == dv) return;
            WritePoint(name, v);
        }
        #endregion
        #region size
        public void WriteSize(string name, Size v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteSize(v);
            WriteEndProp();
        }

        public void WriteSize(string name, Size v, Size dv)
        {
            if (v == dv) return;
            WriteSize(name, v);
        }
        #endregion
        #region thickness
        public void WriteThickness(string name, Thickness v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteThickness(v);
            WriteEndProp();
        }

        public void WriteThickness(string name, Thickness v, Thickness dv)
        {
            if (v.Equals(dv)) return;
            WriteThickness(name, v);
        }
        #endregion
        #region rect
        public void WriteRect(string name, Rect v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteRect(v);
            WriteEndProp();
        }

        public void WriteRect(string name, Rect v, Rect dv)
        {
            if (v == dv) return;
            WriteRect(name, v);
        }
        #endregion
        #region cornerradius
        public void WriteCornerRadius(string name, CornerRadius v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteCornerRadius(v);
            WriteEndProp();
        }

        public void WriteCornerRadius(string name, CornerRadius v, CornerRadius dv)
        {
            if (v.Equals(dv)) return;
            WriteCornerRadius(name, v);
        }
        #endregion
        #region brush
        /// <summary>
        /// Brushes are written with their full type name so that the reader's ReadObject can
        /// recreate the concrete brush class. They are never written as shared references.
        /// </summary>
        public void WriteBrush(string name, C1Brush v)
        {
            WriteObject(name, v, canBeReferenced: false, writeType: true);
        }

        /// <summary>
        /// Only a solid brush whose color equals dv is skipped. For example, a solid brush of dv's
        /// color writes nothing, while a null brush or any non-solid brush is always written.
        /// </summary>
        public void WriteBrush(string name, C1Brush v, Color dv)
        {
            if (v is C1SolidBrush solid && C1.Win.Interop.C1Colors.AreColorsEqual(solid.Color, dv)) return;
            WriteBrush(name, v);
        }
        #endregion
        #region type
        public void WriteType(string name, Type v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteType(v);
            WriteEndProp();
        }

        /// <summary>
        /// Types are compared by identity.
        /// </summary>
        public void WriteType(string name, Type v, Type dv)
        {
            if (v == dv) return;
            WriteType(name, v);
        }
        #endregion
        #region bytes
        /// <summary>
        /// A null array becomes a null-flagged property; any other array, including an empty one,
        /// is written as a value.
        /// </summary>
        public void WriteBytes(string name, byte[] v)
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
        /// Null and zero-length arrays are both skipped here, whereas WriteBytes(name, v) would
        /// write null as a null-flagged property and an empty array as a value.
        /// </summary>
        public void WriteBytesIfNotEmpty(string name, byte[] v)
        {
            if (v == null || v.Length == 0) return;
            WriteBytes(name, v);
        }
        #endregion
        #endregion

        /// <summary>
        /// Table entry: Alias is passed as sys to WriteStartProp, and Method writes the value
        /// itself.
        /// </summary>
        private class SysType
        {
            public string Alias;
            public WriteSysTypeDelegate Method;

            public SysType(string alias, WriteSysTypeDelegate method)
            {
                Alias = alias;
                Method = method;
            }
        }

        /// <summary>
        /// Receives the value boxed as object. Each registered lambda casts it to the type it was
        /// registered under, which holds because WriteObject looks up the entry by that same type.
        /// </summary>
        delegate void WriteSysTypeDelegate(C1WriterBase writer, object v);
    }
}
