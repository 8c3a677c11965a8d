/*
 * Collects the convertible values of the first expression over the filtered records and returns
 * the most frequent one by calling GetMode with rank 1; null when nothing converted.
 */
namespace BELVIVAN.Report.ScriptEngine
{
    internal class ModeAggregate : NthAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
        {
            double[] values;
            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out values);
            if (values.Length == 0)
                return null;
            else
                return NthMostFrequentAggregate.GetMode(values, 1);
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Mode; }
        }
    }
}
