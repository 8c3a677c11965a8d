/*
 * Variances from the count, sum and sumSqr that the inherited DoAggregate fills from the first
 * expression over the filtered records; VarAggregate divides sumSqr - sum * sum / count by count -
 * 1 and VarPAggregate divides it by count, with no square root taken.
 */
namespace BELVIVAN.Report.ScriptEngine
{
    internal class VarAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
        {
            double sum;
            double sumSqr;
            int count;
            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out count, out sum, out sumSqr);
            // Null below two records since count - 1 would be zero; count 3, sum 12 and sumSqr 56
            // give (56 - 48) / 2 = 4.
            if (count <= 1)
                return null;
            else
                return (sumSqr - sum * sum / count) / (count - 1);
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Var; }
        }
    }

    internal class VarPAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
        {
            double sum;
            double sumSqr;
            int count;
            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out count, out sum, out sumSqr);
            // Null only when nothing counted; the same sums give 8 / 3, about 2.667.
            if (count == 0)
                return null;
            else
                return (sumSqr - sum * sum / count) / count;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.VarP; }
        }
    }
}
