/*
 * Turns one Crystal Reports filter into plain filter text by filling the hooks of
 * FilterConverterBase. The base class walks the filter items, and this class decides the text of
 * each piece, writing operators, comparisons and literal values straight into the result. String
 * values are written in single quotes and date and time values between # signs. For example, a
 * range item on field F with value 5 and the Equal operation gives F = 5, and an operator item's
 * text lands between the items unchanged.
 */
using CrystalDecisions.ReportAppServer.DataDefModel;
using System.Text;

namespace C1.Win.OblaRex
{
    internal class CommonFilterConverter : FilterConverterBase
    {
        public CommonFilterConverter(ImportContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Nothing is written before the first item, so the result begins directly with the first
        /// item's text.
        /// </summary>
        protected override void BeforeConvert(StringBuilder expressionBuilder)
        {
            // Do Nothing
        }

        /// <summary>
        /// The operator text, such as the joining word between two conditions, is appended
        /// unchanged, with no separator added around it.
        /// </summary>
        protected override void GetOperatorFilterExpression(
            StringBuilder expressionBuilder,
            ISCROperatorFilterItem operatorFitlerItem)
        {
            expressionBuilder.Append(operatorFitlerItem.Operator);
        }

        /// <summary>
        /// Each item's text goes in with nothing before it, because the base class has already
        /// built the complete piece.
        /// </summary>
        protected override void AppendFilterExpression(StringBuilder expressionBuilder, string filterExpression)
        {
            expressionBuilder.Append(filterExpression);
        }

        /// <summary>
        /// Returns a composite format string in which {0} is the field reference, {1} is the first
        /// value or the joined value list, and {2} is the second value, which only the four
        /// two-value operations receive. For Between with Inclusive true, field F and values 1 and
        /// 10, the result is F &gt;= 1 AND F &lt;= 10; with Inclusive false it is F &gt; 1 AND F
        /// &lt; 10.
        /// </summary>
        protected override string GetRangeFormatString(ISCRFieldRangeFilterItem filterItem)
        {
            // The Inclusive flag only changes the operations below that test it; the Equal, list,
            // pattern and null operations ignore it.
            var inclusive = (bool)filterItem.Inclusive;
            switch (filterItem.Operation)
            {
                case CrSelectionOperationEnum.crSelectionOperationEqual:
                    return "{0} = {1} ";
                case CrSelectionOperationEnum.crSelectionOperationNotEqual:
                    return "{0} <> {1}";
                case CrSelectionOperationEnum.crSelectionOperationLessThan:
                    return inclusive ? "{0} <= {1}" : "{0} < {1}";
                case CrSelectionOperationEnum.crSelectionOperationGreaterThan:
                    return inclusive ? "{0} >= {1}" : "{0} > {1}";
                case CrSelectionOperationEnum.crSelectionOperationLessThanOrEqualTo:
                    return "{0} <= {1}";
                case CrSelectionOperationEnum.crSelectionOperationGreaterThanOrEqualTo:
                    return "{0} >= {1}";
                case CrSelectionOperationEnum.crSelectionOperationBetween:
                    return inclusive ? "{0} >= {1} AND {0} <= {2}" : "{0} > {1} AND {0} < {2}";
                case CrSelectionOperationEnum.crSelectionOperationNotBetween:
                    return inclusive ? "{0}<= {1} OR {0} >= {2}" : "{0} < {1} OR {0} > {2}";
                // The base class joins all values with ", ", so the values 'a' and 'b' give F in
                // ['a', 'b'].
                case CrSelectionOperationEnum.crSelectionOperationOneOf:
                    return "{0} in [{1}]";
                case CrSelectionOperationEnum.crSelectionOperationNotOneOf:
                    return "NOT ({0} in [{1}])";
                case CrSelectionOperationEnum.crSelectionOperationInRange:
                    return inclusive ? "{0} >= {1} AND {0} <= {2}" : "{0} > {1} AND {0} < {2}";
                case CrSelectionOperationEnum.crSelectionOperationNotInRange:
                    return inclusive ? "{0} <= {1} OR {0} >= {2}" : "{0} < {1} OR {0} > {2}";
                case CrSelectionOperationEnum.crSelectionOperationTrue:
                    return "{0} = TRUE";
                case CrSelectionOperationEnum.crSelectionOperationFalse:
                    return "{0} = FALSE";
                case CrSelectionOperationEnum.crSelectionOperationLike:
                    return "{0} LIKE {1}";
                case CrSelectionOperationEnum.crSelectionOperationNotLike:
                    return "NOT ({0} LIKE {1})";
                case CrSelectionOperationEnum.crSelectionOperationOneOfLike:
                    return "{0} LIKE [{1}]";
                case CrSelectionOperationEnum.crSelectionOperationNotOneOfLike:
                    return "NOT ({0} LIKE [{1}])";
                case CrSelectionOperationEnum.crSelectionOperationStartsWith:
                    return "{0} STARTSWITH {1}";
                case CrSelectionOperationEnum.crSelectionOperationNotStartsWith:
                    return "NOT ({0} STARTSWITH {1})";
                case CrSelectionOperationEnum.crSelectionOperationOneOfStartsWith:
                    return "{0} STARTSWITH [{1}]";
                case CrSelectionOperationEnum.crSelectionOperationNotOneOfStartsWith:
                    return "NOT({0} STARTSWITH [{1}])";
                case CrSelectionOperationEnum.crSelectionOperationIsNull:
                    return "{0} is Nothing";
                case CrSelectionOperationEnum.crSelectionOperationNotIsNull:
                    return "NOT ({0} is Nothing)";
                // Any operation not listed yields the bare field reference and drops the values.
                default:
                    return "{0}";
            }
        }

        protected override string GetStringFieldRangeValueExpression(string rangeValueExpression)
        {
            // For abc this gives 'abc'; quotes inside the value are doubled.
            return "'" + rangeValueExpression.Replace("'", "''") + "'";
        }

        protected override string GetDateTimeFieldRangeValueExpression(string rangeValueExpression)
        {
            // For a value D the result is #D#; no characters inside the value are escaped here.
            return "#" + rangeValueExpression + "#";
        }
    }
}
