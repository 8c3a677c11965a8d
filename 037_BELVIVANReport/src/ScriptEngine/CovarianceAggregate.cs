/*
 * Returns sumXY divided by count, with both filled by the inherited DoAggregate from the two
 * expressions over the filtered records.
 */
namespace BELVIVAN.Report.ScriptEngine
{
    internal class CovarianceAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
        {
            double sumXY;
            double sumX;
            double sumY;
            int count;
            DoAggregate(context, dataHandler, aggregateExpression1, aggregateExpression2, filterExpression, out count, out sumXY, out sumX, out sumY);
            // Null when no record counted, which keeps the division defined; e.g. sumXY 10 over
            // count 4 gives 2.5.
            if (count == 0)
                return null;
            else
                return (sumXY / count);
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Covariance; }
        }
    }
}
