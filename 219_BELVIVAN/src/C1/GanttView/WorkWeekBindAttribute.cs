/*
 * Converts a BaseWorkWeek to and from XML text: ToString saves the week under a WorkWeek element,
 * and FromString parses the text and loads its root element into an existing week.
 */
using System.Text;
using System.Xml;

namespace C1.GanttView
{
    class WorkWeekBindAttribute : C1BindAttribute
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
            StringBuilder sb = new StringBuilder();
            // Disposing the writer flushes it, so sb holds the full XML before it is read.
            using (XmlWriter xw = XmlWriter.Create(sb))
            {
                BaseWorkWeek baseWorkWeek = (BaseWorkWeek)obj;
                baseWorkWeek.Save(xw, "WorkWeek");
            }
            return sb.ToString();
        }

        internal override void FromString(object obj, string value)
        {
            // Null or empty text leaves the week unchanged.
            if (!string.IsNullOrEmpty(value))
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(value);
                BaseWorkWeek baseWorkWeek = (BaseWorkWeek)obj;
                baseWorkWeek.Load(xmlDocument.DocumentElement);
            }
        }
    }
}
