/*
 * Builds Renko bricks. RenkoPlotter reads the value arrays and the BoxSize, RangeMode and
 * DataFields options, and passes them to RenkoCalculator. The calculator's brick list becomes
 * _rangeValues before the x labels are generated. The calculator walks the bars once; whenever the
 * price moves at least one box beyond the last brick, it appends equal-sized bricks in that
 * direction, all at that bar's x. In HighLow mode, upward moves are judged on highs and downward
 * moves on lows; otherwise they are judged on the single array from GetValues.
 */
using System.Collections.Generic;
using C1.Chart.Plotters;

namespace C1.Chart.Finance
{
    internal class RenkoPlotter : BaseRangePlotter
    {
        private RangeMode _rangeMode = RangeMode.ATR;
        private int _boxSize = 14;
        private DataFields _fields;
        private bool _rounding;

        public RenkoPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo)
        {	
        }
        
        protected override void Calculate(ISeries series)
        {
            // The x values are read from the values(1) array.
            var xs = series.GetValues(1);
            var closes = series.GetValues(4);
            var opens = series.GetValues(3);
            var lows = series.GetValues(2);
            var highs = series.GetValues(0);

            // The option value is truncated toward zero before it reaches the calculator, so 2.5
            // becomes 2.
            _boxSize = (int)GetOption("BoxSize", 2.0);
            _rangeMode = GetOption("RangeMode", RangeMode.Fixed);
            _fields = GetOption("DataFields", DataFields.Close);

            var calc = new RenkoCalculator(highs, lows, opens, closes, xs, _boxSize, _rangeMode, _fields, _rounding);
            _rangeValues = calc.Calculate();

            GenerateXLabels(series);
        }

        protected override void GenerateXLabels(ISeries series)
        {
            base.GenerateXLabels(series);
        }
    }

    internal class RenkoCalculator : BaseRangeCalculator
    {
        private bool _rounding; 

        public RenkoCalculator(
            double[] highs,
            double[] lows,
            double[] opens,
            double[] closes,
            double[] xs,
            int size,
            RangeMode unit,
            DataFields field,
            bool rounding = false
        ) : base(highs, lows, opens, closes, xs, size, unit, field)
        {
            _rounding = rounding;
        }


        public List<FinItem> Calculate()
        {
            var boxSize = GetSize();
            // Only indexes present in all four price arrays are processed.
            var len = MathUtils.MinLen(_highs, _lows, _opens, _closes);
            var hasX = _xs != null && _xs.Length > 0;         
            var vals = GetValues();

            var result = new List<FinItem>();
            var opens = new List<double>();
            var closes = new List<double>();

            // calculation boxSize <= 0 will force to endless loop, so to avoid it we break calculation
            if (len <= 0 || boxSize <= 0) return result;
           
            // Index 0 is only the starting reference; the first brick appears at the first later
            // bar that moves far enough.
            for (int i = 1; i < len; i++)
            {
                int globalIdx = result.Count - 1;
                var x = hasX ? _xs[i] : i;
                double open, high, low;
                // high/low needed only for offset calc.
                if (_field == DataFields.HighLow)
                {
                    if (globalIdx == -1)
                    {
                        // Until a brick exists, moves are measured from the first bar's high and
                        // low, and they must strictly exceed the box size.
                        if (_highs[i] - _highs[0] > boxSize)
                        {
                            open = _highs[0];
                            high = _highs[i];
                        }
                        else if (_lows[0] - _lows[i] > boxSize)
                        {
                            open = _lows[0];
                            high = _lows[i];
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // After that, new bricks continue from the top of the last brick when the
                        // high clears it by more than a box, or from its bottom when the low falls
                        // more than a box below it.
                        low = System.Math.Min(opens[globalIdx], closes[globalIdx]);
                        high = System.Math.Max(opens[globalIdx], closes[globalIdx]);
                        if (_highs[i] - high > boxSize)
                        {
                            open = high;
                            high = _highs[i];
                        }
                        else if (low - _lows[i] > boxSize)
                        {
                            open = low;
                            high = _lows[i];
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
                else
                {
                    high = vals[i];
                    if (globalIdx == -1)
                    {
                        open = vals[0];
                    }
                    else
                    {
                        low = System.Math.Min(opens[globalIdx], closes[globalIdx]);
                        var max = System.Math.Max(opens[globalIdx], closes[globalIdx]);
                        // Values inside the last brick's range are ignored. Outside it, new bricks
                        // start from the edge that was crossed.
                        if (high > max)
                        {
                            open = max;
                        }
                        else if (high < low)
                        {
                            open = low;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }

                var num = high - open;
                // skip iteration
                if (System.Math.Abs(num) < boxSize) continue;
                // Only whole bricks are kept, truncated toward zero. With box 2 and a last brick
                // of 10..12, a value of 17.5 gives 2.75, so two bricks are added: 12→14 and 14→16.
                // A value of 7 gives -1.5, so one brick 10→8 is added.
                num = Trunc(num / boxSize);
                // add new boxes
                for (int k = 0; k < System.Math.Abs(num); k++)
                {
                    var item = new FinItem();
                    if (_rounding)
                    {
                        // With rounding on, each brick's open is first snapped to the nearest
                        // multiple of the box size.
                        open = Round(open, boxSize);
                    }
                    opens.Add(open);
                    item.Open = open;
                    open = num > 0 ? open + boxSize : open - boxSize;
                    closes.Add(open);
                    item.Close = open;
                    item.X = x;
                    item.High = System.Math.Max(item.Open, item.Close);
                    item.Low = System.Math.Min(item.Open, item.Close);
                    result.Add(item);                    
                }
            }

            return result;
        }

        /// <summary>
        /// For example, Round(13.1, 2) is 14, because 6.55 rounds to 7.
        /// </summary>
        private double Round(double value, double size)
        {
            return System.Math.Round(value / size) * size;
        }

        /// <summary>
        /// Rounds toward zero, so 2.75 gives 2 and -1.5 gives -1.
        /// </summary>
        private double Trunc(double value)
        {
            if (value > 0)
            {
                return System.Math.Floor(value);
            }
            return System.Math.Ceiling(value);
        }
    }
}
