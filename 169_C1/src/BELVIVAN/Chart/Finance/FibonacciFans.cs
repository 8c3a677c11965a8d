using C1.Chart;
using C1.Chart.Finance;
using System.Windows;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// Represents a Fibonacci fans in a <see cref="C1FinancialChart"/>.
    /// </summary>
    public class FibonacciFans : Series, IFibonacciExtension
    {
        #region ** StartX
        /// <summary>
        /// Gets or sets X coordinate of start Fibonacci fans.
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
            DependencyProperty.Register("StartX", typeof(object), typeof(FibonacciFans), new PropertyMetadata(null, OnPropertyChanged));
        #endregion

        #region ** StartY
        /// <summary>
        /// Gets or sets Y coordinate of start Fibonacci fans.
        /// </summary>
        public object StartY
        {
            // Typed as object and defaults to null.
            get { return GetValue(StartYProperty); }
            set { SetValue(StartYProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="StartY"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartYProperty =
            DependencyProperty.Register("StartY", typeof(object), typeof(FibonacciFans), new PropertyMetadata(null, OnPropertyChanged));
        #endregion

        #region ** EndX
        /// <summary>
        /// Gets or sets X coordinate of end Fibonacci fans.
        /// </summary>       
        public object EndX
        {
            // Typed as object and defaults to null. It pairs with EndY to give the end point.
            get { return GetValue(EndXProperty); }
            set { SetValue(EndXProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="EndX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EndXProperty =
            DependencyProperty.Register("EndX", typeof(object), typeof(FibonacciFans), new PropertyMetadata(null, OnPropertyChanged));
        #endregion

        #region ** EndY
        /// <summary>
        /// Gets or sets Y coordinate of end Fibonacci fans.
        /// </summary>
        public object EndY
        {
            // Typed as object and defaults to null.
            get { return GetValue(EndYProperty); }
            set { SetValue(EndYProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="EndY"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EndYProperty =
            DependencyProperty.Register("EndY", typeof(object), typeof(FibonacciFans), new PropertyMetadata(null, OnPropertyChanged));

        #endregion

        #region ** Levels
        /// <summary>
        /// Gets or sets the array for displaying Fibonacci levels can be located.
        /// </summary>
        public double[] Levels
        {
            // Defaults to 0, 23.6, 38.2, 50, 61.8 and 100, the same as Fibonacci. The default
            // array is shared by all instances. Assign a new array, because editing elements
            // raises no change notification.
            get { return (double[])GetValue(LevelsProperty); }
            set { SetValue(LevelsProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="Levels"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LevelsProperty =
            DependencyProperty.Register("Levels", typeof(double[]), typeof(FibonacciFans), new PropertyMetadata(new double[] { 0, 23.6, 38.2, 50, 61.8, 100 }, OnPropertyChanged));
        #endregion

        #region ** LabelPosition
        /// <summary>
        /// Gets or sets the text label position for the <see cref="FibonacciFans"/>.
        /// </summary>
        public LabelPosition LabelPosition
        {
            // Defaults to Top.
            get { return (LabelPosition)GetValue(LabelPositionProperty); }
            set { SetValue(LabelPositionProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="LabelPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelPositionProperty =
            DependencyProperty.Register("LabelPosition", typeof(LabelPosition), typeof(FibonacciFans), new PropertyMetadata(LabelPosition.Top, OnPropertyChanged));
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
        /// Marks this series as a fan for code that handles any IFibonacciExtension.
        /// </summary>
        FibonacciType IFibonacciExtension.FibonacciType => FibonacciType.Fan;
    }
}
