using System;
using System.Drawing;
using C1.Chart;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents an error bar series.
    /// </summary>
    public class ErrorBar : Series, IErrorBar
    {
        #region fields
        private ErrorBarDirection _direction;
        private ErrorBarEndStyle _endStyle;
        private ErrorAmount _errorAmount;
        private double _errorValue;
        private ErrorBarHelper _helper;
        private double _customPlusErrorValue;
        private double _customMinusErrorValue;
        private ChartStyle _errorBarStyle;
        #endregion

        /// <summary>
        /// Initializes an instance of <see cref="ErrorBar"/> type.
        /// </summary>
        public ErrorBar()
        {
            _errorBarStyle = new ChartStyle() { StrokeColor = Color.Black, StrokeWidth = 2 };
            // Changes made through ErrorBarStyle, which has no setter of its own, reach the chart
            // only through this handler.
            _errorBarStyle.PropertyChanged += (s, e) => Invalidate();
            // The helper is created last and receives this series, so the style above already
            // exists when it is built.
            _helper = new ErrorBarHelper(this);
        }

        #region public properties
        /// <summary>
        /// Gets or sets a value that specifies the direction of the error.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("ErrorBar.Direction", "Gets or sets a value that specifies the direction of the error.")]
        public ErrorBarDirection Direction
        {
            get
            {
                return _direction;
            }
            set
            {
                // Assigning the current value again is a no-op and does not trigger a redraw.
                if (_direction != value)
                {
                    _direction = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the end style of the series.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("ErrorBar.EndStyle", "Gets or sets a value that specifies the end style of the series.")]
        public ErrorBarEndStyle EndStyle
        {
            get
            {
                return _endStyle;
            }
            set
            {
                if (_endStyle != value)
                {
                    _endStyle = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the error amount of the series.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("ErrorBar.ErrorAmount", "Gets or sets a value that specifies the error amount of the series.")]
        public ErrorAmount ErrorAmount
        {
            get
            {
                return _errorAmount;
            }
            set
            {
                if (_errorAmount != value)
                {
                    _errorAmount = value;
                    // Clear the helper's cache before redrawing so the next render and data
                    // rectangle use the new amount type rather than stale values.
                    _helper.ClearCache();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the custom plus error value.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("ErrorBar.CustomPlusErrorValue", "Gets or sets a value that specifies the custom plus error value.")]
        public double CustomPlusErrorValue
        {
            get
            {
                return _customPlusErrorValue;
            }
            set
            {
                if (_customPlusErrorValue != value)
                {
                    _customPlusErrorValue = value;
                    // The cached values depend on the custom values only when ErrorAmount is
                    // Custom, so a change in any other mode just stores the value and redraws
                    // nothing; switching ErrorAmount to Custom later clears the cache and picks it
                    // up.
                    if (_errorAmount == ErrorAmount.Custom)
                    {
                        _helper.ClearCache();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the cumstom minus error value.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("ErrorBar.CustomMinusErrorValue", "Gets or sets a value that specifies the cumstom minus error value.")]
        public double CustomMinusErrorValue
        {
            get
            {
                return _customMinusErrorValue;
            }
            set
            {
                if (_customMinusErrorValue != value)
                {
                    _customMinusErrorValue = value;
                    if (_errorAmount == ErrorAmount.Custom)
                    {
                        _helper.ClearCache();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the error value of the series.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("ErrorBar.ErrorValue", "Gets or sets a value that specifies the error value of the series.")]
        public double ErrorValue
        {
            get
            {
                return _errorValue;
            }
            set
            {
                if (_errorValue != value)
                {
                    _errorValue = value;
                    // The error value feeds the helper's cached values, so the cache must be
                    // cleared before Invalidate or the old amount would still be drawn.
                    _helper.ClearCache();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the style of the error bar.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("ErrorBar.ErrorBarStyle", "Gets the style of the error bar.")]
        public ChartStyle ErrorBarStyle
        {
            get { return _errorBarStyle; }
        }
        #endregion

        #region protected members
        /// <summary>
        /// Gets a value that shows whether this series draws symbols of its own
        /// (does not use those provided by FlexChart).
        /// </summary>
        protected override bool HasCustomSymbol
        {
            // True tells the chart this series renders its own symbol, which routes each point
            // through OnSymbolRendered.
            get { return true; }
        }

        /// <summary>
        /// Gets a data rectangle.
        /// </summary>
        /// <param name="currentRect">Current data rectangle.</param>
        protected override _Rect? GetDataRect(_Rect currentRect)
        {
            // The helper may return a larger rectangle so the bars at the extreme points fit
            // inside the data area; null is allowed by the return type.
            return _helper.GetDataRect(currentRect);
        }

        /// <summary>
        /// Draws an error bar.
        /// </summary>
        /// <param name="engine">The render engine to draw on.</param>
        /// <param name="i">Index to draw symbol for.</param>
        /// <param name="x">The x-coordinate of the center of the symbol.</param>
        /// <param name="y">The y-coordinate of the center of the symbol.</param>
        protected override void OnSymbolRendered(IRenderEngine engine, int i, double x, double y)
        {
            // The base symbol is drawn first, so the error bar is painted over it.
            base.OnSymbolRendered(engine, i, x, y);
            _helper.DrawErrorBar(engine, i, x, y);
        }

        protected override void SetStyle(_Style style, string name)
        {
            // The name "ErrorBar" addresses the error bar's line style; it is copied into the
            // existing ChartStyle instance, so the PropertyChanged handler stays attached, and the
            // base series style is left untouched.
            if (name == "ErrorBar")
            {
                _errorBarStyle.FromStyle(style);
                return;
            }
            base.SetStyle(style, name);
        }

        protected override _Style GetStyle(string name = null)
        {
            // Mirrors SetStyle: "ErrorBar" returns a converted copy of the bar style, and every
            // other name, including null, goes to the base series.
            if (name == "ErrorBar")
            {
                return _errorBarStyle.ToStyle();
            }
            return base.GetStyle(name);
        }
        #endregion
    }
}
