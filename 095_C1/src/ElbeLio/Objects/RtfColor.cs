/*
 * Holds one color-table entry as a System.Drawing.Color and converts it to and from RTF control
 * words. It also offers static helpers that compare colors by raw ARGB bytes. Read consumes red,
 * green, blue and ctint numbers up to the entry's semicolon. Write emits only the three channel
 * numbers and leaves the separator to the caller. GetTintColor is the lightening and darkening
 * step that Read applies, and the XML and plain-text overrides do nothing.
 */
using System;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using C1.ElbeLio;

namespace C1.ElbeLio.Objects
{
	internal class RtfColor : RtfObject
	{
		private System.Drawing.Color _clr;

		public RtfColor(System.Drawing.Color clr)
		{
			_clr = clr;
		}

		internal RtfColor()
		{ }

		public System.Drawing.Color Color
		{
			get { return _clr; }
		}

		internal override void Read(RtfReader reader)
		{
			// Starts from opaque black, so channels missing from the entry stay 0; alpha is never
			// read from RTF and remains 255.
			byte a = 255, r = 0, g = 0, b = 0;
			int tint = 0;
			int depth = reader.Depth;
			while (reader.Read(false, false))
			{
				switch (reader.ElementType)
				{
					case RtfElementType.NameAttribure:
						break;
					// The semicolon closes the entry, and only this path applies ctint, scaled
					// from 0–255 to a fraction; for example, ctint 128 gives about 0.502.
					case RtfElementType.Semicolon:
						_clr = System.Drawing.Color.FromArgb(a, r, g, b);

						if (tint != 0)
							_clr = GetTintColor(_clr, tint / 255.0);

						return;
					case RtfElementType.NumberAttribure:
						RtfNumberElement num = (RtfNumberElement)reader.Element;
						switch (reader.Name)
						{
							// The cast keeps only the low byte, so a value outside 0–255 wraps
							// instead of clamping.
							case "red": r = (byte)num.Number; break;
							case "green": g = (byte)num.Number; break;
							case "blue": b = (byte)num.Number; break;
							case "cshade": break;
							case "ctint":
								tint = num.Number;
								break;
						}
						break;
					// A closed group at the starting depth ends the entry without a semicolon; the
					// color is still built, but any ctint is not applied.
					case RtfElementType.OrdinaryGroup:
						RtfGroupElement group = (RtfGroupElement)reader.Element;
						if (depth == reader.Depth && group.Closed)
						{
							_clr = System.Drawing.Color.FromArgb(a, r, g, b);
							return;
						}
						break;
					case RtfElementType.NewLine:
						break;
					case RtfElementType.TextAttribute:
						break;
				}
			}
		}

		/// <summary>
		/// The semicolon comes from RtfColorCollection.Write, and alpha and tint are not written,
		/// so a tinted color round-trips as its already-blended RGB.
		/// </summary>
		internal override void Write(RtfWriter writer)
		{
			writer.WriteNumber("red", _clr.R);
			writer.WriteNumber("green", _clr.G);
			writer.WriteNumber("blue", _clr.B);
		}

		internal override void Read(XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
		}

		internal override void Read(TextReader reader)
		{
		}

		internal override void Write(TextWriter writer)
		{
		}

		public static bool IsTransparent(System.Drawing.Color clr)
		{
			if (clr.A == 0)
				return true;
			return false;
		}

		public static bool IsEmpty(System.Drawing.Color clr)
		{
			// True only when all four bytes are zero; a transparent color with any nonzero channel
			// is not empty.
			if (clr.A == 0 && clr.R == 0 && clr.G == 0 && clr.B == 0)
				return true;
			return false;
		}

		public static bool IsWhite(System.Drawing.Color clr)
		{
			if (clr.A == 255 && clr.R == 255 && clr.G == 255 && clr.B == 255)
				return true;
			return false;
		}

		public static bool IsBlack(System.Drawing.Color clr)
		{
			if (clr.A == 255 && clr.R == 0 && clr.G == 0 && clr.B == 0)
				return true;
			return false;
		}

		internal static bool IsEqual(System.Drawing.Color clr, byte r, byte g, byte b)
		{
			// Accepts alpha 254 as well as 255, so a nearly opaque color still matches an RGB
			// triple.
			if (clr.A >= 254 && clr.R == r && clr.G == g && clr.B == b)
				return true;
			return false;
		}

		internal static bool IsEqual(System.Drawing.Color clr, byte a, byte r, byte g, byte b)
		{
			if (clr.A == a && clr.R == r && clr.G == g && clr.B == b)
				return true;
			return false;
		}

		internal static bool IsEqual(System.Drawing.Color clr1, System.Drawing.Color clr2)
		{
			if (clr1.A == clr2.A && clr1.R == clr2.R && clr1.G == clr2.G && clr1.B == clr2.B)
				return true;
			return false;
		}

		//Calculating the tint color from the base color and tint
		internal static System.Drawing.Color GetTintColor(System.Drawing.Color baseColor, double tint)
		{
			// Zero or NaN returns the color unchanged.
			if (tint == 0 || double.IsNaN(tint) == true)
				return baseColor;

			byte a = baseColor.A;
			byte r = baseColor.R;
			byte g = baseColor.G;
			byte b = baseColor.B;

			if (tint > 0.0)
			{
				double step = Math.Round(1.0 - tint, 2);

				r = (byte)Math.Round((double)r * step + 255.0 * (1.0 - step));
				g = (byte)Math.Round((double)g * step + 255.0 * (1.0 - step));
				b = (byte)Math.Round((double)b * step + 255.0 * (1.0 - step));
			}
			else if (tint < 0.0)
			{
				double step = Math.Round(1.0 + tint, 2);

				a = (byte)Math.Round((double)a * step);
				r = (byte)Math.Round((double)r * step);
				g = (byte)Math.Round((double)g * step);
				b = (byte)Math.Round((double)b * step);
			}

			return System.Drawing.Color.FromArgb(a, r, g, b);
		}

		/// <summary>
		/// Lets an RtfColor stand wherever a Color is expected; a null RtfColor throws
		/// NullReferenceException at the property access.
		/// </summary>
		public static implicit operator System.Drawing.Color(RtfColor color)
		{
			return color.Color;
		}
	}
}
