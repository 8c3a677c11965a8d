// Enumerations the files use and no file holds; members are the ones the code names.
using System;

namespace C1.Win.C1ChartBase
{
	public enum BorderStyleEnum
	{
		NotSet,
		None,
		Empty,
		Solid,
		Raised,
		Inset,
		RaisedBevel,
		InsetBevel,
		Groove,
		Fillet,
		Double,
		Dashed,
		Opaque,
		RoundedSolid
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

	// FormatEnum and AnnotationFormatEnum are cast into each other, so both keep this one layout.
	public enum AnnotationFormatEnum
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

	public enum PositionEnum
	{
		None,
		Top,
		Right,
		Bottom,
		Left,
		TopRight,
		BottomRight,
		BottomLeft,
		TopLeft,
		BottomOffset,
		BottomLeftOffset,
		BottomRightOffset,
		LeftOffset,
		RightOffset,
		TopOffset,
		TopLeftOffset,
		TopRightOffset
	}
}
