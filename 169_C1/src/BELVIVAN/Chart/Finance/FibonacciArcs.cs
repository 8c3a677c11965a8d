using C1.Chart;
using C1.Chart.Finance;
using System.Windows;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// Represents a Fibonacci arcs in a <see cref="C1FinancialChart"/>.
    /// </summary>
    public class FibonacciArcs : Series, IFibonacciExtension
    {
        #region ** StartX
        /// <summary>
        /// Gets or sets X coordinate of start Fibonacci arcs.
        /// </summary>
        public object StartX
        {
            // Typed as object so it can hold any X axis value, such as a date. It defaults to
            // null.
            get { return GetValue(StartXProperty); }
            set { SetValue(StartXProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="StartX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartXProperty =
            DependencyProperty.Register("StartX", typeof(object), typeof(FibonacciArcs), new PropertyMetadata(null, OnPropertyChanged));
        #endregion

        #region ** StartY
        /// <summary>
        /// Gets or sets Y coordinate of start Fibonacci arcs.
        /// </summary>
        public object StartY
        {
            // Typed as object and defaults to null. Together with StartX it gives the start point.
            get { return GetValue(StartYProperty); }
            set { SetValue(StartYProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="StartY"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartYProperty =
            DependencyProperty.Register("StartY", typeof(object), typeof(FibonacciArcs), new PropertyMetadata(null, OnPropertyChanged));
        #endregion

        #region ** EndX
        /// <summary>
        /// Gets or sets X coordinate of end Fibonacci arcs.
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
            DependencyProperty.Register("EndX", typeof(object), typeof(FibonacciArcs), new PropertyMetadata(null, OnPropertyChanged));
        #endregion

        #region ** EndY
        /// <summary>
        /// Gets or sets Y coordinate of end Fibonacci arcs.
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
            DependencyProperty.Register("EndY", typeof(object), typeof(FibonacciArcs), new PropertyMetadata(null, OnPropertyChanged));

        #endregion

        #region ** Levels
        /// <summary>
        /// Gets or sets the array for displaying Fibonacci levels can be located.
        /// </summary>
        public double[] Levels
        {
            // Defaults to 38.2, 50 and 61.8, with no 0 or 100 level, unlike Fibonacci and
            // FibonacciFans. The default array is shared by all instances through the metadata.
            // Assign a new array rather than editing elements, because element edits raise no
            // change notification.
            get { return (double[])GetValue(LevelsProperty); }
            set { SetValue(LevelsProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="Levels"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LevelsProperty =
            DependencyProperty.Register("Levels", typeof(double[]), typeof(FibonacciArcs), new PropertyMetadata(new double[] { 38.2, 50, 61.8 }, OnPropertyChanged));
        #endregion

        #region ** LabelPosition
        /// <summary>
        /// Gets or sets the text label position for the <see cref="FibonacciArcs"/>.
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
            DependencyProperty.Register("LabelPosition", typeof(LabelPosition), typeof(FibonacciArcs), new PropertyMetadata(LabelPosition.Top, OnPropertyChanged));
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
        /// This value is what tells arcs apart from fans and time zones, which implement the same
        /// interface.
        /// </summary>
        FibonacciType IFibonacciExtension.FibonacciType => FibonacciType.Arc;
    }
}
