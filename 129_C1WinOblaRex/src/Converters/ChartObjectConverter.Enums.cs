/*
 * Internal enums that mirror Crystal chart settings by numeric value: data-point labelling, number
 * formats and numeric-axis chart subtypes.
 */
using C1.Win.C1Document;
using C1.Win.FlexReport;
using C1.Win.FlexReport.Chart;
using C1.Win.Interop;
using CrystalDecisions.ReportAppServer.ReportDefModel;

namespace C1.Win.OblaRex.Converters
{
    // Crystal DataPoint enum.
    internal enum CrChartDataPointEnumInternal
    {
        /// <summary>
        /// None is zero, and the other three members each occupy a separate bit.
        /// </summary>
        CrChartDataPointInternalNone = 0x00,
        CrChartDataPointInternalShowLabel = 0x01,
        CrChartDataPointInternalShowValue = 0x02,
        CrChartDataPointInternalShowLabelValue = 0x04,
    }

    // Crystal Number Format enum.
    internal enum CrNumberFormatEnumInternal
    {
        /// <summary>
        /// The format codes are consecutive from 0 to 0x0C. The custom format sits at 0x08, between
        /// the percent and thousands groups.
        /// </summary>
        CrNumberFormatNoDecimal = 0x00,
        CrNumberFormatOneDecimal = 0x01,
        CrNumberFormatTwoDecimal = 0x02,
        CrNumberFormatCurrencyNoDecimal = 0x03,
        CrNumberFormatCurrencyTwoDecimal = 0x04,
        CrNumberFormatPercentNoDecimal = 0x05,
        CrNumberFormatPercentOneDecimal = 0x06,
        CrNumberFormatPercentTwoDecimal = 0x07,
        CrNumberFormatCustomNumberFormat = 0x08,
        CrNumberFormatThousandsNoDecimal = 0x09,
        CrNumberFormatMillionsNoDecimal = 0x0A,
        CrNumberFormatCurrencyThousands = 0x0B,
        CrNumberFormatCurrencyMillions = 0x0C,
    }

    // Crystal NumericChartStyleSubtype enum.
    internal enum CrNumericChartStyleSubtypeEnumInternal
    {
        /// <summary>
        /// The six subtype codes are consecutive: bar, line and area for number axes, then the same
        /// three for date axes.
        /// </summary>
        CrNumericChartStyleSubtypeBarNumber = 0x6E,
        CrNumericChartStyleSubtypeLineNumber = 0x6F,
        CrNumericChartStyleSubtypeAreaNumber = 0x70,
        CrNumericChartStyleSubtypeBarDate = 0x71,
        CrNumericChartStyleSubtypeLineDate = 0x72,
        CrNumericChartStyleSubtypeAreaDate = 0x73,
    }
}
