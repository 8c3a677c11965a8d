using System;
using C1.Win.Chart;

namespace C1.Chart.Finance
{
    /// <summary>
    /// Specifies the chart's type.
    /// </summary>
    public enum FinancialChartType
    {
        /// <summary>
        /// Column chart.
        /// </summary>
        Column,

        /// <summary>
        /// Scatter (x-y) chart.
        /// </summary>
        Scatter,

        /// <summary>
        /// Line chart.
        /// </summary>
        Line,

        /// <summary>
        /// Line with symbols chart.
        /// </summary>
        LineSymbols,

        /// <summary>
        /// Area chart.
        /// </summary>
        Area,

        /// <summary>
        /// Candlestick chart.
        /// </summary>
        Candlestick,

        /// <summary>
        /// High-Low-Open-Close (HLOC) chart.
        /// </summary>
        HighLowOpenClose,

        /// <summary>
        /// HeikinAshi chart.
        /// </summary>
        HeikinAshi,

        /// <summary>
        /// LineBreak chart.
        /// </summary>
        LineBreak,

        /// <summary>
        /// Renko chart.
        /// </summary>
        Renko,

        /// <summary>
        /// Kagi chart.
        /// </summary>
        Kagi,

        /// <summary>
        /// Column Volume chart.
        /// </summary>
        ColumnVolume,

        /// <summary>
        /// EquiVolume chart.
        /// </summary>
        EquiVolume,

        /// <summary>
        /// CandleVolume chart.
        /// </summary>
        CandleVolume,
        
        /// <summary>
        ///   ArmsCandleVolume chart.
        /// </summary>
        ArmsCandleVolume,

        /// <summary>
        /// Point and Figure chart.
        /// </summary>
        PointAndFigure
    }

    /// <summary>
    /// Specifies data fields.
    /// </summary>
    public enum DataFields
    {
        /// <summary>
        /// Specifies that the price field is Close.
        /// </summary>
        Close,

        /// <summary>
        /// Specifies that the price field is High.
        /// </summary>
        High,

        /// <summary>
        /// Specifies that the price field is Low.
        /// </summary>
        Low,

        /// <summary>
        /// Specifies that the price field is Open.
        /// </summary>
        Open,

        /// <summary>
        /// Specifies that the price field is High and Low.
        /// </summary>
        HighLow,

        /// <summary>
        /// Specifies that the price field is the average of High and Low.
        /// </summary>
        HL2,

        /// <summary>
        /// Specifies that the price field is the average of High, Low, and Close.
        /// </summary>
        HLC3,

        /// <summary>
        /// Specifies that the price field is the average of High, Low, Open, and Close.
        /// </summary>
        HLOC4
    }

    /// <summary>
    /// Specifies the moving average type.
    /// </summary>
    public enum MovingAverageType
    {
        /// <summary>
        /// Specifies the Simple (SMA) type.
        /// </summary>
        Simple,

        /// <summary>
        /// Specifies Exponential (EMA) type.
        /// </summary>
        Exponential
    }

    /// <summary>
    /// Specifies the Fibonacci type.
    /// </summary>
    internal enum FibonacciType
    {
        /// <summary>
        /// Species the Fibonacci Fan type.
        /// </summary>
        Fan,

        /// <summary>
        /// Species the Fibonacci Arc type.
        /// </summary>
        Arc,

        /// <summary>
        /// Species the Fibonacci Time Zone type.
        /// </summary>
        TimeZone
    }
    /// <summary>
    /// Specifies the range mode for the <see cref="C1FinancialChart.ChartType"/> Renko and Kagi.
    /// </summary>
    public enum RangeMode
    {
        /// <summary>
        /// Fixed size range mode.
        /// </summary>
        Fixed,

        /// <summary>
        /// ATR range mode.
        /// </summary>
        ATR,

        /// <summary>
        /// Percent range mode.
        /// </summary>
        Percentage
    }


    /// <summary>
    /// Specifies the re-scaling method of Point And Figure Chart.
    /// </summary>
    public enum PointAndFigureScaling
    {
        /// <summary>
        /// Traditional scaling, i.e. unpdate value from (+x to  +2x) when the column number is in the range of (2x1, 2x10).
        /// </summary>
        Traditional,

        /// <summary>
        /// The chart will not be re-scaling, even the column number reaches the max number of rows.
        /// </summary>
        Fixed,

        /// <summary>
        /// Dynamic scaling, the chart will be re-scaling when the rows is not enough for new column.
        /// </summary>
        Dynamic,
    }
}
