/*
 * Counts the records that pass the filter and whose first expression is neither null nor
 * DBNull.Value, walking the data handler from its first record to EOF.
 */
using System;
using C1.Win.FlexReport.Util;

namespace C1.Win.FlexReport.ScriptEngine
{
    internal class CountAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler,
                                                 Expression aggregateExpression1,
                                                 Expression aggregateExpression2,
                                                 Expression filterExpression
            )
        {
            int result = 0;

            dataHandler.MoveFirst();
            while (!dataHandler.EOF())
            {
                // Records rejected by ProcessRecord are skipped without evaluating the expression;
                // the cursor still advances below.
                if (ProcessRecord(filterExpression))
                {
                    object value = aggregateExpression1.Evaluate();
                    // Only null and DBNull are excluded, so empty strings and zeros are counted.
                    if (value != null && value != DBNull.Value)
                    {
                        result++;
                    }
                }
                dataHandler.MoveNext();
            }
            return result;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Count; }
        }
    }
}
