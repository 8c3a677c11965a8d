// Enumerations the files use and no file holds; members are the ones the code names. The 3D chart (C1.Win.C1Chart3D)
// has these enums as types of its own: its project compiles this file again in its namespace (EnumCopy,
// 176_C1/EnumCopies.targets).
namespace C1.Win.C1Chart
{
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

	public enum LinePatternEnum
	{
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		None
	}
}
