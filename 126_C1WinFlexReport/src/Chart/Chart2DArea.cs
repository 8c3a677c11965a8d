/*
 * Holds the settings of a chart's two-dimensional area and reports any change in them through its
 * own property-changed notification. These settings are three axes (X, Y, Y2), a plot area, a
 * style, an inverted flag and four margins. The constructor builds the child objects once, with
 * the style linked to the owning chart's default style. The getters hand out those same instances,
 * so callers edit them in place rather than replacing them. IsDefault, AssignFrom and a static
 * table of named read/write handlers decide what is copied and what is saved, and each child
 * object is written only when it differs from its defaults.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.C1Document.Serialization;
using System.Reflection;
using C1.Win.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// The 2D Area of the <see cref="Chart"/> class.
	/// </summary>
	public class Chart2DArea : ChartRect
	{
		#region Implementation

		/// <summary>
		/// Owning chart, set once by the constructor. Init reads its DefaultStyle, so it must be
		/// assigned before Init runs.
		/// </summary>
		ChartField _chart;
		Chart2DAxis _axisX;
		Chart2DAxis _axisY;
		Chart2DAxis _axisY2;
		bool _inverted;
		Chart2DPlotArea _plotArea;
		/// <summary>
		/// Created with the field so Init can link its base style at once; the instance is never
		/// replaced, which keeps the handler attached in Init in effect.
		/// </summary>
		ChartStyle _style = new ChartStyle();

		internal Chart2DArea(ChartField chart)
		{
			_chart = chart;
			// Must follow the assignment of _chart, because Init's first step reads the chart's
			// DefaultStyle.
			Init();
		}

		void Init()
		{
			_style.SetBaseStyle(_chart.DefaultStyle);

			// Each axis gets a fixed id and side: X at the south (bottom), Y at the west (left)
			// and Y2 at the east (right); the Inverted setter later passes its flag to all three.
			_axisX = new Chart2DAxis(this, ChartAxisId.X, ChartCompass.South);
			_axisY = new Chart2DAxis(this, ChartAxisId.Y, ChartCompass.West);
			_axisY2 = new Chart2DAxis(this, ChartAxisId.Y2, ChartCompass.East);
			_plotArea = new Chart2DPlotArea(this);

			// Changes in the style and in every child object are all reported under the single
			// name "Style", so a listener sees one property name whatever changed inside the area.
			_style.PropertyChanged += (s, e) =>
				{
					OnPropertyChanged(c_Style);
				};

			_axisX.PropertyChanged += (s, e) =>
				{
					OnPropertyChanged(c_Style);
				};
			_axisY.PropertyChanged += (s, e) =>
				{
					OnPropertyChanged(c_Style);
				};
			_axisY2.PropertyChanged += (s, e) =>
				{
					OnPropertyChanged(c_Style);
				};
			_plotArea.PropertyChanged += (s, e) =>
				{
					OnPropertyChanged(c_Style);
				};
		}

		/// <summary>
		/// There is no setter because the owning chart is fixed at construction.
		/// </summary>
		internal ChartField Chart
		{
			get { return _chart; }
		}

		#endregion

		#region Style

		/// <summary>
		/// Gets the style of the chart area.
		/// </summary>
		[C1Description("Chart2DArea.Style", "The style of the chart area.")]
		[NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)]
		public ChartStyle Style
		{
			get { return _style; }
		}
		/// <summary>
		/// Property name used both for change notifications and as the serialization key in
		/// PropsTable.
		/// </summary>
		const string c_Style = "Style";
		[DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeStyle()
		{
			// True once the style holds any non-default value; the PropsTable writer calls this as
			// well, so both save paths use the same test.
			return !_style.IsDefault;
		}
		[DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true)]
		private void ResetStyle()
		{
			// Resets values on the existing style object rather than creating a new one, which
			// keeps the change handler from Init attached.
			_style.ResetProperties();
		}

		#endregion

		#region Inverted

		/// <summary>
		/// Gets or sets a value determining whether X and Y are inverted (swapped).
		/// </summary>
		[C1Description("Chart2DArea.Inverted", "Indicates whether X and Y axes are inverted (swapped).")]
		[DefaultValue(c_DefInverted)]
		[NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)]
		public bool Inverted
		{
			get { return _inverted; }
			set
			{
				// Setting the current value does nothing: the axes are not called again and no
				// change is raised.
				if (_inverted == value)
					return;
				_inverted = value;
				// All three axes receive the new flag before the notification, so listeners
				// reacting to "Inverted" already see the axes updated.
				AxisX.Invert(_inverted);
				AxisY.Invert(_inverted);
				AxisY2.Invert(_inverted);
				OnPropertyChanged(c_Inverted);
			}
		}
		const string c_Inverted = "Inverted";
		const bool c_DefInverted = false;

		#endregion

		#region AxisX

		/// <summary>
		/// Gets the <see cref="Chart2DAxis"/> object that describes the primary X axis.
		/// </summary>
		[C1Description("Chart2DArea.AxisX", "The primary X-axis.")]
		[NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)]
		public Chart2DAxis AxisX
		{
			get { return _axisX; }
		}
		const string c_AxisX = "AxisX";
		[DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeAxisX()
		{
			// Axes are child objects without a DefaultValue attribute, so this method decides
			// whether AxisX is saved; it returns true as soon as any axis setting differs from its
			// default.
			return !_axisX.IsDefault;
		}

		#endregion

		#region AxisY

		/// <summary>
		/// Gets the <see cref="Chart2DAxis"/> object that describes the primary Y axis.
		/// </summary>
		[C1Description("Chart2DArea.AxisY", "The primary Y-axis.")]
		[NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)]
		public Chart2DAxis AxisY
		{
			get { return _axisY; }
		}
		const string c_AxisY = "AxisY";
		[DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeAxisY()
		{
			return !_axisY.IsDefault;
		}

		#endregion

		#region AxisY2

		/// <summary>
		/// Gets the <see cref="Chart2DAxis"/> object that describes the primary Y2 axis.
		/// </summary>
		[C1Description("Chart2DArea.AxisY2", "The primary Y2-axis.")]
		[NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)]
		public Chart2DAxis AxisY2
		{
			get { return _axisY2; }
		}
		const string c_AxisY2 = "AxisY2";
		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeAxisY2()
		{
			return !_axisY2.IsDefault;
		}

		#endregion

		#region Plot area

		/// <summary>
		/// Gets the <see cref="Chart2DPlotArea"/> object that describes the region where data is charted.
		/// </summary>
		[C1Description("Chart2DArea.PlotArea", "The Chart2DPlotArea object that describles the region where data is charted.")]
		[NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)]
		public Chart2DPlotArea PlotArea
		{
			get { return _plotArea; }
		}
		const string c_PlotArea = "PlotArea";
		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		private bool ShouldSerializePlotArea()
		{
			return !_plotArea.IsDefault;
		}

		#endregion

		#region Margins

		/// <summary>
		/// Gets or sets the bottom margin of chart area in twips.
		/// -1 will allow for margin auto-positioning.
		/// </summary>
		[C1Description("Chart2DArea.MarginBottom", "The bottom margin of chart area in twips. -1 will allow for margin auto-positioning.")]
		[DefaultValue(c_DefMarginBottom)]
		[NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(C1.Win.FlexReport.Design.PageUnitConverter))]
		public double MarginBottom
		{
			get { return _marginBottom; }
			set
			{
				// Only an exactly equal double skips the notification; no range check is made, so
				// any value is stored as given.
				if (_marginBottom == value)
					return;
				_marginBottom = value;
				OnPropertyChanged(c_MarginBottom);
			}
		}

		/// <summary>
		/// Gets or sets the left margin of chart area in twips.
		/// -1 will allow for margin auto-positioning.
		/// </summary>
		[C1Description("Chart2DArea.MarginLeft", "The left margin of chart area in twips. -1 will allow for margin auto-positioning.")]
		[DefaultValue(c_DefMarginLeft)]
		[NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(C1.Win.FlexReport.Design.PageUnitConverter))]
		public double MarginLeft
		{
			get { return _marginLeft; }
			set
			{
				if (_marginLeft == value)
					return;
				_marginLeft = value;
				OnPropertyChanged(c_MarginLeft);
			}
		}

		/// <summary>
		/// Gets or sets the right margins of chart area in twips.
		/// -1 will allow for margin auto-positioning.
		/// </summary>
		[C1Description("Chart2DArea.MarginRight", "The right margins of chart area in twips. -1 will allow for margin auto-positioning.")]
		[DefaultValue(c_DefMarginRight)]
		[NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(C1.Win.FlexReport.Design.PageUnitConverter))]
		public double MarginRight
		{
			get { return _marginRight; }
			set
			{
				if (_marginRight == value)
					return;
				_marginRight = value;
				OnPropertyChanged(c_MarginRight);
			}
		}

		/// <summary>
		/// Gets or sets the top margin of chart area in twips.
		/// -1 will allow for margin auto-positioning.
		/// </summary>
		[C1Description("Chart2DArea.MarginTop", "Gets or sets the top margin of chart area in twips. -1 will allow for margin auto-positioning.")]
		[DefaultValue(c_DefMarginTop)]
		[NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(C1.Win.FlexReport.Design.PageUnitConverter))]
		public double MarginTop
		{
			get { return _marginTop; }
			set
			{
				if (_marginTop == value)
					return;
				_marginTop = value;
				OnPropertyChanged(c_MarginTop);
			}
		}
		/// <summary>
		/// All four margins start at -1, matching their DefaultValue attributes, so a fresh area
		/// counts as default and shows them as unchanged.
		/// </summary>
		double _marginLeft = c_DefMarginLeft;
		double _marginRight = c_DefMarginRight;
		double _marginTop = c_DefMarginTop;
		double _marginBottom = c_DefMarginBottom;
		const string c_MarginLeft = "MarginLeft";
		const string c_MarginTop = "MarginTop";
		const string c_MarginBottom = "MarginBottom";
		const string c_MarginRight = "MarginRight";
		const double c_DefMarginLeft = -1;
		const double c_DefMarginRight = -1;
		const double c_DefMarginTop = -1;
		const double c_DefMarginBottom = -1;

		#endregion

		#region Shared code

		/// <summary>
		/// True only when the base rectangle settings, the flag, all four margins and every child
		/// object are at their defaults; for example, setting only MarginTop to 200 makes this
		/// return false.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault &&
					!_inverted &&
					_marginBottom == c_DefMarginBottom &&
					_marginLeft == c_DefMarginLeft &&
					_marginRight == c_DefMarginRight &&
					_marginTop == c_DefMarginTop &&
					_style.IsDefault &&
					_axisX.IsDefault &&
					_axisY.IsDefault &&
					_axisY2.IsDefault &&
					_plotArea.IsDefault;
			}
		}

		/// <summary>
		/// Makes this object the identical copy of the source object.
		/// </summary>
		/// <param name="source">The source object.</param>
		public override void AssignFrom(ChartObject source)
		{
			// The base part is copied first, even when source is not a Chart2DArea.
			base.AssignFrom(source);

			var source2 = source as Chart2DArea;
			// For any other ChartObject type only the base settings are copied, and the rest of
			// this area keeps its current values.
			if (source2 == null) return;

			// Plain fields are assigned directly, so no change notification is raised for them
			// here.
			_inverted = source2._inverted;
			_marginBottom = source2._marginBottom;
			_marginLeft = source2._marginLeft;
			_marginRight = source2._marginRight;
			_marginTop = source2._marginTop;

			// Child objects are copied into the existing instances, not replaced, so references
			// handed out by the getters and the handlers from Init stay in effect.
			_style.AssignFrom(source2._style);
			_axisX.AssignFrom(source2._axisX);
			_axisY.AssignFrom(source2._axisY);
			_axisY2.AssignFrom(source2._axisY2);
			_plotArea.AssignFrom(source2._plotArea);
		}

		#region Serialization of properties

		/// <summary>
		/// One table is shared by all instances; its handlers hold no per-object state and take the
		/// target object as a parameter.
		/// </summary>
		static readonly PropsTable s_PropsTable = new PropsTable();
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		/// <summary>
		/// Each RegisterProp call pairs a property name with a writer lambda, which gets the object
		/// being saved, and a reader lambda, which gets the object being filled.
		/// </summary>
		sealed class PropsTable : PropsTable<Chart2DArea>
		{
			public PropsTable()
			{
				// Scalar writers receive the default alongside the current value, while the object
				// writers below are guarded by the ShouldSerialize methods instead.
				RegisterProp(
					c_Inverted,
					(w, o) => { w.WriteBool(c_Inverted, o._inverted, c_DefInverted); },
					(r, o) => { o._inverted = r.ReadBool(); }
				);
				RegisterProp(
					c_MarginBottom,
					(w, o) => { w.WriteDouble(c_MarginBottom, o._marginBottom, c_DefMarginBottom); },
					(r, o) => { o._marginBottom = r.ReadDouble(); }
				);
				RegisterProp(
					c_MarginLeft,
					(w, o) => { w.WriteDouble(c_MarginLeft, o._marginLeft, c_DefMarginLeft); },
					(r, o) => { o._marginLeft = r.ReadDouble(); }
				);
				RegisterProp(
					c_MarginRight,
					(w, o) => { w.WriteDouble(c_MarginRight, o._marginRight, c_DefMarginRight); },
					(r, o) => { o._marginRight = r.ReadDouble(); }
				);
				RegisterProp(
					c_MarginTop,
					(w, o) => { w.WriteDouble(c_MarginTop, o._marginTop, c_DefMarginTop); },
					(r, o) => { o._marginTop = r.ReadDouble(); }
				);
				// Readers fill the existing child instances through ReadObject rather than
				// assigning new ones, which preserves the event wiring set up in Init.
				RegisterProp(
					c_Style,
					(w, o) => { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style); },
					(r, o) => { r.ReadObject(o._style); }
				);
				RegisterProp(
					c_AxisX,
					(w, o) => { if (o.ShouldSerializeAxisX()) w.WriteObject(c_AxisX, o._axisX); },
					(r, o) => { r.ReadObject(o._axisX); }
				);
				RegisterProp(
					c_AxisY,
					(w, o) => { if (o.ShouldSerializeAxisY()) w.WriteObject(c_AxisY, o._axisY); },
					(r, o) => { r.ReadObject(o._axisY); }
				);
				RegisterProp(
					c_AxisY2,
					(w, o) => { if (o.ShouldSerializeAxisY2()) w.WriteObject(c_AxisY2, o._axisY2); },
					(r, o) => { r.ReadObject(o._axisY2); }
				);
				RegisterProp(
					c_PlotArea,
					(w, o) => { if (o.ShouldSerializePlotArea()) w.WriteObject(c_PlotArea, o._plotArea); },
					(r, o) => { r.ReadObject(o._plotArea); }
				);
			}
		}

		#endregion

		#endregion
	}
}
