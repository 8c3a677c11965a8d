using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.C1Chart;

#region EventHandlers

//
// charting associated events:
//
///<summary>
///	The ChartDataSeriesEventHandler delegate type defines methods that will handle the DataSeriesChanged events exposed by the C1.Win.C1Chart.ChartDataSeries Class
///</summary>
///<remarks>
///	<para>The C1.Win.C1Chart.ChartDataSeries uses the DataSeriesChanged event to notify that it has been changed.  Delegates are used to propagate the events to listeners.  In this case, the C1.Win.C1Chart.ChartDataSeriesCollection class receives notification of any changes to the objects in its collection</para>
///	<para>All ChartDataSeriesEventHandlers receive two parameters.  The first is a System.object identifying the source of the event.  The second is a ChartDataSeriesEventArgs instance that should contain all of the other information required by the handler.</para>
///</remarks>
public delegate void ChartDataSeriesEventHandler(object sender, ChartDataSeriesEventArgs e);
///<summary>
///	The ChartDataSeriesEventArgs class is used in combination with the ChartDataSeriesEventHandler to propagate events to listeners.
///</summary>
///<remarks>
///	If the ChartDataSeries object is modified, the ChartDataSeriesCollection will handle the DataSeriesChanged event.
///</remarks>
public class ChartDataSeriesEventArgs: EventArgs
{
}
#endregion

/// <summary>
/// Represents a data series for the C1Chart control.
/// </summary>
[TypeConverter(typeof(C1ChartBase.HiddenPropsTypeConverter))]
public class ChartDataSeries : iNotifyChanges, ICloneable, ILegendEntry
{
	internal ChartData m_dataParent;

	internal string 		m_label = "";
	internal ChartLineStyle	m_lstyle;
	internal ChartSymbolStyle 	m_sstyle;

	internal ChartPointData m_cpdata;
	internal ChartDataArray m_cdaPD;
	internal ChartDataArray m_cdaX;
	internal ChartDataArray m_cdaY;
	internal ChartDataArray m_cdaY1;
	internal ChartDataArray m_cdaY2;
	internal ChartDataArray m_cdaY3;

	internal FitTypeEnum m_fitType;
	internal SeriesDisplayEnum m_seriesDisplay;
	internal bool m_legendEntry = true;
	internal int m_offset;
	internal object m_tag;
	internal bool m_enumerated;

	internal FillStyle m_fstyle;

	internal int m_plotFilter = 1;
	internal PlotFilterMethodEnum m_filterMethod = PlotFilterMethodEnum.None;
	internal DataLabel m_dlabel = new DataLabel();
	private Keywords _kwords;

	internal ChartHistogram m_histogram;
	internal HistogramData m_histogramData;

	internal string m_tt = string.Empty;
	internal string m_ttl = string.Empty;

	// provide caches for frequent properties (to make it faster):
	internal bool m_analysed;
	internal double _cacheMaxX, _cacheMinX, _cacheMaxY, _cacheMinY;
    internal Rectangle LegendImageRect = Rectangle.Empty;

	internal void InitDataLabel()
	{
		if (m_dataParent == null) return;
		C1Chart chart = _group._chart;
		m_dlabel._label._chart = chart;

		// Data labels are attached by data index during drawing. The owner is cleared here so the
		// label is not tied to any prior owner.
		m_dlabel._label.AttachMethodData.setOwner(null);
		// A named style takes precedence. Otherwise a fresh default label style is created and its
		// generated name is recorded.
		if (m_dlabel.StyleName.Length > 0)
		{
			C1ChartBase.baseChartStyle style = chart.ChartLabels._defaultLabelStyle.createNewStyleFromName(m_dlabel.StyleName);
			m_dlabel._label.setStyle(style);
			return;// backward compatibilty: NOT RECOMMENDED !!
		}
		C1ChartBase.baseChartStyle sty = chart.ChartLabels._defaultLabelStyle.createNewStyleFromName(null, true);
		m_dlabel._label.StyleName = sty.getStyleName();
		m_dlabel._label.setStyle(sty);// to accelerate the initialisation
	}
	
	internal void DrawLabels(Graphics g, Rectangle r, int gi, int si, ArrayList al, ArrayList al_fixed)
	{
		if (m_dlabel.Text.Length == 0 || m_dlabel.Visible == false)return;

		ChartLabel label = m_dlabel._label;
		label.m_attachMethod = AttachMethodEnum.DataIndex;
		label.AttachMethodData.GroupIndex = gi;
		label.AttachMethodData.SeriesIndex = si;

		if (_kwords == null)
		{
			_kwords = new Keywords();
		}
		else
		{ 
			_kwords.Clear();
		}

		// The keyword table is reused across draws. It is cleared so values from a previous series
		// or point do not leak into the text.
		_kwords["#TEXT"] = Label;
		_kwords["#ISERIES"] = si; 

		for (int i = 0; i < PointData.Length; i++)
		{
			// Only every Filter-th point gets a label; for example, Filter 5 labels points 0, 5,
			// 10 and so on.
			if (i % m_dlabel.Filter == 0)
			{
				_kwords["#IPOINT"] = i;
				if (i < X.Length)			_kwords["#XVAL"] = X[i];
				if (i < Y.Length)
				{
					_kwords["#YVAL"] = Y[i];
					double sum = 0.0;
					Chart2DTypeEnum type = _group.ChartType;
					if (type == Chart2DTypeEnum.Pie || type == Chart2DTypeEnum.Bar)
					{
						noCache ncache = _group.m_plotCache as noCache;
						if (ncache != null && ncache.sumAtPointValue != null)
						{
							// Pie sums are looked up by point index, and bar sums by the X value
							// of the point. A NaN X leaves the sum at zero.
							double xsum1 = type == Chart2DTypeEnum.Pie ? (double)i : X.GetElementAsDouble(i);
							if (!Double.IsNaN(xsum1)) 
								sum = ncache.getSumAtPointValue(xsum1);
						}
					}
					// %YVAL is the point's share of the total at that position, and it is set only
					// when the total is nonzero. For example, Y 25 with a sum of 100 gives 0.25.
					if (sum != 0.0) _kwords["%YVAL"] = Y.GetElementAsDouble(i) / sum;
				}
				if (i < Y1.Length)			_kwords["#Y1VAL"] = Y1[i];
				if (i < Y2.Length)			_kwords["#Y2VAL"] = Y2[i];
				if (i < Y3.Length)			_kwords["#Y3VAL"] = Y3[i];

				label.m_text = _kwords.Replace(m_dlabel.Text);
				label.AttachMethodData.PointIndex = i;
				label.AutoPosition(g, r);
				if (label.m_valid == true)
				{
					// Labels with a fixed compass direction are drawn immediately and their
					// rectangles recorded. Auto-positioned labels are collected for the caller to
					// place together.
					if (label.Compass != LabelCompassEnum.Auto)
					{
						//draw associated line and Border
						al_fixed.Add(label._rect);
						label.Draw(g, r);
					}
					else
					{
						C1ChartBase.TextLabel tl = new C1ChartBase.TextLabel(label.m_pointConnect[1], label.Size, label.m_text);
						tl.Tag = label; 
						al.Add(tl);
					}
				}
			}
		}
	}

	/// <summary>
	/// Represents the label properties for a data series in the C1Chart control.
	/// </summary>
	public DataLabel DataLabel { get { return m_dlabel; } }

