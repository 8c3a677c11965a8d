namespace C1.Win.C1Chart
{
	using System;
	using System.ComponentModel;
	using C1.Util.VisualEffects;
	using C1.Util.Localization;
	using System.Drawing.Design;

	/// <summary>
	/// Provides visual effects for the C1Chart.
	/// Enables to set 3D shadows, light effects, element shapes, etc.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Always)]
	[Browsable(true)]
	public class VisualEffects : SmartPainter
	{
		private VisualEffectsStyleCollection _styles;
		internal C1Chart _chart;

		/// <summary>
		/// Fixed set of seven named styles. The names are the keys that GetProperty and SetProperty
		/// use in the engine, and they match the preset names the dialog checks.
		/// </summary>
		private void InitStyles()
		{
			_styles = new VisualEffectsStyleCollection(this);
			_styles.Add(new VisualEffectsStyle(this, "Default"));
			_styles.Add(new VisualEffectsStyle(this, "Group0"));
			_styles.Add(new VisualEffectsStyle(this, "Group1"));
			_styles.Add(new VisualEffectsStyle(this, "Header"));
			_styles.Add(new VisualEffectsStyle(this, "Header.Text"));
			_styles.Add(new VisualEffectsStyle(this, "Footer"));
			_styles.Add(new VisualEffectsStyle(this, "Footer.Text"));
		}

		/// <summary>
		/// The styles hold no values of their own. Every property reads and writes the engine
		/// through the style name.
		/// </summary>
		internal VisualEffects(SmartPainterEngine spe, C1Chart chart)
			:base(spe)
		{
			_chart = chart;
			InitStyles();
		}

		/// <summary>
		/// Gets style by the specified index.
		/// </summary>
		[C1Description("Gets style by the specified index.")]
		public VisualEffectsStyle this[int i]
		{
			get { return _styles[i]; }
		}

		/// <summary>
		/// Gets style by the specified name.
		/// </summary>
		[C1Description("Gets style by the specified name.")]
		public VisualEffectsStyle this[string name]
		{
			get { return _styles[name]; }
		}

		/// <summary>
		/// Gets the collection of the VisualEffectsStyle.
		/// </summary>
		[C1Description("Gets the collection of the VisualEffectsStyle.")]
		public VisualEffectsStyleCollection Styles
		{
			get { return _styles; }
		}
	}

	/// <summary>
	/// All the availible styles.
	/// </summary>
	[Editor(typeof(VisualEffectsStyleCollectionEditor), typeof(UITypeEditor))]
	public class VisualEffectsStyleCollection : System.Collections.ReadOnlyCollectionBase
	{
		internal VisualEffects _owner;
		internal VisualEffectsStyleCollection(VisualEffects owner)
		{
			_owner = owner;
		}

		internal int Add(VisualEffectsStyle style)
		{
			return InnerList.Add(style);
		}

		/// <summary>
		/// Gets style by the specified index.
		/// </summary>
		[C1Description("Gets style by the specified index.")]
		public VisualEffectsStyle this[int i]
		{
			get { return (VisualEffectsStyle)InnerList[i]; }
		}
		
		/// <summary>
		/// Gets style by the specified name.
		/// </summary>
		[C1Description("Gets style by the specified name.")]
		public VisualEffectsStyle this[string name]
		{
			// Matching is ordinal and case-sensitive. An unknown name throws ArgumentException
			// instead of returning null.
			get 
			{ 
				foreach (VisualEffectsStyle s in InnerList)
				{
					if (s.Name == name)
						return s;
				}
				// The exception carries no parameter name or message.
				throw new ArgumentException();
			}
		}
	}

	/// <summary>
	/// Style of the VisualEffects.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class VisualEffectsStyle
	{
		/// <summary>
		/// Every value lives in the engine as a float keyed by (style name, property name).
		/// Booleans are stored as 1 or 0, and any non-zero value reads as true.
		/// </summary>
		private SmartPainter _sp;
		private string _name;
		private ShadowStyle _shadow;
		private LightStyle _light;
		private EdgeStyle _edge;
		private ColorOptions _colors;

		internal VisualEffectsStyle(SmartPainter sp, string name)
		{
			_sp = sp;
			_name = name;
			_shadow = new ShadowStyle(this);
			_light = new LightStyle(this);
			_edge = new EdgeStyle(this);
			_colors = new ColorOptions(this);
		}

		/// <summary>
		/// Gets style name.
		/// </summary>
		[C1Description("Gets style name.")]
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Enables effects.
		/// </summary>
		[C1Description("Enables effects.")]
		[C1Category("Appearance")]
		public bool Enabled
		{
			get { return _sp.GetProperty(_name, "Enabled") != 0; }
			set { _sp.SetProperty(_name, "Enabled", value ? 1 : 0); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the size of elements depends on control size.
		/// </summary>
		[C1Description("Gets or sets a value indicating whether the size of elements depends on control size.")]
		public bool Scalable
		{
			get { return _sp.GetProperty(_name, "Scalable") != 0; }
			set { _sp.SetProperty(_name, "Scalable", value ? 1 : 0); }
		}

		/// <summary>
		/// Gets or sets a scale factor which is used to scale elements when Scalable property is true. 
		/// </summary>
		[C1Description("Gets or sets a scale factor which is used to scale elements when Scalable property is true.")]
		public float ScaleEffect
		{
			// The getter returns the stored value unclamped. Only the setter clamps, to the range
			// 0 to 1.
			get { return _sp.GetProperty(_name, "ScaleEffect"); }
			set
			{
				if (value < 0f)
					value = 0f;
				if (value > 1f)
					value = 1f;
				_sp.SetProperty(_name, "ScaleEffect", value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the graphic elements can be grouped when rendering.
		/// </summary>
		[C1Description("Gets or sets a value indicating whether the graphic elements can be grouped when rendering.")]
		public bool GroupElements
		{
			get { return _sp.GetProperty(_name, "GroupElements") != 0; }
			set { _sp.SetProperty(_name, "GroupElements", value ? 1 : 0); }
		}

		/// <summary>
		/// Gets or sets the angle which is used during rendering.
		/// </summary>
		[C1Description("Gets or sets the angle which is used during rendering.")]
		[C1Category("Appearance")]
		public float Angle
		{
			get { return _sp.GetProperty(_name, "Angle"); }
			set 
			{
				// Angles outside -180 to 180 are clamped, not wrapped. For example, 270 becomes
				// 180, not -90.
				if (value < -180f)
					value = -180f;
				if (value > 180f)
					value = 180f;
				_sp.SetProperty(_name, "Angle", value);
			}
		}

		/// <summary>
		/// Gets the shadow settings for the style.
		/// </summary>
		[C1Description("Gets the shadow settings for the style.")]
		[C1Category("Styles")]
		public ShadowStyle Shadow
		{
			get { return _shadow; }
		}

		/// <summary>
		/// Gets the light settings for the style.
		/// </summary>
		[C1Description("Gets the light settings for the style.")]
		[C1Category("Styles")]
		public LightStyle Light
		{
			get { return _light; }
		}

		/// <summary>
		/// Gets the edge settings for the style.
		/// </summary>
		[C1Description("Gets the edge settings for the style.")]
		[C1Category("Styles")]
		public EdgeStyle Edge
		{
			get { return _edge; }
		}

		/// <summary>
		/// Gets color options for the style.
		/// </summary>
		[C1Description("Gets color options for the style.")]
		[C1Category("Styles")]
		public ColorOptions Colors
		{
			get { return _colors; }
		}
		/// <summary>
		/// Contains options for drop shadow.
		/// </summary>
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public class ShadowStyle
		{
			private VisualEffectsStyle _style;

			internal ShadowStyle(VisualEffectsStyle style)
			{
				_style = style;
			}

			/// <summary>
			/// Gets or sets the shadow offset.
			/// </summary>
			[C1Description("Gets or sets the shadow offset.")]
			public float Offset
			{
				get { return _style._sp.GetProperty(_style._name, "Offset"); }
				set 
				{
					if (value < 0f)
						value = 0f;
					if (value > 5f)
						value = 5f;
					_style._sp.SetProperty(_style._name, "Offset", value);
				}
			}

			/// <summary>
			/// Gets or sets the shadow transparency.
			/// </summary>
			[C1Description("Gets or sets the shadow transparency.")]
			public int Transparency
			{
				// The value is stored as a float, and the cast truncates toward zero when read
				// back. The setter clamps to 0 to 255.
				get { return (int)_style._sp.GetProperty(_style._name, "Transparency"); }
				set
				{
					if (value < 0)
						value = 0;
					if (value > 255)
						value = 255;
					_style._sp.SetProperty(_style._name, "Transparency", (float)value);
				}
			}

			/// <summary>
			/// Gets or sets a value indicating whether the shadow has soft shape.
			/// </summary>
			[C1Description("Gets or sets a value indicating whether the shadow has soft shape.")]
			public bool Soft
			{
				get { return _style._sp.GetProperty(_style._name, "Soft") != 0f; }
				set { _style._sp.SetProperty(_style._name, "Soft", value ? 1 : 0); }
			}
		}

		/// <summary>
		/// Contains options for light effects.
		/// </summary>
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public class LightStyle
		{
			private VisualEffectsStyle _style;

			internal LightStyle(VisualEffectsStyle style)
			{
				_style = style;
			}

			/// <summary>
			/// Gets or sets the light intensity.
			/// </summary>
			[C1Description("Gets or sets the light intensity.")]
			public float Intensity
			{
				get { return _style._sp.GetProperty(_style._name, "Intensity"); }
				set 
				{
					if (value < 0f)
						value = 0f;
					if (value > 1f)
						value = 1f;
					_style._sp.SetProperty(_style._name, "Intensity", value);
				}
			}

			/// <summary>
			/// Gets or sets the light shape.
			/// </summary>
			[C1Description("Gets or sets the light shape.")]
			public LightShapeEnum Shape
			{
				// Enum values are stored as their integer value in the float store. An integer
				// that has no enum member comes back as a plain number cast to the enum.
				get { return (LightShapeEnum)((int)_style._sp.GetProperty(_style._name, "Shape")); }
				set { _style._sp.SetProperty(_style._name, "Shape", (float)(int)value); }
			}

			/// <summary>
			/// Gets or sets the light scale. When scale is less than one the light pattern is repeated through the element.
			/// </summary>
			[C1Description("Gets or sets the light scale. When scale is less than one the light pattern is repeated through the element.")]
			public float Scale
			{
				get { return _style._sp.GetProperty(_style._name, "Scale"); }
				set
				{
					// The lower bound is 0.1 rather than 0, so the light pattern repeat count
					// stays finite.
					if (value < 0.1f)
						value = 0.1f;
					if (value > 1f)
						value = 1f;
					_style._sp.SetProperty(_style._name, "Scale", value);
				}
			}

			/// <summary>
			/// Gets or sets the position of light focus.
			/// </summary>
			[C1Description("Gets or sets the position of light focus.")]
			public float Focus
			{
				get { return _style._sp.GetProperty(_style._name, "Focus"); }
				set 
				{
					if (value < 0f)
						value = 0f;
					if (value > 1f)
						value = 1f;
					_style._sp.SetProperty(_style._name, "Focus", value);
				}
			}

			/// <summary>
			/// Gets or sets the light shift.
			/// </summary>
			[C1Description("Gets or sets the light shift.")]
			public float Shift
			{
				get { return _style._sp.GetProperty(_style._name, "Shift"); }
				set 
				{
					if (value < 0f)
						value = 0f;
					if (value > 1f)
						value = 1f;
					_style._sp.SetProperty(_style._name, "Shift", value);
				}
			}

			/// <summary>
			/// Gets or sets the size of light spot.
			/// </summary>
			[C1Description("Gets or sets the size of light spot.")]
			public float Size
			{
				get { return _style._sp.GetProperty(_style._name, "Size"); }
				set 
				{
					if (value < 0f)
						value = 0f;
					if (value > 1f)
						value = 1f;
					_style._sp.SetProperty(_style._name, "Size", value);
				}
			}

			/// <summary>
			/// Gets or sets the type of light gradient.
			/// </summary>
			[C1Description("Gets or sets the type of light gradient.")]
			public LightGradientEnum Gradient
			{
				get { return (LightGradientEnum)((int)_style._sp.GetProperty(_style._name, "Gradient")); }
				set { _style._sp.SetProperty(_style._name, "Gradient", (float)(int)value); }
			}
		}

		/// <summary>
		/// Contains options for 3D effect.
		/// </summary>
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public class EdgeStyle
		{
			private VisualEffectsStyle _style;

			internal EdgeStyle(VisualEffectsStyle style)
			{
				_style = style;
			}

			/// <summary>
			/// Gets or sets the width of element edge. When Scalable property is true it is measured in relative units, otherwise - in pixels.
			/// </summary>
			[C1Description("Gets or sets the width of element edge. When Scalable property is true it is measured in relative units, otherwise - in pixels.")]
			public float Width
			{
				get { return _style._sp.GetProperty(_style._name, "Width"); }
				set 
				{
					// The setter clamps to 0 to 2. The unit is relative when Scalable is true and
					// pixels otherwise.
					if (value < 0f)
						value = 0f;
					if (value > 2f)
						value = 2f;
					_style._sp.SetProperty(_style._name, "Width", value);
				}
			}

			/// <summary>
			/// Gets or sets the radius rounding for rectangular elements. When Scalable property is true it is measured in relative units, otherwise - in pixels.
			/// </summary>
			[C1Description("Gets or sets the radius rounding for rectangular elements. When Scalable property is true it is measured in relative units, otherwise - in pixels.")]
			public float Rounding
			{
				get { return _style._sp.GetProperty(_style._name, "Rounding"); }
				set 
				{
					if (value < 0f)
						value = 0f;
					if (value > 5f)
						value = 5f;
					_style._sp.SetProperty(_style._name, "Rounding", value);
				}
			}
		}

		/// <summary>
		/// Contains color adjustment options.
		/// </summary>
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public class ColorOptions
		{
			private VisualEffectsStyle _style;

			internal ColorOptions(VisualEffectsStyle style)
			{
				_style = style;
			}

			/// <summary>
			/// Gets or sets the brightness adjustment from -100 to 100.
			/// </summary>
			[C1Description("Gets or sets the brightness adjustment from -100 to 100.")]
			public int Brightness
			{
				get { return (int)_style._sp.GetProperty(_style._name, "Brightness"); }
				set 
				{
					if (value < -100)
						value = -100;
					if (value > 100)
						value = 100;
					_style._sp.SetProperty(_style._name, "Brightness", (float)value);
				}
			}

			/// <summary>
			/// Gets or sets the saturation adjustment from -100 to 100.
			/// </summary>
			[C1Description("Gets or sets the saturation adjustment from -100 to 100.")]
			public int Saturation
			{
				get { return (int)_style._sp.GetProperty(_style._name, "Saturation"); }
				set 
				{
					if (value < -100)
						value = -100;
					if (value > 100)
						value = 100;
					_style._sp.SetProperty(_style._name, "Saturation", (float)value);
				}
			}

			/// <summary>
			/// Gets or sets the color hue shift from 0 to 359.
			/// </summary>
			[C1Description("Gets or sets the color hue shift from 0 to 359.")]
			public int HueShift
			{
				get { return (int)_style._sp.GetProperty(_style._name, "HueShift"); }
				set 
				{
					// Hue is clamped, not wrapped. For example, 360 becomes 359 and -10 becomes 0.
					if (value < 0)
						value = 0;
					if (value > 359)
						value = 359;
					_style._sp.SetProperty(_style._name, "HueShift", (float)value);
				}
			}
		}
	}
}
