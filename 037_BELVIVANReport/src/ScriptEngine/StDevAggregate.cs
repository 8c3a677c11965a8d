/*
 * Two standard deviations from the count, sum and sumSqr that the inherited DoAggregate fills from
 * the first expression over the filtered records: StDevAggregate divides sumSqr - sum * sum /
 * count by count - 1, StDevPAggregate divides it by count, and both take the square root.
 */
using System;

namespace BELVIVAN.Report.ScriptEngine
{
    internal class StDevAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
        {
            double sum;
            double sumSqr;
            int count;
            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out count, out sum, out sumSqr);
            // Needs at least two records because of the count - 1 divisor; count 3, sum 12 and
            // sumSqr 56 give sqrt((56 - 48) / 2) = 2.
            if (count <= 1)
                return null;
            else
                return Math.Sqrt((sumSqr - sum * sum / count) / (count - 1));
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.StDev; }
        }
    }

    internal class StDevPAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
        {
            double sum;
            double sumSqr;
            int count;
            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out count, out sum, out sumSqr);
            // One record suffices here; the same sums give sqrt(8 / 3), about 1.633.
            if (count == 0)
                return null;
            else
                return Math.Sqrt((sumSqr - sum * sum / count) / count);
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.StDevP; }
        }
    }
}
