/*
 * Wraps the ZigZag calculator for the Finance chart. Distance accepts only positive values and is
 * stored in the calculator held in _calc. The computed X values and zigzag points come back
 * through XValues and the explicit IZigZag.HighLow. The series always reports a Line chart type.
 */
using C1.Chart.Finance;
using C1.Win.Chart.Finance.Localization;

namespace C1.Win.Chart.Finance
{
    /// <summary>
    /// ZigZag.
    /// </summary>
    public class ZigZag : IndicatorBase, IZigZag
    {
        // construction/initialization ----------------------------------------------
        // members

        /// <summary>
        /// Gets or sets distance between high and low. 
        /// </summary>
        [C1Description("ZigZag.Distance", "Gets or sets distance between high and low.")]
        public int Distance
        {
            get => ((ZigZagCalculator)_calc).Distance;
            set
            {
                // Values of zero or below are ignored without an error, and the previous Distance
                // stays.
                if (value > 0)
                    ((ZigZagCalculator)_calc).Distance = value;
            }
        }

        /// <summary>
        /// Gets values of X-axis.
        /// </summary>
        public double[] XValues => (_calc as ZigZagCalculator)?.XValues;

        /// <summary>
        /// Visible only through an IOverlayIndicator reference; reads Length from _calc with no
        /// cast.
        /// </summary>
        int IOverlayIndicator.OriginalLength => _calc.Length;

        FinancialChartType? IFinancialSeries.ChartType => FinancialChartType.Line;

        /// <summary>
        /// Exposes the calculator's ZigZag array under the interface's HighLow name, or null if
        /// _calc is not a ZigZagCalculator.
        /// </summary>
        double[] IZigZag.HighLow => (_calc as ZigZagCalculator)?.ZigZag;

        internal override BaseIndicatorCalculator CreateCalculator()
        {
            return new ZigZagCalculator();
        }
    }
}
