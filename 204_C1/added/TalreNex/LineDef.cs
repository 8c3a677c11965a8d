// The line definition of the print document engine (borders, shape lines, grid lines), written from 204's callers
// (Style, RenderLine/RenderRectangle/RenderPolygon). It is the same class as 217's src/FenleVel/LineDef.cs, whose
// GDI pen drawing needs the rest of 217's engine (GraphicsUtils.GdiDc, the Win32 pen layer); this copy holds the line's
// data, its storage, its parsing ("1pt,Black"), and draws through GDI+. It gives way to 217's file when 217's engine
// files are shared with this one (see NOTES.md).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using C1.TalreNex.NativeSerialization;

namespace C1.TalreNex
{
	internal class LineDef : IC1NativeSerializable
	{
		private static readonly LineDef s_Empty = new LineDef(Unit.Empty, Color.Empty);
		private static readonly LineDef s_Default = new LineDef(Unit.LineWidth, Color.Black);
		private static readonly LineDef s_DefaultBold = new LineDef(Unit.BoldLineWidth, Color.Black);

		private Color _color = Color.Black;
		private Color _backColor = Color.Transparent;
		private Unit _width = Unit.LineWidth;
		private DashStyle _dashStyle;
		private float[] _dashPattern;

		private const int c_pidFirst = 1;
		private const int c_pidWidth = c_pidFirst;
		private const int c_pidDashStyle = c_pidFirst + 1;
		private const int c_pidColor = c_pidFirst + 2;
		private const int c_pidBackColor = c_pidFirst + 3;
		private const int c_pidDashPattern = c_pidFirst + 4;

		public LineDef()
		{
		}

		public LineDef(Unit width, Color color)
			: this(width, color, Color.Transparent, DashStyle.Solid)
		{
		}

		public LineDef(Unit width, Color color, DashStyle style)
			: this(width, color, Color.Transparent, style)
		{
		}

		public LineDef(Unit width, Color color, Color backColor, DashStyle style)
		{
			CheckWidth(width);
			_width = width;
			_color = color;
			_backColor = backColor;
			_dashStyle = style;
		}

		public LineDef(Unit width, Color color, float[] dashPattern)
			: this(width, color, Color.Transparent, DashStyle.Custom)
		{
			_dashPattern = dashPattern;
		}

		/// <summary>A line width must be an absolute length (or empty).</summary>
		private static void CheckWidth(Unit width)
		{
			if (!width.IsEmpty && !(width.AsUnit is LengthAbs))
				throw new Exception(string.Format(Strings.LineDef.Errors.WidthNotAbs, width));
		}

		public static LineDef Empty { get { return s_Empty; } }

		public static LineDef Default { get { return s_Default; } }

		public static LineDef DefaultBold { get { return s_DefaultBold; } }

		public Unit Width { get { return _width; } }

		public Color Color { get { return _color; } }

		public Color BackColor { get { return _backColor; } }

		public DashStyle DashStyle { get { return _dashStyle; } }

		public float[] DashPattern { get { return _dashPattern; } }

		/// <summary>A line with no width or no colour draws nothing (a method, as in 217's LineDef, which 217's build
		/// compiles in this copy's place).</summary>
		internal bool IsEmpty()
		{
			return _width.IsEmpty || (_color.IsEmpty || _color.A == 0) && (_backColor.IsEmpty || _backColor.A == 0);
		}

		/// <summary>The width of the line in points.</summary>
		internal float GetWidthInPoints()
		{
			return _width.IsEmpty ? 0f : (float)_width.AsUnit.Resolve(null);
		}

		/// <summary>A GDI+ pen for the line, <paramref name="width"/> device units wide (as 217's LineDef.CreatePen).</summary>
		internal Pen CreatePen(float width)
		{
			Pen pen = new Pen(_color, width);
			if (_dashStyle == DashStyle.Custom)
			{
				if (_dashPattern != null && _dashPattern.Length > 0)
					pen.DashPattern = _dashPattern;
			}
			else
				pen.DashStyle = _dashStyle;
			return pen;
		}

		public override bool Equals(object obj)
		{
			LineDef line = obj as LineDef;
			if (line == null)
				return false;
			if (ReferenceEquals(line, this))
				return true;
			return _width.Equals(line._width) && _color == line._color && _backColor == line._backColor && _dashStyle == line._dashStyle
				&& ArraysEqual(_dashPattern, line._dashPattern);
		}

		private static bool ArraysEqual(float[] a, float[] b)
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

		public override int GetHashCode()
		{
			return _width.GetHashCode() ^ _color.GetHashCode() ^ (int)_dashStyle;
		}

		/// <summary>"width,color" (the colour by name or #AARRGGBB), as Parse reads it.</summary>
		public override string ToString()
		{
			return _width.ToString() + "," + (_color.IsNamedColor ? _color.Name : "#" + _color.ToArgb().ToString("X8"));
		}

		/// <summary>Parses "width,color" ("1pt,Black", "0.5mm,#FF0000FF").</summary>
		public static LineDef Parse(string s)
		{
			string[] parts = s.Split(',');
			if (parts.Length != 2)
				throw new FormatException(string.Format("[{0}] is not a line definition.", s));
			Unit width = new Unit(parts[0].Trim());
			string colorText = parts[1].Trim();
			Color color = colorText.StartsWith("#")
				? Color.FromArgb(int.Parse(colorText.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture))
				: Color.FromName(colorText);
			return new LineDef(width, color);
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			writer.WriteStructProp(c_pidWidth, _width, Unit.LineWidth);
			writer.WriteEnumProp(c_pidDashStyle, (int)_dashStyle, 0);
			if (_color != Color.Black)
			{
				writer.WriteInt(c_pidColor);
				writer.WriteColor(_color);
			}
			if (_backColor != Color.Transparent)
			{
				writer.WriteInt(c_pidBackColor);
				writer.WriteColor(_backColor);
			}
			if (_dashPattern != null)
			{
				writer.WriteInt(c_pidDashPattern);
				writer.WriteFloatArray(_dashPattern);
			}
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				switch (reader.PropId)
				{
					case c_pidWidth:
						reader.ReadStruct(ref _width);
						break;
					case c_pidDashStyle:
						_dashStyle = (DashStyle)reader.ReadEnum();
						break;
					case c_pidColor:
						_color = reader.ReadColor();
						break;
					case c_pidBackColor:
						_backColor = reader.ReadColor();
						break;
					case c_pidDashPattern:
						_dashPattern = reader.ReadFloatArray();
						break;
				}
			}
		}
	}
}
