// The short collection calls of the chart field's props tables (ChartData's groups and series, the plot area's alarm
// zones, the 3D data sets' series and points), in no part: a collection's items each written with its type (as 095's
// SerializationExtensions, which the chart files do not import), optionally as referenced and with the collection's
// own type; read back into the existing list.
using System.Collections;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
    internal static class ChartSerialization
    {
        public static void WriteCollection(this C1WriterBase writer, string name, ICollection value)
        {
            writer.WriteCollection(name, value, false, false, false, true);
        }

        public static void WriteCollection(this C1WriterBase writer, string name, ICollection value, bool canBeReferenced, bool writeType)
        {
            writer.WriteCollection(name, value, canBeReferenced, writeType, false, true);
        }

        public static IList ReadCollection(this C1ReaderBase reader, IList list)
        {
            return reader.ReadCollection(list, list.GetType());
        }
    }
}
