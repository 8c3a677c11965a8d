/*
 * Counts the distinct non-null values of the first expression among records that pass the filter,
 * collecting them as Hashtable keys in one pass over the data handler and returning the number of
 * keys.
 */
using System;
using System.Collections;
 
namespace C1.Win.FlexReport.ScriptEngine
{
    internal class CountDistinctAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler,
                                                 Expression aggregateExpression1,
                                                 Expression aggregateExpression2,
                                                 Expression filterExpression
            )
        {
            Hashtable table = new Hashtable();

            dataHandler.MoveFirst();
            while (!dataHandler.EOF())
            {
                if (ProcessRecord(filterExpression))
                {
                    object value = aggregateExpression1.Evaluate();
                    if (value != null && value != DBNull.Value)
                    {
                        // Assigning by key rather than calling Add lets repeats overwrite without
                        // error; keys match by Equals, so a boxed int 1 and a double 1.0 count as
                        // two distinct values.
                        table[value] = value;
                    }
                }
                dataHandler.MoveNext();
            }
            return table.Count;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.CountDistinct; }
        }
    }
}
