/*
 * Keeps one highlighted series or data point for a chart group, updates it from the chart's mouse
 * events and computes the style used to draw it. The ChartData setter links a group and its chart
 * and listens for the chart's reset. The Activation setter then attaches either a Click or a
 * MouseMove handler, and both feed pointer coordinates into DoProcessing. DoProcessing hit-tests
 * the pointer and, when the target changes, calls UpdatePointStyle, which stores the indices,
 * rebuilds the active PointStyle, raises HighlightChanged and marks the chart dirty. Border and
 * Rounding hold no values of their own and read and write everything through the Border of a
 * shared baseChartStyle.
 */
#region Using directives

using System;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Diagnostics.CodeAnalysis;

using C1.Util.Licensing;
using C1.Util.Localization;
using SmartAssembly.Attributes;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Printing;

using System.Reflection;

using System.ComponentModel.Design;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using C1.Win.C1ChartBase;
using System.Xml;
using System.Xml.Serialization;

using System.Windows.Forms.VisualStyles;

#endregion

namespace C1.Win.C1Chart
{
	#region DataHighlight
	/// <summary>
	/// Every property setter leaves the chart alone until the ChartData setter has linked a group,
	/// because _chart stays null until then.
	/// </summary>
	[TypeConverter(typeof(DataHighlightConverter))]
	[Browsable(true)]
	[EditorBrowsable(EditorBrowsableState.Always)]
	public class DataHighlight : iNotifyChanges
	{
		/// <summary>
		/// These three links are set only by the ChartData setter, and _cg and _chart are taken
		/// from the passed data's group.
		/// </summary>
		private ChartData _cd = null;
		private ChartGroup _cg = null;
		private C1Chart _chart = null;

		/// <summary>
		/// Chooses what hit-testing looks for; Series also lets a click or hover on a legend entry
		/// select a whole series.
		/// </summary>
		private PlotElementEnum				_elem = PlotElementEnum.Points;

		private HighlightActivationEnum				_act = HighlightActivationEnum.Disabled;

		/// <summary>
		/// This default flag set is repeated in the Appearance DefaultValue and in ShouldSerialize,
		/// and all three must stay equal.
		/// </summary>
		private DataAppearanceEnum					_app = DataAppearanceEnum.SymbolSize | 
																						 DataAppearanceEnum.SymbolColor | 
																						 DataAppearanceEnum.LineColor | 
																						 DataAppearanceEnum.LineThickness |
																						 DataAppearanceEnum.FillColor1 | 
																						 DataAppearanceEnum.Offset;

		/// <summary>
		/// A value of -1 in _si or _pi means nothing is highlighted; UpdatePointStyle(int, int)
		/// writes both fields together with the matching _aps indices.
		/// </summary>
		private int _si = -1;
		private int _pi = -1;

		/// <summary>
		/// These highlight styles hold override values that UpdatePointStyle copies into _aps for
		/// each aspect whose Appearance flag is set.
		/// </summary>
		private ChartSymbolStyle _ss = new ChartSymbolStyle();
		private ChartLineStyle _ls = new ChartLineStyle();
		private FillStyle _fs = new FillStyle();

		/// <summary>
		/// The constructor's defaults and the ShouldSerialize* comparisons both use this colour, so
		/// a change here also changes what counts as non-default.
		/// </summary>
		internal static Color DefaultColor = Color.LightCoral;

		/// <summary>
		/// This computed style is what gets drawn for the highlight; its indices can differ from
		/// _si and _pi after DoProcessing clears only _aps.SeriesIndex.
		/// </summary>
		private PointStyle _aps = new PointStyle();	// active point style

		private RectangleF _r = RectangleF.Empty;

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataHighlight()
		{
			// Size 10 and thickness 2 must match the literals in ShouldSerializeSymbolStyle and
			// ShouldSerializeLineStyle, or defaults would be written out.
			_ss.Color = DefaultColor;
			_ss.Size = 10;

			_ls.Color = DefaultColor;
			_ls.Thickness = 2;

			_fs.Color1 = DefaultColor;

			_aps.SeriesIndex = -1;
			_aps.PointIndex = -1;
			_aps.FillStyle._parent = null;

			// Registers this object as the change receiver of the symbol and line styles, and sets
			// it as the parent of the fill style.
			_ss.setNotifyChanges(this);
			_ls.setNotifyChanges(this);
			_fs._parent = this;
		}

