/*
 * Computes spread and relationship statistics over the filtered records. Variance and standard
 * deviation, in sample and population forms, take count, sum and square from the inherited
 * one-expression DoAggregate and apply the computational formula, which is the variance when sum
 * and square hold Σx and Σx². Covariance and correlation take count and paired totals from the
 * two-expression DoAggregate, and the weighted average runs its own scan. Results are doubles, or
 * null when too few values were collected; correlation is also null when either square total is
 * zero.
 */
using System;
using C1.Win.FlexReport.Util;

namespace C1.Win.FlexReport.ScriptEngine
{
    internal class VarAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, 
                                                   Expression aggregateExpression1, 
                                                   Expression aggregateExpression2, 
                                                   Expression filterExpression
            )
        {
            double sum, square;
            int count;

            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out count, out sum, out square);
            
            // The sample form divides by count − 1, so it needs at least two values; e.g. 2, 4, 6
            // give sum 12 and square 56, and (56 − 144 / 3) / 2 = 4.
            if (count > 1)
            {
                return (square- (sum*sum/count))/(count - 1);
            }
            return null;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Var; }
        }
    }

    internal class VarPAggregate : ScriptAggregate
    {

        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, 
                                                   Expression aggregateExpression1,
                                                   Expression aggregateExpression2,
                                                   Expression filterExpression
            )
        {
            double sum, square;
            int count;

            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out count, out sum, out square);

            // The population form divides by count, so one value is enough; 2, 4, 6 give (56 − 48)
            // / 3 ≈ 2.667.
            if (count != 0)
            {
                return (square - (sum*sum/count))/count;
            }
            return null;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.VarP; }
        }
    }

    internal class CovarianceAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, 
                                                   Expression aggregateExpression1, 
                                                   Expression aggregateExpression2, 
                                                   Expression filterExpression
            )
        {
            int count;
            double sumXY, sumXX, sumYY;

            DoAggregate(context, dataHandler, aggregateExpression1, aggregateExpression2, filterExpression, 
                        out count, out sumXY, out sumXX, out sumYY);

            // Divides sumXY from the two-expression DoAggregate by count; sumXX and sumYY are not
            // used here.
            if (count == 0) return null;
            return sumXY / count;
    }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Covariance; }
        }
    }

    internal class WeightedAvgAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, 
            Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression
            )
        {
            double sumXW = 0, sumW = 0;
            int count = 0;

            dataHandler.MoveFirst();
            while (!dataHandler.EOF())
            {
                if (ProcessRecord(filterExpression))
                {
                    // A record contributes only when both the value and the weight convert;
                    // otherwise neither sum changes and count stays the same.
                    bool nX = false, nW = false;
                    double valueX, valueW;

                    if (ScriptEngine.TryToDbl(aggregateExpression1.Evaluate(), context.Culture, false, out valueX))
                        nX = true;
                    if (ScriptEngine.TryToDbl(aggregateExpression2.Evaluate(), context.Culture, false, out valueW))
                    {
                        nW = true;
                    }
                    if (nX && nW)
                    {
                        count++;
                        // e.g. values 10 and 20 with weights 1 and 3 give sumXW 70 and sumW 4.
                        sumXW += valueX * valueW;
                        sumW += valueW;
                    }
                }
                dataHandler.MoveNext();
            }
            // Null when no pair converted; otherwise this is double division, so weights summing
            // to 0 give Infinity or NaN rather than an exception. The example above returns 70 / 4
            // = 17.5.
            return count == 0 ? null : (object)(sumXW/sumW);
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.WeightedAvg; }
        }
    }

    internal class CorrelationAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, 
            Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression
            )
        {
            int count;
            double sumXY, sumXX, sumYY;

            DoAggregate(context, dataHandler, aggregateExpression1, aggregateExpression2, filterExpression,
                        out count, out sumXY, out sumXX, out sumYY);
            if (count == 0) return null;
            // A zero sumXX or sumYY would make the square-root divisor zero, so null is returned
            // instead.
            if (sumXX == 0 || sumYY == 0) return null;
            return sumXY/ Math.Sqrt(sumXX*sumYY);
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.Correlation; }
        }
    }

    internal class StDevAggregate : ScriptAggregate
    {
        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, 
                                                   Expression aggregateExpression1, 
                                                   Expression aggregateExpression2, 
                                                   Expression filterExpression
            )
        {
            double sum, square;
            int count;

            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out count, out sum, out square);
            // Square root of the same sample variance as VarAggregate, e.g. 2, 4, 6 give √4 = 2;
            // fewer than two values give null.
            if (count > 1)
            {
                return Math.Sqrt((square - (sum*sum/count))/(count - 1));
            }
            return null;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.StDev; }
        }
    }

    internal class StDevPAggregate : ScriptAggregate
    {

        protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, 
                                                   Expression aggregateExpression1,
                                                   Expression aggregateExpression2,
                                                   Expression filterExpression
            )
        {
            double sum, square;
            int count;

            DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out count, out sum, out square);

            // Square root of the population variance, e.g. 2, 4, 6 give √2.667 ≈ 1.633.
            if (count != 0)
            {
                return Math.Sqrt((square - (sum*sum/count))/count);
            }
            return null;
        }

        public override ScriptAggregateInfo Info
        {
            get { return ScriptAggregateInfo.StDevP; }
        }

        
    }
}
