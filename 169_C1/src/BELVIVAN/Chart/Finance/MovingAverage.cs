using C1.Chart;
using C1.Chart.Finance;
using MovingAverageType = C1.Chart.MovingAverageType;
using System.Windows;
using IFinancialSeries = C1.Chart.Finance.IFinancialSeries;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// Moving average is a technical indicator that tracks the average value for a selected range of prices. 
    /// </summary>
    public class MovingAverage : FinancialSeries, ISeries, IStyleProvider
    {
        /// <summary>
        /// MovingAverage keeps its own calculator instead of deriving from IndicatorBase. It
        /// therefore keeps a settable ChartType and the unshifted base GetItem.
        /// </summary>
        private C1.Chart.MovingAverageCalculator _calc;

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="MovingAverage"/> class.
        /// </summary>
        public MovingAverage()
        {
            _calc = new MovingAverageCalculator();
            _calc.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };

            // Setting ChartType as a local value makes IFinancialSeries.ChartType report Line
            // instead of null. Unlike on indicators, it can be changed afterwards.
            ChartType = FinancialChartType.Line;
        }

        /// <summary>
        /// Identifies the <see cref="MovingAverage.Type"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TypeProperty =
            DependencyProperty.Register("Type", typeof(MovingAverageType), typeof(MovingAverage), new PropertyMetadata(MovingAverageType.Simple, OnTypeChanged));


        /// <summary>
        /// Gets or sets the type of the moving averages.
        /// </summary>
        public MovingAverageType Type
        {
            get
            {
                return (MovingAverageType)GetValue(TypeProperty);
            }
            set
            {
                SetValue(TypeProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="MovingAverage.Period"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PeriodProperty =
            DependencyProperty.Register("Period", typeof(int), typeof(MovingAverage), new PropertyMetadata(2, OnPeriodChanged));


        /// <summary>
        /// Gets or sets the period (in data points) for the moving average.
        /// </summary>
        public int Period
        {
            get
            {
                // The callback fires only on change, so the calculator keeps its own settings
                // until Period or Type is assigned.
                return (int)GetValue(PeriodProperty);
            }
            set
            {
                SetValue(PeriodProperty, value);
            }
        }

        #endregion

        #region event handlers
        static void OnTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MovingAverage)d)._calc.Type = ((MovingAverage)d).Type;
        }
        static void OnPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MovingAverage)d)._calc.Period = ((MovingAverage)d).Period;
        }
        #endregion

        #region overrides

        public override double[] GetValues(int dim)
        {
            // Recalculated on every call, for either dimension. Dimension 1 is passed as the x
            // values.
            _calc.Calculate(base.GetValues(1), base.GetValues(0));
            if (dim == 0)
                return _calc.YVals;
            if (dim == 1)
                return _calc.XVals;
            // Only dimension 0 (y) and dimension 1 (x) exist; any other dimension gives null.
            return null;
        }

        C1.Chart.ChartType? ISeries.ChartType
        {
            get
            {
                // to support single value legend style
                return C1.Chart.ChartType.Scatter;
            }
            set
            {
            }
        }

        // override to prevent caching of calculations
        protected override void OnItemsSourceChanged()
        {
            // Clear cached results before the base handler triggers recalculation with the new
            // items.
            _calc.ClearCache();
            base.OnItemsSourceChanged();
        }
        #endregion
    }
}
