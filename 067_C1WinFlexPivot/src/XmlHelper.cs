/*
 * Reads typed values from attributes of the XmlReader's current element, returning the caller's
 * default when an attribute is missing. The float and enum readers also fall back to the default
 * on unparsable text. GetFontAttribute combines the string, float and enum readers to build a
 * Font.
 */
namespace C1.Win.FlexPivot
{
	using System;
	using System.Xml;
	using System.Drawing;
	using System.Globalization;

	internal static class XmlHelper
	{
		internal static string GetStringAttribute(XmlReader xr, string name, string defVal)
		{
			string res = xr.GetAttribute(name);
			// Only a missing attribute returns defVal; one present but empty comes back as the
			// empty string.
			if (res == null)
			{
				return defVal;
			}
			return res;
		}

		internal static bool GetBoolAttribute(XmlReader xr, string name, bool defVal)
		{
			string snum = xr.GetAttribute(name);
			if (snum != null)
			{
				// TryParse overwrites defVal even when it fails, so a present but unparsable value
				// such as "yes" returns false; parsing ignores case, so "TRUE" is accepted.
				bool.TryParse(snum, out defVal);
			}
			return defVal;
		}

		internal static int GetIntAttribute(XmlReader xr, string name, int defVal)
		{
			string snum = xr.GetAttribute(name);
			if (snum != null)
			{
				// Same pattern: a failed parse such as "12px" leaves defVal at 0 rather than the
				// caller's default.
				int.TryParse(snum, out defVal);
			}
			return defVal;
		}

		internal static float GetFloatAttribute(XmlReader xr, string name, float defVal)
		{
			string snum = xr.GetAttribute(name);
			if (snum != null)
			{
				// Invariant culture keeps "10.5" readable on machines whose decimal separator is a
				// comma; a malformed value yields the default.
				float val;
				// NumberStyles.Any also accepts group separators, so "1,000.5" reads as 1000.5.
				if (float.TryParse(snum, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
				{
					return val;
				}
			}
			return defVal;
		}

		internal static object GetEnumAttribute(XmlReader xr, string name, object defVal)
		{
			string snum = xr.GetAttribute(name);
			if (snum != null)
			{
				// The runtime type of defVal selects the enum. Parsing ignores case and accepts
				// "bold", a comma list such as "Bold, Italic", or a number such as "3". Any
				// exception, including one from a null defVal, falls back to defVal.
				try	{ return Enum.Parse(defVal.GetType(), snum, true); }
				catch { }
			}
			return defVal;
		}

		internal static Font GetFontAttribute(XmlReader xr, string name)
		{
			// Reads fixed attribute names; with none present the result is a 10-point regular
			// Arial font.
			string fn = GetStringAttribute(xr, "FontName", "Arial");
			float fs = GetFloatAttribute(xr, "FontSize", 10f);
			System.Drawing.FontStyle fst = (System.Drawing.FontStyle)GetEnumAttribute(xr, "FontStyle", System.Drawing.FontStyle.Regular);
			return new Font(fn, fs, fst);
		}
	}
}
