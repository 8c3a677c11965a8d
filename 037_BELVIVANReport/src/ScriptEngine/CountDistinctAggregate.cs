/*
 * Counts the distinct non-null, non-DBNull values of the first expression over the filtered
 * records, using a Hashtable's keys as the set.
 */
using System.Collections;

namespace BELVIVAN.Report.ScriptEngine
{
    internal class CountDistinctAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
        {
            Hashtable values = new Hashtable();
            dataHandler.MoveFirst();

            while (!dataHandler.EOF())
            {
                if (ProcessRecord(filterExpression))
                {
                    object o = aggregateExpression1.Evaluate();
                    if (o != null && o != System.DBNull.Value)
                        values[o] = o;
                }

                dataHandler.MoveNext();
            }

            return values.Count;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.CountDistinct; }
        }
    }
}
