/*
 * Finds the largest value of the first expression over the filtered records while tracking three
 * candidates at once: the latest DateTime, the largest number ScriptEngine.TryToDbl accepts, and
 * the last string in the culture's sort order for anything else. After the scan a number wins if
 * any was seen, then a DateTime, then the string; with no non-null values the result is 0.
 */
using System;
using C1.Win.FlexReport.Util;
using C1.Win.Document;

namespace C1.Win.FlexReport.ScriptEngine
{
    internal class MaxAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, 
                                                 Expression aggregateExpression1, 
                                                 Expression aggregateExpression2, 
                                                 Expression filterExpression
            )
        {
            // prepear data
            bool allNumbers = false, allDateTimes = false;
            string valueString = null;
            DateTime valueDateTime = new DateTime(0);
            double valueDouble = Double.MinValue;
            int count = 0;

            dataHandler.MoveFirst();
            while (!dataHandler.EOF())
            {
                if (ProcessRecord(filterExpression))
                {
                    object value = aggregateExpression1.Evaluate();
                    if (!Utils.IsNull(value))
                    {
                        count++;
                        if (value is DateTime)
                        {
                            // The !allDateTimes test takes the first date directly; the flag also
                            // records that a date was seen, for the final choice of result.
                            if (!allDateTimes || DateTime.Compare(valueDateTime, (DateTime)value) < 0)
                                valueDateTime = (DateTime)value;
                            allDateTimes = true;
                        }
                        else
                        {
                            double d;
                            if (ScriptEngine.TryToDbl(value, context.Culture, false, out d))
                            {
                                // Starting from Double.MinValue lets the first converted number
                                // replace it; allNumbers, not this start value, tells whether any
                                // number was seen.
                                if (d > valueDouble)
                                    valueDouble = d;
                                allNumbers = true;
                            }
                            else
                            {
                                string vs = value.ToString();
                                // Strings compare with the report culture's CompareInfo, not
                                // ordinal order; null means no string has been kept yet.
                                if (valueString == null ||
                                    context.Culture.CompareInfo.Compare(valueString, vs) < 0)
                                    valueString = vs;
                            }
                        }
                    }
                }
                dataHandler.MoveNext();
            }
            if (count == 0) 
                return 0;
            // Mixed input resolves by type, e.g. 5, a date and "abc" return 5 and the other
            // candidates are dropped.
            if (allNumbers) 
                return valueDouble;
            return allDateTimes ? valueDateTime : (object)valueString;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Max; }
        }
    }
}
