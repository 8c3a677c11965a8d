/*
 * Reads a serialized document back into values, one property at a time. Subclasses supply the
 * format-specific primitive reads, such as ReadString, ReadBool and the object, collection and
 * dictionary readers. This class builds the composite values on top of those reads. Flags,
 * encodings, geometry structs and types are each rebuilt from a single bool or string. Geometry
 * strings are parsed through C1Serializer, so they must be in the same text form that C1WriterBase
 * produced with the matching ToString helpers.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Media;
using System.Text;

namespace BELVIVAN.Document.Serialization
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract partial class C1ReaderBase : C1WriterReaderBase
    {
        #region reading

        /// <summary>
        /// Name of the property currently being read, exposed read-only through PropName. It is not
        /// assigned anywhere in this class.
        /// </summary>
        protected string m_PropName;

        public C1ReaderBase(C1Serializer serializer) : base(serializer)
        {
        }

        internal abstract void ReadRootObject();
        public abstract bool ReadProp();
        public abstract C1ImageHelper ReadImage();
        public abstract object ReadObject(object v, Type type, String fallbackTypeName, ReadUnknownObjectDelegate readUnknownObject);
        public abstract IList ReadCollection(IList v, Type type, ReadUnknownObjectDelegate readUnknownItem);
        public abstract IDictionary ReadDictionary(IDictionary v, Type type, ReadUnknownObjectDelegate readUnknownItem);

        public abstract char ReadChar();
        public abstract string ReadString();
        public abstract int ReadInt();
        public abstract long ReadLong();
        public abstract T ReadEnum<T>() where T : struct;
        public abstract T? ReadNullableEnum<T>() where T : struct;
        public abstract bool ReadBool();
        public abstract bool? ReadNullableBool();
        public abstract double ReadDouble();
        public abstract double? ReadNullableDouble();
        public abstract float ReadFloat();
        public abstract Color ReadColor();
        public abstract Color? ReadNullableColor();
        public abstract System.Globalization.CultureInfo ReadCultureInfo();
        public abstract byte ReadByte();
        public abstract DateTime ReadDateTime();
        public abstract Byte[] ReadBytes();

        /// <summary>
        /// Sets or clears only the bits in mask, according to the next bool in the stream, and
        /// leaves every other bit of flags unchanged. For example, flags 0101 with mask 0010 and
        /// true gives 0111, and flags 0101 with mask 0100 and false gives 0001. This is the
        /// counterpart of WriteFlag.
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

        /// <summary>
        /// Accepts either a numeric code page or an encoding name. "1252" parses as an int and is
        /// looked up by number; any other text is looked up by name. WriteEncoding stores WebName,
        /// so values it wrote take the name branch. An unknown code page or name makes
        /// Encoding.GetEncoding throw.
        /// </summary>
        public Encoding ReadEncoding()
        {
            int codePage;
            string s = ReadString();
            if (Int32.TryParse(s, out codePage))
            {
                return Encoding.GetEncoding(codePage);
            }
            return Encoding.GetEncoding(s);
        }

        /// <summary>
        /// The string must parse through C1Serializer.TryThicknessFromString. On failure a plain
        /// Exception is thrown, with Strings.InvalidString formatted with the target type.
        /// ReadRect, ReadSize, ReadPoint and ReadCornerRadius follow the same pattern.
        /// </summary>
        public Thickness ReadThickness()
        {
            Thickness v;
            if (!C1Serializer.TryThicknessFromString(ReadString(), out v))
            {
                throw new Exception(String.Format(Strings.InvalidString, typeof(Thickness)));
            }
            return v;
        }

        public Rect ReadRect()
        {
            Rect v;
            if (!C1Serializer.TryRectFromString(ReadString(), out v))
            {
                throw new Exception(String.Format(Strings.InvalidString, typeof(Rect)));
            }
            return v;
        }

        public Size ReadSize()
        {
            Size v;
            if (!C1Serializer.TrySizeFromString(ReadString(), out v))
            {
                throw new Exception(String.Format(Strings.InvalidString, typeof(Size)));
            }
            return v;
        }

        public Point ReadPoint()
        {
            Point v;
            if (!C1Serializer.TryPointFromString(ReadString(), out v))
            {
                throw new Exception(String.Format(Strings.InvalidString, typeof(Point)));
            }
            return v;
        }

        public CornerRadius ReadCornerRadius()
        {
            CornerRadius v;
            if (!C1Serializer.TryCornerRadiusFromString(ReadString(), out v))
            {
                throw new Exception(String.Format(Strings.InvalidString, typeof(CornerRadius)));
            }
            return v;
        }

        /// <summary>
        /// Reads the new brush first, with no existing instance and no type hint. Only then does it
        /// move the handler from the old brush to the new one, so the old brush stops raising pceh
        /// once it has been replaced. If the read value is null or not a C1Brush, brush becomes
        /// null and the handler is only detached.
        /// </summary>
        public void ReadBrush(ref C1Brush brush, System.ComponentModel.PropertyChangedEventHandler pceh)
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

        /// <summary>
        /// The type name is resolved through the serializer. A name it cannot resolve raises the
        /// same InvalidString exception as an unparseable value.
        /// </summary>
        public Type ReadType()
        {
            string typeName = ReadString();
            Type type = this.Serializer.ResolveType(typeName);
            if (type == null)
            {
                throw new Exception(String.Format(Strings.InvalidString, typeof(Type)));
            }
            return type;
        }

        /// <summary>
        /// Shortcut with no fallback type name and no handler for unknown objects.
        /// </summary>
        public object ReadObject(object v, Type type)
        {
            return ReadObject(v, type, null, null);
        }

        /// <summary>
        /// Shortcut with no handler for unknown items.
        /// </summary>
        public IList ReadCollection(IList v, Type type)
        {
            return ReadCollection(v, type, null);
        }

        public string PropName
        {
            get
            {
                return m_PropName;
            }
        }

        #endregion
    }
}
