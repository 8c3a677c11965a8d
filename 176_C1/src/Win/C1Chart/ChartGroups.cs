using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Xml.Serialization;

using C1.Util.Localization;

using C1.Win.C1ChartBase;
#if GRAPECITY
using GrapeCity.Windows.ChartHelpers;
#else
#endif

namespace C1.Win.C1Chart
{
    /// <summary>
    /// Defines properties for an aggregation of numeric data and display properties for a given C1Chart
    /// graph type.
    /// </summary>
    [TypeConverter(typeof(ChartGroupTypeConverter))]
    public class ChartGroup
	{
		ChartGroups m_groups;
		internal ChartDataSerializer m_cds;

		// The group buffers are managed from the parent unless otherwise stated
		internal ChartGroup() {}
		/// <summary>
		/// Initializes a new instance of the <see cref="ChartGroup"/> class.
		/// </summary>
		/// <param name="groups">The parent <see cref="ChartGroups"/> collection.</param>
		/// <param name="name">A group name specifier.</param>
		public ChartGroup(ChartGroups groups, String name)
		{
			m_groups = groups;
			m_data = new ChartData(this);
			m_name = name;
			
			m_pie = new Pie(this);
			m_bar = new Bar(this);
			
			m_hiLoData = new HiLoData(this);
			m_bubble = new Bubble(this);
			m_polar = new Polar(this);
			m_radar = new Radar(this);
			m_gantt = new Gantt(this);
			m_histogram = new Histogram(this);
		}

		internal void fromOther(ChartGroup other)
		{
			m_name = other.m_name;
			m_outline = other.m_outline;
			m_stacked = other.m_stacked;
			m_chartType = other.m_chartType;
			m_outlineColor = other.m_outlineColor;
			m_is100percent = other.m_is100percent;
			if (other.m_pie != null)
				m_pie = (Pie)other.m_pie.setOwner(this);

			if (other.m_bar != null)
				m_bar = (Bar)other.m_bar.setOwner(this);
			if (other.m_hiLoData != null)
				m_hiLoData = (HiLoData)other.m_hiLoData.setOwner(this);
			if (other.m_bubble != null)
				m_bubble = (Bubble)other.m_bubble.setOwner(this);
			if (other.m_polar != null)
				m_polar = (Polar)other.m_polar.setOwner(this);
			if (other.m_radar != null)
				m_radar = (Radar)other.m_radar.setOwner(this);
			if (other.m_gantt != null)
				m_gantt = (Gantt)other.m_gantt.setOwner(this);
			if (other.m_histogram != null)
				m_histogram = (Histogram)other.m_histogram.setOwner(this);
			if (m_data == null)
				m_data = new ChartData(this);
			if (other.m_cds != null)
			{
				other.m_cds.SetChartData(m_data);
				other.m_cds = null;
			}
			m_use3d = other.m_use3d;
			m_visible = other.m_visible;
			m_legendReversed = other.m_legendReversed;
		}
		#region ChartGroup serialization
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal ChartDataSerializer DataSerializer
		{
			get
			{
				if(m_cds != null)
					m_cds = null;
				if(m_data != null)
					m_cds = new ChartDataSerializer(m_data);
				return m_cds;
			}
			set{ m_cds = value;}
		}
		#endregion

		internal void NotifyChanges()
		{
			if (m_groups != null && this._chart != null)
			{
				this._chart.Dirty = true;
				if (this._chart.ChartLabels != null)
					this._chart.ChartLabels.ClearArrangmentCache();
				this._chart.Invalidate();
			}
		}

		internal C1Chart _chart
		{
			get
			{
				if (this.m_groups == null) return null;
				return this.m_groups._chart;
			}
		}

		internal void _setDefaultData()
		{
			if (this.m_data._setDefaultData())
				this._chart.SetupDefaultChart();

		}

		// these groups require axes
		internal bool isAxisType
		{
			get
			{
				bool bRetVal = false;
				if ((this.ChartData.SeriesList.Count >0) || (this.ChartData.FunctionsList.Count > 0))
				{
					switch (m_chartType)
					{
						case Chart2DTypeEnum.XYPlot:
						case Chart2DTypeEnum.Bar:
						case Chart2DTypeEnum.Area:
						case Chart2DTypeEnum.Polar:
						case Chart2DTypeEnum.Radar:
						case Chart2DTypeEnum.Bubble:
						case Chart2DTypeEnum.HiLo:
						case Chart2DTypeEnum.HiLoOpenClose:
						case Chart2DTypeEnum.Candle:
						case Chart2DTypeEnum.Gantt:
						case Chart2DTypeEnum.Step:
						case Chart2DTypeEnum.Histogram:
						bRetVal = true;
						break;
					}
				}
				return bRetVal;
			}
		}

