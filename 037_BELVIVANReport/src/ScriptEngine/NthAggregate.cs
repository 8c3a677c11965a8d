/*
 * Base for the rank-style aggregates: TryGetNth reads the rank or percentage from the second
 * expression, and DoAggregate gathers the first expression's convertible values from the filtered
 * records into an array for the subclass to sort or count.
 */
using System.Collections.Generic;

namespace BELVIVAN.Report.ScriptEngine
{
    internal abstract class NthAggregate : ScriptAggregate
    {
        protected bool TryGetNth(ReportScriptContextBase context, DataHandler dataHandler, Expression nthExpression, out double nthDouble)
        {
            // Rewinds before evaluating so the rank expression reads from the first record; the
            // result is not truncated here, callers cast or range-check it.
            dataHandler.MoveFirst();
            return ScriptEngine.TryToDbl(nthExpression.Evaluate(), context.Culture, false, out nthDouble);
        }

        protected void DoAggregate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression, Expression filterExpression, out double[] values)
        {
            List<double> list = new List<double>();

            dataHandler.MoveFirst();

            while (!dataHandler.EOF())
            {
                double value;
                // Values that TryToDbl rejects with nullAsZero false are left out, so the array
                // can be shorter than the number of filtered records.
                if (ProcessRecord(filterExpression) && ScriptEngine.TryToDbl(aggregateExpression.Evaluate(), context.Culture, false, out value))
                {
                    list.Add(value);
                }

                dataHandler.MoveNext();
            }
            values = list.ToArray();
        }
    }
}
