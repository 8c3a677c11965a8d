/*
 * Reading side of the serializer: derived readers supply the abstract primitive reads, and the
 * concrete helpers here build composite values on top of them. Thickness, Rect, Size, Point and
 * CornerRadius are each read as one string and parsed by the matching C1Serializer Try…FromString
 * method. Encodings and types are also read as strings, and brushes are read through ReadObject.
 * The short ReadObject and ReadCollection overloads forward to the abstract ones with no fallback
 * type name and no unknown-item callback.
 */
using System;
using System.Collections;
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
    public abstract partial class C1ReaderBase : C1WriterReaderBase
    {
        #region fields
        /// <summary>
        /// Name of the property the reader is positioned on, exposed read-only through PropName;
        /// because the field is protected, it can be assigned only within the class hierarchy.
        /// </summary>
        protected string m_PropName;
        #endregion

        #region public
        public C1ReaderBase(C1Serializer serializer) : base(serializer)
        {
        }
        #endregion

        #region main
        #region abstract
        #region common
        internal abstract void ReadRootObject();
        public abstract bool ReadProp();
        public abstract Image ReadImage();
        #endregion
        #region object
        public abstract object ReadObject(object v, Type type, string fallbackTypeName, ReadUnknownObjectDelegate readUnknownObject);
        #endregion
        #region collection
        public abstract IList ReadCollection(IList v, Type type, ReadUnknownObjectDelegate readUnknownItem);
        #endregion
        #region dictionary
        public abstract IDictionary ReadDictionary(IDictionary v, Type type, ReadUnknownObjectDelegate readUnknownItem);
        #endregion
        #region char
        public abstract char ReadChar();
        #endregion
        #region string
        public abstract string ReadString();
        #endregion
        #region int
        public abstract int ReadInt();
        #endregion
        #region long
        public abstract long ReadLong();
        #endregion
        #region enum
        public abstract T ReadEnum<T>() where T : struct;
        public abstract T? ReadNullableEnum<T>() where T : struct;
        #endregion
        #region bool
        public abstract bool ReadBool();
        public abstract bool? ReadNullableBool();
        #endregion
        #region double
        public abstract double ReadDouble();
        public abstract double? ReadNullableDouble();
        #endregion
        #region float
        public abstract float ReadFloat();
        #endregion
        #region color
        public abstract Color ReadColor();
        public abstract Color? ReadNullableColor();
        #endregion
        #region culture
        public abstract CultureInfo ReadCultureInfo();
        #endregion
        #region byte
        public abstract byte ReadByte();
        #endregion
        #region datetime
        public abstract DateTime ReadDateTime();
        #endregion
        #region bytes
        public abstract byte[] ReadBytes();
        #endregion
        #endregion
        #region unabstract
        #region flag
        /// <summary>
        /// Reads one bool and sets or clears only the bits in mask, leaving the other bits of flags
        /// untouched. For example, flags 0b0101 with mask 0b0010 and true gives 0b0111, while mask
        /// 0b0100 and false gives 0b0001.
        /// </summary>
        public void ReadFlag(ref int flags, int mask)
        {
            if (ReadBool())
            {
                flags |= mask;
            }
            else
            {
                flags &= ~mask;
            }
        }
        #endregion
        #region encoding
        /// <summary>
        /// A string of digits is taken as a code page and anything else as an encoding name, such
        /// as the WebName that WriteEncoding stores. Encoding.GetEncoding throws if neither
        /// resolves.
        /// </summary>
        public Encoding ReadEncoding()
        {
            var s = ReadString();
            if (int.TryParse(s, out var codePage))
            {
                return Encoding.GetEncoding(codePage);
            }
            else
            {
                // This reuses the text already read and parsed above.
                return Encoding.GetEncoding(s);
            }
        }
        #endregion
        #region thickness
        /// <summary>
        /// ReadRect, ReadSize, ReadPoint and ReadCornerRadius follow the same pattern. The value
        /// occupies a single string property, and a string the parser rejects raises an Exception
        /// naming the expected type instead of yielding a default value.
        /// </summary>
        public Thickness ReadThickness()
        {
            if (!C1Serializer.TryThicknessFromString(ReadString(), out var v))
            {
                throw new Exception(string.Format(Strings.InvalidString, typeof(Thickness)));
            }
            return v;
        }
        #endregion
        #region rect
        public Rect ReadRect()
        {
            if (!C1Serializer.TryRectFromString(ReadString(), out var v))
            {
                throw new Exception(string.Format(Strings.InvalidString, typeof(Rect)));
            }
            return v;
        }
        #endregion
        #region size
        public Size ReadSize()
        {
            if (!C1Serializer.TrySizeFromString(ReadString(), out var v))
            {
                throw new Exception(string.Format(Strings.InvalidString, typeof(Size)));
            }
            return v;
        }
        #endregion
        #region point
        public Point ReadPoint()
        {
            if (!C1Serializer.TryPointFromString(ReadString(), out var v))
            {
                throw new Exception(string.Format(Strings.InvalidString, typeof(Point)));
            }
            return v;
        }
        #endregion
        #region cornerradius
        public CornerRadius ReadCornerRadius()
        {
            if (!C1Serializer.TryCornerRadiusFromString(ReadString(), out CornerRadius v))
            {
                throw new Exception(string.Format(Strings.InvalidString, typeof(CornerRadius)));
            }
            return v;
        }
        #endregion
        #region brush
        /// <summary>
        /// The new brush is read before the handler is moved, so if ReadObject throws, brush and
        /// its subscription stay as they were. A value that is not a C1Brush becomes null through
        /// the as cast. The handler is detached from the old brush and attached only to a non-null
        /// new one.
        /// </summary>
        public void ReadBrush(ref C1Brush brush, PropertyChangedEventHandler pceh)
        {
            var newBrush = ReadObject(null, null) as C1Brush;
            if (brush != null)
            {
                brush.PropertyChanged -= pceh;
            }
            brush = newBrush;
            if (brush != null)
            {
                brush.PropertyChanged += pceh;
            }
        }
        #endregion
        #region type
        /// <summary>
        /// Pairs with WriteType, which stores full type names; a name the serializer cannot resolve
        /// throws rather than returning null.
        /// </summary>
        public Type ReadType()
        {
            var sType = ReadString();
            if (Serializer.ResolveType(sType) is { } type)
            {
                return type;
            }
            throw new Exception(string.Format(Strings.InvalidString, typeof(Type)));
        }
        #endregion
        #region object
        /// <summary>
        /// Convenience form for callers that need neither a fallback type name nor a handler for
        /// unknown objects; both are passed as null.
        /// </summary>
        public object ReadObject(object v, Type type)
        {
            return ReadObject(v, type, null, null);
        }
        #endregion
        #region collection
        /// <summary>
        /// Same shortcut for collections: no handler for unknown items is supplied.
        /// </summary>
        public IList ReadCollection(IList v, Type type)
        {
            return ReadCollection(v, type, null);
        }
        #endregion
        #endregion
        #endregion

        #region properties
        public string PropName
        {
            get { return m_PropName; }
        }
        #endregion
    }
}
