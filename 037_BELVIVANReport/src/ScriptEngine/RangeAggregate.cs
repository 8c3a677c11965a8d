/*
 * Returns the largest minus the smallest convertible value of the first expression over the
 * filtered records, tracking both in one pass; null when nothing converted.
 */
using System;

namespace BELVIVAN.Report.ScriptEngine
{
    internal class RangeAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
        {
            double maxValue = 0;
            double minValue = 0;
            int count = 0;
            dataHandler.MoveFirst();

            while (!dataHandler.EOF())
            {
                double v;
                if (ProcessRecord(filterExpression) && ScriptEngine.TryToDbl(aggregateExpression1.Evaluate(), context.Culture, false, out v))
                {
                    count++;
                    // The first accepted value seeds both extremes through count == 1, so the zero
                    // initial values never reach the result; e.g. 4, 9, 2 gives 9 - 2 = 7.
                    if (count == 1 || v < minValue) minValue = v;
                    if (count == 1 || v > maxValue) maxValue = v;
                }

                dataHandler.MoveNext();
            }

            if (count == 0)
                return null;
            else
                return maxValue - minValue;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Range; }
        }
    }
}
