namespace C1.Chart.Finance
{
    /// <summary>
    /// Specifies the type of the moving average.
    /// </summary>
    public enum MovingAverageType
    {
        /// <summary>
        /// Uses simple moving average to calculate indicator.
        /// </summary>
        Simple,
        /// <summary>
        /// Uses exponential moving average to calculate indicator.
        /// </summary>
        Exponential
    }

    /// <summary>
    /// Specifies the type of the finanacial chart.
    /// </summary>
    public enum FinancialChartType
    {
        /// <summary>
        /// Bars extend from the x axis to indicate the y value of each item.
        /// </summary>
        Column,
        /// <summary>
        /// Displays each item as a single point.
        /// </summary>
        Scatter,
        /// <summary>
        /// Displays data points as straight line connected by straight line segments.
        /// </summary>
        Line,
        /// <summary>
        /// Displays a line chart, with data points viusalized as symbols.
        /// </summary>
        LineSymbols,
        /// <summary>
        /// 'Filles' the area between the line and the x axis.
        /// </summary>
        Area,
        /// <summary>
        /// Custom marker to mark data points.
        /// </summary>
        Candlestick,
        /// <summary>
        /// High, low and open/close chart.
        /// </summary>
        HighLowOpenClose,
        /// <summary>
        /// A semi-artificial chart that has had its original prices altered to remove much
        /// of the 'noise'often seen with standard candlestick charts.
        /// </summary>
        HeikinAshi,
        /// <summary>
        /// Cahart which displays a series of vertical boxes (or lines when ItemSize = 0)
        /// over time.
        /// </summary>
        LineBreak,
        /// <summary>
        /// Renko chart.
        /// </summary>
        Renko,
        /// <summary>
        /// A Kagi chart is composed of a series of vertical lines that are linked together.
        /// </summary>
        Kagi,
        /// <summary>
        /// Column volume chart.
        /// </summary>
        ColumnVolume,
        /// <summary>
        /// Equi volume chart.
        /// </summary>
        EquiVolume,
        /// <summary>
        /// Equi volume + candle chart.
        /// </summary>
        CandleVolume,
        /// <summary>
        /// A candle volume with distinct visual style.
        /// </summary>
        ArmsCandleVolume,
       /// <summary>
       /// A collection of Xs and Os that represent changes in an instrument's price
       /// without reference to a specific time interval.
       /// </summary>
        PointAndFigure
    }

    /// <summary>
    /// Specifies how the data from the items of the data source, selected by DataIndex
    /// and Binding properties, are used to calculate the <see cref="FinancialSeries"/>
    /// object.
    /// </summary>
    public enum DataFields
    {
        /// <summary>
        /// Indicates that Y-values will be close values (numbers or dates/times).
        /// </summary>
        Close,
        /// <summary>
        /// Indicates that Y-values will be high values (numbers or dates/times).
        /// </summary>
        High,
        /// <summary>
        /// Indicates that Y-values will be low values (numbers or dates/times).
        /// </summary>
        Low,
        /// <summary>
        /// Indicates that Y-values will be open values (numbers or dates/times).
        /// </summary>
        Open,
        /// <summary>
        /// High and low.
        /// </summary>
        HighLow,
        /// <summary>
        /// High and low halved.
        /// </summary>
        HL2,
        /// <summary>
        /// High plus low plus close divided by three.
        /// </summary>
        HLC3,
        /// <summary>
        /// High plus low plus open plus close divided by four.
        /// </summary>
        HLOC4
    }

    /// <summary>
    /// Specifies the Fibonacci indicator's type.
    /// </summary>
    enum FibonacciType
    {
        /// <summary>
        /// Fibonacci Fan.
        /// </summary>
        Fan,
        /// <summary>
        /// Fibonacci Arc.
        /// </summary>
        Arc,
        /// <summary>
        /// Fibonacci Time Zone.
        /// </summary>
        TimeZone
    }

    /// <summary>
    /// Specifies the renko box mode type.
    /// </summary>
    public enum RangeMode
    {
        /// <summary>
        /// Specifies the box size of fixed value.
        /// </summary>
        Fixed,
        /// <summary>
        /// Specifies the box size of average true range (ATR).
        /// </summary>
        ATR,
        /// <summary>
        /// Specifies the box size of percentage of closing price.
        /// </summary>
        Percentage
    }

    /// <summary>
    /// Defines the scaling methods in converting prices to figures.
    /// </summary>
    public enum PointAndFigureScaling
    {
        /// <summary>
        /// Traditional method using fixed box size and reversal indicator.
        /// </summary>
        Traditional,
        /// <summary>
        /// The width of the best fit line (in ticks) of prices over the last 20 prices periods.
        /// The tick circumference multiplied by the BoxSizeMultiplier is the size of the charts boxes.
        /// </summary>
        Fixed,
        /// <summary>
        /// The principle is the same as fixed method, except that this is used for a larger
        /// range of prices and the BoxSizeMultiplier is multiplied by 10.
        /// </summary>
        Dynamic
    }
}
