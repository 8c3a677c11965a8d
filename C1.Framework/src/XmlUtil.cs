// Written for the gauge (part 187): reading and writing settings as XML attributes, which no part
// holds. A value equal to its default is not written; a missing attribute reads as the default.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;

namespace C1.Framework
{
    internal static partial class XmlUtil
    {
        /// <summary>An element with no attributes or children: every read from it gives the default.</summary>
        internal static readonly XmlNode EmptyNode = new XmlDocument().CreateElement("empty");

        /// <summary>The first child element of that name, or EmptyNode.</summary>
        internal static XmlNode GetSubNode(this XmlNode node, string name)
        {
            XmlNode sub = node == null ? null : node.SelectSingleNode(name);
            return sub ?? EmptyNode;
        }

        private static string Attr(XmlNode node, string name)
        {
            XmlAttribute a = node == null || node.Attributes == null ? null : node.Attributes[name];
            return a == null ? null : a.Value;
        }

        internal static string Read(XmlNode node, string name, string def)
        {
            return Attr(node, name) ?? def;
        }

        internal static bool Read(XmlNode node, string name, bool def)
        {
            string s = Attr(node, name);
            return s == null ? def : bool.Parse(s);
        }

        internal static int Read(XmlNode node, string name, int def)
        {
            string s = Attr(node, name);
            return s == null ? def : int.Parse(s, CultureInfo.InvariantCulture);
        }

        internal static double Read(XmlNode node, string name, double def)
        {
            string s = Attr(node, name);
            return s == null ? def : double.Parse(s, CultureInfo.InvariantCulture);
        }

        internal static void Write(XmlWriter writer, string name, string value, string def)
        {
            if (value != def)
                writer.WriteAttributeString(name, value);
        }

        internal static void Write(XmlWriter writer, string name, bool value, bool def)
        {
            if (value != def)
                writer.WriteAttributeString(name, value.ToString());
        }

        internal static void Write(XmlWriter writer, string name, int value, int def)
        {
            if (value != def)
                writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
        }

        internal static void Write(XmlWriter writer, string name, double value, double def)
        {
            // Equals treats NaN as equal to NaN, so an unset NaN value is left out.
            if (!value.Equals(def))
                writer.WriteAttributeString(name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>An image stored as a base64 PNG attribute; null when there is none.</summary>
        internal static Image ReadImage(XmlNode node, string name)
        {
            string s = Attr(node, name);
            if (string.IsNullOrEmpty(s))
                return null;
            return Image.FromStream(new MemoryStream(Convert.FromBase64String(s)));
        }

        internal static void WriteImage(XmlWriter writer, string name, Image image)
        {
            if (image == null)
                return;
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                writer.WriteAttributeString(name, Convert.ToBase64String(ms.ToArray()));
            }
        }
    }
}
