// Reading and writing of the older report definition's XML values: each property is a child element holding its
// text; numbers in invariant culture, booleans as 0/1 or True/False, colours as OLE integers or names, fonts as a
// nested element (Name, Size, Bold, Italic, Underline, Strikeout).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace C1.C1Report
{
	internal static class ReportXml
	{
		static readonly ColorConverter s_colorConverter = new ColorConverter();

		public static string ReadString(XmlNode node, string name, string defValue)
		{
			XmlNode n = node.SelectSingleNode(name);
			return n == null ? defValue : n.InnerText;
		}

		public static int ReadInt(XmlNode node, string name, int defValue)
		{
			int res;
			XmlNode n = node.SelectSingleNode(name);
			return n != null && int.TryParse(n.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture, out res) ? res : defValue;
		}

		public static double ReadDouble(XmlNode node, string name, double defValue)
		{
			double res;
			XmlNode n = node.SelectSingleNode(name);
			return n != null && double.TryParse(n.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture, out res) ? res : defValue;
		}

		public static bool ReadBool(XmlNode node, string name, bool defValue)
		{
			XmlNode n = node.SelectSingleNode(name);
			if (n == null) return defValue;
			int v;
			if (int.TryParse(n.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture, out v))
				return v != 0;
			bool b;
			return bool.TryParse(n.InnerText, out b) ? b : defValue;
		}

		public static T ReadEnum<T>(XmlNode node, string name, T defValue) where T : struct
		{
			XmlNode n = node.SelectSingleNode(name);
			if (n == null) return defValue;
			int v;
			if (int.TryParse(n.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture, out v))
				return (T)Enum.ToObject(typeof(T), v);
			T res;
			return Enum.TryParse(n.InnerText, true, out res) ? res : defValue;
		}

		public static Color ReadColor(XmlNode node, string name, Color defValue)
		{
			XmlNode n = node.SelectSingleNode(name);
			if (n == null) return defValue;
			return ParseColor(n.InnerText, defValue);
		}

		public static Color ParseColor(string s, Color defValue)
		{
			int v;
			if (int.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out v))
				return ColorTranslator.FromOle(v);
			try { return (Color)s_colorConverter.ConvertFromInvariantString(s); }
			catch (Exception) { return defValue; }
		}

		public static Font ReadFont(XmlNode node, string name, Font defValue)
		{
			XmlNode n = node.SelectSingleNode(name);
			if (n == null) return defValue;
			string family = ReadString(n, "Name", null);
			double size = ReadDouble(n, "Size", -1);
			if (string.IsNullOrEmpty(family) || size <= 0) return defValue;
			FontStyle style = FontStyle.Regular;
			if (ReadBool(n, "Bold", false)) style |= FontStyle.Bold;
			if (ReadBool(n, "Italic", false)) style |= FontStyle.Italic;
			if (ReadBool(n, "Underline", false)) style |= FontStyle.Underline;
			if (ReadBool(n, "Strikeout", false)) style |= FontStyle.Strikeout;
			return new Font(family, (float)size, style);
		}

		public static XmlElement Write(XmlNode parent, string name, string value)
		{
			XmlElement e = (parent.OwnerDocument ?? (XmlDocument)parent).CreateElement(name);
			e.InnerText = value ?? string.Empty;
			parent.AppendChild(e);
			return e;
		}

		public static void Write(XmlNode parent, string name, double value)
		{
			Write(parent, name, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void Write(XmlNode parent, string name, int value)
		{
			Write(parent, name, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void Write(XmlNode parent, string name, bool value)
		{
			Write(parent, name, value ? "1" : "0");
		}

		public static void Write(XmlNode parent, string name, Enum value)
		{
			Write(parent, name, Convert.ToInt32(value, CultureInfo.InvariantCulture));
		}

		public static void Write(XmlNode parent, string name, Color value)
		{
			Write(parent, name, FormatColor(value));
		}

		public static string FormatColor(Color value)
		{
			if (value.IsNamedColor || value.IsEmpty)
				return value.IsEmpty ? "Transparent" : value.Name;
			if (value.A == 255)
				return ColorTranslator.ToOle(value).ToString(CultureInfo.InvariantCulture);
			return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", value.A, value.R, value.G, value.B);
		}

		public static void Write(XmlNode parent, string name, Font value)
		{
			if (value == null) return;
			XmlElement e = Write(parent, name, (string)null);
			Write(e, "Name", value.Name);
			Write(e, "Size", (double)value.SizeInPoints);
			if (value.Bold) Write(e, "Bold", true);
			if (value.Italic) Write(e, "Italic", true);
			if (value.Underline) Write(e, "Underline", true);
			if (value.Strikeout) Write(e, "Strikeout", true);
		}

		/// <summary>Text of a value of a simple type (used for the custom fields' own properties).</summary>
		public static string ToText(object value)
		{
			if (value == null) return null;
			if (value is Color) return FormatColor((Color)value);
			if (value is Enum) return value.ToString();
			TypeConverter tc = TypeDescriptor.GetConverter(value.GetType());
			return tc.ConvertToInvariantString(value);
		}

		/// <summary>Value of type <paramref name="type"/> read from <paramref name="text"/> (null when it can't be read).</summary>
		public static object FromText(Type type, string text)
		{
			if (type == typeof(string)) return text;
			if (type == typeof(Color)) return ParseColor(text, Color.Empty);
			if (type.IsEnum) return Enum.Parse(type, text, true);
			TypeConverter tc = TypeDescriptor.GetConverter(type);
			return tc.CanConvertFrom(typeof(string)) ? tc.ConvertFromInvariantString(text) : null;
		}
	}
}
