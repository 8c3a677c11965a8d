/*
 * Finds the smallest value of the first expression among filtered records, mirroring MaxAggregate
 * with reversed comparisons: it keeps the earliest DateTime, the smallest number TryToDbl accepts
 * and the first string in the culture's order. The result prefers a number if any was seen, then a
 * date, then the string, and is 0 when no non-null value exists.
 */
using System;
using C1.Win.FlexReport.Util;
using C1.Win.Document;

namespace C1.Win.FlexReport.ScriptEngine
{
    internal class MinAggregate : ScriptAggregate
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
            // Starting from Double.MaxValue lets the first converted number replace it;
            // allNumbers, not this start value, tells whether a number was seen.
            double valueDouble = Double.MaxValue;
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
                            // The !allDateTimes test makes the first date win outright, since
                            // DateTime(0) is already the smallest DateTime and the comparison
                            // alone would never replace it.
                            if (!allDateTimes || DateTime.Compare(valueDateTime, (DateTime) value) > 0)
                                valueDateTime = (DateTime) value;
                            allDateTimes = true;
                        }
                        else
                        {
                            double d;
                            if (ScriptEngine.TryToDbl(value, context.Culture, false, out d))
                            {
                                if (d < valueDouble)
                                    valueDouble = d;
                                allNumbers = true;
                            }
                            else
                            {
                                string vs = value.ToString();
                                // Strings compare with the culture's CompareInfo, so the result
                                // follows that culture's collation rather than ordinal order.
                                if (valueString == null ||
                                    context.Culture.CompareInfo.Compare(valueString, vs) > 0)
                                    valueString = vs;
                            }
                        }
                    }
                }
                dataHandler.MoveNext();
            }
            if (count == 0)
                return 0;
            if (allNumbers)
                return valueDouble;
            return allDateTimes ? valueDateTime : (object)valueString;

        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Min; }
        }
    }
}
