/*
 * Computes order statistics over numeric values of the first expression: median, mode, nth most
 * frequent, nth largest, nth smallest and percentile. Each scan walks the data handler from the
 * first record to EOF and keeps only records that pass ProcessRecord and whose value
 * ScriptEngine.TryToDbl converts with nullAsZero false. The nth and percentile variants first read
 * their parameter from the second expression through TryGetNth, then collect values with
 * DoAggregate, then sort or tally them; an empty set, an unreadable parameter or one out of range
 * gives null.
 */
using System;
using C1.Win.FlexReport.Util;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.FlexReport.ScriptEngine
{
    internal class MedianAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, 
            Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression
            )
        {
            List<double> values = new List<double>();

            dataHandler.MoveFirst();
            while (!dataHandler.EOF())
            {
                double value;
                if (ProcessRecord(filterExpression) && ScriptEngine.TryToDbl(aggregateExpression1.Evaluate(), context.Culture, false, out value))
                {
                    values.Add(value);
                }
                dataHandler.MoveNext();
            }
            return GetMedian(values.ToArray());
        }

        private static object GetMedian(double[] source)
        {
            Array.Sort(source);

            int count = source.Length;
            // No collected numbers gives null, unlike the 0 that AvgAggregate returns.
            if (count == 0) return null;

            // An even count averages the two middle items, e.g. 3, 1, 4, 2 sorts to 1, 2, 3, 4 and
            // gives (2 + 3) / 2 = 2.5; an odd count returns the single middle item.
            if (count % 2 == 0)
            {
                double value1 = source[count/2 - 1];
                double value2 = source[count/2];
                return (value1 + value2)/2;
            }
            return source[count/2];
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Median; }
        }
    }

    internal class ModeAggregate : NthAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, 
            Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression
            )
        {
            double[] values;
            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out values);

            if (values.Length == 0)
                return null;
            return NthMostFrequentAggregate.GetMode(values, 1);
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Mode; }
        }
    }

    internal class NthMostFrequentAggregate : NthAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, 
            Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression
            )
        {
            double nthDouble;
            if (!TryGetNth(context, dataHandler, aggregateExpression2, out nthDouble))
                return null;
            // The cast truncates toward zero, so an nth of 2.9 becomes 2 and 0.5 becomes 0, which
            // GetMode rejects as below 1.
            int nth = (int) nthDouble;

            double[] values;
            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out values);
            return GetMode(values, nth);
        }

        /// <summary>
        /// Tallies each value, orders the distinct values by descending tally and returns the one
        /// at 1-based position nth. Example: 2, 3, 3, 5, 5, 5 tallies 2 once, 3 twice, 5 three
        /// times, so nth 1 gives 5, nth 2 gives 3 and nth 4 gives null. OrderBy is a stable sort,
        /// so equal tallies keep the dictionary's enumeration order.
        /// </summary>
        internal static object GetMode(double[] values, int nth)
        {
            if (values.Length == 0 || nth < 1)
                return null;

            // count
            OrderedDictionary<double, int> dict = new OrderedDictionary<double, int>();
            foreach (double d in values)
            {
                if (dict.ContainsKey(d))
                    dict[d]++;
                else
                    dict[d] = 1;
            }
            // sort by value
            KeyValuePair<double, int>[] data = new List<KeyValuePair<double, int>>(dict).OrderBy(pair => pair.Value, IntComparer.Descending).ToArray();
            if (nth < 1 || nth > data.Length)
                return null;

            // return
            return data[nth - 1].Key;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.NthMostFrequent; }
        }
    }

    internal abstract class NthAggregate : ScriptAggregate
    {
        /// <summary>
        /// Moves to the first record before evaluating, so an nth expression that reads fields sees
        /// the first record; DoAggregate later starts over with its own MoveFirst.
        /// </summary>
        protected bool TryGetNth(ReportScriptContextBase context, DataHandler dataHandler, Expression nthExpression, out double nthDouble)
        {
            dataHandler.MoveFirst();

            return ScriptEngine.TryToDbl(nthExpression.Evaluate(), context.Culture, false, out nthDouble);
        }

        /// <summary>
        /// Records that fail the filter or whose value TryToDbl rejects add nothing, so the array
        /// can be shorter than the record count or empty.
        /// </summary>
        protected void DoAggregate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression, Expression filterExpression, 
             out double[] values)
        {
            List<double> items = new List<double>();

            dataHandler.MoveFirst();
            while (!dataHandler.EOF())
            {
                double value;
                if (ProcessRecord(filterExpression) && ScriptEngine.TryToDbl(aggregateExpression.Evaluate(), context.Culture, false, out value))
                {
                    items.Add(value);
                }
                dataHandler.MoveNext();
            }
            values = items.ToArray();
        }
    }
    
    internal class NthLargestAggregate : NthAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, 
            Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression
            )
        {
            double nthDouble;
            if (!TryGetNth(context, dataHandler, aggregateExpression2, out nthDouble))
                return null;
            int nth = (int) nthDouble;

            double[] values;
            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out values);

            // nth counts from 1; zero, negatives and positions past the array length give null.
            if (values.Length == 0 || nth < 1 || nth > values.Length)
                return null;

            // Descending order puts the largest first, e.g. 5, 9, 1 sorts to 9, 5, 1 and nth 2
            // gives 5.
            Array.Sort(values, DoubleComparer.Descending);
            
            return values[nth - 1]; 
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.NthLargest; }
        }
    }

    internal class NthSmallestAggregate : NthAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, 
            Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression
            )
        {
            double nthDouble;
            if (!TryGetNth(context, dataHandler, aggregateExpression2, out nthDouble))
                return null;
            int nth = (int)nthDouble;

            double[] values;
            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out values);

            if (values.Length == 0 || nth < 1 || nth > values.Length)
                return null;

            // Ascending order puts the smallest first, e.g. 5, 9, 1 sorts to 1, 5, 9 and nth 3
            // gives 9.
            Array.Sort(values, DoubleComparer.Ascending);
            return values[nth - 1];
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.NthSmallest; }
        }
    }

    internal class PercentileAggregate : NthAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, 
            Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression
            )
        {
            double pthDouble;
            if (!TryGetNth(context, dataHandler, aggregateExpression2, out pthDouble))
                return null;
            // The percentile is on a 0 to 100 scale; values outside it give null instead of being
            // clamped.
            if (pthDouble < 0 || pthDouble > 100)
                return null;

            double[] values;
            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out values);

            return GetPercentitle(values, pthDouble);
        }

        private object GetPercentitle(double[] values, double pth)
        {
            int count = values.Length;
            if (count == 0) return null;
            // A single value is every percentile, so it returns before sorting.
            if (count == 1) return values[0];

            Array.Sort(values, DoubleComparer.Ascending);

            // Rank is p / 100 × (count + 1) on the sorted array. With 10, 20, 30, 40: p 40 gives
            // rank 2.0 and returns 20; p 50 gives 2.5, truncates to 2 and returns (20 + 30) / 2 =
            // 25; p 10 gives 0.5 and returns 10; p 100 gives 5, clamped to 4, returning 40.
            double valueDouble = pth / 100 * (count + 1);
            int valueInt;
            if (IsInt(valueDouble, out valueInt))
            {
                if (valueInt < 1) valueInt = 1;
                if (valueInt > count) valueInt = count;
                return values[valueInt - 1];
            }

            valueInt = (int) valueDouble;
            if (valueInt < 1) return values[0];
            if (valueInt >= count) return values[count - 1];

            // Any fractional rank averages the two neighbours equally, so ranks 2.25 and 2.75 both
            // give the midpoint.
            return (values[valueInt - 1] + values[valueInt])/2;
        }

        private bool IsInt(double value, out int intValue)
        {
            // Adding 0.5 before the cast rounds a non-negative value to the nearest integer; the
            // 1e-10 tolerance lets a rank such as 2.0000000000001, left by floating-point
            // arithmetic, count as whole.
            intValue = (int)(value + 0.5);
            return Math.Abs(value - intValue) < 1e-10;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Percentile; }
        }
    }
}
