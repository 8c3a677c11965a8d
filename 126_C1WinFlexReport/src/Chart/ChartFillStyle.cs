/*
 * Holds the fill settings for a chart shape or region (fill type, two colours, alpha, gradient and
 * hatch styles, outline colour and thickness, and an optional image) and raises a property-change
 * notification only when a value actually changes. A single static props table maps each property
 * name to a writer and a reader lambda, so every instance is saved and loaded through the same
 * registrations. The owner passed to the constructor never changes and decides two things: when it
 * is a data series, Color1 is routed through that series' line colour, and when it leads to a
 * report, that report supplies the base path for resolving images.
 */
#pragma warning disable 1591
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.Design;
using C1.Win.Interop;
namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Specifies the appearance of a shape or a region which needs to be filled.
	/// </summary>
	public class ChartFillStyle : ChartObject
	{
		#region Private fields and class members

		/// <summary>
		/// Property names used both for change notifications and as keys in the saved data, so
		/// renaming one changes the stored format.
		/// </summary>
		private const string c_FillType = "FillType";
		private const string c_Color1 = "Color1";
		private const string c_Color2 = "Color2";
		private const string c_Alpha = "Alpha";
		private const string c_GradientStyle = "GradientStyle";
		private const string c_HatchStyle = "HatchStyle";
		private const string c_Image = "Image";
		private const string c_OutlineColor = "OutlineColor";
		private const string c_OutlineThickness = "OutlineThickness";

		private const ChartFillType c_DefFillType = ChartFillType.SolidColor;
		private static readonly Color c_DefColor1 = C1Colors.Transparent;
		private static readonly Color c_DefColor2 = C1Colors.White;
		private static readonly Color c_DefOutlineColor = C1Colors.Transparent;
		private const byte c_DefAlpha = 255;
		private const ChartGradientStyle c_DefGradientStyle = ChartGradientStyle.Horizontal;
		private const ChartHatchStyle c_DefHatchStyle = ChartHatchStyle.Horizontal;
		/// <summary>
		/// Outline thickness is edited through PageUnitConverter in the property grid; the number
		/// itself is stored as a plain double.
		/// </summary>
		private const double c_DefOutlineThickness = 15;

		/// <summary>
		/// Static, so the registrations are built once and shared by every instance through
		/// GetPropsTable.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private ChartFillType _fillType;

		private Color _color1 = c_DefColor1;
		private Color _color2 = c_DefColor2;
		private Color _outlineColor = c_DefOutlineColor;
		private byte _alpha = c_DefAlpha;
		private ChartGradientStyle _gradientStyle = c_DefGradientStyle;
		private ChartHatchStyle _hatchStyle;
		private double _outlineThickness = c_DefOutlineThickness;
		private PictureHolder _image;
		/// <summary>
		/// The owning object; its runtime type (curve or data series) selects the Color1 routing
		/// and the way the report is found.
		/// </summary>
		private readonly object _parent;

		#region PropsTable

		private sealed class PropsTable : C1PropsTable<ChartFillStyle>
		{
			#region Constructors

			public PropsTable()
			{
				// Each registration pairs a writer with a reader; most writers pass the default
				// value along with the current one.
				RegisterProp(c_FillType,
					(w, o) => w.WriteEnum<ChartFillType>(c_FillType, o._fillType, c_DefFillType),
					(r, o) => o._fillType = r.ReadEnum<ChartFillType>());
				RegisterProp(c_GradientStyle,
					(w, o) => w.WriteEnum<ChartGradientStyle>(c_GradientStyle, o._gradientStyle, c_DefGradientStyle),
					(r, o) => o._gradientStyle = r.ReadEnum<ChartGradientStyle>());
				RegisterProp(c_HatchStyle,
					(w, o) => w.WriteEnum<ChartHatchStyle>(c_HatchStyle, o._hatchStyle, c_DefHatchStyle),
					(r, o) => o._hatchStyle = r.ReadEnum<ChartHatchStyle>());
				// Color1 goes through ShouldSerializeColor1, so for a data series the decision
				// follows the line style's colour rather than _color1.
				RegisterProp(c_Color1,
					(w, o) => { if (o.ShouldSerializeColor1()) w.WriteColor(c_Color1, o._color1); },
					(r, o) => o._color1 = r.ReadColor());
				RegisterProp(c_Color2,
					(w, o) => w.WriteColor(c_Color2, o._color2, c_DefColor2),
					(r, o) => o._color2 = r.ReadColor());
				RegisterProp(c_OutlineColor,
					(w, o) => w.WriteColor(c_OutlineColor, o._outlineColor, c_DefOutlineColor),
					(r, o) => o._outlineColor = r.ReadColor());
				// Alpha is written as an int and cast back to byte, which in the default unchecked
				// context keeps only the low eight bits, so a stored 300 would load as 44.
				RegisterProp(c_Alpha,
					(w, o) => w.WriteInt(c_Alpha, o._alpha, c_DefAlpha),
					(r, o) => o._alpha = (byte)r.ReadInt());
				RegisterProp(c_OutlineThickness,
					(w, o) => w.WriteDouble(c_OutlineThickness, o._outlineThickness, c_DefOutlineThickness),
					(r, o) => o._outlineThickness = r.ReadDouble());
				// The image is written only when one is set; on load an empty holder is created
				// first and the stored object is read into it.
				RegisterProp(c_Image,
					(w, o) => { if (o._image != null) w.WriteObject(c_Image, o._image, false, false); },
					(r, o) => { var im = PictureHolder.FromObject(null, null); r.ReadObject(im, null); o._image = im; });
			}

			#endregion
		}

		#endregion

		#endregion

		#region Ctor

		internal ChartFillStyle(object parent)
		{
			_parent = parent;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Walks up from the owner to the report so the Image setter can resolve relative image
		/// paths; returns null when the owner is neither a normal curve nor a data series, or when
		/// it is not yet attached.
		/// </summary>
		private C1FlexReport GetParentReport()
		{
			if (_parent == null)
				return null;
			var nc = _parent as ChartNormalCurve;
			// A curve not yet attached to a group or chart has no report.
			if (nc != null)
				return (nc.Group == null || nc.Group.Groups == null || nc.Group.Groups.Chart == null) ? null : nc.Group.Groups.Chart.ParentReport;
			var ds = _parent as ChartDataSeries;
			// Only the series' direct parent is tested for null before the chain is followed up to
			// the chart.
			if (ds != null)
				return (ds.Parent == null) ? null : ds.Parent.Parent.Chart.ParentReport;
			return null;
		}

		#endregion

		#region ** Public properties

		internal object Parent
		{
			get { return _parent; }
		}

		/// <summary>
		/// Gets or sets fill type.
		/// </summary>
		[C1Description("ChartFillStyle.FillType", "The fill type.")]
		[DefaultValue(c_DefFillType)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public ChartFillType FillType
		{
			get { return _fillType; }
			set
			{
				if (_fillType == value)
					return;

				_fillType = value;
				OnPropertyChanged(c_FillType);
			}
		}

		/// <summary>
		/// Gets or sets fill color.
		/// For data series it is bound to LineStyle.Color property (line of data series is usually filled).
		/// </summary>
		[C1Description("ChartFillStyle.Color1", "The fill color.")]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public Color Color1
		{
			get
			{
				// For a data series the fill colour is the line colour, so _color1 is not what the
				// getter returns in that case.
				var ds = _parent as ChartDataSeries;
				if (ds != null)
					return ds.LineStyle.Color;
				return _color1;
			}
			set
			{
				// The value is compared with both _color1 and the getter, so for a data series a
				// value equal to _color1 but different from the line colour still updates it.
				if (C1Colors.AreColorsEqual(_color1, value) && C1Colors.AreColorsEqual(Color1, value))
					return; 
        
        // The line colour is updated before _color1 so that the getter and the field agree by the
        // time listeners are notified.
        var ds = _parent as ChartDataSeries;
				if (ds != null)
					ds.LineStyle.Color = value;

        _color1 = value;
        OnPropertyChanged(c_Color1);
			}
		}
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeColor1()
		{
			// For a data series whether Color1 counts as changed depends entirely on the line
			// style, which keeps IsDefault and saving in step with the Color1 getter.
			var ds = _parent as ChartDataSeries;
      if (ds != null)
        return ds.LineStyle.ShouldSerializeColor();

		  // Otherwise Color1 is saved only when it differs from the default transparent colour.
		  return !C1Colors.AreColorsEqual(_color1, c_DefColor1);
    }
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetColor1()
		{
			// The line style is reset first; assigning Color1 afterwards still runs the setter,
			// which writes the default back into the line colour unless both already equal it.
			var ds = _parent as ChartDataSeries;
		  if (ds != null)
		    ds.LineStyle.ResetColor();

      Color1 = c_DefColor1;
    }

		/// <summary>
		/// Gets or sets second fill color.
		/// </summary>
		[C1Description("ChartFillStyle.Color2", "The second fill color.")]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public Color Color2
		{
			// Color2 is the second colour of the fill; like the other setters below it returns
			// early on an equal value, so no notification fires.
			get { return _color2; }
			set
			{
				if (C1Colors.AreColorsEqual(_color2, value))
					return;

				_color2 = value;
				OnPropertyChanged(c_Color2);
			}
		}
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeColor2()
		{
			// Compared with AreColorsEqual rather than ==, matching the test its setter uses.
			return !C1Colors.AreColorsEqual(_color2, c_DefColor2);
		}
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetColor2()
		{
			Color2 = c_DefColor2;
		}

		/// <summary>
		/// Gets or sets color of filled region outlines.
		/// </summary>
		[C1Description("ChartFillStyle.OutlineColor", "The color of filled region outlines.")]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public Color OutlineColor
		{
			get { return _outlineColor; }
			set
			{
				if (C1Colors.AreColorsEqual(_outlineColor, value))
					return;
				_outlineColor = value;
				OnPropertyChanged(c_OutlineColor);
			}
		}
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeOutlineColor()
		{
			// Outline colour is saved only when it differs from the transparent default.
			return !C1Colors.AreColorsEqual(_outlineColor, c_DefOutlineColor);
		}
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetOutlineColor()
		{
			OutlineColor = c_DefOutlineColor;
		}

		/// <summary>
		/// Gets or sets fill gradient style.
		/// </summary>
		[C1Description("ChartFillStyle.GradientStyle", "The fill gradient style.")]
		[DefaultValue(c_DefGradientStyle)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public ChartGradientStyle GradientStyle
		{
			get { return _gradientStyle; }
			set
			{
				if (_gradientStyle == value)
					return;

				_gradientStyle = value;
				OnPropertyChanged(c_GradientStyle);
			}
		}

		/// <summary>
		/// Gets or sets fill hatch style.
		/// </summary>
		[C1Description("ChartFillStyle.HatchStyle", "The fill hatch style.")]
		[DefaultValue(c_DefHatchStyle)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public ChartHatchStyle HatchStyle
		{
			get { return _hatchStyle; }
			set
			{
				if (_hatchStyle == value)
					return;

				_hatchStyle = value;
				OnPropertyChanged(c_HatchStyle);
			}
		}

		/// <summary>
		/// Gets or sets fill alpha value (transparency).
		/// </summary>
		[C1Description("ChartFillStyle.Alpha", "The fill alpha value (transparency).")]
		[DefaultValue(c_DefAlpha)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public byte Alpha
		{
			get { return _alpha; }
			set
			{
				if (_alpha == value)
					return;

				_alpha = value;
				OnPropertyChanged(c_Alpha);
			}
		}

		/// <summary>
		/// Gets or sets thickness of filled region outlines.
		/// </summary>
		[C1Description("ChartFillStyle.OutlineThickness", "The thickness of filled region outlines.")]
		[DefaultValue(c_DefOutlineThickness)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(PageUnitConverter))]
		public double OutlineThickness
		{
			get { return _outlineThickness; }
			set
			{
				// Exact double comparison; any different value, however small the difference,
				// raises a notification.
				if (_outlineThickness == value)
					return;

				_outlineThickness = value;
				OnPropertyChanged(c_OutlineThickness);
			}
		}

		/// <summary>
		/// Gets or sets fill image.
		/// </summary>
		[C1Description("ChartFillStyle.Image", "The fill image.")]
		[DefaultValue(null)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public object Image
		{
			get { return _image; }
			set
			{
				// IsSameAs is checked before wrapping, so assigning an equivalent picture leaves
				// the existing holder and raises no notification.
				if (PictureHolder.IsSameAs(_image, value))
					return;

				// The value is wrapped in a PictureHolder together with the owning report's base
				// path, so the result depends on whether the style is already attached to a
				// report.
				_image = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(GetParentReport()));
				OnPropertyChanged(c_Image);
			}
		}

		#endregion

		#region ** Overridden methods

		internal override bool IsDefault
		{
			get
			{
				// Colours are checked through their ShouldSerialize methods, so a data series'
				// Color1 counts as default exactly when its line colour does; every other field is
				// compared directly with its default.
				return base.IsDefault && _fillType == c_DefFillType && 
					_gradientStyle == c_DefGradientStyle &&  _hatchStyle == c_DefHatchStyle && 
					!ShouldSerializeColor1() && !ShouldSerializeColor2() &&
					!ShouldSerializeOutlineColor() && _image == null && 
					_alpha == c_DefAlpha && _outlineThickness == c_DefOutlineThickness;
			}
		}

		/// <summary>
		/// Copies the fill settings straight into the fields without going through the setters, so
		/// no change notifications fire and a data series' line colour is left untouched; the owner
		/// is not copied.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			var fs = source as ChartFillStyle;
			// A source of another ChartObject type contributes only what the base class copies.
			if (fs == null)
				return;

			_fillType = fs._fillType;
			_gradientStyle = fs._gradientStyle;
			_hatchStyle = fs._hatchStyle;

			_color1 = fs._color1;
			_color2 = fs._color2;
			_outlineColor = fs._outlineColor;
			_alpha = fs._alpha;
			_outlineThickness = fs._outlineThickness;
			// The image is handed over through PictureHolder.Assign rather than by plain
			// assignment to _image.
			PictureHolder.Assign(ref _image, fs._image);
		}

		internal override IC1PropsTable GetPropsTable()
		{
			// Every instance returns the same shared table.
			return s_PropsTable;
		}
		#endregion
	}
}
#pragma warning restore 1591
