// What the Gantt view (part 194) reads and writes besides XmlUtil.cs: enums by name, dates
// (optional or not) as invariant round-trip text, decimals, and doubles where NaN means "not set".
using System;
using System.Globalization;
using System.Xml;

namespace C1.Framework
{
    internal static partial class XmlUtil
    {
        internal static decimal Read(XmlNode node, string name, decimal def)
        {
            string s = Attr(node, name);
            return s == null ? def : decimal.Parse(s, CultureInfo.InvariantCulture);
        }

        internal static void Write(XmlWriter writer, string name, decimal value, decimal def)
        {
            if (value != def)
                writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>An enum value written by its name; a missing attribute reads as the default.</summary>
        internal static T ReadEnum<T>(XmlNode node, string name, T def) where T : struct
        {
            string s = Attr(node, name);
            return s == null ? def : (T)Enum.Parse(typeof(T), s, true);
        }

        internal static void WriteEnum<T>(XmlWriter writer, string name, T value, T def) where T : struct
        {
            if (!value.Equals(def))
                writer.WriteAttributeString(name, value.ToString());
        }

        /// <summary>
        /// A date; today when the attribute is missing (a project writes its start and finish dates
        /// only when they are not derived, and a date that was not written reads as the default
        /// date of a new project).
        /// </summary>
        internal static DateTime ReadDateTime(XmlNode node, string name)
        {
            string s = Attr(node, name);
            return s == null ? DateTime.Today : DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        internal static void WriteDateTime(XmlWriter writer, string name, DateTime value)
        {
            writer.WriteAttributeString(name, value.ToString("o", CultureInfo.InvariantCulture));
        }

        /// <summary>An optional date; null when the attribute is missing.</summary>
        internal static DateTime? ReadNullableDateTime(XmlNode node, string name)
        {
            string s = Attr(node, name);
            return s == null ? (DateTime?)null : DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        /// <summary>Writes an optional date; nothing when it is null.</summary>
        internal static void WriteNullableDateTime(XmlWriter writer, string name, DateTime? value)
        {
            if (value.HasValue)
                WriteDateTime(writer, name, value.Value);
        }

        /// <summary>A double; NaN (not set) when the attribute is missing.</summary>
        internal static double ReadDouble(XmlNode node, string name)
        {
            return Read(node, name, double.NaN);
        }

        internal static void WriteDouble(XmlWriter writer, string name, double value)
        {
            Write(writer, name, value, double.NaN);
        }
    }
}
