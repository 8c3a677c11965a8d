/*
 * Returns the spread between the largest and smallest numeric values of the first expression among
 * filtered records, or null when none convert; values that do not convert are skipped.
 */
using System;
using C1.Win.FlexReport.Util;

namespace C1.Win.FlexReport.ScriptEngine
{
    internal class RangeAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler,
                                                 Expression aggregateExpression1, 
                                                 Expression aggregateExpression2, 
                                                 Expression filterExpression
            )
        {
            double maxVal = 0, min = 0, val;
            int count = 0;

            dataHandler.MoveFirst();
            while (!dataHandler.EOF())
            {
                if (ProcessRecord(filterExpression) && ScriptEngine.TryToDbl(aggregateExpression1.Evaluate(), context.Culture, false, out val))
                {
                    count++;
                    // count == 1 seeds min and max from the first number, so their initial 0 never
                    // takes part, e.g. 3, 9, 5 gives 9 − 3 = 6.
                    if (count == 1 || val < min) min = val;
                    if (count == 1 || val > maxVal) maxVal = val;
                }
                dataHandler.MoveNext();
            }
            return (count == 0)  ? null : (object)(maxVal - min);
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Range; }
        }
    }
}
