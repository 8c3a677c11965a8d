// Enumerations the files use and no file holds; members are the ones the code names. The chart's alignment, gradient
// and hatch enums are compiled here from added/Util/Styles/Enums.cs, and its compass, symbol shape, legend orientation,
// print scale and label arrangement enums from added/Win/C1ChartBase/Enums.cs (EnumCopy, 176_C1/EnumCopies.targets);
// its FormatEnum and LinePatternEnum, which the 3D chart also has, are in added/Win/C1Chart/ChartFormatEnums.cs.
using System;

namespace C1.Win.C1Chart
{
	public enum RotationEnum
	{
		Rotate0,
		Rotate90,
		Rotate180,
		Rotate270
	}

	public enum ActionEnum
	{
		None,
		Rotate,
		Translate,
		Scale,
		Zoom
	}

	public enum AlarmZoneShapeEnum
	{
		Polygon,
		Rectangle,
		Ellipse
	}

	public enum AnnotationMethodEnum
	{
		Values,
		ValueLabels,
		Mixed
	}

	public enum AttachMethodEnum
	{
		DataIndex,
		Coordinate,
		DataCoordinate,
		DataIndexY
	}

	[Flags]
	public enum AxisFlagEnum
	{
		X = 1,
		Y = 2,
		Y2 = 4,
		AxesXY = 3
	}

	public enum AxisIdEnum
	{
		X,
		Y,
		Y2
	}

	public enum AxisLabelsSourceEnum
	{
		None,
		XValues,
		SeriesLabels,
		Auto
	}

	[Flags]
	public enum AxisScrollBarButtonFlags
	{
		ScaleButton = 1,
		ScrollButtons = 2,
		ScaleAndScrollButtons = 3
	}

	public enum AxisScrollBarPosition
	{
		None,
		Down,
		Up,
		ScrollerDown,
		ScrollerUp,
		Min,
		Max,
		Scroller,
		Scale
	}

	public enum BarAppearanceEnum
	{
		Default,
		Cylinder,
		Cone,
		Pyramid,
		Normal,
		Rectangle
	}

	public enum BubbleMethodEnum
	{
		Diameter,
		Area
	}

	public enum Chart2DLayoutEnum
	{
		ArrayLayout
	}

	public enum Chart2DTypeEnum
	{
		XYPlot,
		Line,
		Bar,
		Area,
		Pie,
		Polar,
		Radar,
		Bubble,
		HiLo,
		HiLoOpenClose,
		Candle,
		Gantt,
		Step,
		Histogram
	}

	public enum ChartRegionEnum
	{
		Nowhere,
		Chart,
		Header,
		Footer,
		Legend,
		ChartArea,
		PlotArea,
		XAxis,
		YAxis,
		Y2Axis,
		ChartLabel
	}

	public enum CoordinateFocusEnum
	{
		XCoord,
		YCoord,
		XandYCoord
	}

	[Flags]
	public enum DataAppearanceEnum
	{
		SymbolSize = 1,
		SymbolColor = 2,
		LineColor = 4,
		LineThickness = 8,
		FillColor1 = 16,
		Offset = 32,
		SymbolShape = 64,
		SymbolOutlineColor = 128,
		LinePattern = 256,
		LineMiterLimit = 512,
		LineLineJoin = 1024,
		FillAlpha = 2048,
		FillColor2 = 4096,
		FillType = 8192,
		FillGradientStyle = 16384,
		FillHatchStyle = 32768,
		FillImage = 65536
	}

	public enum DataArrayEnum
	{
		Y,
		Y1,
		Y2,
		Y3
	}

	public enum DisplayTypeEnum
	{
		Histogram,
		FrequencyGraph,
		SteppedFrequencyGraph
	}

	public enum FillTypeEnum
	{
		SolidColor,
		Gradient,
		Hatch,
		Texture,
		Solid
	}

	public enum FunctionCodeLanguageEnum
	{
		CSharp
	}

