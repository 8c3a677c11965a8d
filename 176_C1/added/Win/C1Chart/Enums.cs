// Enumerations the files use and no file holds; members are the ones the code names.
using System;

namespace C1.Win.C1Chart
{
	public enum AlignHorzEnum
	{
		Near,
		Center,
		Far,
		General,
		Justify
	}

	public enum AlignVertEnum
	{
		Top,
		Center,
		Bottom
	}

	public enum AlignImageEnum
	{
		Center,
		Scale,
		Stretch,
		Tile,
		Hide,
		Left,
		Right,
		Top,
		Bottom
	}

	public enum GradientStyleEnum
	{
		None,
		Horizontal,
		Vertical,
		Diagonal,
		DiagonalBack,
		Radial,
		FromCenter,
		VerticalCenter,
		HorizontalCenter,
		DiagonalCenter,
		DiagonalBackCenter
	}

	public enum HatchStyleEnum
	{
		None = -1,
		Horizontal = 0,
		Vertical = 1,
		ForwardDiagonal = 2,
		BackwardDiagonal = 3,
		Cross = 4,
		DiagonalCross = 5,
		Percent05 = 6,
		Percent10 = 7,
		Percent20 = 8,
		Percent25 = 9,
		Percent30 = 10,
		Percent40 = 11,
		Percent50 = 12,
		Percent60 = 13,
		Percent70 = 14,
		Percent75 = 15,
		Percent80 = 16,
		Percent90 = 17,
		LightDownwardDiagonal = 18,
		LightUpwardDiagonal = 19,
		DarkDownwardDiagonal = 20,
		DarkUpwardDiagonal = 21,
		WideDownwardDiagonal = 22,
		WideUpwardDiagonal = 23,
		LightVertical = 24,
		LightHorizontal = 25,
		NarrowVertical = 26,
		NarrowHorizontal = 27,
		DarkVertical = 28,
		DarkHorizontal = 29,
		DashedDownwardDiagonal = 30,
		DashedUpwardDiagonal = 31,
		DashedHorizontal = 32,
		DashedVertical = 33,
		SmallConfetti = 34,
		LargeConfetti = 35,
		ZigZag = 36,
		Wave = 37,
		DiagonalBrick = 38,
		HorizontalBrick = 39,
		Weave = 40,
		Plaid = 41,
		Divot = 42,
		DottedGrid = 43,
		DottedDiamond = 44,
		Shingle = 45,
		Trellis = 46,
		Sphere = 47,
		SmallGrid = 48,
		SmallCheckerBoard = 49,
		LargeCheckerBoard = 50,
		OutlinedDiamond = 51,
		SolidDiamond = 52
	}

	public enum RotationEnum
	{
		Rotate0,
		Rotate90,
		Rotate180,
		Rotate270
	}

	public enum CompassEnum
	{
		North,
		South,
		East,
		West
	}

	public enum SymbolShapeEnum
	{
		None,
		Box,
		Dot,
		Tri,
		Diamond,
		InvertedTri,
		Star,
		VerticalLine,
		HorizontalLine,
		Cross,
		DiagCross,
		Circle,
		Square,
		OpenTri,
		OpenDiamond,
		OpenInvertedTri
	}

	public enum LegendOrientationEnum
	{
		Auto,
		Vertical,
		Horizontal,
		HorizontalVariableItemWidth,
		VerticalVariableItemHeight
	}

	public enum PrintScaleEnum
	{
		None,
		Stretch,
		Zoom
	}

	public enum AutoLabelArrangementMethodEnum
	{
		Decimation,
		FindingOptimum
	}

	[Flags]
	public enum AutoLabelArrangementOptions
	{
		Default = 0,
		StraightToReal = 1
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

	// FormatEnum and AnnotationFormatEnum are cast into each other, so both keep this one layout.
	public enum FormatEnum
	{
		NumericManual,
		NumericCurrency,
		NumericGeneral,
		NumericExponential,
		NumericPercentage,
		NumericRoundtrip,
		NumericHexadecimal,
		DateManual,
		DateShort,
		DateLong,
		DateFullShortTime,
		DateFull,
		DateGeneralShortTime,
		DateGeneral,
		DateMonth,
		DateRFC1123,
		DateSortable,
		DateShortTime,
		DateLongTime,
		DateUniversalSortable,
		DateUniversal,
		DateYear,
		Default,
		Numeric,
		None,
		NumericFixed,
		NumericPercent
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

	public enum LinePatternEnum
	{
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		None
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
