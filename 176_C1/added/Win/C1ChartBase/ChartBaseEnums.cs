// Enumerations the files use and no file holds; members are the ones the code names. These stand in the
// chart base only (the chart's FormatEnum, a type of its own, is in added/Win/C1Chart/Enums.cs).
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
