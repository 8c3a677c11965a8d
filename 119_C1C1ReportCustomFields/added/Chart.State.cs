// The chart field's state, written from what 119's Chart files read: its chart type and options, the data it draws
// (DataX and the ';'-separated DataY expressions over the records of the section it is in, summed per X value), the
// chart control (loaded by DynLoader) and the cached design-time image.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace C1.C1Report.CustomFields
{
	/// <summary>Type of chart drawn by a <see cref="Chart"/> field.</summary>
	public enum ChartTypeEnum { Column, Bar, Area, Line, Scatter, Step, Pie, Radar, Polar, Histogram }

	/// <summary>Where data labels go (None hides them; the other names are the chart's own).</summary>
	public enum LabelCompassEnum { None, Auto, East, North, NorthEast, SouthEast, South, SouthWest, West, NorthWest, Radial, RadialText, Orthogonal }

	/// <summary>When the legend is shown.</summary>
	public enum ShowLegendEnum { Automatic, Always, Never }

	/// <summary>Format of the chart image (Auto keeps the chart's metafile).</summary>
	public enum ImageTypeEnum { Auto, Bmp, Gif, Jpeg, Png }

	/// <summary>Shading of 3D charts (names of the chart's ShadingEnum).</summary>
	public enum ShadingEnum { NoShading, ColorLight, ColorDark }

	/// <summary>How labels are arranged automatically (names of the chart's enumeration).</summary>
	public enum AutoLabelArrangementMethodEnum { Decimation, FindingOptimum }

	/// <summary>Options of the automatic label arrangement.</summary>
	[Flags]
	public enum AutoLabelArrangementOptions { Default = 0, StraightToReal = 1 }

	/// <summary>Histogram display (names of the chart's DisplayTypeEnum).</summary>
	public enum DisplayTypeEnum { Histogram, FrequencyGraph, SteppedFrequencyGraph }

	/// <summary>How histogram intervals are made (names of the chart's IntervalMethodEnum).</summary>
	public enum IntervalMethodEnum { Automatic, SemiAutomatic, XDataBoundaries }

	/// <summary>Line pattern (names of the chart's LinePatternEnum).</summary>
	public enum LinePatternEnum { Solid, Dash, Dot, DashDot, DashDotDot, None }

	/// <summary>Fill type (names of the chart's FillTypeEnum).</summary>
	public enum FillTypeEnum { SolidColor, Gradient, Hatch, Texture, Solid }

	/// <summary>Gradient style (names of the chart's GradientStyleEnum).</summary>
	public enum GradientStyleEnum { None, Horizontal, Vertical, Diagonal, DiagonalBack, Radial, FromCenter, VerticalCenter, HorizontalCenter, DiagonalCenter, DiagonalBackCenter }

	/// <summary>Hatch style (names of the chart's HatchStyleEnum).</summary>
	public enum HatchStyleEnum { None = -1, Horizontal = 0, Vertical = 1, ForwardDiagonal = 2, BackwardDiagonal = 3, Cross = 4, DiagonalCross = 5 }

	/// <summary>Radar options.</summary>
	public class RadarOptions
	{
		public bool Degrees { get; set; } = true;
		public double Start { get; set; }
		public bool FlatGridLines { get; set; }
		public bool Filled { get; set; }
	}

	/// <summary>Polar options.</summary>
	public class PolarOptions
	{
		public bool Degrees { get; set; } = true;
		public double Start { get; set; }
		public bool PiRatioAnnotations { get; set; }
	}

	/// <summary>Line style of the histogram's normal curve.</summary>
	public class LineStyleOptions
	{
		public LinePatternEnum Pattern { get; set; }
		public Color Color { get; set; }
		public int Thickness { get; set; } = 1;
		public float MiterLimit { get; set; } = 10f;
		public LineJoin LineJoin { get; set; } = LineJoin.Miter;
	}

	/// <summary>Fill style of the histogram's normal curve.</summary>
	public class FillStyleOptions
	{
		public FillTypeEnum FillType { get; set; }
		public GradientStyleEnum GradientStyle { get; set; }
		public HatchStyleEnum HatchStyle { get; set; } = HatchStyleEnum.None;
		public byte Alpha { get; set; } = 255;
		public Color Color1 { get; set; }
		public Color Color2 { get; set; }
		public Color OutlineColor { get; set; }
		public int OutlineThickness { get; set; }
		public Image Image { get; set; }
	}

	/// <summary>Display of the histogram's normal curve.</summary>
	public class NormalDisplayOptions
	{
		public bool ForegroundDisplay { get; set; }
		public bool UseAntiAlias { get; set; }
		public bool Visible { get; set; }
		public LineStyleOptions LineStyle { get; } = new LineStyleOptions();
		public FillStyleOptions FillStyle { get; } = new FillStyleOptions();
	}

	/// <summary>Histogram options.</summary>
	public class HistogramOptions
	{
		public bool Normalized { get; set; }
		public double NormalizationInterval { get; set; } = 1;
		public NormalDisplayOptions NormalDisplay { get; } = new NormalDisplayOptions();
		public DisplayTypeEnum DisplayType { get; set; }
		public IntervalMethodEnum IntervalCreationMethod { get; set; }
		public int IntervalNumber { get; set; } = 10;
		public double IntervalStart { get; set; }
		public double IntervalWidth { get; set; } = 1;
	}

	public partial class Chart
	{
		dynamic _chart;
		Image _image;
		Color[] _palette;
		ChartTypeEnum _chartType = ChartTypeEnum.Column;
		ShowLegendEnum _showLegend = ShowLegendEnum.Automatic;
		ImageTypeEnum _imageType = ImageTypeEnum.Auto;
		string _formatX, _formatY;
		readonly RadarOptions _radar = new RadarOptions();
		readonly PolarOptions _polar = new PolarOptions();
		readonly HistogramOptions _histogram = new HistogramOptions();

		/// <summary>Creates a chart field.</summary>
		public Chart()
		{
			BackColor = Color.White;
		}

		/// <summary>Gets or sets the expression of the X values (categories).</summary>
		public string DataX { get; set; }
		/// <summary>Gets or sets the expressions of the series' values, separated by ';'.</summary>
		public string DataY { get; set; }
		/// <summary>Gets or sets the type of chart.</summary>
		public ChartTypeEnum ChartType { get { return _chartType; } set { _chartType = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets when the legend shows.</summary>
		public ShowLegendEnum ShowLegend { get { return _showLegend; } set { _showLegend = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the format of the image the chart renders into.</summary>
		public ImageTypeEnum ImageType { get { return _imageType; } set { _imageType = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the format of the X axis labels.</summary>
		public string FormatX { get { return _formatX; } set { _formatX = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the format of the Y axis labels (of the percentages of pies).</summary>
		public string FormatY { get { return _formatY; } set { _formatY = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the series colours as names separated by ';' (empty: shades of <see cref="DataColor"/>).</summary>
		public string Palette { get; set; }
		/// <summary>Gets or sets the base colour of the series.</summary>
		public Color DataColor { get; set; } = Color.SteelBlue;
		/// <summary>Gets or sets where data labels show.</summary>
		public LabelCompassEnum LabelCompass { get; set; }
		/// <summary>Gets or sets the distance of data labels from their points (pixels).</summary>
		public int LabelOffset { get; set; }
		/// <summary>Gets or sets whether labels are connected to their points.</summary>
		public bool LabelConnected { get; set; }
		/// <summary>Gets or sets the automatic label arrangement method.</summary>
		public AutoLabelArrangementMethodEnum LabelAutoArrangeMethod { get; set; }
		/// <summary>Gets or sets the automatic label arrangement options.</summary>
		public AutoLabelArrangementOptions LabelAutoArrangeOptions { get; set; }
		/// <summary>Gets or sets the offset of series (pie slices) from the centre.</summary>
		public int SeriesOffset { get; set; }
		/// <summary>Gets or sets whether series are outlined.</summary>
		public bool ShowOutline { get; set; } = true;
		/// <summary>Gets or sets the colour of the outlines.</summary>
		public Color OutlineColor { get; set; } = Color.Black;
		/// <summary>Gets or sets whether the chart is drawn in 3D.</summary>
		public bool Use3D { get; set; }
		/// <summary>Gets or sets the 3D shading.</summary>
		public ShadingEnum View3dShading { get; set; } = ShadingEnum.ColorDark;
		/// <summary>Gets or sets the 3D depth.</summary>
		public int View3dDepth { get; set; } = 10;
		/// <summary>Gets or sets the 3D elevation.</summary>
		public int View3dElevation { get; set; } = 20;
		/// <summary>Gets or sets the 3D rotation.</summary>
		public int View3dRotation { get; set; } = 20;
		/// <summary>Gets or sets whether the plot area is boxed.</summary>
		public bool Boxed { get; set; }
		/// <summary>Gets or sets whether major grid lines show on the Y axis.</summary>
		public bool GridLines { get; set; } = true;
		/// <summary>Gets or sets the smallest X shown (-1: automatic).</summary>
		public double XMin { get; set; } = -1;
		/// <summary>Gets or sets the largest X shown (-1: automatic).</summary>
		public double XMax { get; set; } = -1;
		/// <summary>Gets or sets the smallest Y shown (-1: automatic).</summary>
		public double YMin { get; set; } = -1;
		/// <summary>Gets or sets the largest Y shown (-1: automatic).</summary>
		public double YMax { get; set; } = -1;
		/// <summary>Gets or sets the angle the first pie slice starts at.</summary>
		public int PieStartAngle { get; set; }
		/// <summary>Gets or sets whether pie slices go clockwise.</summary>
		public bool PieClockwise { get; set; } = true;
		/// <summary>Gets or sets the inner radius of doughnut pies (percent).</summary>
		public int PieInnerRadius { get; set; }
		/// <summary>Gets or sets whether pie labels show percentages.</summary>
		public bool ShowPercentages { get; set; }
		/// <summary>Gets or sets whether pie slices carry radial labels.</summary>
		public bool RadialLabels { get; set; }
		/// <summary>Gets the radar options.</summary>
		public RadarOptions Radar { get { return _radar; } }
		/// <summary>Gets the polar options.</summary>
		public PolarOptions Polar { get { return _polar; } }
		/// <summary>Gets the histogram options.</summary>
		public HistogramOptions Histogram { get { return _histogram; } }

		/// <summary>
		/// The table the chart draws: column 0 the X values, one column per DataY expression, each X value once with
		/// the sum of its records' Y values, from the records of the section being rendered. At design time (when
		/// there are no records) a small sample table stands for the data.
		/// </summary>
		DataTable GetChartData(bool designTime)
		{
			if (_chart == null)
				_chart = DynLoader.CreateC1Chart();
			string[] ys = string.IsNullOrEmpty(DataY) ? new string[0] : DataY.Split(';');
			DataTable dt = new DataTable();
			if (designTime || string.IsNullOrEmpty(DataX) || ys.Length == 0)
			{
				if (!designTime) return null;
				dt.Columns.Add("X", typeof(string));
				dt.Columns.Add("Y", typeof(double));
				dt.Rows.Add("A", 3.0);
				dt.Rows.Add("B", 5.0);
				dt.Rows.Add("C", 4.0);
				return dt;
			}
			string[] exprs = new string[ys.Length + 1];
			exprs[0] = DataX;
			Array.Copy(ys, 0, exprs, 1, ys.Length);
			List<object[]> values = ParentReport.EvaluateInScope(exprs);
			Type xType = typeof(string);
			foreach (object[] v in values)
				if (v[0] != null) { xType = v[0].GetType(); break; }
			if (xType != typeof(string) && xType != typeof(DateTime) && !IsNumericType(xType))
				xType = typeof(string);
			dt.Columns.Add("[" + DataX + "]", xType);
			foreach (string y in ys)
				dt.Columns.Add("[" + y.Trim() + "]", typeof(double));
			Dictionary<object, DataRow> byX = new Dictionary<object, DataRow>();
			foreach (object[] v in values)
			{
				object x = v[0] ?? string.Empty;
				if (xType == typeof(string)) x = Convert.ToString(x, CultureInfo.CurrentCulture);
				DataRow row;
				if (!byX.TryGetValue(x, out row))
				{
					row = dt.NewRow();
					row[0] = x;
					for (int i = 1; i < dt.Columns.Count; i++) row[i] = 0.0;
					dt.Rows.Add(row);
					byX.Add(x, row);
				}
				for (int i = 1; i < v.Length; i++)
					if (v[i] != null)
						row[i] = (double)row[i] + Convert.ToDouble(v[i], CultureInfo.InvariantCulture);
			}
			return dt;
		}

		static bool IsNumericType(Type t)
		{
			return t == typeof(double) || t == typeof(float) || t == typeof(decimal) || t == typeof(int) || t == typeof(long)
				|| t == typeof(short) || t == typeof(byte) || t == typeof(uint) || t == typeof(ulong) || t == typeof(ushort) || t == typeof(sbyte);
		}

		// a cell's value as a number; empty cells are the chart's hole value
		double GetDouble(object value, dynamic chartData)
		{
			if (value == null || value == DBNull.Value)
				return (double)chartData.Hole;
			return Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}

		static void ApplyChartHistogramOptions(Chart chart, dynamic series)
		{
			chart.ApplyChartHistogramOptions(series);
		}
	}
}
