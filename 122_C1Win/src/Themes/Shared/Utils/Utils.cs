/*
 * Shared helpers for theme values. They test Blend and ColorBlend contents for equality and map
 * between GradientMode and a linear gradient angle. They also give culture-independent text forms
 * for colors, booleans, blends, color blends and points. Each To-String method has a matching
 * Try-From-String parser that accepts its output, and color text goes through one TypeConverter
 * created in the static constructor.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Text;
using System.Globalization;

namespace C1.Win.Themes.Shared.Utils
{
	internal static class Utils
	{
		private static TypeConverter s_ColorConverter;

		static Utils()
		{
			s_ColorConverter = TypeDescriptor.GetConverter(typeof(Color));
		}

		#region Color handling
		public static Color EmptyIfTransparent(Color color)
		{
			return (color == Color.Transparent) ? Color.Empty : color;
		}
		#endregion

		#region Blend & ColorBlend handling

		/// <summary>
		/// A null blend or null array counts as length 0, so null equals a blend with empty arrays.
		/// Blends whose factor and position counts differ are treated as malformed: two malformed
		/// blends compare equal, and a malformed one never equals a well-formed one. Two
		/// well-formed blends must have the same count and equal pairs.
		/// </summary>
		public static bool IsBlendEqual(Blend b1, Blend b2)
		{
			int b1FactorsLength = 0, b1PositionsLength = 0, b2FactorsLength = 0, b2PositionsLength = 0;
			if (b1 != null)
			{
				if (b1.Factors != null)
				{
					b1FactorsLength = b1.Factors.Length;
				}
				if (b1.Positions != null)
				{
					b1PositionsLength = b1.Positions.Length;
				}
			}

			if (b2 != null)
			{
				if (b2.Factors != null)
				{
					b2FactorsLength = b2.Factors.Length;
				}
				if (b2.Positions != null)
				{
					b2PositionsLength = b2.Positions.Length;
				}
			}

			if (b1FactorsLength != b1PositionsLength && b2FactorsLength != b2PositionsLength)
				return true;

			if (b1FactorsLength == b1PositionsLength && b2FactorsLength != b2PositionsLength)
				return false;

			if (b1FactorsLength != b1PositionsLength && b2FactorsLength == b2PositionsLength)
				return false;

			// b1FactorsLength = b2FactorsLength && b1PositionsLength = b2PositionsLength
			if (b1FactorsLength != b2FactorsLength)
				return false;

			for (int i = 0; i < b1FactorsLength; i++)
			{
				if (b1.Positions[i] != b2.Positions[i] || b1.Factors[i] != b2.Factors[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Same rules as IsBlendEqual, but colors are compared by ARGB value, so Color.Red equals
		/// Color.FromArgb(255, 255, 0, 0) even though Color's own equality tells named and unnamed
		/// colors apart.
		/// </summary>
		public static bool IsColorBlendEqual(ColorBlend cb1, ColorBlend cb2)
		{
			int cb1FactorsLength = 0, cb1PositionsLength = 0, cb2FactorsLength = 0, cb2PositionsLength = 0;
			if (cb1 != null)
			{
				if (cb1.Colors != null)
				{
					cb1FactorsLength = cb1.Colors.Length;
				}
				if (cb1.Positions != null)
				{
					cb1PositionsLength = cb1.Positions.Length;
				}
			}

			if (cb2 != null)
			{
				if (cb2.Colors != null)
				{
					cb2FactorsLength = cb2.Colors.Length;
				}
				if (cb2.Positions != null)
				{
					cb2PositionsLength = cb2.Positions.Length;
				}
			}

			if (cb1FactorsLength != cb1PositionsLength && cb2FactorsLength != cb2PositionsLength)
				return true;

			if (cb1FactorsLength == cb1PositionsLength && cb2FactorsLength != cb2PositionsLength)
				return false;

			if (cb1FactorsLength != cb1PositionsLength && cb2FactorsLength == cb2PositionsLength)
				return false;

			// cb1FactorsLength = cb2FactorsLength && cb1PositionsLength = cb2PositionsLength
			if (cb1FactorsLength != cb2FactorsLength)
				return false;

			for (int i = 0; i < cb1FactorsLength; i++)
				if (cb1.Positions[i] != cb2.Positions[i] || cb1.Colors[i].ToArgb() != cb2.Colors[i].ToArgb())
					return false;
			return true;
		}
		#endregion

		#region GradientMode <-> Angle
		/// <summary>
		/// DiagonalUp maps to 135 degrees and DiagonalDown to 45; any mode not listed maps to 0,
		/// like Horizontal.
		/// </summary>
		public static float GradientModeToAngle(GradientMode gradientMode)
		{
			switch (gradientMode)
			{
				case GradientMode.Horizontal: 
					return 0.0f;
				case GradientMode.Vertical:
					return 90.0f;
				case GradientMode.DiagonalUp:
					return 135.0f;
				case GradientMode.DiagonalDown:
					return 45.0f;
				default:
					return 0.0f;
			}
		}

		/// <summary>
		/// Uses exact float comparison: only 90, 135 and 45 map to other modes, so 30 or 90.5
		/// becomes Horizontal.
		/// </summary>
		public static GradientMode AngleToGradientMode(float angle)
		{
			if (angle == 90.0f)
				return GradientMode.Vertical;
			if (angle == 135.0f)
				return GradientMode.DiagonalUp;
			if (angle == 45.0f)
				return GradientMode.DiagonalDown;
			return GradientMode.Horizontal;
		}
		#endregion

		#region String conversions

		public static string ColorToString(Color value)
		{
			// Invariant culture keeps the text the same whatever the current culture is.
			return s_ColorConverter.ConvertToString(null, CultureInfo.InvariantCulture, value);
		}

		public static Color ColorFromString(string s)
		{
			return (Color)s_ColorConverter.ConvertFromString(null, CultureInfo.InvariantCulture, s);
		}

		/// <summary>
		/// Any conversion exception gives false and Color.Empty.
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
		/// Case-sensitive: only the exact lowercase texts written by BoolToString are accepted.
		/// </summary>
		public static bool TryBoolFromString(string s, out bool value)
		{
			if (s == "true")
			{
				value = true;
				return true;
			}
			if (s == "false")
			{
				value = false;
				return true;
			}
			value = false;
			return false;
		}

		/// <summary>
		/// Writes 'position,factor' pairs joined by ';': positions {0, 1} with factors {0.5, 1}
		/// give '0,0.5;1,1'. Empty or mismatched arrays give null.
		/// </summary>
		public static string BlendToString(Blend blend)
		{
			if (blend == null)
				return null;
			if (blend.Positions.Length != blend.Factors.Length || blend.Positions.Length == 0)
				return null;

			StringBuilder sb = new StringBuilder();
			int count = blend.Positions.Length;
			for (int i = 0; i < count; i++)
			{
				sb.Append(blend.Positions[i].ToString(CultureInfo.InvariantCulture));
				sb.Append(",");
				sb.Append(blend.Factors[i].ToString(CultureInfo.InvariantCulture));
				if (i < count - 1)
					sb.Append(";");
			}
			return sb.ToString();
		}

		public static bool TryBlendFromString(string s, out Blend value)
		{
			value = null;
			// Null or empty text means no blend: the result is true with a null value.
			if (string.IsNullOrEmpty(s))
				return true;

			string[] items = s.Split(';');
			float[] positions = new float[items.Length];
			float[] factors = new float[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				string item = items[i];
				int sep = item.IndexOf(',');
				// Each item needs a comma that is neither first nor last, and the first comma
				// splits it. Any bad item returns false and leaves value null.
				if (sep <= 0 || sep == item.Length - 1)
					return false;
				if (!float.TryParse(item.Substring(0, sep), NumberStyles.Any, CultureInfo.InvariantCulture, out positions[i]))
					return false;
				if (!float.TryParse(item.Substring(sep + 1), NumberStyles.Any, CultureInfo.InvariantCulture, out factors[i]))
					return false;
			}

			value = new Blend();
			value.Positions = positions;
			value.Factors = factors;
			return true;
		}

		public static string ColorBlendToString(ColorBlend blend)
		{
			if (blend == null)
				return null;
			if (blend.Positions.Length != blend.Colors.Length || blend.Positions.Length == 0)
				return null;

			StringBuilder sb = new StringBuilder();
			int count = blend.Positions.Length;
			for (int i = 0; i < count; i++)
			{
				sb.Append(blend.Positions[i].ToString(CultureInfo.InvariantCulture));
				// '#' rather than ',' separates position and color because the color text can
				// itself contain commas.
				sb.Append("#");
				sb.Append(ColorToString(blend.Colors[i]));
				if (i < count - 1)
					sb.Append(";");
			}
			return sb.ToString();
		}

		public static bool TryColorBlendFromString(string s, out ColorBlend value)
		{
			value = null;
			if (string.IsNullOrEmpty(s))
				return true;

			string[] items = s.Split(';');
			float[] positions = new float[items.Length];
			Color[] colors = new Color[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				string item = items[i];
				int sep = item.IndexOf('#');
				// Splits at the first '#' and passes the rest to TryColorFromString, so one
				// unparsable color fails the whole string.
				if (sep <= 0 || sep == item.Length - 1)
					return false;
				if (!float.TryParse(item.Substring(0, sep), NumberStyles.Any, CultureInfo.InvariantCulture, out positions[i]))
					return false;
				if (!TryColorFromString(item.Substring(sep + 1), out colors[i]))
					return false;
			}

			value = new ColorBlend();
			value.Positions = positions;
			value.Colors = colors;
			return true;
		}

		public static string PointToString(Point value)
		{
			string x = value.X.ToString(CultureInfo.InvariantCulture);
			// Equal coordinates are written once: (50, 50) gives '50', while (10, 20) gives
			// '10,20'.
			if (value.X == value.Y)
				return x;
			return string.Format("{0},{1}", x, value.Y.ToString(CultureInfo.InvariantCulture));
		}

		public static bool TryPointFromString(string s, out Point value)
		{
			value = Point.Empty;
			if (string.IsNullOrEmpty(s))
				return false;

			string[] parts = s.Split(',');
			// A single number sets both coordinates, which reverses PointToString's short form;
			// more than two parts fail.
			if (parts.Length == 1)
			{
				int both;
				if (!int.TryParse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out both))
					return false;
				value.X = both;
				value.Y = both;
				return true;
			}
			if (parts.Length != 2)
				return false;

			int x, y;
			if (!int.TryParse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out x))
				return false;
			if (!int.TryParse(parts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out y))
				return false;
			value.X = x;
			value.Y = y;
			return true;
		}

		#endregion
	}
}
