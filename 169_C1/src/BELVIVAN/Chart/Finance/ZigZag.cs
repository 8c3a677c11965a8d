using C1.Chart.Finance;
using System.Windows;
using System.Windows.Markup;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// Represents ZigZag financial indicator.
    /// </summary>
    public class ZigZag : IndicatorBase, IZigZag
    {
        #region Dependeny Properties
        /// <summary>
        /// Gets or sets the number of periods used to calculate.
        /// </summary>
        public int Distance
        {
            get { return (int)GetValue(DistanceProperty); }
            set { SetValue(DistanceProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Distance"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DistanceProperty =
            DependencyProperty.Register("Distance", typeof(int), typeof(ZigZag), new PropertyMetadata(5, DistancePropertyChanged));
        /// <summary>
        /// A distance of zero or less stays in the property but is not passed to the calculator,
        /// which keeps its previous Distance.
        /// </summary>
        static void DistancePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            int newValue = (int)e.NewValue;
            // The cast goes through IndicatorBase rather than ZigZag, so this depends only on
            // _calc being a ZigZagCalculator.
            if (newValue > 0)
                ((d as IndicatorBase)._calc as ZigZagCalculator).Distance = newValue;
        }
        #endregion
        #region Public properties
        /// <summary>
        /// Gets x-values featured by computation of results
        /// </summary>
        public double[] XValues
        {
            get
            {
                return (_calc as ZigZagCalculator)?.XValues;
            }
        }
        /// <summary>
        /// Gets Length of <see cref="ZigZag"/>'s input
        /// </summary>
        int IOverlayIndicator.OriginalLength
        {
            get
            {
                // This reads _calc directly, with no null check, unlike XValues and HighLow.
                return _calc.Length;
            }
        }
        /// <summary>
        /// Gets locally computated values based on X values and parameters implied to <see cref="ZigZag"/>
        /// </summary>
        double[] IZigZag.HighLow
        {
            get
            {
                return (_calc as ZigZagCalculator)?.ZigZag;
            }
        }
        #endregion
        #region Overrides
        internal override BaseIndicatorCalculator CreateCalculator()
        {
            return new ZigZagCalculator();
        }
        #endregion
        #region Hidding
        /// <summary>
        /// ZigZag always reports a Line chart type through the interface, whatever chart type the
        /// series is otherwise given.
        /// </summary>
        FinancialChartType? IFinancialSeries.ChartType => C1.Chart.Finance.FinancialChartType.Line;
        #endregion
    }
}
