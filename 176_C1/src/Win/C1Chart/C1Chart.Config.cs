using System;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using System.Drawing;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.C1Chart {

	/// <summary>
	/// Abstract base class for chart config objects.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class c1SpecialData {

		/// <summary>
		/// The chart group that owns this configuration.
		/// </summary>
		protected ChartGroup m_group = null;

		/// <summary>
		/// Checks if a given ct uses this config.
		/// </summary>
		internal abstract bool isChartType(Chart2DTypeEnum ct);

		internal c1SpecialData() {}

		/// <summary>
		/// Create a specialized config object for a given ChartGroup.
		/// </summary>
		protected c1SpecialData(ChartGroup group) {
			m_group = group;
		}

		/// <summary>
		/// Owner accessor for internal code; setting it does not notify.
		/// </summary>
		internal ChartGroup _group {
			get { return m_group; }
			set { m_group = value; }
		}


		/// <summary>
		/// Returns this so the owner can be attached while the config is being assigned in one
		/// expression.
		/// </summary>
		internal c1SpecialData setOwner(ChartGroup group) {
			m_group = group;
			return this;
		}

		/// <summary>
		/// Explicit notification of changes so that this config can notify its group.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges() {
			// Only notifies while the group's current chart type uses this config, so editing
			// settings of an inactive type causes no redraw. With no owner the change is only
			// stored.
			if(m_group != null && isChartType(m_group.ChartType)) {			
				m_group.NotifyChanges();
			}
		}

		/// <summary>
		/// Clamps newValue into lower..upper, stores it and returns true only when the stored value
		/// actually changed; setters use the result to skip NotifyChanges on no-op writes. The
		/// lower bound wins when lower exceeds upper.
		/// </summary>
		internal bool clampInteger(ref int oldValue, int newValue, int lower, int upper) {
			if (newValue < lower) newValue = lower;
			else if (newValue > upper) newValue = upper;
			if (newValue != oldValue) {
				oldValue = newValue;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Double counterpart of clampInteger with the same rules; a NaN fails both comparisons,
		/// passes through unclamped and always compares unequal, so it is stored and reported as a
		/// change.
		/// </summary>
		internal bool clampDouble(ref double oldValue, double newValue, double lower, double upper) {
			if (newValue < lower) newValue = lower;
			else if (newValue > upper) newValue = upper;
			if (newValue != oldValue) {
				oldValue = newValue;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reports whether every setting equals its default; the base answers false so a subclass
		/// that does not override it always counts as modified.
		/// </summary>
		internal virtual bool IsDefault { get { return false; } }
	}


	/// <summary>
	/// Describes a Pie, which groups are grouped according to a ChartGroups.ChartType specification.
	/// </summary>
	[TypeConverter(typeof(Pie.TypeConverter))]
	public class Pie : c1SpecialData {

		[EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : c1ChartToStringTypeConverter {
			/// <summary>
			/// Builds the target object from the converter context before parsing, so a string is
			/// applied to a Pie bound to its owning group rather than to a detached instance.
			/// </summary>
			protected override object ObjFromString(object obj, string str) {
				object obj2 = CreateContextObject(obj, typeof(Pie));
				return base.ObjFromString(obj2,str);
			}
		}
		internal int m_start, m_otherOffset, m_innerRadius;
		internal bool m_clockwise;

		/// <summary>
		/// Create a new Pie data holder.
		/// </summary>
		public Pie() {
		}

		internal Pie(ChartGroup group) : base(group) { }

		internal override bool isChartType(Chart2DTypeEnum ct) {
			return ct == Chart2DTypeEnum.Pie;
		}

		/// <summary>
		/// Gets or sets the starting angle of the first Pie slice.  The angle is measured in degrees.
		/// </summary>
		[C1Description("Gets or sets the starting angle of the first Pie slice.  The angle is measured in degrees.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Start {
			get { return m_start; }
			set {
				// The upper bound is value%360, so a value of 0..359 is kept, any multiple of 360
				// or any negative value ends as 0, and 370 ends as 10. The lower-bound test runs
				// first, so a negative value becomes 0 before the upper bound is considered.
				if (clampInteger(ref m_start, value, 0, value%360)) {
					NotifyChanges();
				}
			}
		}


		/// <summary>
		/// Gets or sets the offset value used to vary diameter of the pie
		/// within the charting area.
		/// </summary>
		[C1Description("Gets or sets the offset value used to vary diameter of the pie within the charting area.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int OtherOffset {
			get { return m_otherOffset; }
			set {
				if (clampInteger(ref m_otherOffset, value, 0, 100)) {
					NotifyChanges();
				}
			}
		}


		/// <summary>
		/// Gets or sets the inner radius used for doughnut charts.
		/// </summary>
		[C1Description("Gets or sets the inner radius used for doughnut charts.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int InnerRadius {
			get { return m_innerRadius; }
			set {
				if (clampInteger(ref m_innerRadius, value, 0, 90)) {
					NotifyChanges();
				}
			}
		}


		/// <summary>
		/// Gets or sets whether each series is drawn in the clockwise or counter-clockwise direction.
		/// </summary>
		[C1Description("Gets or sets whether each series is drawn in the clockwise or counter-clockwise direction.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Clockwise {
			get { return m_clockwise; }
			set {
				m_clockwise = value;
				NotifyChanges();
			}
		}

		internal override bool IsDefault {
			get {
				// Must match the field initializers: all zero and counter-clockwise.
				return m_start == 0 && m_otherOffset == 0 && m_innerRadius == 0 && !m_clockwise;
			}
		}

	}
	
	/// <summary>
	/// Holds Bar chart properties.
	/// </summary>
	[TypeConverter(typeof(Bar.TypeConverter))]
	public class Bar : c1SpecialData {

		#region TypeConverter

		[EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : c1ChartToStringTypeConverter {
			protected override object ObjFromString(object obj, string str) {
				object obj2 = CreateContextObject(obj, typeof(Bar));
				return base.ObjFromString(obj2,str);
			}
		}

		#endregion

		internal int m_overlap;
		internal int m_width = 50;
		private bool m_multiRow, m_barLines, m_mixedStacking;
		private Color m_barLineColor = Color.Empty;
		private int m_barLineThickness = 1;

		/// <summary>
		/// Creates a new object with default configuration.
		/// </summary>
		internal Bar() { }

		internal Bar(ChartGroup group) : base(group){ }

		internal override bool isChartType(Chart2DTypeEnum ct) {
			return ct == Chart2DTypeEnum.Bar;
		}

		/// <summary>
		/// Gets or sets the percentage that bar elements
		/// in the same cluster overlap
		/// </summary>
		[C1Description("Gets or sets the percentage that bar elements in the same cluster overlap")]
		[RefreshProperties(RefreshProperties.Repaint), DefaultValue(0)]
		public int ClusterOverlap {
			get { return m_overlap; }
			set {
				// Negative overlap is allowed, down to -100, which spaces bars apart; +100 is the
				// maximum.
				if (clampInteger(ref m_overlap, value, -100, 100)) {
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the percentage that each bar cluster occupies.
		/// The percentage applies to the closest clusters
		/// </summary>
		[C1Description("Gets or sets the percentage that each bar cluster occupies.  The percentage applies to the closest clusters")]
		[RefreshProperties(RefreshProperties.Repaint), DefaultValue(50)]
		public int ClusterWidth {
			get { return m_width; }
			set {
				if (clampInteger(ref m_width, value, 0, 100)) {
					NotifyChanges();
				}
			}
		}

		internal override bool IsDefault {
			// Mirrors the field initializers (width 50, no appearance, flags off); BarLineColor
			// and BarLineThickness are not part of this test.
			get { return m_width == 50 && m_overlap == 0 && _appearance == BarAppearanceEnum.Default && !m_multiRow && !m_barLines && !m_mixedStacking; }
		}

		internal BarAppearanceEnum _appearance;
		/// <summary>
		/// Gets or sets the appearance of a bar chart.
		/// </summary>
		[C1Description("Gets or sets the appearance of a bar chart.")]
		[DefaultValue(BarAppearanceEnum.Default)]
		public BarAppearanceEnum Appearance {
			get { return _appearance; }
			set {
				if (_appearance != value) {
					_appearance = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the 3D bar chart is plotted using multiple rows.
		/// </summary>
		[C1Description("Gets or sets whether the 3D bar chart is plotted using multiple rows.")]
		[DefaultValue(false)]
		public bool MultiRow {
			get { return m_multiRow; }
			set {
				if (m_multiRow != value) {
					m_multiRow = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether 2D stacked bar and column charts render lines from common series rectangles from one point to the next.
		/// </summary>
		[C1Description("Gets or sets whether 2D stacked bar and column charts render lines from common series rectangles from one point to the next.")]
		[DefaultValue(false)]
		public bool BarLines {
			get { return m_barLines; }
			set {
				if (m_barLines != value) {
					m_barLines = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the Color used for rendering BarLines indicated by the BarLines property.
		/// </summary>
		[C1Description("Gets or sets the Color used for rendering BarLines indicated by the BarLines property.")]
		[DefaultValue(typeof(Color), "")]
		public Color BarLineColor {
			get { return m_barLineColor; }
			set {
				if (m_barLineColor != value) {
					m_barLineColor = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the thickness in pixels for rendering BarLines indicated by the BarLines property.
		/// </summary>
		[C1Description("Gets or sets the thickness in pixels for rendering BarLines indicated by the BarLines property.")]
		[DefaultValue(1)]
		public int BarLineThickness {
			get { return m_barLineThickness; }
			set {
				// Unlike the clustered settings, thickness is stored as given without any range
				// limit.
				if (m_barLineThickness != value) {
					m_barLineThickness = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether bar charts with mixed positive and negative values display both stacks at each point.  Always True for 3D bars.
		/// </summary>
		[C1Description("Gets or sets whether bar charts with mixed positive and negative values display both stacks at each point.  Always True for 3D bars.")]
		[DefaultValue(false)]
		public bool MixedStacking {
			get { return m_mixedStacking; }
			set {
				if (m_mixedStacking != value) {
					m_mixedStacking = value;
					NotifyChanges();
				}
			}
		}

	}

	/// <summary>
	/// Holds Gantt chart properties.
	/// </summary>
	[TypeConverter(typeof(Gantt.TypeConverter))]
	public class Gantt : c1SpecialData {

		#region TypeConverter

		[EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : c1ChartToStringTypeConverter {
			protected override object ObjFromString(object obj, string str) {
				object obj2 = CreateContextObject(obj, typeof(Gantt));
				return base.ObjFromString(obj2,str);
			}
		}

		#endregion

		private AxisLabelsSourceEnum m_axisLabels;
		private bool m_showSymbols;
		private int m_width = 50;

		/// <summary>
		/// Creates a new object with default configuration.
		/// </summary>
		internal Gantt() { }

		internal Gantt(ChartGroup group) : base(group){ }

		internal override bool isChartType(Chart2DTypeEnum ct) {
			return ct == Chart2DTypeEnum.Gantt;
		}

		/// <summary>
		/// Gets or sets the percentage that each bar occupies.
		/// </summary>
		[C1Description("Gets or sets the percentage that each bar occupies.")]
		[RefreshProperties(RefreshProperties.Repaint), DefaultValue(50)]
		public int Width {
			get { return m_width; }
			set {
				if (clampInteger(ref m_width, value, 0, 100)) {
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the source of x-axis labels for a Gantt chart.
		/// </summary>
		[C1Description("Gets or sets the source of x-axis labels for a Gantt chart.")]
		[RefreshProperties(RefreshProperties.Repaint), DefaultValue(AxisLabelsSourceEnum.SeriesLabels)]
		public AxisLabelsSourceEnum AxisLabelsSource {
			get { return m_axisLabels; }
			set {
				if (value != m_axisLabels) {
					m_axisLabels = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the symbols are shown in a Gantt chart.
		/// </summary>
		[C1Description("Gets or sets whether the symbols are shown in a Gantt chart.")]
		[RefreshProperties(RefreshProperties.Repaint), DefaultValue(false)]
		public bool ShowSymbols {
			get { return m_showSymbols; }
			set {
				if (value != m_showSymbols) {
					m_showSymbols = value;
					NotifyChanges();
				}
			}
		}

		internal override bool IsDefault {
			// AxisLabelsSource is treated as default only when it is SeriesLabels, matching its
			// DefaultValue attribute.
			get { return m_width == 50 && m_axisLabels == AxisLabelsSourceEnum.SeriesLabels && !m_showSymbols; }
		}

	}

	/// <summary>
	/// Holds Hi-Low data.
	/// </summary>
	[TypeConverter(typeof(HiLoData.TypeConverter))]
	public class HiLoData : c1SpecialData {

		#region TypeConverter

		[EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : c1ChartToStringTypeConverter {
			protected override object ObjFromString(object obj, string str) {
				object obj2 = CreateContextObject(obj, typeof(HiLoData));
				return base.ObjFromString(obj2,str);
			}
		}

		#endregion

		private bool m_fullWidth, m_showOpen = true, m_showClose = true;
		private bool m_fillTransparent = true, m_fillFalling = true;

		/// <summary>
		/// Creates a new object with default configuration.
		/// </summary>
		internal HiLoData() { }

		internal HiLoData(ChartGroup group) : base(group){ }

		internal override bool isChartType(Chart2DTypeEnum ct) {
			// Both HiLoOpenClose and Candle charts share this one config.
			return ct == Chart2DTypeEnum.HiLoOpenClose || ct == Chart2DTypeEnum.Candle;
		}

		/// <summary>
		/// Gets or sets whether the opening value is shown in a Hi-Lo-Open-Close chart
		/// </summary>
		[C1Description("Gets or sets whether the opening value is shown in a Hi-Lo-Open-Close chart")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool ShowOpen {
			get { return m_showOpen; }
			set {
				m_showOpen = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets whether the closing value is shown in a Hi-Lo-Open-Close chart
		/// </summary>
		[C1Description("Gets or sets whether the closing value is shown in a Hi-Lo-Open-Close chart")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool ShowClose {
			get { return m_showClose; }
			set {
				m_showClose = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets whether the opening and closing values 
		/// of a Hi-Lo-Open-Close chart are represented by a 
		/// horizontal line on both sides of the Hi-Lo bar
		/// </summary>
		[C1Description("Gets or sets whether the opening and closing values of a Hi-Lo-Open-Close chart are represented by a horizontal line on both sides of the Hi-Lo bar")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool FullWidth {
			get { return m_fullWidth; }
			set {
				m_fullWidth = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets whether open candles are transparent (true) or filled with the series symbol color (false).
		/// </summary>
		[C1Description("Gets or sets whether open candles are transparent (true) or filled with the series symbol color (false).")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool FillTransparent {
			get { return m_fillTransparent; }
			set {
				m_fillTransparent = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets whether filled candles represent falling values (true) or rising values (false)
		/// </summary>
		[C1Description("Gets or sets whether filled candles represent falling values (true) or rising values (false)")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool FillFalling {
			get { return m_fillFalling; }
			set {
				m_fillFalling = value;
				NotifyChanges();
			}
		}

		internal override bool IsDefault {
			// Mirrors the initializers: open, close, transparent fill and falling fill on; full
			// width off.
			get { return m_showOpen && m_showClose && !m_fullWidth && m_fillTransparent && m_fillFalling; }
		}

	}

	/// <summary>
	/// Describes the way the size of a bubble is calculated.
	/// </summary>
	[TypeConverter(typeof(Bubble.TypeConverter))]
	public class Bubble : c1SpecialData {

		#region TypeConverter

		[EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : c1ChartToStringTypeConverter {
			protected override object ObjFromString(object obj, string str) {
				object obj2 = CreateContextObject(obj, typeof(Bubble));
				return base.ObjFromString(obj2,str);
			}
		}

		#endregion

		/// <summary>
		/// Shared upper cap for both bubble sizes; each is independently limited to 0..MaxSize.
		/// </summary>
		static float MaxSize = 10000;

		private BubbleMethodEnum m_encode;
		private float m_minSize = 5;
		private float m_maxSize = 20;

		/// <summary>
		/// Create a new data holder for calculating bubble size.
		/// </summary>
		internal Bubble() {
		}

		internal Bubble(ChartGroup group) : base(group) { }

		internal override bool isChartType(Chart2DTypeEnum ct) {
			return ct == Chart2DTypeEnum.Bubble;
		}

		/// <summary>
		/// Can be negative, because MinimumSize and MaximumSize are clamped separately and never
		/// checked against each other: minimum 30 with maximum 20 gives -10.
		/// </summary>
		internal float _bubSizeDiff { get { return m_maxSize-m_minSize;}}

		/// <summary>
		/// Gets or sets the method used for calculating bubble 
		/// size in a bubble chart.
		/// </summary>
		[C1Description("Gets or sets the method used for calculating bubble size in a bubble chart.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public BubbleMethodEnum EncodingMethod {
			get { return m_encode; }
			set { m_encode = value; NotifyChanges();}
		}

		/// <summary>
		/// Gets or sets the minimum bubble size in a bubble chart
		/// </summary>
		[C1Description("Gets or sets the minimum bubble size in a bubble chart")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public float MinimumSize {
			get { return m_minSize; }
			set {
				// Stored first and clamped in place to 0..MaxSize; NotifyChanges runs even when
				// the value did not change.
				m_minSize = value;
				if(m_minSize < 0)
					m_minSize = 0;
				else if(m_minSize > MaxSize)
					m_minSize = MaxSize;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the maximum bubble size in a bubble chart
		/// </summary>
		[C1Description("Gets or sets the maximum bubble size in a bubble chart")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public float MaximumSize {
			get { return m_maxSize; }
			set {
				m_maxSize = value;
				if(m_maxSize < 0)
					m_maxSize = 0;
				else if(m_maxSize > MaxSize)
					m_maxSize = MaxSize;
				NotifyChanges();
			}
		}

		internal override bool IsDefault {
			// Compares against the initial sizes 5 and 20 and the enum's zero value.
			get { return m_encode == default(BubbleMethodEnum) && m_minSize == 5 && m_maxSize == 20; }
		}

	}

	/// <summary>
	/// Base class for specialized Config subclasses which support drawing on a circular X coordinate system.
	/// This includes Polar and Radar charts.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Circular : c1SpecialData {

		const double toRadians = (double)(Math.PI/180.0);
		const double toDegrees = (double)(180.0/Math.PI);

		private double m_start;
		private bool m_degrees = true;

		internal Circular() {		}

		internal Circular(ChartGroup group) : base(group) { }

		internal override bool isChartType(Chart2DTypeEnum ct) {
			return ct == Chart2DTypeEnum.Polar || ct == Chart2DTypeEnum.Radar;
		}

		internal virtual double _circularMax {
			// One full turn in the active unit: 360 in degrees, 2π in radians.
			get { return m_degrees ? 360.0 : 2.0 * Math.PI; }
		}

		internal virtual double _circularMin { get { return 0.0; } }

		/// <summary>
		/// These helpers interpret their argument in the current Degrees unit and convert only when
		/// the units differ; _radiansFromDegrees and _degreesFromRadians always convert.
		/// </summary>
		internal double _toDegrees(double val) { if(!m_degrees) val*=toDegrees; return val; }
		internal double _toRadians(double val) { if(m_degrees) val *= toRadians; return val; }
		internal double _fromDegrees(double val) { if(m_degrees) return val; else return _radiansFromDegrees(val); }
		internal double _fromRadians(double val) { if(m_degrees) return _degreesFromRadians(val); else return val; }
		internal double _radiansFromDegrees(double degrees) { return degrees*toRadians; }
		internal double _degreesFromRadians(double radians) { return radians*toDegrees; }

		/// <summary>
		/// Gets the current Start setting in degrees regardless of the value of Degrees.
		/// </summary>
		/// <returns>The Start value in degrees.</returns>
		public double GetStartDegrees() { return _toDegrees(m_start); }
		/// <summary>
		/// Sets the Start value regardless of the Degrees property.
		/// </summary>
		/// <param name="value">The new value.</param>
		public void SetStartDegrees(double value) { m_start = _fromDegrees(value); }
		/// <summary>
		/// Gets the current Start setting in radians regardless of the value of Degrees.
		/// </summary>
		/// <returns>The Start value in radians.</returns>
		public double GetStartRadians() { return _toRadians(m_start);}
		/// <summary>
		/// Sets the Start value regardless of the Degrees property.
		/// </summary>
		/// <param name="value">The new value.</param>
		public void SetStartRadians(double value) { m_start = _fromRadians(value); }


		/// <summary>
		/// Gets or sets the starting angle of Polar and Radar charts.  The angle is measured in degrees if the Degrees property is true, radians otherwise
		/// </summary>
		[C1Description("Gets or sets the starting angle of Polar and Radar charts.  The angle is measured in degrees if the Degrees property is true, radians otherwise")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double Start {
			get { return m_start; }
			set {
				// Same wrap as Pie.Start but against _circularMax, so the range follows the
				// Degrees setting: with degrees 400.0 becomes 40.0, with radians 7.0 becomes about
				// 0.717 (7 minus 2π). Negative values become 0.
				if (clampDouble(ref m_start, value, 0.0, value%_circularMax)) {
					NotifyChanges();
				}
			}
		}


		/// <summary>
		/// Gets or sets whether the X data values and Start value reflect angles in degrees (true) or radians (false) for Polar charts and Radar
		/// </summary>
		[C1Description("Gets or sets whether the X data values and Start value reflect angles in degrees (true) or radians (false) for Polar charts and Radar")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Degrees {
			get { return m_degrees; }
			set {
				if(value != m_degrees) {
					// The stored Start is converted into the new unit before the flag flips, so
					// the angle it describes stays the same: 90 degrees becomes about 1.5708
					// radians. The test reads m_degrees before assignment, which is why the
					// conversion precedes it.
					if(m_degrees) m_start*=toRadians;
					else m_start*=toDegrees;
					m_degrees = value;
					NotifyChanges();
				}
			}
		}

		internal override bool IsDefault {
			// Start is compared exactly to 0, so after a round-trip of unit changes a tiny residue
			// makes it non-default.
			get { return m_degrees && m_start == 0; }
		}

	}

	/// <summary>
	/// Contains Polar chart config, mostly that inherits from Circular.  Also holds the pi ratio annotation flag.
	/// </summary>
	[TypeConverter(typeof(Polar.TypeConverter))]
	public class Polar : Circular {

		#region TypeConverter

		[EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : c1ChartToStringTypeConverter {
			protected override object ObjFromString(object obj, string str) {
				object obj2 = CreateContextObject(obj, typeof(Polar));
				return base.ObjFromString(obj2,str);
			}
		}

		#endregion

		bool m_piRatio = true;

		internal Polar() { }

		internal Polar(ChartGroup group) : base(group) { }

		/// <summary>
		/// Narrows the Circular rule so a Polar config notifies only for Polar charts, not Radar.
		/// </summary>
		internal override bool isChartType(Chart2DTypeEnum ct) {
			return ct == Chart2DTypeEnum.Polar;
		}

		/// <summary>
		/// Gets or sets whether polar charts measured in radians should be 
		/// annotated with Pi rations.
		/// </summary>
		[C1Description("Gets or sets whether polar charts measured in radians should be annotated with Pi rations.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool PiRatioAnnotations {
			get { return m_piRatio; }
			set {
				m_piRatio = value;
				NotifyChanges();
			}
		}

		internal override bool IsDefault {
			// Also requires PiRatioAnnotations to keep its initial true.
			get { return base.IsDefault && m_piRatio; }
		}

	}

	/// <summary>
	/// Contains Radar chart specific attributes.
	/// </summary>
	[TypeConverter(typeof(Radar.TypeConverter))]
	public class Radar : Circular {

		#region TypeConverter

		[EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : c1ChartToStringTypeConverter {
			protected override object ObjFromString(object obj, string str) {
				object obj2 = CreateContextObject(obj, typeof(Radar));
				return base.ObjFromString(obj2,str);
			}
		}
		#endregion

		bool m_filled = false, m_flatGridlines = false;

		internal Radar() { }

		internal Radar(ChartGroup group) : base(group) { }

		internal override bool isChartType(Chart2DTypeEnum ct) {
			return ct == Chart2DTypeEnum.Radar;
		}


		/// <summary>
		/// Gets or sets whether Radar charts should be filled.
		/// </summary>
		[C1Description("Gets or sets whether Radar charts should be filled.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Filled {
			get { return m_filled; }
			set {
				m_filled = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets whether Radar charts should use flat Y coordinate gridlines.  By default, Y coordinate gridlines are circular.
		/// </summary>
		[C1Description("Gets or sets whether Radar charts should use flat Y coordinate gridlines. By default, Y coordinate gridlines are circular.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool FlatGridLines {
			get { return m_flatGridlines; }
			set {
				m_flatGridlines = value;
				NotifyChanges();
			}
		}

		internal override bool IsDefault {
			get { return base.IsDefault && !m_filled && !m_flatGridlines; }
		}
	}	
	
	class ChartGroupTypeConverter : c1ChartTypeConverter {
		/// <summary>
		/// Names of ChartGroup properties that each hold one chart type's config; they must match
		/// GetChartTypeProperty and the property names on ChartGroup.
		/// </summary>
		static string[] ChartTypeProperties = new String[] {"Bar", "Bubble", "HiLoData", "Pie", "Polar", "Radar", "Gantt", "Histogram"};

		bool IsChartTypeProperty(string name) {
			foreach(string prop in ChartTypeProperties)
				if(prop.Equals(name))
					return true;
			return false;
		}
		/// <summary>
		/// Maps a chart type to the config property designers should show; types with no config
		/// return an empty string, which matches no property name, hiding all of them.
		/// </summary>
		string GetChartTypeProperty(Chart2DTypeEnum ct) {
			switch(ct) {
				case Chart2DTypeEnum.Bar: return "Bar";
				case Chart2DTypeEnum.Gantt: return "Gantt";
				case Chart2DTypeEnum.Bubble: return "Bubble";
				case Chart2DTypeEnum.Candle: return "HiLoData";
				case Chart2DTypeEnum.HiLoOpenClose: return "HiLoData";
				case Chart2DTypeEnum.Histogram: return "Histogram";
				case Chart2DTypeEnum.Pie: return "Pie";
				case Chart2DTypeEnum.Polar: return "Polar";
				case Chart2DTypeEnum.Radar: return "Radar";
				default: return String.Empty;
			}
		}
		/// <summary>
		/// Filters only when a designer asks for browsable properties: Is100Percent appears only
		/// for stacked groups, and among the config properties only the active type's is kept; all
		/// others pass through.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attrs) {
			if(context != null && attrs != null) {
				bool browsable = false;
				foreach(Attribute a in attrs) {
					if(a is BrowsableAttribute && ((BrowsableAttribute)a).Browsable) {
						browsable = true;
						break;
					}
				}
				if(browsable) {
					ChartGroup group = null;
					if(value is ChartGroup) {
						group = (ChartGroup)value;
						if(group != null) {
							string chartTypePropName = GetChartTypeProperty(group.ChartType);
							PropertyDescriptorCollection propDescCollection = new PropertyDescriptorCollection(null);
							foreach(PropertyDescriptor pd in TypeDescriptor.GetProperties(value, attrs)) {
								if(pd.Name == "Is100Percent") {
									if(group._isStacked)
										propDescCollection.Add(pd);
								}
								else if(pd.Name.Equals(chartTypePropName) || !IsChartTypeProperty(pd.Name)) {
									propDescCollection.Add(pd);
								}
							}
							return propDescCollection;
						}
					}
				}
			}
			// Any other request, or a value that is not a ChartGroup, gets the unfiltered list.
			return base.GetProperties(context, value, attrs);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
			return true;
		}
	}
	/// <summary>
	/// Holds Normal Curve properties for the chart auto histogram.
	/// </summary>
	[Browsable(true)]
	[TypeConverter(typeof(c1ChartTypeConverter))]
	[EditorBrowsable(EditorBrowsableState.Always)]
	public class NormalCurve : iNotifyChanges {

		internal Histogram _histo;
		internal bool _visible = false;
		internal ChartLineStyle _lineStyle;
		internal FillStyle _fillStyle;
		internal bool _foreground = false;
		/// <summary>
		/// Line starts black with m_colorModified cleared so the default color is not treated as
		/// user-set; fill starts transparent. ShouldSerializeLineStyle and ShouldSerializeFillStyle
		/// test against exactly these values.
		/// </summary>
		void _init() {
			_lineStyle = new ChartLineStyle(this);
			_lineStyle.m_color = Color.Black;
			_lineStyle.m_colorModified = false;
			_lineStyle.m_limitedProps = true;
			_fillStyle = new FillStyle(this);
			_fillStyle.Color1 = Color.Transparent;
		}
		internal bool _useAntiAlias = true;
		NormalCurve() {
			_init();
		}
		internal NormalCurve(Histogram hg) {
			_histo = hg;
			_init();
		}

		internal bool IsDefault() {
			// All five parts must be default; the checks mirror _init and the field initializers.
			return !ShouldSerializeLineStyle() && !ShouldSerializeFillStyle() && !_foreground && _useAntiAlias && !_visible;
		}
		/// <summary>
		/// Gets or sets whether the Normal (Gaussian) curve is displayed on top of the 
		/// chart data display.
		/// </summary>
		[C1Description("Gets or sets whether the Normal (Gaussian) curve is displayed on top of the chart data display.")]
		[XmlAttribute]
		[DefaultValue(false)]
		public bool ForegroundDisplay {
			get { return _foreground; }
			set {
				_foreground = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets of sets the ChartLineStyle object for the Normal curve.
		/// </summary>
		[C1Description("Gets of sets the ChartLineStyle object for the Normal curve.")]
		public ChartLineStyle LineStyle {
			get { return _lineStyle; }
			set {
				_lineStyle = value;
				// An assigned line style is re-bound to this curve and limited in the same way as
				// the initial one, so its changes still reach the histogram.
				_lineStyle.m_limitedProps = true;
				_lineStyle.setNotifyChanges(this);
				NotifyChanges();
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeLineStyle() {
			// Serialized when color, thickness or pattern differs from black, 1 and solid.
			return _lineStyle.m_color != Color.Black ||
				_lineStyle.m_thickness != 1 || _lineStyle.m_pattern != LinePatternEnum.Solid;
		}
		public FillStyle FillStyle {
			get { return _fillStyle; }
			set {
				_fillStyle = value;
				_fillStyle._parent = this;
				NotifyChanges();
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFillStyle() {
			// Fill counts as default when everything but Color1 is default and Color1 is
			// transparent.
			return _fillStyle != null && (!_fillStyle.IsDefaultExcludingColor1 || _fillStyle.Color1 != Color.Transparent);
		}

		/// <summary>
		/// Gets or sets whether the Normal curve is drawn using anti-aliasing.
		/// </summary>
		[C1Description("Gets or sets whether the Normal curve is drawn using anti-aliasing.")]
		[XmlAttribute]
		[DefaultValue(true)]
		public bool UseAntiAlias {
			get { return _useAntiAlias; }
			set {
				_useAntiAlias = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or sets whether the Normal curve is drawn.
		/// </summary>
		[C1Description("Gets or sets whether the Normal curve is drawn.")]
		[DefaultValue(false)]
		[XmlAttribute]
		public bool Visible {
			get { return _visible; }
			set {
				_visible = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Explicit notification of changes so that this object can notify its histogram.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges() {
			// A curve without a histogram only stores changes.
			if(_histo != null) {
				_histo.NotifyChanges();
			}
		}
	}

	/// <summary>
	/// Holds Histogram chart properties.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class Histogram : c1SpecialData {

		void _init() {
			_normalCurve = new NormalCurve(this);
		}
		internal Histogram() {
			_init();
		}

		internal Histogram(ChartGroup group) : base(group) { 
			_init();
		}

		internal override bool isChartType(Chart2DTypeEnum ct) {
			return ct == Chart2DTypeEnum.Histogram;
		}

		internal override bool IsDefault {
			get {
				// -1.0 is the initial interval and counts as the default.
				return !_normalized &&
					_normalizationInterval == -1.0 && _normalCurve.IsDefault();
			}
		}

		bool _normalized = false;
		/// <summary>
		/// Gets or sets whether each histogram series interval is normalized.
		/// </summary>
		[DefaultValue(false), RefreshProperties(RefreshProperties.All)]
		[C1Description("Gets or sets whether each histogram series interval is normalized.")]
		[XmlAttribute]
		public bool Normalized {
			get { return _normalized; }
			set {
				// Changing normalization discards the group's computed histogram data before
				// redrawing, so bins are rebuilt with the new setting.
				_normalized = value;
				if(m_group != null) {
					m_group.ClearHistogramData();
				}
				NotifyChanges();
			}
		}
		double _normalizationInterval = -1.0;
		/// <summary>
		/// Gets or sets the normalization interval width.
		/// </summary>
		[DefaultValue(-1.0), RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the normalization interval width.")]
		[XmlAttribute]
		public double NormalizationInterval {
			get { return _normalizationInterval; }
			set {
				_normalizationInterval = value;
				// The interval only matters while Normalized is set; otherwise the value is stored
				// without clearing data or notifying.
				if(_normalized) {
					if(m_group != null) {
						m_group.ClearHistogramData();
					}
					NotifyChanges();
				}
			}
		}
		internal NormalCurve _normalCurve;
		/// <summary>
		/// Gets an object describing a Gaussian normal curve display.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets an object describing a Gaussian normal curve display.")]
		public NormalCurve NormalDisplay {
			get { return _normalCurve; }
			set {
				// The assigned curve is re-owned by this histogram so its notifications reach this
				// group.
				_normalCurve = value;
				_normalCurve._histo = this;
				NotifyChanges();
			}
		}
	}
}
