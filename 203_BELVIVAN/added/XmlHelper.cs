// The attribute readers the OLAP chart's and the report options' XML persistence call (C1OlapChart.ReadXml,
// ReportOptions.ReadXml), written from those callers: typed values of the reader's current element's attributes, a
// missing or unreadable attribute giving the caller's default.
using System;
using System.Xml;

namespace BELVIVAN.Olap
{
    internal static class XmlHelper
    {
        internal static string GetStringAttribute(XmlReader xr, string name, string defaultValue)
        {
            return xr.GetAttribute(name) ?? defaultValue;
        }

        internal static bool GetBoolAttribute(XmlReader xr, string name, bool defaultValue)
        {
            bool value;
            return bool.TryParse(xr.GetAttribute(name), out value) ? value : defaultValue;
        }

        internal static int GetIntAttribute(XmlReader xr, string name, int defaultValue)
        {
            int value;
            return int.TryParse(xr.GetAttribute(name), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>The enum value named by the attribute (in any case), of the default's enum type.</summary>
        internal static object GetEnumAttribute(XmlReader xr, string name, object defaultValue)
        {
            string text = xr.GetAttribute(name);
            if (text != null)
            {
                try
                {
                    return Enum.Parse(defaultValue.GetType(), text, true);
                }
                catch (ArgumentException)
                {
                }
            }
            return defaultValue;
        }
    }
}
