/*
 * Converts a CalendarExceptionCollection to and from an XML string for binding, using the
 * collection's own Save and Load.
 */
using System.Text;
using C1.Win.GanttView;
using System.Xml;

using C1.GanttView;

namespace C1.Win.GanttView
{
    class CalendarExceptionBindAttribute : C1BindAttribute
    {
        internal override bool UseConverter
        {
            get
            {
                return true;
            }
        }
        internal override string ToString(object obj)
        {
            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(sb))
            {
                ((CalendarExceptionCollection)obj).Save(writer, "CalendarException");
            }
            return sb.ToString();
        }

        /// <summary>
        /// A null or empty string leaves the collection as it is; any other value replaces its
        /// items, because Load clears the collection before adding the parsed exceptions.
        /// </summary>
        internal override void FromString(object obj, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(value);
                ((CalendarExceptionCollection)obj).Load(xmlDoc.DocumentElement);
            }
        }
    }
}
