/*
 * Declares the serialization contracts. An object writes itself to a writer and reads itself back
 * from a reader, and ReadProp reads a single property. A props table can run the same two calls
 * for an object from outside it. Collections accept items through an untyped Add. A delegate takes
 * the reader and a type name and returns the object built for that name.
 */
using System.ComponentModel;

namespace BELVIVAN.Document.Serialization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1Serializable
    {
        void Serialize(C1WriterBase writer);
        void Deserialize(C1ReaderBase reader);

        void ReadProp(C1ReaderBase reader);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1SerializableCollection
    {
        void Add(object obj);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1FormatVersionProvider
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        C1FormatVersion GetFormatVersion();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1PropsTable
    {
        void Serialize(C1WriterBase writer, IC1Serializable obj);
        void Deserialize(C1ReaderBase reader, IC1Serializable obj);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public delegate object ReadUnknownObjectDelegate(C1ReaderBase reader, string typeName);

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum C1TypeNameEncodingMode
    {
        None,
        FullName,
        AssemblyName,
    }
}
