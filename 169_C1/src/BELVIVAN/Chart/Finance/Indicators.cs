using C1.Chart;
using C1.Chart.Finance;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;
using System.Windows;
using IFinancialSeries = C1.Chart.Finance.IFinancialSeries;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// Specifies the base indicator.
    /// </summary>
    public class IndicatorBase : FinancialSeries, ISeries, IStyleProvider, IFinancialSeries
    {

        #region ctor
        /// <summary>
        /// The virtual CreateCalculator runs here, before the subclass constructor body. An
        /// override must therefore not depend on state set in that body. It must also return a
        /// non-null calculator, because the subscription below uses it at once.
        /// </summary>
        internal IndicatorBase()
        {
            _calc = CreateCalculator();
            // Any change inside the calculator, such as a period pushed from a dependency
            // property, invalidates the series so it is redrawn with the new values.
            _calc.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };
        }
        #endregion

        #region public properties
        /// <summary>
        /// Identifies the <see cref="IndicatorBase.Period"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PeriodProperty =
            DependencyProperty.Register("Period", typeof(int), typeof(IndicatorBase), new PropertyMetadata(14, OnPeriodChanged));


        /// <summary>
        /// Gets or sets the period used to calculate the indicator.
        /// </summary>
        public int Period
        {
            get
            {
                // The property-changed callback fires only on an actual change. Until Period is
                // assigned something other than 14, the calculator keeps the period it was created
                // with.
                return (int)GetValue(PeriodProperty);
            }
            set
            {
                SetValue(PeriodProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the chart type used to represent indicator data. Always <see cref="FinancialChartType.Line"/>
        /// </summary>
        public override FinancialChartType ChartType
        {
            // Always Line, whatever was assigned. The setter below discards the value, so an
            // indicator cannot be switched to another financial chart type through this property.
            get
            {
                return FinancialChartType.Line;
            }
            set
            {
            }
        }
        #endregion

        #region object model

        /// <summary>
        /// Subclasses cast this to their own calculator type. Their getters and callbacks rely on
        /// CreateCalculator having returned that type.
        /// </summary>
        internal BaseIndicatorCalculator _calc;
        internal virtual BaseIndicatorCalculator CreateCalculator()
        {
            return null;
        }
        #endregion

        #region overrides

        // override to prevent caching of calculations
        protected override void OnItemsSourceChanged()
        {
            // Clear the cache before the base handler runs, so the recalculation it triggers uses
            // the new items and not results from the old source.
            _calc.ClearCache();
            base.OnItemsSourceChanged();
        }
        /// <summary>
        /// Gets a data object at specified index.
        /// </summary>
        /// <param name="index">Index of data object.</param>
        /// <returns>Data object.</returns>
        protected override object GetItem(int index)
        {
            // The calculator output is shorter than the input, because the leading points lack
            // enough history. A display index is shifted past that padding. For example, 100
            // source items and 87 values give a padding of 13, so index 0 maps to source item 13.
            var OriginalLength = _calc.OriginalLength;
            var DataLength = _calc.Length;
            var PaddedLength = OriginalLength - DataLength;

            var OriginalIndex = PaddedLength + index;
            return (base.GetItem(OriginalIndex));
        }

        // gets original items in compatible format
        protected object GetOriginalItem(int index)
        {
            // Unshifted access to the source items, for subclasses that align several output
            // arrays themselves.
            return base.GetItem(index);
        }
        #endregion

        #region event handlers
        static void OnPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((IndicatorBase)d)._calc.Period = ((IndicatorBase)d).Period;
        }
        #endregion
        #region overrides

        public override double[] GetValues(int dim)
        {
            // The base dimensions are passed in the order 1, 0, 2, 3. This order must match the
            // parameter order of the calculator's GetValues.
            return _calc.GetValues(dim, base.GetValues(1), base.GetValues(0), base.GetValues(2), base.GetValues(3));
        }
        #endregion

        #region ISeries Members

        /// <summary>
        /// Reporting Scatter makes the legend show one marker-style entry for the indicator line.
        /// Assignments are ignored.
        /// </summary>
        C1.Chart.ChartType? ISeries.ChartType
        {
            get
            {
                // to support single value legend style in the indicator
                return C1.Chart.ChartType.Scatter;
            }
            set
            {
            }
        }

        #endregion

        /// <summary>
        /// IndicatorBase lists IFinancialSeries again, so this re-implementation replaces the
        /// FinancialSeries one. Interface callers always get Line, even when no ChartType was set.
        /// </summary>
        FinancialChartType? IFinancialSeries.ChartType
        {
            get
            {
                // to support single value legend style in the indicator
                return FinancialChartType.Line;
            }
        }
    }

    /// <summary>
    /// Specifies the Average True Range (ATR) indicator.
    /// </summary>
    public class ATR : IndicatorBase
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ATR"/> class.
        /// </summary>
        public ATR()
        {
        }
        #endregion

        internal override BaseIndicatorCalculator CreateCalculator()
        {
            // Called from the IndicatorBase constructor; the same applies to the other indicator
            // overrides below.
            return new AtrCalculator();
        }
    }


    /// <summary>
    /// Specifies the Relative Strength Index (RSI) indicator.
    /// </summary>
    public class RSI : IndicatorBase
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="RSI"/> class.
        /// </summary>
        public RSI()
        {
        }
        #endregion

        internal override BaseIndicatorCalculator CreateCalculator()
        {
            return new RsiCalculator();
        }
    }

    /// <summary>
    /// Specifies the Commodity Channel Index (CCI) indicator.
    /// </summary>
    public class CCI : IndicatorBase
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="CCI"/> class.
        /// </summary>
        public CCI()
        {
        }
        #endregion

        internal override BaseIndicatorCalculator CreateCalculator()
        {
            return new CciCalculator();
        }
    }

    /// <summary>
    /// Specifies the Williams %R indicator.
    /// </summary>
    public class WilliamsR : IndicatorBase
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="WilliamsR"/> class.
        /// </summary>
        public WilliamsR()
        {
        }
        #endregion

        internal override BaseIndicatorCalculator CreateCalculator()
        {
            return new WilliamsRCalculator();
        }
    }




    /// <summary>
    /// Specifies the MACD indicator.
    /// </summary>
    public class MacdBase : IndicatorBase
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="MacdBase"/> class.
        /// </summary>
        public MacdBase()
        {
        }
        #endregion



        /// <summary>
        /// Identifies the <see cref="MacdBase.FastPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FastPeriodProperty =
            DependencyProperty.Register("FastPeriod", typeof(int), typeof(MacdBase), new PropertyMetadata(12, OnFastPeriodChanged));


        /// <summary>
        /// Gets or sets the fast period (in periods) for the moving average envelope.
        /// </summary>
        public int FastPeriod
        {
            // Defaults are 12 fast, 26 slow and 9 smoothing. Each reaches the calculator only when
            // it changes, through the callbacks below.
            get
            {
                return (int)GetValue(FastPeriodProperty);
            }
            set
            {
                SetValue(FastPeriodProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="MacdBase.SlowPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SlowPeriodProperty =
            DependencyProperty.Register("SlowPeriod", typeof(int), typeof(MacdBase), new PropertyMetadata(26, OnSlowPeriodChanged));


        /// <summary>
        /// Gets or sets the slow period (in periods) for the moving average envelope.
        /// </summary>
        public int SlowPeriod
        {
            get
            {
                return (int)GetValue(SlowPeriodProperty);
            }
            set
            {
                SetValue(SlowPeriodProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="MacdBase.SmoothingPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SmoothingPeriodProperty =
            DependencyProperty.Register("SmoothingPeriod", typeof(int), typeof(MacdBase), new PropertyMetadata(9, OnSmoothingPeriodChanged));


        /// <summary>
        /// Gets or sets the smoothing period (in periods) for the macd line.
        /// </summary>
        public int SmoothingPeriod
        {
            get
            {
                return (int)GetValue(SmoothingPeriodProperty);
            }
            set
            {
                SetValue(SmoothingPeriodProperty, value);
            }
        }


        #region object model

        internal override BaseIndicatorCalculator CreateCalculator()
        {
            // MacdHistogram does not override this, so it computes with a plain
            // BaseMacdCalculator. Macd replaces it with a MacdCalculator.
            return new BaseMacdCalculator();
        }
        #endregion

        #region event handlers
        static void OnFastPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A value is forwarded only when the calculator is a BaseMacdCalculator. With any
            // other calculator type, the new period is silently ignored.
            var s = d as MacdBase;
            var c = s._calc as BaseMacdCalculator;
            if (c != null)
            {
                c.FastPeriod = s.FastPeriod;
            }
        }
        static void OnSlowPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var s = d as MacdBase;
            var c = s._calc as BaseMacdCalculator;
            if (c != null)
            {
                c.SlowPeriod = s.SlowPeriod;
            }
        }
        static void OnSmoothingPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var s = d as MacdBase;
            var c = s._calc as BaseMacdCalculator;
            if (c != null)
            {
                c.SmoothingPeriod = s.SmoothingPeriod;
            }
        }
        #endregion
    }


    /// <summary>
    /// Specifies the Moving Average Convergence Divergence (MACD) indicator.
    /// </summary>
    public class Macd : MacdBase, IMacd, IOverlayIndicator, IFinancialSeries, ISeries, IStyleProvider
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="Macd"/> class.
        /// </summary>
        public Macd()
        {
        }

        /// <summary>
        /// Identifies the <see cref="Macd.MacdLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MacdLineStyleProperty =
            DependencyProperty.Register("MacdLineStyle", typeof(ChartStyle), typeof(Macd), new PropertyMetadata(null));


        /// <summary>
        /// Gets or sets the style used to represent the Macd line.
        /// </summary>
        public ChartStyle MacdLineStyle
        {
            get
            {
                return (ChartStyle)GetValue(MacdLineStyleProperty);
            }
            set
            {
                SetValue(MacdLineStyleProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="Macd.SignalLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SignalLineStyleProperty =
            DependencyProperty.Register("SignalLineStyle", typeof(ChartStyle), typeof(Macd), new PropertyMetadata(null));


        /// <summary>
        /// Gets or sets the style used to represent the signal line.
        /// </summary>
        public ChartStyle SignalLineStyle
        {
            get
            {
                return (ChartStyle)GetValue(SignalLineStyleProperty);
            }
            set
            {
                SetValue(SignalLineStyleProperty, value);
            }
        }
        #endregion

        #region object model

        /// <summary>
        /// Gets the MACD values.
        /// </summary>
        public double[] MacdXVals
        {
            get
            {
                // This assumes CreateCalculator returned a MacdCalculator. Otherwise the cast
                // yields null and this getter throws. The same holds for the three getters below.
                return (_calc as MacdCalculator).MacdXVals;
            }
        }

        /// <summary>
        /// Gets the MACD values.
        /// </summary>
        public double[] MacdVals
        {
            get
            {
                return (_calc as MacdCalculator).MacdVals;
            }
        }

        /// <summary>
        /// Gets the signal values.
        /// </summary>
        public double[] SignalXVals
        {
            get
            {
                return (_calc as MacdCalculator).SignalXVals;
            }
        }

        /// <summary>
        /// Gets the signal values.
        /// </summary>
        public double[] SignalVals
        {
            get
            {
                return (_calc as MacdCalculator).SignalVals;
            }
        }


        internal override BaseIndicatorCalculator CreateCalculator()
        {
            return new MacdCalculator();
        }
        #endregion

        #region IOverlayIndicator

        int IOverlayIndicator.OriginalLength
        {
            get { return _calc.OriginalLength; }
        }
        #endregion

        #region overrides

        /// <summary>
        /// Gets a data object at specified index.
        /// </summary>
        /// <param name="index">Index of data object.</param>
        /// <returns>Data object.</returns>
        protected override object GetItem(int index)
        {
            // The item is built from the unshifted source item. The base GetItem offset is not
            // applied here, because the MACD and signal arrays have different lengths and each is
            // aligned on its own.
            var i = GetOriginalItem(index);

            var MacdValues = (this as IMacd).MacdVals;
            var SignalValues = (this as IMacd).SignalVals;
            var MacdLength = MacdValues.Length;
            var SignalLength = SignalValues.Length;
            var OriginalLength = _calc.OriginalLength;

            // An ExpandoObject lets the returned item carry every public property of the source
            // item plus the computed Macd and Signal members. Bindings can then address all of
            // them by name.
            dynamic XYPoint = new ExpandoObject();

            // clone original properties
            if (i != null)
            {
                var dict = XYPoint as IDictionary<string, Object>;
                foreach (var prop in i.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    var val = DataUtils.GetValue(i, prop.Name);
                    dict.Add(prop.Name, val);
                }

                // get macd values
                var dynamicMacdIndex = MacdLength + index - OriginalLength;
                // Before the first computed value, the member is not added at all, rather than set
                // to null. Assigning through dynamic replaces a source property of the same name.
                if (dynamicMacdIndex >= 0) XYPoint.Macd = MacdValues[dynamicMacdIndex];

                // get signal values
                var dynamicSignalIndex = SignalLength + index - OriginalLength;
                if (dynamicSignalIndex >= 0) XYPoint.Signal = SignalValues[dynamicSignalIndex];

            }

            return XYPoint;
        }

        #region ISeries
        /// <summary>
        /// Returns a count of legend items.
        /// </summary>
        /// <returns>Number of legend items.</returns>
        int ISeries.GetLegendItemLength()
        {
            // Two entries, the MACD line and the signal line, matching the two indexes handled by
            // GetLegendItemStyle.
            return 2;
        }

        /// <summary>
        /// Returns a name corresponding to specified visible or invisible legend item.
        /// </summary>
        /// <param name="index">Index of legend item.</param>
        /// <returns>String argument that contains legend item name.</returns>
        string ISeries.GetLegendItemName(int index)
        {
            if (SeriesName != null)
            {
                // SeriesName holds comma-separated legend names in legend order, for example
                // "MACD,Signal". With fewer names than entries, the missing ones get null.
                var values = SeriesName.Split(',');
                if (values != null && values.Length > index)
                {
                    return values[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns style corresponding to specified visible or invisible legend item.
        /// </summary>
        /// <param name="index">Index of legend item.</param>
        /// <returns>Style corresponding to specified visible or invisible legend item.</returns>
        _Style ISeries.GetLegendItemStyle(int index)
        {
            // Index 0 is the MACD line; every other index falls to the signal line.
            if (index == 0)
            {
                return GetStyle("MacdLine");
            }
            else
            {
                return GetStyle("SignalLine");
            }
        }
        #endregion


        protected override _Style GetStyle(string name = null)
        {
            // A named line style with no value gives null, with no fallback to the series style.
            // Any other name goes to the base lookup.
            if (name == "MacdLine")
            {
                return MacdLineStyle == null ? null : MacdLineStyle.ToStyle();
            }
            else if (name == "SignalLine")
            {
                return SignalLineStyle == null ? null : SignalLineStyle.ToStyle();
            }
            return base.GetStyle(name);
        }
        #endregion
    }


    /// <summary>
    /// Specifies the MACD Histogram Indicator.
    /// </summary>
    public class MacdHistogram : MacdBase, IFinancialSeries, ISeries, IStyleProvider
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="MacdHistogram"/> class.
        /// </summary>
        public MacdHistogram()
        {
        }

        /// <summary>
        /// Interface callers see Column, while the ChartType property inherited from IndicatorBase
        /// still reports Line.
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

    /// <summary>
    /// Specifies the Stochastic Indicator.
    /// </summary>
    public class Stochastic : IndicatorBase, IStochastic, IOverlayIndicator, IFinancialSeries, ISeries, IStyleProvider
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="Stochastic"/> class.
        /// </summary>
        public Stochastic()
        {
        }

        /// <summary>
        /// Identifies the <see cref="Stochastic.KPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty KPeriodProperty =
            DependencyProperty.Register("KPeriod", typeof(int), typeof(Stochastic), new PropertyMetadata(14, OnKPeriodChanged));


        /// <summary>
        /// Gets or sets the number of periods that are used in the %K calculation.
        /// </summary>
        public int KPeriod
        {
            // Defaults are 14 for %K, 3 for %D and 1 for smoothing. As with the MACD periods, each
            // reaches the calculator only on change.
            get
            {
                return (int)GetValue(KPeriodProperty);
            }
            set
            {
                SetValue(KPeriodProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="Stochastic.DPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DPeriodProperty =
            DependencyProperty.Register("DPeriod", typeof(int), typeof(Stochastic), new PropertyMetadata(3, OnDPeriodChanged));


        /// <summary>
        /// Gets or sets the number of periods that re used in the %D calculation.
        /// </summary>
        public int DPeriod
        {
            get
            {
                return (int)GetValue(DPeriodProperty);
            }
            set
            {
                SetValue(DPeriodProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="Stochastic.SmoothingPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SmoothingPeriodProperty =
            DependencyProperty.Register("SmoothingPeriod", typeof(int), typeof(Stochastic), new PropertyMetadata(1, OnSmoothingPeriodChanged));


        /// <summary>
        /// Gets or sets the number of periods used for %K smoothing.
        /// </summary>
        public int SmoothingPeriod
        {
            get
            {
                return (int)GetValue(SmoothingPeriodProperty);
            }
            set
            {
                SetValue(SmoothingPeriodProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="Stochastic.KLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty KLineStyleProperty =
            DependencyProperty.Register("KLineStyle", typeof(ChartStyle), typeof(Stochastic), new PropertyMetadata(null));


        /// <summary>
        /// Gets or sets the style of the %K line.
        /// </summary>
        public ChartStyle KLineStyle
        {
            get
            {
                return (ChartStyle)GetValue(KLineStyleProperty);
            }
            set
            {
                SetValue(KLineStyleProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="Stochastic.DLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DLineStyleProperty =
            DependencyProperty.Register("DLineStyle", typeof(ChartStyle), typeof(Stochastic), new PropertyMetadata(null));


        /// <summary>
        /// Gets or sets the style of the %D line.
        /// </summary>
        public ChartStyle DLineStyle
        {
            get
            {
                return (ChartStyle)GetValue(DLineStyleProperty);
            }
            set
            {
                SetValue(DLineStyleProperty, value);
            }
        }


        static void OnKPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var s = d as Stochastic;
            // A value is forwarded only when the calculator is a StochasticCalculator; otherwise
            // the change is ignored.
            var c = s._calc as StochasticCalculator;
            if (c != null)
            {
                c.KPeriod = s.KPeriod;
            }
        }
        static void OnDPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var s = d as Stochastic;
            var c = s._calc as StochasticCalculator;
            if (c != null)
            {
                c.DPeriod = s.DPeriod;
            }
        }
        static void OnSmoothingPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var s = d as Stochastic;
            var c = s._calc as StochasticCalculator;
            if (c != null)
            {
                c.SmoothingPeriod = s.SmoothingPeriod;
            }
        }


        #endregion

        #region IOverlayIndicator

        int IOverlayIndicator.OriginalLength
        {
            get { return _calc.OriginalLength; }
        }
        #endregion

        #region object model

        /// <summary>
        /// Gets the K values.
        /// </summary>
        public double[] KValues
        {
            get
            {
                // This relies on CreateCalculator returning a StochasticCalculator; otherwise it
                // throws. The same holds for the other value getters.
                return (_calc as StochasticCalculator).KValues;
            }
        }

        public double[] KXValues
        {
            get
            {
                return (_calc as StochasticCalculator).KXValues;
            }
        }

        /// <summary>
        /// Gets the D values.
        /// </summary>
        public double[] DValues
        {
            get
            {
                return (_calc as StochasticCalculator).DValues;
            }
        }

        public double[] DXValues
        {
            get
            {
                return (_calc as StochasticCalculator).DXValues;
            }
        }

        internal override BaseIndicatorCalculator CreateCalculator()
        {
            return new StochasticCalculator();
        }
        #endregion

        #region ISeries
        /// <summary>
        /// Gets a data object at specified index.
        /// </summary>
        /// <param name="index">Index of data object.</param>
        /// <returns>Data object.</returns>
        protected override object GetItem(int index)
        {
            // Same construction as Macd.GetItem. The source item is read unshifted, and %K and %D
            // are each aligned to the end of the data by their own lengths.
            var OriginalItem = GetOriginalItem(index);

            var Kvalues = (this as IStochastic).KValues;
            var Dvalues = (this as IStochastic).DValues;
            var Klength = Kvalues.Length;
            var Dlength = Dvalues.Length;
            var OriginalLength = _calc.OriginalLength;

            dynamic XYPoint = new ExpandoObject();

            // clone original properties
            if (OriginalItem != null)
            {
                var Dict = XYPoint as IDictionary<string, Object>;
                foreach (var prop in OriginalItem.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    var val = DataUtils.GetValue(OriginalItem, prop.Name);
                    Dict.Add(prop.Name, val);
                }

                // get k values
                var KDynamicIndex = Klength + index - OriginalLength;
                if (KDynamicIndex >= 0) XYPoint.K = Kvalues[KDynamicIndex];

                // get d values
                var DDynamicIndex = Dlength + index - OriginalLength;
                if (DDynamicIndex >= 0) XYPoint.D = Dvalues[DDynamicIndex];

            }

            return XYPoint;
        }
        /// <summary>
        /// Returns a count of legend items.
        /// </summary>
        /// <returns>Number of legend items.</returns>
        int ISeries.GetLegendItemLength()
        {
            return 2;
        }

        /// <summary>
        /// Returns a name corresponding to specified visible or invisible legend item.
        /// </summary>
        /// <param name="index">Index of legend item.</param>
        /// <returns>String argument that contains legend item name.</returns>
        string ISeries.GetLegendItemName(int index)
        {
            // A null or empty SeriesName yields no legend names at all. The first comma-separated
            // name labels entry 0, which is the %D line.
            if (!String.IsNullOrEmpty(SeriesName))
            {
                var values = SeriesName.Split(',');
                if (values != null && values.Length > index)
                {
                    return values[index];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns style corresponding to specified visible or invisible legend item.
        /// </summary>
        /// <param name="index">Index of legend item.</param>
        /// <returns>Style corresponding to specified visible or invisible legend item.</returns>
        _Style ISeries.GetLegendItemStyle(int index)
        {
            // Entry 0 is the %D line and entry 1 the %K line. This is the reverse of the property
            // order, and names in SeriesName must follow it.
            if (index == 0)
            {
                return GetStyle("DLine");
            }
            else
            {
                return GetStyle("KLine");
            }
        }
        #endregion


        protected override _Style GetStyle(string name = null)
        {
            if (name == "DLine")
            {
                // A line style with no value gives null rather than falling back to the series
                // style.
                return DLineStyle == null ? null : DLineStyle.ToStyle();
            }
            else if (name == "KLine")
            {
                return KLineStyle == null ? null : KLineStyle.ToStyle();
            }
            return base.GetStyle(name);
        }
    }
}
