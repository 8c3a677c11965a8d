/*
 * Extends the financial chart options with point-and-figure settings: square grid, scaling and an
 * ATR period. Each setter invalidates only when the value changes. GetOption answers three extra
 * names before deferring to the base lookup, so these values reach the chart through
 * IChart.GetOption once an instance is assigned to FinancialChart.Options.
 */
using C1.Chart.Finance;
using C1.Win.Chart.Finance.Localization;
using System.ComponentModel;

namespace C1.Win.Chart.Finance
{
    /// <summary>
    /// Provides additinoal options for displaying a <see cref='FinancialChart'/> of <see cref="FinancialChartType.PointAndFigure"/>.
    /// </summary>
    public class PointAndFigureOptions : FinancialChartOptions
    {
        /// <summary>
        /// Used by both the field initializer and the DefaultValue attribute, so the designer's
        /// default matches the real starting value of 14.
        /// </summary>
        private const int DEF_PERIOD = 14;

        private bool _squareGrid;
        private PointAndFigureScaling _scaling;
        private int _period = DEF_PERIOD;

        /// <summary>
        /// Specifies whether the Point and Figure chart has square grid.
        /// The default value is false.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("PointAndFigureOptions.SquareGrid", "Specifies whether the Point and Figure chart has square grid. The default value is false.")]
        public bool SquareGrid
        {
            get
            {
                return _squareGrid;
            }
            set
            {
                if (_squareGrid != value)
                {
                    _squareGrid = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The designer treats Traditional as the default and leaves it out of generated code when
        /// the value matches.
        /// </summary>
        [DefaultValue(PointAndFigureScaling.Traditional)]
        public PointAndFigureScaling Scaling
        {
            get
            {
                return _scaling;
            }
            set
            {
                if (_scaling != value)
                {
                    _scaling = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies the ATR period for Point and Figure chart.
        /// The default value is 14.
        /// </summary>
        [DefaultValue(DEF_PERIOD)]
        [C1Description("PointAndFigureOptions.Period", "Specifies the ATR period for Point and Figure chart. The default value is 14.")]
        public int Period
        {
            get
            {
                return _period;
            }
            set
            {
                if (_period != value)
                {
                    _period = value;
                    Invalidate();
                }
            }
        }


        internal override object GetOption(string name)
        {
            // Keys carry a PointAndFigure prefix instead of matching the property names, so
            // lookups need exactly these strings; any other name goes to the base switch, which
            // returns null for names it does not list.
            switch (name)
            {
                case "PointAndFigureSquareGrid":
                    return SquareGrid;
                case "PointAndFigureScaling":
                    return Scaling;
                case "PointAndFigurePeriod":
                    return Period;
                default:
                    return base.GetOption(name);
            }
        }
    }
}
