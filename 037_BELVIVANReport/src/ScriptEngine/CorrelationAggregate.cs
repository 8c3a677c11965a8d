/*
 * Returns sumXY divided by the square root of sumX times sumY, using the count and the three sums
 * that the inherited DoAggregate fills from the two expressions over the filtered records.
 */
using System;

namespace BELVIVAN.Report.ScriptEngine
{
    internal class CorrelationAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
        {
            double sumXY;
            double sumX;
            double sumY;
            int count;
            DoAggregate(context, dataHandler, aggregateExpression1, aggregateExpression2, filterExpression, out count, out sumXY, out sumX, out sumY);
            // Null when no record counted or either sum is zero, so the divisor is never zero;
            // e.g. sumXY 6, sumX 4 and sumY 9 give 6 / sqrt(36) = 1.
            if (count == 0 || (sumX == 0 || sumY == 0))
                return null;
            else
                return sumXY / Math.Sqrt(sumX * sumY);
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Correlation; }
        }
    }
}