		internal void RefreshData()
		{
			if (this._chart!= null)
			{
				ChartArea ca = this._chart.ChartArea._area;
				ca.AxisX.calculateParameters(null);
				ca.AxisY.calculateParameters(null);
				ca.AxisY2.calculateParameters(null);
			}
		}

		string m_name = "";
		/// <summary>
		/// Gets or sets the name of the ChartGroup.  Used for indexing and identification.
		/// </summary>
		[
		C1Description("Gets or sets the name of the ChartGroup.  Used for indexing and identification."),
		RefreshProperties(RefreshProperties.Repaint),
		MergableProperty(false),
		XmlAttribute(),
		]
		public String Name
		{
			get{return m_name;}
			set
			{
				if (String.Equals(m_name,value)) return;
				// check unique name
				if (m_groups != null)
				{
					foreach(ChartGroup g in m_groups.ChartGroupsCollection)
					{
						if (String.Equals(g.Name, value))
							throw new ArgumentException(C1Localizer.GetString("Groups must have unique names."));
					}
				}

				m_name = value;
			}
		}

		internal bool m_stacked = false;
		/// <summary>
		/// Gets or sets whether the chart should stack the data (for appropriate chart types)
		/// </summary>
		[
		C1Description("Gets or sets whether the chart should stack the data (for appropriate chart types)"),
		RefreshProperties(RefreshProperties.All),
		DefaultValue(false),
		XmlAttribute(),
		]
		public bool Stacked
		{
			get { return m_stacked; }
			set
			{
				if (m_stacked != value)
				{
					ClearAxisCache();
					m_stacked = value;
					NotifyChanges();
				}
			}
		}
		internal bool _isHistogram
		{
			get { return m_chartType.Equals(Chart2DTypeEnum.Histogram); }
		}
		internal bool _isStacked
		{
			get
			{
				bool rv = m_stacked;
				if (rv)
				{
					Chart2DTypeEnum ct = m_chartType;
					if (ct != Chart2DTypeEnum.XYPlot
						&& ct != Chart2DTypeEnum.Bar
						&& ct != Chart2DTypeEnum.Area
						&& ct != Chart2DTypeEnum.Polar
						&& ct != Chart2DTypeEnum.Radar
						&& ct != Chart2DTypeEnum.Step)
						rv = false;
				}
				return rv;
			}
		}
		internal bool _is100PcStacked
		{
			get
			{
				bool rv = m_stacked;
				if (rv)
				{
					Chart2DTypeEnum ct = m_chartType;
					if (ct == Chart2DTypeEnum.Bar
						|| ct == Chart2DTypeEnum.Area)
						rv = m_is100percent;
					else rv = false;
				}
				return rv;
			}
		}

		bool m_is100percent = false;
		/// <summary>
		/// Gets or sets whether the stacked chart is 100% chart. Applies only for bar and area charts.
		/// </summary>
		[
		C1Description("Gets or sets whether the stacked chart is 100% chart. Applies only for bar and area charts."),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(false),
		XmlAttribute(),
		]
		public bool Is100Percent
		{
			get { return m_is100percent; }
			set
			{
				if (m_is100percent != value)
				{
					ClearAxisCache();
					m_is100percent = value;
					NotifyChanges();
				}
			}
		}

		protected Chart2DTypeEnum m_chartType;

		/// <summary>
		/// Gets or sets the type of chart to display
		/// </summary>
		[
		C1Description("Gets or sets the type of chart to display"),
		RefreshProperties(RefreshProperties.All),
		DefaultValue(Chart2DTypeEnum.XYPlot),
		XmlAttribute(),
		]
		public Chart2DTypeEnum ChartType
		{
			get { return m_chartType; }
			set
			{
				if (m_chartType != value)
				{
					C1Chart ch = this._chart;
					if (ch != null)
					{
						ch.StartBatchUpdate();
						if (ch.ChartLabels != null)
							ch.ChartLabels.ClearArrangmentCache();
					}

					ClearAxisCache();
					if (m_chartType.Equals(Chart2DTypeEnum.Histogram) || value.Equals(Chart2DTypeEnum.Histogram))
					{
						m_chartType = value;
						ClearHistogramData();
					}
					else
						m_chartType = value;

					if (ch != null)
					{
						ch.Dirty = true;
						ch.EndBatchUpdate();
					}					
				}
			}
		}

		bool m_use3d = true;
		/// <summary>
		/// Use 3D effects for the group.
		/// </summary>
		[
		C1Description("Use 3D effects for the group."),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(true),
		XmlAttribute(),
		]
		public bool Use3D
		{
			get { return m_use3d; }
			set { m_use3d = value; NotifyChanges(); }
		}

