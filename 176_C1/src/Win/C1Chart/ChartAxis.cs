/*
 * Models one axis (X, Y or Y2) of a chart area. It works out the axis range and tick spacing from
 * the plotted data, places the axis around the plot, and paints the axis line, ticks, grid lines,
 * annotations, value-label markers and an attached scroll bar. calculateParameters fills m_min,
 * m_max, m_major and m_minor. It reads data extremes from a per-area axisCache that getDataExtreme
 * builds when none exists and all three axes share. AutoPosition sizes the axis rectangle and
 * recalculates with a real Graphics so label sizes can be measured; Draw then runs
 * DrawCartesianAxis or DrawCircularAxis, both mapping values to pixels through Scaling and
 * Translation. Setters that change the range recalculate and call NotifyChanges, which forwards to
 * the owning ChartArea, and moveable value labels hook the chart's mouse events so they can be
 * dragged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using C1.Util;
using C1.Util.Localization;
using BaseCompassEnum = C1.Win.C1ChartBase.CompassEnum;


namespace C1.Win.C1Chart
{
	/// <summary>
	/// Implements iNotifyChanges so the grid styles, registered through setNotifyChanges(this), can
	/// report edits back through NotifyChanges. Location, size, compass and style handling come
	/// from baseChartRect.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	internal class ChartAxis : baseChartRect, iNotifyChanges
	{
		/// <summary>
		/// Picks the default compass, region code and name in the main constructor, and decides
		/// which cached extremes getDataExtreme returns.
		/// </summary>
		protected AxisIdEnum m_axisId;
		/// <summary>
		/// In cartesian mode this is the painted axis-line strip built in DrawCartesianAxis. In
		/// circular mode it is the square around the polar or radar circle, which
		/// AutoPositionCircularAxis copies into AxisY.
		/// </summary>
		protected Rectangle m_axisRect = Rectangle.Empty;
		/// <summary>
		/// Axis line thickness in pixels. 0 hides the line, and tick and grid sizing treat values
		/// of 0 or below as 1.
		/// </summary>
		protected int m_thickness = 2;
		protected bool m_reversed = false;
		/// <summary>
		/// Three-state flag read by OnTop: 0 means "derive from chart type", a positive value
		/// forces the axes on top and a negative value forces them behind.
		/// </summary>
		protected int m_onTop;
		/// <summary>
		/// When set, cartesian positions go through MathLogWithBase and auto bounds snap to whole
		/// powers of m_logbase.
		/// </summary>
		protected bool m_log = false;
		protected bool m_nooverlap = false;
		/// <summary>
		/// Each auto flag lets calculateParameters overwrite the matching value. Explicit setters
		/// such as Max, Min, UnitMajor and UnitMinor clear them once the axis has an owner.
		/// </summary>
		protected bool m_autoMax = true;
		protected bool m_autoMin = true;
		protected bool m_autoMajor = true;
		protected bool m_autoMinor = true;
		/// <summary>
		/// Stays true until Compass is assigned. While true, AutoPosition and
		/// ReAutoPositionUsingAWidth reassign the default side for the axis id and inversion.
		/// </summary>
		protected bool m_defCompass = true;
		/// <summary>
		/// Raw data extremes refreshed on each calculate pass from the shared cache. A maximum of
		/// double.MinValue is how AutoPosition detects that no group feeds this axis.
		/// </summary>
		protected double m_dataMax;
		protected double m_dataMin;
		/// <summary>
		/// Displayed range. Auto passes round these outward to nice values, and the Max and Min
		/// setters keep m_min below m_max.
		/// </summary>
		protected double m_max;
		protected double m_min;
		/// <summary>
		/// MathLogWithBase and MathPowWithBase fall back to natural logs when this is 1 or less, or
		/// equals Math.E.
		/// </summary>
		protected double m_logbase = 10.0;
		protected double m_major;
		protected double m_minor;
		/// <summary>
		/// Requested gauge interval count, 0 to 50. getGaugeValues turns it into a real spacing
		/// that divides the major/minor ratio.
		/// </summary>
		protected int m_tickGauge;
		protected TickMarksEnum m_tickMajor = TickMarksEnum.Outside;
		protected TickMarksEnum m_tickMinor = TickMarksEnum.Outside;
		protected TickLabelsEnum m_tickLabels = TickLabelsEnum.NextToAxis;
		protected ChartGridStyle m_gridMajor;
		protected ChartGridStyle m_gridMinor;
		protected AnnotationMethodEnum m_annoMethod;
		/// <summary>
		/// Formats and measures annotation strings. fromOther shares this object with the source
		/// axis.
		/// </summary>
		protected baseChartAnnotation m_anno = new baseChartAnnotation();
		protected ValueLabelsCollection m_valueLabels;

		/// <summary>
		/// Value of the first major tick. NaN means not yet known; getSpacedValues uses it to align
		/// minor ticks with majors, and calculateParameters resets it on each pass.
		/// </summary>
		protected double m_firstTick = double.NaN;
		/// <summary>
		/// m_prec is the precision NicePrecision derives from the range and drives PrecCeil and
		/// PrecFloor rounding. m_tprec is the precision passed to tick generation;
		/// calculateParameters raises it when a unit is explicit.
		/// </summary>
		protected int m_prec = 1, m_tprec = 1;
		protected int m_tickfactorMajor = 1;
		protected int m_tickfactorMinor = 1;
		private string m_name;
		/// <summary>
		/// Number of major ticks from the last draw. The radar X axis derives UnitMajor and
		/// UnitMinor from it, and radar spokes and flat grid polygons use it too.
		/// </summary>
		private int m_majorCount;
		protected bool m_isShowing = true;
		/// <summary>
		/// When auto, Origin reports the appropriate end of the other axis; when explicit, m_origin
		/// is used and the axis is drawn across the plot at that value.
		/// </summary>
		private bool m_autoOrigin = true;
		private double m_origin;
		/// <summary>
		/// Font created for pi-ratio annotations in AutoPositionCircularAxis. It is disposed and
		/// rebuilt when the style font size changes, and disposed when pi ratios are switched off.
		/// </summary>
		private Font m_symFont;
		/// <summary>
		/// Set by Adjust3DPosition when the axis sits on the back face of a 3D plot. Translation,
		/// tick positions and drag math then shift by the 3D depth.
		/// </summary>
		private bool isOnBackPlane;
		/// <summary>
		/// Position and size saved before Adjust3DPosition shrinks the axis. Draw restores them
		/// while painting the title if the title no longer fits.
		/// </summary>
		private Point m_loc2d;
		private Size m_size2d;
		/// <summary>
		/// Largest value-label marker size within range, computed during layout.
		/// getAnnoTextRectData pushes annotations outward by it so text clears the markers.
		/// </summary>
		private int markerSize;
		/// <summary>
		/// Axis size recorded during layout when an explicit origin is used. Draw restores m_size
		/// from it before moving the axis to the origin line.
		/// </summary>
		private Size m_fullSize = Size.Empty;
		/// <summary>
		/// m_size as it was before AutoPositionCartesianAxis adds tick and label space, taken as
		/// the title's room. Scroll bar placement and the 3D title check use it.
		/// </summary>
		private Size m_textSize = Size.Empty;
		/// <summary>
		/// Annotation extents from getMaxExtents. GetExtendedRectangle merges them with the axis
		/// rectangle for hit testing.
		/// </summary>
		private Rectangle ext = Rectangle.Empty;
		/// <summary>
		/// Value label being dragged. It is non-null only between a MouseDown that hits a moveable
		/// label and the matching MouseUp.
		/// </summary>
		private ValueLabel activeVL;
		/// <summary>
		/// Last pixel coordinate drawn during a drag. MouseMove returns early when the cursor has
		/// not moved along the axis.
		/// </summary>
		private int _prevVal;


		#region majorminor related stuff
		const int majorSizeFactor = 3; // ratio of marked text size to major tick mark length 
		const int minorSizeFactor = 2; // ratio of marked text size to minor tick mark length 
		const float annospace = 1.0f; // annotation spacing 
		/// <summary>
		/// Pi-ratio annotations count in eighths of pi: DrawCircularAxis turns a radian tick into a
		/// count of eighths, and DrawCircularAxisAnnotation turns it back and reduces the fraction.
		/// </summary>
		const int ratioDenominator = 8;

		#endregion

		/// <summary>
		/// Used by the owner-less constructors. These set only visibility and an unowned
		/// ValueLabelsCollection, so the grid styles and m_sb stay null until other code assigns
		/// them.
		/// </summary>
		internal void	init() 
		{
			m_visible = true;
			m_valueLabels = new ValueLabelsCollection();
		}

		/// <summary>
		/// True when any of the area's three axes shows a scroll bar. getMaxExtents then pins the
		/// along-axis annotation extent to the axis rectangle so layouts stay fixed while
		/// scrolling.
		/// </summary>
		private bool isFixedBorder 
		{
			get
			{
				return _area.AxisX.ScrollBar.IsVisible || _area.AxisY.ScrollBar.IsVisible || _area.AxisY2.ScrollBar.IsVisible;
			}
		}

		internal ChartAxis() 
		{
			init();
		}

		internal ChartAxis(AxisIdEnum axisId)
		{
			m_axisId = axisId;
			init();
		}

		/// <summary>
		/// Applies per-axis defaults: X is unrotated, centred and at South; Y is rotated 270 and at
		/// West; Y2 is rotated 90 and at East. It also creates the grid styles, value labels and a
		/// scroll bar. m_sb.Parent is null if no owner is known yet; DrawScrollBar sets it again
		/// before each draw.
		/// </summary>
		public ChartAxis(baseChartStyle c1Style, ChartArea chartarea, AxisIdEnum axisId) : base(c1Style, chartarea)
		{
			// Axes draw no frame of their own; only the title and line are painted.
			m_ChartStyle.Border.BorderStyle = BorderStyleEnum.None;
			m_axisId = axisId;
			switch (axisId)
			{
				case AxisIdEnum.X:
					m_ChartStyle.Rotation = C1.Util.Styles.RotationEnum.Rotate0;
					m_ChartStyle.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Center;
					m_ChartStyle.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Bottom;
					m_compass = BaseCompassEnum.South;
					m_regionCode = (int)RegionCodeEnum.AxisBottom;
					m_name = "X";
					break;
				case AxisIdEnum.Y:
					m_ChartStyle.Rotation = C1.Util.Styles.RotationEnum.Rotate270;
					m_ChartStyle.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near;
					m_ChartStyle.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Center; 
					m_compass = BaseCompassEnum.West;
					m_regionCode = (int)RegionCodeEnum.AxisLeft;
					m_name = "Y";
					break;
				case AxisIdEnum.Y2:
					m_ChartStyle.Rotation = C1.Util.Styles.RotationEnum.Rotate90;
					m_ChartStyle.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Far;
					m_ChartStyle.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Center; 
					m_compass = BaseCompassEnum.East;
					m_regionCode = (int)RegionCodeEnum.AxisRight;
					m_name = "Y2";
					break;
			}			
			m_gridMajor = new ChartGridStyle(this);
			m_gridMinor = new ChartGridStyle(this);
			m_valueLabels = new ValueLabelsCollection(this);
			m_visible = true;
			m_sb = new AxisScrollBar();
			m_sb.Parent = _chart;
			m_sb.Axis = this;
		}

		/// <summary>
		/// Without an owner there is nothing to refresh, so the call is dropped.
		/// </summary>
		public override void NotifyChanges() 
		{
			if (_area != null) 
				_area.NotifyChanges();
		}

		/// <summary>
		/// Copies every axis setting from another axis. The grid styles and scroll bar are taken as
		/// the other axis's objects, not duplicated, and are re-pointed at this axis so their
		/// change notices and scrolling reach this instance.
		/// </summary>
		internal void fromOther(ChartAxis other) 
		{
			base.fromOther(other);
			m_axisRect = other.m_axisRect;
			m_thickness = other.m_thickness;
			m_reversed = other.m_reversed;
			m_onTop = other.m_onTop;
			m_autoMax = other.m_autoMax;
			m_autoMin = other.m_autoMin;
			m_autoMajor = other.m_autoMajor;
			m_autoMinor = other.m_autoMinor;
			m_defCompass = other.m_defCompass;
			m_tickMajor = other.m_tickMajor;
			m_tickMinor = other.m_tickMinor;
			m_tickLabels = other.m_tickLabels;
			m_anno = other.m_anno;
			m_dataMax = other.m_dataMax;
			m_dataMin = other.m_dataMin;
			m_max = other.m_max;
			m_min = other.m_min;
			m_major = other.m_major;
			m_minor = other.m_minor;
			m_firstTick = other.m_firstTick;
			m_prec = other.m_prec;
			m_tprec = other.m_tprec;
			m_tickfactorMajor = other.m_tickfactorMajor;
			m_tickfactorMinor = other.m_tickfactorMinor;
			m_tickGauge = other.m_tickGauge;
			m_isShowing = other.m_isShowing;
			if (other.m_gridMajor != null) 
			{
				m_gridMajor = other.m_gridMajor;
				m_gridMajor.setNotifyChanges(this);
			}
			if (other.m_gridMinor != null) 
			{
				m_gridMinor = other.m_gridMinor;
				m_gridMinor.setNotifyChanges(this);
			}
			m_symFont = other.m_symFont;
			m_valueLabels.fromOther(other.m_valueLabels);

			m_annoMethod = other.m_annoMethod;
			m_log = other.m_log;
			m_logbase = other.m_logbase;
			m_autoOrigin = other.m_autoOrigin;
			m_origin = other.m_origin;
			m_nooverlap = other.m_nooverlap;
			// A scroll bar taken from the other axis is rebound here and resynchronised with
			// UpdateAxis. Without one, this axis's own scroll bar is reset.
			if (other.m_sb != null)
			{
				m_sb = other.m_sb;
				m_sb.Axis = this;
				m_sb.UpdateAxis();
			}
			else
				m_sb.Reset();

			// Setting the count to 0 first makes NumLiveLabels unhook any mouse handlers.
			// Assigning the real count then hooks them exactly once when at least one label is
			// moveable.
			NumLiveLabels = 0;
			int num = 0;
			foreach (ValueLabel vl in ValueLabels)
				if (vl.Moveable)
					num++;
			NumLiveLabels = num;
		}

		#region internal properties

		/// <summary>
		/// The owner cast to ChartArea. It is null for owner-less axes, so most helpers below need
		/// an owner.
		/// </summary>
		private ChartArea _area
		{
			get
			{
				return (ChartArea)m_owner;
			}
		}

		internal C1Chart _chart 
		{
			get
			{
				return _area == null ? null : _area._chart;
			}
		}

		/// <summary>
		/// Null when the axis has no area or the area has no chart. Callers such as _isPolar index
		/// it without a check, so they need an owned axis.
		/// </summary>
		private ChartGroups _groups 
		{
			get
			{
				return (_area == null || _chart == null) ? null : _chart.ChartGroups;
			}
		}

		/// <summary>
		/// Polar and radar modes are decided only by the chart type of the Unified group.
		/// </summary>
		internal bool _isPolar
		{
			get
			{
				return _groups[(int)GroupIdEnum.Unified].ChartType == Chart2DTypeEnum.Polar;
			}
		}

		internal bool _isRadar
		{
			get
			{
				return _groups[(int)GroupIdEnum.Unified].ChartType == Chart2DTypeEnum.Radar;
			}
		}

		internal bool _isCircular
		{
			get
			{
				return (_isPolar || _isRadar);
			}
		}

		internal bool _isCartesian
		{
			get
			{
				return !_isCircular;
			}
		}

		internal AxisIdEnum _axisId
		{
			get
			{
				return m_axisId;
			}
		}

		internal bool _isAxisX
		{
			get
			{
				return m_axisId == AxisIdEnum.X;
			}
		}

		internal bool _isAxisY
		{
			get
			{
				return m_axisId == AxisIdEnum.Y;
			}
		}

		internal bool _isAxisY2
		{
			get
			{
				return m_axisId == AxisIdEnum.Y2;
			}
		}

		/// <summary>
		/// In an inverted area X runs vertically and Y and Y2 run horizontally; compass defaults
		/// follow this flag.
		/// </summary>
		internal bool _isInverted
		{
			get
			{
				return _area.Inverted;
			}
		}

		internal ChartGroup _circularGroup
		{
			get
			{
				return _groups[(int)GroupIdEnum.Unified];
			}
		}

		/// <summary>
		/// The polar or radar settings of the Unified group, or null for cartesian charts.
		/// _circularStart, _circularDegrees and _circularMax dereference it, so they are valid only
		/// in circular mode.
		/// </summary>
		internal Circular _circular
		{
			get
			{
				Circular circ = null;
				if (_isPolar)
				{
					circ = _circularGroup.Polar;
				}
				else if (_isRadar)
				{
					circ = _circularGroup.Radar;
				}
				return circ;
			}
		}

		internal double _circularStart
		{
			get
			{
				return _circular.Start;
			}
		}

		internal bool _circularDegrees
		{
			get
			{
				return _circular.Degrees;
			}
		}

		internal double _circularMax
		{
			get
			{
				return _circular._circularMax;
			}
		}

		/// <summary>
		/// Reads or writes _height when the area is inverted and _width otherwise.
		/// </summary>
		internal int _awidth
		{
			get
			{
				if (_isInverted)
				{
					return _height;
				}
				else
				{
					return _width;
				}
			}
			set
			{
				if (_isInverted)
				{
					_height = value;
				}
				else
				{
					_width = value;
				}
			}
		}

		/// <summary>
		/// True when any group is an Area chart, or the unified radar group is filled. OnTop uses
		/// it as the default, so axes are not hidden under filled series.
		/// </summary>
		internal bool _isFilled
		{
			get
			{
				return _groups._hasType(Chart2DTypeEnum.Area) || (_groups._hasType(Chart2DTypeEnum.Radar) && _groups[(int)GroupIdEnum.Unified].Radar.Filled);
			}
		}
		#endregion

		#region internal methods

		/// <summary>
		/// Attaches the axis and recomputes the range at once with no Graphics. calculateMajorMinor
		/// then creates a temporary one, or falls back to a single major interval spanning the
		/// range.
		/// </summary>
		internal void _setOwner(ChartArea area)
		{
			setOwner(area);
			calculateParameters(null);
		}

		internal C1.Util.Styles.RotationEnum _rotation 
		{
			get
			{
				return m_ChartStyle.Rotation;
			}
			set
			{
				m_ChartStyle.Rotation = value;
			}
		}

		/// <summary>
		/// Widens hit testing: when the base finds no region, a point inside a visible, anchored
		/// scroll bar still reports this axis's region code.
		/// </summary>
		internal override int getRegionCode(int XCoord, int YCoord)
		{
			int region = base.getRegionCode(XCoord, YCoord);
			if (region == 0 && m_sb != null && m_sb.Visible && m_sb.Anchored)
			{
				Rectangle r = ((IRectangleMapProvider)m_sb).GetRect(-1);
				if (r != Rectangle.Empty && r.Contains(XCoord, YCoord))
					region = m_regionCode;
			}
			return region;
		}

		#endregion

		#region private utilities

		//>in the case of bars and radar charts the axis returned by this method will not be the same for both Y and Y2
		internal ChartAxis _oppositeAxis
		{
			// Y and Y2 map to AxisX. X maps to AxisY, unless the first group has no series and the
			// second has some, in which case it maps to AxisY2. Origin placement, High/Low label
			// placement and scroll-bar anchoring read bounds from this axis.
			get
			{
				if (_isAxisX) // it is the x axis
				{
					if (_groups[(int)GroupIdEnum.First].ChartData.SeriesList.Count == 0 && _groups[(int)GroupIdEnum.Second].ChartData.SeriesList.Count > 0)
						return _area.AxisY2; // the primary group contains no series so there is no point in looking to it for Y values
					else
						return _area.AxisY;
				}
				else
					return _area.AxisX;
			}

		}
		#endregion

		#region logarthmic utilities

		/// <summary>
		/// Example: base 10 and x = 1000 give 3. A base of 0.5 or 1 gives ln(x) instead.
		/// </summary>
		internal double MathLogWithBase(double x)
		{
			if (!(m_logbase <= 1.0) && m_logbase != Math.E)
				return Math.Log(x, m_logbase);
			else
				return Math.Log(x);
		}

		/// <summary>
		/// Inverse of MathLogWithBase: base 10 and exponent 3 give 1000, while bases of 1 or less
		/// give e^exponent.
		/// </summary>
		internal double MathPowWithBase(double exponent)
		{
			if (!(m_logbase <= 1.0) && m_logbase != Math.E)
				return Math.Pow(m_logbase, exponent);
			else
				return Math.Exp(exponent);
		}
		/// <summary>
		/// Effective base for multiplying and dividing bounds: m_logbase when above 1, otherwise e.
		/// </summary>
		internal double LogBaseInternal
		{
			get
			{
				return m_logbase > 1 ? m_logbase : Math.E;
			}
		}
		#endregion
	
		#region public properties
		/// <summary>
		/// Gets or sets the logarithmic base.  
		/// </summary>
		/// <remarks>
		/// Has meaning only when the <see cref="IsLogarithmic"/> property is true.</remarks>
		public double LogBase 
		{
			get
			{
				return m_logbase;
			}
			set
			{
				// Accepts 0 through float.MaxValue; anything else throws. Values of 1 or less
				// select natural logs in the helpers above.
				if (value < 0.0 || value > Single.MaxValue)
					throw new Exception(C1Localizer.GetString("Any value in the range 0 <= value <= float.MaxValue can be specified.  Less than or equal to 1 specifies natural logs."));
				m_logbase = value;
				// Only an owned axis can read data, so recalculation is skipped for free-standing
				// axes.
				if (m_owner != null)
				{
					calculateParameters(null);
				}
				NotifyChanges();
			}
		}
		#endregion

		#region local calculation routines
		/// <summary>
		/// Padding added to each end of the X range for bar groups so edge bars are not cut off.
		/// colmax is the longest non-excluded series. Example: range 0..10, 5 points and
		/// ClusterWidth 50 give (10/5)*50*0.0125 = 1.25. Non-bar groups give 0.
		/// </summary>
		private double getBarAdjustment(ChartGroup group)
		{
			int colmax = 0;
			if (group.ChartType == Chart2DTypeEnum.Bar)
			{
				for (int ns = 0; ns < group.ChartData.SeriesList.Count; ns++)
				{
					if (group.ChartData[ns].Display != SeriesDisplayEnum.Exclude)
					{
						if (colmax < group.ChartData[ns].PointData.Length)
							colmax = group.ChartData[ns].PointData.Length;
					}
				}
			}
			if (colmax > 1)
				return (((m_max - m_min) / colmax) * group.Bar.ClusterWidth) * 0.0125;
			else if (colmax == 1)
			{
				// A single bar on range 0..1 gets its minimum moved to -1. This writes m_min
				// directly, as a side effect of computing the padding.
				if (m_min == 0.0 && m_max == 1.0)
					m_min = -1.0;//> a single zero bar, so adjust its appearance
				return ((m_max - m_min) * 0.0125);
			}
			else
				return 0.0;
		}

		/// <summary>
		/// Every format other than None and the Numeric variants is treated as a date/time format.
		/// The X axis of a Gantt chart is treated as numeric even so.
		/// </summary>
		private bool isTimeFormat 
		{
			get
			{
				if (_isAxisX && _groups._hasType(Chart2DTypeEnum.Gantt))
					return false;
				FormatEnum af = this.AnnoFormat;
				if (af == FormatEnum.None || af == FormatEnum.Numeric || af == FormatEnum.NumericFixed ||
					af == FormatEnum.NumericGeneral || af == FormatEnum.NumericPercent || 
					af == FormatEnum.NumericRoundtrip)
					return false;
				return true;
			}
		}

		/// <summary>
		/// Finds the major and minor units. It measures the formatted min and max labels, counts
		/// how many such labels fit along the plot, divides the range by that count and rounds to a
		/// nice step. Example: range 0..100, 400 px plot and 40 px labels give 10 labels, so a raw
		/// step of 10 is passed to the nice-number routines.
		/// </summary>
		private void calculateMajorMinor(Graphics g, bool isTime, string axisAnno, double tinc) 
		{
			int exp; double pres, val;
			SizeF szs, sze;
			bool usingTempG = false; // flags need for tempG

			// Nothing is computed when both units are explicit. With an explicit major and auto
			// minor, the minor simply becomes half the major.
			if (m_autoMajor || m_autoMinor) // auto around explicit min, max
			{
				if (!m_autoMajor)
				{
					m_minor = m_major / 2.0; // default the minor
					return;
				}
				val = m_max - m_min;
				// When the caller passes no Graphics, a temporary one is created from the chart
				// control and disposed once measuring ends. A failure during construction leaves g
				// null.
				if (g == null && _chart != null)
				{
					try
					{
						g = _chart.CreateGraphics();
					}
					catch // no graphics available at this time:  Chart isn't finished being constructed.  Usually at debug time.
					{
						g = null;
					}
					if (g != null)
						usingTempG = true;
				}
				// Without a Graphics no text can be measured. The whole range becomes one major
				// interval and the minor is half of it.
				if (g == null)
				{
					m_major = val;
					if (m_autoMinor)
						m_minor = m_major / 2.0;
					return;
				}
				if (isTime)
				{
					szs = g.MeasureString(m_anno.
						getAnnoFormatString(m_max, (m_log ? m_logbase : -1.0)), m_ChartStyle.Font, PointF.Empty, m_anno.CalculatedStringFormat);
					sze = g.MeasureString(m_anno.
						getAnnoFormatString(m_min, (m_log ? m_logbase : -1.0)), m_ChartStyle.Font, PointF.Empty, m_anno.CalculatedStringFormat);
				}
				else
				{
					// Rounding is needed because floating point numbers have some computational difficulties
					exp = baseChartUtils.NicePrecision(val) + 1;
					// exp is used as decimal places for Math.Round, which only accepts 0 to 15
					// digits, so anything outside that range falls back to 0.
					if (exp < 0 || exp > 15)
						exp = 0;

					// While scrolling, labels are measured for values pulled inward by
					// range*e/100. Example: range 100 measures about 97.28 instead of 100, rounded
					// to exp digits.
					if (m_sb.IsVisible)
					{
						double tweakvalue = val / 100d * Math.E; //placed here by trial and error as there's no specific algorithm to establish an uncertainty
						szs = g.MeasureString(m_anno.getAnnoFormatString(Math.Round(m_max - tweakvalue, exp)), 
							m_ChartStyle.Font, PointF.Empty, m_anno.CalculatedStringFormat);
						sze = g.MeasureString(m_anno.getAnnoFormatString(Math.Round(m_min + tweakvalue, exp)), 
							m_ChartStyle.Font, PointF.Empty, m_anno.CalculatedStringFormat);
					}
					else
					{
						// rounding needed as otherwise values with small (max-min) and large max/min gave unstable results
						szs = g.MeasureString(m_anno.getAnnoFormatString(Math.Round(m_max, exp)), m_ChartStyle.Font, PointF.Empty, m_anno.CalculatedStringFormat);
						sze = g.MeasureString(m_anno.getAnnoFormatString(Math.Round(m_min, exp)), m_ChartStyle.Font, PointF.Empty, m_anno.CalculatedStringFormat);
					}
				}
				if (usingTempG) 
				{
					g.Dispose();
					g = null;
					usingTempG = false;
				}
				// Keeps the larger width and height of the two labels, so the estimate covers the
				// widest annotation.
				if (szs.Width < sze.Width)
					szs.Width = sze.Width;
				if (szs.Height < sze.Height)
					szs.Height = sze.Height;

				// Converts the label size to its rotated bounding size. A quarter turn swaps width
				// and height. Otherwise, at 45° a 60x14 label becomes max(0.5*14*0.707,
				// 60*0.707)+2 ≈ 44.4 in both dimensions.
				if (m_anno.AnnotationRotation != 0)
				{
					// make adjustments for annotation rotation
					double rotation = Math.Abs(m_anno.AnnotationRotation % 180);
					sze = szs;
					if (rotation > 89 && rotation < 91) // vertical
					{
						szs.Width = sze.Height;
						szs.Height = sze.Width;
					}
					else
					{
						rotation %= 90;
						rotation *= Math.PI/180;
						szs.Width = (float)Math.Max((0.5 * sze.Height * Math.Sin(rotation)), (sze.Width * Math.Cos(rotation))) + 2 * annospace;
						szs.Height = (float)Math.Max((0.5 * sze.Height * Math.Cos(rotation)), (sze.Width * Math.Sin(rotation))) + 2 * annospace;
					}
				}

				exp = 0;
				val = 0;
				// exp becomes the number of labels that fit along the axis. It uses the plot
				// length when the plot already has one, else this axis's own size; a zero label
				// size gives infinity and is treated as 0.
				if (!isVertical)//< horizontal
				{
					val = (double)((_area._plotarea._width > 0 ? _area._plotarea._width : m_size.Width)/ szs.Width); //szs takes annotation rotation into account
					if (double.IsInfinity(val))
						exp = 0;
					else
						exp = asInt(val);
				}
				else//< vertical
				{
					val = (double)((_area._plotarea._height > 0 ? _area._plotarea._height : m_size.Height)/ szs.Height); //szs takes annotation rotation into account
					if (double.IsInfinity(val))
						exp = 0;
					else
						exp = asInt(val);
				} 
				// exp now holds the number of major annotations that can be accomodated inside the calculated space
				val = m_max - m_min;
				// With no label fitting, the whole range stays as one major interval.
				if (exp > 0) 
				{
					val = val / (double)exp; 
					// Time axes use the smallest time unit tinc as a floor. Above that,
					// NiceTimeUnit rounds to a calendar-friendly step.
					if (isTime)
					{
						//> the next line ensures that m_major does not become too small a value to be usable
						if (val < tinc)
						{
							m_major = tinc;
						}
						else
						{
							m_major =  TimeAxis.NiceTimeUnit(val, (AnnotationFormatEnum)AnnoFormat, axisAnno);
						}
					}
					else
					{
						// Doubles the raw step for NiceNumber and retries with finer routines
						// while the result is below the raw step, so labels are not crowded.
						m_tprec = baseChartUtils.NicePrecision(val);
						pres = baseChartUtils.NiceNumber((2.0 * val), -m_prec, true);
						if (pres < val)
							pres = baseChartUtils.NiceNumber(val, -m_prec + 1, false);
						if (pres < val)// try again with a more accurated floating point routine 
							pres = baseChartUtils.NiceTickNumber(val);

						if (m_autoMajor)
							m_major = pres;
					}
				}
				else
				{
					if (m_autoMajor)            
						m_major = val;
				}
			}
			// Auto minor is half the major, so one minor tick falls between each pair of majors.
			if (m_autoMinor)
				m_minor = m_major / 2.0; //@> magic: an assumption we'll have a minor between major increments			
		}
		#endregion
		#region routine used to setup Max, Min, Major, and Minor properties
		/// <summary>
		/// Main range pass: data extremes → bar and log adjustments → equal-range widening →
		/// rounding to nice bounds → major/minor units → snapping bounds to multiples of the major
		/// → per-chart-type padding → tick precision. Layout passes a Graphics; setters pass null.
		/// </summary>
		internal void calculateParameters(Graphics g) 
		{
			bool isTime;
			bool isVL; 
			double val;
			double t;
			string axisAnno;

			// Polar and radar axes use their own rules for range and units.
			if (_isCircular)
			{
				calculateCircularParameters(g);
				return;
			}

			isTime = isTimeFormat;
			isVL = IsVLAnno;

			// Forces getMajorTickValues or getSpacedValues to find the first tick again for the
			// new range.
			m_firstTick = double.NaN; //> force recalculation of it

			m_dataMax = getDataMax(); 
			m_dataMin = getDataMin();
			//>Note that dataMinMax are used in the Assignment of ValueLabels
			if (m_log) 
			{
				if (m_min <= 0.0)
					m_autoMin = true;
				if (m_max <= 0.0)
					m_autoMax = true;
			}
			// A data maximum of double.MinValue means no group contributes, so the previous m_max
			// is kept.
			if (m_autoMax && m_dataMax != double.MinValue) 
			{
				m_max = m_dataMax;
				// On a Y or Y2 axis whose group is a bar chart, an all-negative maximum is lifted
				// to 0 when half the span exceeds its distance from zero, so bars grow from zero.
				// Example: max -10 with min -100 gives 45 > 10, so max becomes 0. m_min here still
				// holds its value before this pass.
				if (!_isAxisX && _groups._hasType(Chart2DTypeEnum.Bar)
					&& ((_isAxisY && _groups[(int)GroupIdEnum.First].ChartType.Equals(Chart2DTypeEnum.Bar)) || (_isAxisY2 && _groups[(int)GroupIdEnum.Second].ChartType.Equals(Chart2DTypeEnum.Bar))))
				{
					// if the axis is a linear value axis and the largest value is negative
					if (!m_log && m_max < 0 && 0.5 * (m_max - m_min) > -m_max)
					{
						m_max = 0;
					}
				}
			}
			// Mirror rule for the minimum: a positive minimum drops to 0 when half the span
			// exceeds it. Example: 5..100 gives 47.5 > 5, so min becomes 0.
			if (m_autoMin && m_dataMin != double.MaxValue) 
			{
				m_min = m_dataMin;
				if (!_isAxisX && _groups._hasType(Chart2DTypeEnum.Bar) && ((_isAxisY && _groups[(int)GroupIdEnum.First].ChartType.Equals(Chart2DTypeEnum.Bar)) || (_isAxisY2 && _groups[(int)GroupIdEnum.Second].ChartType.Equals(Chart2DTypeEnum.Bar))))
				{
					// if the axis is a linear value axis and the smallest value is positive
					if (!m_log && m_min > 0 && 0.5 * (m_max - m_min) > m_min)
					{
						m_min = 0;
					}
				}
			}
			// Widens a zero-width linear range. 7 becomes 6..8 and 0 becomes 0..1. Magnitudes
			// beyond 1e5 or below 1e-5 snap to leading-digit bounds: 3.5e8 gives 2e8..4e8, 1e7
			// gives 1e7..2e7, and -1e7 gives -2e7..-1e7 by mirroring.
			if (m_max == m_min && !m_log) 
			{
				// if m_min and m_max are equal there will be a divide 
				// by zero floting point exception if m_min or m_max are used in the 
				// baseChartUtils.NicePrecision function below
				if (m_min != 0.0) 
				{
					bool b = m_min < 0;
					double lg = Math.Log10(b ? - m_min : m_min);
					if (lg > 5 || lg < -5) 
					{
						double t2 = Math.Floor(lg);
						double t1 = Math.Floor(Math.Pow(10, lg - t2));
						m_min = (Math.Round(t1 - 1) * Math.Pow(10,t2));
						if (m_min == 0)
							m_min = Math.Pow(10,t2);
						m_max = (Math.Round(t1 + 1) * Math.Pow(10,t2));
						if (b) 
						{
							t1 = m_min;
							m_min = -m_max;
							m_max = -t1;
						}
					}
					else 
					{
						m_min--;
						m_max++;
					}
				} 
				else 
				{
					m_max++;
				}
			}

			val = m_max - m_min;
			t = 0.0;
			axisAnno = null;
			m_anno.DefaultAnnoFormatString = "";
			// For DateManual with an empty format string, a default format is chosen from the
			// range and recorded as the default string. t becomes the smallest time unit for the
			// format.
			if (isTime)
			{
				axisAnno = AnnoFormatString;
				if (AnnoFormat.Equals(FormatEnum.DateManual) && axisAnno.Length == 0)
				{
					axisAnno = TimeAxis.GetTimeDefaultFormat(m_max, m_min);
					m_anno.DefaultAnnoFormatString = axisAnno;
				}
				t = TimeAxis.NiceTimeUnit(0.0, (AnnotationFormatEnum)AnnoFormat, axisAnno);
			}
			m_prec = baseChartUtils.NicePrecision(val);
			m_tprec = m_prec;
			// Auto max rounds outward. Log axes go to the next whole power: base 10 and 350 give
			// 1000. Time axes round up to the unit. Numeric axes use PrecCeil, but an infinite or
			// NaN result is ignored for very large data.
			if (m_autoMax)
			{
				if (m_log)
					m_max = MathPowWithBase(Math.Ceiling(MathLogWithBase(m_max)));
				else if (isTime)
				{
					double roundTime = TimeAxis.RoundTime(m_max,t, true);
					if (roundTime < m_max)
					{
						m_max = roundTime + t;
					}
					else
						m_max = roundTime;
				}
				else
				{
					double a = baseChartUtils.PrecCeil( - m_prec, m_max );
					if (!Double.IsInfinity(a) && !Double.IsNaN(a))
						//>a data point may be too large for this routine.
						m_max = a;
				}
			}
			// Auto min rounds down the same way: base 10 and 350 give 100, and a time value
			// already past the rounded time steps back one unit.
			if (m_autoMin) 
			{
				if (m_log)
					m_min = MathPowWithBase(Math.Floor(MathLogWithBase(m_min)));
				else if (isTime)
				{
					double roundTime = TimeAxis.RoundTime(m_min,t, false);
					if (roundTime > m_min)
					{
						m_min = roundTime - t;
					}
					else
						m_min = roundTime;
				}
				else 
				{
					double a = baseChartUtils.PrecFloor( - m_prec, m_min );
					if (!Double.IsInfinity(a) && !Double.IsNaN(a))
						//>a data point may be too large for this routine.
						m_min = a;
				}
			}
			if (m_log)
			{
				// Equal log bounds are spread one base factor each way, for example 100 becomes
				// 10..1000. Log axes use the base as the major unit and 1 as the minor unit.
				if (m_max == m_min)
				{
					m_max *= LogBaseInternal;
					m_min /= LogBaseInternal;
				}
				if (m_autoMajor)
					m_major = LogBaseInternal; // automatic for log axis
				if (m_autoMinor)
					m_minor = 1.0; // automatic for log axis
			}
			else
			{
				if (m_autoMajor || m_autoMinor) // auto around explicit min, max
				{
					val = m_max - m_min;
					calculateMajorMinor(g, isTime, axisAnno, t);
					// Raises an auto max to the next multiple of the major unit. Example: max 97
					// and major 20 give remainder 17, so max becomes 100. Time and value-label
					// axes keep their rounded bounds.
					if (m_autoMax && !isTime && !isVL && m_major != 0.0) // adjust max up if no explicit max
					{
						val = m_max - (long)(m_max / m_major) * m_major;

						if (val != 0.0) 
						{
							m_max = m_max + (m_major - val);
							m_max = baseChartUtils.PrecCeil( - m_prec, m_max );
						}
					}
					// Lowers an auto min to a multiple of the major unit, fixing negative
					// remainders. Example: -13 with major 5 gives remainder -3, then 2, so min
					// becomes -15. Positive 13 becomes 10.
					if (m_autoMin && !isTime && !isVL && m_major != 0.0) // adjust min down if no explicit min
					{
						val = m_min - (long)(m_min / m_major) * m_major;
						if (val != 0.0) 
						{
							if (val < 0.0) 
								val = val + m_major;
							m_min = m_min - Math.Abs(val);
							m_min = baseChartUtils.PrecFloor( - m_prec, m_min );
						}
					}
				}
			}

			// A linear X axis with bars is padded at both ends. The padding is cut down to a whole
			// number of minors: 1.25 with minor 0.5 becomes 1.0. m_firstTick keeps the unpadded
			// minimum so ticks still start at the data, and the units are recomputed for the
			// padded range.
			if (_isAxisX && !m_log) 
			{
				if (_groups._hasType(Chart2DTypeEnum.Bar)) 
				{
					double adj = Math.Max(getBarAdjustment(_groups[(int)GroupIdEnum.First]), 
						getBarAdjustment(_groups[(int)GroupIdEnum.Second]));
					if (adj == 0) // all columns are empty
						adj = m_minor;
					else  
					{
						// adj must be a multiple of m_minor to avoid having fractional tickmarks
						if (m_minor < adj && m_minor != 0)
							adj = Math.Floor(adj/m_minor) * m_minor;
					}
 					if (m_autoMin) 
					{
						m_firstTick = m_min;
						m_min = m_min - adj;
					}
					if (m_autoMax)
						m_max = m_max + adj;
					calculateMajorMinor(g, isTime, axisAnno, t); // need adjusted values to get the correct line up of major tickmarks
				}
				else if (_groups._hasType(Chart2DTypeEnum.HiLoOpenClose) || _groups._hasType(Chart2DTypeEnum.Candle)) 
				{
 					// HiLoOpenClose and candle charts pad X by one minor unit each side so the end
 					// glyphs are not clipped at the axis edges.
 					if (m_autoMin) 
					{
						m_firstTick = m_min;
						m_min = m_min - m_minor;
					}
					if (m_autoMax)
						m_max = m_max + m_minor;
					calculateMajorMinor(g, isTime, axisAnno, t);
				}
			}
			else if (_isAxisX && m_log)
			{
				// On a log X axis with bars, each end moves one base factor outward when the data
				// comes close to it. Example: base 10, max 100 and data 95 give 95 + 10 ≥ 100, so
				// max becomes 1000.
				if (m_autoMax || m_autoMin)
				{
					if (_groups._hasType(Chart2DTypeEnum.Bar))
					{
						if (m_autoMax)
						{
							if (m_dataMax + (m_max/LogBaseInternal) >= m_max)
								m_max = m_max * LogBaseInternal;
						}
						if (m_autoMin)
						{
							if (m_dataMin - (m_min/LogBaseInternal) <= m_min)
								m_min = m_min / LogBaseInternal;
						}
					}
				}
			}
			else if	(!_isAxisX && m_autoMin)
			{
				// A histogram value axis drops its positive auto minimum by one major unit,
				// stopping at zero. Example: 10 with major 5 gives 5, and 3 gives 0.
				if (_groups._hasType(Chart2DTypeEnum.Histogram))
				{
					if ((_isAxisY && _groups[(int)GroupIdEnum.First].ChartType.Equals(Chart2DTypeEnum.Histogram)) 
						|| (_isAxisY2 && _groups[(int)GroupIdEnum.Second].ChartType.Equals(Chart2DTypeEnum.Histogram)))
					{
						if (m_min > 0)
						{
							if (m_min - m_major > 0)
							{
								m_min = m_min - m_major;
							}
							else
							{
								m_min = 0;
							}
						}
					}
				}
			}

			// When a unit is explicit, the tick precision grows until it can show both the range
			// and the major step. Numeric formats may raise it further through
			// minPrecisionForUnitMajor.
			if (!(m_autoMajor && m_autoMinor)) 
			{
				int prec = baseChartUtils.NicePrecision(m_max - m_min);
				if (m_tprec < prec) m_tprec = prec;
				prec = baseChartUtils.NicePrecision(m_major);
				if (m_tprec < prec) m_tprec = prec;
				if ((m_anno.AnnoFormat == AnnotationFormatEnum.Numeric) ||
					(m_anno.AnnoFormat == AnnotationFormatEnum.NumericGeneral) ||
					(m_anno.AnnoFormat == AnnotationFormatEnum.NumericRoundtrip))
				{
					string fmt = m_anno.getAnnoFormattingString();
					prec = baseChartUtils.minPrecisionForUnitMajor(m_tprec, m_min, m_max, m_major, fmt);
					if (m_tprec < prec) m_tprec = prec;
				}
			}
		}
		#endregion
		#region specifying circular axis setup parameters

		/// <summary>
		/// Range pass for polar and radar charts. A polar X axis spans 0.._circularMax. Radius axes
		/// take max = largest |value| and min = data min, or 0 when negative: data -8..5 gives
		/// 0..8. The units then come from how many labels fit the circle.
		/// </summary>
		private void calculateCircularParameters(Graphics g) 
		{
			bool isX = _isAxisX;

			int exp; double pres, val;
			bool usingTempG = false; // flags need for tempG

			m_firstTick = double.NaN; //> force recalculation of it
			m_dataMax = getDataMax(); 
			m_dataMin = getDataMin();

			if (isX && _isPolar) 
			{
				m_max = _circularMax;
				m_min = 0;
			}
			else {
				// polar/radar radius auto max and min
				if (m_autoMax) 
				{
					m_max = m_dataMax;
					if (Math.Abs(m_dataMin) > m_max) m_max = Math.Abs(m_dataMin);
				}
				if (m_autoMin) 
				{
					if (m_dataMin >= 0)
						m_min = m_dataMin;
					else
						m_min = 0;
				}
			}

			val = m_max - m_min;
			m_prec = baseChartUtils.NicePrecision(val);

			// Only radius bounds are rounded outward; the angular X range is left exact.
			if (!isX) 
			{
				if (m_autoMax) 
				{
					m_max = baseChartUtils.PrecCeil( - m_prec, m_max );
				}
				if (m_autoMin) 
				{
					m_min = baseChartUtils.PrecFloor( - m_prec, m_min );
				}
			}

			if (m_autoMajor || m_autoMinor) // auto around explicit min, max
			{
				usingTempG = false; // flags need for tempG
				if (g == null && _chart != null)
				{
					g = _chart.CreateGraphics();
					if (g != null)
						usingTempG = true;
				}
				if (g == null)
				{
					m_major = val;
					if (m_autoMinor)
						m_minor = m_major / 2.0;
					return;
				}
				SizeF szs = SizeF.Empty, sze = SizeF.Empty;
				// Labels that are not next to the axis are sized as 8x8 placeholders, since their
				// text is placed elsewhere.
				if (m_tickLabels.Equals(TickLabelsEnum.NextToAxis))
				{
					szs = g.MeasureString(m_anno.getAnnoFormatString(m_max), m_ChartStyle.Font, PointF.Empty, m_anno.CalculatedStringFormat);
					sze = g.MeasureString(m_anno.getAnnoFormatString(m_min), m_ChartStyle.Font, PointF.Empty, m_anno.CalculatedStringFormat);
				}
				else 
				{
					szs = new SizeF(8, 8);
					sze = new SizeF(8, 8);
				}
				if (usingTempG) 
				{
					g.Dispose();
					g = null;
					usingTempG = false;
				}
				if (szs.Width < sze.Width)
					szs.Width = sze.Width;
				if (szs.Height < sze.Height)
					szs.Height = sze.Height;
				// exp is how many labels fit the height of the axis rectangle.
				exp = asInt((float)m_axisRect.Height / szs.Height);
				if (exp > 0)
				{
					// Angular axes in degrees use the first threshold in {19,13,7,5,3,0} that exp
					// reaches, then 2*(threshold-1) steps. Example: 15 fit gives 13, so 24 steps.
					// Pi-ratio axes use {9,5,3,0}. Reaching the 0 threshold gives -2, so the whole
					// range stays one step.
					if (isX)
					{
						int[] stepValues = null;
						if (_circularDegrees)
							stepValues = new int[] {19, 13, 7, 5, 3, 0 };
						else if (_piRatios)
							stepValues = new int[] {9, 5, 3, 0 };
						if (stepValues != null)
						{
							int i;
							for (i = 0; i < stepValues.Length; i++)
								if (exp >= stepValues[i])
									break;
							exp = 2 * (stepValues[i] - 1);
						}
						else
						{
							// Other angular axes keep at most 5 unless the width fits more, then
							// use 2*(n-1) steps. Counts of 6 or more that are not multiples of 4
							// drop by 2, with a cap of 36. Example: 6 gives 10, which becomes 8.
							if (exp > 5)
							{
								exp = 5;
								int exp2 = asInt((float)m_axisRect.Width / szs.Width);
								if (exp2 > 5) exp = exp2;
							}
							exp = 2 * (exp - 1);
							if (exp >= 6 && ((exp % 4) != 0))
								exp -= 2;
							if (exp > 36)
								exp = 36;
						}
					}
					else
					{
						// East or West radius axes are limited by width instead. One annotation
						// per quarter turn means dividing the count by 4.
						if (m_compass == BaseCompassEnum.East || m_compass == BaseCompassEnum.West)
							exp = asInt((float)m_axisRect.Width / szs.Width);
						exp = exp / 4; // 1 annotation every quarter loop around radar graph
					}
					if (exp > 0)
						val = val / exp;
					// Angular steps are used as divided, with fixed precision 6, so angle labels
					// keep their decimals.
					if (isX)
					{
						pres = val;
						m_tprec = 6;
					}
					else
					{
						// Radius steps are rounded to nice numbers. They are then halved up to
						// four times, and finally clamped, so one major unit never exceeds the
						// radius span.
						m_tprec = baseChartUtils.NicePrecision(val);
						pres = baseChartUtils.NiceNumber((2.0 * val), -m_prec, true);
						if (pres < val)
							pres = baseChartUtils.NiceNumber(val, -m_prec + 1, false);
						if (pres < val)// try again with a more accurated floating point routine 
							pres = baseChartUtils.NiceTickNumber(val);
						// ensure range is satisfied by the major unit
						for (int e = 4; pres > (m_max - m_min) && e > 0; e--, pres /= 2.0);
						if (pres > (m_max - m_min))
						{
							pres = m_max - m_min;
						}
					}
					if (m_autoMajor)
						m_major = pres;
				}
			}
			if (m_autoMinor)
				m_minor = m_major / 2.0; //@> magic
		}
		#endregion
		#region route used to draw 2D axes or axis borders for 3D axes
		internal bool _isShowing
		{
			get
			{
				return (m_isShowing && Visible);
			}
		}

		/// <summary>
		/// Folds one candidate into a running extreme. NaN and hole values are skipped, and a NaN
		/// previous value means this is the first candidate. On cartesian log axes a minimum
		/// accepts only positive values.
		/// </summary>
		private double getExtremeOf(ChartGroup grp, double prevVal, double testVal, bool isMax)
		{
			if (!Double.IsNaN(testVal) && !grp.ChartData.IsHole(testVal))
			{
				if (Double.IsNaN(prevVal))
				{
					if (m_log && _isCartesian)
					{
						if (testVal > 0.0)
							prevVal = testVal;
					}
					else
						prevVal = testVal;
				}
				else if (isMax)
				{
					if (testVal > prevVal) 
						prevVal = testVal;
				}
				else
					if (testVal < prevVal)
					{
						if (m_log && _isCartesian)
						{
							if (testVal > 0.0) 
								prevVal = testVal;
						}
						else
							prevVal = testVal;
					}
			}
			return prevVal;
		}

		/// <summary>
		/// A group feeds the axes when it is visible and of an axis type, and has at least one
		/// series that is neither Exclude nor an ExcludeHoles series made only of holes.
		/// </summary>
		private bool isAxisContributor(ChartGroup grp)
		{
			bool res = grp.Visible && grp.isAxisType;
			if (res)
			{
				//check if ChartData series are all set to display ExcludeHoles and empty
				bool hasHolesOnly = true;
				foreach (ChartDataSeries ser in grp.ChartData.SeriesList)
				{
					if (ser.Display == SeriesDisplayEnum.Exclude)
						continue;
					// ExcludeHoles series count only if some index has both X and Y present. An
					// empty Y, or an X left empty without AutoEnumerate, counts as holes only.
					if (ser.Display == SeriesDisplayEnum.ExcludeHoles)
					{
						// force data update in AutoEnumerate mode
						if (ser.Y.Length == 0 || (ser.X.Length == 0 && !ser.AutoEnumerate))
							continue;
						for (int i = 0; i < ser.Length; i++)
						{
							if (!(Double.IsNaN(ser.X.GetElementAsDouble(i)) || Double.IsNaN(ser.Y.GetElementAsDouble(i))))
							{
								hasHolesOnly = false;
								break;
							}
						}
						if (hasHolesOnly)
							continue;
					}
					hasHolesOnly = false;
					break;
				}
				res = !hasHolesOnly;
			}
			return res;
		}

		/// <summary>
		/// Builds the shared extremes cache when the area has none, walking every group once and
		/// filling X, Y and Y2 extremes together. Every axis then reads its own pair. IsLogarithmic
		/// clears the cache because log mode changes which values qualify.
		/// </summary>
		private double getDataExtreme(bool isMax)
		{
			axisCache ac = _area.m_axisCache;
			if (ac == null)
			{
				ac = new axisCache();
				_area.m_axisCache = ac;
				// i holds the group count; j indexes groups, with index First feeding Y and every
				// other index feeding Y2.
				for (int i = _groups.Count, j = 0; j < i; j++)
				{
					ChartGroup grp = _groups[j];
					if (isAxisContributor(grp))
					{
						ChartData cd = grp.ChartData;
						double xMax = 0, xMin = 0, y0Max = 0, y0Min = 0;
						// A group counts as logarithmic when this axis is, or when AxisX or that
						// group's value axis is. Only positive values are then gathered, per axis.
						bool isLog = m_log;
						if (!isLog) 
						{
							if (j == (int)GroupIdEnum.First)
								 isLog = _area.AxisX.IsLogarithmic || _area.AxisY.IsLogarithmic;
							else
								 isLog = _area.AxisX.IsLogarithmic || _area.AxisY2.IsLogarithmic;
						}
						if (isLog && _isCartesian)
						{
							if (j == (int)GroupIdEnum.First)
								cd.getDataExtremesPos(ref xMax, ref xMin, ref y0Max, ref y0Min, _area.AxisX.IsLogarithmic, _area.AxisY.IsLogarithmic);
							else
								cd.getDataExtremesPos(ref xMax, ref xMin, ref y0Max, ref y0Min, _area.AxisX.IsLogarithmic, _area.AxisY2.IsLogarithmic);
						}
						else
						{
							cd.getDataExtremes(ref xMax, ref xMin, ref y0Max, ref y0Min);
						}
						// Gantt X extremes are padded by Width/200, or by 0.5 with a single
						// visible series. Without XValues labels the range becomes series indices:
						// 3 series and Width 100 give -0.5..2.5.
						if (grp.ChartType == Chart2DTypeEnum.Gantt)
						{
							int visCount = grp.ChartData.SeriesList.CountNonExcluded;
							// adjust with an AutoMin contribution so that min is what you need e.g. 0 -> 0.5 and 1 -> 1.5
							double deltaX = grp.Gantt.Width / 200.0;
							if (visCount == 1)
								deltaX = 0.5;
							if (grp.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.XValues)
							{
								xMax += deltaX;
								xMin -= deltaX;
							}
							else
							{
								xMax = visCount - 1 + deltaX;
								xMin = -deltaX;
							}
							// A negative Gantt minimum on a log axis becomes 1% of the maximum, so
							// a log scale stays possible.
							if (m_log && xMin < 0)
								xMin = 0.01 * xMax;
						}
						// X extremes build up across groups using AxisX's own rules, so its log
						// setting applies.
						ac.m_xMax = _area.AxisX.getExtremeOf(grp, ac.m_xMax, xMax, true);
						ac.m_xMin = _area.AxisX.getExtremeOf(grp, ac.m_xMin, xMin, false);
						// Crossed X extremes fall back to 0..1 so later range maths has a valid
						// span.
						if (ac.m_xMin > ac.m_xMax)
						{
							ac.m_xMin = 0;
							ac.m_xMax = 1;
						}
						// Y and Y2 extremes are replaced per group, not merged. 100% stacked
						// groups use 0..1, or 0.01..1 when log.
						if (j == (int)GroupIdEnum.First)
						{
							if (grp._is100PcStacked)
							{
								ac.m_yMax = 1.0;
								ac.m_yMin = m_log ? 0.01 : 0.0;
							}
							else
							{
								ac.m_yMax = y0Max;
								ac.m_yMin = y0Min;
							}
						}
						else
						{
							if (grp._is100PcStacked)
							{
								ac.m_y2Max = 1.0;
								ac.m_y2Min = m_log ? 0.01 : 0.0;
							}
							else
							{
								ac.m_y2Max = y0Max;
								ac.m_y2Min = y0Min;
							}
						}
					}
				}
			}
			// Any other axis id returns NaN.
			switch (m_axisId)
			{
				case AxisIdEnum.X:
					return isMax ? ac.m_xMax : ac.m_xMin;
				case AxisIdEnum.Y:
					return isMax ? ac.m_yMax : ac.m_yMin;
				case AxisIdEnum.Y2:
					return isMax ? ac.m_y2Max : ac.m_y2Min;
			}
			return double.NaN;
		}

		private double getDataMax() 
		{
			return getDataExtreme(true);
		}

		private double getDataMin()
		{
			return getDataExtreme(false);
		}
		#endregion

		#region axis placement
		private ChartArea chartArea 
		{ 
			get
			{
				return (ChartArea)m_owner;
			}
		}
		protected override int    GetContentWidth(Graphics g, int height) { return base.GetContentWidth(g, height);  }
		protected override int    GetContentHeight(Graphics g, int width) { return base.GetContentHeight(g, width);  }
		/// <summary>
		/// West and East axes run vertically; North and South run horizontally.
		/// </summary>
		internal bool isVertical
		{ 
			get
			{
				return (m_compass == BaseCompassEnum.West || m_compass == BaseCompassEnum.East);
			}
		}
		/// <summary>
		/// Maps the style's vertical alignment to a StringAlignment: Bottom is Near, Top is Far,
		/// and anything else is Center.
		/// </summary>
		internal System.Drawing.StringAlignment vertToStringAlignment()
		{
			if (Style.VerticalAlignment == C1.Util.Styles.AlignVertEnum.Bottom)
			{
				return StringAlignment.Near;
			}
			else if (Style.VerticalAlignment == C1.Util.Styles.AlignVertEnum.Top)
			{
				return StringAlignment.Far;
			}
			else
			{
				return StringAlignment.Center;
			}
		}
		internal System.Drawing.StringAlignment horzToStringAlignment()
		{
			if (Style.HorizontalAlignment == C1.Util.Styles.AlignHorzEnum.Near)
			{
				return StringAlignment.Near;
			}
			else if (Style.HorizontalAlignment == C1.Util.Styles.AlignHorzEnum.Far)
			{
				return StringAlignment.Far;
			}
			else
			{
				return StringAlignment.Center;
			}
		}
		/// <summary>
		/// Inverse of vertToStringAlignment, writing the vertical alignment of the style.
		/// </summary>
		internal void vertFromStringAlignment(System.Drawing.StringAlignment sa)
		{
			if (sa == StringAlignment.Near)
			{
				Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Bottom;
			}
			else if (sa == StringAlignment.Far)
			{
				Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Top;
			}
			else
			{
				Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Center;
			}
		}
		internal void horzFromStringAlignment(System.Drawing.StringAlignment sa)
		{
			if (sa == StringAlignment.Near)
			{
				Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near;
			}
			else if (sa == StringAlignment.Far)
			{
				Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Far;
			}
			else
			{
				Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Center;
			}
		}
		/// <summary>
		/// Reads or writes whichever style alignment runs along the axis: vertical for West or
		/// East, horizontal otherwise.
		/// </summary>
		internal System.Drawing.StringAlignment _alignment
		{
			get
			{
				if (isVertical)
				{
					return vertToStringAlignment();
				}
				else
				{
					return horzToStringAlignment();
				}
			}
			set 
			{
				if (isVertical)
				{
					vertFromStringAlignment(value);
				}
				else
				{
					horzFromStringAlignment(value);
				}
			}
		}

		/// <summary>
		/// Uses the numeric value of the current rotation as its index in Enum.GetValues and steps
		/// forward, wrapping: with four values, index 3 wraps to 0.
		/// </summary>
		internal void _rotateUp()
		{
			C1.Util.Styles.RotationEnum[] vals = (C1.Util.Styles.RotationEnum[])Enum.GetValues(typeof(C1.Util.Styles.RotationEnum));
			int cur = (int)_rotation;
			int len = vals.Length;
			cur = (cur + 1) % len;
			_rotation = vals[cur];
		}

		/// <summary>
		/// Steps back one value, adding len before the modulo so index 0 wraps to the last value
		/// and not to -1.
		/// </summary>
		internal void _rotateDown()
		{
			C1.Util.Styles.RotationEnum[] vals = (C1.Util.Styles.RotationEnum[])Enum.GetValues(typeof(C1.Util.Styles.RotationEnum));
			int cur = (int)_rotation;
			int len = vals.Length;
			cur = (cur - 1 + len) % len;
			_rotation = vals[cur];
		}
		/// <summary>
		/// Turns the axis between horizontal and vertical when the area's inversion changes. The
		/// compass moves to the adjacent side and the title rotates a quarter turn. The alignment
		/// is read first and written back after the compass changes, so the same setting lands on
		/// the style field for the new orientation.
		/// </summary>
		internal void invert(bool newInvertedSetting) 
		{
			CompassEnum comp = (CompassEnum)Compass;
			StringAlignment align = this._alignment;
			CompassEnum oldComp = comp;
			// True exactly when this axis becomes vertical: the X axis being inverted, or a Y axis
			// being un-inverted.
			if (newInvertedSetting.Equals(_isAxisX)) 
			{
				//> magic: this X axis needs to adjust so that it converts a Y axis
				if (comp == CompassEnum.North) 
				{
					comp = CompassEnum.East;
					_alignment = StringAlignment.Far;
					_rotateUp();
				}
				else if (comp == CompassEnum.South)
				{
					comp = CompassEnum.West;
					_alignment = StringAlignment.Near;
					_rotateDown();
				}
			}
			else 
			{
				//> magic: this Y axis needs to adjust so that it converts an X axis 
				if (comp == CompassEnum.East)
				{
					comp = CompassEnum.North;
					_alignment = StringAlignment.Far;
					_rotateDown();
				}
				else if (comp == CompassEnum.West)
				{
					comp = CompassEnum.South;
					_alignment = StringAlignment.Near;
					_rotateUp();
				}
			}
			if (!comp.Equals(oldComp))
			{
				m_compass = (BaseCompassEnum)comp;
				this._alignment = align;
			}
		}

		#endregion



		#region public properties

		/// <summary>
		/// Gets or sets the maximum value of the axis
		/// </summary>
		/// <remarks>The default, if not explicitly set, is based on the data values displayed.</remarks>
		[C1Description("Gets or sets the maximum value of the axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double Max
		{
			get 
			{
				return m_max;
			}
			// An owner-less axis just stores the value. Otherwise auto max is switched off, even
			// when the value does not change.
			set 
			{
				if (m_owner == null)
				{
					m_max = value;
					return;
				}
				m_autoMax = false;
				if (m_max != value)
				{
					// While scrolling, the value moves the scroll window instead of changing the
					// range. Example: scroll range 0..100 with Scale 0.2 and new max 60 give a
					// window start of 40, so Value = 0.4/0.8 = 0.5. Values outside the scroll
					// range are ignored.
					if (m_sb.IsVisible)
					{
						if (value >= m_sb.Min && value <= m_sb.Max)
						{
							double min = value - (m_sb.Max - m_sb.Min) * m_sb.Scale;
							m_sb.Value = (min - m_sb.Min) / (m_sb.Max - m_sb.Min) / (1 - m_sb.Scale);
						}
						return;
					}

					// Keeps min below max. Log axes put min one base factor below. Linear axes
					// keep the current span: range 0..10 with new max -5 gives -15. If precision
					// loses the span, min becomes value - 1, and near double.MinValue it is
					// clamped.
					if (value <= m_min)
					{
						if (m_log)
							m_min = value / m_logbase;
						else if (value > ((double)Double.MinValue + (m_max - m_min)))
						{
							m_min = value - (m_max - m_min);
							if (m_min == value)
								m_min = value - 1;
						}
						else
							m_min = Double.MinValue;
						m_autoMin = false;
					}
					m_max = value;
					calculateParameters(null);
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum value of the axis
		/// </summary>
		/// <remarks>The default, if not explicitly set, is based on data values displayed.</remarks>
		[C1Description("Gets or sets the minimum value of the axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double Min
		{
			get 
			{
				return m_min;
			}
			// Same rules as Max, mirrored. While scrolling, new min 20 with scroll range 0..100
			// and Scale 0.2 gives Value = 0.2/0.8 = 0.25.
			set 
			{
				if (m_owner == null)
				{
					m_min = value;
					return;
				}
				m_autoMin = false;
				if (m_min != value)
				{
					if (m_sb.IsVisible)
					{
						if (value >= m_sb.Min && value <= m_sb.Max)
						{
							m_sb.Value = (value - m_sb.Min) / (m_sb.Max - m_sb.Min) / (1 - m_sb.Scale);
						}
						return;
					}

					// Keeps max above min. Range 0..10 with new min 15 gives max 25; a log base of
					// 10 with min 200 gives max 2000.
					if (value >= m_max)
					{
						if (m_log)
							m_max = value * m_logbase;
						else if (value < ((double)Double.MaxValue - (m_max - m_min)))
						{
							m_max = value + (m_max - m_min);
							if (m_max == value)
								m_max = value + 1;
						}
						else
							m_max = Double.MaxValue;
						m_autoMax = false;
					}
					m_min = value;
					calculateParameters(null);
					NotifyChanges();
				}
			}
		}

		private ArgumentException noArrayArgs()
		{
			return new ArgumentException(C1Localizer.GetString("Arrays cannot be used for min and max axis values"));
		}

		/// <summary>
		/// Sets the minimum value and maximum values for the axis.
		/// </summary>
		/// <param name="newMin">New minimum value.</param>
		/// <param name="newMax">New maximum value.</param>
		public void SetMinMax(double newMin, double newMax)
		{
			// Stores both bounds as given, without reordering, and turns off both auto flags.
			// calculateParameters can still widen equal bounds, and on a log axis it reverts
			// bounds of zero or less to auto.
			m_autoMin = false;
			m_autoMax = false;
			m_min = newMin;
			m_max = newMax;
			calculateParameters(null);
			NotifyChanges();
		}

		/// <summary>
		/// Changes the bounds with no recalculation or notification; the caller must recompute
		/// before the next draw.
		/// </summary>
		internal void SetMinMaxSilent(double newMin, double newMax)
		{
			m_autoMin = false;
			m_autoMax = false;
			m_min = newMin;
			m_max = newMax;
		}

		/// <summary>
		/// Sets the minimum and maximum values for the axis.
		/// </summary>
		/// <param name="newMin">
		/// New minimum value.  Specify <see langword="null"/> to maintain current minimum value.  
		/// If a series is associated with the axis minimum and maximum values reflect the 
		/// values of the series.
		/// </param>
		/// <param name="newMax">
		/// New maximum value.  Specify <see langword="null"/> to maintain current maximum value.  
		/// If a series is associated with the axis minimum and maximum values reflect the 
		/// values of the series.
		/// </param>	
		public void SetMinMax(object newMin, object newMax)
		{
			// A null argument keeps the current bound and leaves its auto flag unchanged. Other
			// values go through C1ChartDataConverter, so types such as DateTime work too. Reversed
			// pairs are swapped: (10, 2) sets 2..10. Arrays throw.
			double nn = 0.0, nx = 0.0;
			if (newMin == null)
				nn = m_min;
			else
			{
				if (newMin is System.Array)
					throw noArrayArgs();
				C1ChartDataConverter con = new C1ChartDataConverter(newMin);
				nn = con.DoubleVal;
				m_autoMin = false;
			}
			if (newMax == null)
				nx = m_max;
			else
			{
				if (newMax is System.Array)
					throw noArrayArgs();
				C1ChartDataConverter con = new C1ChartDataConverter(newMax);
				nx = con.DoubleVal;
				m_autoMax = false;
			}
			if (nn > nx)
			{
				double tmp = nn;
				nn = nx;
				nx = tmp;
			}
			m_min = nn;
			m_max = nx;
			calculateParameters(null);
			NotifyChanges();
		}

		/// <summary>
		/// Gets the minimum value for the axis.
		/// </summary>
		/// <param name="t">
		/// <see cref="System.Type"/> to which the minimum value should be converted.
		/// For time axes this will be a <see cref="System.DateTime"/>.  The default is
		/// <see cref="System.Double">System.Double</see>.
		/// </param>
		/// <returns>The minimum value converted to <paramref name="t"/>.</returns>
		public object GetMin(Type t)
		{
			// A null type means double. A time axis would ask for DateTime to get a date back.
			if (t == null)
				t = typeof(double);
			C1ChartDataConverter con = new C1ChartDataConverter(m_min);
			return con.toObject(t);
		}

		/// <summary>
		/// Gets the maximum value for the axis.
		/// </summary>
		/// <param name="t">
		/// <see cref="System.Type"/> to which the minimum value should be converted.
		/// For time axes this will be a <see cref="System.DateTime"/>.  The default is
		/// <see cref="System.Double">System.Double</see>.
		/// </param>
		/// <returns>The maximum value converted to <paramref name="t"/>.</returns>
		public object GetMax(Type t)
		{
			if (t == null)
				t = typeof(double);
			C1ChartDataConverter con = new C1ChartDataConverter(m_max);
			return con.toObject(t);
		}

		/// <summary>
		/// Uses the data type of the first series in the axis's group: X values for X, Y values
		/// otherwise, and the second group for Y2. An empty group gives double.
		/// </summary>
		private Type getAxisDataType()
		{
			Type res = typeof(double);
			ChartGroup grp = _isAxisY2 ? _groups[(int)GroupIdEnum.Second] : _groups[(int)GroupIdEnum.First];
			if (grp != null)
			{
				ChartDataSeriesCollection coll = grp.ChartData.SeriesList;
				if (coll.Count > 0)
				{
					if (_isAxisX)
						res = coll[0].X.DataType;
					else
						res = coll[0].Y.DataType;
				}
			}
			return res;
		}

		/// <summary>
		/// Gets the minimum value for the axis.
		/// </summary>
		/// <returns>
		/// The minimum value of the axis.  The type is the same as the type of 
		/// the item it is bound to.
		/// </returns>
		public object GetMin()
		{
			return GetMin(getAxisDataType());
		}

		/// <summary>
		/// Gets the maximum value for the axis.
		/// </summary>
		/// <returns>
		/// The maximum value of the axis.  The type is the same as the type of 
		/// the item it is bound to.
		/// </returns>
		public object GetMax()
		{
			return GetMax(getAxisDataType());
		}

		/// <summary>
		/// Gets the axis name.
		/// </summary>
		/// <remarks>
		/// This name can be used in calls that require an axis name, such as <see cref="ChartPlot.Pan"/> methods
		/// or to get a specific axis.
		/// </remarks>
		[C1Description("Gets the axis name")]
		public string Name 
		{
			get
			{
				return m_name;
			}
		}

		/// <summary>
		/// The name of the axis as a string value.
		/// </summary>
		public override string ToString()
		{
			// Produces names such as "AxisX" or "AxisY2" from m_name.
			return "Axis" + m_name;
		}
		#endregion

		#region annotation and label routines
		/// <summary>
		/// Gets or sets the clockwise angle of rotation for the axis annotations.
		/// </summary>
		[C1Description("Gets or sets the clockwise angle of rotation for the axis annotations")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int AnnotationRotation 
		{
			get
			{
				return m_anno.AnnotationRotation;
			}
			set 
			{
				m_anno.AnnotationRotation = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or sets the annotation format.
		/// </summary>
		/// <remarks>
		/// This format also controls the appearance of time axes<footnote>To set a datetime axis in year and months to yyyy:mm, you would set this property to
		/// <see cref="FormatEnum.DateManual"/> and set the <see cref="ChartAxis.AnnoFormatString"/> property to "yyyy:mm".</footnote>.
		/// </remarks>
		[C1Description("Gets or sets the annotation format")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual FormatEnum  AnnoFormat 
		{
			get
			{
				return (FormatEnum)m_anno.AnnoFormat;
			}
			set 
			{
				m_anno.AnnoFormat = (AnnotationFormatEnum)value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or set the annotation format string used with manual formats.
		/// </summary>
		/// <remarks>
		/// The values acceptable for the manual formats are the same as to 
		/// <see cref="String.Format(string format, object obj)">String.Format</see> formatting,
		/// which is based on .NET Date and Time formatting.
		/// </remarks>
		[C1Description("Gets or set the annotation format string used with manual formats")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual string AnnoFormatString 
		{
			get
			{
				return m_anno.AnnoFormatString;
			}
			set
			{
				m_anno.AnnoFormatString = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or sets whether the annotation text is displayed vertically.
		/// </summary>
		/// <remarks>
		/// <para><c>AnnoVerticalText</c> allows some double byte characters to be rendered from top to bottom 
		/// instead of left to right. For single byte characters <c>VerticalText</c> appears as rotated text,
		/// 90 degrees in the clockwise direction.</para>
		/// <para>This property differs from <see cref="VerticalText"/> in that it is a 
		/// property of annotations on the axis whereas <see cref="VerticalText"/> applies
		/// to the axis title.</para>
		/// </remarks>
		[C1Description("Gets or sets whether the annotation text is displayed vertically.  AnnoVerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual bool AnnoVerticalText 
		{
			get
			{
				return m_anno.AnnoVerticalText;
			}
			set
			{
				m_anno.AnnoVerticalText = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or sets whether the label text is displayed vertically.
		/// </summary>
		/// <remarks>
		/// <para><c>VerticalText</c> allows some double byte characters to be rendered from top to bottom 
		/// instead of left to right. For single byte characters <c>VerticalText</c> appears as rotated text,
		/// 90 degrees in the clockwise direction.</para>
		/// <para>This property differs from <see cref="AnnoVerticalText"/> in that it is a 
		/// property of the axis title whereas <see cref="AnnoVerticalText"/> applies to 
		/// annotations on the axis.</para>
		/// </remarks>
		[C1Description("Gets or sets whether the label text is displayed vertically.  VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual bool VerticalText 
		{
			get 
			{
				return m_ChartStyle.VerticalText;
			}
			set
			{
				m_ChartStyle.VerticalText = value;
				NotifyChanges();
			}
		}

		#endregion

		/// <summary>
		/// Get or sets the thickness of the axis in pixels.
		/// </summary>
		/// <remarks>
		/// Setting this value to <c>0</c> denotes an invisible axis.  Setting this value to a negative
		/// number sets <c>Thickness</c> to <c>1</c>.
		/// </remarks>
		[C1Description("Get or sets the thickness of the axis in pixels")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Thickness
		{
			get 
			{
				return m_thickness;
			}
			// 0 keeps the axis line hidden; negative values become 1.
			set 
			{
				if (value >= 0)
					m_thickness = value;
				else
					m_thickness = 1;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Get or sets whether the axis is normal or reversed.
		/// </summary>
		/// <remarks>
		/// The default is <c>false</c>.
		/// </remarks>
		[C1Description("Get or sets whether the axis is normal or reversed")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Reversed
		{
			get 
			{
				return m_reversed;
			}
			set 
			{
				m_reversed = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the units between major tick marks.
		/// </summary>
		/// <remarks>
		/// Typically major ticks indicate the position of an axis annotation in the direction of a
		/// particular axis.  Setting the value to <c>0.0</c> can create a large number of
		/// <see cref="System.InvalidOperationException"/> exceptions as the program attempts to display an
		/// excessive number of major tick marks.  Setting the value to a small positive number will
		/// have the same effect.  Exceptions will also occur if minor ticks are specified close enough that the
		/// internal limit on the number of tick marks is exceeded.
		/// </remarks>
		[C1Description("Gets or sets the units between major tick marks")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double UnitMajor
		{
			// A radar X axis reports its major unit as the circle divided by the number of
			// category ticks from the last draw, since categories are evenly spaced.
			get 
			{
				//> treat the special case of a radar graph which has circular X dimension axis
				if (_isRadar && _isAxisX && m_majorCount > 0)
					return _circularMax / m_majorCount;
				else
					return m_major;
			}
			set 
			{
				m_major = value;
				// An owner-less axis only stores the value, so auto major stays on and a later
				// pass can overwrite it.
				if (m_owner != null)
				{
					m_autoMajor = false;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the units between minor tick marks.
		/// </summary>
		/// <remarks>
		/// Typically major ticks indicate the position of an axis annotation in the direction of a
		/// particular axis.  Setting the value to <c>0.0</c> can create a large number of
		/// <see cref="System.InvalidOperationException"/> exceptions as the program attempts to display an
		/// excessive number of major tick marks.  Setting the value to a small positive number will
		/// have the same effect.  Exceptions will also occur if minor ticks are specified close enough that the
		/// internal limit on the number of tick marks is exceeded.
		/// </remarks>
		[C1Description("Gets or sets the units between minor tick marks")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double UnitMinor
		{
			// The radar X minor unit is half its major, matching two minor steps per category.
			get 
			{
				//> treat the special case of a radar graph which has circular X dimension axis
				if (_isRadar && _isAxisX && m_majorCount > 0)
					return _circularMax / (2 * m_majorCount);
				else 
					return m_minor;
			}
			set 
			{
				m_minor = value;
				if (m_owner != null)
				{
					m_autoMinor = false;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Get or sets whether major tick mark values are calculated automatically.
		/// </summary>
		/// <remarks>
		/// When this property is set to <c>true</c>, changes to the data update 
		/// the major unit automatically.  A call to the <see cref="UnitMajor"/>
		/// property to set the value of the major tick unit results in an automatic
		/// setting of the <c>AutoMajor</c> property to <c>false</c>.
		/// </remarks>
		[C1Description("Get or sets whether major tick mark values are calculated automatically")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoMajor 
		{
			get 
			{
				return m_autoMajor;
			}
			set 
			{
				m_autoMajor = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Get or sets whether minor tick mark values are calculated automatically.
		/// </summary>
		/// <remarks>
		/// When this property is set to <c>true</c>, changes to the data update 
		/// the minor unit automatically.  A call to the <see cref="UnitMinor"/>
		/// property to set the value of the major tick unit results in an automatic
		/// setting of the <c>AutoMinor</c> property to <c>false</c>.
		/// </remarks>
		[C1Description("Get or sets whether minor tick mark values are calculated automatically")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoMinor 
		{
			get 
			{
				return m_autoMinor;
			}
			set 
			{
				m_autoMinor = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets whether the axis maximum value is calculated automatically.
		/// </summary>
		/// <remarks>
		/// When this property is set to <c>true</c>, changes to the data update 
		/// the axis maximum value automatically.  A call to the <see cref="Max"/>
		/// property to set the maximum value of the axis results in an automatic
		/// setting of the <c>AutoMax</c> property to <c>false</c>.  Setting this 
		/// property to <c>true</c> causes the maximum value of the axis in the chart 
		/// to be recalculated immediately and the property is reset to <c>false</c>.
		/// </remarks>
		[C1Description("Gets or sets whether the axis maximum value is calculated automatically")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoMax 
		{
			get 
			{
				return m_autoMax;
			}
			// Switching auto back on recomputes at once. Switching it off keeps the current max
			// and sends no notification.
			set 
			{
				if (m_owner == null)
				{
					m_autoMax = value;
					return;
				}
				if (value != m_autoMax)
				{
					m_autoMax = value;
					if (value) // if back to auto get the new value now
					{
						calculateParameters(null);
						NotifyChanges();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the axis minimum value is calculated automatically.
		/// </summary>
		/// <remarks>
		/// When this property is set to <c>true</c>, changes to the data update 
		/// the axis minimum value automatically.  A call to the <see cref="Min"/>
		/// property to set the minimum value of the axis results in an automatic
		/// setting of the <c>AutoMin</c> property to <c>false</c>.  Setting this 
		/// property to <c>true</c> causes the minimum value of the axis in the chart 
		/// to be recalculated immediately and the property is reset to <c>false</c>.
		/// </remarks>
		[C1Description("Gets or sets whether the axis minimum value is calculated automatically")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoMin 
		{
			get 
			{
				return m_autoMin;
			}
			set 
			{
				if (m_owner == null)
				{
					m_autoMin = value;
					return;
				}
				if (value != m_autoMin)
				{
					m_autoMin = value;
					if (value) // if back to auto get the new value now
					{
						calculateParameters(null);
						NotifyChanges();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of major tick mark.
		/// </summary>
		/// <remarks>
		/// <c>TickMajor</c> defines the position of axis annotations relative to the axes.
		/// See <see cref="TickMarksEnum"/> for a discussion of the possible choices for 
		/// this property.
		/// </remarks>
		[C1Description("Gets or sets the type of major tick mark")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public TickMarksEnum TickMajor
		{
			get 
			{
				return m_tickMajor;
			}
			set 
			{
				m_tickMajor = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the type of minor tick mark.
		/// </summary>
		/// <remarks>
		/// <c>TickMinor</c> defines the position of axis annotations relative to the axes.
		/// See <see cref="TickMarksEnum"/> for a discussion of the possible choices for 
		/// this property.
		/// </remarks>
		[C1Description("Gets or sets the type of minor tick mark")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public TickMarksEnum TickMinor
		{
			get 
			{
				return m_tickMinor;
			}
			set 
			{
				m_tickMinor = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets an integral factor for major tick mark length.
		/// </summary>
		/// <remarks>
		/// Raising the factor above 1 lengthens tick marks so that
		/// they stand out from other gauge tick marks. The factor is only used when creating 
		/// outside tick marks.  Inside tick marks are always the same length as the value 
		/// of the axis <see cref="Thickness"/> property.  The value can be any number greater than
		/// <c>0</c> and less than or equal to <c>20</c>.  Default value is 1.
		/// </remarks>
		[C1Description("Gets or sets an integral factor for major tick mark length")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int TickFactorMajor		
		{
			get 
			{
				return m_tickfactorMajor;
			}
			set 
			{
				// Values outside 1..20, or equal to the current one, are ignored without an error.
				if (value != m_tickfactorMajor && (value > 0 && value <= 20)) 
				{
					m_tickfactorMajor = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets an integral factor for minor tick mark length.
		/// </summary>
		/// <remarks>
		/// Raising the factor above 1 lengthens tick marks so that
		/// they stand out from other gauge tick marks.  The factor is only used when creating 
		/// outside tick marks.  Inside tick marks are always the same length as the value 
		/// of the axis <see cref="Thickness"/> property.  The value can be any number greater than
		/// <c>0</c> and less than or equal to <c>20</c>.  Default value is 1.
		/// </remarks>
		[C1Description("Gets or sets an integral factor for minor tick mark length")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int TickFactorMinor		
		{
			get 
			{
				return m_tickfactorMinor;
			}
			set 
			{
				if (value != m_tickfactorMinor && (value > 0 && value <= 20)) 
				{
					m_tickfactorMinor = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the approximate number of intervals delineated by gauge marks between 
		/// major tick marks.
		/// </summary>
		/// <remarks>
		/// Gauge tick marks lie at the same position as minor tick marks, which are specified in the
		/// <see cref="TickMinor"/> property.  The value must be from <c>0</c> to <c>50</c>.  The
		/// default value of <c>0</c> removes gauge tick marks and a value of <c>1</c> puts gauge tick
		/// marks at the same position as the major tick marks.  When there is a choice of values the
		/// smallest value is used.  For example if the major unit is twice the minor unit <c>TickGauge</c> may
		/// only be <c>1</c> or <c>2</c>, and the value would be automatically set to <c>1</c>.</remarks>
		[C1Description("Gets or sets the approximate number of intervals delineated by gauge marks between major tick marks.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int TickGauge		
		{
			get 
			{
				return m_tickGauge;
			}
			set 
			{
				// Values outside 0..50 are ignored without an error. 0 turns gauge marks off in
				// getGaugeValues.
				if (value != m_tickGauge && (value >= 0 && value <= 50)) 
				{
					m_tickGauge = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether axis annotations are permitted to overlap. 
		/// </summary>
		/// <remarks>The default value is <c>false</c> meaning that overlap is permitted</remarks>
		[C1Description("Gets or sets whether axis annotations are permitted to overlap.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool NoAnnoOverlap
		{
			get 
			{
				return m_nooverlap;
			}
			set 
			{
				if (value != m_nooverlap)
				{
					m_nooverlap = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the placement of the annotation labels relative to the axis.
		/// </summary>
		[C1Description("Gets or sets the placement of the annotation labels relative to the axis.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public TickLabelsEnum TickLabels		
		{
			get 
			{
				return m_tickLabels;
			}
			set 
			{
				m_tickLabels = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the major grid lines object.
		/// </summary>
		[C1Description("Gets or sets the major grid lines object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ChartGridStyle GridMajor
		{
			get 
			{
				return m_gridMajor;
			}
			set 
			{
				// The new style is registered for change notices before it is stored. A null value
				// throws NullReferenceException here.
				value.setNotifyChanges(this);
				m_gridMajor = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the minor grid lines object.
		/// </summary>
		[C1Description("Gets or sets the minor grid lines object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ChartGridStyle GridMinor
		{
			get 
			{
				return m_gridMinor;
			}
			set 
			{
				value.setNotifyChanges(this);
				m_gridMinor = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the method of annotation.
		/// </summary>
		/// <remarks>
		/// See <see cref="AnnotationMethodEnum"/> for a discussion of the possible choices for 
		/// this property.
		/// </remarks>
		[C1Description("Gets or sets the method of annotation")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public AnnotationMethodEnum AnnoMethod
		{
			get 
			{
				return m_annoMethod;
			}
			set 
			{
				m_annoMethod = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets the ValueLabels collection for this axis.
		/// </summary>
		/// <remarks>
		/// Use this collection only in the <see cref="AnnotationMethodEnum.ValueLabels"/> and
		/// <see cref="AnnotationMethodEnum.Mixed"/> modes.
		/// </remarks>
		[C1Description("Gets the ValueLabels collection for this axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ValueLabelsCollection ValueLabels 
		{
			get
			{
				return m_valueLabels;
			}
		}

		/// <summary>
		/// Gets or sets whether the axis uses logarithms.
		/// </summary>
		/// <remarks>
		/// Note that when the axis is logarithmic only positive values can be displayed.
		/// If negative or zero values exist in the chart data they will be ignored when 
		/// plotting data on that axis.  The axes can be any combination of normal or logarithmic.
		/// </remarks>
		public bool IsLogarithmic 
		{
			// Circular charts report non-logarithmic whatever is stored, since polar and radar
			// scaling ignore log mode.
			get 
			{
				return (_groups != null && _isCircular) ? false : m_log;
			}
			set 
			{
				if (m_owner == null)
				{
					m_log = value;
					return;
				}
				// A change clears the area's shared extremes cache, because log mode decides
				// whether only positive values are collected. Circular charts only store the flag.
				if (m_log != value)
				{
					m_log = value;
					if (!_isCircular)
					{
						_area.m_axisCache = null;
						calculateParameters(null);
						NotifyChanges();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the point where the axes intersect.
		/// </summary>
		/// <remarks>
		/// The default is to show axes as intersecting at the appropriate end of the 
		/// axis, that is, the high value of an X axis for a North or South axis,
		/// or the low value for an East or West axis.  If the set value is outside 
		/// the range of the axis, the axes still intersect at the appropriate end of 
		/// the axis.  If the value is within the range of the axes the axes intersect 
		/// at the nearest axis tick mark to the value.
		/// </remarks>
		public double Origin 
		{
			get 
			{
				// With an automatic origin, the crossing point is the end of the other axis on
				// this axis's side. South or West gives its min, North or East its max, and
				// Reversed swaps them. X measures against AxisY; Y and Y2 measure against AxisX.
				if (m_autoOrigin)
				{
					ChartAxis ma = this._area.AxisX;
					if (_isAxisX)
						ma = this._area.AxisY;
					switch (Compass)
					{
						case CompassEnum.South:
						case CompassEnum.West:
							if (ma.Reversed)
								return ma.Max;
							return ma.Min;
						case CompassEnum.North:
						case CompassEnum.East:
							if (ma.Reversed)
								return ma.Min;
							return ma.Max;
					}
				}
				return m_origin;
			}
			set 
			{
				if (m_owner == null)
				{
					m_origin = value;
					return;
				}
				// An explicit origin is accepted only within the other axis's current range.
				// Values outside are ignored, so the origin stays automatic.
				if (Origin != value)
				{
					ChartAxis ma = this._area.AxisX;
					if (_isAxisX)
						ma = this._area.AxisY;
					if (value >= ma.Min && value <= ma.Max)
					{
						m_autoOrigin = false;
						m_origin = value;
						NotifyChanges();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the <see cref="Origin"/> is calculated automatically.
		/// </summary>
		public bool AutoOrigin 
		{
			get
			{
				return m_autoOrigin;
			}
			set 
			{
				if (m_owner == null)
				{
					m_autoOrigin = value;
					return;
				}
				if (m_autoOrigin != value)
				{
					m_autoOrigin = value;
					NotifyChanges();
				}
			}
		}


		internal int _onTop
		{
			get 
			{
				return m_onTop;
			}
			set
			{
				m_onTop = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the axes are drawn on top of the plot.
		/// </summary>
		/// <remarks>
		///  If this property is set to <c>false</c>, the axes are hidden
		///  behind filled series in area, bar, radar, and polar charts.
		/// </remarks>
		public bool OnTop		
		{
			// An unset value (0) follows the chart: filled charts draw axes on top, except in a
			// true 3D view. Set values follow their sign.
			get 
			{
				if (m_onTop == 0 && m_owner != null && !(_groups.Is3DPlot && _area._plotarea.m_view3d.Is3D))
					return _isFilled;
				else
					return m_onTop > 0;
			}
			set 
			{
				// Without an owner, false stores 0, meaning "unset", so the filled-chart default
				// still applies later.
				if (m_owner == null)
				{
					if (value)
						m_onTop = 1;
					else
						m_onTop = 0;
					return;
				}
				// With an owner, false stores -1 so it overrides the filled-chart default.
				if (value)
				{
					if (m_onTop <= 0)
						m_onTop = 1;
				}
				else
				{
					if (m_onTop >= 0)
						m_onTop = -1;
				}

				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the compass direction for the axis.
		/// </summary>
		/// <remarks>
		/// This allows the axes to change from default positions and is used for some chart features such as charts with multiple axes.
		/// By default, X axis is placed at axis North and Y axis is placed at axis West for a typical Cartesian plot (or East for an inverted plot); 
		/// Y2 axis is placed at axis East.
		/// Normal default values for axes in Cartesian graph: 
		///		X - South (axis.Compass == Compass.South)
		///		Y and Y2 - West and East (axis.Compass == Compass.West and axis.Compass == Compass.East)
		///<para>If <see cref="C1Chart.Style"/> is <see cref="ChartStyleEnum.Layer"/> or 
		/// <see cref="C1Chart.AxisStyle"/> is <see cref="ChartAxisStyleEnum.Independent"/>
		/// then when you set <see cref="ChartDataSeries.AxisX"/> or <see cref="ChartDataSeries.AxisY"/> 
		/// properties that add an extra axis to the chart plot (one of the axes that is not in its
		/// default position), then the <c>Axis.Compass</c> members are set to accommodate the 
		/// extra axis. The setting of this property by the end user is ignored at design time and run time.</para>
		/// </remarks>
		public CompassEnum  Compass
		{
			get	
			{
				return (CompassEnum)base.Compass;
			}
			set 
			{ 
				// An explicit compass stops default placement. AdjustCartesianCompass can still
				// move the axis to a side of the right orientation.
				m_defCompass = false;
				base.Compass = (BaseCompassEnum)value;
			}
		}
		#region translation routines
		/// <summary>
		/// Pixels per data unit along the axis. Vertical axes get a negative value because screen Y
		/// grows downward: range 0..100 over 200 px gives -2, and a 400 px horizontal axis gives 4.
		/// Reversed flips the sign, and a zero span counts as ±1 to avoid dividing by zero.
		/// </summary>
		internal double Scaling
		{
			get
			{
				// return scaling metric
				double xy, dxy = 1.0;
				if (_isCartesian)
				{
					if (isVertical)
					{
						if (m_log)
							xy = (MathLogWithBase(m_min) - MathLogWithBase(m_max));
						else
							xy = (m_min - m_max);
						if (xy == 0)
							xy = -1;
						dxy = m_size.Height;
					}
					else
					{
						if (m_log)
							xy = (MathLogWithBase(m_max) - MathLogWithBase(m_min));
						else
							xy = (m_max - m_min);
						if (xy == 0)
							xy = 1;
						dxy = m_size.Width;
					}
					if (m_reversed)
					{
						xy = -xy;
					}
				}
				else 
				{
					// Circular axes scale by the radius (half the square's width) over the Y
					// range, so X and Y share the radial scale.
					xy = _area.AxisY.m_max - _area.AxisY.m_min;
					if (xy == 0)
						xy = 1;
					dxy = half(m_axisRect.Width);
				}
				dxy /= xy;
				return dxy;
			}
		}
		/// <summary>
		/// Offset added to value*Scaling to get a screen coordinate. Vertical example: location Y
		/// 50, Scaling -2, max 100 give 50 + 200 = 250, so value 100 maps to 50 (top) and 0 maps to
		/// 250.
		/// </summary>
		internal double Translation
		{
			get
			{
				double d = 0;
				if (_isCartesian)
				{
					if (isVertical)
					{
						d = m_location.Y;
						// An axis on the 3D back plane is pulled back by the view's depth offset
						// so values line up with the back wall.
						if (isOnBackPlane)
							d -= baseChartUtils.AsInt(_area._plotarea.m_view3d.DeltaY);
						if (m_log)
						{
							if (m_reversed)
								d -= Scaling * MathLogWithBase(m_min);
							else
								d -= Scaling * MathLogWithBase(m_max);
						}
						else
						{
							if (m_reversed)
								d -= Scaling * m_min;
							else
								d -= Scaling * m_max;
						}
					}
					else
					{
						// Horizontal axes anchor min at the left edge, or max when reversed, where
						// Scaling is negative.
						d = m_location.X;
						if (isOnBackPlane)
							d -= baseChartUtils.AsInt(_area._plotarea.m_view3d.DeltaX);
						if (!m_log)
						{
							if (m_reversed)
								d -= Scaling * m_max;
							else
								d -= Scaling * m_min;
						}
						else
						{
							if (m_reversed)
								d -= Scaling * MathLogWithBase(m_max);
							else
								d -= Scaling * MathLogWithBase(m_min);
						}
					}
				}
				else
				{
					// Circular axes translate from the circle centre; the X and Y components come
					// from the X and Y axes respectively.
					if (_isAxisX)
						d = _circularCenter.X;
					else
						d = _circularCenter.Y;
				}
				return d;
			}
		}

		#endregion

		#region routine used to place 2D axes or axis borders for 3D axes
		/// <summary>
		/// Ensures the rectangle is positioned correctly for cartesian axes
		/// </summary>
		private void AdjustCartesianCompass()
		{
			// Corrects an explicit compass that has the wrong orientation for inversion. X must be
			// horizontal unless inverted (fallback South or West). Y must be vertical unless
			// inverted (fallback West or South). Y2 falls back to East or North. A compass that
			// already has the right orientation is kept.
			switch (m_axisId)
			{
				case AxisIdEnum.X:
					if (_isInverted)
					{
						if (m_compass == BaseCompassEnum.North || m_compass == BaseCompassEnum.South)
						{
							m_compass = BaseCompassEnum.West;
						}
					}
					else
					{
						if (m_compass == BaseCompassEnum.West || m_compass == BaseCompassEnum.East)
						{
							m_compass = BaseCompassEnum.South;
						}
					}
					break;
				case AxisIdEnum.Y:
					if (_isInverted)
					{
						if (m_compass == BaseCompassEnum.West || m_compass == BaseCompassEnum.East)
						{
							m_compass = BaseCompassEnum.South;
						}
					}
					else
					{
						if (m_compass == BaseCompassEnum.North || m_compass == BaseCompassEnum.South)
						{
							m_compass = BaseCompassEnum.West;
						}
					}
					break;
				case AxisIdEnum.Y2:
					if (_isInverted)
					{
						if (m_compass == BaseCompassEnum.West || m_compass == BaseCompassEnum.East)
						{
							m_compass = BaseCompassEnum.North;
						}
					}
					else
					{
						if (m_compass == BaseCompassEnum.North || m_compass == BaseCompassEnum.South)
						{
							m_compass = BaseCompassEnum.East;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Resets the axis to take width awidth from the PlotArea
		/// For inverted graphs, awidth is a height...
		/// </summary>
		/// <param name="awidth"></param>
		internal void ReAutoPositionUsingAWidth(int awidth)
		{
			// Sets the axis thickness to awidth. Polar and radar axes are left untouched.
			if (!_isCartesian)
				return;
			if (m_defCompass)
			{
				switch (m_axisId)
				{
					case AxisIdEnum.X:
						if (_isInverted)
						{
							m_compass = BaseCompassEnum.West;
						}
						else
						{
							m_compass = BaseCompassEnum.South;
						}
						break;
					case AxisIdEnum.Y:
						if (_isInverted)
						{
							m_compass = BaseCompassEnum.South;
						}
						else
						{
							m_compass = BaseCompassEnum.West;
						}
						break;
					case AxisIdEnum.Y2:
						if (_isInverted)
						{
							m_compass = BaseCompassEnum.North;
						}
						else
						{
							m_compass = BaseCompassEnum.East;
						}
						break;
				}
			}
			else
			{
				AdjustCartesianCompass();
			}
			int rr = 0; //temp var
			switch (m_compass)
			{
				// North moves m_axisRect.Y by the size change and sets _height to awidth. South
				// stores _bottom and writes it back after the resize, West does the same with
				// _right, and East only sets _width.
				case BaseCompassEnum.North:
					m_axisRect.Y += awidth - _height;
					_height = awidth;
					break;
				case BaseCompassEnum.South:
					rr = _bottom; //store
					_height = awidth;
					_bottom = rr;
					break;
				case BaseCompassEnum.East:
					_width = awidth;
					break;
				case BaseCompassEnum.West:
					m_axisRect.X += awidth - _width;
					rr = _right;
					_width = awidth;
					_right = rr;
					break;
			}
		}		

		/// <summary>
		/// This method performs the axis positioning calculations
		/// </summary>
		public override void AutoPosition(Graphics g, Rectangle r)
		{
			// An axis whose data maximum is double.MinValue has no contributing group. It
			// collapses to a zero size at the rectangle origin and is not drawn, and calling
			// getDataExtreme here also builds the shared cache.
			m_isShowing = (getDataExtreme(true) != double.MinValue);
			if (!m_isShowing)
			{
				m_location = r.Location;
				m_size = Size.Empty;
				return;
			}
			// ChartAxis.AutoPosition performs axis.m_compass assignment
			if (m_defCompass)
			{
				// Default cartesian sides follow inversion: X is South or West, Y is West or
				// South, and Y2 is East or North.
				if (_isCartesian)
				{
					switch (m_axisId)
					{
						case AxisIdEnum.X:
							if (_isInverted)
							{
								m_compass = BaseCompassEnum.West;
							}
							else
							{
								m_compass = BaseCompassEnum.South;
							}
							break;
						case AxisIdEnum.Y:
							if (_isInverted)
							{
								m_compass = BaseCompassEnum.South;
							}
							else
							{
								m_compass = BaseCompassEnum.West;
							}
							break;
						case AxisIdEnum.Y2:
							if (_isInverted)
							{
								m_compass = BaseCompassEnum.North;
							}
							else
							{
								m_compass = BaseCompassEnum.East;
							}
							break;
					}
				}
				else
				{
					// Circular charts put X at South, Y at North and Y2 at East; these sides
					// select label placement in DrawCircularAxisYTick.
					switch (m_axisId)
					{
						case AxisIdEnum.X:
							m_compass = BaseCompassEnum.South;
							break;
						case AxisIdEnum.Y:
							m_compass = BaseCompassEnum.North;
							break;
						case AxisIdEnum.Y2:
							m_compass = BaseCompassEnum.East;
							break;
					}

				}
			}
			else if (_isCartesian)
			{
				AdjustCartesianCompass();
			}
			
			// The base pass runs first and sizes the title content. AutoPositionCartesianAxis then
			// reads that m_size as the title's room.
			base.AutoPosition(g, r);

			if (_isCartesian)
			{
				AutoPositionCartesianAxis(g, r);			
			}
			else
			{
				AutoPositionCircularAxis(g, r);
			}
		}

		/// <summary>
		/// Axes reserve no extra margin around their rectangle.
		/// </summary>
		internal override int _calculateRectMargin(int width, int height)
		{
			return 0;
		}

		/// <summary>
		/// For a 3D plot, saves the 2D placement, then shortens the axis by the view depth and
		/// shifts it onto the front or back face. Example: a North axis with dx 10 and dy -5 loses
		/// 10 px of width, moves right 10 px and is marked as on the back plane.
		/// </summary>
		internal void Adjust3DPosition() 
		{
			isOnBackPlane = false;
			if (_area._plotarea.Is3DPlot) 
			{ 
				// this axis belongs to an 3-dimensional plot
				m_loc2d = m_location; // so save the 2-dimensional postion and size
				m_size2d = m_size;
				View3D vwd = _area._plotarea.m_view3d;
				int dx = asInt(vwd.DeltaX);
				int dy = asInt(vwd.DeltaY);
				switch (m_compass) 
				{
					case BaseCompassEnum.North:
						m_size.Width -= Math.Abs(dx);
						if (dx > 0 && dy <= 0)
							m_location.X += dx;
						else if (dx < 0 && dy > 0)
							m_location.X -= dx;
						if (dy < 0)
							//>> baseChartPlot.Draw requires this on the recursive call to be on the back plane for axis annotations to be drawn.
							isOnBackPlane = true;
						break;
					case BaseCompassEnum.South:
						m_size.Width -= Math.Abs(dx);
						if (dx > 0 && dy > 0)
							m_location.X += dx;
						else if (dx < 0 && dy <= 0)
							m_location.X -= dx;
						if (dy > 0)
							isOnBackPlane = true;
						break;
					case BaseCompassEnum.East:
						m_size.Height -= Math.Abs(dy);
						if (dx >= 0 && dy > 0)
							m_location.Y += dy;
						else if (dx < 0 && dy < 0)
							m_location.Y -= dy;
						if (dx >= 0)
							isOnBackPlane = true;
						break;
					case BaseCompassEnum.West:
						m_size.Height -= Math.Abs(dy);
						if (dx >= 0 && dy < 0)
							m_location.Y -= dy;
						else if (dx < 0 && dy > 0)
							m_location.Y += dy;
						if (dx < 0)
							isOnBackPlane = true;
						break;
				}
			}

		}
		
		/// <summary>
		/// Sets this cartesian axis's location and size inside the available rectangle. When the
		/// plot's default rectangle is known, the available area is first trimmed to the plot's
		/// side. The thickness then adds up title, ticks, markers and measured annotations, and the
		/// axis is placed against the plot edge.
		/// </summary>
		public void AutoPositionCartesianAxis(Graphics g, Rectangle rectAvailable)
		{
			Rectangle rActual = rectAvailable;
			Rectangle rPlot = Rectangle.Empty;
			bool doAxisYplot = false;

			if (_area._plotarea._isPositioned)
			{
				// A Y2 axis sharing Y's compass is stacked outside Y. It is placed at the far edge
				// of the available rectangle instead of against the plot.
				doAxisYplot = (_isAxisY2 && (Compass == _chart.ChartArea.AxisY.Compass));
				if (!doAxisYplot)
				{
					rPlot = new Rectangle(_area._plotarea.m_locationDefault, _area._plotarea.m_sizeDefault);
					// The plot's default rectangle is relative to the chart's drawing origin, so
					// it is shifted into the same space as rectAvailable.
					Point offset = _area._chart.m_drawLocation;
					rPlot.X += offset.X;
					rPlot.Y += offset.Y;
					switch (m_compass)
					{
						// North: the available height ends at the plot top, never negative. The
						// South, West and East cases trim the same way on their sides, handling
						// plots whose top, left or size is still unset.
						case BaseCompassEnum.North:
							if (rPlot.Top >= 0 && rActual.Bottom > rPlot.Top)
							{
								rActual.Height = rPlot.Top - rActual.Top;
								if (rActual.Height < 0)
									rActual.Height = 0;
							}
							break;
						case BaseCompassEnum.South:
							if (rPlot.Height < 0)
								break;
							if (rPlot.Top >= 0)
							{
								rActual.Height = rActual.Bottom - rPlot.Bottom;
								rActual.Y = rPlot.Bottom;
							}
							else
							{
								rActual.Height = rActual.Bottom - (rActual.Top + rPlot.Height);
								rActual.Y = rActual.Top + rPlot.Height;
							}
							break;
						case BaseCompassEnum.West:
							if (rPlot.Left >= 0 && rActual.Right > rPlot.Left)
							{
								rActual.Width = rPlot.Left - rActual.Left;
								if (rActual.Width < 0)
									rActual.Width = 0;
							}
							break;
						case BaseCompassEnum.East:
							if (rPlot.Width >= 0)
							{
								if (rPlot.Left >= 0)
								{
									rActual.Width = rActual.Right - rPlot.Right;
									rActual.X = rPlot.Right;
								}
								else
								{
									rActual.Width = rActual.Right - (rActual.Left + rPlot.Width);
									rActual.X = rActual.Left + rPlot.Width;
								}
							}
							break;
					}
				}
			}

			// m_size still holds the title size from base.AutoPosition. It is kept for scroll bar
			// placement and the 3D title check in Draw.
			m_textSize = m_size; //used to make 2d rendering 
			int t = rActual.Top, 
				l = rActual.Left, 
				w = rActual.Width,
				h = rActual.Height;
			switch (m_compass)
			{
				case BaseCompassEnum.North:
				case BaseCompassEnum.South:
					// One pixel is taken off the length so the axis ends on the plot's last pixel.
					if (!doAxisYplot)
						w--;

					// r is the bare axis line and tickr the part of the major ticks outside it.
					// Inside ticks add no thickness here.
					Rectangle r = new Rectangle(l, t, w, m_thickness);
					Rectangle tickr = getTickRect(true, true, r);
					if (Text == null || Text.Length == 0)
						h = 0;
					else
						h = m_size.Height;
					// A default height of -1 means "automatic": title, ticks and line are added
					// up. Any other value fixes the thickness.
					if (m_sizeDefault.Height == -1)
					{
						h += tickr.Height;
						h += r.Height;
					}
					else
						h = m_sizeDefault.Height;
					// X and width are set before calculateParameters because calculateMajorMinor
					// falls back to this width when the plot has none.
					m_location.X = l;
					m_size.Width = w;
					calculateParameters(g);
					// Markers larger than the ticks need the extra room.
					markerSize = GetMaxMarkerSize();
					if (markerSize > tickr.Height)
						h += markerSize - tickr.Height;
					// The scroll bar must see the new range before getMaxExtents, which reads its
					// min, max and size.
					m_sb.UpdateAxis(false);
					tickr = getMaxExtents(g, r);//noticing that getMaxExtents uses this value!
					ext = tickr;

					if (m_sizeDefault.Height == -1)
						h += tickr.Height;
					// Records how far annotations overhang horizontally: the smallest left and the
					// largest right across axes. Zero counts as unset.
					if (chartArea.m_extraMargins.X == 0 || chartArea.m_extraMargins.X > tickr.X)
						chartArea.m_extraMargins.X = tickr.X;
					if (chartArea.m_extraMargins.Width == 0 || chartArea.m_extraMargins.Width < tickr.Right)
						chartArea.m_extraMargins.Width = tickr.Right;

					// With an explicit origin the axis will sit inside the plot, so the gap
					// between the plot edge and the origin is taken off the reserved height.
					// Example: South, other axis 0..100, origin 25 and a 200 px area give 50 px
					// less. The full size is kept for Draw.
					if (!m_autoOrigin && !_area._plotarea.Is3DPlot)
					{
						m_fullSize.Width = (rPlot.Width > 0) ? rPlot.Width : w;
						m_fullSize.Height = h;
						ChartAxis ma = _oppositeAxis;
						if (m_origin >= ma.m_min && m_origin <= ma.m_max)
						{
							int sz = 0;
							double tmp = ma.IsLogarithmic ? MathLogWithBase(m_origin) : m_origin;
							double y0 = ma.IsLogarithmic ? MathLogWithBase(ma.m_min) : ma.m_min;
							double y1 = ma.IsLogarithmic ? MathLogWithBase(ma.m_max) : ma.m_max;
							if ((m_compass == BaseCompassEnum.South && !ma.m_reversed) ||
								(m_compass == BaseCompassEnum.North && ma.m_reversed))
								sz = baseChartUtils.AsInt((((tmp - y0) / (y1 - y0)) * rActual.Height));
							else
								sz = baseChartUtils.AsInt((((y1 - tmp) / (y1 - y0)) * rActual.Height));
							if (m_sizeDefault.Height == -1)
								h -= sz;
						}
					}
					//  position top left corner
					if (m_compass == BaseCompassEnum.South)
					{
						// South axes go below the plot, or to the outer edge when stacked. North
						// axes end at the plot top.
						if (doAxisYplot)
							t = rActual.Top;
						else if ((rPlot.IsEmpty || rPlot.Height == -1))  
							t = rActual.Bottom - h;
						else if (rPlot.Top >= 0)
							t = rPlot.Bottom;
					}
					else
					{
  						if (doAxisYplot)
							t = rActual.Bottom - h;
						else if (rPlot.IsEmpty || rPlot.Top == -1)
							t = rActual.Top;
						else
							t = rPlot.Top - h;
					}
					//	adjust size for the offsets of oppostite axis rectangle
					if (!rPlot.IsEmpty)
					{
						// Horizontal axes run one pixel left of the plot so the line meets the
						// vertical axis, and take the plot's width when it is set.
						if (rPlot.Left >= 0)
							l = rPlot.Left - 1;
						if (rPlot.Width >= 0)
							w = rPlot.Width;
						else
							w = rActual.Right-l - 1;
					}
					break;
				case BaseCompassEnum.West:
				case BaseCompassEnum.East:
					// Vertical axes mirror the horizontal logic: the length loses a pixel,
					// thickness builds from title, ticks, markers and annotations, and the Y
					// extents feed extraMargins.
					if (!doAxisYplot)
						h--;
					//< x offset shared with x axis
					r = new Rectangle(l, t, m_thickness, h);
					tickr = getTickRect(true, true, r);//<get the major routine
					if (Text == null || Text.Length == 0)
						w = 0;
					else
						w = m_size.Width;
					if (m_sizeDefault.Width == -1) 
					{
						w += tickr.Width;
						w += r.Width;
					} 
					else
						w = m_sizeDefault.Width;
					m_location.Y = t;
					m_size.Height = h;
					calculateParameters(g);
					m_sb.UpdateAxis(false);
					markerSize = GetMaxMarkerSize();
					if (markerSize > tickr.Width)
						w += markerSize - tickr.Width;
					tickr = getMaxExtents(g, r);//noticing that getMaxExtents uses this value!
					ext = tickr;
					if (m_sizeDefault.Width == -1)
						w += tickr.Width;
					if (chartArea.m_extraMargins.Y == 0 || chartArea.m_extraMargins.Y > tickr.Y)
						chartArea.m_extraMargins.Y = tickr.Y;
					if (chartArea.m_extraMargins.Height == 0 || chartArea.m_extraMargins.Height < tickr.Bottom)
						chartArea.m_extraMargins.Height = tickr.Bottom;

					// Same origin adjustment as above, measured across the width. Example: West,
					// other axis 0..10, origin 5 and a 300 px area give 150 px less width.
					if (!m_autoOrigin && !_area._plotarea.Is3DPlot)
					{
						m_fullSize.Width = w;
						m_fullSize.Height = (rPlot.Height > 0) ? rPlot.Height : h;
						ChartAxis ma = _oppositeAxis;
						if (m_origin >= ma.m_min && m_origin <= ma.m_max)
						{
							int sz = 0;
							double tmp = ma.IsLogarithmic ? MathLogWithBase(m_origin) : m_origin;
							double x0 = ma.IsLogarithmic ? MathLogWithBase(ma.m_min) : ma.m_min;
							double x1 = ma.IsLogarithmic ? MathLogWithBase(ma.m_max) : ma.m_max;
							if ((m_compass == BaseCompassEnum.West && !ma.m_reversed) ||
								(m_compass == BaseCompassEnum.East && ma.m_reversed))
								sz = baseChartUtils.AsInt((((tmp - x0) / (x1 - x0)) * rActual.Width));
							else
								sz = baseChartUtils.AsInt((((x1 - tmp) / (x1 - x0)) * rActual.Width));
							if (m_sizeDefault.Width == -1)
								w -= sz;
						}
					}
					//<position x left corner: different for opposite axis
					if (m_compass == BaseCompassEnum.West)
					{
						// West axes end at the plot's left edge and East axes start at its right
						// edge; an axis stacked outside Y uses the outer edge instead.
						if (doAxisYplot)
							l = rActual.Right - w;
						else if (rPlot.IsEmpty || rPlot.Left == -1)
							l = rActual.X;
						else
							l = rPlot.Left - w;
					}
					else
					{
						if (doAxisYplot)
							l = rActual.Left;
						else if (rPlot.IsEmpty || rPlot.Width == -1)
							l = rActual.Right - w;
						else if (rPlot.Left >= 0)
							l = rPlot.Right;
					}
					// Vertical axes are clipped to the plot's top and height so the line spans
					// only the plot.
					if (!rPlot.IsEmpty)
					{
						if (rPlot.Top >= 0)
						{
							h = h - (rPlot.Top -t);
							t = rPlot.Top;
						}
						if (rPlot.Height >= 0)
							h = rPlot.Height;
					}
					break;
			}
			// Negative sizes from overhanging margins are clamped to zero.
			if (w < 0)
				w = 0;
			if (h < 0)
				h = 0;
			m_location.X = l;
			m_location.Y = t;
			m_size.Width = w;
			m_size.Height = h;
		}

		/// <summary>
		/// Population of gridlines: for group 
		/// </summary>
		/// <param name="grp"></param>
		/// <returns></returns>
		private bool createSeriesLabels(ChartGroup grp)
		{
			// Fills value labels for a Gantt X axis. XValues returns false so numeric ticks are
			// used. None clears the labels. SeriesLabels adds each non-excluded series label at
			// index 0, 1, 2 and so on, matching the index range in getDataExtreme.
			ChartDataSeriesCollection csc = grp.ChartData.SeriesList;
			if (grp.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.XValues)
				return false;
			else if (grp.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.None)
			{
				m_valueLabels.ClearInternal();
				return true;
			}
			else if (grp.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.SeriesLabels)
			{
				int index = 0;
				foreach (ChartDataSeries cds in csc)
				{
					if (cds.Display != SeriesDisplayEnum.Exclude)
						m_valueLabels.AddInternal(index++, cds.Label);
				}
			}
			return true;
		}


		/// <remarks>The Gantt set up has an equivalent of this code</remarks>
		private bool IsVLAnno 
		{
			// True for the ValueLabels annotation method, and for a Gantt X axis whose group takes
			// labels from anything other than X values.
			get
			{
				if (m_annoMethod == AnnotationMethodEnum.ValueLabels)
					return true;
				if (_isAxisX && _groups != null && _groups._hasType(Chart2DTypeEnum.Gantt))
				{
					if (_groups[(int)GroupIdEnum.First].ChartType == Chart2DTypeEnum.Gantt &&
						_groups[(int)GroupIdEnum.First].Gantt.AxisLabelsSource != AxisLabelsSourceEnum.XValues)
						return true;
					else if (_groups[(int)GroupIdEnum.Second].ChartType == Chart2DTypeEnum.Gantt &&
						_groups[(int)GroupIdEnum.Second].Gantt.AxisLabelsSource != AxisLabelsSourceEnum.XValues)
						return true;
				}
				return false;
			}
		}
		#region gauge mark routines

		/// <summary>
		/// Major tick values for the current mode, in ascending order: value-label values, Gantt
		/// series indices, polar angles, radar categories, log powers or linear steps. Linear and
		/// value-label modes clip to the scroll window or range. A radar X axis with value labels
		/// falls through to the category positions.
		/// </summary>
		internal virtual double[] getMajorTickValues()
		{
			double[] values;
			if (m_annoMethod.Equals(AnnotationMethodEnum.ValueLabels))
			{
				// While scrolling, only labels inside the visible window are returned.
				if (m_sb != null && m_sb.IsVisible && m_sb.Min != m_sb.Max)
					values = m_valueLabels.getSortedDataValues(m_sb.Min, m_sb.Max);
				else
					values = m_valueLabels.getSortedDataValues(m_min, m_max);
				if (!(_isRadar && _isAxisX))
					return values;
			}
			// Gantt X axes rebuild their series labels here, at tick time, and use their values
			// unless the group uses X values.
			if (_isAxisX && _groups != null && _groups._hasType(Chart2DTypeEnum.Gantt))
			{
				bool res = false;
				//!> NOTE values get computed when a gantt chart needs them.
				if (_groups[(int)GroupIdEnum.First].ChartType == Chart2DTypeEnum.Gantt)
					res = createSeriesLabels(_groups[(int)GroupIdEnum.First]);
				else
					res = createSeriesLabels(_groups[(int)GroupIdEnum.Second]);
				if (res)
					return m_valueLabels.getSortedDataValues(m_min, m_max);
			}
			bool isTime = isTimeFormat;
			double val = m_min;
			// Polar angles run from 0 to _circularMax minus one step, so no tick duplicates 0 at
			// the full circle.
			if (_isPolar && _isAxisX)
				values = baseChartUtils.
					getTickValues(_circularMax-m_major, 0.0, m_major, m_tprec);
			else if (_isRadar && _isAxisX)
			{
				// Radar X ticks sit on category X positions, one per point. The major and minor
				// units are reset to an even share of the circle so grid lines match the
				// categories.
				barPointList pts = new barPointList(_circularGroup.ChartData);
				int count = pts.Count;
				values = (double[])Array.CreateInstance(typeof(double), count);
				for (int indx = 0; indx < count; indx++)
				{
					barPointList.xSpec spec = pts._xSpec(indx);
					values[indx] = spec.X;
				}
				m_major = _circularMax / count; // to preserve correct gridline
				m_minor = m_major;
			}
			else if (m_log && _isCartesian)
				values = baseChartUtils.
					getTickValuesLog(m_max, m_min, m_major, m_logbase);
			else
			{
				// Linear ticks start from m_min, and the first tick is recorded so minor ticks can
				// align to it.
				values = baseChartUtils.
					getTickValues(m_max, val, m_major, m_tprec, !isTime, isTime);
				if (values.Length != 0)
				{
					m_firstTick = values[0];
				}
			}
			return values;
		}


		internal virtual double[] getMinorTickValues()
		{
			double[] values;
			// Minor ticks use log powers on cartesian log axes and spaced values otherwise.
			if (m_log && _isCartesian)
				values = baseChartUtils.
					getTickValuesLog(m_max, m_min, m_minor, m_logbase);
			else
				values = getSpacedValues(m_minor, false);
			return values;
		}

		/// <summary>
		/// compute the steps that will show gauge ticks
		/// </summary>
		internal virtual bool[] getGaugeValues(double[] majorTickValues, double[] minorTickValues)
		{
			// Marks which minor ticks get longer gauge marks, or returns null when gauges are off,
			// there are no minors, or the major is not a whole multiple of the minor. Example:
			// major 10, minor 1 and TickGauge 3 give spacing 2 (3 does not divide 10) and divisor
			// 5, so every fifth minor tick is a gauge.
			if (m_tickGauge == 0 || m_tickMinor == TickMarksEnum.None || minorTickValues == null || minorTickValues.Length == 0 || m_minor == 0)
				return null;
			int divMajMin = 0; 
			// On log axes the minor/major ratio is taken as base - 1: base 10 gives 9.
			if (IsLogarithmic)
				divMajMin = (int)Math.Round(LogBase - 1);
			else
			{
				//>div holds the number of minor ticks between major ticks(factor)
				divMajMin = (int)Math.Round(m_major / m_minor);
				if (divMajMin == 0 || Math.Abs(divMajMin * m_minor - m_major) > (0.000001 * m_major))
					 return null;
			}

			int tickSpacing = m_tickGauge;
			// TickGauge 1, or a spacing above half the ratio, is cut to half the ratio. The value
			// is then reduced until it divides the ratio; below 2 there are no gauges.
			if (m_tickGauge == 1 || tickSpacing > divMajMin / 2)
				tickSpacing = divMajMin / 2; //> reduce number of gauges
			while (tickSpacing > 1 && divMajMin % tickSpacing != 0)
				tickSpacing--;
			if (tickSpacing < 2)
				return null;

			// Finds the minor tick that coincides with the first major tick, within 1e-6 of a
			// major. Without one the flags could not line up, so null is returned.
			int firstMajorStep = 0;
			for (firstMajorStep = 0; firstMajorStep < minorTickValues.Length; firstMajorStep++)
			{
				if (Math.Abs(minorTickValues[firstMajorStep] - majorTickValues[0]) <= (0.000001 * m_major))
					break;
			}
			if (firstMajorStep == minorTickValues.Length)
				return null;

			int divisor = divMajMin / tickSpacing; //>How many tick marks need gauge tick marks.
			//>Begin gaugeTickArray block
			bool[] gaugeTickArray = new bool[minorTickValues.Length];
			// Flags every divisor-th minor tick both before and after that anchor, so gauges also
			// cover the range before the first major.
			int gaugeVal = firstMajorStep - divisor;
			while (gaugeVal >= 0)
			{
				gaugeTickArray[gaugeVal] = true;
				gaugeVal -= divisor;
			}
			gaugeVal = firstMajorStep;
			while (gaugeVal < gaugeTickArray.Length)
			{
				gaugeTickArray[gaugeVal] = true;
				gaugeVal += divisor;
			}
			//>End gaugeTickArray block
			return gaugeTickArray;
		}

		/// <summary>
		/// Compute a regular set of spaced values, using the spacing
		/// to determine the increments between values
		/// </summary>
		internal virtual double[] getSpacedValues(double spacing, bool isMajor)
		{
			// Regular values spaced by `spacing` for grid lines and minor ticks. Radar X returns
			// null. Major requests record m_firstTick. Minor requests start at the first tick and
			// step back while still above m_min: first tick 2, spacing 0.5 and min 0.3 start at
			// 0.5.
			double[] values;
			bool isTime = isTimeFormat;
			if (_isPolar && _isAxisX)
			{
				double val = _circularMax;
				if (isMajor)
					val -= spacing;
				values =  baseChartUtils.
					getTickValues(_circularMax, 0.0, spacing, m_tprec);
			}
			else if (_isRadar && _isAxisX)
			{
				values = null;
			}
			else if (m_log && _isCartesian)
				values = baseChartUtils.
					getTickValuesLog(m_max, m_min, spacing, m_logbase);
			else if (isMajor)
			{
				values = baseChartUtils.
					getTickValues(m_max, m_min, spacing, m_tprec, !isTime, isTime);
				if (values.Length != 0)
				{
					m_firstTick = values[0];
				}
			}
			else 
			{
				double val = m_min;
				if (!double.IsNaN(m_firstTick))
				{
					val = m_firstTick;
					while (val - spacing > m_min && spacing > 0) val -= spacing;
				}
					values = baseChartUtils.
						getTickValues(m_max, val, spacing, m_tprec, !isTime, false);
			}
			return values;
		}

		#endregion

		#region axis compass facing position routines

		/// <summary>
		/// Value to pixel. Only positive values are logged on cartesian log axes, and the result is
		/// rounded up: Scaling 4, Translation 100 and value 2.3 give 109.2, which becomes 110.
		/// </summary>
		protected virtual int getValuePosition(double fval)
		{
			if (m_log && _isCartesian && fval > 0.0)
				fval = MathLogWithBase(fval);
			return (int)Math.Ceiling(fval * Scaling + Translation);
		}

		protected virtual float getValuePositionF(double fval)
		{
			if (m_log && _isCartesian && fval > 0.0)
				fval = MathLogWithBase(fval);
			return (float)(fval * Scaling + Translation);
		}

		/// <summary>
		/// Like getValuePosition, but subtracts offset after taking the log. Callers pass half a
		/// line's thickness in data units so the line centres on its value. Non-log axes ignore
		/// offset.
		/// </summary>
		protected virtual int getValuePositionLog(double fval, double offset)
		{
			if (m_log && _isCartesian && fval > 0.0)
				fval = MathLogWithBase(fval) - offset;
			return (int)Math.Ceiling(fval * Scaling + Translation);
		}
		#endregion

		#region drawing routines

		/// <summary>
		/// Rectangle covered by major or minor ticks next to axisRect. Tick length is size factor ×
		/// tick factor × thickness: major factor 3, tick factor 1 and thickness 2 give 6 px. When
		/// inAxisRect is true, only the part outside the line is counted, and Inside ticks give
		/// zero length.
		/// </summary>
		protected virtual Rectangle getTickRect(bool isMajor, bool inAxisRect, Rectangle axisRect)
		{
			int dim = 0;
			TickMarksEnum tc;
			if (isMajor)
			{
				tc = m_tickMajor;
				dim = majorSizeFactor * m_tickfactorMajor;
			}
			else
			{
				tc = m_tickMinor;
				dim = minorSizeFactor * m_tickfactorMinor;
			}
			if (tc == TickMarksEnum.None || (tc == TickMarksEnum.Inside && inAxisRect))
				dim = 0;

			int th = m_thickness;
			if (th <= 0)
				th = 1;
			Rectangle r;
			if (isVertical)
			{
				// The -1 coordinate along the axis is a placeholder that callers overwrite per
				// tick. DrawCartesianAxis tests the X placeholder to tell horizontal axes apart.
				r = new Rectangle(0, -1, dim * th, th);
				// Ticks start at the line's outer edge for East Outside or Cross, and for West
				// Inside. When inAxisRect is false the width also covers the line itself.
				if (m_compass == BaseCompassEnum.East && (tc == TickMarksEnum.Outside || (tc == TickMarksEnum.Cross && inAxisRect)) ||
					m_compass == BaseCompassEnum.West && tc == TickMarksEnum.Inside)
				{
					r.X = axisRect.X;
					if (inAxisRect)
						r.X += axisRect.Width;
					else
						r.Width += axisRect.Width;
				}
				else
				{
					// All other cases extend toward lower X. Cross doubles the length so the tick
					// crosses the line.
					r.X = axisRect.X - dim * th;
					if (!inAxisRect)
					{
						if (tc == TickMarksEnum.Cross)
							r.Width <<= 1;
						r.Width += axisRect.Width;
					}
				}
			}
			else
			{
				// Horizontal version of the same layout, with South and North in place of East and
				// West.
				r = new Rectangle(-1, 0, th, dim * th);
				if (m_compass == BaseCompassEnum.South && (tc == TickMarksEnum.Outside || (tc == TickMarksEnum.Cross && inAxisRect)) ||
					m_compass == BaseCompassEnum.North && tc == TickMarksEnum.Inside)
				{
					r.Y = axisRect.Y;
					if (inAxisRect)
						r.Y += axisRect.Height;
					else
						r.Height += axisRect.Height;
				}
				else
				{
					r.Y = axisRect.Y - dim * th;
					if (!inAxisRect)
					{
						if (tc == TickMarksEnum.Cross)
							r.Height <<= 1;
						r.Height += axisRect.Height;
					}
				}
			}
			return r;
		}

		/// <summary>
		/// Works out where annotation text goes for one tick. It returns the text rectangle, the
		/// rotation origin, a flag for which side the text grows from and a transform. Inputs are
		/// High/Low placement, tick style, markers, vertical text and rotation. The rectangle
		/// starts from the tick rectangle and moves past the tick in the compass direction.
		/// </summary>
		private baseChartAnnotation.baseAnnoTextRectData getAnnoTextRectData(Graphics g, string str, float Rotation, Rectangle tickRect)
		{
			RectangleF wr = asRectF(tickRect);
			BaseCompassEnum wc = m_compass;
			PointF orgin;
			bool xright, half, vert = m_anno.AnnoVerticalText;

			// High and Low labels sit on the other axis's outer edges, swapped when that axis is
			// reversed. The working compass is chosen so the text faces away from that edge.
			if (_isCartesian && (m_tickLabels == TickLabelsEnum.High || m_tickLabels == TickLabelsEnum.Low))
			{
				if (!isVertical)
				{
					ChartAxis ma = _oppositeAxis;//>autoposition (this[axis] will have had its Compass set already
					float yoffset = 0.0f;
					bool opappr = ma.Reversed;
					if (m_tickLabels == TickLabelsEnum.High)
						yoffset = opappr ? ma._bottom : ma._top;
					else if (m_tickLabels == TickLabelsEnum.Low)
						yoffset = opappr ? ma._top : ma._bottom;
					if (yoffset == ma._top)
						wc = BaseCompassEnum.South;
					else
						wc = BaseCompassEnum.North;
					yoffset -= wr.Height / 2.0f;
					wr.Y = yoffset;
				}
				else
				{
					ChartAxis ma = _oppositeAxis;//>autoposition (this[axis] will have had its Compass set already
					float xoffset = 0.0f;
					bool opappr = ma.Reversed;
					if (m_tickLabels == TickLabelsEnum.High)
						xoffset = opappr ? ma._left : ma._right;
					else if (m_tickLabels == TickLabelsEnum.Low)
						xoffset = opappr ? ma._right : ma._left;
					if (xoffset == ma._right)
						wc = BaseCompassEnum.West;
					else
						wc = BaseCompassEnum.East;
					wr.X = xoffset;
				}
			}
			//this next switch block assumes the -1 single pixel adjustments have been made
			switch (wc)
			{
				// Starts the text just past the visible part of the tick. Inside ticks add nothing
				// and Cross ticks add half, with extra room when a marker is larger.
				case BaseCompassEnum.West:
					if (TickMajor == TickMarksEnum.Inside)
					{
						wr.Width = 0;
					}
					else if (TickMajor == TickMarksEnum.Cross)
					{
						wr.Width /= 2.0f;
					}
					if (wr.Width < markerSize)
						wr.X -= markerSize - wr.Width;
					wr.X -= 1;
					wr.Y += wr.Height / 2.0f;
					break;
				case BaseCompassEnum.East:
					if (TickMajor == TickMarksEnum.Inside)
					{
						wr.X += wr.Width;
						wr.Width = 0;
					}
					else if (TickMajor == TickMarksEnum.Cross)
					{
						wr.Width /= 2.0f;
						wr.X += wr.Width;
					}
					if (wr.Width < markerSize)
						wr.Width = markerSize;
					wr.X += wr.Width + 1;
					wr.Y += wr.Height / 2.0f;
					break;
				case BaseCompassEnum.North:
					if (TickMajor == TickMarksEnum.Inside)
					{
						wr.Height = 0;
					}
					else if (TickMajor == TickMarksEnum.Cross)
					{
						wr.Height /= 2.0f;
					}
					if (wr.Height < markerSize)
						wr.Y -= markerSize - wr.Height;
					wr.X += wr.Width / 2.0f;
					wr.Y -= 1;
					break;
				case BaseCompassEnum.South:
					if (TickMajor == TickMarksEnum.Inside)
					{
						wr.Y += wr.Height;
						wr.Height = 0;
					}
					else if (TickMajor == TickMarksEnum.Cross)
					{
						wr.Height /= 2.0f;
						wr.Y += wr.Height;
					}
					if (wr.Height < markerSize)
						wr.Height = markerSize;
					wr.X += wr.Width / 2.0f;
					wr.Y += wr.Height + 1;
					break;
			}
			orgin = wr.Location;
			// Log annotations with "**" are measured without the marker, at 1.25 font heights to
			// leave room for the raised exponent that DrawAnnoText draws.
			if (IsLogarithmic && str.IndexOf("**") >= 0)
			{
				string s0 = str.Replace("**", "");
				wr.Size = g.MeasureString(s0, Style.Font, new SizeF(10000.0f, 10000.0f), m_anno.CalculatedStringFormat);
				wr.Size = new SizeF(wr.Size.Width, Style.Font.Height * 1.25f);
			}
			else
				wr.Size = g.MeasureString(str, Style.Font, new SizeF(10000.0f, 10000.0f), m_anno.CalculatedStringFormat);
			xright = true;
			half = false;
			if (vert)
				wr.X -= 2f;
			// Anchors the measured rectangle on the correct side of the tick. With a quarter-turn
			// rotation the rectangle is centred on its origin and `half` is set for the extents
			// calculation.
			switch (wc)
			{
				case BaseCompassEnum.West:
					if (vert)
					{
						wr.X -= wr.Width + 1;
						wr.Y -= 0.5f * Style.Font.Height;
						orgin.X -= wr.Width / 2 + 1;
						if (Rotation % 180 == 0)//90 or 270 conext is below xy origin)
						{
							wr.Y -= wr.Height / 2;
							xright = false;
						}
					}
					else
					{
						wr.X -= wr.Width + 1;
						wr.Y -= wr.Height / 2;
						if (Rotation == 90 || Rotation == -90)
						{
							wr.X += 0.5f * (wr.Width - wr.Height);
							orgin.X = wr.X + 0.5f * wr.Width;
							orgin.Y = wr.Y + 0.5f * wr.Height;
							half = true;
						}
						else
							orgin.X = wr.Right;
						orgin.Y = wr.Y + 0.5f * wr.Height;
						xright = false;
					}
					break;
				case BaseCompassEnum.East:
					if (vert)
					{
						wr.X += 1;
						wr.Y -= 0.5f * Style.Font.Height;
						orgin.X += wr.Width / 2 + 1;
						if (Rotation % 180 == 0)//90 or 270 conext is below xy origin)
						{
							wr.Y -= wr.Height / 2;
							xright = false;
						}
					}
					else
					{
						wr.X += 1;
						wr.Y -= wr.Height / 2;
						if (Rotation == 90 || Rotation == -90)
						{
							wr.X -= 0.5f * (wr.Width - wr.Height);
							orgin.X = wr.X + 0.5f * wr.Width;
							half = true;
						}
						else
							orgin.X = wr.Left;
						orgin.Y = wr.Y + 0.5f * wr.Height;
						xright = true;
					}
					break;
				case BaseCompassEnum.North:
					wr.Y -= wr.Height + 1;
					if (vert)
					{
						wr.X -= wr.Width / 2;
						orgin.Y -= 0.5f * Style.Font.Height;
					}
					else if (Rotation > 0)
					{
						wr.X -= wr.Width;
						orgin.Y -= wr.Height / 2;
						xright = false;
					}
					else if (Rotation == 0)
					{
						wr.X -= wr.Width / 2;
					}
					else
					{
						orgin.Y -= wr.Height / 2;
						xright = true;
					}
					break;
				case BaseCompassEnum.South:
					wr.Y += 1;
					if (vert)
					{
						wr.X -= wr.Width / 2;
						orgin.Y += 0.5f * Style.Font.Height;
					}
					else if (Rotation < 0)
					{
						wr.X -= wr.Width;
						orgin.Y += wr.Height / 2;
						xright = false;
					}
					else if (Rotation == 0)
					{
						wr.X -= wr.Width / 2;
					}
					else
					{
						orgin.Y += wr.Height / 2;
						xright = true;
					}
					break;
			}
			baseChartAnnotation.baseAnnoTextRectData r = new baseChartAnnotation.baseAnnoTextRectData(xright, orgin, wr);
			// Rotated North and South labels first move by half their height times
			// |sin(rotation)|, so the rotated text stays clear of the axis, then rotate about the
			// anchor.
			if (Rotation != 0F)
			{
				r.half = half;// true for clock and anticlockwise 45, -45
				if (!vert)
				{
					switch (wc)
					{
						case BaseCompassEnum.North:
							r.m.Translate(0, wr.Height * 0.5f * (float)Math.Abs(Math.Sin(Rotation * Math.PI / 180)));
							break;
						case BaseCompassEnum.South:
							r.m.Translate(0, -wr.Height * 0.5f * (float)Math.Abs(Math.Sin(Rotation * Math.PI / 180)));
							break;
					}
				}
				r.m.RotateAt(Rotation, orgin);
			}
			return r;
		}


		/// <summary>
		/// Screen rectangle an annotation would cover: the plain rectangle when unrotated, or the
		/// rotated extents from m_anno. It is rounded outward to whole pixels.
		/// </summary>
		protected virtual RectangleF MeasureAnnoText(Graphics g, string str, Rectangle tickRect)
		{
			baseChartAnnotation.baseAnnoTextRectData rcr = getAnnoTextRectData(g, str, m_anno.AnnotationRotation, tickRect);
			RectangleF r;
			if (m_anno.AnnotationRotation == 0)
				r = rcr.rf;
			else
				r = m_anno.getAnnoExtents(rcr);
			rcr.Dispose();
			return asRectF(Rectangle.Ceiling(r));
		}

		/// <summary>
		/// Last annotation drawn in the current pass, reset by DrawCartesianAxis. NoAnnoOverlap
		/// compares only against this neighbour.
		/// </summary>
		private Rectangle _lastAnnoTextRectDrawn = Rectangle.Empty;
		protected virtual void DrawAnnoText(Graphics g, Rectangle r, Brush brush, string str, Rectangle tickRect)
		{
			if (m_tickLabels.Equals(TickLabelsEnum.None))
				return;
			// High and Low labels are skipped where the tick, grown by 2 px, touches a
			// perpendicular axis, so text does not land on the other axis line.
			if (!m_tickLabels.Equals(TickLabelsEnum.NextToAxis))
			{
				Rectangle rr = Rectangle.Inflate(tickRect, 2, 2);
				if (_isAxisX)
				{
					if (rr.IntersectsWith(_area.AxisY._rect) || rr.IntersectsWith(_area.AxisY2._rect))
						return;
				}
				else
				{
					if (rr.IntersectsWith(_area.AxisX._rect))
						return;
				}
			}
			baseChartAnnotation.baseAnnoTextRectData rcr = getAnnoTextRectData(g, str, m_anno.AnnotationRotation, tickRect);
			// The label transform is prepended to the current one and undone by Restore after
			// drawing.
			GraphicsState gs = g.Save();
			g.MultiplyTransform(rcr.m, MatrixOrder.Prepend);
			//> adjust subscripted characters - using sub/superscript is not possible as we're anchoring at different pty on string before actually measuring it
			int pos = -1;
			// Splits "base**exponent" on log axes. Example: "10**3" draws "10" a quarter line
			// lower in the axis font, then "3" at three-quarter size at the original height just
			// after it.
			if (IsLogarithmic)
				pos = str.IndexOf("**");
			if (pos >= 0)
			{
				rcr.rf.Y+= (Style.Font.Height / 4);
				RectangleF rfbase = rcr.rf;
				SizeF szb = g.MeasureString(str.Substring(0, pos), Style.Font, PointF.Empty, m_anno.CalculatedStringFormat);
				Font psup = new Font(
					this.Style.Font.FontFamily,
					0.75f * this.Style.Font.Size,
					this.Style.Font.Style);
				rcr.rf.Y-= (Style.Font.Height / 4);
				rcr.rf.X+= szb.Width;
				// With NoAnnoOverlap, a label overlapping the last drawn one is skipped. A skipped
				// label does not become the new comparison rectangle.
				if (!m_nooverlap || !_lastAnnoTextRectDrawn.IntersectsWith(Rectangle.Ceiling(RectangleF.Union(rfbase, rcr.rf))))
				{
					g.DrawString(str.Substring(0, pos), 
						Style.Font, brush, rfbase.Location, m_anno.CalculatedStringFormat);
					g.DrawString(str.Substring(pos + 2), 
						psup, brush, rcr.rf.Location, m_anno.CalculatedStringFormat);
					_lastAnnoTextRectDrawn = Rectangle.Ceiling(RectangleF.Union(rfbase, rcr.rf));
				}
				psup.Dispose();
			}
			else
			{
				if (!m_nooverlap || !_lastAnnoTextRectDrawn.IntersectsWith(Rectangle.Ceiling(rcr.rf)))
				{
					g.DrawString(str, 
						Style.Font, brush, rcr.rf.Location, m_anno.CalculatedStringFormat);
					_lastAnnoTextRectDrawn = Rectangle.Ceiling(rcr.rf);
				}
			}
			g.Restore(gs);
			rcr.Dispose();
		}

		/// <summary>
		/// Draws a value label's text, with an optional back fill, using the same placement as
		/// numeric annotations. Its rounded rectangle is stored in vl.m_rect even when overlap
		/// skips it.
		/// </summary>
		protected virtual void DrawAnnoText(Graphics g, Rectangle r, Brush brush, ValueLabel vl, Rectangle tickRect)
		{
			if (m_tickLabels.Equals(TickLabelsEnum.None)) return;
			string str = vl.Text;
			Font Fnt = Style.Font;
			baseChartAnnotation.baseAnnoTextRectData rcr = getAnnoTextRectData(g, str, m_anno.AnnotationRotation, tickRect);
			GraphicsState gs = g.Save();
			g.MultiplyTransform(rcr.m, MatrixOrder.Prepend);

			if (!m_nooverlap || !_lastAnnoTextRectDrawn.IntersectsWith(Rectangle.Ceiling(rcr.rf)))
			{
				if (!vl.BackColor.IsEmpty)
				{
					SolidBrush sb = new SolidBrush(vl.BackColor);
					g.FillRectangle(sb, rcr.rf);
					sb.Dispose();
				}
				g.DrawString(str, Fnt, brush, rcr.rf.Location, m_anno.CalculatedStringFormat);
				_lastAnnoTextRectDrawn = Rectangle.Ceiling(rcr.rf);
			}
			vl.m_rect = Rectangle.Round(rcr.rf);
			g.Restore(gs);
			rcr.Dispose();
		}

		/// <summary>
		/// Union of all annotation rectangles for the current range, used to size the axis. Minor
		/// ticks set a minimum thickness. With a fixed border the along-axis extent is pinned to
		/// the axis and scroll bar space is added. Labels not next to the axis use only the line
		/// plus scroll bar.
		/// </summary>
		private Rectangle getMaxExtents(Graphics g, Rectangle axisRect)
		{
			Rectangle rm = getTickRect(true, true, axisRect);
			Rectangle ri = getTickRect(false, true, axisRect);
			double[] values;
			bool hor;
			RectangleF max;
			if (!m_tickLabels.Equals(TickLabelsEnum.NextToAxis))
			{
				Rectangle r = axisRect;
				if (isVertical)
				{
					if (m_sb.IsVisible)
						r.Width += m_sb.Size;
				}
				else
				{
					if (m_sb.IsVisible)
						r.Height += m_sb.Size;
				}
				return r;
			}
			// Measuring uses the same tick values and formats that drawing will use, so the layout
			// matches what is painted.
			values = getMajorTickValues();
			hor = !isVertical;
			max = RectangleF.Empty;

			// While scrolling, only labels inside the visible window count.
			double min = m_min, max1 = m_max;
			if (m_sb != null && m_sb.IsVisible && m_sb.Min != m_sb.Max)
			{
				min = m_sb.Min;
				max1 = m_sb.Max;
			}
			if (values != null)
			{
				// A 100%-stacked axis with NumericGeneral format is measured as percentages, as
				// DrawCartesianAxis draws it.
				bool _100pc = _is100pc;
				for (int i = 0; i < values.Length; i++)
				{
					double val = values[i];
					if (val >= min &&
						val <= max1)
					{
						int pos = getValuePosition(val);
						if (hor)
							rm.X = pos - half(rm.Width);
						else
							rm.Y = pos - half(rm.Height);
						RectangleF tdim = RectangleF.Empty;
						if (IsVLAnno)
							tdim = MeasureAnnoText(g, m_valueLabels.getStringValue(i), rm);
						else if (_100pc && AnnoFormat == FormatEnum.NumericGeneral)
							tdim = MeasureAnnoText(g, Format100pc(val), rm);
						else
							tdim = MeasureAnnoText(g, m_anno.
								getAnnoFormatString(val, (m_log ? m_logbase : -1.0)), rm);
						if (max.IsEmpty)
							max = tdim;
						else
							baseChartUtils.MaximizeExtentsF(ref max, ref tdim);
					}
				}
			}
			if (isVertical)
			{
				if (ri.Width > max.Width)
					max.Width = ri.Width;
			}
			else
			{
				if (ri.Height > max.Height)
					max.Height = ri.Height;
			}
			// Mixed mode also reserves room for value labels inside the range.
			if (m_annoMethod == AnnotationMethodEnum.Mixed)
			{
				foreach (ValueLabel vl in ValueLabels)
				{
					double val = vl.Value;
					if (val >= min &&
						val <= max1)
					{
						int pos = getValuePosition(val);
						if (hor)
							rm.X = pos - half(rm.Width);
						else
							rm.Y = pos - half(rm.Height);
						RectangleF tdim = MeasureAnnoText(g, vl.Text, rm);
						if (max.IsEmpty)
							max = tdim;
						else
							baseChartUtils.MaximizeExtentsF(ref max, ref tdim);
					}
				}
			}
			if (max.IsEmpty)
				max = axisRect;
			// While any scroll bar shows, the axis's along-axis span is fixed to its own
			// rectangle, and the centred alignment adds the 2 px gap.
			if (isFixedBorder)
			{
				if (isVertical)
				{
					max.Y = axisRect.Y;
					max.Height = axisRect.Height;
					if (m_sb.Visible)
					{
						max.Width += m_sb.Size;
						if (m_sb.Alignment == StringAlignment.Center)
							max.Width += m_sboffset;
					}
				}
				else
				{
					max.X = axisRect.X;
					max.Width = axisRect.Width;
					if (m_sb.Visible)
					{
						max.Height += m_sb.Size;
						if (m_sb.Alignment == StringAlignment.Center)
							max.Height += m_sboffset;
					}
				}
			}
			return Rectangle.Ceiling(max);
		}
		#endregion

		#region circular axis drawing specifics and non-compass-dependent drawing
		internal Rectangle _circularRect
		{
			get
			{
				if (_isCircular)
					return m_axisRect;
				else
					return Rectangle.Empty;
			}
		}

		internal RectangleF _circularRectF
		{
			get
			{
				if (_isCircular)
					return asRectF(m_axisRect);
				else
					return RectangleF.Empty;
			}
		}

		/// <summary>
		/// Integer centre of the axis square: X 10 with width 100 gives (10 + 110)/2 = 60.
		/// </summary>
		internal Point _circularCenter
		{
			get
			{
				return new Point(half(m_axisRect.Left + m_axisRect.Right),
					half(m_axisRect.Top + m_axisRect.Bottom));
			}
		}

		internal PointF _circularCenterF 
		{
			get
			{
				return new PointF((float)half(m_axisRect.Left + m_axisRect.Right),
					(float)half(m_axisRect.Top + m_axisRect.Bottom));
			}
		}

		/// <summary>
		/// Y reads group 0 and Y2 group 1; X is not treated as a percent axis.
		/// </summary>
		internal bool _is100pc
		{
			get
			{
				if (_isAxisY)
				{
					if (_groups != null)
						return _groups[0]._is100PcStacked;
				}
				else if (_isAxisY2)
				{
					if (_groups != null)
						return _groups[1]._is100PcStacked;
				}
				return false;
			}
		}

		/// <summary>
		/// Repaints just the axis line over the plot. Cartesian axes fill m_axisRect. The circular
		/// X axis draws the outer circle, or a polygon for flat radar grids. Radius axes draw a
		/// diameter along the start angle plus a perpendicular one, which radar charts draw only
		/// from the centre.
		/// </summary>
		public void RedrawAxisLine(Graphics g)
		{
			if (Visible && m_isShowing && m_thickness > 0)
			{
				if (_isCartesian)
				{
					Brush AxisBrush = new SolidBrush(Style.ForeColor);
					g.FillRectangle(AxisBrush, m_axisRect);
					AxisBrush.Dispose();
					return;
				}
				Pen axisPen = new Pen(Style.ForeColor, m_thickness);
				if (_isAxisX) 
				{
					if (!_straightRadarGrid)
						g.DrawEllipse(axisPen, m_axisRect);
					else
					{
						// The flat radar outline starts a quarter of _circularMax past the start
						// angle, as DrawCircularAxis does.
						PointF p0 = new PointF(m_axisRect.X + m_axisRect.Width / 2, m_axisRect.Y + m_axisRect.Height / 2);
						double circStart = _circularStart + _circularMax / 4;
						double rad = 0.5 * ((m_axisRect.Width > m_axisRect.Height) ? m_axisRect.Height : m_axisRect.Width);
						DrawStraightRadarGridLines(g, axisPen, p0, circStart, rad);
					}
				}
				else if (_isCircular)
				{
					double radians = _circular.GetStartRadians();
					int width = m_axisRect.Width / 2;

					// The sine is negated because screen Y grows downward; a reversed X axis
					// mirrors it back.
					double cosTheta = Math.Cos(radians);
					double sinTheta = -Math.Sin(radians);
					if (_area.AxisX.m_reversed)
						sinTheta = -sinTheta;

					Point center = _circularCenter;
					Size size1 = new Size(asInt(width * cosTheta), asInt(width * sinTheta));
					Size size2 = new Size(asInt(-width * cosTheta), asInt(-width * sinTheta));
					g.DrawLine(axisPen, center.X + size1.Width, center.Y + size1.Height, center.X + size2.Width, center.Y + size2.Height);

					// Swapping components turns the first half-diameter by a quarter turn for the
					// perpendicular line.
					int t = size1.Width;
					size1 = new Size(size1.Height, -t);
					if (_isRadar)
					{
						size2 = new Size(0, 0);
					}
					else
					{
						size2 = new Size(size2.Height, t);
					}
					g.DrawLine(axisPen, center.X + size1.Width, center.Y + size1.Height, center.X + size2.Width, center.Y + size2.Height);
				}
				axisPen.Dispose();
			}
		}
		#endregion

		/// <summary>
		/// Paints title, line, ticks, grids and labels. Hidden axes and axes with no data paint
		/// nothing.
		/// </summary>
		public override void Draw(Graphics g, Rectangle r)
		{
			if (!Visible || m_isShowing == false)
			{
				return;
			}
			if (m_ChartStyle != null)//> necessary so axes title backgrounds are transparent when axes are on top
			{
				m_ChartStyle.utilStyle().m_Atts["Opaque"] = false;
			}
			//< need to recalculate size because other axes will shrink and expand from this point
			if (_isCartesian && !m_autoOrigin && !_area._plotarea.Is3DPlot)
			{
				// With an explicit origin, the full layout size is restored and the axis moves so
				// its inner edge lies on the origin line, using the other axis's Scaling and
				// Translation.
				m_size = m_fullSize;
				ChartAxis ma = _oppositeAxis;
				if (m_origin >= ma.m_min && m_origin <= ma.m_max)
				{
					double tmp = ma.IsLogarithmic ? MathLogWithBase(m_origin) : m_origin;
					switch (m_compass)
					{
						case BaseCompassEnum.North:
							m_location.Y = baseChartUtils.AsInt(tmp * ma.Scaling + ma.Translation) - m_size.Height;
							break;
						case BaseCompassEnum.South:
							m_location.Y = baseChartUtils.AsInt(tmp * ma.Scaling + ma.Translation);
							break;
						case BaseCompassEnum.East:
							m_location.X = baseChartUtils.AsInt(tmp * ma.Scaling + ma.Translation);
							break;
						case BaseCompassEnum.West:
							m_location.X = baseChartUtils.AsInt(tmp * ma.Scaling + ma.Translation) - m_size.Width;
							break;
					}
				}
			}
			//< straighten up for the sake of powerpack RectangleToString
			m_size.Width++;
			// The size is grown by one for the title pass and shrunk again afterwards.
			m_size.Height++;

			bool is3d = _area._plotarea.Is3DPlot;
			bool offsetSb = m_sb.Visible && m_sb.Alignment == StringAlignment.Far;
			// A title on a 3D axis, or one beside a Far scroll bar, is drawn with a temporary
			// position and size. Both are put back so the axis pass below uses the layout values.
			if (Text != null && Text.Length > 0 && (is3d || offsetSb))
			{
				Point lpos = m_location;
				Size sz = m_size;
				if (is3d)
				{
					if (isVertical)
					{
						// If the shrunken 3D axis can no longer fit the title, the saved 2D
						// rectangle is used for the title.
						if (GetContentWidth(g, m_size.Height) > m_textSize.Width)
						{
							m_location = m_loc2d;
							m_size = m_size2d;
						}
					}
					else
					{
						if (GetContentHeight(g, m_size.Width) > m_textSize.Height)
						{
							m_location = m_loc2d;
							m_size = m_size2d;
						}
					}
				}
				// A Far scroll bar sits at the outer edge, so the title moves inward by the bar's
				// size.
				if (offsetSb)
				{
					switch (m_compass)
					{
						case BaseCompassEnum.West:
							m_location.X += m_sb.Size;
							break;
						case BaseCompassEnum.East:
							m_location.X -= m_sb.Size;
							break;
						case BaseCompassEnum.South:
							m_location.Y -= m_sb.Size;
							break;
						case BaseCompassEnum.North:
							m_location.Y += m_sb.Size;
							break;
					}
				}
				base.Draw(g, new Rectangle(m_location, m_size));
				m_location = lpos;
				m_size = sz;
			}
			else
			{
				DrawContent(g, r);
			}
			//< straighten up for the sake of powerpack RectangleToString
			m_size.Width--;
			m_size.Height--;
			// The axis body is drawn after the title so ticks and labels paint over any title
			// background.
			if (_isCartesian)
			{
				DrawCartesianAxis(g, r);
			}
			else
			{
				DrawCircularAxis(g, r);
			}
		}

		/// <summary>
		/// Axis rectangle stretched along its length to cover the annotation extents. MouseDown
		/// uses it as the hit area for starting a drag. Circular axes return their plain rectangle.
		/// </summary>
		internal Rectangle GetExtendedRectangle() 
		{
			if (_isCartesian)
			{
				Rectangle r = Rectangle.Empty;
				if (Compass == CompassEnum.East || Compass == CompassEnum.West)
				{
					int t = Math.Min(m_location.Y, ext.Top);
					int b = Math.Max(m_location.Y + m_size.Height, ext.Bottom);
					r = new Rectangle(m_location.X, t, m_size.Width, b - t);
				}
				else
				{
					int l = Math.Min(m_location.X, ext.Left);
					int rt = Math.Max(m_location.X + m_size.Width, ext.Right);
					r = new Rectangle(l, m_location.Y, rt - l, m_size.Height);
				}
				return r;
			}
			else
			{
				return _rect;
			}
		}

		/// <summary>
		/// Largest label size over the major ticks, plus 0.5 before rounding. Annotation methods
		/// other than Values and ValueLabels measure as zero.
		/// </summary>
		private Size getMaxCircularLabelExtents(Graphics g)
		{
			SizeF ret = SizeF.Empty;
			SizeF tempSize;
			double[] values = getMajorTickValues();
			//> the ticks are only computed during drawing, so marker spacing is overestimated
			if (values != null)
			{
				int len = values.Length;
				for (int i = 0; i < len; i++)
				{
					double tickVal = values[i];
					tempSize = SizeF.Empty;

					switch (m_annoMethod)
					{
						case AnnotationMethodEnum.Values:
							tempSize = g.MeasureString(m_anno.
								getAnnoFormatString(tickVal),
								Style.Font);
							break;
						case AnnotationMethodEnum.ValueLabels:
							tempSize = g.MeasureString(m_valueLabels.getStringValue(i), Style.Font,
								PointF.Empty, m_anno.CalculatedStringFormat);
							break;
					}
					if (ret.Width < tempSize.Width)
						ret.Width = tempSize.Width;
					if (ret.Height < tempSize.Height)
						ret.Height = tempSize.Height;

				}
			}
			ret.Width += 0.5f;
			ret.Height += 0.5f;
			return ret.ToSize();
		}

		private bool inRange(double lowerLimit, double value, double upperLimit)
		{
			return (lowerLimit <= value && value <= upperLimit);
		}


		/// <summary>
		/// Shifts a label rectangle so its text sits outside the circle at the given angle. At 0°
		/// the text is right of the point and vertically centred; at 90° it is centred above.
		/// Angles on a boundary use the first range that matches. Reversed polar angles mirror, and
		/// radar angles are made relative to the start angle.
		/// </summary>
		private void positionLabelRect(double degAngle, ref RectangleF r)
		{
			if (_area.AxisX.m_reversed && _isPolar)
				degAngle = 360 - degAngle;
			if (_isRadar)
			{
				degAngle -= (double)_circular.GetStartDegrees();
				if (degAngle < 0)
					degAngle = degAngle + 360;
			}
			if (inRange(0, degAngle, 30) || inRange(330, degAngle, 360))
			{
				r.X += 1; 
				r.Y -= r.Height / 2;
			}
			else if (inRange(30, degAngle, 74))
			{
				r.X += 1; 
				r.Y -= r.Height;
			}
			else if (inRange(74, degAngle, 105))
			{
				r.X -= r.Width / 2; 
				r.Y -= r.Height + 1;
			}
			else if (inRange(105, degAngle, 150))
			{
				r.X -= r.Width + 1; 
				r.Y -= r.Height;
			}
			else if (inRange(150, degAngle, 210))
			{
				r.X -= r.Width + 1; 
				r.Y -= r.Height / 2;
			}
			else if (inRange(210, degAngle, 254))
			{
				r.X -= r.Width + 1;
			}
			else if (inRange(254, degAngle, 285))
			{
				r.X -= r.Width / 2; 
				r.Y += 1;
			}
			else if (inRange(285, degAngle, 330))
			{
				r.X += 1;
			}
		}

		/// <summary>
		/// Pi-ratio annotations apply only to polar charts measured in radians with
		/// PiRatioAnnotations set.
		/// </summary>
		internal bool _piRatios
		{
			get
			{
				return (_isPolar && (!_circularDegrees) &&
					((Polar)_circular).PiRatioAnnotations);
			}
		}

		/// <summary>
		/// Draws one angular label at p1. Radar labels take their angle from the tick direction.
		/// Pi-ratio labels arrive as a count of eighths of pi and are reduced by halving: 4 becomes
		/// 1/2, 6 becomes 3/4, and 8 becomes an empty ratio so only the "p" glyph remains.
		/// </summary>
		protected void DrawCircularAxisAnnotation(Brush brush, Graphics g, PointF p1, double angle, double cosTheta, double sinTheta)
		{
			double newAngle = 0;
			double degAngle = 0;
			int PiRatio = 0;
			int PiDenominator = ratioDenominator;
			if (_isRadar)
			{
				newAngle = Math.Atan2(-sinTheta, cosTheta);
				degAngle = _circular._degreesFromRadians(newAngle);
			}
			else
			{
				if (_piRatios
					&& !m_annoMethod.Equals(AnnotationMethodEnum.ValueLabels)
					)
				{
					// The eighths count is rounded and turned back into radians for placement.
					PiRatio = (int)Math.Round(angle);
					angle = (PiRatio * Math.PI) / ratioDenominator;// tickVal in radians
				}
				if (_circularDegrees)
				{
					degAngle = angle;
					newAngle = _circular._radiansFromDegrees(degAngle);
				}
				else
				{
					newAngle = angle;
					degAngle = _circular._degreesFromRadians(newAngle);
				}
			}

			// The label angle includes the start angle and is kept in 0..360 for
			// positionLabelRect.
			double AngleAnnotation = (degAngle + _circular.GetStartDegrees()) % 360;
			if (AngleAnnotation < 0) AngleAnnotation += 360;

			RectangleF tempRect = RectangleF.Empty;
			string annoStr = "";
			bool coloursupplied = false;
			// A value label's colour temporarily replaces the brush colour and is put back at the
			// end. The brush must be a SolidBrush.
			if (m_annoMethod.Equals(AnnotationMethodEnum.ValueLabels))
			{
				PiRatio = 0;//temp variable, reset 
				ValueLabel vl = m_valueLabels.GetValueLabel(angle, false);
				if (vl != null)
				{
					if (!vl.Color.IsEmpty)
					{
						((SolidBrush)brush).Color = vl.Color;
						coloursupplied = true;
					}
					annoStr = vl.Text;
				}
				SizeF size1 = g.MeasureString(annoStr, Style.Font, PointF.Empty, m_anno.CalculatedStringFormat);
				tempRect = new RectangleF(p1, size1);
			}
			else
			{
				// A zero count draws the plain formatted angle. This also keeps 0 out of the
				// halving loop, which would not end on 0.
				if (PiRatio == 0)
				{
					annoStr = m_anno.getAnnoFormatString(angle);
					SizeF size1 = g.MeasureString(annoStr, Style.Font, PointF.Empty, m_anno.CalculatedStringFormat);
					tempRect = new RectangleF(p1, size1);
					
				}
				else
				{
					while (PiRatio % 2 == 0)
					{
						PiRatio = half(PiRatio);
						PiDenominator = half(PiDenominator);
					}
					if (PiRatio != PiDenominator)
						annoStr = PiRatio.ToString() + "/" + PiDenominator.ToString();
					annoStr += " ";//ensure separation between outer edge of annotation and axis
					SizeF size1 = g.MeasureString(annoStr, Style.Font, PointF.Empty, m_anno.CalculatedStringFormat);
					// PiDenominator is reused as the pixel width of the ratio text, where the
					// trailing "p" is drawn.
					PiDenominator = asInt(size1.Width + 1);
					size1 = g.MeasureString(annoStr + "p", Style.Font, PointF.Empty, m_anno.CalculatedStringFormat);
					tempRect = new RectangleF(p1, size1);
				}
			}

			positionLabelRect(AngleAnnotation, ref tempRect);

			g.DrawString(annoStr, Style.Font, brush, tempRect.Location, m_anno.CalculatedStringFormat);
			if (PiRatio != 0)
			{
				//<add in PI
				tempRect.X += PiDenominator;
				// The "p" is raised a quarter of the label height beside the ratio.
				tempRect.Y -= tempRect.Height / 4;
				g.DrawString("p", 
					Style.Font, brush, tempRect.Location, m_anno.CalculatedStringFormat);
			}
			if (coloursupplied) //> restore foreColor default
				((SolidBrush)brush).Color = this.Style.ForeColor;
		}

		/// <summary>
		/// The X axis builds the circle square: the available rectangle shrunk on each side by
		/// label size plus tick length, then squared and centred. Example: thickness 2 and tick
		/// factor 1 give 9 px of ticks; a 30x12 label shrinks width by 78 and height by 42. Y and
		/// Y2 collapse to a point at a corner set by their compass.
		/// </summary>
		public void AutoPositionCircularAxis(Graphics g, Rectangle r)
		{
			if (_isAxisX)
			{
				// A Symbol font matching the style size is kept only while pi ratios are on; other
				// settings dispose it.
				if (_piRatios)
				{
					if (m_symFont != null && m_symFont.Size != Style.Font.Size)
					{
						m_symFont.Dispose();
						m_symFont = null;
					}
					if (m_symFont == null)
						m_symFont = new Font("Symbol", Style.Font.Size);
				}
				else if (m_symFont != null)
				{
					m_symFont.Dispose();
					m_symFont = null;
				}
				m_axisRect = r;
				AdjustContainingRect(ref m_axisRect, m_location, m_size);
				int x = asInt((1f + m_thickness) *
					(majorSizeFactor * m_tickfactorMajor));
				Size size1 = getMaxCircularLabelExtents(g);
				size1.Width = -(size1.Width + x);
				size1.Height = -(size1.Height + x);
				m_axisRect.Inflate(size1);
				// The square takes the shorter side. Example: 300x200 becomes 200x200, moved so it
				// stays centred horizontally.
				if (m_axisRect.Width >= m_axisRect.Height)
				{
					m_axisRect.X = (m_axisRect.Left + m_axisRect.Right) / 2 - (m_axisRect.Height + 1) / 2;
					m_axisRect.Width = m_axisRect.Height;
				}
				else
				{
					m_axisRect.Y = (m_axisRect.Top + m_axisRect.Bottom) / 2 - (m_axisRect.Width + 1) / 2;
					m_axisRect.Height = m_axisRect.Width;
				}
				if (m_axisRect.Width < 0)
					m_axisRect.Width = 0;
				if (m_axisRect.Height < 0)
					m_axisRect.Height = 0;
				// The radius axis shares the square, so both map values through the same centre
				// and radius.
				_area.AxisY.m_axisRect = m_axisRect;
			}
			else
			{
				switch (m_compass)
				{
					case BaseCompassEnum.North:
					case BaseCompassEnum.West:
						m_location = r.Location;
						break;
					case BaseCompassEnum.South:
					case BaseCompassEnum.East:
						m_location = new Point(r.Right, r.Bottom);
						break;
				}
				m_size = Size.Empty;
			}
			calculateCircularParameters(g);
		}

		/// <summary>
		/// Exact point match in a linear scan. A null list matches nothing.
		/// </summary>
		private bool isExcludedPoint(Point pt, Point[] exclusionList)
		{
			bool res = false;
			if (exclusionList != null)
			{
				int len = exclusionList.Length;
				for (int i = 0; i < len; i++)
				{
					if (pt.X == exclusionList[i].X && pt.Y == exclusionList[i].Y)
					{
						res = true;
						break;
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Draws one angular tick along the radius through pt, and the label when labval is a real
		/// number. Outside ticks extend past the circle, Inside ticks start inside it, and Cross
		/// does both. None draws nothing but still places the label at the circle.
		/// </summary>
		private void DrawCircularAxisTick(Brush brush, Pen pen, Graphics g, Point pt, bool isgauge, double labval, bool isMajor, Point[] excluded)
		{
			TickMarksEnum drawType;
			if (isMajor)
			{
				drawType = m_tickMajor;
			}
			else
			{
				drawType = m_tickMinor;
			}

			// Minor ticks at the same point as a major tick are skipped.
			if (isExcludedPoint(pt, excluded))
				return;

			PointF start = _circularCenterF;
			PointF end = asPointF(pt);

			double deltaX = (end.X - start.X);
			double deltaY = (end.Y - start.Y);
			double length = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
			double length2 = length;//< remember the unmodifed value
			if (length == 0)
				return;
			double cosTheta = deltaX / length;
			double sinTheta = deltaY / length;

			// Tick length in thickness units: majors use 3 × factor + 0.5, so 3.5 px at thickness
			// 1. Gauge ticks use the average of major and minor lengths.
			double offset = 0.5;
			if (isMajor)
			{
				offset += majorSizeFactor * m_tickfactorMajor;
			}
			else
			{
				offset += isgauge ? 0.5 * (majorSizeFactor * m_tickfactorMajor + minorSizeFactor * m_tickfactorMinor) : minorSizeFactor * m_tickfactorMinor;
			}
			int th = m_thickness;
			if (m_thickness <= 0)
				th = 1;

			switch (drawType)
			{
				case TickMarksEnum.Cross:
					length -= th * offset;
					length2 += th * offset;
					break;
				case TickMarksEnum.None:
				case TickMarksEnum.Inside:
					length -= th * offset;
					break;
				case TickMarksEnum.Outside:
					length2 += th * offset;
					break;
			}

			// The tick runs from the inner radius `length` to the outer radius `length2` along the
			// unit direction; the label anchors at the outer end.
			end = start;
			start.X += (float)(length * cosTheta);
			start.Y += (float)(length * sinTheta);
			end.X += (float)(length2 * cosTheta);
			end.Y += (float)(length2 * sinTheta);

			if (!drawType.Equals(TickMarksEnum.None))
				g.DrawLine(pen, start,end);
			if (isMajor && !m_tickLabels.Equals(TickLabelsEnum.None) && 
				!double.IsNaN(labval) && !double.IsInfinity(labval))
				DrawCircularAxisAnnotation(brush, g, end, labval, cosTheta, sinTheta);
		}

		/// <summary>
		/// validate and utilize the drawing the matrix: needed for graduation axes
		/// </summary>
		private void DrawTickLine(Graphics g, Pen pen, Point p1, Point p2, Matrix matrix)
		{
			// A null matrix draws directly. Otherwise both ends are rotated first, so radius ticks
			// follow the start angle.
			if (matrix == null)
				g.DrawLine(pen, p1, p2);
			else
			{
				Point[] pts = new Point[] {p1, p2};
				matrix.TransformPoints(pts);
				g.DrawLine(pen, pts[0], pts[1]);
			}
		}

		/// <summary>
		/// Draws one radius tick as four short marks at ±valpos on the horizontal and vertical
		/// lines through the centre, rotated to the start angle. The label goes on the compass
		/// side. Radar charts skip these marks and instead draw cross marks on each spoke. Values
		/// outside the range draw nothing.
		/// </summary>
		private void DrawCircularAxisYTick(Brush brush, Pen pen, Graphics g, int valpos, double val, bool isMajor)
		{
			if (val > m_max || val < m_min)
				return;
			TickMarksEnum drawType;
			if (isMajor)
			{
				drawType = m_tickMajor;
			}
			else
			{
				drawType = m_tickMinor;
			}
			bool drawTickMarks = (drawType != TickMarksEnum.None);

			RectangleF labelRect = RectangleF.Empty;
			Matrix gradTransform = null;
			Point center = _circularCenter;
			int offset = 0;
			if (isMajor)
			{
				offset = majorSizeFactor * m_tickfactorMajor;
			}
			else
			{
				offset = minorSizeFactor * m_tickfactorMinor;
			}
			int th = m_thickness <= 0 ? 1 : m_thickness;
			// Mark length is (factor + 0.5) × thickness: a minor with factor 2 at thickness 2
			// gives 5 px.
			offset = asInt((th) * (offset + 0.5));
			int jj;
			// The rotation direction follows the X axis: reversed X turns labels and marks the
			// other way.
			if (_area.AxisX.m_reversed)
				jj = 1;
			else
				jj = -1;

			double degAngleOffset = _circular.GetStartDegrees();
			if (degAngleOffset != 0.0)
			{
				gradTransform = new Matrix();
				gradTransform.RotateAt((float)(jj * degAngleOffset), asPointF(center), MatrixOrder.Append);
			}
			string str = null;
			bool coloursupplied = false;
			if (!double.IsNaN(val) && !double.IsInfinity(val) && !m_tickLabels.Equals(TickLabelsEnum.None))
			{
				if (m_annoMethod.Equals(AnnotationMethodEnum.ValueLabels))
				{
					ValueLabel vl = m_valueLabels.GetValueLabel(val, false);
					if (vl != null)
					{
						Color c = vl.Color;
						if (!c.IsEmpty)
						{
							((SolidBrush)brush).Color = vl.Color;
							coloursupplied = true;
						}
						str = vl.Text;
					}
				}
				else
				{
					str = m_anno.getAnnoFormatString(val);
				}
				if (str != null && str.Length > 0)
				{
					SizeF size1 = g.MeasureString(str, Style.Font, PointF.Empty, m_anno.CalculatedStringFormat);
					labelRect = new RectangleF(PointF.Empty, size1);
				}
			}

			bool isReversed = _area.AxisX.m_reversed;
			Point topOfAxis = new Point(center.X - offset, center.Y + valpos);
			Point bottomOfAxis = topOfAxis;
			bottomOfAxis.X = topOfAxis.X + offset + offset;
			if (drawTickMarks && !_isRadar)
			{
				DrawTickLine(g, pen, topOfAxis, bottomOfAxis, gradTransform);
			}

			// Each compass picks the matching mark end as the label anchor and adds its angle to
			// degAngleOffset: South 270, North 90, West 180 and East 0. This later picks the
			// label's side in positionLabelRect.
			if (m_compass.Equals(BaseCompassEnum.South))
			{
				labelRect.Location = asPointF(bottomOfAxis);
				degAngleOffset += 90+180;
			}

			topOfAxis.Y = center.Y - valpos;
			bottomOfAxis.Y = topOfAxis.Y;
			//< position the labels here
			if (drawTickMarks && !_isRadar)
			{
				DrawTickLine(g, pen, topOfAxis, bottomOfAxis, gradTransform);
			}

			if (m_compass.Equals(BaseCompassEnum.North))//now we can center the rectangle
			{
				labelRect.Location = asPointF(topOfAxis);
				degAngleOffset += 90;
			}

			topOfAxis.X = center.X + valpos;
			bottomOfAxis.X = topOfAxis.X;
			topOfAxis.Y = center.Y - offset;
			bottomOfAxis.Y = center.Y + offset;
			if (drawTickMarks && !_isRadar)
			{
				DrawTickLine(g, pen, topOfAxis, bottomOfAxis, gradTransform);
			}

			if (m_compass.Equals(BaseCompassEnum.East))
			{
				if (isReversed)
				{
					labelRect.Location = asPointF(bottomOfAxis);
				}
				else
				{
					labelRect.Location = asPointF(topOfAxis);
				}
			}

			topOfAxis.X = center.X - valpos;
			bottomOfAxis.X = topOfAxis.X;
			if (drawTickMarks && !_isRadar)//draw gridmarks (always)
			{
				DrawTickLine(g, pen, topOfAxis, bottomOfAxis, gradTransform);
			}

			if (m_compass.Equals(BaseCompassEnum.West))
			{
				if (isReversed)
				{
					labelRect.Location = asPointF(topOfAxis);
				}
				else
				{
					labelRect.Location = asPointF(bottomOfAxis);
				}
				degAngleOffset += 180;
			}

			//> gridlines for Radar Graph: the X axis gridlines with same spacing and thickness as the outer axis
			if (_isRadar)
			{
				// Radar spokes start at 90° and step by the X major unit. Each gets a mark across
				// the spoke of twice the mark length.
				double xDev = _area.AxisX.m_major;
				int ncells = _area.AxisX.m_majorCount;
				if (ncells > 0)
				{
					double deg = 90; //no user modification of angle start for Radar Graph
					for (int k = 0; k < ncells; k++)
					{
						double rads = _circular._toRadians(deg);
						double cosTh = Math.Cos(rads);
						double sinTh = Math.Sin(rads);
						double cosThO = -sinTh;
						double sinThO = cosTh;
						cosTh = cosTh * valpos;
						sinTh = sinTh * valpos;
						cosThO = cosThO * offset;
						sinThO = sinThO * offset;
						if (_area.AxisX.m_reversed)
							cosTh = -cosTh;
						cosTh = center.X + cosTh;
						sinTh = center.Y - sinTh;
						Point p1 = new Point((int)Math.Round(cosTh + cosThO), (int)Math.Round(sinTh - sinThO));
						Point p2 = new Point((int)Math.Round(cosTh - cosThO), (int)Math.Round(sinTh + sinThO));
						if (drawTickMarks)
							DrawTickLine(g, pen, p1, p2, gradTransform);
						deg += xDev;
					}
				}
			}

			// A label is drawn only once a compass has set its location. The anchor is rotated
			// like the marks, then offset by angle and moved onto a flat grid edge when needed.
			if (!labelRect.Location.IsEmpty)
			{
				if (gradTransform != null)
				{
					PointF[] pts = new PointF[] { labelRect.Location};
					gradTransform.TransformPoints(pts);
					labelRect.Location = pts[0];
				}
				degAngleOffset += 90;
				degAngleOffset %= 360;
				positionLabelRect(degAngleOffset, ref labelRect);
				if (_straightRadarGrid)
					RepositionYLabelForFlatGridlines(center, ref labelRect);
				g.DrawString(str, Style.Font, brush, labelRect.Location, m_anno.CalculatedStringFormat);
			}
			// Restores the brush colour after a value label changed it.
			if (coloursupplied) //> restore foreColor default
				((SolidBrush)brush).Color = this.Style.ForeColor;
			if (gradTransform != null)
				gradTransform.Dispose();

		}


		/// <summary>
		/// With flat radar grids, slides a radius label inward from the circle onto the polygon
		/// edge. The radius is scaled by cos(half cell)/cos(phi), where phi is the angle from the
		/// cell middle. Example: 4 cells give half cell 45°, so a label mid-edge moves to 0.707 of
		/// its radius.
		/// </summary>
		private void RepositionYLabelForFlatGridlines(PointF p0, ref RectangleF rLabel)
		{
			if (!_isAxisX) //for Y axis only
			{
				double dY = rLabel.Y - p0.Y;
				double dX = rLabel.X - p0.X;
				ChartAxis xAxis = _oppositeAxis;
				if (xAxis.m_majorCount > 1)
				{
					//using the XAxis cell to map out a perpendicular to the YAxis adjacent to North
					dY = -dY;
					// The angle is measured upward from +X in 0..2π after flipping screen Y.
					double zeta = Math.Atan2(dY, dX);
					if (zeta < 0)
						zeta += 2 * Math.PI;
					double NbrRadiansPerCell = 2.0 * Math.PI / xAxis.m_majorCount;
					double ninetyAngle = _circular.GetStartRadians() + 0.5 * Math.PI;
					// Steps whole cells from the start spoke until passing the label angle. phi is
					// then the distance from the centre of that cell.
					while (ninetyAngle < zeta)
						ninetyAngle += NbrRadiansPerCell;
					double phi;
					if (ninetyAngle - zeta > 0.5 * NbrRadiansPerCell)
						phi = ninetyAngle - zeta - (NbrRadiansPerCell / 2.0);
					else
						phi = (NbrRadiansPerCell / 2.0) - (ninetyAngle - zeta);
					//Compute the factor to scale distance from origin by.
					double cosPhi = Math.Cos(phi);
					// Skipped near cos(phi) = 0 to avoid dividing by almost zero. A factor above 1
					// is inverted so labels only move inward.
					if (Math.Abs(cosPhi) > 0.0001)
					{
						cosPhi = Math.Cos(NbrRadiansPerCell / 2.0) / cosPhi;
						if (Math.Abs(cosPhi) > 1.0)
						{
							cosPhi = 1.0 / cosPhi;
						}
						double Rad = cosPhi * Math.Sqrt(dY * dY + dX * dX);
						dY = -Rad * Math.Sin(zeta);
						dX = Rad * Math.Cos(zeta);
						rLabel.X = (float)(p0.X + dX);
						rLabel.Y = (float)(p0.Y + dY);
					}
				}
			}
		}

		/// <summary>
		/// Turns tick values into points on a circle of `radius` around p0 at angle circStart +
		/// value, converted by _toRadians. Radar majors are evenly spaced by index. Radar minor
		/// requests return null. Reversed radar mirrors X and reversed polar mirrors Y.
		/// </summary>
		private Point[] _computePositionsFromValues(double[] vals, bool isMajor, bool isRadar, double radius, double circStart, double circMax, PointF p0)
		{
			if(vals == null || (!isMajor & isRadar))
				return null;

			int nbrVals = vals.Length;
			Point[] ptArray = (Point[])Array.CreateInstance(typeof(Point), nbrVals);
			double rad = 0;
			double cosTh = 0, sinTh = 0, xAdj = 0, yAdj = 0;
			PointD pdd = PointD.Empty;

			for (int i = 0; i < nbrVals; i++)
			{
				if (isMajor & isRadar)
				{
					rad = i * (circMax / nbrVals);
				}
				else
				{
					rad = vals[i];
				}
				rad = circStart + rad;
				rad = _circular._toRadians(rad);
				cosTh = radius * Math.Cos(rad);
				sinTh = radius * Math.Sin(rad);
				if (m_reversed)
				{
					if (isRadar)
						cosTh = -cosTh;
					else
						sinTh = -sinTh;
				}
				pdd = new PointD(p0);
				pdd.X = pdd.X + cosTh;
				// Screen Y grows downward, so the sine is subtracted.
				pdd.Y = pdd.Y - sinTh;
				ptArray[i] = pdd.ToPoint();
			}
			return ptArray;
		}

		/// <summary>
		/// Draws a closed polygon of radius `rad` with one corner per X major tick from the last
		/// draw, stepping by the X major unit from circStart. yAx is this axis when it is X and the
		/// opposite axis otherwise. The first point is repeated to close the outline.
		/// </summary>
		private void DrawStraightRadarGridLines(Graphics g, Pen pen, PointF p0, double circStart, double rad)
		{
			ChartAxis yAx = (_isAxisX) ? this : _oppositeAxis;
			double circMinor = yAx.m_major;
			int nbrVals = yAx.m_majorCount;
			if (nbrVals > 0)
			{
				PointF[] pArr = new PointF[nbrVals + 1];
				double thislevelDegAngle = circStart;
				for (int ix = 0; ix < nbrVals; ix++)
				{
					double rad2 = _circular._toRadians(thislevelDegAngle);
					double cosTh = rad * Math.Cos(rad2);
					double sinTh = rad * Math.Sin(rad2);
					if (yAx.m_reversed)
						cosTh = -cosTh;
					cosTh = p0.X + cosTh;
					sinTh = p0.Y - sinTh;
					pArr[ix] = new PointF((float)cosTh, (float)sinTh);
					thislevelDegAngle += circMinor;
				}
				pArr[nbrVals] = pArr[0];
				g.DrawLines(pen, pArr);
			}
		}

		private bool _straightRadarGrid
		{
			get
			{
				return _isRadar && _circularGroup.Radar.FlatGridLines;
			}
		}

		/// <summary>
		/// Paints a polar or radar axis. The X axis draws minor grid spokes (skipping major ones),
		/// major spokes, minor ticks and labelled major ticks. Radius axes draw minor rings, major
		/// rings and radius ticks. The outline is redrawn last so it sits on top of the grid, and
		/// pens and brushes are disposed.
		/// </summary>
		protected void DrawCircularAxis(Graphics g, Rectangle r)
		{
			bool piRatios = _piRatios;
			bool isRadar = _isRadar;
			Pen axispen = new Pen(Style.ForeColor, m_thickness);
			SolidBrush AxisBrush = new SolidBrush(Style.ForeColor);

			Pen majorPen = m_gridMajor._createPen();
			Pen minorPen = m_gridMinor._createPen();
			int x = 0, y = 0;
			double dAngle = 0.0;
			double deglength = m_axisRect.Width / 2;
			PointF p0 = _circularCenterF;
			Point center = _circularCenter;

			double[] valsMajor = getMajorTickValues();
			double[] valsMinor = getMinorTickValues();
			bool[] gaugeValues = getGaugeValues(valsMajor, valsMinor);

			// The major count is refreshed by the X branch below, and UnitMajor and the radar
			// gridlines read it.
			m_majorCount = 0;

			double circMax = _circularMax;
			double circStart = _circularStart;//polar start at 0 deg. // radar start at 67.5
			// Radar charts start a quarter of _circularMax further round, which rotates spokes and
			// the radius axis together.
			if (isRadar)// offset gridpoints and alignment(-180) of Y axis
				circStart = circStart + (circMax / 4);

			if (_isAxisX)
			{
				Point[] majorPts = null;
				Point[] minorPts = null;

				if (valsMajor != null)
				{
					m_majorCount = valsMajor.Length;
					majorPts = _computePositionsFromValues(valsMajor, true, isRadar, deglength, circStart, circMax, p0);
				}
				if (valsMinor != null)
				{
					minorPts = _computePositionsFromValues(valsMinor, false, isRadar, deglength, circStart, circMax, p0);
				}
				double[] gridVals = null;
				Point[] gridPts = null;
				if (m_gridMajor.Visible)
				{
					// Radar major grids follow the category spokes even with manual spacing.
					// Manual spacing elsewhere uses getSpacedValues.
					if ((m_gridMajor.AutoSpace && valsMajor != null) || isRadar)
					{
						gridVals = valsMajor;
						gridPts = majorPts;
						m_gridMajor.m_spacing = UnitMajor;
					}
					else if (!m_gridMajor.AutoSpace && m_gridMajor.Spacing > 0)
					{
						gridVals = getSpacedValues(m_gridMajor.Spacing, true);
						gridPts = _computePositionsFromValues(gridVals, false, isRadar, deglength, circStart, circMax, p0);
					}
				}
				if (m_gridMinor.Visible && !isRadar)
				{
					double[] tmpVals = null;
					Point[] tmpPts = null;
					if (m_gridMinor.AutoSpace && valsMinor != null)
					{
						{
							tmpVals = valsMinor;
							tmpPts = minorPts;
							m_gridMinor.m_spacing = UnitMinor;
						}
					}
					else if (!m_gridMinor.AutoSpace && m_gridMinor.Spacing > 0)
					{
						tmpVals = getSpacedValues(m_gridMinor.Spacing, false);
						tmpPts = _computePositionsFromValues(tmpVals, false, isRadar, deglength, circStart, circMax, p0);
					}
					if (minorPen != null && tmpPts != null)
					{
						y = tmpPts.Length;
						for (x = 0; x < y; x++)
						{
							Point p1 = tmpPts[x];
							// Minor spokes that land exactly on a major spoke are skipped.
							if (!(isExcludedPoint(p1, gridPts)))
								g.DrawLine(minorPen, center, p1);
						}
					}
				}
				if (majorPen != null && m_gridMajor.Visible && gridPts != null)
				{
					y = gridPts.Length;
					for (x = 0; x < y; x++)
						g.DrawLine(majorPen, center, gridPts[x]);
				}
				if (!(m_tickMinor.Equals(TickMarksEnum.None)))
				{
					if (minorPts != null)
					{
						y = minorPts.Length;
						for (x = 0; x < y; x++)
						{
							bool gm = (gaugeValues != null && gaugeValues[x]);
							DrawCircularAxisTick(AxisBrush, axispen, g, minorPts[x], gm, double.NaN, false, majorPts);
						}
					}
				}
				if (majorPts != null)
				{
					y = majorPts.Length;
					for (x = 0; x < y; x++)
					{
						// For pi-ratio polar labels the radian tick value becomes eighths of pi:
						// π/2 becomes 4. Radar and value-label axes pass the value as it is.
						dAngle = valsMajor[x];
						//> divide obtained values - to get meaningful decimals are needed
						if (piRatios && !isRadar && !m_annoMethod.Equals(AnnotationMethodEnum.ValueLabels))
							dAngle = dAngle / Math.PI * ratioDenominator;
						DrawCircularAxisTick(AxisBrush, axispen, g, majorPts[x], false, dAngle, true, null);
					}
				}
			}
			else
			{
				// polar radius (not Circular X-axis circumferential)

				// assemble arrays of radii, one for major grid and, if
				// needed, one for minor grid.
				int[] HvalsMajor = null;
				// Radius rings are stored as pixel radii: (value - min) × Scaling, or measured
				// from max when reversed.
				int[] HvalsMinor = null;

				if (valsMajor != null)
				{
					y = valsMajor.Length;
					HvalsMajor = (int[])Array.CreateInstance(typeof(int), y);
					for (x = 0; x < y; x++)
					{
						dAngle = valsMajor[x] - m_min;
						if (m_reversed)
						{
							dAngle = (m_max - m_min) - dAngle;
						}
						HvalsMajor[x] = (int)Math.Round(dAngle * Scaling);
					}
				}

				if (valsMinor != null)
				{
					y = valsMinor.Length;
					HvalsMinor = (int[])Array.CreateInstance(typeof(int), y);
					for (x = 0; x < y; x++)
					{
						dAngle = valsMinor[x] - m_min;
						if (m_reversed)
						{
							dAngle = (m_max - m_min) - dAngle;
						}
						HvalsMinor[x] = (int)Math.Round(dAngle * Scaling);
					}
				}

				// assemble arrays of "major" and "minor" grid locations
				int maxVals;
				Rectangle rect;
				double[] gridValueRegions = null;
				int[] HgridValueRegions = null;

				if (m_gridMajor.Visible)
				{
					if (m_gridMajor.AutoSpace && HvalsMajor != null)
					{
						gridValueRegions = valsMajor;
						HgridValueRegions = HvalsMajor;
						m_gridMajor.m_spacing = UnitMajor;
					}
					else if (!m_gridMajor.AutoSpace && m_gridMajor.Spacing > 0)
					{
						gridValueRegions = getSpacedValues(m_gridMajor.Spacing, true);
						maxVals = gridValueRegions.Length;
						HgridValueRegions = (int[])Array.CreateInstance(typeof(int), maxVals);
						for (x = 0; x < maxVals; x++)
						{
							dAngle = gridValueRegions[x] - m_min;
							if (m_reversed)
							{
								dAngle = (m_max - m_min) - dAngle;
							}
							HgridValueRegions[x] = (int)Math.Round(dAngle * Scaling);
						}
					}
				}

				if (m_gridMinor.Visible)
				{
					double[] tempValueAngle = null;
					int[] HtempValueAngle = null;
					if (m_gridMinor.AutoSpace && HvalsMinor != null)
					{
						tempValueAngle = valsMinor;
						HtempValueAngle = HvalsMinor;
						m_gridMinor.m_spacing = UnitMinor;
					}
					else if (!m_gridMinor.AutoSpace && m_gridMinor.Spacing > 0)
					{
						tempValueAngle = getSpacedValues(m_gridMinor.Spacing, false);
						maxVals = tempValueAngle.Length;
						HtempValueAngle = (int[])Array.CreateInstance(typeof(int), maxVals);
						for (x = 0; x < maxVals; x++)
						{
							dAngle = tempValueAngle[x] - m_min;
							if (m_reversed)
							{
								dAngle = (m_max - m_min) - dAngle;
							}
							HtempValueAngle[x] = (int)Math.Round(dAngle * Scaling);
						}
					}
					if (minorPen != null && HtempValueAngle != null)
					{
						y = HtempValueAngle.Length;
						for (x = 0; x < y; x++)
						{
							// A minor ring is skipped when its value or pixel radius matches a
							// major ring. Array.BinarySearch assumes these arrays are in ascending
							// order.
							if (gridValueRegions == null ||
								Array.BinarySearch(gridValueRegions, tempValueAngle[x]) < 0)
							{
								int r1 = HtempValueAngle[x];
								//coordinate mark to be drawn
								if (HgridValueRegions == null ||
									Array.BinarySearch(HgridValueRegions, r1) < 0)
								{
									//coordinate not previously drawn as part of major gridlines
									if (!_straightRadarGrid)
									{
										int dia = r1 + r1;
										rect = new Rectangle(center.X - r1, center.Y - r1, dia, dia);
										g.DrawEllipse(minorPen, rect);
									}
									else
									{
										DrawStraightRadarGridLines(g, minorPen, p0, circStart, r1);
									}
								}
							}
						}
					}
				}
				// Major rings are circles, or polygons when flat radar grids are on.
				if (majorPen != null && m_gridMajor.Visible && HgridValueRegions != null)
				{
					y = HgridValueRegions.Length;
					for (x = 0; x < y; x++)
					{
						int r1 = HgridValueRegions[x];
						if (!_straightRadarGrid)
						{
							int dia = r1 + r1;
							rect = new Rectangle(center.X - r1, center.Y - r1, dia, dia);
							g.DrawEllipse(majorPen, rect);
						}
						else
							DrawStraightRadarGridLines(g, majorPen, p0, circStart, r1);
					}
				}
				if (!(m_tickMinor.Equals(TickMarksEnum.None)))
				{
					if (HvalsMinor != null)
					{
						y = HvalsMinor.Length;
						for (x = 0; x < y; x++)
						{
							int valOffset = HvalsMinor[x];
							// Minor radius ticks on a major tick's pixel radius are skipped so
							// marks are not doubled.
							if (HvalsMajor == null ||
								Array.BinarySearch(HvalsMajor, valOffset) < 0)
							{
								//account for negative offset
								DrawCircularAxisYTick(AxisBrush, axispen, g, valOffset,
									Double.NaN, false);
							}
						}
					}
				}
				if (HvalsMajor != null)
				{
					y = HvalsMajor.Length;
					for (x = 0; x < y; x++)
					{
						dAngle = valsMajor[x];
						//account for negative offset
						DrawCircularAxisYTick(AxisBrush, axispen, g, HvalsMajor[x], dAngle, true);
					}
				}
			}

			RedrawAxisLine(g);
			if (minorPen != null)
				minorPen.Dispose();
			if (majorPen != null)
				majorPen.Dispose();
			AxisBrush.Dispose();
			axispen.Dispose();

		}

		/// <summary>
		/// Draws a grid line on the 3D back wall, shifted by the depth (dx, dy), plus a connector
		/// back to the front end on the side the view leans toward. Shifted ends outside the plot
		/// keep their unshifted coordinate, and lines whose shifted position leaves the plot are
		/// not drawn.
		/// </summary>
		private void Draw3DGridLine(Graphics g, Pen pen, Point p1, Point p2, int dx, int dy) 
		{
			ChartPlot pa = _area.PlotArea;
			if (isVertical)
			{
				int x = p1.X + dx;
				if (x < pa._left || x > pa._right)
					x = p1.X;
				int xx = p2.X + dx;
				if (xx < pa._left || xx > pa._right)
					xx = p2.X;
				int y = p1.Y + dy;
				if (y > pa._top && y < pa._bottom)
				{
					g.DrawLine(pen, x, y, xx, y);
					if (dx < 0)
						g.DrawLine(pen, p2.X, p2.Y, xx, y);
					else
						g.DrawLine(pen, p1.X, p1.Y, x, y);
				}
			}
			else
			{
				int y = p1.Y + dy;
				if (y < pa._top || y > pa._bottom)
					y = p1.Y;
				int yy = p2.Y + dy;
				if (yy < pa._top || yy > pa._bottom)
					yy = p2.Y;
				int x = p1.X + dx;
				if (x > pa._left && x < pa._right)
				{
					g.DrawLine(pen, x, y, x, yy);
					if (dy < 0)
						g.DrawLine(pen, p2.X, p2.Y, x, yy);
					else
						g.DrawLine(pen, p1.X, p1.Y, x, y);
				}
			}
		}

		/// <summary>
		/// Formats a fraction as a whole percent with "p0", so 0.25 gives about "25%" depending on
		/// culture. It falls back to the default ToString on a FormatException.
		/// </summary>
		private string Format100pc(double val)
		{
			string str = "";
			try
			{
				str = val.ToString("p0");
			}
			catch (System.FormatException)
			{
				str = val.ToString();
			}
			return str;
		}

		/// <summary>
		/// Paints a cartesian axis: line strip, scroll bar, minor and major grid lines, minor and
		/// gauge ticks, major ticks with annotations, and value labels. Grid lines and ticks share
		/// the same value-to-pixel path so they line up.
		/// </summary>
		protected void DrawCartesianAxis(Graphics g, Rectangle r)
		{
			int x = m_location.X;
			int y = m_location.Y;
			int w = m_size.Width;
			int h = m_size.Height;
			int t = m_thickness;
			// Resets the overlap tracker so NoAnnoOverlap starts fresh for each axis draw.
			_lastAnnoTextRectDrawn = Rectangle.Empty;
			bool degenerate = w < 0 || h < 0;

			if (degenerate)
			{
				return;
			}
			int dx = 0, dy = 0;
			bool is3d = _area._plotarea.Is3DPlot;
			if (is3d)
			{
				dx = (int)_area._plotarea.m_view3d.DeltaX;
				dy = (int)_area._plotarea.m_view3d.DeltaY;
			}
			SolidBrush AxisBrush = null;
			Rectangle modr, modri;
			bool ignore;
			double[] values;
			double[] minorValues;
			bool[] gaugeValues;
			double mini;
			int[] posv;
			int ipos;
			int pos;
			double val;
			ChartPlot pa;
			Point topOfAxis = Point.Empty, bottomOfAxis = Point.Empty;
			bool visible = true;
			bool hasBorder = true;
			Pen gridPen = null;
			double[] gridValues = null;
			int[] gridPos = null;
			int gridSize = 0;
			bool no100pc;


			// Narrows the layout rectangle to the line strip on the plot-facing edge: North and
			// West keep their far edge, South and East their near edge.
			BaseCompassEnum comp = m_compass;
			switch (comp)
			{
				case BaseCompassEnum.North:
					y += h - t;
					h = t;
					break;
				case BaseCompassEnum.South:
					h = t;
					break;
				case BaseCompassEnum.East:
					w = t;
					break;
				case BaseCompassEnum.West:
					x += w - t;
					w = t;
					break;
			}
			AxisBrush = new SolidBrush(Style.ForeColor);
			// An explicit origin strictly inside the other axis's range moves the line onto the
			// origin's pixel.
			if (!m_autoOrigin && !is3d)
			{
				ChartAxis ma = _oppositeAxis;
				if (m_origin > ma.m_min && m_origin < ma.m_max)
				{
					double tmp = ma.IsLogarithmic ? MathLogWithBase(m_origin) : m_origin;
					switch (m_compass)
					{
						case BaseCompassEnum.North:
						case BaseCompassEnum.South:
							y = baseChartUtils.AsInt(tmp * ma.Scaling + ma.Translation);
							break;
						case BaseCompassEnum.East:
						case BaseCompassEnum.West:
							x = baseChartUtils.AsInt(tmp * ma.Scaling + ma.Translation);
							break;
					}
				}
			}
			DrawScrollBar(g, x, y, w, h);
			m_axisRect = new Rectangle(x, y, w, h);
			if (m_thickness > 0 && !degenerate)
			{
				// draw axis background rectangle
				if (m_sb.Visible && m_sb.Alignment == StringAlignment.Near)
				{
					switch (m_compass)
					{
						case BaseCompassEnum.East:
							m_axisRect.Offset(m_sb.Size, 0);
							break;
						case BaseCompassEnum.West:
							m_axisRect.Offset(-m_sb.Size, 0);
							break;
						case BaseCompassEnum.North:
							m_axisRect.Offset(0, -m_sb.Size);
							break;
						case BaseCompassEnum.South:
							m_axisRect.Offset(0, m_sb.Size);
							break;
					}
				}
				g.FillRectangle(AxisBrush, m_axisRect);
			}
			// Full tick rectangles, line included, whose position is rewritten for each tick.
			modr = getTickRect(true, false, m_axisRect);
			modri = getTickRect(false, false, m_axisRect);
			// True for horizontal axes, whose tick placeholder X from getTickRect is still -1.
			ignore = (modr.X == -1);
			values = getMajorTickValues();
			// Minor values are taken first because getGaugeValues indexes them alongside the
			// majors.
			minorValues = getMinorTickValues();//>spans greater range so that we can use them in getGaugeValues
			gaugeValues = getGaugeValues(values, minorValues);
			mini = 0.0;
			if (values != null)
				m_majorCount = values.Length;
			else
				m_majorCount = 0;
			posv = null;
			pos = 0;
			val = 0.0; 
			pa = _area.PlotArea;
			if (m_gridMajor.Visible || m_gridMinor.Visible)
			{
				if (isVertical)
				{
					topOfAxis.X = pa._left;
					bottomOfAxis.X = pa._right;
				}
				else
				{
					topOfAxis.Y = pa._top;
					bottomOfAxis.Y = pa._bottom;
				}
			}
			gridValues = null;
			gridPos = null;
			// Grid lines are clipped to the plot inside its border. Without a border the limits
			// are widened back by the border thickness.
			int ptb = pa.Style.Border.Thickness;
			//> param will be 0 (none) or 1
			int plotTop = pa._top;
			int plotBottom = pa._bottom - ptb;
			int plotLeft = pa._left;
			int plotRight = pa._right - ptb;
			visible = true;
			if (pa.Style.Border.BorderStyle.Equals(BorderStyleEnum.None)) // no border
			{
				plotTop -= ptb;
				plotLeft -= ptb;
				plotBottom += ptb;
				plotRight += ptb;
				hasBorder = false;
			}
			if (m_gridMajor.Visible)
			{
				if (m_gridMajor.AutoSpace && values != null)
				{
					m_gridMajor.m_spacing = m_major;
					gridValues = values;
				}
				else if (!m_gridMajor.AutoSpace && m_gridMajor.Spacing > 0)
					gridValues = getSpacedValues(m_gridMajor.Spacing, true);
				if (gridValues != null)
				{
					// mini is half the grid line thickness in data units. Subtracting it from the
					// value and adding half the thickness in pixels centres the line on the value.
					// Example: thickness 3 and Scaling 4 give mini 0.375.
					mini = 0.5 * (double)m_gridMajor.Thickness / Scaling;
					// Infinite or NaN mini, from a zero Scaling, drops the grid entirely.
					if (double.IsInfinity(mini) || double.IsNaN(mini))
					{
						gridValues = null;
					}
					else
					{
						gridPos =
							(int[])Array.
							CreateInstance(typeof(int), gridValues.Length);
						pos = 0;
						for (; pos < gridValues.Length; pos++)
						{
							if (m_log)
							{
								val = gridValues[pos];
								ipos = getValuePositionLog(val, mini) + 
									half(m_gridMajor.Thickness);
							}
							else
							{
								val = gridValues[pos] - mini;
								ipos = getValuePosition(val) + half(m_gridMajor.Thickness);
							}
							gridPos[pos] = ipos;
						}
					}
				}
			}
			double[] gridValues2 = null;
			if (m_gridMinor.Visible && !degenerate)
			{
				if (m_gridMinor.AutoSpace && minorValues != null)
				{
					m_gridMinor.m_spacing = m_minor;
					gridValues2 = minorValues;
				}
				else if (!m_gridMinor.AutoSpace && m_gridMinor.Spacing > 0)
					gridValues2 = getSpacedValues(m_gridMinor.Spacing, false);
				if (gridValues2 != null)
				{
					mini = 0.5 * (double)m_gridMinor.Thickness / Scaling;
					if (double.IsInfinity(mini) || double.IsNaN(mini))
					{
						gridValues2 = null;
					}
					else
					{
						gridPen = m_gridMinor._createPen();
						if (gridPen != null)
						{
							pos = 0;
							for (; pos < gridValues2.Length; pos++)
							{
								val = gridValues2[pos];
								// With a plot border, lines at the exact range ends are skipped so
								// they do not paint over it.
								if (hasBorder)
								{
									visible = val > m_min && 
										val < m_max;
								}
								else
								{
									visible = val >= m_min && 
										val <= m_max;
								}
								if (visible)
								{
									if (gridValues == null ||
										Array.BinarySearch(gridValues, val) < 0)
									{
										// Minor grid values that are also major grid values are
										// skipped (BinarySearch assumes ascending order).
										if (m_log)
										{
											val = gridValues2[pos];
											ipos = getValuePositionLog(val, mini) + 
												half(m_gridMinor.Thickness);
										}
										else
										{
											val = gridValues2[pos] - mini;
											ipos = getValuePosition(val) + 
												half(m_gridMinor.Thickness);
										}
										if (isVertical)
										{
											visible = ipos >= plotTop && 
												ipos <= plotBottom;
											// Lines on a plot edge where another axis line is
											// visible are suppressed.
											if (visible
												&& (ipos == plotTop
												&& chartArea.hasVisibleAxisLine(CompassEnum.North)
												|| ipos == plotBottom
												&& chartArea.hasVisibleAxisLine(CompassEnum.South)))
											{
												visible = false;
											}
											topOfAxis.Y = ipos;
											bottomOfAxis.Y = ipos;
										}
										else
										{
											visible = ipos >= plotLeft && 
												ipos <= plotRight;
											if (visible 
												&& (ipos == plotLeft
												&& chartArea.hasVisibleAxisLine(CompassEnum.West)
												|| ipos == plotRight
												&& chartArea.hasVisibleAxisLine(CompassEnum.East)))
											{
												visible = false;
											}
											topOfAxis.X = ipos;
											bottomOfAxis.X = ipos;
										}
										// A minor line landing on a major line's pixel is skipped;
										// majors are drawn next.
										if (visible && 
											(gridPos == null ||
											Array.BinarySearch(gridPos, ipos) < 0))
										{
											if (is3d)
											{
												Draw3DGridLine(g, gridPen, topOfAxis, 
													bottomOfAxis, dx, dy);
											}
											else
											{
												g.DrawLine(gridPen, topOfAxis, 
													bottomOfAxis);
											}
										}
									}
								}
							}
							gridPen.Dispose();
						}
					}
				}
			}
			if (gridPos != null && !degenerate)
			{
				gridPen = m_gridMajor._createPen();
				if (gridPen != null)
				{
					pos = 0;
					for (; pos < gridPos.Length; pos++)
					{
						val = gridValues[pos];
						if (hasBorder)
						{
							visible = val > m_min && val < m_max;
						}
						else
						{
							visible = val >= m_min && 
								val <= m_max;
						}
						if (visible)
						{
							ipos = gridPos[pos];
							if (isVertical)
							{
								visible = ipos >= plotTop && 
									ipos <= plotBottom;
								if (visible && (ipos == plotTop
									&& chartArea.hasVisibleAxisLine(CompassEnum.North)
									|| ipos == plotBottom
									&& chartArea.hasVisibleAxisLine(CompassEnum.South)))
								{
									visible = false;
								}
								topOfAxis.Y = ipos;
								bottomOfAxis.Y = ipos;
							}
							else
							{
								visible = ipos >= plotLeft && 
									ipos <= plotRight;
								if (visible 
									&& (ipos == plotLeft
									&& chartArea.hasVisibleAxisLine(CompassEnum.West)
									|| ipos == plotRight
									&& chartArea.hasVisibleAxisLine(CompassEnum.East)))
								{
									visible = false;
								}
								topOfAxis.X = ipos;
								bottomOfAxis.X = ipos;
							}
							if (visible)
							{
								if (is3d)
								{
									Draw3DGridLine(g, gridPen, topOfAxis, 
										bottomOfAxis, dx, dy);
								}
								else
								{
									g.DrawLine(gridPen, topOfAxis, bottomOfAxis);
								}
							}
						}
					}
					gridPen.Dispose();
				}
			}
			gridValues = null;
			gridValues2 = null;
			gridPos = null;
			// Ticks are centred with the axis thickness, just as grid lines are centred with the
			// grid thickness.
			gridSize = m_thickness <= 0 ? 1 : m_thickness;
			mini = 0.5 * (double)gridSize / Scaling;
			if (double.IsInfinity(mini) || double.IsNaN(mini))
			{
				values = null;  minorValues = null;
			}
			if (values != null)
			{
				posv =
					(int[])Array.CreateInstance(typeof(int), values.Length);
				pos = 0;
				for (; pos < values.Length; pos++)
				{
					if (m_log)
					{
						val = values[pos];
						posv[pos] = getValuePositionLog(val, mini) + 
							half(gridSize);
					}
					else
					{
						val = values[pos] - mini;
						posv[pos] = getValuePosition(val) + half(gridSize);
					}
					// Back-plane axes shift their ticks by the 3D depth to match the shifted line.
					if (is3d && isOnBackPlane)
					{
						if (isVertical)
							posv[pos] += dy;
						else
							posv[pos] += dx;
					}
				}
			}
			if (minorValues != null)
			{
				pos = 0;
				for (; pos < minorValues.Length; pos++)
				{
					val = minorValues[pos];
					// Minor ticks inside the range that are not at a major value or major pixel
					// are drawn as filled rectangles.
					if (val >= m_min && val <= m_max)
					{
						if (values == null ||
							Array.BinarySearch(values, val) < 0)
						{
							if (m_log)
							{
								ipos = getValuePositionLog(val, mini);
							}
							else
							{
								val = minorValues[pos] - mini;
								ipos = getValuePosition(val);
							}
							if (is3d && isOnBackPlane)
							{
								if (isVertical)
									ipos += dy;
								else
									ipos += dx;
							}
							if (ignore)
								modri.X = ipos;
							else
								modri.Y = ipos;
							ipos += half(gridSize);
							if (posv == null || Array.BinarySearch(posv, ipos) < 0)
							{
								if (!degenerate)
								{
									Rectangle r1 = modri;
									// Gauge ticks are longer by half the summed size factors:
									// factors of 1 give (3 + 2)/2 = 2 px in integer maths. They
									// grow outward for Outside, inward for Inside, and both ways
									// for Cross.
									if (m_tickGauge != 0 &&
										gaugeValues != null &&
										gaugeValues[pos])
									{
										int gaugeHang = (majorSizeFactor * m_tickfactorMajor + minorSizeFactor * m_tickfactorMinor) / 2;
										if (isVertical)
										{
											if (m_tickMinor == TickMarksEnum.Cross || m_tickMinor == TickMarksEnum.Outside)
											{
												r1.Width = r1.Width + gaugeHang;
												if (m_compass == BaseCompassEnum.West)
												{
													r1.X = r1.X - gaugeHang;
												}
											}
											if (m_tickMinor == TickMarksEnum.Cross || m_tickMinor == TickMarksEnum.Inside)
											{
												r1.Width = r1.Width + gaugeHang;
												if (m_compass != BaseCompassEnum.West)
												{
													r1.X = r1.X - gaugeHang;
												}
											}
										}
										else
										{
											if (m_tickMinor == TickMarksEnum.Cross || m_tickMinor == TickMarksEnum.Outside)
											{
												r1.Height = r1.Height + gaugeHang;
												if (m_compass == BaseCompassEnum.North)
												{
													r1.Y = r1.Y - gaugeHang;
												}
											}
											if (m_tickMinor == TickMarksEnum.Cross || m_tickMinor == TickMarksEnum.Inside)
											{
												r1.Height = r1.Height + gaugeHang;
												if (m_compass != BaseCompassEnum.North)
												{
													r1.Y = r1.Y - gaugeHang;
												}
											}
										}
									}
									g.FillRectangle(AxisBrush, r1);
								}
							}
						}
					}
				}
			}
			bool isVL = IsVLAnno;
			// Major ticks and numeric labels. Value-label modes draw their text in DrawValueLabels
			// instead.
			if (posv != null && !degenerate)
			{
				no100pc = _is100pc;
				for (pos = 0; pos < posv.Length; pos++)
				{
					x = posv[pos] - half(gridSize);
					if (ignore)
						modr.X = x;
					else
						modr.Y = x;
					val = values[pos];
					if (val >= m_min && val <= m_max)
					{
						// Ticks with zero length, such as TickMarksEnum.None, are not filled.
						if (modr.Width != 0 && modr.Height != 0)
						{
							g.FillRectangle(AxisBrush, modr);
						}
						if (!isVL)
						{
							// 100%-stacked NumericGeneral labels are shown as percentages.
							if ((no100pc) && (AnnoFormat == FormatEnum.NumericGeneral))
							{
								DrawAnnoText(g, r, AxisBrush, Format100pc(val), modr);
							}
							else
							{
								DrawAnnoText(g, r, AxisBrush, m_anno.getAnnoFormatString(val,
								(m_log ? m_logbase : -1.0)), modr);
							}
						}
					}
				}
			}
			// Draw value labels too, if Annomethod is not Values
			if (m_annoMethod != AnnotationMethodEnum.Values || isVL)
			{
				// Value labels are drawn in non-Values modes and for Gantt series labels.
				DrawValueLabels(g, AxisBrush, r, modr, ignore, is3d, dx, dy);
			}

			AxisBrush.Dispose();
		}

		/// <summary>
		/// Outline points for triangle and arrow markers; other appearances return null.
		/// </summary>
		private PointF[] GetMarkerPoints(ValueLabel vl, float fv)
		{
			switch (vl.Appearance)
			{
				case ValueLabelAppearanceEnum.TriangleMarker:
					return GetMarkerPointsTriangle(vl, fv);
				case ValueLabelAppearanceEnum.ArrowMarker:
					return GetMarkerPointsArrow(vl, fv);
			}
			return null;
		}

		/// <summary>
		/// For custom markers, places a MarkerSize square centred on position fv just outside the
		/// axis line. It is used both for the drawing event and for hit testing.
		/// </summary>
		private void SetMarkerRect(ValueLabel vl, float fv)
		{
			Point p = new Point();
			int ms = vl.MarkerSize;
			Size sz = new Size(vl.MarkerSize, vl.MarkerSize);
			switch (Compass)
			{
				case CompassEnum.South:
					p.X = (int)(fv - ms / 2);
					p.Y = (int)m_axisRect.Bottom;
					break;
				case CompassEnum.North:
					p.X = (int)(fv - ms / 2);
					p.Y = (int)m_axisRect.Top - ms;
					break;
				case CompassEnum.West:
					p.X = (int)m_axisRect.Left - ms;
					p.Y = (int)(fv - ms / 2);
					break;
				case CompassEnum.East:
					p.X = (int)m_axisRect.Right;
					p.Y = (int)(fv - ms / 2);
					break;
			}
			vl.m_markerRect = new Rectangle(p, sz);
		}


		/// <summary>
		/// Triangle marker: apex on the axis edge and base s away, 2s wide. Example: South, s 6 and
		/// fv 100 give (100, b), (106, b+6) and (94, b+6), with marker rectangle (94, b, 12, 6).
		/// The apex is repeated to close the polygon.
		/// </summary>
		private PointF[] GetMarkerPointsTriangle(ValueLabel vl, float fv)
		{
			PointF[] pts = new PointF[4];
			int s = vl.MarkerSize;
			switch (Compass)
			{
				case CompassEnum.South:
					pts[0].X = fv;
					pts[0].Y = (float)m_axisRect.Bottom;
					pts[1].X = fv + s;
					pts[1].Y = pts[0].Y + s;
					pts[2].X = fv - s;
					pts[2].Y = pts[1].Y;
					vl.m_markerRect = new Rectangle((int)(pts[2].X), (int)(pts[0].Y), 2 * s, s);
					break;
				case CompassEnum.North:
					pts[0].X = fv;
					pts[0].Y = (float)m_axisRect.Top;
					pts[1].X = fv + s;
					pts[1].Y = pts[0].Y - s;
					pts[2].X = fv - s;
					pts[2].Y = pts[1].Y;
					vl.m_markerRect = new Rectangle((int)(pts[2].X), (int)(pts[2].Y), 2 * s, s);
					break;
				case CompassEnum.West:
					pts[0].X = (float)m_axisRect.Left;
					pts[0].Y = fv;
					pts[1].X = pts[0].X - s;
					pts[1].Y = fv + s;
					pts[2].X = pts[1].X;
					pts[2].Y = fv - s;
					vl.m_markerRect = new Rectangle((int)(pts[2].X), (int)(pts[2].Y), s, 2 * s);
					break;
				case CompassEnum.East:
					pts[0].X = (float)m_axisRect.Right;
					pts[0].Y = fv;
					pts[1].X = pts[0].X + s;
					pts[1].Y = fv + s;
					pts[2].X = pts[1].X;
					pts[2].Y = fv - s;
					vl.m_markerRect = new Rectangle((int)(pts[0].X), (int)(pts[2].Y), s, 2 * s);
					break;
			}
			pts[3] = pts[0];
			return pts;
		}

		/// <summary>
		/// Arrow marker: head and shaft each half the size deep. Example: South, s 8 gives (fv, b),
		/// (fv+4, b+4), (fv+2, b+4), (fv+2, b+8), (fv-2, b+8), (fv-2, b+4), (fv-4, b+4) and the
		/// apex again. The marker rectangle is stored for dragging.
		/// </summary>
		private PointF[] GetMarkerPointsArrow(ValueLabel vl, float fv)
		{
			PointF[] pts = new PointF[8];
			int s = vl.MarkerSize;
			float fs = s / 2f;
			float fp = fs / 2;
			switch (Compass)
			{
				case CompassEnum.South:
					pts[0].X = fv;
					pts[0].Y = (float)m_axisRect.Bottom;
					pts[1].X = fv + fs;
					pts[1].Y = pts[0].Y + fs;
					pts[2].X = pts[1].X - fp;
					pts[2].Y = pts[1].Y;
					pts[3].X = pts[2].X;
					pts[3].Y = pts[2].Y + fs;
					pts[4].X = pts[3].X - fs;
					pts[4].Y = pts[3].Y;
					pts[5].X = pts[4].X;
					pts[5].Y = pts[4].Y - fs;
					pts[6].X = pts[5].X - fp;
					pts[6].Y = pts[5].Y;
					pts[7] = pts[0];
					vl.m_markerRect = new Rectangle((int)(pts[6].X), (int)(pts[0].Y), s, s);
					break;
				case CompassEnum.North:
					pts[0].X = fv;
					pts[0].Y = (float)m_axisRect.Top;
					pts[1].X = fv + fs;
					pts[1].Y = pts[0].Y - fs;
					pts[2].X = pts[1].X - fp;
					pts[2].Y = pts[1].Y;
					pts[3].X = pts[2].X;
					pts[3].Y = pts[2].Y - fs;
					pts[4].X = pts[3].X - fs;
					pts[4].Y = pts[3].Y;
					pts[5].X = pts[4].X;
					pts[5].Y = pts[4].Y + fs;
					pts[6].X = pts[5].X - fp;
					pts[6].Y = pts[5].Y;
					pts[7] = pts[0];
					vl.m_markerRect = new Rectangle((int)(pts[0].X - fs), (int)(pts[0].Y - s), s, s);
					break;
				case CompassEnum.West:
					pts[0].X = (float)m_axisRect.Left;
					pts[0].Y = fv;
					pts[1].X = pts[0].X - fs;
					pts[1].Y = fv + fs;
					pts[2].X = pts[1].X;
					pts[2].Y = pts[1].Y - fp;
					pts[3].X = pts[2].X - fs;
					pts[3].Y = pts[2].Y;
					pts[4].X = pts[3].X;
					pts[4].Y = pts[3].Y - fs;
					pts[5].X = pts[4].X + fs;
					pts[5].Y = pts[4].Y;
					pts[6].X = pts[5].X;
					pts[6].Y = pts[5].Y - fp;
					pts[7] = pts[0];
					vl.m_markerRect = new Rectangle((int)(pts[0].X - s), (int)(pts[0].Y - fs), s, s);
					break;
				case CompassEnum.East:
					pts[0].X = (float)m_axisRect.Right;
					pts[0].Y = fv;
					pts[1].X = pts[0].X + fs;
					pts[1].Y = fv + fs;
					pts[2].X = pts[1].X;
					pts[2].Y = pts[1].Y - fp;
					pts[3].X = pts[2].X + fs;
					pts[3].Y = pts[2].Y;
					pts[4].X = pts[3].X;
					pts[4].Y = pts[3].Y - fs;
					pts[5].X = pts[4].X - fs;
					pts[5].Y = pts[4].Y;
					pts[6].X = pts[5].X;
					pts[6].Y = pts[5].Y - fp;
					pts[7] = pts[0];
					vl.m_markerRect = new Rectangle((int)(pts[0].X), (int)(pts[0].Y - fs), s, s);
					break;
			}
			return pts;

		}



		/// <summary>
		/// Custom markers raise the label's draw event with the marker rectangle already set.
		/// Built-in shapes are filled with the current brush.
		/// </summary>
		private void DrawMarker(Graphics g, SolidBrush brush, ValueLabel vl, float fv)
		{
			if (vl.Appearance == ValueLabelAppearanceEnum.CustomMarker)
			{
				SetMarkerRect(vl, fv); // set marker coordinates for getting their client rect and image index
				PaintEventArgs pargs = new PaintEventArgs(g, vl.MarkerRectangle);
				vl.OnDrawMarker(this, pargs); // fire event for user drawing marker
			}
			else
			{
				PointF[] pts = GetMarkerPoints(vl, fv);
				if (pts != null)
				{
					g.FillPolygon(brush, pts);
				}
			}
		}
		/// <summary>
		/// Fills a triangle marker with the same geometry as GetMarkerPointsTriangle. Unknown
		/// compass values draw nothing.
		/// </summary>
		private void DrawTriangleMarker(Graphics g, SolidBrush brush, ValueLabel vl, float fv)
		{
			PointF[] pts = new PointF[4];
			int s = vl.MarkerSize;
			switch (Compass)
			{
				case CompassEnum.South:
					pts[0].X = fv;
					pts[0].Y = (float)m_axisRect.Bottom;
					pts[1].X = fv + s;
					pts[1].Y = pts[0].Y + s;
					pts[2].X = fv - s;
					pts[2].Y = pts[1].Y;
					pts[3] = pts[0];
					vl.m_markerRect = new Rectangle((int)(pts[2].X), (int)(pts[0].Y), 2 * s, s);
					break;
				case CompassEnum.North:
					pts[0].X = fv;
					pts[0].Y = (float)m_axisRect.Top;
					pts[1].X = fv + s;
					pts[1].Y = pts[0].Y - s;
					pts[2].X = fv - s;
					pts[2].Y = pts[1].Y;
					pts[3] = pts[0];
					vl.m_markerRect = new Rectangle((int)(pts[2].X), (int)(pts[2].Y), 2 * s, s);
					break;
				case CompassEnum.West:
					pts[0].X = (float)m_axisRect.Left;
					pts[0].Y = fv;
					pts[1].X = pts[0].X - s;
					pts[1].Y = fv + s;
					pts[2].X = pts[1].X;
					pts[2].Y = fv - s;
					pts[3] = pts[0];
					vl.m_markerRect = new Rectangle((int)(pts[2].X), (int)(pts[2].Y), s, 2 * s);
					break;
				case CompassEnum.East:
					pts[0].X = (float)m_axisRect.Right;
					pts[0].Y = fv;
					pts[1].X = pts[0].X + s;
					pts[1].Y = fv + s;
					pts[2].X = pts[1].X;
					pts[2].Y = fv - s;
					pts[3] = pts[0];
					vl.m_markerRect = new Rectangle((int)(pts[0].X), (int)(pts[2].Y), s, 2 * s);
					break;
				default:
					return;
			}
			g.FillPolygon(brush, pts);
		}

		/// <summary>
		/// Largest marker among value labels in range with a visible appearance. Values-only
		/// annotation gives 0.
		/// </summary>
		private int GetMaxMarkerSize()
		{
			int size = 0;
			if (m_annoMethod != AnnotationMethodEnum.Values)
			{
				foreach (ValueLabel vl in m_valueLabels)
				{
					if (vl.Value >= m_min && vl.Value <= m_max &&
						vl.Appearance != ValueLabelAppearanceEnum.None && vl.MarkerSize > size)
						size = vl.MarkerSize;
				}
			}
			return size;
		}

		/// <summary>
		/// For each value label in range, draws the tick (Mixed mode without a marker), the marker,
		/// the text and, optionally, a grid line. These use the label's colour for the duration.
		/// The grid line takes the major grid's thickness and pattern.
		/// </summary>
		private void DrawValueLabels(Graphics g, SolidBrush brush, Rectangle r, Rectangle rMajor, bool valueX, bool is3d, int dx, int dy)
		{
			int gridSize = m_thickness <= 0 ? 1 : m_thickness;
			foreach (ValueLabel vl in m_valueLabels)
			{
				if (vl.Value >= m_min && vl.Value <= m_max)
				{
					// Rectangle position is centred with the axis thickness like major ticks; fv
					// is the exact float position used for markers and 2D grid lines.
					int posv = getValuePosition(vl.Value) - half(gridSize);
					if (is3d && isOnBackPlane)
					{
						if (isVertical)
							posv += dy;
						else
							posv += dx;
					}
					if (valueX)
						rMajor.X = posv;
					else
						rMajor.Y = posv;
					if (m_annoMethod == AnnotationMethodEnum.Mixed &&
						vl.Appearance == ValueLabelAppearanceEnum.None && rMajor.Width != 0 && rMajor.Height != 0)
						g.FillRectangle(brush, rMajor);
					if (!vl.Color.IsEmpty)
						brush.Color = vl.Color;
					float fv = getValuePositionF(vl.Value);
					if (is3d && isOnBackPlane)
					{
						if (isVertical)
							fv += dy;
						else
							fv += dx;
					}
					if (vl.Appearance != ValueLabelAppearanceEnum.None)
					{
						DrawMarker(g, brush, vl, fv);
					}
					DrawAnnoText(g, r, brush, vl, rMajor);

					if (vl.GridLine)
					{
						Pen p = new Pen(brush);
						p.Width = GridMajor.Thickness;
						if (GridMajor.Pattern != LinePatternEnum.None)
							p.DashStyle = (DashStyle)GridMajor.Pattern;
						if (is3d)
						{
							if (valueX)
							{
								// In 3D, a grid line from an axis on the front face is moved back
								// by the depth so it starts on the back wall.
								int delX = (((Compass == CompassEnum.South && dy > 0) || (Compass == CompassEnum.North && dy < 0)) ? -dx : 0);
								Draw3DGridLine(g, p,
									new Point(posv + delX, chartArea.PlotArea._top),
									new Point(posv + delX, chartArea.PlotArea._bottom), dx, dy);
							}
							else
							{
								int delY = (((Compass == CompassEnum.East && dx > 0) || (Compass == CompassEnum.West && dx < 0)) ? -dy : 0);
								Draw3DGridLine(g, p,
								   new Point(chartArea.PlotArea._left, posv + delY),
								   new Point(chartArea.PlotArea._right, posv + delY), dx, dy);
							}
						}
						else
						{
							if (valueX)
							{
								g.DrawLine(p, fv, chartArea.PlotArea._top, fv, chartArea.PlotArea._bottom);
							}
							else
							{
								g.DrawLine(p, chartArea.PlotArea._left, fv, chartArea.PlotArea._right, fv);
							}
						}
						p.Dispose();
					}
					if (!vl.Color.IsEmpty)
						brush.Color = this.Style.ForeColor;
				}
			}
		}



		/// <summary>
		/// Hooks the chart's mouse handlers when the count goes from 0 to positive, and unhooks
		/// when it returns to 0; other changes only store. Removing with a new delegate works
		/// because delegates compare equal by target and method.
		/// </summary>
		internal int NumLiveLabels
		{
			get { return m_numLiveLabels; }
			set
			{
				if (m_numLiveLabels == 0 && value > 0)
				{
					_chart.MouseMove += new MouseEventHandler(MouseMove);
					_chart.MouseDown += new MouseEventHandler(MouseDown);
					_chart.MouseUp += new MouseEventHandler(MouseUp);
				}
				else if (m_numLiveLabels > 0 && value == 0)
				{
					_chart.MouseMove -= new MouseEventHandler(MouseMove);
					_chart.MouseDown -= new MouseEventHandler(MouseDown);
					_chart.MouseUp -= new MouseEventHandler(MouseUp);
				}
				m_numLiveLabels = value;
			}
		}

		/// <summary>
		/// Starts a drag. The hit area is the extended axis rectangle plus moveable markers. The
		/// first moveable label whose marker or text contains the point is taken, and the cursor
		/// jumps to its centre along the axis so the drag begins at the label's value. A batch
		/// update and marker painter then stay active until MouseUp.
		/// </summary>
		private void MouseDown(object sender, MouseEventArgs e)
		{
			if (activeVL != null)
				return;
			Rectangle axrect = GetExtendedRectangle();
			if (ValueLabels != null)
				foreach (ValueLabel vl in ValueLabels)
					if (vl.Moveable)
						axrect = Rectangle.Union(axrect, vl.MarkerRectangle);
			if (axrect.Contains(e.X, e.Y))
			{
				foreach (ValueLabel vl in ValueLabels)
				{
					if (vl.Moveable)
					{
						Rectangle vlmr = vl.MarkerRectangle;
						Rectangle vlr = vl.Rectangle;
						bool inmarker = vlmr.Contains(e.X, e.Y);
						bool inanno = vlr.Contains(e.X, e.Y);
						if (inmarker || inanno)
						{
							Rectangle riarea = inmarker ? vlmr : vlr; 
							Point mypos = _chart.PointToClient(Cursor.Position);
							if (isVertical)
								mypos.Y = riarea.Y + riarea.Height / 2;
							else
								mypos.X = riarea.X + riarea.Width / 2;
							Cursor.Position = _chart.PointToScreen(mypos);
							activeVL = vl;
							activeVL.m_movingValue = activeVL.m_value;
							_markerPainter = new C1MovingMarkerPainter(_chart);
							_chart.StartBatchUpdate();
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Inverse of getValuePosition: (pixel - Translation)/Scaling, exponentiated on log axes
		/// and clamped to the range. Example: Scaling 4, Translation 100 and X 140 give 10.
		/// Back-plane 3D axes remove the depth shift first.
		/// </summary>
		private double markerValueFromMousePosition(MouseEventArgs e) 
		{
			double res = 0;
			int dx = 0;
			int dy = 0;
			if (_area._plotarea.Is3DPlot && isOnBackPlane)
			{
				dx = (int)_area._plotarea.m_view3d.DeltaX;
				dy = (int)_area._plotarea.m_view3d.DeltaY;
			}
			if (isVertical)
				res = (double)(e.Y - dy - Translation) / Scaling;
			else
				res = (double)(e.X - dx - Translation) / Scaling;
			if (m_log)
				res = MathPowWithBase(res);
			if (res < m_min)
				res = m_min;
			else if (res > m_max)
				res = m_max;
			return res;
		}

		/// <summary>
		/// Ends the drag: the final value is read, drag state is cleared and the batch update ends
		/// before Value is assigned, so any refresh the assignment triggers sees no drag in
		/// progress.
		/// </summary>
		private void MouseUp(object sender, MouseEventArgs e)
		{
			if (activeVL != null)
			{
				double pos = markerValueFromMousePosition(e);

				ValueLabel vl = activeVL;
				activeVL = null;
				_markerPainter.Dispose();
				_markerPainter = null;
				_chart.EndBatchUpdate();

				vl.Value = pos;
			}
		}

		/// <summary>
		/// Shows the dragged label's reversible guide line and marker at the cursor, kept inside
		/// the plot (or the axis span in 3D). Redrawing the previous lines erases them before the
		/// new ones are added. Listeners of ValueChanging receive the value under the cursor.
		/// </summary>
		private void MouseMove(object sender, MouseEventArgs e)
		{
			if (activeVL != null)
			{
				int dx = 0, dy = 0;
				bool is3d = _area._plotarea.Is3DPlot;
				if (is3d)
				{
					dx = (int)_area._plotarea.m_view3d.DeltaX;
					dy = (int)_area._plotarea.m_view3d.DeltaY;
				}
				PointF[] markerpts = null;
				Point begin = Point.Empty;
				Point end = Point.Empty;
				ChartPlot plot = _area.PlotArea;
				int xleft = plot._left;
				int xright = plot._right;
				int ytop = plot._top;
				int ybottom = plot._bottom;
				if (isVertical)
				{
					if (is3d)
					{
						ytop = m_axisRect.Top;
						ybottom = m_axisRect.Bottom;
					}
					int y = e.Y;
					if (y < ytop)
						y = ytop;
					if (y > ybottom)
						y = ybottom;
					begin.Y = end.Y = y;
					begin.X = xleft;
					end.X = xright;
				}
				else
				{
					if (is3d)
					{
						xleft = m_axisRect.Left;
						xright = m_axisRect.Right;
					}
					int x = e.X;
					if (x < xleft)
						x = xleft;
					if (x > xright)
						x = xright;
					begin.X = end.X = x;
					begin.Y = ytop;
					end.Y = ybottom;
				}
				int pp = isVertical ? begin.Y : begin.X;
				if (pp == _prevVal)
					return;
				//>Erase the previous lines if the parameters change
				if (_markerPainter.IsVisible)
					_markerPainter.DrawMarkerLines();
				_prevVal = pp;
				if (is3d)
				{
					Draw3DGridLineReversible(begin, end, dx, dy);
				}
				else
				{
					_markerPainter.AddMarkerLines(new Point[] { begin, end });
				}
				// Passing the pixel as the marker position also updates the label's marker
				// rectangle for hit testing.
				markerpts = GetMarkerPoints(activeVL, _prevVal);
				if (markerpts != null)
				{
					_markerPainter.AddMarkerLines(markerpts);
					_markerPainter.DrawMarkerLines();
					if (activeVL.hasValueChanging)
						activeVL.OnValueChanging(markerValueFromMousePosition(e));
				}
				else
				{
					_markerPainter.DrawMarkerLines();
				}
			}
		}

		/// <summary>
		/// Reversible version of Draw3DGridLine: it queues the back-wall line and its connector on
		/// the marker painter. The depth shift is left out for back-plane axes, where the cursor is
		/// already on the back wall.
		/// </summary>
		private void Draw3DGridLineReversible (Point p1, Point p2, int dx, int dy) 
		{
			ChartPlot pa = _area.PlotArea;
			if (isVertical)
			{
				int x = p1.X + dx;
				if (x < pa._left || x > pa._right)
					x = p1.X;
				int xx = p2.X + dx;
				if (xx < pa._left || xx > pa._right)
					xx = p2.X;
				int y = p1.Y;
				if (!isOnBackPlane)
					y += dy;
				if (y > pa._top && y < pa._bottom)
				{
					Point pt0 = new Point(x, y), pt1 = new Point(xx, y);
					_markerPainter.AddMarkerLines(new Point[] { pt0, pt1 });
					if (dx < 0)
					{
						pt0 = new Point(xx, y);
						if (isOnBackPlane)
							p2.Y-= dy;
						_markerPainter.AddMarkerLines(new Point[] { p2, pt0 });
					}
					else
					{
						pt0 = new Point(x, y);
						if (isOnBackPlane)
							p1.Y-= dy;
						_markerPainter.AddMarkerLines(new Point[] { p1, pt0 });
					}
				}
			}
			else
			{
				int y = p1.Y + dy;
				if (y < pa._top || y > pa._bottom)
					y = p1.Y;
				int yy = p2.Y + dy;
				if (yy < pa._top || yy > pa._bottom)
					yy = p2.Y;
				int x = p1.X;
				if (!isOnBackPlane)
					x += dx;
				if (x > pa._left && x < pa._right)
				{
					Point pt0 = new Point(x, y), pt1 = new Point(x, yy);
					_markerPainter.AddMarkerLines(new Point[] { pt0, pt1 });
					if (dy < 0)
					{
						pt1 = new Point(x, yy);
						if (isOnBackPlane)
							p2.X-= dx;
						_markerPainter.AddMarkerLines(new Point[] { p2, pt1 });
					}
					else
					{
						pt0 = new Point(x, y);
						if (isOnBackPlane)
							p1.X-= dx;
						_markerPainter.AddMarkerLines(new Point[] { p1, pt0 });
					}
				}
			}
		}

		/// <summary>
		/// Keyboard scrolling applies only while the scroll bar is visible and has scroll keys
		/// enabled.
		/// </summary>
		internal bool UseKeys
		{
			get
			{
				return ((m_sb != null) &&
					(m_sb.ScrollKeys != ScrollKeyFlags.None) &&
					m_sb.IsVisible);
			}
		}

		private AxisScrollBar m_sb = null;
		/// <summary>
		/// Gap in pixels that getMaxExtents adds when a scroll bar is centred between annotations
		/// and title.
		/// </summary>
		private const int m_sboffset = 2;
		private int m_numLiveLabels = 0;
		/// <summary>
		/// Reversible painter that exists only during a label drag, created in MouseDown and
		/// disposed in MouseUp.
		/// </summary>
		private C1MovingMarkerPainter _markerPainter;

		/// <summary>
		/// Gets or sets the scroll bar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public AxisScrollBar ScrollBar
		{
			get
			{
				return m_sb;
			}
			set
			{
				m_sb = value;
			}
		}
		/// <summary>
		/// Places and draws the scroll bar strip along the axis line. Near puts it on the
		/// plot-facing side, Far on the outer edge, and Center between annotations and title using
		/// m_textSize. An anchored bar whose origin lies inside the other axis's range is kept
		/// outside the plot edge.
		/// </summary>
		private void DrawScrollBar(Graphics g, int x, int y, int w, int h)
		{
			if (!m_sb.Visible) return;
			m_sb.Parent = _chart;
			m_sb.Axis = this;
			bool anchored = m_sb.Anchored;
			if (anchored)
			{
				ChartAxis ma = _oppositeAxis;
				anchored = (m_origin > ma.m_min && m_origin < ma.m_max);
			}
			Rectangle r = Rectangle.Empty;
			if (isVertical)
			{
				r.Y = y;
				r.Height = h;
				r.Width = m_sb.Size;
				switch (m_compass)
				{
					case BaseCompassEnum.East:
						switch (m_sb.Alignment)
						{
							case StringAlignment.Near:
								r.X = m_location.X;
								break;
							case StringAlignment.Center:
								r.X = m_location.X + m_size.Width - m_textSize.Width - m_sb.Size;
								break;
							case StringAlignment.Far:
								r.X = m_location.X + m_size.Width - m_sb.Size;
								break;
						}
						// An anchored East bar is pushed right to at least the plot's right edge;
						// the other sides apply the same limit outward.
						if (anchored)
						{
							int lim = _area._plotarea._right;
							if (lim > r.X)
								r.X = lim;
						}
						break;
					case BaseCompassEnum.West:
						switch (m_sb.Alignment)
						{
							case StringAlignment.Near:
								r.X = m_location.X + m_size.Width - m_sb.Size;
								break;
							case StringAlignment.Center:
								r.X = m_location.X + m_textSize.Width;
								break;
							case StringAlignment.Far:
								r.X = m_location.X;
								break;
						}
						if (anchored)
						{
							int lim = _area._plotarea._left - r.Width;
							if (lim < r.X)
								r.X = lim;
						}
						break;
				}
			}
			else
			{
				r.X = x;
				r.Width = w;
				r.Height = m_sb.Size;
				switch (m_compass)
				{
					case BaseCompassEnum.South:
						switch (m_sb.Alignment)
						{
							case StringAlignment.Near:
								r.Y = m_location.Y;
								break;
							case StringAlignment.Center:
								r.Y = m_location.Y + m_size.Height - m_sb.Size - m_textSize.Height;
								break;
							case StringAlignment.Far:
								r.Y = m_location.Y + m_size.Height - m_sb.Size;
								break;
						}
						if (anchored)
						{
							int lim = _area._plotarea._bottom;
							if (lim > r.Y)
								r.Y = lim;
						}
						break;
					case BaseCompassEnum.North:
						switch (m_sb.Alignment)
						{
							case StringAlignment.Near:
								r.Y = m_location.Y + m_size.Height - m_sb.Size;
								break;
							case StringAlignment.Center:
								r.Y = m_location.Y + m_textSize.Height;
								break;
							case StringAlignment.Far:
								r.Y = m_location.Y;
								break;
						}
						if (anchored)
						{
							int lim = _area._plotarea._top - r.Height;
							if (lim < r.Y)
								r.Y = lim;
						}
						break;
				}
			}
			// The bar is told its orientation before AutoPosition so it lays out along the axis.
			m_sb._isVertical = isVertical;
			m_sb.AutoPosition(r);
			m_sb.Draw(g);
		}

		#endregion
	}

}
