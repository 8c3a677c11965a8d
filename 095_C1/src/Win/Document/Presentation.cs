using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.Interop;
// ReSharper disable CheckNamespace

namespace C1.Win.Document
{
	/// <summary>
	/// Represents a line.
	/// </summary>
	[TypeConverter(typeof(LineConverter))]
	[Editor(typeof(LineTypeEditor), typeof(UITypeEditor))]
	public class Line : VisualPrimitive, ILine
	{
		#region PropsTable
		/// <summary>
		/// Serializable properties table of <see cref="Line"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class PropsTable : PropsTable<Line>
		{
			private const string c_Style = "Style";
			private const string c_Width = "Width";
			private const string c_Color = "Color";

			/// <summary>
			/// Initializes a new instance of the <see cref="Line.PropsTable"/> class.
			/// </summary>
			public PropsTable()
			{
				// Each value is written only when it differs from the default returned by the
				// virtual getter, so a subclass that overrides a getter changes what counts as
				// default. Reads assign the fields directly, so loading raises no PropertyChanged.
				RegisterProp(c_Style,
					(w, o) => w.WriteEnum(c_Style, o._style, GetDefStyle()),
					(r, o) => o._style = r.ReadEnum<DashStyle>());

				RegisterProp(c_Width,
					(w, o) => w.WriteDouble(c_Width, o._width, GetDefWidth()),
					(r, o) => o._width = r.ReadDouble());

				RegisterProp(c_Color,
					(w, o) => w.WriteColor(c_Color, o._color, GetDefColor()),
					(r, o) => o._color = r.ReadColor());
			}

			/// <summary>
			/// Gets the default style.
			/// </summary>
			/// <returns>Default style.</returns>
			public virtual DashStyle GetDefStyle()
			{
				return c_DefStyle;
			}

			/// <summary>
			/// Gets the default width.
			/// </summary>
			/// <returns>Default width.</returns>
			public virtual double GetDefWidth()
			{
				return c_DefWidth;
			}

			/// <summary>
			/// Gets the default color.
			/// </summary>
			/// <returns>Default color.</returns>
			public virtual Color GetDefColor()
			{
				return c_DefColor;
			}
		}
		#endregion

		#region Constants
		internal const DashStyle c_DefStyle = DashStyle.None;
		internal const double c_DefWidth = 0.0;
		/// <summary>
		/// Must stay the same color that c_DefColorStr names, because the Color property's
		/// DefaultValue attribute is built from that string.
		/// </summary>
		internal static readonly Color c_DefColor = C1Colors.Black;
		private const string c_DefColorStr = "Black";
		#endregion

		#region Fields

		private DashStyle _style;
		private double _width;
		/// <summary>
		/// Starting at the default color makes a new Line equal to one after Reset, and
		/// ShouldSerialize returns false for it.
		/// </summary>
		private Color _color = c_DefColor;
		private static readonly PropsTable s_PropsTable = new PropsTable();

		#endregion

		#region Ctor

		/// <overload>
		/// Initialize a new instance of the <see cref="Line"/> class.
		/// </overload>
		/// <summary>
		/// Initialize a new instance of the <see cref="Line"/> class.
		/// </summary>
		public Line()
		{
		}
		/// <summary>
		/// Initialize a new instance of the <see cref="Line"/> class with specified width, color and style.
		/// </summary>
		/// <param name="width">Width of the line</param>
		/// <param name="color">Color of the line.</param>
		/// <param name="style">Style of the line.</param>
		public Line(double width, Color color, DashStyle style)
		{
			_width = width;
			_color = color;
			_style = style;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Reset Line attribute values to default values.
		/// </summary>
		public void Reset()
		{
			// Writes the fields directly, so no PropertyChanged is raised for the reset values.
			_style = DashStyle.None;
			_width = 0.0;
			_color = c_DefColor;
		}

		#endregion

		#region Internal Methods
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		internal void AssignFrom(ILine source)
		{
			_style = source.Style;
			_width = source.Width;
			_color = source.Color;
		}

		public override int GetHashCodeInt()
		{
			// Width is truncated to int before mixing, so widths 0.5 and 0.9 hash alike; Compare
			// still tells them apart.
			return ((int)_style) ^ ((int)_width) ^ _color.GetHashCode();
		}

		/// <summary>
		/// Sets all three attributes without raising PropertyChanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetProperties(DashStyle style, double width, Color color)
		{
			_style = style;
			_width = width;
			_color = color;
		}

		public override VisualPrimitive CreateSame()
		{
			return new Line();
		}

		public override void AssignFrom(VisualPrimitive source)
		{
			// A source that is not a Line is ignored and leaves this line unchanged.
			if (!(source is Line sourceLine))
				return;

			_style = sourceLine._style;
			_width = sourceLine._width;
			_color = sourceLine._color;
		}

		public override bool Compare(VisualPrimitive v)
		{
			// Width is compared exactly, while colors go through AreColorsEqual rather than ==.
			return v is Line line && _style == line._style && _width == line._width && C1Colors.AreColorsEqual(_color, line._color);   
		}
		#endregion

		#region ILine members

		[DefaultValue(DashStyle.None)]
		[C1Description("Line.Style", "Specifies the line style.")]
		public DashStyle Style
		{
			get { return _style; }
			set
			{
				if (_style != value)
				{
					_style = value;
					OnPropertyChanged(nameof(Style));
				}
			}
		}

		[DefaultValue(c_DefWidth)]
		[C1Description("Line.Width", "Specifies the line width.")]
		public double Width
		{
			get { return _width; }
			set
			{
				if (_width != value)
				{
					_width = value;
					OnPropertyChanged(nameof(Width));
				}
			}
		}

		[DefaultValue(typeof(Color), c_DefColorStr)]
		[C1Description("Line.Color", "Specifies the line color.")]
		public Color Color
		{
			get { return _color; }
			set
			{
				if (_color != value)
				{
					_color = value;
					OnPropertyChanged(nameof(Color));
				}
			}
		}

		[Browsable(false)]
		public double ActualWidth
		{
			// A line with DashStyle.None takes no space: Width 2 with style None gives 0.
			get { return _style != DashStyle.None ? _width : 0.0; }
		}

		public bool ShouldSerialize()
		{
			// True as soon as any attribute differs from its default, matching the checks in
			// PropsTable.
			return _style != DashStyle.None ||
				 _width != c_DefWidth ||
				!C1Colors.AreColorsEqual(_color, c_DefColor);
		}
		#endregion
	}

	/// <summary>
	/// Obsolete. Use the <see cref="Border.Shadow"/> property instead.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Shadow
	{
	}
}
