// What 217's own LineDef (src/FenleVel/LineDef.cs, with its Borders) calls and the engine (204's, read under this
// namespace) lacks, written from those callers: the borders' interface, the colour and float-array
// string forms of its "width;color;backColor;dashStyle;pattern" text, the absolute-length parse that reports failure,
// and the writer's colour and float-array properties.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace C1.FenleVel
{
	/// <summary>Borders whose sides and corner radii may each be unset (then inherited) and reset.</summary>
	public interface IBorders
	{
		void ResetAll();
		void ResetLeft();
		bool HasLeft { get; }
		void ResetTop();
		bool HasTop { get; }
		void ResetRight();
		bool HasRight { get; }
		void ResetBottom();
		bool HasBottom { get; }
		void ResetRadiusX();
		bool HasRadiusX { get; }
		void ResetRadiusY();
		bool HasRadiusY { get; }
	}

	public static partial class Utils
	{
		/// <summary>The text of <paramref name="color"/> (a name, or its components), as <see cref="ColorFromString"/> reads it.</summary>
		public static string ColorToString(Color color, ITypeDescriptorContext context)
		{
			return new ColorConverter().ConvertToString(context, CultureInfo.InvariantCulture, color);
		}

		/// <summary>Reads a colour written by <see cref="ColorToString"/> (or "#RRGGBB"); throws where the text is no colour.</summary>
		public static void ColorFromString(string s, out Color color)
		{
			color = (Color)new ColorConverter().ConvertFromString(null, CultureInfo.InvariantCulture, s.Trim());
		}

		/// <summary>The values of <paramref name="values"/> separated by <paramref name="separator"/> (empty for none).</summary>
		public static string FloatArrayToString(float[] values, char separator)
		{
			if (values == null)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < values.Length; i++)
			{
				if (i > 0)
					sb.Append(separator);
				sb.Append(values[i].ToString("R", CultureInfo.InvariantCulture));
			}
			return sb.ToString();
		}

		/// <summary>Reads the values written by <see cref="FloatArrayToString"/> (null for an empty text).</summary>
		public static float[] FloatArrayFromString(string s, char separator)
		{
			if (s == null || s.Trim().Length == 0)
				return null;
			string[] parts = s.Split(separator);
			float[] values = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				values[i] = float.Parse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
			return values;
		}

		/// <summary>Whether two arrays hold the same values (two missing arrays are equal).</summary>
		public static bool IsArraysEqual(float[] a, float[] b)
		{
			if (a == null || b == null)
				return a == b;
			if (a.Length != b.Length)
				return false;
			for (int i = 0; i < a.Length; i++)
				if (a[i] != b[i])
					return false;
			return true;
		}
	}

	public abstract partial class LengthBase
	{
		/// <summary>Parses an absolute length into its value and unit; where the text is none, throws
		/// (<paramref name="throwOnError"/>) or returns false.</summary>
		public static bool ParseLengthAbs(string s, bool throwOnError, ref double value, ref UnitTypeEnum units)
		{
			LengthAbs length;
			if (s == null || !LengthAbs.TryParse(s, out length))
			{
				if (throwOnError)
					throw new FormatException(string.Format(Strings.LengthBase.Errors.ParseLengthAbsInvalidString, s));
				return false;
			}
			value = length.Value;
			units = length.Units;
			return true;
		}
	}
}

namespace C1.FenleVel.NativeSerialization
{
	public abstract partial class C1WriterBase
	{
		/// <summary>A colour property, written only when it differs from <paramref name="defValue"/>.</summary>
		public void WriteColorProp(int propId, Color v, Color defValue)
		{
			if (v == defValue)
				return;
			WriteInt(propId);
			WriteColor(v);
		}

		/// <summary>A float-array property, written only when the array is there.</summary>
		public void WriteFloatArrayProp(int propId, float[] v)
		{
			if (v == null)
				return;
			WriteInt(propId);
			WriteFloatArray(v);
		}
	}
}
