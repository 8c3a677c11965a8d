/*
 * Converts theme values such as colors, gradient blends, booleans and points to and from
 * invariant-culture strings, and compares blends by content. Each To-String method has a
 * Try-From-String counterpart that parses its output and returns false instead of throwing on bad
 * text. ValuesStore packs a sequence of strings into one carriage-return separated string through
 * Add and reads them back in order with Next and Value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Text;
using C1.Win.FlexGrid;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.Themes.Shared.Utils
{
	static class Utils
	{
		/// <summary>
		/// Shared Color converter, created once in the static constructor and used in both
		/// directions with the invariant culture.
		/// </summary>
		private static TypeConverter s_ColorConverter;

		static Utils()
		{
			s_ColorConverter = TypeDescriptor.GetConverter(typeof(Color));
		}

		public static Color EmptyIfTransparent(Color color)
		{
			if (color == Color.Transparent)
				return Color.Empty;
			return color;
		}

		/// <summary>
		/// Compares two blends by their array lengths and then element by element. A null blend or
		/// null array counts as length 0, so two null blends are equal. When each blend has factor
		/// and position arrays of different lengths, the blends count as equal; when only one blend
		/// does, they differ. For example, both sides with length-2 arrays holding the same values
		/// give true.
		/// </summary>
		public static bool IsBlendEqual(Blend b1, Blend b2)
		{
			var l1 = 0;
			var l2 = 0;
			var l3 = 0;
			var l4 = 0;
			if (b1 != null)
			{
				if (b1.Factors != null)
					l1 = b1.Factors.Length;
				if (b1.Positions != null)
					l2 = b1.Positions.Length;
			}
			if (b2 != null)
			{
				if (b2.Factors != null)
					l3 = b2.Factors.Length;
				if (b2.Positions != null)
					l4 = b2.Positions.Length;
			}
			if (l1 != l2 && l3 != l4)
				return true;
			if ((l1 == l2 && l3 != l4) || (l1 != l2 && l3 == l4))
				return false;
			if (l1 != l3)
				return false;
			for (var i = 0; i < l1; i++)
			{
				if (b1.Positions[i] != b2.Positions[i] || b1.Factors[i] != b2.Factors[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Uses the same length rules as IsBlendEqual. Colors are compared by ARGB value, so a
		/// named color equals an unnamed one with the same components.
		/// </summary>
		public static bool IsColorBlendEqual(ColorBlend cb1, ColorBlend cb2)
		{
			var l1 = 0;
			var l2 = 0;
			var l3 = 0;
			var l4 = 0;
			if (cb1 != null)
			{
				if (cb1.Colors != null)
					l1 = cb1.Colors.Length;
				if (cb1.Positions != null)
					l2 = cb1.Positions.Length;
			}
			if (cb2 != null)
			{
				if (cb2.Colors != null)
					l3 = cb2.Colors.Length;
				if (cb2.Positions != null)
					l4 = cb2.Positions.Length;
			}
			if (l1 != l2 && l3 != l4)
				return true;
			if ((l1 == l2 && l3 != l4) || (l1 != l2 && l3 == l4))
				return false;
			if (l1 != l3)
				return false;
			for (var i = 0; i < l1; i++)
			{
				if (cb1.Positions[i] != cb2.Positions[i] || cb1.Colors[i].ToArgb() != cb2.Colors[i].ToArgb())
					return false;
			}
			return true;
		}

		public static float GradientModeToAngle(GradientMode gradientMode)
		{
			switch (gradientMode)
			{
				case GradientMode.Horizontal:
					return 0f;
				case GradientMode.Vertical:
					return 90f;
				case GradientMode.DiagonalUp:
					return 135f;
				case GradientMode.DiagonalDown:
					return 45f;
			}
			return 0f;
		}

		/// <summary>
		/// Inverts GradientModeToAngle only for exactly 90, 135 and 45. Any other angle, including
		/// 0, maps to Horizontal, and the float comparison has no tolerance.
		/// </summary>
		public static GradientMode AngleToGradientMode(float angle)
		{
			if (angle == 90)
				return GradientMode.Vertical;
			if (angle == 135)
				return GradientMode.DiagonalUp;
			if (angle == 45)
				return GradientMode.DiagonalDown;
			return GradientMode.Horizontal;
		}

		public static string ColorToString(Color value)
		{
			return (string)s_ColorConverter.ConvertTo(null, CultureInfo.InvariantCulture, value, typeof(string));
		}

		public static Color ColorFromString(string s)
		{
			return (Color)s_ColorConverter.ConvertFrom(null, CultureInfo.InvariantCulture, s);
		}

		/// <summary>
		/// Any exception from the converter yields false and Color.Empty.
		/// </summary>
		public static bool TryColorFromString(string s, out Color value)
		{
			try
			{
				value = ColorFromString(s);
				return true;
			}
			catch
			{
				value = Color.Empty;
				return false;
			}
		}

		public static string BoolToString(bool value)
		{
			return value ? "true" : "false";
		}

		/// <summary>
		/// Accepts only the exact lowercase strings that BoolToString writes, so "True" fails.
		/// </summary>
		public static bool TryBoolFromString(string s, out bool value)
		{
			switch (s)
			{
				case "true":
					value = true;
					return true;
				case "false":
					value = false;
					return true;
			}
			value = false;
			return false;
		}

		/// <summary>
		/// Writes position,factor pairs separated by semicolons. For example, positions {0, 1} with
		/// factors {0.2, 1} give "0,0.2;1,1". Returns null for a null blend, mismatched array
		/// lengths or empty arrays.
		/// </summary>
		public static string BlendToString(Blend blend)
		{
			if (blend == null)
				return null;
			if (blend.Positions.Length != blend.Factors.Length || blend.Positions.Length == 0)
				return null;

			var sb = new StringBuilder();
			for (var i = 0; i < blend.Positions.Length; i++)
			{
				sb.Append(blend.Positions[i].ToString(CultureInfo.InvariantCulture));
				sb.Append(",");
				sb.Append(blend.Factors[i].ToString(CultureInfo.InvariantCulture));
				if (i != blend.Positions.Length - 1)
					sb.Append(";");
			}
			return sb.ToString();
		}

		/// <summary>
		/// A null or empty string is valid and yields a null Blend, matching BlendToString's null
		/// output. Each segment must contain a comma that is neither first nor last. For example,
		/// "0,0.2;1,1" parses to positions {0, 1} and factors {0.2, 1}.
		/// </summary>
		public static bool TryBlendFromString(string s, out Blend value)
		{
			value = null;

			if (string.IsNullOrEmpty(s))
				return true;

			var strCounts = s.Split(';');
			var positions = new float[strCounts.Length];
			var factors = new float[strCounts.Length];

			for (var i = 0; i < strCounts.Length; i++)
			{
				var commaPos = strCounts[i].IndexOf(',');
				if (commaPos <= 0 || commaPos == strCounts[i].Length - 1)
					return false;
				if (!float.TryParse(strCounts[i].Substring(0, commaPos), NumberStyles.Any, CultureInfo.InvariantCulture, out var p))
					return false;
				if (!float.TryParse(strCounts[i].Substring(commaPos + 1), NumberStyles.Any, CultureInfo.InvariantCulture, out var f))
					return false;

				positions[i] = p;
				factors[i] = f;
			}
			value = new Blend { Positions = positions, Factors = factors };

			return true;
		}

		/// <summary>
		/// Puts '#' between position and color so the color text, which can contain commas, stays
		/// whole; the parser splits each segment at its first '#'.
		/// </summary>
		public static string ColorBlendToString(ColorBlend blend)
		{
			if (blend == null)
				return null;
			if (blend.Positions.Length != blend.Colors.Length || blend.Positions.Length == 0)
				return null;

			var sb = new StringBuilder();
			for (var i = 0; i < blend.Positions.Length; i++)
			{
				sb.Append(blend.Positions[i].ToString(CultureInfo.InvariantCulture));
				sb.Append("#");
				sb.Append(ColorToString(blend.Colors[i]));
				if (i != blend.Positions.Length - 1)
					sb.Append(";");
			}
			return sb.ToString();
		}

		public static bool TryColorBlendFromString(string s, out ColorBlend value)
		{
			value = null;

			if (string.IsNullOrEmpty(s))
				return true;

			var strCounts = s.Split(';');
			var positions = new float[strCounts.Length];
			var colors = new Color[strCounts.Length];

			for (var i = 0; i < strCounts.Length; i++)
			{
				var commaPos = strCounts[i].IndexOf('#');
				if (commaPos <= 0 || commaPos == strCounts[i].Length - 1)
					return false;
				if (!float.TryParse(strCounts[i].Substring(0, commaPos), NumberStyles.Any, CultureInfo.InvariantCulture, out var p))
					return false;
				if (!TryColorFromString(strCounts[i].Substring(commaPos + 1), out var c))
					return false;

				positions[i] = p;
				colors[i] = c;
			}
			value = new ColorBlend { Positions = positions, Colors = colors };

			return true;
		}

		/// <summary>
		/// Equal coordinates collapse to one number: (3, 3) gives "3", while (3, 4) gives "3,4".
		/// TryPointFromString accepts both forms.
		/// </summary>
		public static string PointToString(Point value)
		{
			if (value.X == value.Y)
				return value.X.ToString(CultureInfo.InvariantCulture);
			return string.Format("{0},{1}", value.X.ToString(CultureInfo.InvariantCulture), value.Y.ToString(CultureInfo.InvariantCulture));

		}

		public static bool TryPointFromString(string s, out Point value)
		{
			value = Point.Empty;
			if (string.IsNullOrEmpty(s))
				return false;
			var arr = s.Split(',');
			switch (arr.Length)
			{
				case 1:
					if (!int.TryParse(arr[0], NumberStyles.Any, CultureInfo.InvariantCulture, out var val1))
						return false;
					value.X = value.Y = val1;
					return true;
				case 2:
					if (!int.TryParse(arr[0], NumberStyles.Any, CultureInfo.InvariantCulture, out var valX))
						return false;
					if (!int.TryParse(arr[1], NumberStyles.Any, CultureInfo.InvariantCulture, out var valY))
						return false;
					value.X = valX;
					value.Y = valY;
					return true;
				default:
					return false;
			}
		}
	}

	/// <summary>
	/// Values are separated by '\r'. _pos is the index of the separator before the next value and
	/// starts at -1, as if a separator stood before index 0.
	/// </summary>
	class ValuesStore
	{
		private StringBuilder _sb;
		private string _value;
		private bool _added;
		private int _pos = -1;

		public ValuesStore()
		{
			_sb = new StringBuilder();
		}

		public ValuesStore(string data)
		{
			_sb = new StringBuilder(data);
		}

		public string GetData()
		{
			return _sb.ToString();
		}

		/// <summary>
		/// A separator goes before every value except the first one added to an empty builder.
		/// _added keeps a leading null or empty value: Add(null) then Add("x") stores "\rx", which
		/// reads back as "" and then "x".
		/// </summary>
		public void Add(string s)
		{
			if (_added || _sb.Length > 0)
				_sb.Append("\r");
			_added = true;
			if (s != null)
				_sb.Append(s);
		}

		/// <summary>
		/// Steps past the separator and takes the text up to the next '\r' or the end. For "a\rb",
		/// successive calls yield "a", then "b", then false. An empty store yields one empty value
		/// before returning false.
		/// </summary>
		public bool Next()
		{
			if (_pos >= _sb.Length)
			{
				_value = null;
				return false;
			}
			_pos++;
			var lastPos = _pos;
			while (_pos < _sb.Length && _sb[_pos] != '\r')
			{
				_pos++;
			}
			if (lastPos == _pos)
			{
				_value = string.Empty;
				return true;
			}
			_value = _sb.ToString(lastPos, _pos - lastPos);
			return true;
		}

		public string Value
		{
			get
			{
				return _value;
			}
		}
	}
}
