/*
 * A chart series that stores its own financial chart type as a nullable value, null by default,
 * and invalidates itself when that type changes.
 */
using C1.Chart;
using C1.Chart.Finance;
using C1.Win.Chart.Finance.Localization;

namespace C1.Win.Chart.Finance
{
    ///<summary>
    ///Represents a Financial Series.
    ///</summary>
    public class FinancialSeries : Series, IFinancialSeries
    {
        #region Constructors
        #endregion //Constructors

        #region Private

        private FinancialChartType? _finChartType;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the chart type for the series.
        /// </summary>
        [C1Description("FinancialSeries.ChartType", "Gets or sets the chart type for the series.")]
        public virtual FinancialChartType? ChartType
        {
            get
            {
                return _finChartType;
            }
            set
            {
                // Invalidate runs only when the value differs; the nullable comparison treats a
                // change from null to a type, or back, as a change.
                if(_finChartType != value)
                {
                    _finChartType = value;
                    Invalidate();
                }
            }
        }

        #endregion //Public Properties
    }
}
