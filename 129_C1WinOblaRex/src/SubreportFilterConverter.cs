/*
 * Converts a Crystal Reports filter for a subreport into an expression that yields the filter text
 * when evaluated, rather than into the filter text itself. It fills the FilterConverterBase hooks
 * so that every fixed part, including the field reference, becomes a double-quoted literal. Each
 * value stays an expression and is joined in with the & operator. For example, starting from an
 * empty literal, items F = V and G > W joined by And become "" & "F = " & V & " And " & "G > " &
 * W, so the values are filled in only at evaluation time.
 */
using CrystalDecisions.ReportAppServer.DataDefModel;
using System.Text;

namespace C1.Win.OblaRex
{
    internal class SubreportFilterConverter : FilterConverterBase
    {
        public SubreportFilterConverter(ImportContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The empty string literal gives the chain a first operand, so every later piece can start
        /// with " &amp; " without special handling for the first item.
        /// </summary>
        protected override void BeforeConvert(StringBuilder expressionBuilder)
        {
            expressionBuilder.Append("\"\"");
        }

        /// <summary>
        /// The operator is wrapped in a quoted literal with a space on each side, so And gives
        /// &amp; " And " and its text lands between the two conditions once evaluated.
        /// </summary>
        protected override void GetOperatorFilterExpression(
            StringBuilder expressionBuilder,
            ISCROperatorFilterItem operatorFitlerItem)
        {
            expressionBuilder.Append(" & \" ");
            expressionBuilder.Append(operatorFitlerItem.Operator);
            expressionBuilder.Append(" \" ");
        }

        /// <summary>
        /// Each piece is chained on with &amp; after the empty-literal start or after the previous
        /// piece.
        /// </summary>
        protected override void AppendFilterExpression(StringBuilder expressionBuilder, string filterExpression)
        {
            expressionBuilder.Append(" & ");
            expressionBuilder.Append(filterExpression);
        }

        /// <summary>
        /// Mirrors the plain-text forms, but the field reference {0} and all fixed words sit inside
        /// the quotes, while {1} and {2} stay outside as value expressions. For an inclusive
        /// Between on field F with values A and B, the result is "F &gt;= " &amp; A &amp; " AND F
        /// &lt;= " &amp; B.
        /// </summary>
        protected override string GetRangeFormatString(ISCRFieldRangeFilterItem filterItem)
        {
            var inclusive = (bool)filterItem.Inclusive;
            switch (filterItem.Operation)
            {
                case CrSelectionOperationEnum.crSelectionOperationEqual:
                    return "\"{0} = \" & {1} ";
                case CrSelectionOperationEnum.crSelectionOperationNotEqual:
                    return "\"{0} <> \" & {1}";
                case CrSelectionOperationEnum.crSelectionOperationLessThan:
                    return inclusive ? "\"{0} <= \" & {1}" : "\"{0} < \" & {1}";
                case CrSelectionOperationEnum.crSelectionOperationGreaterThan:
                    return inclusive ? "\"{0} >= \" & {1}" : "\"{0} > \" & {1}";
                case CrSelectionOperationEnum.crSelectionOperationLessThanOrEqualTo:
                    return "\"{0} <= \" & {1}";
                case CrSelectionOperationEnum.crSelectionOperationGreaterThanOrEqualTo:
                    return "\"{0} >= \" & {1}";
                case CrSelectionOperationEnum.crSelectionOperationBetween:
                    return inclusive ? "\"{0} >= \" & {1} & \" AND {0} <= \" & {2}" : "\"{0} > \" & {1} & \" AND {0} < \" & {2}";
                case CrSelectionOperationEnum.crSelectionOperationNotBetween:
                    return inclusive ? "\"{0} <= \" & {1} & \" OR {0} >= \" & {2}" : "\"{0} < \" & {1} & \" OR {0} > \" & {2}";
                case CrSelectionOperationEnum.crSelectionOperationOneOf:
                    // With the list separator below, values X and Y fill this as "F in [" & X & ",
                    // " & Y & "]".
                    return "\"{0} in [\" & {1} & \"]\"";
                case CrSelectionOperationEnum.crSelectionOperationNotOneOf:
                    return "\"NOT ({0} in [\" & {1} & \"])\"";
                case CrSelectionOperationEnum.crSelectionOperationInRange:
                    return inclusive ? "\"{0} >= \" & {1} & \" AND {0} <= \" & {2}" : "\"{0} > \" & {1} & \" AND {0} < \" & {2}";
                case CrSelectionOperationEnum.crSelectionOperationNotInRange:
                    return inclusive ? "\"{0} <= \" & {1} & \" OR {0} >= \" & {2}" : "\"{0} < \" & {1} & \" OR {0} > \" & {2}";
                case CrSelectionOperationEnum.crSelectionOperationTrue:
                    return "\"{0} = TRUE\"";
                case CrSelectionOperationEnum.crSelectionOperationFalse:
                    return "\"{0} = FALSE\"";
                case CrSelectionOperationEnum.crSelectionOperationLike:
                    return "\"{0} LIKE \" & {1}";
                case CrSelectionOperationEnum.crSelectionOperationNotLike:
                    return "\"NOT ({0} LIKE \" & {1} & \")\"";
                case CrSelectionOperationEnum.crSelectionOperationOneOfLike:
                    return "\"{0} LIKE [\" & {1} & \"]\"";
                case CrSelectionOperationEnum.crSelectionOperationNotOneOfLike:
                    return "\"NOT ({0} LIKE [\" & {1} & \"])\"";
                case CrSelectionOperationEnum.crSelectionOperationStartsWith:
                    return "\"{0} STARTSWITH \" & {1}";
                case CrSelectionOperationEnum.crSelectionOperationNotStartsWith:
                    return "\"NOT ({0} STARTSWITH \" & {1} & \")\"";
                case CrSelectionOperationEnum.crSelectionOperationOneOfStartsWith:
                    return "\"{0} STARTSWITH [\" & {1} & \"]\"";
                case CrSelectionOperationEnum.crSelectionOperationNotOneOfStartsWith:
                    return "\"NOT({0} STARTSWITH [\" & {1} & \"])\"";
                case CrSelectionOperationEnum.crSelectionOperationIsNull:
                    return "\"{0} is Nothing\"";
                case CrSelectionOperationEnum.crSelectionOperationNotIsNull:
                    return "\"NOT ({0} is Nothing)\"";
                default:
                    // Any operation not listed yields the field reference alone, not wrapped in
                    // quotes, and drops the values.
                    return "{0}";
            }
        }

        /// <summary>
        /// The ", " between list values is a quoted literal too, so values X and Y give X &amp; ", "
        /// &amp; Y.
        /// </summary>
        protected override string ValueListSeparator
        {
            get { return " & \", \" & "; }
        }

        /// <summary>
        /// Wraps the value expression in quote-building parts; for value X the result is "'" &amp;
        /// Replace(X, "'", "''") &amp; "'", which produces 'abc' once X evaluates to abc, and
        /// doubles quotes inside the value.
        /// </summary>
        protected override string GetStringFieldRangeValueExpression(string rangeValueExpression)
        {
            return "\"'\" & Replace(" + rangeValueExpression + ", \"'\", \"''\") & \"'\"";
        }

        protected override string GetDateTimeFieldRangeValueExpression(string rangeValueExpression)
        {
            // For a value expression X the result is "#" & X & "#", so the # signs are placed
            // around the value once it is evaluated.
            return "\"#\" & " + rangeValueExpression + " & \"#\"";
        }
    }
}
