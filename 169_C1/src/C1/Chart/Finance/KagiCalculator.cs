/*
 * Turns a price series into Kagi segments, where each FinItem runs from an Open price to a Close
 * price. A new segment starts only when price moves back against the current one by at least the
 * reversal size. A move beyond the current segment's end in its own direction lengthens that
 * segment in place. srs and sds hold each segment's start and end values in step with data, so the
 * latest segment's direction is read from their difference.
 */
using System;
using System.Collections.Generic;

namespace C1.Chart.Finance
{
    internal class KagiCalculator : BaseRangeCalculator
    {
        public KagiCalculator(double[] highs, double[] lows, double[] opens, double[] closes,
            double[] xs, double size, RangeMode unit, DataFields field)
            : base(highs, lows, opens, closes, xs, size, unit, field)
        {
        }

        public List<FinItem> Calculate()
        {
            var size = GetSize();
            var cnt = MathUtils.MinLen(_highs, _lows, _opens, _closes);
            var values = GetValues();
            var useXVals = _xs != null && _xs.Length != 0;
            var data = new List<FinItem>();
            var srs = new List<double>();
            var sds = new List<double>();
            // No points or a zero size give an empty list. In Percentage mode the size here is the
            // raw fraction, which only needs to be non-zero.
            if (cnt <= 0 || size == 0)
            {
                return data;
            }

            double currval = 0;
            // start at index 1, because we need it with comparing index 1 to index 0
            for (int i = 1; i < cnt; i++)
            {

                var rcnt = data.Count - 1;
                var itm = useXVals ? _xs[i] : i;

                bool isRev = false;

                double v;
                // HighLow tracks highs and lows together. A rising segment first tests the high
                // for extension and then the low for reversal, while a falling one tests the low
                // first. A bar that does neither is ignored.
                if (_field == DataFields.HighLow)
                {
                    if (rcnt == -1)
                    {
                        if (_highs[i] > _highs[0])
                        {
                            v = _highs[i];
                        }
                        else if (_lows[i] < _lows[0])
                        {
                            v = _lows[i];
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (sds[rcnt] - srs[rcnt] > 0)
                    {
                        if (_highs[i] > sds[rcnt])
                        {
                            v = _highs[i];
                        }
                        else if (_lows[i] < sds[rcnt])
                        {
                            v = _lows[i];
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (_lows[i] < sds[rcnt])
                    {
                        v = _lows[i];
                    }
                    else if (_highs[i] > sds[rcnt])
                    {
                        v = _highs[i];
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    v = values[i];
                }

                if (_unit == RangeMode.Percentage)
                {
                    // Percentage size is recomputed from each value, so a fraction of 0.05 at a
                    // price of 200 needs a move of 10.
                    size = v * _size;
                }

                // The first segment opens at point 0's value, or its high in HighLow mode, and is
                // created once price has moved at least size away from it. Its X is point 0's
                // position.
                if (rcnt == -1)
                {
                    itm = useXVals ? _xs[0] : 0;

                    if (_field == DataFields.HighLow)
                    {
                        currval = _highs[0];
                    }
                    else
                    {
                        currval = values[0];
                    }
                    if (Math.Abs(currval - v) < size) continue;
                }
                else
                {
                    var sd = sds[rcnt] - srs[rcnt];
                    var maxsr = Math.Max(srs[rcnt], sds[rcnt]);
                    var minsr = Math.Min(srs[rcnt], sds[rcnt]);
                    // Example with Close values 10, 11, 13, 12, 10 and size 2: 11 is too close to
                    // 10, and 13 opens a rising segment from 10 to 13. Then 12 is neither above 13
                    // nor 2 below it, and 10 starts a falling segment from 13 to 10.
                    if (sd > 0)
                    {
                        if (v > maxsr)
                        {
                            isRev = true;
                        }
                        else if (maxsr - v >= size)
                        {
                            currval = maxsr;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (v < minsr)
                        {
                            isRev = true;
                        }
                        else if (v - minsr >= size)
                        {
                            currval = minsr;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }

                // Extension moves the last segment's end and Close to v and refreshes its High and
                // Low. X keeps the position where the segment began.
                if (isRev)
                {
                    sds[rcnt] = v;
                    data[rcnt].Close = v;
                    data[rcnt].High = Math.Max(data[rcnt].Open, data[rcnt].Close);
                    data[rcnt].Low = Math.Min(data[rcnt].Open, data[rcnt].Close);
                }
                else
                {
                    // A reversal opens the new segment at the previous end, so consecutive
                    // segments share a price.
                    srs.Add(currval);
                    sds.Add(v);
                    data.Add(new FinItem()
                    {
                        High = Math.Max(currval, v),
                        Low = Math.Min(currval, v),
                        Open = currval,
                        Close = v,
                        X = itm
                    });
                }
            }
            return data;
        }

    }
}
