/*
 * Base for indicator series that delegate their numbers to a calculator created by a virtual
 * factory. GetValues feeds the four raw data dimensions to the calculator, and GetItem shifts
 * indices so items line up with the calculator's shorter output. The calculator's PropertyChanged
 * event invalidates the series, and a data source change clears the calculator's cache first.
 */
using System.ComponentModel;

using C1.Chart;
using C1.Chart.Finance;
using C1.Win.Chart.Finance.Localization;

namespace C1.Win.Chart.Finance
{
    ///<summary>
    /// Represents a <see cref='FinancialSeries'/> object which is bound to selected columns in the data source.
    ///</summary>
    public class IndicatorBase : FinancialSeries, ISeries
    {
        #region Constructors
        internal IndicatorBase():base()
        {
            // CreateCalculator is virtual and called from this constructor, so a derived override
            // runs before the derived constructor body. Period's setter does not invalidate by
            // itself; it relies on this subscription.
            _calc = CreateCalculator();
            _calc.PropertyChanged += (object s, PropertyChangedEventArgs e) =>
            {
                Invalidate();
            };
        }
        #endregion //Constructors

        /// <summary>
        /// Gets the series type.
        /// </summary>
        [C1Description("IndicatorBase.ChartType", "Gets the series type.")]
        public override FinancialChartType? ChartType
        {
            // The public type always reads Line, while through ISeries it reads Scatter; both
            // setters ignore assignments.
            get
            {
                return FinancialChartType.Line;
            }
            set
            {
                // do nothing
            }
        }

        #region Public Properties
        internal BaseIndicatorCalculator _calc;

        internal virtual BaseIndicatorCalculator CreateCalculator()
        {
            return null;
        }

        ChartType? ISeries.ChartType
        {
            get
            {
                return C1.Chart.ChartType.Scatter;
            }

            set
            {
                 // do nothing
            }
        }

        /// <summary>
        /// Gets or sets the period.
        /// </summary>
        [C1Description("IndicatorBase.Period", "Gets or sets the period.")]
        public int Period
        {
            get
            {
                return _calc.Period;
            }
            set
            {
                _calc.Period = value;
            }
        }
        #endregion

        #region Protected methods
        protected override void OnDataSourceChanged()
        {
            // The cache is cleared before the base handler runs, so nothing reads cached results
            // computed from the old source.
            _calc.ClearCache();
            base.OnDataSourceChanged();
        }
        #endregion Protected methods

        #region Data retrieval
        public override double[] GetValues(int dim)
        {
            var calc = _calc;

            // Every call hands the calculator all four base dimensions, passing dimension 1 before
            // 0, then 2 and 3, whichever dim is requested.
            return calc.GetValues(dim,
                    base.GetValues(1),
                    base.GetValues(0),
                    base.GetValues(2),
                    base.GetValues(3));
        }

        protected override object GetItem(int index)
        {
            int origLen = _calc.OriginalLength;
            int len = _calc.Length;
            // Maps an index in the indicator output onto the source: with 100 original points and
            // 87 computed values, index 0 reads source item 13.
            int realIndex = origLen - len + index;
            return base.GetItem(realIndex);
        }

        protected object GetOriginalItem(int index)
        {
            // Returns the source item with no offset, for derived types that align values
            // themselves.
            return base.GetItem(index);
        }
        #endregion
    }
}