	public enum HighlightActivationEnum
	{
		Disabled,
		Click,
		MouseOver
	}

	public enum InteractionAppearance
	{
		Default,
		DarkenArea
	}

	public enum IntervalMethodEnum
	{
		Automatic,
		SemiAutomatic,
		XDataBoundaries
	}

	public enum LabelCompassEnum
	{
		Auto,
		East,
		Radial,
		RadialText,
		Orthogonal,
		North,
		NorthEast,
		SouthEast,
		South,
		SouthWest,
		West,
		NorthWest
	}

	public enum PlaneEnum
	{
		Horizontal,
		Vertical
	}

	public enum PlotElementEnum
	{
		Series,
		Point,
		Points,
		DataPoint
	}

	public enum PlotFilterMethodEnum
	{
		None,
		Default,
		Alternative
	}

	public enum PlotLinesMethodEnum
	{
		Lines,
		Splines
	}

	public enum PointStyleSelectionEnum
	{
		Index,
		Custom,
		DataMaxX,
		DataMinX,
		DataMaxY,
		DataMinY,
		SeriesMaxX,
		SeriesMinX,
		SeriesMaxY,
		SeriesMinY
	}

	public enum PolygonSourceEnum
	{
		Arrays,
		DataSeries
	}

	public enum ScrollBarAppearanceEnum
	{
		Normal,
		XP,
		Flat
	}

	[Flags]
	public enum ScrollKeyFlags
	{
		None = 0,
		ZoomAndScroll = 1
	}

	public enum SelectActionEnum
	{
		MouseOver,
		Click
	}

	public enum SeriesDisplayEnum
	{
		Show,
		Hide,
		Exclude,
		ExcludeHoles,
		Normal = Show
	}

	public enum ShadingEnum
	{
		NoShading,
		ColorLight,
		ColorDark
	}

	public enum TickLabelsEnum
	{
		None,
		NextToAxis,
		High,
		Low
	}

	public enum TickMarksEnum
	{
		None,
		Outside,
		Inside,
		Cross
	}

	public enum TrendLineTypeEnum
	{
		Polynom,
		Exponent,
		Logarithmic,
		Power,
		Fourier,
		Average,
		Maximum,
		Minimum,
		MovingAverage
	}

	public enum ValueLabelAppearanceEnum
	{
		Label,
		TriangleMarker,
		ArrowMarker,
		CustomMarker,
		None
	}

	public enum ColorGeneration
	{
		CopyCurrentToCustom = -2,
		Custom = -1,
		Standard = 0,
		Office = 1,
		GrayScale = 2,
		Apex = 3,
		Aspect = 4,
		Civic = 5,
		Concourse = 6,
		Equity = 7,
		Flow = 8,
		Foundry = 9,
		Median = 10,
		Metro = 11,
		Module = 12,
		Opulent = 13,
		Oriel = 14,
		Origin = 15,
		Paper = 16,
		Solstice = 17,
		Technic = 18,
		Trek = 19,
		Urban = 20,
		Verve = 21
	}

	public enum LightShapeEnum
	{
		None,
		Rectangle,
		Ellipse,
		Edge
	}

	public enum LightGradientEnum
	{
		Triangle,
		SigmeBell
	}

	public enum FitTypeEnum
	{
		Line,
		Spline,
		Beziers,
		None
	}

	// Region codes of the chart elements (baseChartRect.m_regionCode), numbered as ChartRegionEnum.
	internal enum ChartElementEnum
	{
		PlotArea = 6
	}

	internal enum RegionCodeEnum
	{
		AxisBottom = 7,
		AxisLeft = 8,
		AxisRight = 9
	}

	// Index of a chart group in ChartGroups; Unified is the group whose type rules a unified (polar/radar) chart.
	internal enum GroupIdEnum
	{
		First = 0,
		Second = 1,
		Unified = 0
	}
}
