using C1.Chart;
using C1.Chart.Finance;
using System.Windows;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// Represents a Fibonacci in a <see cref="C1FinancialChart"/>.
    /// </summary>
    public class Fibonacci : Series, IFibonacci
    {
        #region ** Low
        /// <summary>
        /// Gets or sets the low point value <see cref="Fibonacci"/>  in the <see cref="Fibonacci"/>.
        /// </summary>
        public double Low
        {
            // Defaults to NaN, so an unset Low can be told apart from a real value of 0.
            get { return (double)GetValue(LowProperty); }
            set { SetValue(LowProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="Low"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LowProperty =
            DependencyProperty.Register("Low", typeof(double), typeof(Fibonacci), new PropertyMetadata(double.NaN, OnPropertyChanged));
        #endregion

        #region ** High
        /// <summary>
        /// Gets or sets the high point value <see cref="Fibonacci"/>  in the <see cref="Fibonacci"/>.
        /// </summary>
        public double High
        {
            // Defaults to NaN like Low, which keeps an unset value separate from 0.
            get { return (double)GetValue(HighProperty); }
            set { SetValue(HighProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="High"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HighProperty =
            DependencyProperty.Register("High", typeof(double), typeof(Fibonacci), new PropertyMetadata(double.NaN, OnPropertyChanged));
        #endregion

        #region ** LabelPosition
        /// <summary>
        /// Gets or sets the text label position for the <see cref="Fibonacci"/>.
        /// </summary>
        public LabelPosition LabelPosition
        {
            // Defaults to Left. The arc and fan studies default to Top instead.
            get { return (LabelPosition)GetValue(LabelPositionProperty); }
            set { SetValue(LabelPositionProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="LabelPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelPositionProperty =
            DependencyProperty.Register("LabelPosition", typeof(LabelPosition), typeof(Fibonacci), new PropertyMetadata(LabelPosition.Left, OnPropertyChanged));
        #endregion

        #region ** Uptrend
        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="Fibonacci"/> in an uptrend or in a downtrend.
        /// </summary>
        public bool Uptrend
        {
            // Defaults to true, so a new study is an uptrend.
            get { return (bool)GetValue(UptrendProperty); }
            set { SetValue(UptrendProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="Uptrend"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UptrendProperty =
            DependencyProperty.Register("Uptrend", typeof(bool), typeof(Fibonacci), new PropertyMetadata(true, OnPropertyChanged));
        #endregion

        #region ** Levels
        /// <summary>
        /// Gets or sets the array for displaying Fibonacci levels can be located.
        /// </summary>
        public double[] Levels
        {
            // Defaults to 0, 23.6, 38.2, 50, 61.8 and 100. The default array lives in the metadata
            // and is shared by every instance. Editing its elements raises no change notification,
            // so assign a new array.
            get { return (double[])GetValue(LevelsProperty); }
            set { SetValue(LevelsProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="Levels"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LevelsProperty =
            DependencyProperty.Register("Levels", typeof(double[]), typeof(Fibonacci), new PropertyMetadata(new double[] { 0, 23.6, 38.2, 50, 61.8, 100 }, OnPropertyChanged));
        #endregion

        #region ** MaxX
        /// <summary>
        /// Gets or sets the custom max value for X-Axis.
        /// Creates limited Fibonacci.
        /// </summary>
        public object MaxX
        {
            // Typed as object so it can hold any X axis value type. It defaults to null.
            get { return GetValue(MaxXProperty); }
            set { SetValue(MaxXProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="MaxX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxXProperty =
            DependencyProperty.Register("MaxX", typeof(object), typeof(Fibonacci), new PropertyMetadata(null, OnPropertyChanged));
        #endregion

        #region ** MinX
        /// <summary>
        /// Gets or sets the custom min value for X-Axis.
        /// Creates limited Fibonacci.
        /// </summary>
        public object MinX
        {
            // Typed as object like MaxX, and it defaults to null.
            get { return GetValue(MinXProperty); }
            set { SetValue(MinXProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="MinX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinXProperty =
            DependencyProperty.Register("MinX", typeof(object), typeof(Fibonacci), new PropertyMetadata(null, OnPropertyChanged));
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
    }
}
