/*
 * Returns the nth largest convertible value of the first expression over the filtered records,
 * with n from the second expression truncated to int; null for no values or n outside 1..count.
 */
namespace BELVIVAN.Report.ScriptEngine
{
    internal class NthLargestAggregate : NthAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
        {
            double nth;
            if (!TryGetNth(context, dataHandler, aggregateExpression2, out nth))
                return null;
            int nthInt = (int)nth;

            double[] values;
            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out values);

            if (values.Length == 0 || nthInt < 1 || nthInt > values.Length)
                return null;

            // Descending sort puts the largest first: values [5, 9, 1] with n 2 become [9, 5, 1]
            // and return 5; n 2.9 also truncates to 2.
            System.Array.Sort(values, DoubleComparer.Descending);
            return values[nthInt - 1];
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.NthLargest; }
        }
    }

}
