// SerializerBase's reading side, which no part holds (src/TalreNex/SerializerBase.cs writes only), written from its
// callers (the document's Load/FromFile/FromStream): a file or stream is read into a given object (or a new one) by
// the format's InternalDeserialize, which a serializer that reads its format overrides (NativeSerializer, .c1db).
using System;
using System.ComponentModel;
using System.IO;

namespace C1.TalreNex
{
    internal abstract partial class SerializerBase
    {
        /// <summary>
        /// Reads the object stored in <paramref name="stream"/> into <paramref name="o"/> (a new object of the stored type
        /// when null; <paramref name="type"/> is the type expected, or null) and returns it. A serializer that does not read
        /// its format keeps this one, which fails.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual object InternalDeserialize(Stream stream, object o, Type type)
        {
            throw new NotSupportedException(string.Format("Documents of the {0} format are not read by {1}.", _format, GetType().Name));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Deserialize(Stream stream, object o, C1DocumentFormatEnum format)
        {
            _format = format;
            _progressCur = 0;
            return InternalDeserialize(stream, o, o == null ? null : o.GetType());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Deserialize(string fileName, object o, C1DocumentFormatEnum format)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return Deserialize(stream, o, format);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Deserialize(string fileName, object o)
        {
            return Deserialize(fileName, o, GetFormat(fileName));
        }
    }
}
