using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

using C1.Win.FlexReport.Design;
using C1.Win.Document.Serialization;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// <para>Represents fill style settings of a C1Chart region.</para>
	/// </summary>
	public class ChartFillStyle : ChartObject
	{
		#region Constants

		// The default value of the FillType property.
		private const ChartFillType c_DefFillType = ChartFillType.SolidColor;

		// The default value of the Alpha property.
		private const byte c_DefAlpha = (byte)255;

		// The default value of the GradientStyle property.
		private const ChartGradientStyle c_DefGradientStyle = ChartGradientStyle.Horizontal;

		// The default value of the HatchStyle property.
		private const ChartHatchStyle c_DefHatchStyle = ChartHatchStyle.Horizontal;

		// The default value of the Color1 property.
		private static readonly Color c_DefColor1 = C1Colors.Transparent;

		// The default value of the Color2 property.
		private static readonly Color c_DefColor2 = C1Colors.White;

		// The default value of the OutlineColor property.
		private static readonly Color c_DefOutlineColor = C1Colors.Transparent;

		// The default value of the OutlineThickness property.
		private const double c_DefOutlineThickness = 15d;

		// The serializable property names.
		private const string
			c_FillType = "FillType",
			c_Color1 = "Color1",
			c_Color2 = "Color2",
			c_Alpha = "Alpha",
			c_GradientStyle = "GradientStyle",
			c_HatchStyle = "HatchStyle",
			c_Image = "Image",

			c_OutlineColor = "OutlineColor",
			c_OutlineThickness = "OutlineThickness";

		#endregion

		#region Data

		private readonly object _parent;
		/// <summary>
		/// Not given an initializer; the default SolidColor must stay equal to the enum's zero
		/// value or IsDefault and serialization will disagree with the field's start value.
		/// </summary>
		private ChartFillType _fillType;
		private Color _color1 = c_DefColor1;
		private Color _color2 = c_DefColor2;
		private Color _outlineColor = c_DefOutlineColor;
		private byte _alpha = c_DefAlpha;
		private ChartGradientStyle _gradientStyle = c_DefGradientStyle;
		/// <summary>
		/// Same rule as _fillType: relies on Horizontal being the zero value of ChartHatchStyle.
		/// </summary>
		private ChartHatchStyle _hatchStyle;
		private PictureHolder _image;
		/// <summary>
		/// Positive values are points; -1 to -100 mean 1% to 100% of the chart width.
		/// </summary>
		private double _outlineThickness = c_DefOutlineThickness;

		#endregion

		internal ChartFillStyle(object parent)
		{
			_parent = parent;
		}

		/// <summary>
		/// Returns null when the parent is null, is neither a normal curve nor a data series, or is
		/// a series not yet attached to a parent.
		/// </summary>
		private C1FlexReport GetParentReport()
		{
			if (_parent == null)
			{
				return null;
			}
			ChartNormalCurve curve = _parent as ChartNormalCurve;
			if (curve != null)
			{
				// A curve not yet attached to a group or chart has no report.
				if (curve.Group == null || curve.Group.Groups == null || curve.Group.Groups.Chart == null)
				{
					return null;
				}
				return curve.Group.Groups.Chart.ParentReport;
			}
			else
			{
				ChartDataSeries series = _parent as ChartDataSeries;
				if (series != null)
				{
					if (series.Parent == null)
					{
						return null;
					}
					return series.Parent.Parent.Chart.ParentReport;
				}
			}
			return null;
		}

		#region Public

		#region Public properties

		internal object Parent
		{
			get
			{
				return _parent;
			}
		}

		/// <summary>Gets or sets the type of fill to use.</summary>
		[C1Description("ChartFillStyle.FillType", "The fill type.")]
		[DefaultValue(c_DefFillType)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public ChartFillType FillType
		{
			get { return _fillType; }
			set
			{
				if (_fillType != value)
				{
					_fillType = value;
					OnPropertyChanged(c_FillType);
				}
			}
		}
		/// <summary>Gets or sets the color to use when drawing filled areas.</summary>
		[C1Description("ChartFillStyle.Color1", "The fill color.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Color Color1
		{
			get
			{
				// When the parent is a data series, the fill colour is the series line colour, so
				// the field is ignored here and the two always read the same.
				ChartDataSeries series = _parent as ChartDataSeries;
				if (series != null)
				{
					return series.LineStyle.Color;
				}
				return _color1;
			}
			set
			{
				if (!_color1.AreColorsEqual(value) || !Color1.AreColorsEqual(value))
				{
					ChartDataSeries series = _parent as ChartDataSeries;
					if (series != null)
					{
						// Pushes the new colour to the series line so the getter returns it; the
						// field is still set so it holds the value if the parent is not a series.
						series.LineStyle.Color = value;
					}
					_color1 = value;
					OnPropertyChanged(c_Color1);
				}
			}
		}
		/// <summary>
		/// Kept by name so design-time tooling can find it through reflection.
		/// </summary>
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeColor1()
		{
			ChartDataSeries series = _parent as ChartDataSeries;
			if (series != null)
			{
				// For a series the line style decides whether the colour is saved, since that is
				// where the value really lives.
				return series.LineStyle.ShouldSerializeColor();
			}
			return !_color1.AreColorsEqual(c_DefColor1);
		}

		[Obfuscation(Exclude = true)]
		private void ResetColor1()
		{
			ChartDataSeries series = _parent as ChartDataSeries;
			if (series != null)
			{
				// Resets the series line colour as well; without it the getter would keep
				// returning the old series colour after the reset.
				series.LineStyle.ResetColor();
			}
			Color1 = c_DefColor1;
		}

		/// <summary>Gets or sets a second color to use when drawing gradient filled areas.</summary>
		[C1Description("ChartFillStyle.Color2", "The second fill color.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Color Color2
		{
			get { return _color2; }
			set
			{
				if (!_color2.AreColorsEqual(value))
				{
					_color2 = value;
					OnPropertyChanged(c_Color2);
				}
			}
		}
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeColor2()
		{
			return !_color2.AreColorsEqual(c_DefColor2);
		}

		[Obfuscation(Exclude = true)]
		private void ResetColor2()
		{
			Color2 = c_DefColor2;
		}

		/// <summary>Gets or sets a color to use for series outline.</summary>
		[C1Description("ChartFillStyle.OutlineColor", "The color of filled region outlines.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Color OutlineColor
		{
			get { return _outlineColor; }
			set
			{
				if (!_outlineColor.AreColorsEqual(value))
				{
					_outlineColor = value;
					OnPropertyChanged(c_OutlineColor);
				}
			}
		}
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeOutlineColor()
		{
			return !_outlineColor.AreColorsEqual(c_DefOutlineColor);
		}

		[Obfuscation(Exclude = true)]
		private void ResetOutlineColor()
		{
			OutlineColor = c_DefOutlineColor;
		}

		/// <summary>Gets or sets a gradient style to use when drawing gradient filled areas.</summary>
		[C1Description("ChartFillStyle.GradientStyle", "The fill gradient style.")]
		[DefaultValue(c_DefGradientStyle)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public ChartGradientStyle GradientStyle
		{
			get { return _gradientStyle; }
			set
			{
				if (_gradientStyle != value)
				{
					_gradientStyle = value;
					OnPropertyChanged(c_GradientStyle);
				}
			}
		}

		/// <summary>Gets or sets a hatch style to use when drawing filled areas.</summary>
		[C1Description("ChartFillStyle.HatchStyle", "The fill hatch style.")]
		[DefaultValue(c_DefHatchStyle)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public ChartHatchStyle HatchStyle
		{
			get { return _hatchStyle; }
			set
			{
				if (_hatchStyle != value)
				{
					_hatchStyle = value;
					OnPropertyChanged(c_HatchStyle);
				}
			}
		}

		/// <summary>Gets or sets the alpha value (transparency) to use for filling operations.</summary>
		[C1Description("ChartFillStyle.Alpha", "The fill alpha value (transparency).")]
		[DefaultValue(c_DefAlpha)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public byte Alpha
		{
			get { return _alpha; }
			set
			{
				if (_alpha != value)
				{
					_alpha = value;
					OnPropertyChanged(c_Alpha);
				}
			}
		}
		
		/// <summary>Gets or sets outline thickness of filled regions.</summary>
		/// <remarks>
		/// This property sets thinkness of outlines drawn for filled regions on the category axes.  
		/// Positive value specifies thickness in points, and negative value specifies fraction
		/// of chart width, with values from –1 to –100 used to specify 1% to 100%.
		/// </remarks>
		[C1Description("ChartFillStyle.OutlineThickness", "The thickness of filled region outlines.")]
		[DefaultValue(c_DefOutlineThickness)]
		[TypeConverter(typeof(PageUnitConverter))]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double OutlineThickness
		{
			get { return _outlineThickness; }
			set
			{
				if (_outlineThickness != value)
				{
					_outlineThickness = value;
					OnPropertyChanged(c_OutlineThickness);
				}
			}
		}

		/// <summary>
		/// Gets or sets the filename or ResID reference to the background
		/// image to use as tile.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If the value is an image file name, then the image file will be loaded
		/// from the same directory as the report file. If the value is in form 
		/// "app://ResID, Assembly=XXX", then the image file will be loaded as an 
		/// embedded resource from the specified assembly.
		/// </para>
		/// </remarks>
		/// <example>
		/// <para>
		/// For example the following value specifies an image file that will
		/// be loaded from the same directory as the report file:
		/// </para>
		/// <para>
		/// "Hall.jpg"
		/// </para>
		/// <para>
		/// The next example specifies an image file with full URI syntax 
		/// which is embedded as a resource string into an assembly named Report.dll:
		/// </para>
		/// <para>
		/// "app://Logo.gif, Assembly=Report"
		/// </para>
		/// </example>
		[C1Description("ChartFillStyle.Image", "The fill image.")]
		[DefaultValue(null)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public object Image
		{
			get { return _image; }
			set
			{
				if (!PictureHolder.IsSameAs(_image, value))
				{
					// Relative file names are resolved against the base path of the owning report;
					// when no report can be found, a null report is passed.
					_image = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(GetParentReport()));
					OnPropertyChanged(c_Image);
				}
			}
		}
		#endregion

		#region Public overrides
		/// <summary>
		/// Must list every stored setting; a setting missing here would let a non-default style be
		/// treated as default.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				// Colours go through the ShouldSerialize methods so a series parent is judged by
				// its line colour, matching what gets written.
				return
					base.IsDefault &&
					_fillType == c_DefFillType &&
					!ShouldSerializeColor1() &&
					!ShouldSerializeColor2() &&
					!ShouldSerializeOutlineColor() &&
					_gradientStyle == c_DefGradientStyle &&
					_hatchStyle == c_DefHatchStyle &&
					_image == null &&
					_alpha == c_DefAlpha &&
					_outlineThickness == c_DefOutlineThickness;
			}
		}

		/// <summary>
		/// Copies the settings from a specified ChartFillStyle object.
		/// </summary>
		/// <param name="source">The source ChartFillStyle object.</param>
		public override void AssignFrom(ChartObject source)
		{
			// Base state is copied even when the source is not a ChartFillStyle; in that case the
			// fill settings stay unchanged.
			base.AssignFrom(source);

			ChartFillStyle
				other = source as ChartFillStyle;
			if (other == null)
			{
				return;
			}
			// Fields are set directly, so no property-change notification is raised and Color1 is
			// not pushed to a series line style.
			_fillType = other._fillType;
			_gradientStyle = other._gradientStyle;
			_hatchStyle = other._hatchStyle;
			_color1 = other._color1;
			_color2 = other._color2;
			_outlineColor = other._outlineColor;
			_alpha = other._alpha;
			_outlineThickness = other._outlineThickness;
			// The image goes through PictureHolder.Assign rather than a plain copy of the
			// reference.
			PictureHolder.Assign(ref _image, other._image);
		}

		#endregion

		#endregion

		#region IC1Serializable

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private static readonly PropsTable s_PropsTable = new PropsTable();
		private class PropsTable : C1PropsTable<ChartFillStyle>
		{
			public PropsTable()
				: base()
			{
				RegisterProp
				(
					ChartFillStyle.c_FillType,
					delegate(C1WriterBase w, ChartFillStyle o)
					{
						w.WriteEnum<ChartFillType>(ChartFillStyle.c_FillType, o._fillType, c_DefFillType);
					},
					delegate(C1ReaderBase r, ChartFillStyle o)
					{
						o._fillType = r.ReadEnum<ChartFillType>();
					}
				);
				RegisterProp
				(
					ChartFillStyle.c_GradientStyle,
					delegate(C1WriterBase w, ChartFillStyle o)
					{
						w.WriteEnum<ChartGradientStyle>(ChartFillStyle.c_GradientStyle, o._gradientStyle, c_DefGradientStyle);
					},
					delegate(C1ReaderBase r, ChartFillStyle o)
					{
						o._gradientStyle = r.ReadEnum<ChartGradientStyle>();
					}
				);
				RegisterProp
				(
					ChartFillStyle.c_HatchStyle,
					delegate(C1WriterBase w, ChartFillStyle o)
					{
						w.WriteEnum<ChartHatchStyle>(ChartFillStyle.c_HatchStyle, o._hatchStyle, c_DefHatchStyle);
					},
					delegate(C1ReaderBase r, ChartFillStyle o)
					{
						o._hatchStyle = r.ReadEnum<ChartHatchStyle>();
					}
				);
				RegisterProp
				(
					ChartFillStyle.c_Color1,
					delegate(C1WriterBase w, ChartFillStyle o)
					{
						// Color1 goes through ShouldSerializeColor1 instead of a default-value
						// overload so that a series parent decides via its line style; the value
						// written is still the field, not the line colour.
						if (o.ShouldSerializeColor1())
							w.WriteColor(ChartFillStyle.c_Color1, o._color1);
					},
					delegate(C1ReaderBase r, ChartFillStyle o)
					{
						// Writes the field only, so for a series parent the line colour is not
						// updated when loading; the getter still reports the line colour.
						o._color1 = r.ReadColor();
					}
				);
				RegisterProp
				(
					ChartFillStyle.c_Color2,
					delegate(C1WriterBase w, ChartFillStyle o)
					{
						w.WriteColor(ChartFillStyle.c_Color2, o._color2, c_DefColor2);
					},
					delegate(C1ReaderBase r, ChartFillStyle o)
					{
						o._color2 = r.ReadColor();
					}
				);
				RegisterProp
				(
					ChartFillStyle.c_OutlineColor,
					delegate(C1WriterBase w, ChartFillStyle o)
					{
						w.WriteColor(ChartFillStyle.c_OutlineColor, o._outlineColor, c_DefOutlineColor);
					},
					delegate(C1ReaderBase r, ChartFillStyle o)
					{
						o._outlineColor = r.ReadColor();
					}
				);
				RegisterProp
				(
					ChartFillStyle.c_Alpha,
					delegate(C1WriterBase w, ChartFillStyle o)
					{
						w.WriteInt(ChartFillStyle.c_Alpha, o._alpha, c_DefAlpha);
					},
					delegate(C1ReaderBase r, ChartFillStyle o)
					{
						// Stored as an int but narrowed to byte, so values outside 0 to 255 wrap
						// rather than fail.
						o._alpha = (byte)r.ReadInt();
					}
				);
				RegisterProp
				(
					ChartFillStyle.c_OutlineThickness,
					delegate(C1WriterBase w, ChartFillStyle o)
					{
						w.WriteDouble(ChartFillStyle.c_OutlineThickness, o._outlineThickness, c_DefOutlineThickness);
					},
					delegate(C1ReaderBase r, ChartFillStyle o)
					{
						o._outlineThickness = r.ReadDouble();
					}
				);
				RegisterProp
				(
					ChartFillStyle.c_Image,
					delegate(C1WriterBase w, ChartFillStyle o)
					{
						// A null image is not written, so reading leaves it null.
						if (o._image != null)
							w.WriteObject(ChartFillStyle.c_Image, o._image);
					},
					delegate(C1ReaderBase r, ChartFillStyle o)
					{
						// A new holder is created with no base path and filled from the stream,
						// instead of going through the Image setter and its report lookup.
						PictureHolder image = PictureHolder.FromObject(null, null);
						r.ReadObject(image);
						o._image = image;
					}
				);
			}
		}

		#endregion
	}
}
