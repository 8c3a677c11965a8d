using System;
using System.Drawing;
using C1.Win.Chart.Localization;
using C1.Chart;
using System.Drawing.Drawing2D;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents the Break-Even series of a <see cref="FlexChart"/> control.
    /// <para>Calculates and renders Break-Even  data</para>
    /// </summary>
    public partial class BreakEven : Series, IBreakEven, ISeries, ILegendItemsProvider
    {
        private double _fixedCost, _variableCost, _salesPrice;
        private BreakEvenHelper _helper;
        /// <summary>Creates instance of the <see cref="BreakEven"/> class.</summary>
        public BreakEven() : base()
        {
            // The helper gets this series and does the value calculation, drawing and legend work
            // that the members below delegate to it.
            _helper = new BreakEvenHelper(this);
            Name = BreakEvenHelper.SeriesName;
            // The main fill takes the profit-area colour and AltStyle takes the loss-area colour,
            // so the two areas are told apart by style rather than by separate series.
            Style.FillColor = Color.FromArgb(BreakEvenHelper.ProfitAreaColor);
            AltStyle = new ChartStyle
            {
                FillColor = Color.FromArgb(BreakEvenHelper.LossAreaColor)
            };
            // This is a template string; "{value}" is filled in per point when the tooltip is
            // shown.
            Tooltip = "{value}";
        }

        #region public

        /// <summary>
        /// Gets or sets the fixed costs.
        /// </summary>
        public double FixedCost
        {
            get
            {
                return _fixedCost;
            }
            set
            {
                // A redraw happens only when the value changes. NaN never equals itself, so
                // assigning NaN redraws every time.
                if (_fixedCost != value)
                {
                    _fixedCost = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the variable cost.
        /// </summary>
        public double VariableCost
        {
            get
            {
                return _variableCost;
            }
            set
            {
                if (_variableCost != value)
                {
                    _variableCost = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the sales price.
        /// </summary>
        public double SalesPrice
        {
            get
            {
                return _salesPrice;
            }
            set
            {
                if (_salesPrice != value)
                {
                    _salesPrice = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The safety margin is drawn as a filled area, so it sets only a fill. The line elements
        /// below set a stroke with width 3 instead.
        /// </summary>
        private ChartStyle _safetyMarginStyle = new ChartStyle { FillColor = Color.FromArgb(BreakEvenHelper.SafetyMarginColor) };

        private ChartStyle _salesRevenueStyle = new ChartStyle { StrokeColor = Color.FromArgb(BreakEvenHelper.SalesRevenueColor), StrokeWidth = 3 };


        private ChartStyle _totalCostStyle = new ChartStyle { StrokeColor = Color.FromArgb(BreakEvenHelper.TotalCostColor), StrokeWidth = 3 };
        private ChartStyle _fixedCostStyle = new ChartStyle { StrokeColor = Color.FromArgb(BreakEvenHelper.FixedCostColor), StrokeWidth = 3 };
        private ChartStyle _variableCostStyle = new ChartStyle { StrokeColor = Color.FromArgb(BreakEvenHelper.VariableCostColor), StrokeWidth = 3 };

        private ChartStyle _marginalProfitStyle = new ChartStyle { StrokeColor = Color.FromArgb(BreakEvenHelper.MarginalProfitColor), StrokeWidth = 3 };

        private ChartStyle _breakEvenStyle = new ChartStyle { StrokeColor = Color.FromArgb(BreakEvenHelper.BreakEvenColor), StrokeWidth = 3 };
        /// <summary>
        /// Gets the style for the safety margin.
        /// </summary>
        public ChartStyle SafetyMarginStyle
        {
            get
            {
                return _safetyMarginStyle;
            }
        }

        /// <summary>
        /// Gets the style for the sales revenue.
        /// </summary>
        public ChartStyle SalesRevenueStyle
        {
            get
            {
                return _salesRevenueStyle;
            }
        }

        /// <summary>
        /// Gets the style for the total cost.
        /// </summary>
        public ChartStyle TotalCostStyle
        {
            get
            {
                return _totalCostStyle;
            }
        }

        /// <summary>
        /// Gets the style for the fixed cost.
        /// </summary>
        public ChartStyle FixedCostStyle
        {
            get
            {
                return _fixedCostStyle;
            }
        }

        /// <summary>
        /// Gets the style for the variable cost.
        /// </summary>
        public ChartStyle VariableCostStyle
        {
            get
            {
                return _variableCostStyle;
            }
        }

        /// <summary>
        /// Gets the style for the marginal profit.
        /// </summary>
        public ChartStyle MarginalProfitStyle
        {
            get
            {
                return _marginalProfitStyle;
            }
        }

        /// <summary>
        /// Gets the style for the break-even.
        /// </summary>
        public ChartStyle BreakEvenStyle
        {
            get
            {
                return _breakEvenStyle;
            }
        }
        #endregion

        #region internal

        /// <summary>
        /// Returns an array of data points for the specified dimension (X, Y, Y1, etc.)
        /// </summary>
        /// <param name="dim">Dimension index.</param>
        /// <returns>Array of data points.</returns>
        public override double[] GetValues(int dim)
        {
            // Every dimension is answered by the helper, so all values this series reports come
            // from its calculation.
            return _helper.GetValues(dim);
        }

        /// <summary>
        /// Occurs when the series has been rendered.
        /// </summary>
        /// <param name="e"><see cref="IRenderEngine"/> object.</param>
        protected override void OnRendered(IRenderEngine e)
        {
            // The helper draws before the base call, so whatever the base does after rendering
            // sees the break-even elements already drawn.
            _helper.Render(e);
            base.OnRendered(e);
        }

        /// <summary>
        /// Gets a value that indicates the preferred chart type for this series.
        /// </summary>
        /// <returns>ChartType value.</returns>
        protected override ChartType? GetChartType()
        {
            // The series always asks for a line chart, whatever chart type the control uses.
            return C1.Chart.ChartType.Line;
        }

        /// <summary>
        /// Gets the style with the specified name.
        /// </summary>
        /// <param name="name">_Style name.</param>
        /// <returns>_Style, if the style is not found, returns null.</returns>
        protected override _Style GetStyle(string name = null)
        {
            // The names are case-sensitive. Each match returns a new _Style built from the current
            // ChartStyle, and unknown names or null fall back to the base styles.
            switch (name)
            {
                case "SafetyMargin":
                    return SafetyMarginStyle.ToStyle();
                case "SalesRevenue":
                    return SalesRevenueStyle.ToStyle();
                case "TotalCost":
                    return TotalCostStyle.ToStyle();
                case "FixedCost":
                    return FixedCostStyle.ToStyle();
                case "VariableCost":
                    return VariableCostStyle.ToStyle();
                case "MarginalProfit":
                    return MarginalProfitStyle.ToStyle();
                case "BreakEven":
                    return BreakEvenStyle.ToStyle();
                default:
                    return base.GetStyle(name);
            }
        }

        #endregion

        #region ISeries

        /// <summary>
        /// The legend entries come from the helper, so this one series can contribute several
        /// legend items, each with its own name, style and chart type.
        /// </summary>
        int ISeries.GetLegendItemLength()
        {
            return _helper.GetLegendItemLength();
        }

        string ISeries.GetLegendItemName(int index)
        {
            return _helper.GetLegendItemName(index);
        }

        _Style ISeries.GetLegendItemStyle(int index)
        {
            return _helper.GetLegendItemStyle(index);
        }

        #endregion

        #region ILegendItemsProvider
        ChartType ILegendItemsProvider.GetChartType(int index)
        {
            return _helper.GetLegendItemChartType(index);
        }
        #endregion
    }
}