	/// <summary>Plot Filter for drawing data in reduced data form.</summary>
	[C1Description("Gets or sets the plot filter value.")]
	[DefaultValue(1)]
	public int PlotFilter
	{
		get { return m_plotFilter; }
		set
		{
			// Values outside 1..10 are ignored silently rather than clamped, and the old filter is
			// kept.
			if (value < 1 || value > 10) return;
			if (m_plotFilter != value)
			{
				m_plotFilter = value;
				NotifyChanges();
			}
		}
	}
	/// <summary>Gets or sets the plot filter method.</summary>
	[C1Description("Gets or sets the plot filter method.")]
	[DefaultValue(PlotFilterMethodEnum.None)]
	public PlotFilterMethodEnum PlotFilterMethod
	{
		get { return m_filterMethod; }
		set
		{
			if (m_filterMethod != value)
			{
				m_filterMethod = value;
				NotifyChanges();
			}
		}
	}

	// properties:
	internal double cacheMaxX { get { if (m_analysed == false) Analyse(); return _cacheMaxX; } }
	internal double cacheMinX { get { if (m_analysed == false) Analyse(); return _cacheMinX; } }
	internal double cacheMaxY { get { if (m_analysed == false) Analyse(); return _cacheMaxY; } }
	internal double cacheMinY { get { if (m_analysed == false) Analyse(); return _cacheMinY; } }

	internal void Analyse()
	{
		_cacheMaxX = this.MaxX; _cacheMinX = this.MinX;
		_cacheMaxY = this.MaxY; _cacheMinY = this.MinY;
		m_analysed = true;
	}

	/// <summary>Gets or sets the fill style.</summary>
	[C1Description("Gets or sets the fill style.")]
	[RefreshProperties(RefreshProperties.Repaint)]
	public FillStyle FillStyle
	{
		get { return m_fstyle; }
		set 
		{
			if (m_fstyle != value)
			{
				// The old fill style is detached before the new one is attached, so a style never
				// keeps notifying a series it no longer belongs to.
				if (m_fstyle != null)	m_fstyle._parent = null;
				m_fstyle = value;
				if (m_fstyle != null)	m_fstyle._parent = this;
				NotifyChanges();
			}
		}
	}

    /// <summary>Gets or sets the tooltip text.</summary>
    [C1Description("Gets or sets the tooltip text.")]
    public string TooltipText
    {
        get { return m_tt; }
        set
        {
            if (m_tt != value)
            {
                // Null is stored as an empty string, so the getter never returns null. No change
                // notification is raised, because tooltips do not affect drawing.
                if (value == null)
                {
                    m_tt = string.Empty;
                }
                else
                {
                    m_tt = value;
                }
            }
        }
    }

    /// <summary>Gets or sets the legend tooltip text.</summary>
    [C1Description("Gets or sets the legend tooltip text.")]
    public string TooltipTextLegend
    {
        get { return m_ttl; }
        set
        {
            if (m_ttl != value)
            {
                if (value == null)
                {
                    m_ttl = string.Empty;
                }
                else
                {
                    m_ttl = value;
                }
            }
        }
    }

	// helper property
	internal double _hole
	{
		get 
		{
			if (m_dataParent == null) return Double.NaN; 
			return m_dataParent.Hole; 
		}
	}

	internal bool _isHistogram 
	{
		get
		{
			if (_group == null) return false;
			bool b = _group._isHistogram;
			// HistogramData is built lazily on first use and discarded on every change in
			// OnDataSeriesChanged. It reads m_cpdata's raw arrays, which must already be
			// populated.
			if (b && m_histogramData == null)
			{
				// initialize HistogramData (m_cpdata should be initialized already, see _group._isHistogram, _group._getYMinMax, ChartHistogram.Type (set), DataSeries.autoLabel)
				double normalization = _group.Histogram.Normalized ? _group.Histogram.NormalizationInterval : -1.0;
				ChartHistogram h = Histogram;
				switch (h.IntervalCreationMethod)
				{ 
				case IntervalMethodEnum.Automatic:
					double interval, start;
					h.calculateAutomaticIntervals(out interval, out start);
					m_histogramData = new HistogramData(m_cpdata.m_yData, interval, start, h.IntervalNumber, normalization);
					break;
				case IntervalMethodEnum.SemiAutomatic:
					m_histogramData = new HistogramData(m_cpdata.m_yData, h.IntervalStart, h.IntervalWidth, h.IntervalNumber, normalization);
					break;
				case IntervalMethodEnum.XDataBoundaries:
					m_histogramData = new HistogramData(m_cpdata.m_yData, m_cpdata.m_xData, normalization);
					break;
				// An unknown interval method makes the series report itself as not a histogram,
				// and the data stays null so the next access retries.
				default:
					b = false;
					break;
				}
			}
			return b;
		}
	}

	/// <summary>Gets or sets the histogram options.</summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public ChartHistogram Histogram 
	{ 
		get { return m_histogram; }
		set 
		{ 
			// A null value throws on the next line, because the owner link is set unconditionally.
			m_histogram = value;
			m_histogram.m_series = this;
			NotifyChanges();
		}
	}

	private void _init(ChartData parent)
	{
		m_dataParent = parent;
		m_cpdata = new ChartPointData(this);
		m_lstyle = new ChartLineStyle(this);
		m_sstyle = new ChartSymbolStyle(this);
		m_cdaPD = new ChartDataArray(this, ChartPointData._arrayIndexEnum.PointData);
		m_cdaX = new ChartDataArray(this, ChartPointData._arrayIndexEnum.X);
		m_cdaY = new ChartDataArray(this, ChartPointData._arrayIndexEnum.Y);
		m_cdaY1 = new ChartDataArray(this, ChartPointData._arrayIndexEnum.Y1);
		m_cdaY2 = new ChartDataArray(this, ChartPointData._arrayIndexEnum.Y2);
		m_cdaY3 = new ChartDataArray(this, ChartPointData._arrayIndexEnum.Y3);

		m_fstyle = new FillStyle(this);
		m_histogram = new ChartHistogram(this);
	}

	/// <summary>
	/// Creates a new ChartDataSeries with default parent.
	/// </summary>
	public ChartDataSeries()
	{
		_init(null);
	}

	/// <summary>
	/// Creates a new ChartDataSeries with a specific parent.
	/// </summary>
	/// <param name="parent" type="C1.Win.C1Chart.ChartData">
	///	<para>The ChartData that owns this ChartDataSeries.</para>
	/// </param>
	public ChartDataSeries(ChartData parent)
	{
		_init(parent);
	}

	/// <summary>
	/// Occurs when the series changes.
	/// </summary>
	public event ChartDataSeriesEventHandler DataSeriesChanged;

	/// <summary>
	/// Clear cached values.
	/// </summary>
	internal void ClearCache()
	{
		m_analysed = false;
		if (m_cpdata != null)
			m_cpdata.m_analysed = false;
	}

	/// <summary>
	/// Raises the DataSeriesChanged event.
	/// </summary>
	/// <param name="e" type="C1.Win.C1Chart.ChartDataSeriesEventArgs">
	///	<para>A ChartDataSeriesEventArgs that contains the event data.</para>
	/// </param>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual void OnDataSeriesChanged(ChartDataSeriesEventArgs e)
	{
		// Every cache derived from the data is dropped before listeners run, so handlers that
		// query ranges or points see fresh values.
		ClearCache();
		ClearPointsCache();
		resetStatistics();
		if (m_histogramData != null) m_histogramData = null;
		if (DataSeriesChanged != null)
			DataSeriesChanged(this, e);

		if (m_dataParent != null)
			m_dataParent.NotifyChanges();
	}

