// Enumerations, interface and delegate of the 3D chart that its files use and no file holds; the members
// are the ones the code names. Enums cast to the chart base's or the styles' enums keep those enums' order.
using System;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Object that passes a change of itself up to the chart, so the chart redraws.
	/// </summary>
	public interface INotifyChanges
	{
		void NotifyChanges();
	}

	/// <summary>
	/// Handles the DataChanged event of the chart groups.
	/// </summary>
	internal delegate void DataChangeEventHandler(object sender, Chart3DDataEventArgs e);

	/// <summary>Chart type of a chart group.</summary>
	public enum Chart3DTypeEnum
	{
		Surface,
		Bar,
		Scatter
	}

	/// <summary>Layout of the data of a chart group. The area draws a surface only for a layout other than 0,
	/// and point data (scatter) has no surface.</summary>
	public enum DataLayoutEnum
	{
		PointData,
		GridData,
		IrGridData,
		Vector
	}

	/// <summary>Format of a data file.</summary>
	public enum DataFormatEnum
	{
		Xml,
		Chart7
	}

	/// <summary>Predefined views of the chart; Custom when the view matches none.</summary>
	public enum View3DEnum
	{
		Default,
		XY_2D_Pos,
		XY_2D_Neg,
		XZ_2D_Pos,
		XZ_2D_Neg,
		YZ_2D_Pos,
		YZ_2D_Neg,
		Custom
	}

	/// <summary>Interactive actions of the chart.</summary>
	public enum ActionEnum
	{
		None,
		Rotate,
		Translate,
		Scale,
		Reset,
		ZoomUpdate,
		ModifyStart,
		ModifyEnd,
		SetAxisNone,
		SetAxisX,
		SetAxisY,
		SetAxisZ
	}

	/// <summary>Axis an interactive action is bound to.</summary>
	public enum AxisTypeEnum
	{
		None,
		AxisX,
		AxisY,
		AxisZ
	}

	/// <summary>Input event that starts an interactive action.</summary>
	public enum InteractiveEventTypeEnum
	{
		MouseDown,
		MouseMove,
		MouseUp,
		KeyPress
	}

	/// <summary>How the legend shows the colours of the levels.</summary>
	public enum LegendTypeEnum
	{
		Discrete,
		Continuous,
		Stepped
	}

	/// <summary>Separator between the bounds of a level in the legend.</summary>
	public enum LegendSeparatorEnum
	{
		Dash,
		Ellipsis
	}

	/// <summary>Predefined colour sets of the contour levels.</summary>
	public enum ColorSetEnum
	{
		Custom,
		Rainbow,
		RevRainbow,
		BlackWhite,
		WhiteBlack,
		BlackRedYellow,
		BluePink,
		BlueWhiteRed,
		GreenBlue,
		GreenPurpleYellow,
		RedWhite
	}

	/// <summary>Plane a label is drawn in.</summary>
	public enum LabelView3DEnum
	{
		None,
		XZ,
		YZ
	}

	/// <summary>Position of a label around its point.</summary>
	public enum LabelCompassEnum
	{
		North,
		NorthEast,
		East,
		SouthEast,
		South,
		SouthWest,
		West,
		NorthWest
	}

	/// <summary>How a label is attached.</summary>
	public enum AttachMethodEnum
	{
		Coordinate,
		DataIndex,
		DataCoordinate
	}

	/// <summary>How the zones of a contour are computed.</summary>
	public enum ZoneMethodEnum
	{
		Contours,
		Cells
	}

	/// <summary>How contour lines are computed.</summary>
	public enum ContourMethodEnum
	{
		Default,
		Quads,
		MarchingSquares
	}

	/// <summary>Width of the bars.</summary>
	public enum BarFormatEnum
	{
		Fixed,
		Histogram
	}

	/// <summary>How an axis is annotated.</summary>
	public enum AnnotationMethodEnum
	{
		Values,
		ValueLabels,
		DataLabels,
		/// <summary>The report's chart field (090) picks the method from its data (Values or its groups' DataLabels) before the chart draws; the chart draws no annotation for it.</summary>
		Auto
	}

	/// <summary>Side of an axis its annotation is drawn on.</summary>
	public enum AnnoPositionEnum
	{
		None,
		Near,
		Far,
		Both
	}

	/// <summary>Format of axis annotation; same order as the chart base's AnnotationFormatEnum (above 6 are dates).</summary>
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

	/// <summary>Line patterns.</summary>
	public enum LinePatternEnum
	{
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		None
	}

	/// <summary>Horizontal alignment; same order as C1.Util.Styles.AlignHorzEnum.</summary>
	public enum AlignHorzEnum
	{
		Near,
		Center,
		Far,
		General,
		Justify
	}

	/// <summary>Vertical alignment; same order as C1.Util.Styles.AlignVertEnum.</summary>
	public enum AlignVertEnum
	{
		Top,
		Center,
		Bottom
	}

	/// <summary>Image alignment; same order as C1.Util.Styles.AlignImageEnum.</summary>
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

	/// <summary>Text rotation; same order as C1.Util.Styles.RotationEnum.</summary>
	public enum RotationEnum
	{
		Rotate0,
		Rotate90,
		Rotate180,
		Rotate270,
		/// <summary>The report's chart field (090): axis titles and annotations drawn in the plane of their axis (its 3D view's text rotation, the report's default); not a rotation of a text style.</summary>
		Rot3D
	}

	/// <summary>Gradient styles; same order as C1.Util.Styles.GradientStyleEnum.</summary>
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

	/// <summary>Hatch styles; same values as C1.Util.Styles.HatchStyleEnum (None is -1).</summary>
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
}
