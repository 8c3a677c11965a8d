// The generic writer the progress line calls beside XmlUtil's typed ones (C1.Framework's XmlUtil.cs/XmlUtil.EnumsAndDates.cs,
// read under this namespace): the value is written as invariant text, and only when it differs from the default.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace C1.GanttView
{
    internal static partial class XmlUtil
    {
        internal static void Write<T>(XmlWriter writer, string name, T value, T def)
        {
            if (!EqualityComparer<T>.Default.Equals(value, def))
                writer.WriteAttributeString(name, Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
