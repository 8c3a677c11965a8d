// The short forms of object writing and reading the model's props tables call (Border's sides, the link
// targets' actions, a parameter's value or values): an object written with its type so it can be read back whole,
// and read into the given object or, when that is null, into a new object of the written type; a collection's items.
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

        /// <summary>Reads an object written with its type (a parameter's value) as a new object of that type.</summary>
        public static object ReadObject(this C1ReaderBase reader)
        {
            return reader.ReadObject(null, null);
        }

        /// <summary>Writes a collection's items, each with its type (a parameter's list of values).</summary>
        public static void WriteCollection(this C1WriterBase writer, string name, System.Collections.ICollection value)
        {
            writer.WriteCollection(name, value, false, false, false, true);
        }

        /// <summary>Reads the items of a collection written by WriteCollection into the list.</summary>
        public static System.Collections.IList ReadCollection(this C1ReaderBase reader, System.Collections.IList list)
        {
            return reader.ReadCollection(list, list.GetType());
        }
    }
}
