/*
 * Computes finance chart indicators from x, high, low and close arrays: MACD, stochastic,
 * Bollinger Bands, envelopes, an Ichimoku-style cloud, Alligator and zigzag, each derived from
 * BaseIndicatorCalculator. Each class overrides Calculate to fill its own cached series fields,
 * and most also fill the shared _xvals and _yvals, often by concatenating two series. Every setter
 * shown stores a changed value, calls ClearCache to drop the cached fields, then raises a
 * property-changed notification, so the next Calculate rebuilds the results. Private helpers
 * return several arrays at once through the small item classes at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace C1.Chart.Finance
{
    /// <summary>
    /// Produces the MACD line, its signal line and the histogram from closes, or from highs when
    /// closes is null. This base class publishes only the histogram through _xvals/_yvals; a
    /// subclass can override ResetValues to publish other series.
    /// </summary>
    internal class BaseMacdCalculator : BaseIndicatorCalculator
    {
        #region fields

        /// <summary>
        /// Defaults are 12, 26 and 9. Macd swaps fast and slow when fast is the larger, so either
        /// order still gives a result.
        /// </summary>
        private int _fastPeriod = 12;
        private int _slowPeriod = 26;
        private int _smoothingPeriod = 9;
        //only for derived class: MacdCalculator
        protected double[] _macdXVals;
        /// <summary>
        /// Each y array is paired with the x array of the same series, which Calculate takes from
        /// the tail of the input x values.
        /// </summary>
        protected double[] _macdVals;
        protected double[] _signalXVals;
        protected double[] _signalVals;
        protected double[] _histogramXVals;
        protected double[] _histogramVals;
        #endregion
        #region properties
        public int FastPeriod
        {
            get { return _fastPeriod; }
            set
            {
                // Only a real change clears the cache and notifies, so assigning the same value
                // again does not force a recalculation.
                if (_fastPeriod != value)
                {
                    _fastPeriod = value;
                    ClearCache();
                    OnPropertyChanged("FastPeriod");
                }
            }
        }
        public int SlowPeriod
        {
            get { return _slowPeriod; }
            set
            {
                if (_slowPeriod != value)
                {
                    _slowPeriod = value;
                    ClearCache();
                    OnPropertyChanged("SlowPeriod");
                }
            }
        }
        public int SmoothingPeriod
        {
            get { return _smoothingPeriod; }
            set
            {
                if (_smoothingPeriod != value)
                {
                    _smoothingPeriod = value;
                    ClearCache();
                    OnPropertyChanged("SmoothingPeriod");
                }
            }
        }
        #endregion
        #region public interface

        /// <summary>
        /// Runs the base clear first, then nulls all six MACD arrays, so no series from the old
        /// periods survives.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();

            _macdXVals = null;
            _macdVals = null;
            _signalXVals = null;
            _signalVals = null;
            _histogramXVals = null;
            _histogramVals = null;
        }

        #endregion

        // ** overrides

        #region overrides

        protected override void Calculate(double[] xvals, double[] highs, double[] lows, double[] closes)
        {
            // OriginalLength is the input count; the indicator arrays are shorter by their
            // warm-up, and that difference sets where x values start.
            int n = OriginalLength;
            // Closes are preferred; highs serve as the single price series only when closes were
            // not supplied.
            var macdItem = closes != null ? Macd(closes, FastPeriod, SlowPeriod, SmoothingPeriod)
                                          : Macd(highs, FastPeriod, SlowPeriod, SmoothingPeriod);

            _macdVals = macdItem.Macds;
            _signalVals = macdItem.Signals;
            _histogramVals = macdItem.Histograms;

            // The indicator arrays are shorter than the input, so x values are taken from the
            // tail. Skip uses the warm-up length (input length minus output length); Take(n) keeps
            // at most the available remainder.
            _macdXVals = xvals != null ? xvals.Skip(n - _macdVals.Length).Take(n).ToArray() : MathUtils.Range(n - _macdVals.Length, n - 1, 1);
            // Without x values, input indices from n minus the series length up to n − 1 are used
            // instead, so each series still lines up with its last input points.
            _signalXVals = xvals != null ? xvals.Skip(n - _signalVals.Length).Take(n).ToArray() : MathUtils.Range(n - _signalVals.Length, n - 1, 1);
            _histogramXVals = xvals != null ? xvals.Skip(n - _histogramVals.Length).Take(n).ToArray() : MathUtils.Range(n - _histogramVals.Length, n - 1, 1);

            // This runs last so the virtual hook sees the series just assigned.
            ResetValues();
        }

        /// <summary>
        /// Publishes the histogram as the calculator's plotted data; MacdCalculator replaces this
        /// with the MACD and signal series.
        /// </summary>
        protected virtual void ResetValues()
        {
            _xvals = _histogramXVals;
            _yvals = _histogramVals;
        }

        #endregion



        #region private methods
        /// <summary>
        /// Builds MACD as fast EMA minus slow EMA, the signal as an EMA of that difference, and the
        /// histogram as MACD minus signal. The three arrays are aligned at their ends, not their
        /// starts.
        /// </summary>
        private MacdItem Macd(double[] ys, int fastPeriod, int slowPeriod, int smoothingPeriod)
        {
            List<double> macds = new List<double>();
            List<double> signals = new List<double>();
            double[] seQuence;
            // When fast exceeds slow, the periods are swapped and each difference is negated
            // below, so the sign still follows the caller's FastPeriod minus SlowPeriod. For
            // example, fast 26 and slow 12 give EMA26 − EMA12.
            var columnSeries = fastPeriod > slowPeriod;

            if (columnSeries)
            {
                int temp = slowPeriod;
                slowPeriod = fastPeriod;
                fastPeriod = temp;
            }

            //calculate emaFast of point.Y
            double[] emaFast = MathUtils.Ema(ys, fastPeriod);

            //calculate emaSlow of point.Y
            double[] emaSlow = MathUtils.Ema(ys, slowPeriod);
            // Skipping slowPeriod − fastPeriod leading values (14 for periods 12 and 26) lets
            // index i of both EMA arrays refer to the same input point in the loop below.
            emaFast = emaFast.Skip(slowPeriod - fastPeriod).ToArray();

            //calculate diff and store it;
            for (var i = 0; i < emaFast.Length; i++)
            {
                // The loop length comes from the trimmed fast EMA, and emaSlow is read at the same
                // index.
                var diff = emaFast[i] - emaSlow[i];
                if (columnSeries)
                {
                    diff *= -1;
                }
                macds.Add(diff);
            }
            //calculate signal
            seQuence = MathUtils.Ema(macds.ToArray(), smoothingPeriod);


            //calculate histogram
            var macdSkip = macds.Skip(macds.Count - seQuence.Length).ToArray();
            // seQuence is the signal line; macdSkip is the tail of macds with the same length, so
            // each entry added to signals is a histogram value: MACD minus signal at the same
            // point.
            for (var i = 0; i < macdSkip.Length; i++)
            {
                signals.Add(macdSkip[i] - seQuence[i]);
            }

            // Signals receives the signal EMA, and Histograms receives the list named signals.
            return new MacdItem
            {
                Macds = macds.ToArray(),
                Signals = seQuence,
                Histograms = signals.ToArray()
            };
        }

        #endregion
    }
	/// <summary>
	/// Publishes the MACD and signal lines instead of the histogram, and exposes both with their x
	/// values.
	/// </summary>
	internal class MacdCalculator : BaseMacdCalculator
	{
		#region properties

		public double[] MacdXVals
		{
			get { return _macdXVals; }
		}

		public double[] MacdVals
		{
			get { return _macdVals; }
		}

		public double[] SignalXVals
		{
			get { return _signalXVals; }
		}

		public double[] SignalVals
		{
			get { return _signalVals; }
		}

		#endregion

		#region overrides
		/// <summary>
		/// Series that are null are skipped. X and y values are appended in the same order, MACD
		/// then signal, so _xvals[i] pairs with _yvals[i] as long as each x array matches its y
		/// array in length.
		/// </summary>
		protected override void ResetValues()
		{
			var x = new List<double>();
			var y = new List<double>();
			if (_macdXVals != null)
			{
				x.AddRange(_macdXVals);
			}
			if (_signalXVals != null)
			{
				x.AddRange(_signalXVals);
			}
			if (_macdVals != null)
			{
				y.AddRange(_macdVals);
			}
			if (_signalVals != null)
			{
				y.AddRange(_signalVals);
			}
			_xvals = x.ToArray();
			_yvals = y.ToArray();
		}
		#endregion
	}

    /// <summary>
    /// Computes %K as the close's position within the highest-high/lowest-low range of the last
    /// KPeriod bars, scaled to 0–100 and optionally smoothed by an SMA. %D is an SMA of %K over
    /// DPeriod.
    /// </summary>
    internal class StochasticCalculator : BaseIndicatorCalculator
    {
        #region fields

        /// <summary>
        /// Defaults are 14, 3 and 1; a smoothing period of 1 or less leaves %K unsmoothed.
        /// </summary>
        private int _kPeriod = 14;
        private int _dPeriod = 3;
        private int _smoothingPeriod = 1;

        private double[] _kVals;
        private double[] _dVals;

        private double[] _kXVals;
        private double[] _dXVals;

        #endregion

        #region properties

        public int KPeriod
        {
            get { return _kPeriod; }
            set
            {
                if (_kPeriod != value)
                {
                    _kPeriod = value;
                    ClearCache();
                    OnPropertyChanged("KPeriod");
                }
            }
        }

        public int DPeriod
        {
            get { return _dPeriod; }
            set
            {
                if (_dPeriod != value)
                {
                    _dPeriod = value;
                    ClearCache();
                    OnPropertyChanged("DPeriod");
                }
            }
        }

        public int SmoothingPeriod
        {
            get { return _smoothingPeriod; }
            set
            {
                if (_smoothingPeriod != value)
                {
                    _smoothingPeriod = value;
                    ClearCache();
                    OnPropertyChanged("SmoothingPeriod");
                }
            }
        }

        public double[] KValues
        {
            get { return _kVals; }
        }

        public double[] KXValues
        {
            get { return _kXVals; }
        }

        public double[] DValues
        {
            get { return _dVals; }
        }

        public double[] DXValues
        {
            get { return _dXVals; }
        }

        #endregion

        #region public interface

        /// <summary>
        /// Nulls both the %K and %D arrays along with their x arrays after the base clear.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            _dXVals = null;
            _dVals = null;

            _kXVals = null;
            _kVals = null;
        }

        #endregion


        #region overrides

        protected override void Calculate(double[] xvals, double[] highs, double[] lows, double[] closes)
        {
            var n = OriginalLength;

            // All three price arrays and a positive length are required; otherwise nothing is
            // calculated.
            if (n <= 0 || closes == null || lows == null || highs == null)
            {
                return;
            }

            var stochasticItem = Stochastic(highs, lows, closes, KPeriod, DPeriod, SmoothingPeriod);
            _kVals = stochasticItem.KValues;
            _dVals = stochasticItem.DValues;
            // The first %K exists only once KPeriod bars are available, so x values start at index
            // KPeriod − 1. For example, n = 20 and KPeriod = 14 keep indices 13..19, seven values,
            // one for each %K.
            _kXVals = xvals != null ? xvals.Skip(KPeriod - 1).Take(n - KPeriod + 1).ToArray() : MathUtils.Range(KPeriod - 1, n - 1, 1);
            if (SmoothingPeriod > 1)
            {
                // Smoothing shortens %K further, so x values are trimmed from the front to stay
                // aligned at the end.
                _kXVals = _kXVals.Skip(_kXVals.Length - _kVals.Length).ToArray();
            }

            // %D is shorter still; its x values are the tail of the %K x values with the same
            // length.
            _dXVals = _kXVals.Skip(_kXVals.Length - _dVals.Length).ToArray();
            // Plotted data is %K followed by %D, with the x and y arrays concatenated in the same
            // order.
            _xvals = _kXVals.Concat(_dXVals).ToArray();
            _yvals = _kVals.Concat(_dVals).ToArray();
        }

        #endregion

        #region private methods
        /// <summary>
        /// Returns raw or smoothed %K and its SMA %D. Each high/low window is rescanned, so the
        /// cost grows with the input length times kPeriod.
        /// </summary>
        private StochasticItem Stochastic(double[] highs, double[] lows, double[] closes, int kPeriod, int dPeriod, int smoothingPeriod)
        {
            List<double> highests = new List<double>();
            List<double> lowests = new List<double>();

            // calculate highest and lowest
            for (var i = kPeriod; i <= highs.Length; i++)
            {
                // Window i covers bars i − kPeriod to i − 1; with kPeriod 3, the first window is
                // bars 0..2.
                highests.Add(highs.Skip(i - kPeriod).Take(kPeriod).Max());
                lowests.Add(lows.Skip(i - kPeriod).Take(kPeriod).Min());
            }
            // Dropping kPeriod − 1 closes makes closes[i] the last bar of window i, so the three
            // lists share one index.
            closes = closes.Skip(kPeriod - 1).ToArray();

            var kVals = new List<double>();
            var dVals = new List<double>();

            // calculate kVals
            for (var i = 0; i < closes.Length; i++)
            {
                // For example, a close of 105 in a range of 100..110 gives (105 − 100) / (110 −
                // 100) × 100 = 50.
                kVals.Add((closes[i] - lowests[i]) / (highests[i] - lowests[i]) * 100);
            }

            // calculate smooth Kvals
            if (smoothingPeriod > 1)
            {
                kVals = MathUtils.Sma(kVals.ToArray(), smoothingPeriod).ToList();
            }

            // calculate dValues
            dVals = MathUtils.Sma(kVals.ToArray(), dPeriod).ToList();

            return new StochasticItem
            {
                KValues = kVals.ToArray(),
                DValues = dVals.ToArray()
            };
        }

        #endregion
    }

	/// <summary>
	/// The middle band is an SMA of closes over Period; the upper and lower bands add and subtract
	/// Multiplier standard deviations of the same window.
	/// </summary>
	internal class BollingerBandsCalculator : BaseIndicatorCalculator
	{
		#region fields

		/// <summary>
		/// The default band width is two deviations on each side of the middle.
		/// </summary>
		private int _multiplier = 2;

		private double[] _upperYVals;
		private double[] _middleYVals;
		private double[] _lowerYVals;
		private double[] _xs;

		#endregion

		#region properties

		public int Multiplier
		{
			get { return _multiplier; }
			set
			{
				if (_multiplier != value)
				{
					_multiplier = value;
					ClearCache();
					OnPropertyChanged("Multiplier");
				}
			}
		}
		public double[] UpperYVals
		{
			get { return _upperYVals; }
		}

		public double[] MiddleYVals
		{
			get { return _middleYVals; }
		}

		public double[] LowerYVals
		{
			get { return _lowerYVals; }
		}

		public double[] XVals
		{
			get { return _xs; }
		}

		#endregion

		#region public interface

		public override void ClearCache()
		{
			base.ClearCache();

			_lowerYVals = null;
			_middleYVals = null;
			_upperYVals = null;
			_xs = null;
		}

		#endregion

		#region overrides
		protected override void Calculate(double[] xvals, double[] highs, double[] lows, double[] closes)
		{
			// Only closes feed the bands; highs and lows are ignored.
			var bollingerBandsItem = BollingerBands(closes, Period, Multiplier);
			_upperYVals = bollingerBandsItem.Uppers;
			_middleYVals = bollingerBandsItem.Middles;
			_lowerYVals = bollingerBandsItem.Lowers;

			// X values start at Period − 1, the first bar with a full window, and _xs and _xvals
			// hold the same array. Plotted y values are the upper band followed by the lower band.
			_xs = _xvals = xvals != null ? xvals.Skip(Period - 1).ToArray() : MathUtils.Range(Period - 1, OriginalLength - 1, 1);
			_yvals = _upperYVals.Concat(_lowerYVals).ToArray();
		}
		#endregion

		#region private methods
		private BollingerBandsItem BollingerBands(double[] ys, int period, int multiplier)
		{
			double[] middles = MathUtils.Sma(ys, period);

			List<double> devs = new List<double>();

			//get standard deviation array
			for (var i = period; i <= ys.Length; i++)
			{
				// devs[k] is the deviation of bars k..k + period − 1, the window that the same
				// middles index is read against below.
				devs.Add(MathUtils.StdDeviation(ys.Skip(i - period).Take(period).ToArray()));
			}

			// For example, middle 50, deviation 3 and multiplier 2 give an upper band of 56 and a
			// lower band of 44.
			var uppers = middles.Select((value, index) => value + devs[index] * multiplier);
			var lowers = middles.Select((value, index) => value - devs[index] * multiplier);

			return new BollingerBandsItem
			{
				Lowers = lowers.ToArray(),
				Middles = middles,
				Uppers = uppers.ToArray()
			};
		}
		#endregion
	}
	/// <summary>
	/// Draws bands a fixed fraction above and below a moving average of closes.
	/// </summary>
	internal class EnvelopesCalculator : BaseIndicatorCalculator
	{
		private double _size = 0.025; //Price ± 2.5 %
		private MovingAverageType _type;

		private double[] _upperYVals;
		private double[] _lowerYVals;

		#region properties

		public MovingAverageType Type
		{
			get { return _type; }
			set
			{
				if (_type != value)
				{
					_type = value;
					ClearCache();
					OnPropertyChanged("Type");
				}
			}
		}

		public double Size
		{
			get { return _size; }
			set
			{
				if (_size != value)
				{
					_size = value;
					ClearCache();
					OnPropertyChanged("Size");
				}
			}
		}

		public double[] UpperYVals
		{
			get { return _upperYVals; }
		}

		public double[] LowerYVals
		{
			get { return _lowerYVals; }
		}

		#endregion

		#region public interface

		public override void ClearCache()
		{
			base.ClearCache();
            _lowerYVals = null;
            _upperYVals = null;
        }

		#endregion

		#region overrides

		protected override void Calculate(double[] xvals, double[] highs, double[] lows, double[] closes)
		{
			double[] seQuence = null;
            // Exponential selects an EMA; every other MovingAverageType value falls to the SMA
            // branch.
            switch (Type)
            {
                case MovingAverageType.Exponential:
                    seQuence = MathUtils.Ema(closes, Period);
                    break;
                default:
                    seQuence = MathUtils.Sma(closes, Period);
                    break;
            }
            // X values start at Period − 1, the first bar with a full averaging window.
            _xvals = xvals != null ? xvals.Skip(Period - 1).ToArray() : MathUtils.Range(Period - 1, OriginalLength - 1, 1);
            // For example, an average of 200 with Size 0.025 gives an upper value of 205 and a
            // lower value of 195.
            _upperYVals = seQuence.Select(value => value + (value * Size)).ToArray();
            _lowerYVals = seQuence.Select(value => value - (value * Size)).ToArray();
            // Plotted y values are the upper series followed by the lower one.
            _yvals = _upperYVals.Concat(_lowerYVals).ToArray();
        }

		#endregion
	}
    /// <summary>
    /// Computes conversion and base lines as midpoints of the high/low range over their periods,
    /// two leading spans shifted 26 points forward, and a lagging span of later closes. Only the
    /// conversion line becomes the plotted y data.
    /// </summary>
    internal class IchimoluCloudCalculator : BaseIndicatorCalculator
    {
        #region fields
        private int _conversionPeriod = 9;
        private int _basePeriod = 26;
        private int _leadingPeriod = 52;
        private int _laggingPeriod = 26;
        /// <summary>
        /// The forward shift is a constant and is not tied to BasePeriod; both leading-span arrays
        /// are this much longer than the input.
        /// </summary>
        private const int _leadingShifted = 26;

        private double[] _baseLine;
        private double[] _conversionLine;
        private double[] _laggingSpan;
        private double[] _leadingSpanA;
        private double[] _leadingSpanB;
        private double[] _xs;

        #endregion

        #region properties
        public int ConversionPeriod
        {
            get { return _conversionPeriod; }
            set
            {
                if (_conversionPeriod != value)
                {
                    _conversionPeriod = value;
                    ClearCache();
                    OnPropertyChanged("ConversionPeriod");
                }
            }
        }
        public int BasePeriod
        {
            get { return _basePeriod; }
            set
            {
                if (_basePeriod != value)
                {
                    _basePeriod = value;
                    ClearCache();
                    OnPropertyChanged("BasePeriod");
                }
            }
        }
        public int LeadingPeriod
        {
            get { return _leadingPeriod; }
            set
            {
                if (_leadingPeriod != value)
                {
                    _leadingPeriod = value;
                    ClearCache();
                    OnPropertyChanged("LeadingPeriod");
                }
            }
        }
        public int LaggingPeriod
        {
            get { return _laggingPeriod; }
            set
            {
                if (_laggingPeriod != value)
                {
                    _laggingPeriod = value;
                    ClearCache();
                    OnPropertyChanged("LaggingPeriod");
                }
            }
        }

        public double[] ConversionLine
        {
            get { return _conversionLine; }
        }
        public double[] BaseLine
        {
            get { return _baseLine; }
        }
        public double[] LaggingSpan
        {
            get { return _laggingSpan; }
        }
        public double[] LeadingSpanA
        {
            get { return _leadingSpanA; }
        }
        public double[] LeadingSpanB
        {
            get { return _leadingSpanB; }
        }
        public double[] XValues
        {
            get { return _xs; }
        }
        #endregion

        #region public interface
        public override void ClearCache()
        {
            base.ClearCache();

            _baseLine = null;
            _conversionLine = null;
            _laggingSpan = null;
            _leadingSpanA = null;
            _leadingSpanB = null;
        }
        #endregion

        #region overrides
        protected override void Calculate(double[] xvals, double[] highs, double[] lows, double[] closes)
        {
            // All five lines come from one pass in IchimokuCloud; the input x values are passed
            // along with the prices.
            var ichimokuCloudItem = IchimokuCloud(xvals, highs, lows, closes, ConversionPeriod, BasePeriod, LeadingPeriod, LaggingPeriod);
            _conversionLine = ichimokuCloudItem.ConversionLine;
            _baseLine = ichimokuCloudItem.BaseLine;
            _leadingSpanA = ichimokuCloudItem.LeadingSpanA;
            _leadingSpanB = ichimokuCloudItem.LeadingSpanB;
            _laggingSpan = ichimokuCloudItem.LaggingSpan;

            // _xs takes whatever _xvals already holds, because this method does not assign _xvals.
            _xs = _xvals;
            _yvals = _conversionLine.ToArray();
        }
        #endregion

        #region private methods
        private IchimokuCloudItem IchimokuCloud(double[] xvals, double[] highs, double[] lows, double[] closes, int conversionPeriod, int basePeriod, int leadingPeriod, int laggingPeriod)
        {
            // NaN highs are removed, and n, the count that remains, sizes every output array and
            // bounds the loop.
            var n = (highs = highs.Where(c => !double.IsNaN(c)).ToArray()).Length;
            double[] conversionVals = new double[n];
            double[] baseVals = new double[n];
            // Leading spans are n + 26 long: the value for bar k is stored at k + 26, and the
            // first 26 slots stay NaN.
            double[] leadingSpanAVals = new double[n + _leadingShifted];
            double[] leadingSpanBVals = new double[n + _leadingShifted];

            // first 26 values is undefined
            for (var i = 0; i < _leadingShifted; i++)
            {
                leadingSpanAVals[i] = double.NaN;
                leadingSpanBVals[i] = double.NaN;
            }
            // The lagging span has n − laggingPeriod entries, or none when there are fewer bars
            // than the period.
            double[] laggingSpan = new double[(n - laggingPeriod) >= 0 ? (n - laggingPeriod) : 0] ;

            // calculate values
            for (var k = 0; k < n; k++)
            {
                // conversion line
                if (k < conversionPeriod)
                {
                    // Before a full window exists, the midpoint uses every bar from 0 to k; for
                    // example, k = 2 with period 9 uses bars 0..2.
                    conversionVals[k] = (highs.Skip(0).Take(k + 1).Max() + lows.Skip(0).Take(k + 1).Min()) / 2;
                }
                else
                {
                    // With a full window, bars k − period + 1 through k are used; for period 9 and
                    // k = 20, that is bars 12..20.
                    conversionVals[k] = (highs.Skip(k - conversionPeriod + 1).Take(conversionPeriod).Max() + lows.Skip(k - conversionPeriod + 1).Take(conversionPeriod).Min()) / 2;

                }

                // base line
                if (k < basePeriod)
                {
                    baseVals[k] = (highs.Skip(0).Take(k + 1).Max() + lows.Skip(0).Take(k + 1).Min()) / 2;
                }
                else
                {
                    baseVals[k] = (highs.Skip(k - basePeriod + 1).Take(basePeriod).Max() + lows.Skip(k - basePeriod + 1).Take(basePeriod).Min()) / 2;
                }

                // leading span A
                leadingSpanAVals[k + _leadingShifted] = (conversionVals[k] + baseVals[k]) / 2;

                // leading span B

                if (k < leadingPeriod)
                {
                    // Span B is the high/low midpoint over leadingPeriod, using the same
                    // partial-window rule at the start.
                    leadingSpanBVals[k + _leadingShifted] = (highs.Skip(0).Take(k + 1).Max() + lows.Skip(0).Take(k + 1).Min()) / 2;
                }
                else
                {
                    leadingSpanBVals[k + _leadingShifted] = (highs.Skip(k - leadingPeriod + 1).Take(leadingPeriod).Max() + lows.Skip(k - leadingPeriod + 1).Take(leadingPeriod).Min()) / 2;
                }

                // lagging span
                if (k < n - laggingPeriod)
                {
                    // For example, with laggingPeriod 26, index 0 holds closes[26], so the series
                    // is the closes moved back by the period.
                    laggingSpan[k] = closes[k + laggingPeriod];
                }
            }

            return new IchimokuCloudItem
            {
                ConversionLine = conversionVals,
                BaseLine = baseVals,
                LaggingSpan = laggingSpan,
                LeadingSpanA = leadingSpanAVals,
                LeadingSpanB = leadingSpanBVals
            };
        }

        #endregion
    }

    /// <summary>
    /// Computes jaw, teeth and lips as MathUtils.Smma results over the bar midpoints, each with its
    /// own period and shift. The shifts have no setters, so they stay 8, 5 and 3.
    /// </summary>
    internal class AlligatorCalculator : BaseIndicatorCalculator
    {
        #region fields

        private int _jawPeriod = 13;
        private int _teethPeriod = 8;
        private int _lipsPeriod = 5;
        private int _jawShift = 8;
        private int _teethShift = 5;
        private int _lipsShift = 3;

        private double[] _jaw;
        private double[] _teeth;
        private double[] _lips;

        #endregion

        #region properties
        public int JawShift { get { return _jawShift; } }
        public int TeethShift { get { return _teethShift; } }
        public int LipsShift { get { return _lipsShift; } }
        public double[] AlligatorLips { get { return _lips; } }
        public double[] AlligatorTeeth { get { return _teeth; } }
        public double[] AlligatorJaw { get { return _jaw; } }
        public double[] XValues { get { return _xvals; } }

        public int JawPeriod
        {
            get { return _jawPeriod; }
            set
            {
                if (_jawPeriod != value)
                {
                    _jawPeriod = value;
                    ClearCache();
                    OnPropertyChanged("JawPeriod");
                }
            }
        }
        public int TeethPeriod
        {
            get { return _teethPeriod; }
            set
            {
                if (_teethPeriod != value)
                {
                    _teethPeriod = value;
                    ClearCache();
                    OnPropertyChanged("TeethPeriod");
                }
            }
        }

	    public int LipsPeriod
        {
            get { return _lipsPeriod; }
            set
            {
                if (_lipsPeriod != value)
                {
                    _lipsPeriod = value;
                    ClearCache();
                    OnPropertyChanged("LipsPeriod");
                }
            }
        }
        #endregion

        #region public interface

        public override void ClearCache()
        {
            base.ClearCache();

            _jaw = null;
            _teeth = null;
            _lips = null;
        }

        #endregion

        #region overrides

        protected override void Calculate(double[] xvals, double[] highs, double[] lows, double[] closes)
        {
            // Without x values, indices run from Period − 1 to the last input point.
            _xvals = xvals != null ? xvals : MathUtils.Range(Period - 1, OriginalLength - 1, 1);

            if (highs.Length != 0 && lows.Length != 0)
            {
                // The three lines are built together only while _jaw is null, so they persist
                // until ClearCache, which each period setter calls.
                if (_jaw == null)
                {
                    // Each midpoint is (high + low) / 2; for example, a high of 12 and a low of 8
                    // give 10.
                    var trends = highs.Select((x, index) => (x + lows[index]) / 2).ToArray();
                    _jaw = MathUtils.Smma(trends, _jawPeriod, _jawShift);
                    _teeth = MathUtils.Smma(trends, _teethPeriod, _teethShift);
                    _lips = MathUtils.Smma(trends, _lipsPeriod, _lipsShift);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Turns the point indices returned by MathUtils.ZigZag into x positions and prices, taking the
    /// high or the low at each point.
    /// </summary>
    internal class ZigZagCalculator : BaseIndicatorCalculator
    {
        #region fields

        /// <summary>
        /// Passed unchanged to MathUtils.ZigZag as its last argument.
        /// </summary>
        private int _distance = 5;
        private double[] _zigzag;

        #endregion

        #region properties
        public double[] XValues 
        { 
            get { return _xvals; }
        }
        public double[] ZigZag
        {
            get { return _zigzag; }
        }
        public int Distance
        {
            get { return _distance; }
            set
            {
                if (_distance != value)
                {
                    _distance = value;
                    ClearCache();
                    OnPropertyChanged("Distance");
                }
            }
        }
        #endregion

        #region public interface

        public override void ClearCache()
        {
            base.ClearCache();

            _zigzag = null;
        }

        #endregion

        #region overrides
        protected override void Calculate(double[] xvals, double[] highs, double[] lows, double[] closes)
        {
            // Runs only while _zigzag is null, so a result stays until ClearCache; empty highs or
            // lows produce nothing.
            if (highs.Length != 0 && lows.Length != 0 && _zigzag == null)
            {
                var index = MathUtils.ZigZag(highs, lows, 0, highs.Length, _distance).ToArray();
                // Returned indices address both xs and the price arrays, so without x values the
                // index itself is the x position.
                var xs = xvals != null ? xvals : MathUtils.Range(0, OriginalLength - 1, 1);
                var n = index.Length;
                // first point and last point are egde:
                // first point: the same highest/low value with next point then take the highest/low value of next period point. 
                // last point : if last point is not highest then continue to take the lowest value of previous period
                if (n > 1)
                {
                    // Fewer than two points leave _zigzag null and _xvals unchanged, because each
                    // point is judged against a neighbour.
                    _xvals = new double[n];
                    _zigzag = new double[n];
                    int pos;

                    for (int i = 0; i < n - 1; i++)
                    {
                        pos = index[i];
                        _xvals[i] = xs[pos];
                        // A point takes its high when that high exceeds the next point's high,
                        // otherwise its low; highs of 10 then 8 make the first point a high of 10.
                        _zigzag[i] = highs[pos] > highs[index[i + 1]] ? highs[pos] : lows[pos];
                    }
                    _xvals[n - 1] = xs[index[n - 1]];
                    // The last point has no successor, so it is compared with the previous one: a
                    // higher previous high makes it a low, otherwise it is a high.
                    _zigzag[n - 1] = highs[index[n - 2]] > highs[index[n - 1]] ? lows[index[n - 1]] : highs[index[n - 1]];
                }
            }
        }


        #endregion
    }

    /// <summary>
    /// Carries Macd's result. Signals is an EMA of Macds, and Histograms is Macds minus Signals
    /// over their shared tail, so the arrays can differ in length.
    /// </summary>
    internal class MacdItem
    {
        public double[] Macds;
        public double[] Signals;
        public double[] Histograms;
    }
    /// <summary>
    /// Carries %K and %D; DValues is an SMA of KValues and is aligned to its end.
    /// </summary>
    internal class StochasticItem
    {
        public double[] KValues;
        public double[] DValues;
    }
    /// <summary>
    /// Carries the three band arrays, which share an index with the SMA of closes.
    /// </summary>
    internal class BollingerBandsItem
	{
		public double[] Lowers;
		public double[] Middles;
		public double[] Uppers;
	}

    /// <summary>
    /// Carries the five cloud lines; the leading spans are 26 longer than the conversion and base
    /// lines.
    /// </summary>
    internal class IchimokuCloudItem
    {
        public double[] BaseLine;
        public double[] ConversionLine;
        public double[] LaggingSpan;
        public double[] LeadingSpanA;
        public double[] LeadingSpanB;
    }

    internal class ValueText
	{
		public double Value { get; set; }
		public string Text { get; set; }
	}
}