	/// <summary>
	/// Calling NotifyChanges raises the DataSeriesChanged event.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual void NotifyChanges()
	{
		// No event args are built when no one listens and there is no parent, so the caches are
		// not cleared in that case either.
		if (DataSeriesChanged != null || m_dataParent != null)
		{
			ChartDataSeriesEventArgs e = new ChartDataSeriesEventArgs();
			OnDataSeriesChanged(e);
		}
	}

	/// <summary>
	/// Resets statistics.  Should be called when any chart data changes
	/// </summary>
	private void resetStatistics()
	{
		
		m_cdaX.resetStatistics();
		m_cdaY.resetStatistics();
		m_cdaY1.resetStatistics();
		m_cdaY2.resetStatistics();
		m_cdaY3.resetStatistics();
		
		m_cdaPD.resetStatistics();
	}

	internal ChartData _parent { get { return m_dataParent; } set { m_dataParent = value; } }
	internal ChartGroup _group { get { if (m_dataParent == null) return null; return m_dataParent._group; } }

	/// <summary>
	/// The Draw event allows the user to implement custom drawing for each data series.
	/// </summary>
	[C1Description("Occurs when the series is drawing.")]
	public event DrawSeriesEventHandler Draw;

	/// <summary>
	/// The PostDraw event allows the user to implement post custom drawing for each data series.
	/// </summary>
	[C1Description("Occurs after the series was drawn.")]
	public event PostDrawSeriesEventHandler PostDraw;

	internal bool HasDraw { get { return Draw != null; } }
	internal bool HasPostDraw { get { return PostDraw != null; } }

	internal bool OnDraw(DrawSeriesEventArgs e)
	{
		// Change notifications are batched while user draw code runs, so property edits in the
		// handler do not trigger redraw cascades.
		C1Chart chart = _group._chart;
		chart.StartBatchUpdate();
		Draw(this, e);
		chart.m_batchUpdateCount--;
		return e.Cancel;
	}

	internal void OnPostDraw(PostDrawSeriesEventArgs e)
	{
		C1Chart chart = _group._chart;
		chart.StartBatchUpdate();
		PostDraw(this, e);
		chart.m_batchUpdateCount--;
	}

	/// <summary>
	/// Gets the enclosing ChartGroup object.
	/// </summary>
	[C1Description("Gets the chart group.")]
	[Browsable(false)]
	public ChartGroup Group { get { return _group; } }

	/// <summary>
	/// Gets or sets a name for a data series.
	/// </summary>
	[C1Description("Gets or sets the series label.")]
	[RefreshProperties(RefreshProperties.Repaint)]
	public string Label
	{
		get { return m_label; }
		set 
		{
			if (m_label != value)
			{
				m_label = value;
				// Series labels feed the collection's unique-name lookup, so the cached names must
				// be dropped when a label changes.
				if (m_dataParent != null)	m_dataParent.SeriesList.clearUniqueNameCache();
				NotifyChanges();
			}
		}
	}

	/// <summary>
	/// Gets or sets a series shift count (settable, but not very useful for visual display).
	/// </summary>
	[C1Description("Gets or sets the series offset for appropriate charts")]
	[RefreshProperties(RefreshProperties.Repaint)]
	public int Offset { 
		get { return m_offset; }
		set 
		{ 
			// reset bounds if necessary
			if (value < 0) value = 0;
			else if (value > 120) value = 120; // absolute maximum

			if (value != m_offset)
			{
				m_offset = value; 
				NotifyChanges();
			}
		} 
	}

	internal PointD[] getXSortedPoints() 
	{
		return m_cpdata.getXSortedPoints();
	}

	internal double[,] getExtendedData() { return m_cpdata.getDoubleData(); }
	internal double[] getExtendedPointData(int index) { return new C1ChartDataConverter(m_cpdata[index]).DoubleValArray; }
	
	/// <summary>
	/// Gets the number of elements in a series data array.
	/// </summary>
	/// <value>
	/// <para>Use the Length property to get the number of data points in a series.</para>
	/// </value>
	/// <seealso cref="Offset">ChartDataSeries.Offset Property</seealso>
	[C1Description("Gets the number of points in the series")]
	[RefreshProperties(RefreshProperties.Repaint)]
	[C1Category("Data")]
	public int Length { get { return m_cpdata.Count; } }

