using System;
using System.ComponentModel;
using System.Linq;

namespace C1.Chart.Finance
{
    /// <summary>
    /// Value dimensions of a financial series as its plotters read them: 0 the first bound value, 1 the X values.
    /// </summary>
    internal enum ExtOhlcDim
    {
        Y = 0,
        X = 1,
    }

    /// <summary>
    /// Base of the indicator calculators: takes x, high, low and close values, keeps the indicator's
    /// x/y values until a property change or ClearCache clears them.
    /// </summary>
    internal abstract class BaseIndicatorCalculator : INotifyPropertyChanged
    {
        int _period = 14;
        int _originalLength;
        protected double[] _xvals;
        protected double[] _yvals;

        public int Period
        {
            get { return _period; }
            set
            {
                if (_period != value)
                {
                    _period = value;
                    ClearCache();
                    OnPropertyChanged("Period");
                }
            }
        }

        /// <summary>Number of source points of the last calculation.</summary>
        public int OriginalLength { get { return _originalLength; } }

        /// <summary>Number of calculated points.</summary>
        public int Length { get { return _yvals != null ? _yvals.Length : 0; } }

        public virtual void ClearCache()
        {
            _xvals = _yvals = null;
        }

        /// <summary>Dimension 0 gives the indicator values, 1 their x values.</summary>
        public double[] GetValues(int dim, double[] xvals, double[] highs, double[] lows, double[] closes)
        {
            if (_xvals == null || _yvals == null)
            {
                _originalLength = highs != null ? highs.Length : 0;
                _xvals = xvals != null ? xvals : MathUtils.Range(0, _originalLength - 1, 1);
                if (highs != null)
                    Calculate(xvals, highs, lows, closes);
            }
            if (dim == 0)
                return _yvals;
            if (dim == 1)
                return _xvals;
            return null;
        }

        protected abstract void Calculate(double[] xvals, double[] highs, double[] lows, double[] closes);

        protected double[] TailX(double[] xvals, int count)
        {
            int n = OriginalLength;
            return xvals != null ? xvals.Skip(n - count).ToArray() : MathUtils.Range(n - count, n - 1, 1);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>Average true range: Wilder-smoothed true range over Period bars.</summary>
    internal class AtrCalculator : BaseIndicatorCalculator
    {
        protected override void Calculate(double[] xvals, double[] highs, double[] lows, double[] closes)
        {
            if (lows == null || closes == null)
                return;
            _yvals = MathUtils.AvgTrueRng(highs, lows, closes, Period);
            _xvals = TailX(xvals, _yvals.Length);
        }
    }

    /// <summary>Relative strength index (Wilder): 100 - 100 / (1 + average gain / average loss).</summary>
    internal class RsiCalculator : BaseIndicatorCalculator
    {
        protected override void Calculate(double[] xvals, double[] highs, double[] lows, double[] closes)
        {
            var ys = closes ?? highs;
            int n = ys.Length, period = Period;
            if (period < 1 || n <= period)
            {
                _yvals = new double[0];
                _xvals = new double[0];
                return;
            }
            var rsi = new double[n - period];
            double gain = 0, loss = 0;
            for (int i = 1; i < n; i++)
            {
                double d = ys[i] - ys[i - 1];
                double g = d > 0 ? d : 0, l = d < 0 ? -d : 0;
                if (i <= period)
                {
                    gain += g / period;
                    loss += l / period;
                    if (i < period)
                        continue;
                }
                else
                {
                    gain = (gain * (period - 1) + g) / period;
                    loss = (loss * (period - 1) + l) / period;
                }
                rsi[i - period] = loss == 0 ? 100 : 100 - 100 / (1 + gain / loss);
            }
            _yvals = rsi;
            _xvals = TailX(xvals, rsi.Length);
        }
    }

    /// <summary>Commodity channel index: (typical price - its SMA) / (0.015 * mean deviation) over Period bars.</summary>
    internal class CciCalculator : BaseIndicatorCalculator
    {
        protected override void Calculate(double[] xvals, double[] highs, double[] lows, double[] closes)
        {
            if (lows == null || closes == null)
                return;
            int n = MathUtils.MinLen(highs, lows, closes, highs), period = Period;
            var tp = Enumerable.Range(0, n).Select(i => (highs[i] + lows[i] + closes[i]) / 3).ToArray();
            var sma = MathUtils.Sma(tp, period);
            var cci = new double[sma.Length];
            for (int i = 0; i < sma.Length; i++)
            {
                double md = 0;
                for (int j = i; j < i + period; j++)
                    md += Math.Abs(tp[j] - sma[i]);
                md /= period;
                cci[i] = (tp[i + period - 1] - sma[i]) / (0.015 * md);
            }
            _yvals = cci;
            _xvals = TailX(xvals, cci.Length);
        }
    }

    /// <summary>Williams %R: (highest high - close) / (highest high - lowest low) * -100 over Period bars.</summary>
    internal class WilliamsRCalculator : BaseIndicatorCalculator
    {
        protected override void Calculate(double[] xvals, double[] highs, double[] lows, double[] closes)
        {
            if (lows == null || closes == null)
                return;
            int n = MathUtils.MinLen(highs, lows, closes, highs), period = Period;
            var wr = new double[Math.Max(0, n - period + 1)];
            for (int i = 0; i < wr.Length; i++)
            {
                double hh = highs.Skip(i).Take(period).Max(), ll = lows.Skip(i).Take(period).Min();
                wr[i] = (hh - closes[i + period - 1]) / (hh - ll) * -100;
            }
            _yvals = wr;
            _xvals = TailX(xvals, wr.Length);
        }
    }
}
