using System.Windows;
using C1.Chart;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Represents the trend line of a <see cref="FlexChart"/>.
    /// </summary>    
    public class TrendLine : BELVIVAN.Chart.Series, ISeries
    {
        TrendLineCalculator _calc;
        /// <summary>
        /// Identifies the <see cref="TrendLine.FitType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FitTypeProperty =
            DependencyProperty.Register(
            "FitType", typeof(FitType), typeof(TrendLine), new PropertyMetadata(FitType.Linear, OnFitTypeChanged));

        /// <summary>
        /// Identifies the <see cref="TrendLine.Order"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OrderProperty =
            DependencyProperty.Register(
            "Order", typeof(int), typeof(TrendLine), new PropertyMetadata(2, OnOrderChanged));
        /// <summary>
        /// Identifies the <see cref="TrendLine.SampleCount"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SampleCountProperty =
            DependencyProperty.Register(
            "SampleCount", typeof(int), typeof(TrendLine), new PropertyMetadata(200, OnSampleCountChanged));

        /// <summary>
        /// Identifies the <see cref="TrendLine.MinX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinXProperty =
            DependencyProperty.Register(
            "MinX", typeof(double), typeof(TrendLine), new PropertyMetadata(double.NaN, OnMinXChanged));

        /// <summary>
        /// Identifies the <see cref="TrendLine.MaxX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxXProperty =
            DependencyProperty.Register(
            "MaxX", typeof(double), typeof(TrendLine), new PropertyMetadata(double.NaN, OnMaxXChanged));

        /// <summary>
        /// Initializes a new instance of the <see cref="TrendLine"/> class.
        /// </summary>
        public TrendLine()
        {
            _calc = new TrendLineCalculator();
            // Any change inside the calculator, such as its fit settings, triggers a chart redraw.
            _calc.PropertyChanged += (s, e) => Invalidate();
        }

        /// <summary>
        /// Gets or sets the fit type to use.
        /// </summary>
        public FitType FitType
        {
            get { return (FitType)GetValue(FitTypeProperty); }
            set { SetValue(FitTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the order of the polynomial fit.
        /// </summary>
        public int Order
        {
            get { return (int)GetValue(OrderProperty); }
            set { SetValue(OrderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the number of values to sample for computing the fit.
        /// </summary>
        public int SampleCount
        {
            get { return (int)GetValue(SampleCountProperty); }
            set { SetValue(SampleCountProperty, value); }
        }

        /// <summary>
        /// Gets or sets the lower bound of the range to fit.
        /// </summary>
        /// <remarks>
        /// If the lower bound is not specified, TrendLine will use the minimum
        /// value of the x-values of the data points.
        /// </remarks>
        public double MinX
        {
            get { return (double)GetValue(MinXProperty); }
            set { SetValue(MinXProperty, value); }
        }

        /// <summary>
        /// Gets or sets the upper bound of the range to fit.
        /// </summary>
        /// <remarks>
        /// If the upper bound is not specified, TrendLine will use the maximum
        /// value of the x-values of the data points.
        /// </remarks>
        public double MaxX
        {
            get { return (double)GetValue(MaxXProperty); }
            set { SetValue(MaxXProperty, value); }
        }

        /// <summary>
        /// Gets the coefficients of the polynomial fit.
        /// </summary>
        public double[] Coefficients
        {
            get { return _calc.Coeffs; }
        }

        public override double[] GetValues(int dim)
        {
            // The fit is recomputed on every call. Base dimension 1 supplies x and dimension 0
            // supplies y, and the calculator's sampled results come back in the same layout:
            // dimension 0 gives y and dimension 1 gives x.
            _calc.Calculate(base.GetValues(1), base.GetValues(0));
            if (dim == 0)
                return _calc.YVals;
            if (dim == 1)
                return _calc.XVals;
            // Only dimensions 0 and 1 exist for a trend line; any other dimension returns null.
            return null;
        }

        /// <summary>
        /// A trend line always draws as a line; assignments to ChartType are ignored.
        /// </summary>
        ChartType? ISeries.ChartType
        {
            get
            {
                return ChartType.Line;
            }
            set
            {
            }
        }

        protected override void OnItemsSourceChanged()
        {
            // Cached fit results belong to the old data, so they are dropped before the base class
            // rebinds.
            _calc.ClearCache();
            base.OnItemsSourceChanged();
        }

        /// <summary>
        /// Each property callback forwards the new value to the calculator, whose PropertyChanged
        /// then triggers the redraw.
        /// </summary>
        private static void OnFitTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TrendLine)d)._calc.FitType = ((TrendLine)d).FitType;
        }

        private static void OnOrderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TrendLine)d)._calc.Order = ((TrendLine)d).Order;
        }

        private static void OnSampleCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TrendLine)d)._calc.SampleCount = ((TrendLine)d).SampleCount;
        }

        /// <summary>
        /// NaN, the default, leaves the bound unset, so the data's own x range applies.
        /// </summary>
        private static void OnMinXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TrendLine)d)._calc.MinX = ((TrendLine)d).MinX;
        }

        private static void OnMaxXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TrendLine)d)._calc.MaxX = ((TrendLine)d).MaxX;
        }
    }
}
