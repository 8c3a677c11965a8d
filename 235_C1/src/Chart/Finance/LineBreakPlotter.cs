/*
 * Builds line-break bars from close prices. LineBreakPlotter reads the close (slot 4) and x (slot
 * 1) value arrays and the NewLineBreaks option, and passes them to LineBreakCalculator. The
 * calculator's item list becomes _rangeValues before the x labels are generated. The calculator
 * walks the closes once and adds a line only when a close breaks above the highest, or below the
 * lowest, open/close of the recent lines. TrendExists decides whether that look-back covers _size
 * lines or one fewer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Chart.Plotters;

namespace C1.Chart.Finance
{
	internal class LineBreakPlotter : BaseRangePlotter
	{
		private int _newLineBreaks = 3; 

		public LineBreakPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo)
		{	
		}

		protected override void Calculate(ISeries series)
		{
            var closes = series.GetValues(4);
            if (closes == null) return;
            var xs = series.GetValues(1);
            // When the value is zero or less, the block below is skipped and _rangeValues keeps
            // its previous content.
            _newLineBreaks = GetOption("NewLineBreaks", 3);  
            if (_newLineBreaks > 0)
            {
                var calc = new LineBreakCalculator(closes, xs, _newLineBreaks);
                _rangeValues = calc.Calculate();
                GenerateXLabels(series);
            }            
		}
    }

    internal class LineBreakCalculator
    {
        private double[] _xs;
        private double[] _closes;
        private int _size;

        public LineBreakCalculator(double[] closes, double[] xs, int size)
        {
            _closes = closes;
            _xs = xs;
            _size = size;
        }

        public List<FinItem> Calculate()
        {
            bool hasX = _xs != null && _xs.Length > 0;
            var len = _closes.Length;                        

            var result = new List<FinItem>();
            var opens = new List<double>();
            var closes = new List<double>();

            if (len <= 0) return result;

            var tmp = new List<double>();

            // Index 0 only supplies the open of the first line, so the loop starts at 1. Each pass
            // either appends one line or skips the close.
            for (int i = 1; i < len; i++)
            {
                int globalIdx = result.Count - 1;
                var x = hasX ? _xs[i] : i;              
                var high = _closes[i];
                double low;
                
                // first line
                if (globalIdx == -1)
                {
                    // The first line runs from the first close to the first later close that
                    // differs from it; closes equal to the first are skipped.
                    low = _closes[0];                    
                    if (low == high)
                    {
                        continue;
                    }                    
                }
                else
                {
                    // Skip with a count of zero or less keeps the whole list, so while fewer than
                    // _size lines exist, all of them are compared. A strict run of rising or
                    // falling closes (or a _size of 1) uses the last _size lines; otherwise only
                    // the last _size-1 lines are used.
                    if (TrendExists(opens.ToArray(), closes.ToArray()) || _size == 1)
                    {
                        tmp.Clear();
                        tmp.AddRange(opens.Skip(opens.Count - _size));
                        tmp.AddRange(closes.Skip(closes.Count - _size));                        
                    }
                    else
                    {
                        tmp.Clear();
                        tmp.AddRange(opens.Skip(opens.Count - _size + 1));
                        tmp.AddRange(closes.Skip(closes.Count - _size + 1));
                    }
                    var globalMax = tmp.Max();
                    var globalMin = tmp.Min();                    
                    if (high > globalMax)
                    {
                        low = Math.Max(opens[globalIdx], closes[globalIdx]);
                    }
                    else if (high < globalMin)
                    {
                        low = Math.Min(opens[globalIdx], closes[globalIdx]);
                    }
                    else
                    {
                        continue;
                    }
                }
                opens.Add(low);
                closes.Add(high);
                result.Add(new FinItem
                {
                    High = Math.Max(low, high),
                    Low = Math.Min(low, high),
                    Open = low,
                    Close = high,
                    X = x
                });
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the last _size values of vals2 all strictly rise or all strictly
        /// fall; vals1 is not read. With fewer than _size values, or with a _size of 1, the result
        /// is false.
        /// </summary>
        private bool TrendExists(double[] vals1, double[] vals2)
        {
            if (vals2.Length < _size)
            {
                return false;
            }
            bool trend = false;
            var tmp = vals2.Skip(vals2.Length - _size).ToArray();
            for (int n = 1; n < _size; n++)
            {
                trend = tmp[n] > tmp[n - 1];
                if (!trend)
                {
                    break;
                }
            }
            if (!trend)
            {
                for (int n = 1; n < _size; n++)
                {
                    trend = tmp[n] < tmp[n - 1];
                    if (!trend)
                    {
                        break;
                    }
                }
            }
            return trend;
        }
    }
}
