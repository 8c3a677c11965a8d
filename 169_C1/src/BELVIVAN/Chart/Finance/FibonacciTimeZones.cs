using C1.Chart;
using C1.Chart.Finance;
using System.Windows;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// Represents a Fibonacci Time Zones in a <see cref="C1FinancialChart"/>.
    /// </summary>
    public class FibonacciTimeZones : Series, IFibonacciExtension
    {
        #region ** StartX
        /// <summary>
        /// Gets or sets X coordinate of start Fibonacci Time Zones.
        /// </summary>
        public object StartX
        {
            // Typed as object so it can hold any X axis value. It defaults to null.
            get { return GetValue(StartXProperty); }
            set { SetValue(StartXProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="StartX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartXProperty =
            DependencyProperty.Register("StartX", typeof(object), typeof(FibonacciTimeZones), new PropertyMetadata(null, OnPropertyChanged));
        #endregion

        #region ** EndX
        /// <summary>
        /// Gets or sets X coordinate of end Fibonacci Time Zones.
        /// </summary>       
        public object EndX
        {
            // Typed as object and defaults to null. Time zones have only X coordinates.
            get { return GetValue(EndXProperty); }
            set { SetValue(EndXProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="EndX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EndXProperty =
            DependencyProperty.Register("EndX", typeof(object), typeof(FibonacciTimeZones), new PropertyMetadata(null, OnPropertyChanged));
        #endregion

        #region ** Levels
        /// <summary>
        /// Gets or sets the array for displaying Fibonacci levels can be located.
        /// </summary>
        public double[] Levels
        {
            // The defaults follow the Fibonacci sequence, where each term from 2 on is the sum of
            // the two before it (for example 5 + 8 = 13). The array is shared through the
            // metadata, so assign a new one instead of editing it in place.
            get { return (double[])GetValue(LevelsProperty); }
            set { SetValue(LevelsProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="Levels"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LevelsProperty =
            DependencyProperty.Register("Levels", typeof(double[]), typeof(FibonacciTimeZones), new PropertyMetadata(new double[] { 0, 1, 2, 3, 5, 8, 13, 21, 34 }, OnPropertyChanged));
        #endregion

        #region ** LabelPosition
        /// <summary>
        /// Gets or sets the text label position for the <see cref="FibonacciTimeZones"/>.
        /// </summary>
        public LabelPosition LabelPosition
        {
            // Defaults to Right.
            get { return (LabelPosition)GetValue(LabelPositionProperty); }
            set { SetValue(LabelPositionProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="LabelPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelPositionProperty =
            DependencyProperty.Register("LabelPosition", typeof(LabelPosition), typeof(FibonacciTimeZones), new PropertyMetadata(LabelPosition.Right, OnPropertyChanged));
        #endregion

        #region ** ChartType
        /// <summary>
        /// Gets the type of the chart element.
        /// </summary>
        /// <returns>The type of the chart element.</returns>
        protected override ChartType? GetChartType()
        {
            // Always reports Scatter as the underlying chart type.
            return C1.Chart.ChartType.Scatter;
        }
        #endregion

        /// <summary>
        /// Time zones use X only, so the interface's Y coordinates always return null.
        /// </summary>
        object IFibonacciExtension.StartY => null;
        object IFibonacciExtension.EndY => null;
        /// <summary>
        /// Marks this series as time zones for code that handles any IFibonacciExtension.
        /// </summary>
        FibonacciType IFibonacciExtension.FibonacciType => FibonacciType.TimeZone;
    }
}
