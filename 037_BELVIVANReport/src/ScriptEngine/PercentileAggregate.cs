/*
 * Computes the pth percentile of the first expression's convertible values over the filtered
 * records, with p from the second expression and limited to 0..100, by placing rank p / 100 × (n +
 * 1) among the ascending values and either picking the value there or averaging its neighbours.
 */
using System;

namespace BELVIVAN.Report.ScriptEngine
{
    internal class PercentileAggregate : NthAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
        {
            double pth;
            if (!TryGetNth(context, dataHandler, aggregateExpression2, out pth))
                return null;

            // Out-of-range percentages give null rather than being clamped.
            if (pth < 0 ||  pth > 100)
                return null;

            double[] values;
            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out values);
            return GetPercentitle(values, pth);
        }

        private object GetPercentitle(double[] values, double pth)
        {
            int n = values.Length;
            if (n == 0)
                return null;
            // A single value is every percentile, so it returns before sorting.
            if (n == 1)
                return values[0];

            System.Array.Sort(values, DoubleComparer.Ascending);

            // For [10, 20, 30, 40] and p 40, k is 2.0, a whole rank, so the second value 20 is
            // returned.
            double k = pth / 100.0 * (n + 1);
            int intValue;
            if (IsInt(k, out intValue))
            {
                if (intValue < 1)
                    intValue = 1;
                if (intValue > n)
                    intValue = n;
                return values[intValue - 1];
            }
            else
            {
                // Fractional ranks truncate and average the values at 1-based positions k and k +
                // 1: p 50 gives k 2.5 and (20 + 30) / 2 = 25, while a k below 1 or at least n
                // clamps to the first or last value.
                intValue = (int)k;
                if (intValue < 1)
                    return values[0];
                if (intValue >= n)
                    return values[n - 1];

                return (values[intValue - 1] + values[intValue]) / 2.0;
            }
        }

        private bool IsInt(double value, out int intValue)
        {
            // Rounds to the nearest integer by adding 0.5 and truncating, which holds for the
            // non-negative k used here, and treats k as whole when within 1e-10 so rounding error
            // in the product still lands on an exact rank.
            intValue = (int)(value + 0.5);
            return Math.Abs(value - intValue) < 1e-10;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Percentile; }
        }

    }
}
