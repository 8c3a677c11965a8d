/*
 * Gathers the first expression's values from the filtered records that convert to double, then
 * returns the middle of the sorted values, or the mean of the two middle ones when the count is
 * even, and null when none converted.
 */
using System.Collections.Generic;

namespace BELVIVAN.Report.ScriptEngine
{
    internal class MedianAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
        {
            List<double> values = new List<double>();
            dataHandler.MoveFirst();

            while (!dataHandler.EOF())
            {
                double value;
                // ProcessRecord runs first and short-circuits, so the expression is evaluated only
                // for passing records; values that TryToDbl rejects with nullAsZero false are left
                // out.
                if (ProcessRecord(filterExpression) && ScriptEngine.TryToDbl(aggregateExpression1.Evaluate(), context.Culture, false, out value))
                {
                    values.Add(value);
                }

                dataHandler.MoveNext();
            }

            return GetMedian(values.ToArray());
        }

        /// <summary>
        /// Sorts the passed array in place; the caller hands it a new array from ToArray, so the
        /// list itself is untouched.
        /// </summary>
        private static object GetMedian(double[] source)
        {
            // Sort the array:
            System.Array.Sort(source);

            // Get the median value:
            int arrayLength = source.Length;
            if (arrayLength == 0)
                return null;
            else if (arrayLength % 2 == 0)
            {
                // average of the two center values:
                double value1 = source[arrayLength / 2 - 1];
                // For [4, 1, 3, 2] sorted to [1, 2, 3, 4], length 4 picks indices 1 and 2 and
                // returns (2 + 3) / 2 = 2.5; an odd length such as 3 returns index 1.
                double value2 = source[arrayLength / 2];
                return (value1 + value2) / 2.0;
            }
            else
            {
                // The median is the center element of the sorted array:
                return source[arrayLength / 2];
            }
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Median; }
        }
    }
}
