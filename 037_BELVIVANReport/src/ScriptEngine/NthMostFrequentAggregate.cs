/*
 * Returns the value of the first expression that ranks nth by frequency among the filtered
 * records; GetMode counts occurrences per value and orders the counts from most to least, and
 * ModeAggregate calls it with rank 1.
 */
using System.Collections.Generic;
using System.Linq;

using BELVIVAN.Report.Util;

namespace BELVIVAN.Report.ScriptEngine
{
    internal class NthMostFrequentAggregate : NthAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
        {
            double nth;
            if (!TryGetNth(context, dataHandler, aggregateExpression2, out nth))
                return null;
            int nthInt = (int)nth;

            double[] values;
            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out values);
            return GetMode(values, nthInt);
        }

        /// <summary>
        /// Null for an empty array, a rank below 1, or a rank beyond the number of distinct values.
        /// </summary>
        internal static object GetMode(double[] source, int nth)
        {
            if (source.Length == 0 || nth < 1)
                return null;

            OrderedDictionary<double, int> dict = new OrderedDictionary<double, int>();
            foreach (double n in source)
            {
                if (dict.ContainsKey(n))
                    dict[n] += 1;
                else
                    dict[n] = 1;
            }

            // OrderBy is stable, so values with equal counts keep the dictionary's enumeration
            // order; e.g. [2, 3, 2, 5, 3, 2] counts 2:3, 3:2, 5:1 and rank 2 returns 3.
            KeyValuePair<double, int>[] pairs = dict.OrderBy(pair => pair.Value, IntComparer.Descending).ToArray();
            if (nth < 1 || nth > pairs.Length)
                return null;
            else
                return pairs[nth - 1].Key;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.NthMostFrequent; }
        }
    }
}
