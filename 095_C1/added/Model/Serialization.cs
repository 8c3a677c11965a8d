// The short forms of object writing and reading the model's props tables call (Border's sides, the link
// targets' actions): an object written with its type so it can be read back whole, and read into the given
// object or, when that is null, into a new object of the written type.
using C1.Win.Document.Serialization;

namespace C1.Win.Document
{
    internal static class SerializationExtensions
    {
        public static void WriteObject(this C1WriterBase writer, string name, object value)
        {
            writer.WriteObject(name, value, false, true, true);
        }

        public static object ReadObject(this C1ReaderBase reader, object value)
        {
            return reader.ReadObject(value, value == null ? null : value.GetType());
        }
    }
}
