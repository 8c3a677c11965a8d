/*
 * Counts the records that pass the filter and whose first expression evaluates to something other
 * than null or DBNull; the value need not be numeric.
 */
using System;

namespace BELVIVAN.Report.ScriptEngine
{
    internal class CountAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
        {
            int count = 0;
            // Rewinds before the loop so every record is visited from the start.
            dataHandler.MoveFirst();

            while (!dataHandler.EOF())
            {
                if (ProcessRecord(filterExpression))
                {
                    object o = aggregateExpression1.Evaluate();
                    if (o != null && o != DBNull.Value)
                        count++;
                }

                dataHandler.MoveNext();
            }

            // An empty or fully filtered set yields 0 rather than null.
            return count;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Count; }
        }
    }
}
