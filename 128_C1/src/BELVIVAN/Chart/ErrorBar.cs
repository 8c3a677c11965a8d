using System.Windows;
using _DataInfo = C1.Chart.DataInfo;
using _Rect = C1.Chart._Rect;
using _Style = C1.Chart._Style;
using C1.Chart;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Represents an error bar for a data series.
    /// </summary>
    public class ErrorBar : Series, IErrorBar
    {
        private ErrorBarHelper _helper;
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorBar"/> class.
        /// </summary>
        public ErrorBar()
        {
            // The helper holds the error-bar data cache and drawing logic for this series.
            _helper = new ErrorBarHelper(this);
        }

        /// <summary>
        /// Identifies the <see cref="Direction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DirectionProperty = 
            DependencyProperty.Register("Direction", typeof(ErrorBarDirection), typeof(ErrorBar),
            new PropertyMetadata(ErrorBarDirection.Both, Series.OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="EndStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EndStyleProperty = 
            DependencyProperty.Register("EndStyle", typeof(ErrorBarEndStyle), typeof(ErrorBar),
            new PropertyMetadata(ErrorBarEndStyle.Cap, Series.OnPropertyChanged));
        /// <summary>
        /// Identifies the <see cref="ErrorAmount"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ErrorAmountProperty = 
            DependencyProperty.Register("ErrorAmount", typeof(ErrorAmount), typeof(ErrorBar),
            new PropertyMetadata(ErrorAmount.FixedValue, OnErrorBarPropertyChanged));
        /// <summary>
        /// Identifies the <see cref="CustomPlusErrorValue"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CustomPlusErrorValueProperty = 
            DependencyProperty.Register("CustomPlusErrorValue", typeof(double), typeof(ErrorBar),
            new PropertyMetadata((double)0, OnErrorBarPropertyChanged));
        /// <summary>
        /// Identifies the <see cref="CustomMinusErrorValue"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CustomMinusErrorValueProperty = 
            DependencyProperty.Register("CustomMinusErrorValue", typeof(double), typeof(ErrorBar),
            new PropertyMetadata((double)0, OnErrorBarPropertyChanged));
        /// <summary>
        /// Identifies the <see cref="ErrorValue"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ErrorValueProperty = 
            DependencyProperty.Register("ErrorValue", typeof(double), typeof(ErrorBar),
            new PropertyMetadata((double)0, OnErrorBarPropertyChanged));
        /// <summary>
        /// Identifies the <see cref="ErrorBarStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ErrorBarStyleProperty = 
            DependencyProperty.Register("ErrorBarStyle", typeof(ChartStyle), typeof(ErrorBar),
            new PropertyMetadata(null, Series.OnPropertyChanged));

        /// <summary>
        /// Gets or sets whether the error bar is displayed for the X value, 
        /// Y value or both X and Y values of a data point.
        /// </summary>
        public ErrorBarDirection Direction
        {
            get { return (ErrorBarDirection)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the end style of the error bar.
        /// </summary>
        public ErrorBarEndStyle EndStyle
        {
            get { return (ErrorBarEndStyle)GetValue(EndStyleProperty); }
            set { SetValue(EndStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the method to be used to calculate the error amounts (specified by the 
        /// <see cref="ErrorBar.ErrorValue"/>, <see cref="ErrorBar.CustomPlusErrorValue"/> or 
        /// <see cref="ErrorBar.CustomMinusErrorValue"/> properties) of error bars.
        /// </summary>
        public ErrorAmount ErrorAmount
        {
            get { return (ErrorAmount)GetValue(ErrorAmountProperty); }
            set { SetValue(ErrorAmountProperty, value); }
        }

        /// <summary>
        /// Gets or sets the amount of positive error of the <see cref="ErrorBar"/>,
        /// the <see cref="ErrorAmount"/> property must be set to <see cref="C1.Chart.ErrorAmount.CustomValue"/>.
        /// </summary>
        public double CustomPlusErrorValue
        {
            get { return (double)GetValue(CustomPlusErrorValueProperty); }
            set { SetValue(CustomPlusErrorValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the amount of negative error of the <see cref="ErrorBar"/>,
        /// the <see cref="ErrorAmount"/> property must be set to CustomValue.
        /// </summary>
        public double CustomMinusErrorValue
        {
            get { return (double)GetValue(CustomMinusErrorValueProperty); }
            set { SetValue(CustomMinusErrorValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the common amount of error of the <see cref="ErrorBar"/>,
        /// the <see cref="ErrorAmount"/> property must be set to other value than 
        /// <see cref="C1.Chart.ErrorAmount.CustomValue"/> or <see cref="C1.Chart.ErrorAmount.StandardDeviation"/>.
        /// </summary>
        public double ErrorValue
        {
            get { return (double)GetValue(ErrorValueProperty); }
            set { SetValue(ErrorValueProperty, value); }
        }
        /// <summary>
        /// Gets or sets the style of the error bars.
        /// </summary>
        public ChartStyle ErrorBarStyle
        {
            get { return (ChartStyle)GetValue(ErrorBarStyleProperty); }
            set { SetValue(ErrorBarStyleProperty, value); }
        }

        /// <summary>
        /// The cache is cleared before the base handler so any redraw it triggers recomputes the
        /// amounts from the new settings.
        /// </summary>
        static void OnErrorBarPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ErrorBar errBars = obj as ErrorBar;
            if (errBars != null)
            {
                errBars.ClearData();
            }
            Series.OnPropertyChanged(obj, args);
        }

        internal void ClearData()
        {
            _helper.ClearCache();
        }

        /// <summary>
        /// Forces symbol rendering through OnSymbolRendered so each point gets a chance to draw its
        /// error bar.
        /// </summary>
        protected override bool HasCustomSymbol 
        {
            get { return true; }
        }

        /// <summary>
        /// The data range is widened by the helper so error bars extending past the points stay
        /// inside the axes.
        /// </summary>
        protected override _Rect? GetDataRect(_Rect currentRect)
        {
            return _helper.GetDataRect(currentRect);
        }

        protected override void OnSymbolRendered(IRenderEngine engine, int i, double x, double y)
        {
            // The base symbol is drawn first, then the error bar for point i at the same pixel
            // position.
            base.OnSymbolRendered(engine, i, x, y);
            _helper.DrawErrorBar(engine, i, x, y);
        }

        protected override void SetStyle(_Style style, string name)
        {
            var s = style != null ? new ChartStyle(style) : null;
            // The "ErrorBar" name is routed to ErrorBarStyle; every other name goes to the series'
            // normal styles.
            if (name == "ErrorBar")
            {
                ErrorBarStyle = s;
            }
            else
            {
                base.SetStyle(style, name);
            }
        }

        protected override _Style GetStyle(string name = null)
        {
            if (name == "ErrorBar")
            {
                // Returns null when no ErrorBarStyle is set, leaving the caller to choose
                // defaults.
                return ErrorBarStyle?.ToStyle();
            }
            return base.GetStyle(name);
        }
    }
}
