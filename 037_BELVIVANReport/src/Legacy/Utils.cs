using System;

namespace BELVIVAN.Report.Legacy
{
	/// <summary>
	/// Defines several utility functions related to <see cref="C1.C1Report.C1Report"/> (backward compatibility).
	/// </summary>
	public static partial class Utils
	{
		/// <summary>
		/// One converter is created once and reused by TryReadColor for every colour string that is
		/// not a plain integer.
		/// </summary>
		private static System.Drawing.ColorConverter s_ColorConverter = new System.Drawing.ColorConverter();

		/// <summary>
		/// Reads a nested string object from the specified XML node.
		/// </summary>
		/// <param name="node">An XML element where the object is located.</param>
		/// <param name="name">The name of the nested object.</param>
		/// <param name="defValue">The default value to be returned in case when the specified nested object was not found.</param>
		public static string ReadString(BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, string name, string defValue)
		{
			var n = node.SelectSingleNode(name);
			return n == null ? defValue : n.GetInnerText();
		}
		/// <summary>
		/// Reads a nested picture holder object from the specified XML node.
		/// </summary>
		/// <param name="node">An XML element where the picture holder is located.</param>
		/// <param name="name">The name of the nested object.</param>
		/// <param name="report">The report that will own the picture holder.</param>
		/// <param name="defValue">The default value to be returned in case when the specified nested object was not found.</param>
		public static PictureHolder ReadPictureHolder(BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, string name, FlexReport report, PictureHolder defValue)
		{
			var n = node.SelectSingleNode(name);
			if (n == null) return defValue;
			if (n.GetAttr("encoding") == "base64" && !string.IsNullOrEmpty(n.GetInnerText()))
			{
				try
				{
					return PictureHolder.FromObject(Convert.FromBase64String(n.GetInnerText()), null);
				}
				catch { }
			}
			else
			{
				return PictureHolder.FromObject(n.GetInnerText(), FlexReport.GetActualBasePath(report));
			}

			return null;
		}
		/// <summary>
		/// Reads a nested enumeration object from the specified XML node.
		/// </summary>
		/// <typeparam name="T">The type of the enumeration to read.</typeparam>
		/// <param name="node">An XML element where the enumeration is located.</param>
		/// <param name="name">The name of the nested object.</param>
		/// <param name="defValue">The default value to be returned in case when the specified nested object was not found.</param>
		public static T ReadEnum<T>(BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, string name, T defValue) where T : struct
		{
			var n = node.SelectSingleNode(name);
			if (n == null) return defValue;
			var str = n.GetInnerText();
			int value;
			// The integer form is tried first so numeric enum values stored in old files load
			// directly. Enum.ToObject does not check the number, so a value like 99 becomes an
			// undefined member rather than the default.
			if (int.TryParse(str, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value))
				return (T)Enum.ToObject(typeof(T), value);
			T ret;
			// Names are matched ignoring case, so "center" and "Center" both load. Text that is
			// neither a number nor a member name gives the default.
			return Enum.TryParse<T>(str, true, out ret) ? ret : defValue;
		}
		/// <summary>
		/// Reads a nested tag from the specified XML node.
		/// </summary>
		/// <param name="node">An XML element where the tag is located.</param>
		/// <param name="name">The name of the nested tag.</param>
		/// <param name="defValue">The default value to be returned in case when the specified tag value was not found.</param>
		public static object ReadTag(BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, string name, object defValue)
		{
			var n = node.SelectSingleNode(name);
			return n == null ? defValue : n.GetInnerText();
		}
		/// <summary>
		/// Reads a nested boolean value from the specified XML node.
		/// </summary>
		/// <param name="node">An XML element where the boolean value is located.</param>
		/// <param name="name">The name of the nested value.</param>
		/// <param name="defValue">The default value to be returned in case when the specified nested value was not found.</param>
		public static bool ReadBool(BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, string name, bool defValue)
		{
			var n = node.SelectSingleNode(name);
			if (n == null) return defValue;
			var str = n.GetInnerText();
			int value;
			// Numeric text is treated as C-style truth: "0" is false and any other integer is
			// true, so "-1" and "2" are both true. Invariant culture keeps this independent of the
			// machine's locale.
			if (int.TryParse(str, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value))
				return value != 0;
			bool ret;
			// bool.TryParse accepts "True" or "false" in any case. Other words such as "yes" fall
			// back to the default.
			return bool.TryParse(str, out ret) ? ret : defValue;
		}
		/// <summary>
		/// Tries to read a nested boolean value from the specified XML node.
		/// </summary>
		/// <param name="node">An XML element where the boolean value is located.</param>
		/// <param name="name">The name of the nested value.</param>
		/// <param name="defValue">The default value to be returned in case when the specified nested value was not found.</param>
		public static bool? ReadNullableBool(BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, string name, bool? defValue)
		{
			var n = node.SelectSingleNode(name);
			if (n == null) return defValue;
			var str = n.GetInnerText();
			int value;
			// This follows the same rules as ReadBool, but a null default lets callers tell a
			// missing or unreadable entry apart from an explicit false.
			if (int.TryParse(str, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value))
				return value != 0;
			bool ret;
			return bool.TryParse(str, out ret) ? ret : defValue;
		}
		/// <summary>
		/// Reads a nested boolean value from the specified XML node and mixes it with the given flags.
		/// </summary>
		/// <param name="flags">The flags to be mixed with the specified value.</param>
		/// <param name="mask">The mask to be applied over the specified flags.</param>
		/// <param name="node">An XML element where the boolean value is located.</param>
		/// <param name="name">The name of the nested value.</param>
		/// <param name="defValue">The default value to be returned in case when the specified nested value was not found.</param>
		public static void ReadFlag(ref int flags, int mask, BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, string name, bool defValue)
		{
			var b = Utils.ReadBool(node, name, defValue);
			// The value read, or the default when the entry is absent, sets or clears the mask
			// bits in flags. Other bits are left as they were.
			Document.Utils.SetFlag(ref flags, mask, b);
		}
		/// <summary>
		/// Reads a nested double value from the specified XML node.
		/// </summary>
		/// <param name="node">An XML element where the double value is located.</param>
		/// <param name="name">The name of the nested value.</param>
		/// <param name="defValue">The default value to be returned in case when the specified nested value was not found.</param>
		public static double ReadDouble(BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, string name, double defValue)
		{
			var n = node.SelectSingleNode(name);
			if (n == null) return defValue;
			double res;
			// NumberStyles.Any with invariant culture accepts "1.5", "1e3" and thousands
			// separators such as "1,000". It always reads '.' as the decimal point, whatever the
			// current locale is.
			if (!double.TryParse(n.GetInnerText(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out res))
				return defValue;
			return res;
		}
		/// <summary>
		/// Reads a nested float value from the specified XML node.
		/// </summary>
		/// <param name="node">An XML element where the float value is located.</param>
		/// <param name="name">The name of the nested value.</param>
		/// <param name="defValue">The default value to be returned in case when the specified nested value was not found.</param>
		public static float ReadFloat(BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, string name, float defValue)
		{
			var n = node.SelectSingleNode(name);
			if (n == null) return defValue;
			float res;
			if (!float.TryParse(n.GetInnerText(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out res))
				return defValue;
			return res;
		}
		/// <summary>
		/// Reads a nested integer value from the specified XML node.
		/// </summary>
		/// <param name="node">An XML element where the integer value is located.</param>
		/// <param name="name">The name of the nested value.</param>
		/// <param name="defValue">The default value to be returned in case when the specified nested value was not found.</param>
		public static int ReadInt(BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, string name, int defValue)
		{
			var n = node.SelectSingleNode(name);
			if (n == null) return defValue;
			int res;
			if (!int.TryParse(n.GetInnerText(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out res))
				return defValue;
			return res;
		}
		/// <summary>
		/// Reads a nested byte value from the specified XML node.
		/// </summary>
		/// <param name="node">An XML element where the byte value is located.</param>
		/// <param name="name">The name of the nested value.</param>
		/// <param name="defValue">The default value to be returned in case when the specified nested value was not found.</param>
		public static byte ReadByte(BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, string name, byte defValue)
		{
			var n = node.SelectSingleNode(name);
			if (n == null) return defValue;
			byte res;
			// Text outside 0..255, such as "300" or "-1", fails to parse and returns the default.
			if (!byte.TryParse(n.GetInnerText(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out res))
				return defValue;
			return res;
		}
		/// <summary>
		/// Tries to read a color object from the specified string.
		/// </summary>
		/// <param name="s">A string that encodes a color.</param>
		/// <param name="value">The output value to be filled with the color.</param>
		public static bool TryReadColor(string s, out System.Windows.Media.Color value)
		{
			int v;
			// Integer text is read as an OLE colour, with red in the low byte. For example, 255
			// gives red and 16711680 (0xFF0000) gives blue. The result is always opaque.
			if (int.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out v))
			{
				var c32 = System.Drawing.ColorTranslator.FromOle(v);
				value = System.Windows.Media.Color.FromArgb(c32.A, c32.R, c32.G, c32.B);
				return true;
			}

			try
			{
				// Other text goes through the GDI+ converter, which accepts named colours and
				// "#RRGGBB" or "#AARRGGBB" forms. Any conversion error falls through to the
				// failure path.
				var c32 = (System.Drawing.Color) s_ColorConverter.ConvertFromString(s);
				value = System.Windows.Media.Color.FromArgb(c32.A, c32.R, c32.G, c32.B);
				return true;
			}
			catch { }

			// On failure the out value is still assigned, to transparent, so callers must check
			// the return value and not the colour.
			value = BELVIVAN.Core.ColorEx.Transparent;
			return false;
		}

		/// <summary>
		/// Reads a nested color value from the specified XML node.
		/// </summary>
		/// <param name="node">An XML element where the color value is located.</param>
		/// <param name="name">The name of the nested color.</param>
		/// <param name="defValue">The default value to be returned in case when the specified nested object was not found.</param>
		public static System.Windows.Media.Color ReadColor(BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, string name, System.Windows.Media.Color defValue)
		{
			var n = node.SelectSingleNode(name);
			if (n == null) return defValue;
			System.Windows.Media.Color res;
			// A colour entry that is present but unreadable gives the default, the same as a
			// missing one.
			if (!TryReadColor(n.GetInnerText(), out res))
				return defValue;
			return res;
		}
		/// <summary>
		/// Reads a nested value of type <see cref="AutoSizeBehavior"/> from the specified XML node.
		/// </summary>
		/// <param name="node">An XML element where the nested value is located.</param>
		/// <param name="defValue">The default value to be returned in case when the specified nested object was not found.</param>
		public static BELVIVAN.Report.AutoSizeBehavior ReadAutoHeight(BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, BELVIVAN.Report.AutoSizeBehavior defValue)
		{
			// Each flag falls back to its own bit of defValue. For example, with defValue CanGrow
			// and only CanShrink=1 in the file, the result is CanGrow|CanShrink (3).
			var canGrow = ReadBool(node, "CanGrow", (defValue & AutoSizeBehavior.CanGrow) != 0);
			var canShrink = ReadBool(node, "CanShrink", (defValue & AutoSizeBehavior.CanShrink) != 0);
			// The literals 1 and 2 stand for CanGrow and CanShrink and must stay in step with
			// those enum values.
			return (AutoSizeBehavior)((canGrow ? 1 : 0) | (canShrink ? 2 : 0));
		}
		/// <summary>
		/// Reads a font from the specified XML node and tries to assign it to the given font holder.
		/// </summary>
		/// <param name="fontHolder">A font holder to be specified with the given font parameters.</param>
		/// <param name="node">An XML element where the font is located.</param>
		/// <param name="name">The name of the nested font.</param>
		public static void ReadFont(FontHolder fontHolder, BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, string name)
		{
			var n = node.SelectSingleNode(name);
			// In every early return the holder keeps whatever font it already had.
			if (n == null) return;
			var s = ReadString(n, "Name", null);
			if (string.IsNullOrEmpty(s)) return;
			// The value -1 marks a missing or unreadable size, so it is caught by the check below
			// along with 0 and negative sizes.
			var v = ReadFloat(n, "Size", -1);
			if (v <= 0) return; // empty font
			var style = BELVIVAN.Document.Util.FontStyle.Regular;
			if (ReadBool(n, "Bold", false))
				style |= BELVIVAN.Document.Util.FontStyle.Bold;
			if (ReadBool(n, "Italic", false))
				style |= BELVIVAN.Document.Util.FontStyle.Italic;
			if (ReadBool(n, "Underline", false))
				style |= BELVIVAN.Document.Util.FontStyle.Underline;
			if (ReadBool(n, "Strikethrough", false))
				style |= BELVIVAN.Document.Util.FontStyle.Strikethrough;
			// Each style flag is read separately and missing ones count as false, so the font is
			// Regular unless a flag says otherwise.
			fontHolder._font = new BELVIVAN.Document.Util.Font(s, v, style);
		}
		/// <summary>
		/// Removes quotes from the specified text.
		/// </summary>
		/// <param name="s">A text containing quotes.</param>
		public static string Unquote(string s)
		{
			// Requiring a length of at least 2 stops a lone quote character from being treated as
			// both the opening and the closing mark. The text "\"\"" becomes an empty string.
			if (s != null && s.Length >= 2
				&& ((s.StartsWith("\"") && s.EndsWith("\""))
				|| (s.StartsWith("'") && s.EndsWith("'"))
				|| (s.StartsWith("#") && s.EndsWith("#"))))
			{
				// Only one outer pair is removed, and both ends must use the same mark. "'abc\""
				// is returned unchanged, and "''x''" becomes "'x'".
				return s.Substring(1, s.Length - 2);
			}
			return s;
		}
	}
}
