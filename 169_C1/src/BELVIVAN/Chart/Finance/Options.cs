using System.Windows;
using C1.Chart.Finance;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// Represents options for <see cref="C1FinancialChart"/>.
    /// </summary>
    /// <remarks>
    /// <para>You can configure how the <see cref="C1FinancialChart"/> draws candle, kagi, point and figure, renko chart. 
    /// Each chart type has several specific options <see cref="FinancialChartOptions"/>.</para>
    /// 
    /// <para>You can configure how to draw chart for specify chart types in the table below:</para>
    /// <list type="table">
    /// <listheader>
    /// <term>Chart Type</term>
    /// <term>Options</term>
    /// </listheader>
    /// <item>
    /// <term><see cref="FinancialChartType.Kagi"/></term>
    /// <term><see cref="FinancialChartOptions.ReversalAmount"/></term>
    /// </item>
    /// <item>
    /// <term><see cref="FinancialChartType.LineBreak"/></term>
    /// <term><see cref="FinancialChartOptions.NewLineBreaks"/></term>
    /// </item>
    /// <item>
    /// <term><see cref="FinancialChartType.PointAndFigure"/></term>
    /// <term><see cref="FinancialChartOptions.BoxSize"/></term>
    /// </item>
    /// <item>
    /// <term><see cref="FinancialChartType.PointAndFigure"/></term>
    /// <term><see cref="FinancialChartOptions.DataFields"/></term>
    /// </item>
    /// <item>
    /// <term><see cref="FinancialChartType.PointAndFigure"/></term>
    /// <term><see cref="PointAndFigureOptions.Scaling"/></term>
    /// </item>
    /// <item>
    /// <term><see cref="FinancialChartType.Renko"/></term>
    /// <term><see cref="FinancialChartOptions.BoxSize"/></term>
    /// </item>
    /// <item>
    /// <term><see cref="FinancialChartType.Renko"/></term>
    /// <term><see cref="FinancialChartOptions.DataFields"/></term>
    /// </item>
    /// </list>
    /// </remarks>
    public class FinancialChartOptions : ChartOptions
    {
        #region NewLineBreaks
        /// <summary>
        /// Gets or sets the number of lines to use for determining trend lines. 
        /// </summary>
        public int NewLineBreaks
        {
            // Defaults to 3 and applies to LineBreak charts.
            get { return (int)GetValue(NewLineBreaksProperty); }
            set { SetValue(NewLineBreaksProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="NewLineBreaks"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewLineBreaksProperty =
            DependencyProperty.Register("NewLineBreaks", typeof(int), typeof(FinancialChartOptions), new PropertyMetadata(3, OnPropertyChanged));
        #endregion

        #region BoxSize
        /// <summary>
        /// Gets or sets the size of each data range for plot values. 
        /// </summary>
        public double BoxSize
        {
            // Defaults to 2.0. Renko and PointAndFigure both read this same value.
            get { return (double)GetValue(BoxSizeProperty); }
            set { SetValue(BoxSizeProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="BoxSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BoxSizeProperty =
            DependencyProperty.Register("BoxSize", typeof(double), typeof(FinancialChartOptions), new PropertyMetadata(2.0, OnPropertyChanged));
        #endregion

        #region RangeMode
        /// <summary>
        /// Gets or sets the method to use to calculate the size of each data range.
        /// Applies to Renko and Kagi charts.
        /// The default value is <see cref="RangeMode.Fixed"/>.
        /// </summary>
        public RangeMode RangeMode
        {
            // Defaults to Fixed.
            get { return (RangeMode)GetValue(RangeModeProperty); }
            set { SetValue(RangeModeProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="RangeMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RangeModeProperty =
            DependencyProperty.Register("RangeMode", typeof(RangeMode), typeof(FinancialChartOptions), new PropertyMetadata(RangeMode.Fixed, OnPropertyChanged));
        #endregion

        #region DataFields
        /// <summary>
        /// Gets or sets the method used to obtain data for the time series.
        /// Applies to Renko and PointAndFigure charts. Should also be specified for data fields of bool type.
        /// </summary>
        public DataFields DataFields
        {
            // Defaults to Close.
            get { return (DataFields)GetValue(DataFieldsProperty); }
            set { SetValue(DataFieldsProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="DataFields"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataFieldsProperty =
            DependencyProperty.Register("DataFields", typeof(DataFields), typeof(FinancialChartOptions), new PropertyMetadata(DataFields.Close, OnPropertyChanged));
        #endregion

        #region ReversalAmount
        /// <summary>
        /// Gets or sets the amount of change required to create a reversal. 
        /// </summary>
        public double ReversalAmount
        {
            // Defaults to 14.0 and applies to Kagi charts.
            get { return (double)GetValue(ReversalAmountProperty); }
            set { SetValue(ReversalAmountProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="ReversalAmount"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ReversalAmountProperty =
            DependencyProperty.Register("ReversalAmount", typeof(double), typeof(FinancialChartOptions), new PropertyMetadata(14.0, OnPropertyChanged));
        #endregion

        internal virtual object GetOption(string name)
        {
            // Keys are matched exactly and are case-sensitive. An unknown name returns null
            // instead of throwing, so renaming a case silently stops that option from reaching the
            // chart.
            switch (name)
            {
                case "ReversalAmount":
                    return ReversalAmount;
                case "DataFields":
                    return DataFields;
                case "RangeMode":
                    return RangeMode;
                case "BoxSize":
                    return BoxSize;
                case "NewLineBreaks":
                    return NewLineBreaks;
                case "ClusterSize":
                    // The last four keys are properties inherited from ChartOptions, so they also
                    // resolve through this lookup.
                    return ClusterSize;
                case "InterpolateNulls":
                    return InterpolateNulls;
                case "BubbleMinSize":
                    return BubbleMinSize;
                case "BubbleMaxSize":
                    return BubbleMaxSize;
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Represents options for point and figure <see cref="C1FinancialChart"/>.
    /// </summary>
    public class PointAndFigureOptions : FinancialChartOptions
    {
        #region PointAndFigureScaling
        /// <summary>
        /// Gets or sets the scaling type of point and figure chart.
        /// </summary>
        public PointAndFigureScaling Scaling
        {
            // Defaults to Traditional. The dependency property is registered under the name
            // "Scaling", not the name of its identifier field.
            get { return (PointAndFigureScaling)GetValue(PointAndFigureScalingProperty); }
            set { SetValue(PointAndFigureScalingProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="Scaling"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointAndFigureScalingProperty =
            DependencyProperty.Register("Scaling", typeof(PointAndFigureScaling), typeof(PointAndFigureOptions), new PropertyMetadata(PointAndFigureScaling.Traditional, OnPropertyChanged));
        #endregion

        #region Period
        /// <summary>
        /// Gets or sets the period of point and figure chart.
        /// </summary>
        public int Period
        {
            // Defaults to 14. It is reached only through the key "PointAndFigurePeriod".
            get { return (int)GetValue(PeriodProperty); }
            set { SetValue(PeriodProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="Period"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PeriodProperty =
            DependencyProperty.Register("Period", typeof(int), typeof(PointAndFigureOptions), new PropertyMetadata(14, OnPropertyChanged));
        #endregion

        #region SquareGrid
        /// <summary>
        /// Gets or sets the square grid.
        /// </summary>
        public bool SquareGrid
        {
            // Defaults to false.
            get { return (bool)GetValue(SquareGridProperty); }
            set { SetValue(SquareGridProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="SquareGrid"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SquareGridProperty =
            DependencyProperty.Register("SquareGrid", typeof(bool), typeof(PointAndFigureOptions), new PropertyMetadata(false, OnPropertyChanged));
        #endregion

        internal override object GetOption(string name)
        {
            // These keys carry a "PointAndFigure" prefix, so they cannot collide with base keys.
            // Any other name falls through, so "BoxSize" still resolves through the base lookup.
            switch (name)
            {
                case "PointAndFigureSquareGrid":
                    return SquareGrid;
                case "PointAndFigureScaling":
                    return Scaling;
                case "PointAndFigurePeriod":
                    return Period;
                default:
                    return base.GetOption(name);
            }
        }
    }
}
