/*
 * Computes the sum of value times weight divided by the sum of weights, reading the value from the
 * first expression and the weight from the second for each record that passes the filter; null
 * when no record had both convert.
 */
namespace BELVIVAN.Report.ScriptEngine
{
    internal class WeightedAvgAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
        {
            double sum = 0;
            double weight = 0;
            int count = 0;
            dataHandler.MoveFirst();

            while (!dataHandler.EOF())
            {
                if (ProcessRecord(filterExpression))
                {
                    bool ok1 = false;
                    bool ok2 = false;
                    double value, w;
                    // Value and weight convert independently; a record contributes to sum and
                    // weight only when both convert.
                    if (ScriptEngine.TryToDbl(aggregateExpression1.Evaluate(), context.Culture, false, out value))
                        ok1 = true;
                    // The weight expression is evaluated on every filtered record, even when the
                    // value failed to convert.
                    if (ScriptEngine.TryToDbl(aggregateExpression2.Evaluate(), context.Culture, false, out w))
                    {
                        ok2 = true;
                    }
                    if (ok1 && ok2)
                    {
                        count++;
                        // Accumulating value × w and w together keeps both totals over the same
                        // records: (10, weight 2) and (20, weight 3) give (20 + 60) / 5 = 16.
                        sum += value * w;
                        weight += w;
                    }
                }

                dataHandler.MoveNext();
            }

            if (count == 0)
                return null;
            else
                return sum / weight;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.WeightedAvg; }
        }
    }
}
