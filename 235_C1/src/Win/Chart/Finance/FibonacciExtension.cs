using C1.Chart;
using C1.Chart.Finance;
using C1.Win.Chart.Localization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using Chart = C1.Win.Chart;
using FlexChart = C1.Win.Chart.FlexChart;

namespace C1.Win.Chart.Finance
{
    /// <summary>
    /// Defines a FibonacciExtension object that can be used to plot on a <see cref='FlexChart'/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class FibonacciExtension : Series, IFibonacciExtension
    {
        #region Fields
        /// <summary>
        /// The start and end points are never derived from the data; they stay null until set.
        /// </summary>
        private object _startX, _startY, _endX, _endY;
        /// <summary>
        /// These fields are internal so that derived constructors can seed their defaults without
        /// going through the setters, which would call Invalidate.
        /// </summary>
        internal double[] _levels;
        internal LabelPosition _labelPosition;
        #endregion

        #region Ctors
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the starting x data point for the FibonacciArcs. This value can be number or a Date object (for time-based data). Unlike some of the other Fibonacci tools, the starting x is not calculated automatically if undefined.
        /// </summary>
        [C1Description("FibonacciExtension.StartX", "Gets or sets the starting x data point for the FibonacciArcs. This value can be number or a Date object (for time-based data). Unlike some of the other Fibonacci tools, the starting x is not calculated automatically if undefined.")]
        public object StartX
        {
            get { return _startX; }
            set
            {
                // This is a reference comparison on object, so an equal value in a new box still
                // invalidates.
                if (_startX != value)
                {
                    _startX = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the ending y data point for the FibonacciArcs. Unlike some of the other Fibonacci tools, the ending y is not calculated automatically if undefined.
        /// </summary>
        [C1Description("FibonacciExtension.StartY", "Gets or sets the ending y data point for the FibonacciArcs. Unlike some of the other Fibonacci tools, the ending y is not calculated automatically if undefined.")]
        public object StartY
        {
            get { return _startY; }
            set
            {
                if (_startY != value)
                {
                    _startY = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the ending x data point for the FibonacciArcs. This value can be number or a Date object (for time-based data). Unlike some of the other Fibonacci tools, the ending x is not calculated automatically if undefined.
        /// </summary>
        [C1Description("FibonacciExtension.EndX", "Gets or sets the ending x data point for the FibonacciArcs. This value can be number or a Date object (for time-based data). Unlike some of the other Fibonacci tools, the ending x is not calculated automatically if undefined.")]
        public object EndX
        {
            get { return _endX; }
            set
            {
                if (_endX != value)
                {
                    _endX = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the ending y data point for the FibonacciArcs. Unlike some of the other Fibonacci tools, the ending y is not calculated automatically if undefined.
        /// </summary>
        [C1Description("FibonacciExtension.EndY", "Gets or sets the ending y data point for the FibonacciArcs. Unlike some of the other Fibonacci tools, the ending y is not calculated automatically if undefined.")]
        public object EndY
        {
            get { return _endY; }
            set
            {
                if (_endY != value)
                {
                    _endY = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the array of levels for plotting.
        /// </summary>
        [C1Description("FibonacciExtension.Levels", "Gets or sets the array of levels for plotting.")]
        public double[] Levels
        {
            get { return _levels; }
            set
            {
                // Only replacing the array is detected; changing its elements in place does not
                // redraw.
                if (_levels != value)
                {
                    _levels = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the LabelPosition for levels in FibonacciFans tool.
        /// </summary>
        [C1Description("FibonacciExtension.LabelPosition", "Gets or sets the LabelPosition for levels in FibonacciFans tool.")]
        public LabelPosition LabelPosition
        {
            get { return _labelPosition; }
            set
            {
                if (_labelPosition != value)
                {
                    _labelPosition = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Protected/Internal/Private methods
        /// <summary>
        /// All extension tools are drawn over a Scatter series.
        /// </summary>
        protected override ChartType? GetChartType()
        {
            return C1.Chart.ChartType.Scatter;
        }
        /// <summary>
        /// This is the fallback for derived classes that do not re-implement IFibonacciExtension.
        /// Each shown subclass re-implements it and supplies its own type.
        /// </summary>
        FibonacciType IFibonacciExtension.FibonacciType
        {
            get
            {
                return FibonacciType.Arc;
            }
        }
        #endregion
    }
}
