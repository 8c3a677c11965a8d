/*
 * Three MACD series types share the fast, slow and smoothing periods, which read and write the
 * calculator cast to BaseMacdCalculator. Macd swaps in a MacdCalculator and exposes its MACD and
 * signal arrays, two named line styles and a two-entry legend. Its GetItem builds a dynamic record
 * from a source item plus the aligned MACD and signal values. MacdHistogram keeps the base
 * calculator and reports Column only when read through IFinancialSeries.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;

using C1.Chart;
using C1.Chart.Finance;
using C1.Win.Chart.Finance.Localization;

namespace C1.Win.Chart.Finance
{
    /// <summary>
    /// The period properties cast _calc to BaseMacdCalculator, so any override of CreateCalculator
    /// in a derived class has to return that type or a subtype.
    /// </summary>
    public class MacdBase : C1.Win.Chart.Finance.IndicatorBase
    {
        #region Ctor

        public MacdBase()
        {
        }
        #endregion Ctor

        #region Public Properties

        /// <summary>
        /// Gets or sets the fast exponential moving average period for the MACD line.
        /// </summary>
        [C1Description("MacdBase.FastPeriod", "Gets or sets the fast exponential moving average period for the MACD line.")]
        public int FastPeriod
        {
            get
            {
                return ((BaseMacdCalculator)_calc).FastPeriod;
            }
            set
            {
                ((BaseMacdCalculator)_calc).FastPeriod = value;
            }
        }

        /// <summary>
        /// Gets or sets the slow exponential moving average period for the MACD line.
        /// </summary>
        [C1Description("MacdBase.SlowPeriod", "Gets or sets the slow exponential moving average period for the MACD line.")]
        public int SlowPeriod
        {
            get
            {
                return ((BaseMacdCalculator)_calc).SlowPeriod;
            }
            set
            {
                ((BaseMacdCalculator)_calc).SlowPeriod = value;
            }
        }

        /// <summary>
        /// Gets or sets the exponential moving average period for the signal line.
        /// </summary>
        [C1Description("MacdBase.SmoothingPeriod", "Gets or sets the exponential moving average period for the signal line.")]
        public int SmoothingPeriod
        {
            get
            {
                return ((BaseMacdCalculator)_calc).SmoothingPeriod;
            }
            set
            {
                ((BaseMacdCalculator)_calc).SmoothingPeriod = value;
            }
        }
        #endregion

        #region Protected methods
        internal override BaseIndicatorCalculator CreateCalculator()
        {
            return new BaseMacdCalculator();
        }
        #endregion
    }

    /// <summary>
    /// Represents a <see cref="C1.Win.Chart.Finance.FinancialChart"/> of <see cref="C1.Chart.Finance.FinancialChartType.Macd"/>.
    /// </summary>
    public class Macd : MacdBase, IMacd, IOverlayIndicator, ISeries
    {
        #region Fields

        private ChartStyle _macdLineStyle;
        private ChartStyle _signalLineStyle;

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// The base constructor has already created the calculator by the time these style objects
        /// are made.
        /// </summary>
        public Macd() : base()
        {
            _macdLineStyle = new ChartStyle();
            _signalLineStyle = new ChartStyle();
        }

        #endregion //Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the macd line style.
        /// </summary>
        [C1Description("Macd.MacdLineStyle", "Gets or sets the macd line style.")]
        public ChartStyle MacdLineStyle
        {
            // Read-only: the style object is fixed at construction and changed in place, including
            // by SetStyle with the name MacdLine.
            get
            {
                return _macdLineStyle;
            }
        }

        /// <summary>
        /// Gets or sets the signal line style.
        /// </summary>
        [C1Description("Macd.SignalLineStyle", "Gets or sets the signal line style.")]
        public ChartStyle SignalLineStyle
        {
            get
            {
                return _signalLineStyle;
            }
        }
        #endregion

        #region IMACD

        /// <inheritdoc/>
        public double[] MacdXVals
        {
            get
            {
                // The as-cast works because this class's CreateCalculator returns a
                // MacdCalculator.
                return (_calc as MacdCalculator).MacdXVals;
            }
        }

        /// <inheritdoc/>
        public double[] MacdVals
        {
            get
            {
                return (_calc as MacdCalculator).MacdVals;
            }
        }

        /// <inheritdoc/>
        public double[] SignalXVals
        {
            get
            {
                return (_calc as MacdCalculator).SignalXVals;
            }
        }

        /// <inheritdoc/>
        public double[] SignalVals
        {
            get
            {
                return (_calc as MacdCalculator).SignalVals;
            }
        }

        /// <summary>
        /// Reports the source length the calculator recorded, which GetItem also uses to align the
        /// shorter arrays.
        /// </summary>
        int IOverlayIndicator.OriginalLength
        {
            get
            {
                return _calc.OriginalLength;
            }
        }

        #endregion IMACD

        #region Data retrieval

        int ISeries.GetLegendItemLength()
        {
            // The legend shows two entries, one for the MACD line and one for the signal line.
            return 2;
        }

        string ISeries.GetLegendItemName(int index)
        {
            if (Name != null)
            {
                // Entry names come from splitting Name on commas: a Name of "MACD,Signal" gives
                // both entries, while a Name with no comma leaves index 1 with null.
                string[] strs = Name.Split(',');
                if (strs != null && strs.Length > index)
                {
                    return strs[index];
                }
            }

            return null;
        }

        C1.Chart._Style ISeries.GetLegendItemStyle(int index)
        {
            // Index 0 uses the MacdLine style and any other index uses the SignalLine style.
            if(index == 0)
            {
                return GetStyle("MacdLine");
            }
            else
            {
                return GetStyle("SignalLine");
            }
        }


        protected override object GetItem(int index)
        {
            // Unlike the base override, index is used directly against the source, because the
            // MACD and signal arrays are aligned separately below.
            var src = GetOriginalItem(index);

            double[] macds = MacdVals;
            double[] signals = SignalVals;
            int l1 = macds.Length;
            int l2 = signals.Length;
            var origLen = _calc.OriginalLength;

            dynamic item = new ExpandoObject();
            var values = item as IDictionary<string, object>;
            // Every public instance property of the source item is copied into the expando by
            // name, so the record keeps the original fields.
            foreach (PropertyInfo pi in src.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                values.Add(pi.Name, DataUtils.GetValue(src, pi.Name));
            }

            // Both arrays end at the last source point: with 100 source points and 75 MACD values,
            // index 30 maps to 5, while index 24 gives -1 and that record gets no Macd member.
            var realIndex = l1 + index - origLen;
            if (realIndex >= 0)
            {
                item.Macd = macds[realIndex];
            }

            // The signal array is aligned the same way using its own length, so each member is
            // added only where its own array reaches.
            realIndex = l2 + index - origLen;
            if (realIndex >= 0)
            {
                item.Signal = signals[realIndex];
            }

            return item;
        }

        #endregion //Data retrieval

        #region Protected methods

        internal override BaseIndicatorCalculator CreateCalculator()
        {
            return new MacdCalculator();
        }

        protected override _Style GetStyle(string name = null)
        {
            // The two line names are served from this series' own ChartStyle objects; any other
            // name falls through to the base style.
            if (name == "MacdLine")
            {
                return _macdLineStyle.ToStyle();
            }
            else if (name == "SignalLine")
            {
                return _signalLineStyle.ToStyle();
            }

            return base.GetStyle(name);
        }

        protected override void SetStyle(_Style style, string name)
        {
            if (name == "MacdLine")
            {
                // Writes into the existing style object and returns at once, so the base never
                // also stores this named style.
                _macdLineStyle.FromStyle(style);
                return;
            }
            else if (name == "SignalLine")
            {
                _signalLineStyle.FromStyle(style);
                return;
            }

            base.SetStyle(style, name);
        }
        #endregion //Protected methods
    }

    /// <summary>
    /// Represents a <see cref="C1.Win.Chart.Finance.FinancialChart"/> of <see cref="C1.Chart.Finance.FinancialChartType.Macd"/>.
    /// </summary>
    public class MacdHistogram : MacdBase, IFinancialSeries
    {
        #region Public Properties

        /// <summary>
        /// Explicit reimplementation: callers going through IFinancialSeries see Column, while the
        /// public ChartType inherited from IndicatorBase still reads Line.
        /// </summary>
        FinancialChartType? IFinancialSeries.ChartType
        {
            get
            {
                return FinancialChartType.Column;
            }
        }
        #endregion
    }
}