	/// <summary>
	/// Gets the ChartDataSeries. (For internal purposes).
	/// </summary>
	[TypeConverter(typeof(TypeConverter))]
	[Browsable(true)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[C1Description("Gets the current series")]
	[C1Category("Data")]
	public ChartDataSeries SeriesData { get { return this; } }

	/// <summary>
	/// Contains an array of PointF's.
	/// </summary>
	/// <remarks><para>Set the PointData to specify the X and Y values that plot the data in a chart.</para></remarks>
	[C1Description("Gets the ChartDataArray object for the PointF data")]
	[RefreshProperties(RefreshProperties.All)]
	[C1Category("Data")]
	public ChartDataArray PointData { get { return m_cdaPD; } }

	/// <summary>
	/// Gets the X-values in a data series.
	/// </summary>
	/// <remarks><para>Set the X property to specify the X values that plot the data in the chart.  Use the X property to specify just the X-values or use PointData to specify both the X and Y values.</para></remarks>
	[C1Category("Data")]
	[C1Description("Gets the ChartDataArray object for the X data")]
	[RefreshProperties(RefreshProperties.All)]
	public ChartDataArray X { get { return m_cdaX; } }

	/// <summary>
	/// Gets the Y-values in a data series.
	/// </summary>
	/// <remarks><para>Set the Y property to specify the Y values that plot the data in the chart.
	/// Use the Y property to specify just the Y-values or use PointData to specify both the X and Y values.</para>
	///</remarks>
	[C1Category("Data")]
	[C1Description("Gets the ChartDataArray object for the Y data")]
	[RefreshProperties(RefreshProperties.All)]
	public ChartDataArray Y { get { return m_cdaY; } }

	/// <summary>
	/// Gets the Y1-values in a chart data series.
	/// </summary>
	/// <remarks><para>Set the Y1 property to specify the Y1 values that plot the data in the chart. </para>
	/// <para>Note that if you are plotting data as candlestick or hilo chart types, or if you are plotting stacked bar data, then the Y1 values will correspond to the Low values for a candlestick or hilo charttype, and the Y1 values will correspond to the <b>beginning</b> value of a stacked bar.</para></remarks>
	[C1Category("Data")]
	[C1Description("Gets the ChartDataArray object for the Y1 data")]
	[RefreshProperties(RefreshProperties.All)]
	public ChartDataArray Y1 { get { return m_cdaY1; } }

	/// <summary>
	/// Gets the Y2-values in a chart data series.
	/// </summary>
	/// <remarks><para>Set the Y2 property to specify the Y2 values that plot the data in the chart.</para>
	/// <para>Note that if you are plotting data as candlestick or hilo chart types, or if you are plotting stacked bar data, then the Y2 values will correspond to the High values for a candlestick or hilo charttype, and the Y2 values will correspond to the <b>ending</b> value of a stacked bar.</para>
	/// </remarks>
	[C1Category("Data")]
	[C1Description("Gets the ChartDataArray object for the Y2 data")]
	[RefreshProperties(RefreshProperties.All)]
	public ChartDataArray Y2 { get { return m_cdaY2; } }
	
	/// <summary>
	/// Gets the Y3-values in a chart data series.
	/// </summary>
	/// <remarks><para>Set the Y3 property to specify the Y3 values that plot the data in the chart.</para>
	/// </remarks>
	[C1Category("Data")]
	[C1Description("Gets the ChartDataArray object for the Y3 data")]
	[RefreshProperties(RefreshProperties.All)]
	public ChartDataArray Y3 { get { return m_cdaY3; } }


	/// <summary>
	/// Checks if x value is hole or not
	/// </summary>
	/// <param name="x"></param>
	/// <returns></returns>
	public bool IsHole(double x)
	{
		// true if:
		// - the value is not a number, or 
		// - if infinite (rarely happens, but can happen in extreme cases) or 
		// - is equal to some value defined as a hole (allowing for specific non-Nan hole)
        return (double.IsNaN(x) || double.IsInfinity(x) || x == m_dataParent.Hole);
	}

	//
	// Special Internal computation functions
	internal double _maxVal(double[] xa, object hole)
	{ 
		if (m_cpdata == null) return double.NaN;
		return m_cpdata._maxVal(xa, hole); 
	}

	internal double _minVal(double[] xa, object hole)
	{ 
		if (m_cpdata == null) return double.NaN;
		return m_cpdata._minVal(xa, hole); 
	}

	/// <summary>
	/// Returns the maximum X value in the X data array.
	/// </summary>
	[C1Description("Returns the maximum X value of the series point data array")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[C1Category("Data")]
	public double MaxX { get {
		// For histograms, the X range is the bin boundaries and the Y range is the bin counts, not
		// the raw data.
		if (_isHistogram) return m_histogramData.GetMaxBound();
		return _maxVal(m_cpdata.X, m_cdaX.Hole); } }

	/// <summary>
	/// Returns the minimum X value in the X data array.
	/// </summary>
	[C1Description("Returns the minimum X value of the series point data array")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[C1Category("Data")]
	public double MinX { get {
		if (_isHistogram) return m_histogramData.GetMinBound();
		return _minVal(m_cpdata.X, m_cdaX.Hole); } }

	/// <summary>
	///  Returns the maximum Y value in the Y data array.
	/// </summary>
	[C1Description("Returns the maximum Y value of the series point data array")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[C1Category("Data")]
	public double MaxY { get {
		if (_isHistogram) return m_histogramData.GetMaxCount();
		double mx = _maxVal(m_cpdata.Y, m_cdaY.Hole);
		if (m_dataParent != null) {
			// Y1..Y3 widen the range only when the point data reports more than one Y array for
			// min/max, and only when the series has a parent. For example, with a count of 3, Y,
			// Y1 and Y2 are scanned but not Y3.
			int n = m_cpdata._seriesCountMinMax;
			if (n > 1) {
				double d1 = _maxVal(m_cpdata.Y1, m_cdaY1.Hole);
				if (d1 > mx) mx = d1;
				if (n > 2) {
					double d2 = _maxVal(m_cpdata.Y2, m_cdaY2.Hole);
					if (d2 > mx) mx = d2;
					if (n > 3) {
						double d3 = _maxVal(m_cpdata.Y3, m_cdaY3.Hole);
						if (d3 > mx) mx = d3;
					}
				}
			}
		}
		return mx; } }

	/// <summary>
	/// Returns the minimum Y value in the Y data array.
	/// </summary>
	[C1Description("Returns the minimum Y value of the series point data array")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[C1Category("Data")]
	public double MinY { get {
		if (_isHistogram) return m_histogramData.GetMinCount();
		double mn = _minVal(m_cpdata.Y, m_cdaY.Hole);
		if (m_dataParent != null) {
			int n = m_cpdata._seriesCountMinMax;
			if (n > 1) {
				double d1 = _minVal(m_cpdata.Y1, m_cdaY1.Hole);
				if (d1 < mn) mn = d1;
				if (n > 2) {
					double d2 = _minVal(m_cpdata.Y2, m_cdaY2.Hole);
					if (d2 < mn) mn = d2;
					if (n > 3) {
						double d3 = _minVal(m_cpdata.Y3, m_cdaY3.Hole);
						if (d3 < mn) mn = d3;
					}
				}
			}
		}
		return mn; } }

	/// <summary>
	/// Gets or sets the ChartLineStyle.
	/// </summary>
	[C1Description("Gets or sets the line style")]
	[RefreshProperties(RefreshProperties.Repaint)]
	public ChartLineStyle LineStyle
	{
		get { return m_lstyle; }
		set 
		{ 
			if (m_lstyle != value)
			{
				// m_notify routes style changes back to this series. limitedProps is cleared so an
				// assigned style exposes all of its properties.
				if (m_lstyle != null)	m_lstyle.m_notify = null;
				m_lstyle = value;
				if (m_lstyle != null)	
				{
					m_lstyle.m_notify = this;
					m_lstyle.m_limitedProps = false;
				}
				NotifyChanges();
			}
		} 
	}

	/// <summary>
	/// Gets or sets the ChartSymbolStyle.
	/// </summary>
	[C1Description("Gets or sets the symbol style")]
	[RefreshProperties(RefreshProperties.Repaint)]
	public ChartSymbolStyle SymbolStyle
	{
		get { return m_sstyle; }
		set 
		{ 
			if (m_sstyle != value)
			{
				if (m_sstyle != null)	m_sstyle.m_notify = null;
				m_sstyle = value;
				if (m_sstyle != null)	m_sstyle.m_notify = this;
				NotifyChanges();
			}
		} 
	}

	/// <summary>
	/// Gets or sets the curve fit type.
	/// </summary>
	[C1Description("Gets or sets the curve fit type")]
	[RefreshProperties(RefreshProperties.Repaint)]
	[DefaultValue(FitTypeEnum.Line)]
	public FitTypeEnum FitType 
	{ 
		get { return m_fitType; }
		set 
		{ 
			m_fitType = value; 
			NotifyChanges();
		}
	}

	/// <summary>
	/// Get or sets the display of the series.
	/// </summary>
	[C1Description("Get or sets the display of the series")]
	[RefreshProperties(RefreshProperties.Repaint)]
	[DefaultValue(SeriesDisplayEnum.Show)]
	public SeriesDisplayEnum Display 
	{ 
		get { return m_seriesDisplay; }
		set 
		{
			m_seriesDisplay = value; 
			NotifyChanges();
		}
	}

	/// <summary>
	/// Gets or sets whether the series appears in the legend.
	/// </summary>
	[C1Description("Gets or sets whether the series appears in the legend")]
	[RefreshProperties(RefreshProperties.Repaint)]
	[DefaultValue(true)]
	public bool LegendEntry { 
		get { return m_legendEntry; }
		set {
			if (m_legendEntry != value)
			{
				m_legendEntry = value; 
				NotifyChanges();
			}
		}
	}

	/// <summary>
	/// Gets or sets user data for a data series.
	/// </summary>
	[C1Description("Gets or sets user data for the series.")]
	[TypeConverter(typeof(StringConverter))]
	[C1Category("Data")]
	public object Tag
	{
		get { return m_tag; }
		set { m_tag = value; }
	}

	/// <summary>
	/// Gets the String representing the object.
	/// Used mainly for debugging.
	/// </summary>
	/// <returns>The value of the member variable m_label</returns>
	public override String ToString()
	{
		if (m_label != null)
			return m_label;
		return String.Empty;
	}

	/// <summary>
	/// Used to clone an existing ChartDataSeries object.  Called by methods such as C1.Win.C1Chart.ChartDataSeriesCollection.Add, C1.Win.C1Chart.ChartDataSeriesCollection.AddRange, C1.Win.C1Chart.ChartDataSeriesCollection.Insert, and others.
	/// </summary>
	/// <returns>
	///	<para>A ChartDataSeries that is a copy of this object.</para>
	/// </returns>
	public virtual object Clone()
	{
		// The copy has no parent and no data. Only appearance, label, legend, offset, display and
		// enumeration settings are carried over.
		ChartDataSeries ret = new ChartDataSeries();
		ret.m_lstyle.Color = m_lstyle.m_color;
		ret.m_lstyle.m_pattern = m_lstyle.m_pattern;
		ret.m_lstyle.m_thickness = m_lstyle.m_thickness;
        ret.m_lstyle.m_miterLimit = m_lstyle.m_miterLimit;
        ret.m_lstyle.m_lineJoin = m_lstyle.m_lineJoin;
        // The color is marked as modified so the copied color is kept instead of being replaced by
        // an automatic color.
        ret.m_lstyle.m_colorModified = true;
		ret.m_lstyle.m_limitedProps = false;
		//
		ret.m_sstyle.Color = m_sstyle.Color;
		ret.m_sstyle.Shape = m_sstyle.Shape;
		ret.m_sstyle.Size = m_sstyle.Size;
		ret.m_sstyle.OutlineColor = m_sstyle.OutlineColor;
		ret.m_sstyle.OutlineWidth = m_sstyle.OutlineWidth;
		//
		ret.m_fitType = m_fitType;
		ret.m_fstyle.Copy(m_fstyle);
		ret.m_label = m_label;
		ret.m_legendEntry = m_legendEntry;
		ret.m_offset = m_offset;
		ret.m_seriesDisplay = m_seriesDisplay;
		ret.m_enumerated = m_enumerated;
		return ret;
	}
	#region Extended properties
	/// <summary>
	/// Specifies whether the X data is determined by data series index (based on 0) when SeriesData.X is NULL.
	/// </summary>
	[C1Description("Gets or sets whether the X values of the series are automatically set to their index value")]
	[RefreshProperties(RefreshProperties.Repaint)]
	[DefaultValue(false)]
	public bool AutoEnumerate
	{
		get { return m_enumerated; }
		set 
		{ 
			if (m_enumerated != value)
			{
				m_enumerated = value; 
				NotifyChanges(); 
			}
		}
	}
	#endregion

	internal string SaveToString()
	{
		
		// The XML is written through a memory stream and read back as text. The reader is closed
		// before the writer.
		DataSeriesSerializer o = new DataSeriesSerializer( this);
		MemoryStream ms = new MemoryStream();
		C1ChartBase.Serializer serializer = new C1ChartBase.Serializer();

		XmlTextWriter xtw;
		string s = "";
		serializer.Serialize(ms, o, null, out xtw);

		ms.Seek(0,SeekOrigin.Begin);
			
		StreamReader r = new StreamReader(ms);
		s = r.ReadToEnd();
		r.Close();
		xtw.Close();
		
		return s;
	}

	internal void LoadFromString(String s)
	{
		// Null or empty text leaves the series unchanged. A failed deserialization that returns
		// null also leaves it unchanged.
		if (s != null && s.Length > 0)
		{
			MemoryStream ms = new MemoryStream();
			StreamWriter w = new StreamWriter(ms);

			w.Write(s);
			w.Flush();

			ms.Seek(0,SeekOrigin.Begin); 
				
			C1ChartBase.Serializer serializer = new C1ChartBase.Serializer();

			DataSeriesSerializer o = (DataSeriesSerializer)serializer.Deserialize(ms, typeof(DataSeriesSerializer));
			w.Close();
			ms.Close();
			if (o != null)
			{
				o.SetChartDataSeries(this);
			}
		}
	}

	#region Persistence helpers
	internal bool _excludeDataPersistence 
	{ 
		// True only when a parent chart exists and asks to exclude data from persistence.
		get { return _parent != null && _parent._chart != null && _parent._chart._excludeDataPersistence; } 
	}
	#endregion

	#region Serialization cache (internal)
	internal void ClearPointsCache()
	{
		_ptsCached = null;
		_ptdsCached = null;
	}

	/// <summary>
	/// Non-positive values and holes cannot be log-transformed, so they become the parent's hole
	/// value. The array passed in is modified and returned.
	/// </summary>
	internal double[] LogTransform(double[] pts, ChartAxis ax)
	{
		for (int i = 0; i < pts.Length; i++)
		{
			// The axis check is repeated per element. When the axis is linear, the array is
			// returned unchanged.
			if (ax.IsLogarithmic)
			{
				if (!IsHole(pts[i]) && pts[i] > 0)
					pts[i] = ax.MathLogWithBase(pts[i]);
				else
					pts[i] = _hole;
			}
		}
		return pts;
	}

	// speed issue
	ArrayList _al;
	Point[] _ptsCached;
    PointD[] _ptdsCached;

	private void DrawSeriesFastInternal(Graphics g, Pen pen, xyCache xyc)
	{
		if (_ptsCached == null)
		{
			if (_al == null) _al = new ArrayList(1000);
			else _al.Clear();
			double xscale = xyc.m_xscale;
			double xtrans = xyc.m_xtrans;
			double yscale = xyc.m_yscale;
			double ytrans = xyc.m_ytrans;
			//
			float plotFilter = m_plotFilter;
			double[] xa = m_cpdata.m_xData; 
			double[] ya = m_cpdata.m_yData;
			int len = Math.Min(xa.Length, ya.Length);
			if (len == 0) return;
			int start = 0;
			int end = len - 1;
			// When the data is sorted ascending on an axis, only the index range that falls inside
			// that axis' visible Min..Max is processed. An index of -1 or a reversed range means
			// no point is visible.
			if (m_cpdata.m_xInc)
			{
				start = C1.Win.C1ChartBase.baseChartUtils.GetIndexMin(xa, xyc.m_axisX.Min);
				end = C1.Win.C1ChartBase.baseChartUtils.GetIndexMax(xa, xyc.m_axisX.Max);
				if (start == -1 || end == -1 || end < start) return;
			} 
			else if (m_cpdata.m_yInc)
			{
				start = C1.Win.C1ChartBase.baseChartUtils.GetIndexMin(ya, xyc.m_axisY.Min);
				end = C1.Win.C1ChartBase.baseChartUtils.GetIndexMax(ya, xyc.m_axisY.Max);
				if (start == -1 || end == -1 || end < start) return;
			}

			// LogTransform writes in place, so the array is cloned first to keep the series'
			// stored data untouched.
			if (xyc.m_axisX.IsLogarithmic)
			{
				// CLONED
				xa = xa.Clone() as double[];
				xa = this.LogTransform(xa , xyc.m_axisX);
			}
			if (xyc.m_axisY.IsLogarithmic)
			{
				//CLONED
				ya = ya.Clone() as double[];
				ya = this.LogTransform(ya, xyc.m_axisY);
			}
			// Leading holes are skipped so the first emitted point is a real one. If every point
			// in range is a hole, nothing is drawn and the cache stays null, so the next call
			// recomputes.
			while (start <= end && (IsHole(xa[start]) || IsHole(ya[start])))
				start++;
			// security check
			if (start > end) return;

			//
			// Optimizing point density on the graph 
			// (perfect compression)
			//
			//some 'if' could be removed by refactoring, 
			//but this code is speed optimized
			//
			if (xyc.m_inverted)
			{
				int px1 = (int)Math.Round(xscale * ya[start] + xtrans);
				int py1 = (int)Math.Round(yscale * xa[start] + ytrans);
				Point pt = new Point(px1, py1);
				_al.Add(pt);
				for (int i = start + 1; i <= end; i++)
				{
					if (!IsHole(xa[i]) && !IsHole(ya[i]))
					{
						px1 = (int)Math.Round(xscale * ya[i] + xtrans);
						py1 = (int)Math.Round(yscale * xa[i] + ytrans);
						int dx = px1 - pt.X;
						if (dx < 0)	dx = -dx;
						int dy = py1 - pt.Y;
						if (dy < 0)	dy = -dy;
						// A point is kept only when it is at least PlotFilter pixels away, on
						// either axis, from the last kept point. With PlotFilter 3, a run of
						// points moving one pixel each keeps every third point. Distance is
						// measured from the last kept point, not the previous sample, so slow
						// drift still gets emitted eventually.
						if (dx >= plotFilter || dy >= plotFilter)
						{
							pt = new Point(px1, py1);
							_al.Add(pt);
						}
					}
				}
			}
			else
			{
				int px1 = (int)Math.Round(xscale * xa[start] + xtrans);
				int py1 = (int)Math.Round(yscale * ya[start] + ytrans);
				Point pt = new Point(px1, py1);
				_al.Add(pt);
				for (int i = start + 1; i <= end; i++)
				{
					if (!IsHole(xa[i]) && !IsHole(ya[i]))
					{
						px1 = (int)Math.Round(xscale * xa[i] + xtrans);
						py1 = (int)Math.Round(yscale * ya[i] + ytrans);

						int dx = px1 - pt.X;
						if (dx < 0)	dx = -dx;
						int dy = py1 - pt.Y;
						if (dy < 0)	dy = -dy;

						if (dx >= plotFilter || dy >= plotFilter)
						{
							pt = new Point(px1, py1);
							_al.Add(pt);
						}
					}
				}
			}
			// A polyline needs at least two points, so a single surviving point leaves the cache
			// null and nothing is drawn.
			if (_al.Count > 1)
			{
				_ptsCached = new Point[_al.Count];
				_al.CopyTo(_ptsCached);
			}
		}
		if (_ptsCached != null && _ptsCached.Length > 1 && pen != null)
		{
			g.DrawLines(pen, _ptsCached);
		}
	}
	
    private PointD[] GetSeriesPoints(xyCache xyc)
    {
        if (_ptdsCached == null)
        {
            if (_al == null) _al = new ArrayList(1000);
            else _al.Clear();
            double xscale = xyc.m_xscale;
            double xtrans = xyc.m_xtrans;
            double yscale = xyc.m_yscale;
            double ytrans = xyc.m_ytrans;
            //
            float plotFilter = m_plotFilter;
            double[] xa = m_cpdata.m_xData;
            double[] ya = m_cpdata.m_yData;
            int len = Math.Min(xa.Length, ya.Length);
            if (len == 0) return new PointD[0];
            int start = 0;
            int end = len - 1;
            if (m_cpdata.m_xInc)
            {
                start = C1.Win.C1ChartBase.baseChartUtils.GetIndexMin(xa, xyc.m_axisX.Min);
                end = C1.Win.C1ChartBase.baseChartUtils.GetIndexMax(xa, xyc.m_axisX.Max);
                if (start == -1 || end == -1 || end < start) return new PointD[0];
            }
            else if (m_cpdata.m_yInc)
            {
                start = C1.Win.C1ChartBase.baseChartUtils.GetIndexMin(ya, xyc.m_axisY.Min);
                end = C1.Win.C1ChartBase.baseChartUtils.GetIndexMax(ya, xyc.m_axisY.Max);
                if (start == -1 || end == -1 || end < start) return new PointD[0];
			}

			// The log-transformed copies (xa_, ya_) are used only for pixel distances. The
			// unsuffixed arrays keep raw values for the returned PointD, so callers get data
			// coordinates rather than log values.
			double[] xa_ = xa;
			double[] ya_ = ya;
			if (xyc.m_axisX.IsLogarithmic)
            {
                // CLONED
                xa_ = xa.Clone() as double[];
                xa_ = this.LogTransform(xa_, xyc.m_axisX);
            }
			if (xyc.m_axisY.IsLogarithmic)
            {
                //CLONED
                ya_ = ya.Clone() as double[];
                ya_ = this.LogTransform(ya_, xyc.m_axisY);
			}

            //
            // Optimizing point density on the graph 
            // (perfect compression)
            //
            //some 'if' could be removed by refactoring, 
            //but this code is speed optimized
            //
            if (xyc.m_inverted)
            {
                int px1 = (int)Math.Round(xscale * ya_[start] + xtrans);
                int py1 = (int)Math.Round(yscale * xa_[start] + ytrans);
                Point pt = new Point(px1, py1);
                // The first in-range point is always kept even if it is a hole. This method has no
                // hole skipping, because DrawSeriesFast sends series with holes here.
                _al.Add(new PointD(xa[start], ya[start]));
                for (int i = start + 1; i <= end; i++)
                {
                    px1 = (int)Math.Round(xscale * ya_[i] + xtrans);
                    py1 = (int)Math.Round(yscale * xa_[i] + ytrans);
                    int dx = px1 - pt.X;
                    if (dx < 0) dx = -dx;
                    int dy = py1 - pt.Y;
                    if (dy < 0) dy = -dy;
                    if (dx >= plotFilter || dy >= plotFilter)
                    {
                        pt = new Point(px1, py1);
                        _al.Add(new PointD(xa[i], ya[i]));
                    }
                }
            }
            else
            {
                int px1 = (int)Math.Round(xscale * xa_[start] + xtrans);
                int py1 = (int)Math.Round(yscale * ya_[start] + ytrans);
                Point pt = new Point(px1, py1);
                _al.Add(new PointD(xa[start], ya[start]));
                
                for (int i = start + 1; i <= end; i++)
                {
                    px1 = (int)Math.Round(xscale * xa_[i] + xtrans);
                    py1 = (int)Math.Round(yscale * ya_[i] + ytrans);
                    int dx = px1 - pt.X;
                    if (dx < 0) dx = -dx;
                    int dy = py1 - pt.Y;
                    if (dy < 0) dy = -dy;
                    if (dx >= plotFilter || dy >= plotFilter)
                    {
                        pt = new Point(px1, py1);
                        _al.Add(new PointD(xa[i], ya[i]));
                    }
                }
            }
            // Unlike the Alt variant, an empty or single-point result is still cached, so repeated
            // calls skip the recomputation.
            _ptdsCached = new PointD[_al.Count];
            _al.CopyTo(_ptdsCached);
        }
        return _ptdsCached;
    }

	private void DrawSeriesFastInternalAlt(Graphics g, Pen pen, xyCache xyc)
	{
		if (_ptsCached == null)
		{
			if (_al == null) _al = new ArrayList(1000);
			else _al.Clear();

			// 'true' means "Move and Draw" along the 'X' axis, 'false' along the 'Y' axis
			bool AS_STATED = (m_cpdata.m_xInc && !xyc.m_inverted || !m_cpdata.m_xInc && xyc.m_inverted);
			
			double xscale = xyc.m_xscale;
			double xtrans = xyc.m_xtrans;
														 
			double yscale = xyc.m_yscale;
			double ytrans = xyc.m_ytrans;
			
			double[] xa = m_cpdata.m_xData; 
			double[] ya = m_cpdata.m_yData;
			int len = Math.Min(xa.Length, ya.Length);
			if (len == 0) return;
			
			int start = 0;
			int end = len - 1;
			
			if (m_cpdata.m_xInc)
			{
				start = C1.Win.C1ChartBase.baseChartUtils.GetIndexMin(xa, xyc.m_axisX.Min);
				end = C1.Win.C1ChartBase.baseChartUtils.GetIndexMax(xa, xyc.m_axisX.Max);
				
				// security check
				if (start == -1 || end == -1 || end < start) return;
			} 
			else
			{
				start = C1.Win.C1ChartBase.baseChartUtils.GetIndexMin(ya, xyc.m_axisY.Min);
				end = C1.Win.C1ChartBase.baseChartUtils.GetIndexMax(ya, xyc.m_axisY.Max);
				if (start == -1 || end == -1 || end < start) return;
			}

			if (xyc.m_axisX.IsLogarithmic)
			{
				// CLONED
				xa = xa.Clone() as double[];
				xa = this.LogTransform(xa , xyc.m_axisX);
			}
			if (xyc.m_axisY.IsLogarithmic)
			{
				//CLONED
				ya = ya.Clone() as double[];
				ya = this.LogTransform(ya, xyc.m_axisY);
			}
			
			// SWAP x,y lists if the graph is inverted
			if (xyc.m_inverted) {
				double[] nxa = xa;
				xa = ya;
				ya = nxa;
			}
			
			while (start <= end && (IsHole(xa[start]) || IsHole(ya[start])))
				start++;
			// security check
			if (start > end) return;
			
			//
			// Optimizing point density on the graph 
			// (perfect compression)
			// 
            double px = xscale * xa[start] + xtrans;
            double py = yscale * ya[start] + ytrans;

			int pointX = (int) Math.Round(px);
			int pointY = (int) Math.Round(py);

			Point pt = new Point(pointX, pointY);
			_al.Add(pt);
			
			// last drawn point
			double maxX = px;
			double maxY = py;
			
			double maxPX = py;
			double maxNX = py;
			
			if (AS_STATED)
			{
				maxPX = py;
				maxNX = py;
			}
			else
			{
				maxPX = px;
				maxNX = px;
			}
			
			double tmpX = px;
			double tmpY = py;
			
			// Columns are one pixel wide. A new column starts only when the horizontal pixel
			// position moves more than one pixel from the column's first point. For example,
			// positions 10.0, 10.6 and 10.9 share a column, and 11.2 opens the next one.
			float delta = 1;
			
			// SKIP POINTS
			for( int i = start + 1; i <= end; i++)
			{
				if (!IsHole(xa[i]) && !IsHole(ya[i]))
				{
	                px = xscale * xa[i] + xtrans;
					py = yscale * ya[i] + ytrans;

					if (AS_STATED)
					{
						if (Math.Abs(px - tmpX) > delta)
						{ 
							// BEGIN::DrawCandle
							int newX = (int) Math.Round(tmpX);
							
							// Each column is closed with four points: its top, its bottom, the
							// last point seen in it, and then the first point of the next column.
							// Drawing them as one polyline keeps the vertical extent of every
							// collapsed group of samples.
							_al.Add(new Point(newX, (int)Math.Round(maxPX)));
							_al.Add(new Point(newX, (int)Math.Round(maxNX)));
							_al.Add(new Point(newX, (int)Math.Round(maxY))); 
							_al.Add(new Point( (int)Math.Round(px), (int)Math.Round(py) ));
							// END::DrawCandle
						
							tmpX= px;
							tmpY = py;
							
							maxPX = py;
							maxNX = py;
						}
						else
						{
							// Within a column only the pixel extremes are tracked. maxNX holds the
							// largest screen Y (lowest on screen) and maxPX the smallest. Every
							// point between them adds nothing to the drawn polyline.
							if (py > maxNX)
							{
								maxNX = py;                                                                                    
							}
							else if (py < maxPX)
							{  
								maxPX = py;
							}
						}
					}
					else
					{
						if (Math.Abs(py - tmpY ) > delta)
						{ 
							// BEGIN::DrawCandle
							int newY = (int) Math.Round(tmpY);
							
							_al.Add(new Point((int)Math.Round(maxPX), newY));
							_al.Add(new Point((int)Math.Round(maxNX), newY));
							_al.Add(new Point((int)Math.Round(maxX), newY));
							_al.Add(new Point( (int)Math.Round(px), (int)Math.Round(py) ));
							// END::DrawCandle

							tmpY = py;

							maxPX = px;
							maxNX = px;
							
							tmpX= px;
						}
						else
						{
							if (px > maxNX)
							{  maxNX = px;
							}
							else if (px< maxPX)
							{  maxPX = px;
							}
						}
					}
					maxX = px;
					maxY = py;
					
				}    
			}
			if (_al.Count > 1)
			{   
				_ptsCached = new Point[_al.Count];
				_al.CopyTo(_ptsCached);
			}
		}

		if (_ptsCached != null && _ptsCached.Length > 1 && pen != null)
		{
			g.DrawLines(pen, _ptsCached);
		}
	}
	
    private PointD[] GetSeriesPointsAlt(xyCache xyc)
    {
        if (_ptdsCached == null)
        {
            if (_al == null) _al = new ArrayList(1000);
            else _al.Clear();

            // 'true' means "Move and Draw" along the 'X' axis, 'false' along the 'Y' axis
            bool AS_STATED = (m_cpdata.m_xInc && !xyc.m_inverted || !m_cpdata.m_xInc && xyc.m_inverted);

			double xscale = xyc.m_xscale;
            double xtrans = xyc.m_xtrans;

            double yscale = xyc.m_yscale;
            double ytrans = xyc.m_ytrans;

            double[] xa = m_cpdata.m_xData;
            double[] ya = m_cpdata.m_yData;
            int len = Math.Min(xa.Length, ya.Length);
            if (len == 0) return new PointD[0];

            int start = 0;
            int end = len - 1;
            if (m_cpdata.m_xInc)
            {
                start = C1.Win.C1ChartBase.baseChartUtils.GetIndexMin(xa, xyc.m_axisX.Min);
                end = C1.Win.C1ChartBase.baseChartUtils.GetIndexMax(xa, xyc.m_axisX.Max);
                // security check
                if (start == -1 || end == -1 || end < start) return new PointD[0];
            }
            else
            {
                start = C1.Win.C1ChartBase.baseChartUtils.GetIndexMin(ya, xyc.m_axisY.Min);
                end = C1.Win.C1ChartBase.baseChartUtils.GetIndexMax(ya, xyc.m_axisY.Max);
                // security check
                if (start == -1 || end == -1 || end < start) return new PointD[0];
            }

            double px, py;
			double[] xa_ = xa;
			double[] ya_ = ya;
			if (xyc.m_axisX.IsLogarithmic)
            {
                // CLONED
                xa_ = xa.Clone() as double[];
                xa_ = this.LogTransform(xa_, xyc.m_axisX);
            }
            if (xyc.m_axisY.IsLogarithmic)
            {
                //CLONED
                ya_ = ya.Clone() as double[];
                ya_ = this.LogTransform(ya_, xyc.m_axisY);
            }
            
            //
            // Optimizing point density on the graph 
            // (perfect compression)
            // 
            // SWAPXY
            if (xyc.m_inverted)
            {
                px = xscale * ya_[start] + xtrans;
                py = yscale * xa_[start] + ytrans;
            }
            else
            {
                px = xscale * xa_[start] + xtrans;
                py = yscale * ya_[start] + ytrans;
            }

            PointD pt = new PointD(xa[start], ya[start]);
            _al.Add(pt);

            // pixel position of the last candle
            double tmpX = px;
            double tmpY = py;

            // data position of the last candle
            double candleX = xa[start];
            double candleY = ya[start];

            double maxPX, maxNX;
            if (AS_STATED)
            {
                maxPX = ya[start];
                maxNX = ya[start];
            }
            else
            {
                maxPX = xa[start];
                maxNX = xa[start];
            }

            // last processed point
            double maxX = xa[start];
            double maxY = ya[start];

            float delta = 1;
            
            // SKIP POINTS
            for (int i = start + 1; i <= end; i++)
            {
                if(xyc.m_inverted)
                {
                    px = xscale * ya_[i] + xtrans;
                    py = yscale * xa_[i] + ytrans;
                }
                else
                {
                    px = xscale * xa_[i] + xtrans;
                    py = yscale * ya_[i] + ytrans;
                }

                if (AS_STATED)
                {
                    if (Math.Abs(px - tmpX) > delta)
                    {
                        // BEGIN::DrawCandle
                        _al.Add(new PointD(candleX, maxPX));
                        _al.Add(new PointD(candleX, maxNX));
                        _al.Add(new PointD(candleX, maxY));
                        _al.Add(new PointD(xa[i], ya[i]));
                        // END::DrawCandle

                        tmpX = px;
                        tmpY = py;

                        candleX = xa[i];
                        candleY = ya[i];

                        maxPX = ya[i];
                        maxNX = ya[i];
                    }
                    else
                    {
                        if (ya[i] > maxNX)
                        {
                            maxNX = ya[i];
                        }
                        else if (ya[i] < maxPX)
                        {
                            maxPX = ya[i];
                        }
                    }
                }
                else
                {
                    if (Math.Abs(py - tmpY) > delta)
                    {
                        // BEGIN::DrawCandle
                        _al.Add(new PointD(maxPX, candleY));
                        _al.Add(new PointD(maxNX, candleY));
                        _al.Add(new PointD(maxX, candleY));
                        _al.Add(new PointD(xa[i], ya[i]));
                        // END::DrawCandle

                        tmpX = px;
                        tmpY = py;

                        candleX = xa[i];
                        candleY = ya[i];

                        maxPX = xa[i];
                        maxNX = xa[i];
                    }
                    else
                    {
                        if (xa[i] > maxNX)
                        {
                            maxNX = xa[i];
                        }
                        else if (xa[i] < maxPX)
                        {
                            maxPX = xa[i];
                        }
                    }
                }
                maxX = xa[i];
                maxY = ya[i];
            }

            // With fewer than two points the cache stays null and null is returned to the caller,
            // not an empty array.
            if (_al.Count > 1)
            {
                _ptdsCached = new PointD[_al.Count];
                _al.CopyTo(_ptdsCached);
            }
        }
        return _ptdsCached;
    }

    /// <summary>
    /// Returns an empty array when the line was drawn here directly. Returns thinned data points
    /// when symbols or holes are present, leaving the drawing to the caller. Both thinned caches
    /// stay valid until ClearPointsCache runs on the next change notification.
    /// </summary>
    internal PointD[] DrawSeriesFast(Graphics g, Pen pen, xyCache xyc)
	{
        if (m_cpdata == null || m_cpdata.m_xData == null || m_cpdata.m_yData == null || m_cdaX == null || m_cdaY == null)
            return new PointD[ 0 ];

		// AnalyseData must run first, because it sets m_hasHoles, m_xInc and m_yInc, which choose
		// the path and the visible index range below.
		m_cpdata.AnalyseData(m_cdaX.Hole, m_cdaY.Hole);

		// Direct polyline drawing is used only without symbols and without holes, since a single
		// DrawLines call would bridge gaps and could not place markers.
		if (SymbolStyle.Shape == SymbolShapeEnum.None && !m_cpdata.m_hasHoles)
		{
			// no symbols:
			if (m_filterMethod == PlotFilterMethodEnum.Alternative && m_cpdata.m_xInc == true)
			{
				DrawSeriesFastInternalAlt(g, pen, xyc);
			}
			else
			{
				DrawSeriesFastInternal(g, pen, xyc);
			}
            return new PointD[ 0 ];
		}
		else
		{
            // With symbols: only the points are computed here, the drawing is done by the caller
            if (m_filterMethod == PlotFilterMethodEnum.Alternative && m_cpdata.m_xInc == true)
            {
                return GetSeriesPointsAlt(xyc);
            }
            else
            {
                return GetSeriesPoints(xyc);
            }
			
		}
	}
	#endregion

	/// <summary>
	/// Gets the properties to hide from the designer.
	/// </summary>
	/// <returns></returns>
	public string[] GetHiddenProperties()
	{
		// This requires the series to belong to a group with a chart, because both are
		// dereferenced.
		Chart2DTypeEnum ctype = _group.ChartType;
		string[] props = null;
		switch (ctype)
		{
			case Chart2DTypeEnum.Area: 
				props = new string[] { "LineStyle", "SymbolStyle", "Offset", "Y1", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram" };
				break;
			case Chart2DTypeEnum.Bar:
				props = new string[] { "LineStyle", "FitType", "SymbolStyle", "Offset", "Y1", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram" };
				break;
			case Chart2DTypeEnum.Bubble:
				props = new string[] { "FillStyle", "Offset", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram" };
				break;
			case Chart2DTypeEnum.HiLo: 
				props = new string[] { "FillStyle", "FitType", "Offset", "SymbolStyle", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram" };
				break;
			case Chart2DTypeEnum.Candle: 
				props = new string[] { "FillStyle", "FitType", "Offset", "PlotFilter", "PlotFilterMethod", "Histogram" };
				break;
			case Chart2DTypeEnum.HiLoOpenClose:
				props = new string[] { "FillStyle", "FitType", "Offset", "PlotFilter", "PlotFilterMethod", "Histogram" };
				break;
			case Chart2DTypeEnum.Pie:
				props = new string[] { "LineStyle", "FitType", "SymbolStyle", "Y1", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram" };
				break;
			case Chart2DTypeEnum.Polar:
				props = new string[] { "FillStyle", "Offset", "Y1", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram" };
				break;
			case Chart2DTypeEnum.Radar:
				props = new string[] { "Offset", "Y1", "Y2", "Y3", "PlotFilter", "PlotFilterMethod" , "Histogram"};
				break;
			case Chart2DTypeEnum.Gantt: 
				props = new string[] { "LineStyle", "FitType", "Offset", "X", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram" };
				break;
			case Chart2DTypeEnum.Histogram:
				props = new string[] { "LineStyle", "SymbolStyle", "Offset", "Y1", "Y2", "Y3", "PlotFilter", "PlotFilterMethod" };
				break;
			case Chart2DTypeEnum.Step: 
				props = new string[] { "FillStyle", "Offset", "Y1", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram"};
				break;
			default:
				props = new string[] { "FillStyle", "Offset", "Y1", "Y2", "Y3", "Histogram" };
				break;
		}
        // special case for web: hides the tooltip properties
        if (_group._chart.m_webChart != null)
        {
            string[] tooltips = new string[] { "TooltipText", "TooltipTextLegend" };
            String[] all = new String[props.Length + tooltips.Length];

            System.Array.Copy(props, all, props.Length);
            System.Array.Copy(tooltips, 0, all, props.Length, tooltips.Length);
            props = all;
        }

		return props;
	}
}