		/// <summary>
		/// Gets or sets the highlight activation method.
		/// </summary>
		[
		DefaultValue(HighlightActivationEnum.Disabled),
		C1Description("Gets or sets the highlight activation method."),
		]
		[XmlAttribute]
		public HighlightActivationEnum Activation
		{
			get
			{
				return _act;
			}

			set 
			{ 
				// Removing a delegate that was never added is a no-op, so each branch can detach
				// the other handler without checking which one is attached.
				if (value != _act)
				{
					_act = value;
					// subscribe/unsubscribe from events
					if (_chart != null && !_chart.IsDesign)
					{
						if (_act == HighlightActivationEnum.Click)
						{
							_chart.MouseMove -= new MouseEventHandler(MouseMove);
							_chart.Click += new EventHandler(Click);
						}
						else if (_act == HighlightActivationEnum.MouseOver)
						{
							_chart.Click -= new EventHandler(Click);
							_chart.MouseMove += new MouseEventHandler(MouseMove);
						}
						else
						{
							_chart.MouseMove -= new MouseEventHandler(MouseMove);
							_chart.Click -= new EventHandler(Click);
						}
					}
					// updating view
					NotifyChanges(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the highlight appearance.
		/// </summary>
		[
		DefaultValue(DataAppearanceEnum.SymbolSize | 
								 DataAppearanceEnum.SymbolColor | 
								 DataAppearanceEnum.LineColor |
								 DataAppearanceEnum.LineThickness |
								 DataAppearanceEnum.FillColor1 | 
								 DataAppearanceEnum.Offset),
		C1Description("Gets or sets the highlight appearance."),
		Editor(typeof(C1.Win.C1ChartBase.FlagEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		[XmlAttribute]
		public DataAppearanceEnum Appearance
		{
			get { return _app; }
			set 
			{
				if (_app != value)
				{
					_app = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Tests whether any bit of the flag is set, e.g. with the default set hasDA(SymbolShape)
		/// is false, so the series' own shape is kept.
		/// </summary>
		private bool hasDA(DataAppearanceEnum flag)
		{
			return ((_app & flag) > 0);
		}

		/// <summary>
		/// Gets or sets the highlight symbol style.
		/// </summary>
		[
		C1Description("Gets or sets the highlight symbol style."),
		]
		public ChartSymbolStyle SymbolStyle
		{
			get
			{
				return _ss;
			}
			set
			{
				_ss = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool ShouldSerializeSymbolStyle()
		{
			// Returns true when any of these five properties differs from the constructor
			// defaults; other properties are not compared.
			if (_ss == null) return false;
			return (_ss.Color != DefaultColor
					||	!_ss.OutlineColor.IsEmpty
					||	_ss.OutlineWidth != 1
					||	_ss.Shape != SymbolShapeEnum.None
					||	_ss.Size != 10);
		}

		/// <summary>
		/// Gets or sets the highlight line style.
		/// </summary>
		[
		C1Description("Gets or sets the highlight line style."),
		]
		public ChartLineStyle LineStyle
		{
			get
			{
				return _ls;
			}
			set
			{
				_ls = value;
				_ls.m_limitedProps = false;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool ShouldSerializeLineStyle()
		{
			if(_ls == null) return false;
			// Returns true when the colour, pattern, thickness, miter limit or join differs from
			// the defaults (LightCoral, None, 2, 10, Miter).
			return (_ls.Color != DefaultColor 
							||	_ls.Pattern != LinePatternEnum.None 
							|| _ls.Thickness != 2 
							|| _ls.MiterLimit != 10.0F 
							|| _ls.LineJoin != System.Drawing.Drawing2D.LineJoin.Miter);
		}

		/// <summary>
		/// Gets or sets the highlight fill style.
		/// </summary>
		[
		C1Description("Gets or sets the highlight fill style."),
		]
		public FillStyle FillStyle
		{
			get
			{
				return _fs;
			}
			set
			{
				_fs = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool ShouldSerializeFillStyle()
		{
			if(_fs == null) return false;

			// Returns true when any listed fill property differs from its default, e.g. an Alpha
			// of 128 alone makes it true.
			return (_fs.Alpha != 255 
						  || _fs.Color1 != DefaultColor 
						  || _fs.Color2 != Color.White 
						  || _fs.FillType != FillTypeEnum.Solid
						  || _fs.GradientStyle != GradientStyleEnum.Horizontal
						  || _fs.HatchStyle != HatchStyleEnum.Horizontal);
		}

		/// <summary>
		/// Gets or sets the index of highlighted data series.
		/// </summary>
		[
		DefaultValue(-1),
		C1Description("Gets or sets the index of highlighted data series."),
		]
		[XmlAttribute]
		public int SeriesIndex
		{
			get 
			{ 
				return _si; 
			}
			set 
			{ 
				if (_si != value)
				{
					_si = value;
					// UpdatePointStyle raises HighlightChanged and marks the chart dirty, and
					// NotifyChanges(false) then invalidates it without rebuilding the style again.
					UpdatePointStyle(_si, _pi);
					NotifyChanges(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the index of highlighted data point.
		/// </summary>
		[
		DefaultValue(-1),
		C1Description("Gets or sets the index of highlighted data point."),
		]
		[XmlAttribute]
		public int PointIndex
		{
			get 
			{ 
				return _pi; 
			}
			set 
			{ 
				if (_pi != value)
				{
					_pi = value;
					// Passes the current _si with the new point index, because UpdatePointStyle
					// rewrites both indices and their _aps copies.
					UpdatePointStyle(_si, _pi);
					NotifyChanges(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the plot element which will be used in highlighting.
		/// </summary>
		[
		DefaultValue(PlotElementEnum.Points),
		C1Description("Gets or sets the plot element which will be used in highlighting."),
		]
		[XmlAttribute]
		public PlotElementEnum PlotElement
		{
			get 
			{ 
				return _elem; 
			}
			set 
			{ 
				if (_elem != value)
				{
					_elem = value;
					// While highlighting is disabled nothing is hit-tested, so a change of element
					// needs no repaint.
					if (_act != HighlightActivationEnum.Disabled)
						NotifyChanges(false);
				}
			}
		}

		internal PointStyle PointStyleActive
		{
			get { return _aps; }
		}

		/// <summary>
		/// Runs when the chart raises NotifyReset and detaches all three handlers; _chart is kept,
		/// so a later Activation change can attach handlers again.
		/// </summary>
		private void NotifyReset(object sender, EventArgs e)
		{
			if (_chart != null)
			{
				_chart.NotifyReset -= new EventHandler(NotifyReset);
				if(!_chart.IsDesign)
				{
					_chart.MouseMove -= new MouseEventHandler(MouseMove);
					_chart.Click -= new EventHandler(Click);
				}
			}
		}

		// internal methods and properties:
		internal ChartData ChartData
		{
			set 
			{
				// keep links to chart, chartdata and chartgroup objects
				_cd = value;
				// Reads _group from the passed data, so the value and its group must not be null.
				_cg = _cd._group;
				// NotifyReset is moved only when the chart actually changes, which keeps the
				// handler from being attached twice to the same chart.
				if (_chart != _cg._chart)
				{
					if (_chart != null)
						_chart.NotifyReset -= new EventHandler(NotifyReset);

					_chart = _cg._chart;
					if(_chart != null)
						_chart.NotifyReset += new EventHandler(NotifyReset);
				}

				// Rebuilds the active style from the newly linked group's series.
				UpdatePointStyle();
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerialize()
		{
			// True when any public setting differs from its default; the comparisons mirror the
			// DefaultValue attributes and the constructor.
			return (Activation != HighlightActivationEnum.Disabled 
					 || Appearance != (DataAppearanceEnum.SymbolSize | 
												   DataAppearanceEnum.SymbolColor | 
												   DataAppearanceEnum.LineColor | 
												   DataAppearanceEnum.LineThickness |
						                           DataAppearanceEnum.FillColor1 | 
						                           DataAppearanceEnum.Offset)
					 || ShouldSerializeFillStyle()
					 || ShouldSerializeLineStyle()
					 || PlotElement != PlotElementEnum.Points
					 || SeriesIndex != -1 
					 || PointIndex != -1
					 || ShouldSerializeSymbolStyle());
		}

		internal bool Enabled
		{
			get { return (_act != HighlightActivationEnum.Disabled); }
		}

		private void UpdatePointStyle()
		{
			// Reads the index from _aps rather than _si, so after DoProcessing sets
			// _aps.SeriesIndex to -1 the rebuild is skipped.
			int i = _aps.SeriesIndex;

			// With no group, or an index out of range, _aps keeps its previous values.
			if (_cg != null && i >= 0 && i < _cg.ChartData.SeriesList.Count)
			{
				ChartDataSeries cs = _cg.ChartData[i];

				// symbol
				_aps.SymbolStyle.Color = hasDA(DataAppearanceEnum.SymbolColor) ? _ss.Color : cs.SymbolStyle.Color;
				_aps.SymbolStyle.Shape = hasDA(DataAppearanceEnum.SymbolShape) ? _ss.Shape : cs.SymbolStyle.Shape;
				_aps.SymbolStyle.Size = hasDA(DataAppearanceEnum.SymbolSize) ? _ss.Size : cs.SymbolStyle.Size;
				_aps.SymbolStyle.OutlineColor = hasDA(DataAppearanceEnum.SymbolOutlineColor) ? _ss.OutlineColor : cs.SymbolStyle.OutlineColor;

				// line
				_aps.LineStyle.Color = hasDA(DataAppearanceEnum.LineColor) ? _ls.Color : cs.LineStyle.Color;
				_aps.LineStyle.Pattern = hasDA(DataAppearanceEnum.LinePattern) ? _ls.Pattern : cs.LineStyle.Pattern;
				_aps.LineStyle.Thickness = hasDA(DataAppearanceEnum.LineThickness) ? _ls.Thickness : cs.LineStyle.Thickness;
				_aps.LineStyle.MiterLimit = hasDA(DataAppearanceEnum.LineMiterLimit) ? _ls.MiterLimit : cs.LineStyle.MiterLimit;
				_aps.LineStyle.LineJoin = hasDA(DataAppearanceEnum.LineLineJoin) ? _ls.LineJoin : cs.LineStyle.LineJoin;

				// fill
				_aps.FillStyle.Alpha = hasDA(DataAppearanceEnum.FillAlpha) ? _fs.Alpha : cs.FillStyle.Alpha;
				_aps.FillStyle.Color1 = hasDA(DataAppearanceEnum.FillColor1) ? _fs.Color1 : cs.FillStyle.Color1;
				_aps.FillStyle.Color2 = hasDA(DataAppearanceEnum.FillColor2) ? _fs.Color2 : cs.FillStyle.Color2;
				_aps.FillStyle.FillType = hasDA(DataAppearanceEnum.FillType) ? _fs.FillType : cs.FillStyle.FillType;
				_aps.FillStyle.GradientStyle = hasDA(DataAppearanceEnum.FillGradientStyle) ? _fs.GradientStyle : cs.FillStyle.GradientStyle;
				_aps.FillStyle.HatchStyle = hasDA(DataAppearanceEnum.FillHatchStyle) ? _fs.HatchStyle : cs.FillStyle.HatchStyle;
				_aps.FillStyle.Image = hasDA(DataAppearanceEnum.FillImage) ? _fs.Image : cs.FillStyle.Image;

				// With the Offset flag, a series offset of 5 becomes 15 for the highlighted item.
				_aps.Offset = hasDA(DataAppearanceEnum.Offset) ? cs.Offset + 10 : cs.Offset;
			}
		}

		private void UpdatePointStyle(int si, int pi)
		{
			// The indices are stored before the group check, so they are kept even when no group
			// is linked yet.
			_aps.SeriesIndex = _si = si;
			_aps.PointIndex = _pi = pi;

			if (_cg == null) return;

			UpdatePointStyle();

			// Assumes a linked group implies a linked chart; the event is raised between
			// StartBatchUpdate and EndBatchUpdate, after the style rebuild, so handlers see the
			// new style.
			_chart.StartBatchUpdate();
			// firing HighlightChanged event
			HighlightChangedEventArgs e = new HighlightChangedEventArgs(_cg, _si, _pi);
			_chart.OnHighlightChanged(this, e);
			_chart.Dirty = true;
			_chart.EndBatchUpdate();
		}

		private void DoProcessing(int x, int y)
		{
			// The result starts at -1 and -1, so any branch that finds nothing ends up clearing
			// the highlight.
			int si = -1;
			int pi = -1;

			// In Series mode over the legend, the first series whose legend rectangle contains the
			// pointer is chosen and pi stays -1.
			if (PlotElement == PlotElementEnum.Series && _chart.ChartRegionFromCoord(x, y) == ChartRegionEnum.Legend)
			{
				for (int i = 0; i < _cg.ChartData.SeriesList.Count; i++)
				{
					if (_chart.Legend.RectFromSeries(_cg.DrawingOrder, i).Contains(x, y))
					{
						si = i;
						break;
					}
				}
			}
			else if (Test(x, y, ref si, ref pi))
			{
				// The later block at the end sees equal indices after this call and skips, so this
				// path marks the chart dirty without calling Invalidate.
				if (_si != si || _pi != pi)
				{
					// handling special case for pie charts
					pieCache plotCache = _cg.m_plotCache as pieCache;
					if (plotCache != null && _si != -1 && _pi != -1)
					{
						// The old slice is kept unless the pointer is strictly closer to the new
						// one, e.g. distOld 0 and distNew 3 returns without a change.
						int distOld = plotCache.GetDistance(_si, _pi, x, y, true);
						int distNew = plotCache.GetDistance(si, pi, x, y, true);
						if (distOld <= distNew)
							return;
					}
					UpdatePointStyle(si, pi);
				}
			}
			else
			{
				// handling special case for pie charts
				pieCache plotCache = _cg.m_plotCache as pieCache;
				// A pie pointer still inside the highlighted slice (distance 0) keeps the
				// highlight even though the hit-test failed.
				if (plotCache != null && _si != -1 && _pi != -1)
				{
					if (plotCache.GetDistance(_si, _pi, x, y, true) == 0)
						return;
				}

				// Clearing only the _aps index makes any later UpdatePointStyle() skip the rebuild
				// until new indices are stored.
				_aps.SeriesIndex = -1;
				si = -1;
				pi = -1;
			}

			// The highlight is changed and the chart repainted only when the target differs, so
			// moving within the same point does nothing.
			if (_si != si || _pi != pi)
			{
				UpdatePointStyle(si, pi);
				NotifyChanges(false);
			}
		}

		/// <summary>
		/// Notifies container about the property changes.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			// Public form of the notification, which rebuilds the active style and then repaints.
			NotifyChanges(true);
		}

		private void NotifyChanges(bool updatePointStyle)
		{
			// With no linked chart nothing happens, not even the style rebuild.
			if (_chart != null)
			{
				if (updatePointStyle)
					UpdatePointStyle();
				_chart.Dirty = true;
				_chart.Invalidate();
			}
		}
		private void Click(object sender, EventArgs e)
		{
			if (_act != HighlightActivationEnum.Click) return;

			// Click carries no coordinates, so the current cursor position is read and converted
			// to chart client coordinates.
			Point p = _chart.PointToClient(Control.MousePosition);
			DoProcessing(p.X, p.Y);
		}

		private void MouseMove(object sender, MouseEventArgs e)
		{
			if (_act != HighlightActivationEnum.MouseOver) return;

			DoProcessing(e.X, e.Y);
		}

		// Testing element depending on PlotElement property
		bool Test(int x, int y, ref int si, ref int pi)
		{
			// Series mode uses the whole-series test only for line and area charts; other chart
			// types fall through to the point test.
			if (PlotElement == PlotElementEnum.Series)
			{
				if (isLineChart || isAreaChart)
					return TestHLSeries(x, y, ref si);
			}
			return TestHL(x, y, ref si, ref pi);
		}

		bool TestHLSeries(int x, int y, ref int si)
		{
			// While a series is highlighted on a non-area chart, hits near its symbols or line
			// keep it; with size 10 the symbol radius is (10+2)/2 = 6, so distances up to 5 match.
			if (_cg != null && _si > -1 && !isAreaChart)
			{
				// hack for highlighted data symbols - the same as for ShowDataLabels - marker Y
				int dist = Int32.MaxValue;
				int seriesIndex = -1;
				int pointIndex = -1;
				if (_cg.CoordToDataIndex(x, y, CoordinateFocusEnum.XandYCoord, ref seriesIndex, ref pointIndex, ref dist))
				{
					if (seriesIndex == _si && _aps.SymbolStyle.Shape != SymbolShapeEnum.None && ((_aps.SymbolStyle.Size + 2) / 2) > dist)
					{
						si = _si;
						return true;
					}
				}
				
				// hack for highlighted series, but like for ShowDataLabels - marker X
				if (_cg.CoordToSeriesIndex(x, y, PlotElementEnum.Series, ref seriesIndex, ref dist))
				{
					if (seriesIndex == _si && ((_aps.LineStyle.Thickness + 2) / 2) > dist)
					{
						si = _si;
						return true;
					}
				}
			}
			// With no sticky match, the general series hit-test decides.
			return Utils.TestSeries(_cg, x, y, ref si);
		}

		bool TestHL(int x, int y, ref int si, ref int pi)
		{
			// The sticky symbol test runs only when a series is highlighted and the point index is
			// above zero.
			if (_cg != null && _si > -1 && _pi > 0)
			{
				// hack for highlighted data symbols - the same as for ShowDataLabels - marker Y
				int dist = Int32.MaxValue;
				int seriesIndex = -1;
				int pointIndex = -1;
				if (_cg.CoordToDataIndex(x, y, CoordinateFocusEnum.XandYCoord, ref seriesIndex, ref pointIndex, ref dist))
				{
					if (seriesIndex == _si && pointIndex == _pi && _aps.SymbolStyle.Shape != SymbolShapeEnum.None && ((_aps.SymbolStyle.Size + 2) / 2) > dist)
					{
						si = _si;
						pi = _pi;
						return true;
					}
				}
			}

			// With no sticky match, the general point hit-test decides.
			return Utils.Test(_cg, x, y, ref si, ref pi);
		}

		bool isLineChart
		{
			// XY, polar and radar charts count as line charts here; a linked group is required.
			get { return (_cg.ChartType == Chart2DTypeEnum.XYPlot || _cg.ChartType == Chart2DTypeEnum.Polar || _cg.ChartType == Chart2DTypeEnum.Radar); }
		}

		bool isAreaChart
		{
			get 
			{ 
				// Besides plain area charts, 3D XY plots with a polygon cache and histograms with
				// area or polygon caches count as area charts, and the plot cache is cast to
				// xyCache in those cases.
				bool isArea = _cg.ChartType == Chart2DTypeEnum.Area;
				if (!isArea)
					isArea = (_cg.ChartType == Chart2DTypeEnum.XYPlot && _cg.Is3DPlot && _cg.m_plotCache != null && ((xyCache)_cg.m_plotCache).polyList != null);
				if (!isArea)
					isArea = (_cg.ChartType == Chart2DTypeEnum.Histogram && _cg.m_plotCache != null && (((xyCache)_cg.m_plotCache).areaPointsList != null || ((xyCache)_cg.m_plotCache).polyList != null));
				return isArea;
			}
		}
	}
	#endregion

	#region class Border and Rounding
	/// This class gets the basic chart border information

	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class Border
	{
		private baseChartStyle m_style;
		private Rounding m_rounding;

		#region class implementation

		internal Border(baseChartStyle style)
		{
			m_style = style;
			// The rounding wrapper is made over the same style, so corner radii live in that
			// style's border.
			m_rounding = new Rounding(m_style);
		}
		/// <summary>
		/// Gets or sets the border style
		/// </summary>
		[
		C1Description("Gets or sets the border style"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public BorderStyleEnum BorderStyle
		{
		
			get
			{
				// The cast between the two BorderStyleEnum types keeps the numeric value, so their
				// members must have matching values.
				return (BorderStyleEnum)m_style.Border.BorderStyle;
			}
			set
			{
				m_style.Border.BorderStyle = (C1.Win.C1ChartBase.BorderStyleEnum)value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool ShouldSerializeBorderStyle() 
		{ 
			// Whether the border style is serialized, and how it is reset below, are decided by
			// the shared style.
			return m_style._BorderSpecialized();
		}
		
		[Browsable(false)]
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void ResetBorderStyle()
		{
			m_style._BorderReset();
		}

		/// <summary>
		/// Gets or sets the border color
		/// </summary>
		[
		C1Description("Gets or sets the border color"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Color Color
		{
			get
			{
				return m_style.Border.Color;
			}
			set
			{
				m_style.Border.Color = value;
			}
		}

		public bool ShouldSerializeColor()
		{
			// The colour is serialized only when it is not Transparent.
			return !m_style.Border.Color.Equals(Color.Transparent);
		}

		
		/// <summary>
		/// Gets or sets the border thickness
		/// </summary>
		[
		DefaultValue(1),
		C1Description("Gets or sets the border thickness"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public int Thickness
		{
			get
			{
				return m_style.Border.Thickness;
			}
			set
			{
				m_style.Border.Thickness = value;
			}
		}

		/// <summary>
		/// Gets the border rounding.
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		C1Description("Gets the border rounding.")
		]
		public Rounding Rounding
		{
			get
			{
				return m_rounding;
			}
		}

		// for internal implementation
		internal int _roundingMax
		{
			get
			{
				return m_style.Border._roundingMax;
			}
			set
			{
				m_style.Border._roundingMax = value;
			}
		}

		// for internal implementation
		internal int _thicknessMax
		{
			get
			{
				return m_style.Border._thicknessMax;
			}
			set
			{
				m_style.Border._thicknessMax = value;
			}
		}

		#endregion
	}

	/// <summary>
	/// Each corner radius is read and written directly on the shared style's border, and All sets
	/// the radius for every corner.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class Rounding
	{
		private baseChartStyle m_style;

		#region class implementation

		internal Rounding(baseChartStyle style)
		{
			m_style = style;
		}

		/// <summary>
		/// Gets or sets the radius of rounding for all corners of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.All),
		C1Description("Gets or sets the radius of rounding for all corners of rectangle.")]
		public int All
		{
			get
			{
				return m_style.Border.RadAll;
			}
			set
			{
				m_style.Border.RadAll = value;
			}
		}

		/// <summary>
		/// Gets or sets the radius of rounding for left top corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.All),
		C1Description("Gets or sets the radius of rounding for left top corner of rectangle.")]
		public int LeftTop
		{
			get
			{
				return m_style.Border.RadLeftTop;
			}
			set
			{
				m_style.Border.RadLeftTop = value;
			}
		}

		/// <summary>
		/// Gets or sets the radius of rounding for left bottom corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.All),
		C1Description("Gets or sets the radius of rounding for left bottom corner of rectangle.")]
		public int LeftBottom
		{
			get
			{
				return m_style.Border.RadLeftBottom;
			}
			set
			{
				m_style.Border.RadLeftBottom = value;
			}
		}

		/// <summary>
		/// Gets or sets the radius of rounding for right top corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.All),
		C1Description("Gets or sets the radius of rounding for right top corner of rectangle.")]
		public int RightTop
		{
			get
			{
				return m_style.Border.RadRightTop;
			}
			set
			{
				m_style.Border.RadRightTop = value;
			}
		}

		/// <summary>
		/// Gets or sets the radius of rounding for right bottom corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.All),
		C1Description("Gets or sets the radius of rounding for right bottom corner of rectangle.")]
		public int RightBottom
		{
			get
			{
				return m_style.Border.RadRightBottom;
			}
			set
			{
				m_style.Border.RadRightBottom = value;
			}
		}

		public override string ToString()
		{
			// Lists the corners clockwise from the top left, e.g. "4,4,0,0" for rounded top
			// corners only.
			return string.Format("{0},{1},{2},{3}", LeftTop, RightTop, RightBottom, LeftBottom);
		}

		#endregion
	}
	#endregion
}