		internal bool m_outline = true;
		internal Color m_outlineColor = Color.Empty;

		bool m_visible = true;
		/// <summary>
		/// Gets or sets whether the chart group is visible.
		/// </summary>
		[
		C1Description("Gets or sets whether the chart group is visible."),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(true),
		XmlAttribute(),
		]
		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; NotifyChanges(); }
		}

		ChartData m_data;
		/// <summary>
		/// Gets the ChartData object.  The ChartData object contains the numerical 
		/// series to be charted and display information for each series
		/// </summary>
		[
		C1Description("Gets the ChartData object.  The ChartData object contains the numerical series to be charted and display information for each series"),
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public ChartData ChartData
		{
			get { return m_data; }
		}

		Pie m_pie;
		/// <summary>
		/// Get or sets the Pie object.  The Pie object contains properties specific
		/// to Pie charts 
		/// </summary>
		[
		C1Description("Get or sets the Pie object.  The Pie object contains properties specific to Pie charts"),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute(),
		]
		public Pie Pie
		{
			get { return m_pie; }
			set
			{
				if (value._group == null)
					value._group = this;
				m_pie = value;
				NotifyChanges();
			}
		}
		/// <hide/>
		[Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePie()
		{ return m_pie != null && !m_pie.IsDefault;}

		Bar m_bar;
		/// <summary>
		/// Get or sets the Bar object.  The Bar object contains properties specific
		/// to Bar charts 
		/// </summary>
		[
		C1Description("Get or sets the Bar object.  The Bar object contains properties specific to Bar charts"),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute(),
		]
		public Bar Bar
		{
			get { return m_bar; }
			set
			{
				if (value._group == null)
					value._group = this;
				m_bar = value;
				NotifyChanges();
			}
		}
		/// <hide/>
		[Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBar()
		{ return m_bar != null && !m_bar.IsDefault; }

		Histogram m_histogram;
		/// <summary>
		/// Get or sets the Histogram object. The Histogram object contains properties specific to Histogram charts.
		/// </summary>
		[
		C1Description("Get or sets the Histogram object. The Histogram object contains properties specific to Histogram charts."),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Histogram Histogram
		{
			get { return m_histogram; }
			set
			{
				if (value._group == null)
					value._group = this;
				m_histogram = value;
				NotifyChanges();
			}
		}
		/// <hide/>
		[Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHistogram()
		{ return m_histogram != null && !m_histogram.IsDefault; }

		Gantt m_gantt;
		/// <summary>
		/// Get or sets the Gantt object. The Gantt object contains properties specific to Gantt charts.
		/// </summary>
		[
		C1Description("Get or sets the Gantt object. The Gantt object contains properties specific to Gantt charts."),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute(),
		]
		public Gantt Gantt
		{
			get { return m_gantt; }
			set
			{
				if (value._group == null)
					value._group = this;
				m_gantt = value;
				NotifyChanges();
			}
		}
		/// <hide/>
		[Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGantt()
		{ return m_gantt != null && !m_gantt.IsDefault; }

		HiLoData m_hiLoData;
		/// <summary>
		/// Get or sets the HiLoData object.  The HiLoData object contains properties specific
		/// to Hi-Lo chart types, including Hi-Lo, Hi-Lo-Open-Close and Candle charts
		/// </summary>
		[
		C1Description("Get or sets the HiLoData object.  The HiLoData object contains properties specific to Hi-Lo chart types, including Hi-Lo, Hi-Lo-Open-Close and Candle charts"),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute(),
		]
		public HiLoData HiLoData
		{
			get	{ return m_hiLoData;}
			set
			{
				if (value._group == null)
					value._group = this;
				m_hiLoData = value;
				NotifyChanges();
			}
		}
		/// <hide/>
		[Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHiLoData()
		{
			return m_hiLoData != null && !m_hiLoData.IsDefault;
		}

		Bubble m_bubble;
		/// <summary>
		/// Get or sets the Bubble object.  The Bubble object contains properties specific
		/// to Bubble charts 
		/// </summary>
		[
		C1Description("Get or sets the Bubble object.  The Bubble object contains properties specific to Bubble charts"),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute(),
		]
		public Bubble Bubble
		{
			get { return m_bubble; }
			set
			{
				if (value._group == null)
					value._group = this;
				m_bubble = value;
				NotifyChanges();
			}
		}
		/// <hide/>
		[Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBubble()
		{ return m_bubble != null && !m_bubble.IsDefault;}

		Polar m_polar;
		/// <summary>
		/// Get or sets the Polar object.  The Polar object contains properties specific
		/// to Polar charts 
		/// </summary>
		[
		C1Description("Get or sets the Polar object.  The Polar object contains properties specific to Polar charts"),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute(),
		]
		public Polar Polar
		{
			get { return m_polar; }
			set
			{
				if (value._group == null)
					value._group = this;
				m_polar = value;
				NotifyChanges();
			}
		}
		/// <hide/>
		[Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePolar()
		{ return m_polar != null && !m_polar.IsDefault;}

		Radar m_radar;
		/// <summary>
		/// Get or sets the Radar object.  The Radar object contains properties specific
		/// to Radar charts 
		/// </summary>
		[
		C1Description("Get or sets the Radar object.  The Radar object contains properties specific to Radar charts"),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute(),
		]
		public Radar Radar
		{
			get { return m_radar; }
			set
			{
				if (value._group == null)
					value._group = this;
				m_radar = value;
				NotifyChanges();
			}
		}
		/// <hide/>
		[Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeRadar()
		{ return m_radar != null && !m_radar.IsDefault;}

		bool m_legendReversed = false;
		/// <summary>
		/// Gets or sets whether the series order in legend is reversed for this group.
		/// </summary>
		[
		C1Description("Gets or sets whether the series order in legend is reversed for this group."),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(false),
		XmlAttribute(),
		]
		public bool LegendReversed
		{
			get { return m_legendReversed; }
			set { m_legendReversed = value; NotifyChanges(); }
		}

		internal iPlotCache m_plotCache;
		internal iPlotCache _plotCache
		{
			get { return m_plotCache; }
			set
			{
				m_plotCache = value;
			}
		}
		#region public ChartGroup methods
		/// <summary>
		/// Provides a translation between screen coordinates and data coordinates within
		/// a single ChartGroup
		/// (requires at least one ChartGroup to be displayed on the chart)
		/// </summary>
		/// <param name="XCoord">Input Screen x coordinate</param>
		/// <param name="YCoord">Input Screen y coordinate</param>
		/// <param name="XDataCoord">return data x coordinate</param>
		/// <param name="YDataCoord">return data y coordinate</param>
		/// <returns>
		/// Returns true if the input screen coordinates are located within this ChartGroup.
		/// </returns>
		/// <remarks>
		/// <para>Typically called during a MouseMove event on the C1Chart control to
		/// calculate and display the current data coordinates of the mouse.  The 4th
		/// overload of this method provides access to all four X/Y, as well as the 
		/// index properties.</para>
		/// </remarks>
		public bool CoordToDataCoord(int XCoord, int YCoord, ref float XDataCoord, ref float YDataCoord) 
		{
			double x = XDataCoord;
			double y = YDataCoord;

			if (CoordToDataCoord(XCoord, YCoord, ref x, ref y))
			{
				XDataCoord = (float)x;
				YDataCoord = (float)y;
				return true;
			}
			return false;
		}

		public bool CoordToDataCoord(int XCoord, int YCoord, ref double XDataCoord, ref double YDataCoord) 
		{
			if (_plotCache == null) 
			{
				XDataCoord = double.MinValue;
				YDataCoord = double.MinValue;
				return false;
			}

			PointD pt = _plotCache.getDataCoordFromCoord(XCoord, YCoord);
			XDataCoord = pt.X;
			YDataCoord = pt.Y;
			return true;
		}

		public bool DataCoordToCoord(double XDataCoord, double YDataCoord, ref int XCoord, ref int YCoord)
		{
			if (_plotCache == null || double.IsNaN(XDataCoord) || double.IsNaN(YDataCoord)) 
			{
				XCoord = -1;
				YCoord = -1;
				return false;
			}

			Point pt = _plotCache.getCoordFromDataCoord(XDataCoord, YDataCoord);
			XCoord = pt.X;
			YCoord = pt.Y;

			xyCache xyc = _plotCache as xyCache;
			if (xyc != null)
			{
				if (XDataCoord <= 0 && xyc.m_axisX != null && xyc.m_axisX.IsLogarithmic)
					return false;
				if (YDataCoord <= 0 && xyc.m_axisY != null && xyc.m_axisY.IsLogarithmic)
					return false;
			}

			return true;
		}

		public bool DataCoordToCoord(double XDataCoord, double YDataCoord, ref float XCoord, ref float YCoord)
		{
			if (_plotCache == null || double.IsNaN(XDataCoord) || double.IsNaN(YDataCoord))
			{
				XCoord = -1;
				YCoord = -1;
				return false;
			}

			xyCache xyc = _plotCache as xyCache;
			if (xyc != null)
			{
				if (XDataCoord <= 0 && xyc.m_axisX != null && xyc.m_axisX.IsLogarithmic)
					return false;
				if (YDataCoord <= 0 && xyc.m_axisY != null && xyc.m_axisY.IsLogarithmic)
					return false;
				PointF pt = xyc.GetPointFFromDataCoord(XDataCoord, YDataCoord);
				XCoord = pt.X;
				YCoord = pt.Y;
			}
			else
			{
				Point pt = _plotCache.getCoordFromDataCoord(XDataCoord, YDataCoord);
				XCoord = pt.X;
				YCoord = pt.Y;
			}
			return true;
		}

		/// <summary>
		/// Returns the Data Index Information for a given screen coordinate.
		/// </summary>
		/// <param name="XCoord">Input Screen x coordinate</param>
		/// <param name="YCoord">Input Screen y coordinate</param>
		/// <param name="focus">Whether the returned element must match the x or the y
		/// parameter</param>
		/// <param name="SeriesIndex">Return the series index of the nearest point or
		/// bar to the coordinate pair (-1 if not found)</param>
		/// <param name="PointIndex">Return the point index of the nearest point or
		/// bar to the coordinate pair (-1 if not found)</param>
		/// <param name="Distance">Returns the distance of the found point or bar to
		/// the coordinate pair (-1 if not found)</param>
		/// <returns>
		/// Returns true if the input screen coordinates are located within 
		/// this ChartGroup.
		/// </returns>
		/// <remarks>
		/// <para>Not all ChartTypes support the CoordinateFocusEnum.  For 
		/// example, 3D Bar charts only support the "Both" option.</para>
		/// <para>Typically called during a MouseMove event on the C1Chart control to
		/// calculate and display the current index of the current point and series.
		/// </para>
		/// </remarks>
		public bool CoordToDataIndex(int XCoord, int YCoord, CoordinateFocusEnum focus, ref int SeriesIndex, ref int PointIndex, ref int Distance)
		{
			SeriesIndex = -1;
			if (_plotCache == null)
			{
				PointIndex = -1;
				Distance = -1;
				return false;
			}
			return _plotCache.getNearestDataPoint(XCoord, YCoord, focus, ref SeriesIndex, out PointIndex, out Distance);
		}
		
		/// <summary>
		/// Returns the screen coordinates of a specified series/point for a chart.
		/// </summary>
		/// <param name="SeriesIndex">Input series index</param>
		/// <param name="PointIndex">Input point index</param>
		/// <param name="XCoord">Returns screen x coordinate</param>
		/// <param name="YCoord">Returns screen y coordinate</param>
		/// <returns>
		/// Returns true if the method is successful; otherwise false.
		/// </returns>
		public bool DataIndexToCoord(int SeriesIndex, int PointIndex, ref int XCoord, ref int YCoord)
		{
			if (_plotCache == null)
			{
				XCoord = -1;
				YCoord = -1;
				return false;
			}
			Point pt = _plotCache.getChartDataPointPosition(SeriesIndex, PointIndex);
			XCoord = pt.X;
			YCoord = pt.Y;
			return true;
		}
		/// <summary>
		/// Returns the bounding screen rectangle of a specified series/point for a chart.
		/// It includes markers for scatter series, data label, error bars
		/// </summary>
		/// <param name="SeriesIndex">Input series index</param>
		/// <param name="PointIndex">Input point index</param>
		/// <returns>
		/// Returns the bounding screen rectangle of a specified series/point for a chart; otherwise empty Rectangle.
		/// </returns>
		public Rectangle DataIndexToRect(int SeriesIndex, int PointIndex)
		{
			Rectangle rect = Rectangle.Empty;
			if (_plotCache != null)
			{
				rect = Rectangle.Round(_plotCache.getRectFromDataIndex(SeriesIndex, PointIndex));
			}
			return rect;
		}
		/// <summary>
		/// Returns the bounding screen rectangle of a specified series/point for a chart.
		/// It includes markers for scatter series, data label, error bars
		/// </summary>
		/// <param name="SeriesIndex">Input series index</param>
		/// <param name="PointIndex">Input point index</param>
		/// <returns>
		/// Returns the bounding screen rectangle of a specified series/point for a chart; otherwise empty Rectangle.
		/// </returns>
		internal RectangleF DataIndexToRectF(int SeriesIndex, int PointIndex)
		{
			RectangleF rect = RectangleF.Empty;
			if (_plotCache != null)
			{
				rect = _plotCache.getRectFromDataIndex(SeriesIndex, PointIndex);
			}
			return rect;
		}

		/// <summary>
		/// Gets or sets the order in which the ChartGroups are drawn.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.All)]
		public int DrawingOrder
		{
			get
			{
				return m_groups.ChartGroupsCollection._getDrawingOrder(this);
			}
			set
			{
				ClearAxisCache();
				m_groups.ChartGroupsCollection._setDrawingOrder(this,value);
			}
		}
		#endregion


		/// <summary>
		/// Gets or sets whether figures drawn should be outlined in the PlotArea ForeColor.  Such figures include Bars, Pies, Areas, etc.
		/// </summary>
		[
		C1Description("Gets or sets whether figures drawn should be outlined in the PlotArea ForeColor.  Such figures include Bars, Pies, Areas, etc."),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(true),
		XmlAttribute(),
		]
		public bool ShowOutline
		{
			get { return m_outline; }
			set { m_outline = value; NotifyChanges(); }
		}

		/// <summary>
		/// Gets or sets a color override when figure outlines are drawn.  By default, outlines are drawn
		/// in the PlotArea ForeColor.  Such figures include Bars, Pies, Areas, etc.
		/// </summary>
		[
		C1Description("Gets or sets a color override when figure outlines are drawn.  By default, outlines are drawn in the PlotArea ForeColor.  Such figures include Bars, Pies, Areas, etc."),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(typeof(Color),""),
		XmlAttribute(),
		]
		public Color OutlineColor
		{
			get { return m_outlineColor; }
			set { m_outlineColor = value; NotifyChanges(); }
		}
		/// <summary>
		/// Reset the outline color back to its default value.
		/// </summary>
		public void ResetOutlineColor()
		{
			m_outlineColor = Color.Empty;
			NotifyChanges();
		}

		internal bool Is3DPlot
		{
			get
			{
				if ((this.ChartType == Chart2DTypeEnum.XYPlot || this.ChartType == Chart2DTypeEnum.Step || 
					this.ChartType == Chart2DTypeEnum.Histogram || this.ChartType == Chart2DTypeEnum.Bar || this.ChartType == Chart2DTypeEnum.Area || this.ChartType == Chart2DTypeEnum.Gantt) && this.ChartData.SeriesList.Count > 0)
					return Use3D;
				else
					return false;
			}
		}

		#region Coordinate conversion methods
		/// <summary>
		/// Returns the Series Index Information for a given screen coordinate.
		/// </summary>
		/// <param name="XCoord">Input Screen x coordinate</param>
		/// <param name="YCoord">Input Screen y coordinate</param>
		/// <param name="element">Whether to locate the data point element or the whole series</param>
		/// <param name="SeriesIndex">Return the series index of the nearest point or
		/// bar to the coordinate pair (-1 if not found)</param>
		/// <param name="Distance">Returns the distance of the found series to
		/// the coordinate pair (-1 if not found)</param>
		/// <returns>
		/// Returns true if the input screen coordinates are located within 
		/// this series.
		/// </returns>
		/// <remarks>
		/// <para>Typically called during a MouseMove event on the C1Chart control to
		/// calculate and display the current index of the current series.  This method is preferred
		/// over manually looping through PointF arrays calling PtInPolygon so it is much faster.</para>
		/// </remarks>
		public bool CoordToSeriesIndex(int XCoord, int YCoord, PlotElementEnum element, ref int SeriesIndex, ref int Distance)
		{
			SeriesIndex = -1;
			if (_plotCache == null)
			{
				Distance = -1;
				return false;
			}
			if (element == PlotElementEnum.DataPoint)
			{
				int pointIndex = -1;
				return _plotCache.getNearestDataPoint(XCoord, YCoord, CoordinateFocusEnum.XandYCoord, ref SeriesIndex, out pointIndex, out Distance);
			}
			return _plotCache.getNearestDataSeries(XCoord, YCoord, ref SeriesIndex, out Distance);
		}
		/// <summary>
		/// Returns the Point Index Information for a given screen coordinate and series
		/// </summary>
		/// <param name="XCoord">Input Screen x coordinate</param>
		/// <param name="YCoord">Input Screen y coordinate</param>
		/// <param name="element">Whether to locate the data point element or the whole series</param>
		/// <param name="SeriesIndex">Input series index</param>
		/// <param name="PointIndex">Return the index of the nearest point or
		/// bar to the coordinate pair (-1 if not found)</param>
		/// <param name="Distance">Returns the distance of the found series to
		/// the coordinate pair (-1 if not found)</param>
		/// <returns>
		/// Returns true if the input screen coordinates are located within 
		/// this series.
		/// </returns>
		/// <remarks>
		/// <para>Typically called during a MouseMove event on the C1Chart control to
		/// calculate and display the current index of the current series.  This method is preferred
		/// over manually looping through PointF arrays calling PtInPolygon so it is much faster.</para>
		/// </remarks>
		public bool CoordToPointIndex(int XCoord, int YCoord, PlotElementEnum element, int SeriesIndex, ref int PointIndex, ref int Distance)
		{
			if (_plotCache == null || SeriesIndex < 0 || SeriesIndex >= this.ChartData.SeriesList.Count)
			{
				Distance = -1;
				return false;
			}
			if (element == PlotElementEnum.DataPoint)
			{
				return _plotCache.getNearestDataPoint(XCoord, YCoord, CoordinateFocusEnum.XandYCoord, ref SeriesIndex, out PointIndex, out Distance);
			}
			return _plotCache.getNearestDataSeries(XCoord, YCoord, ref SeriesIndex, out Distance);
		}
		#endregion

		#region ClearAxisCache
		private void ClearAxisCache()
		{
			if (this._chart != null && this._chart._chartarea != null)
				this._chart._chartarea.m_axisCache = null;
		}
		#endregion

		#region ClearHistogramData
		internal void ClearHistogramData()
		{
			if (this.ChartData != null && this.ChartData.SeriesList != null && this.ChartData.SeriesList.Count > 0)
			{
				foreach(ChartDataSeries series in this.ChartData.SeriesList)
				{
					series.m_histogramData=null;
					series.OnDataSeriesChanged(new ChartDataSeriesEventArgs());
				}
			}
		}
		#endregion
	}	// class ChartGroup


	/// <summary>
	/// Contains a zero-based array of ChartGroup objects.  The chart groups represent a series of numerical
	/// data and optionaly display information for all series.  
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class ChartGroups
	{
		internal const int PRIMARY_GROUP = 0, SECONDARY_GROUP = 1;
		C1Chart m_chart;
		internal ChartGroupsCollection m_groups;

		internal C1Chart _chart
		{
			get { return m_chart; }
			set { m_chart = value; }
		}
		
		int _uniqueNameCache = -1;

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartGroups"/> class.
		/// </summary>
		public ChartGroups()
		{
			m_groups = new ChartGroupsCollection(this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartGroups"/> class.
		/// </summary>
		/// <param name="chart">The parent C1Chart.</param>
		public ChartGroups(C1Chart chart)
		{
			m_chart = chart;
			m_groups = new ChartGroupsCollection(this);
		}

		internal void NotifyChanges()
		{
			if (m_chart != null)
				m_chart.Invalidate();
		}

		internal void _setDefaultData()
		{
			// Sets defaults in first group only
			this[0]._setDefaultData();
		}

		internal void clearUniqueNameCache()
		{
			this._uniqueNameCache = -1;
		}

		internal object getAllGroupsData()
		{
			object[] gd = new object[m_groups.Count];
			for (int i = 0; i < m_groups.Count; ++i )
			{
				gd[i] = m_groups[i].ChartData.GetAllData();
			}
			return gd;
		}
		internal void setAllGroupsData(object o)
		{
			object[] gd = o as object[];
			for (int i = 0; i < gd.Length; ++i )
			{
				m_groups[i].ChartData.SetAllData(gd[i]);
			}
		}

		internal string GetUniqueSeriesName()
		{
			string newName = "series 0";
			if (m_groups != null)
			{
				// get list of all series names
				ArrayList nl = new ArrayList();
				foreach (ChartGroup g in m_groups)
				{
					if (g.ChartData != null && g.ChartData.SeriesList != null)
					{
						foreach (ChartDataSeries s in g.ChartData.SeriesList)
						{
							if (s.Label != null)
								nl.Add(s.Label.GetHashCode());
						}
					}
				}
				if (this._uniqueNameCache == -1)
				{
					for (int i = 0; ; ++i )
					{
						newName = "series " +i.ToString();
						if (!nl.Contains(newName.GetHashCode()))
						{
							this._uniqueNameCache = i;
							break;
						}
					}
				}
				else
				{
					// get a name that does not already exist
					do
					{
						++this._uniqueNameCache;
						newName = "series "+ this._uniqueNameCache.ToString();
					} while (nl.Contains(newName.GetHashCode()));
				}
			}
			return newName;
		}

		internal int GetNumSeries()
		{
			int iRetVal = 0;
			if (m_groups != null)
			{
				foreach (ChartGroup g in m_groups)
				{
					if (g.ChartData != null && g.ChartData.SeriesList != null)
					{
						iRetVal += g.ChartData.SeriesList.Count;
					}
				}
			}
			return iRetVal;
		}

		/// <summary>
		/// Gets the ChartGroupsCollection object
		/// </summary>
		[
		C1Description("Gets the ChartGroupsCollection object"),
		RefreshProperties(RefreshProperties.All),
		]
		public ChartGroupsCollection ChartGroupsCollection
		{
			get { return this.m_groups; }
		}

		/// <summary>
		/// Gets the specified ChartGroup by numeric index
		/// </summary>
		[C1Description("Gets the specified ChartGroup by numeric index")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ChartGroup this[int index] 
		{ 
			get {return m_groups[index];}
		}

		/// <summary>
		/// Gets the number of ChartGroups
		/// </summary>
		[C1Description("Gets the number of ChartGroups")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Count 
		{ 
			get { return m_groups.Count; }
		}

		/// <summary>
		/// Gets the foreground ChartGroup
		/// </summary>
		[C1Description("Gets the foreground ChartGroup")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ChartGroup Group0
		{
			get { return m_groups[0]; }
		}

		/// <summary>
		/// Gets the background ChartGroup
		/// </summary>
		[C1Description("Gets the background ChartGroup")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ChartGroup Group1
		{
			get { return m_groups[1]; }
		}

		bool m_reversedDraw = false;
		/// <summary>
		/// Gets or sets whether the order in which the ChartGroups are normally drawn is reversed.
		/// </summary>
		[C1Description("Gets or sets whether the order in which the ChartGroups are normally drawn is reversed.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		public bool ReversedDraw
		{
			get { return m_reversedDraw; }
			set { m_reversedDraw = value; NotifyChanges(); }
		}

		// internal function to see if a given chart type is applied to any data group
		internal bool _hasType(Chart2DTypeEnum ct)
		{
			bool bRetVal = false;
			foreach (object obj in m_groups)
			{
				if (((ChartGroup)obj).ChartType == ct)
				{
					bRetVal = true;
					break;
				}
			}
			return bRetVal;
		}
		internal void clearCache()
		{
			foreach (object obj in m_groups)
			{
				((ChartGroup)obj)._plotCache = null;
			}
		}

		internal bool Is3DPlot
		{
			get
			{
				return this.m_groups[0].Is3DPlot || this.m_groups[1].Is3DPlot;
			}
		}

		// internal function to determine whether either group is a pie chart
		internal bool IsPie
		{
			get
			{
				return this.m_groups[0].ChartType == Chart2DTypeEnum.Pie || this.m_groups[1].ChartType == Chart2DTypeEnum.Pie;
			}
		}
	}	// class ChartGroups

	internal class ChartGroupsCollectionForSerialization : CollectionBase
	{
		internal ChartGroupsCollectionForSerialization( )
		{}

		internal ChartGroupsCollectionForSerialization( ChartGroupsCollection groups )
		{
			foreach( ChartGroup g in groups )
			{
				this.InnerList.Add( g );
			}
		}

		public ChartGroup this[int index] 
		{
			get{return (ChartGroup)InnerList[index];}
		}
	
	}
	/// <summary>
	/// Contains ChartGroups collection objects.
	/// </summary>
	[Editor(typeof(ChartGroupsCollectionEditor), typeof(UITypeEditor))]
	public class ChartGroupsCollection : System.Collections.ReadOnlyCollectionBase
	{
		internal ChartGroups m_parent;

		void initGroups( ChartGroups parent )
		{
			m_parent = parent;
			InnerList.AddRange(new ChartGroup[]
			{
				new ChartGroup(m_parent,"Group1"), // make sure that Group0 always exists
				new ChartGroup(m_parent,"Group2") // make sure that each of the two groups always exist
			});
			InnerList.TrimToSize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartGroupsCollection"/> class.
		/// </summary>
		/// <param name="parent">The parent <see cref="ChartGroups"/>.</param>
		public ChartGroupsCollection(ChartGroups parent)
		{
			initGroups(parent);
		}

		internal ChartGroupsCollectionForSerialization serialGroups()
		{
			return new ChartGroupsCollectionForSerialization(this);
		}

		/// <summary>
		/// Gets the specified ChartGroup by numeric index
		/// </summary>
		[C1Description("Gets the specified ChartGroup by numeric index")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ChartGroup this[int index] 
		{ 
			get {return (ChartGroup)InnerList[index];}
		}
		internal int _getDrawingOrder(object obj)
		{
			return InnerList.IndexOf(obj);
		}
		internal void _setDrawingOrder(object obj, int index)
		{
			if (index < 0)
				index = 0;
			else if (index >= Count)
				index = this.Count -1;
			object tmp = obj;
			InnerList.Remove(obj);
			InnerList.Insert(index,tmp);
			tmp = null;
			m_parent.NotifyChanges();
		}
	}
}
