/*
 * Averages the first expression over the records that pass the filter, using the count and running
 * sum from the inherited DoAggregate; the second expression and the square total are unused.
 */
using C1.Win.FlexReport.Util;
using C1.Win.Document;

namespace C1.Win.FlexReport.ScriptEngine
{
    internal class AvgAggregate : ScriptAggregate
    {

        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler,
                                                   Expression aggregateExpression1,
                                                   Expression aggregateExpression2,
                                                   Expression filterExpression
            )
        {
            double sum;
            double square;
            int count;

            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out count, out sum, out square);
            // With no collected values the result is 0, not null, so an empty group shows 0.
            return count == 0 ? 0d : ((double)sum/(double)count); 
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Avg; }
        }
    }
}
