using System.Windows;
using C1.Chart.Finance;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// Provides a base class for series used to represent financial data.
    /// </summary>
    public class FinancialSeries : Series, IFinancialSeries
    {
        /// <summary>
        /// Identifies the <see cref="FinancialSeries.ChartType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register("ChartType", typeof(FinancialChartType), typeof(FinancialSeries), new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Gets or sets the chart type used to represent the financial data.
        /// </summary>
        public virtual FinancialChartType ChartType
        {
            get { return (FinancialChartType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        /// <summary>
        /// Returns null when this instance has no local ChartType value, so a caller can tell "not
        /// set here" apart from the registered default and use its own chart type instead. A
        /// binding or an assigned value counts as a local value.
        /// </summary>
        FinancialChartType? IFinancialSeries.ChartType
        {
            get
            {
                if (ReadLocalValue(ChartTypeProperty) == DependencyProperty.UnsetValue)
                {
                    return null;
                }
                else
                {
                    return ChartType;
                }
            }
        }
    }
}
