/*
 * Provides the shared driver for converting a Crystal Reports filter into filter expression text.
 * GetFilterExpression walks the filter items in order and passes operator items to a subclass
 * hook. Field range items are turned into text here: the field and values are resolved through the
 * ImportContext, string and date values are wrapped, and a format string chosen by the subclass is
 * filled. Subclasses decide the surrounding form through BeforeConvert, AppendFilterExpression,
 * the value wrappers and ValueListSeparator. The context given to the constructor is kept and used
 * for every conversion.
 */
using CrystalDecisions.ReportAppServer.DataDefModel;
using System.Collections.Generic;
using System.Text;

namespace C1.Win.OblaRex
{
    internal abstract class FilterConverterBase
    {
        private ImportContext _context;

        /// <summary>
        /// The stored context serves every field and value lookup, so one converter works against
        /// one import.
        /// </summary>
        public FilterConverterBase(ImportContext context)
        {
            _context = context;
        }

        protected abstract void AppendFilterExpression(StringBuilder expressionBuilder, string filterExpression);

        protected abstract void BeforeConvert(StringBuilder expressionBuilder);

        protected abstract void GetOperatorFilterExpression(StringBuilder expressionBuilder, ISCROperatorFilterItem operatorFitlerItem);

        protected abstract string GetRangeFormatString(ISCRFieldRangeFilterItem filterItem);

        protected abstract string GetStringFieldRangeValueExpression(string rangeValueExpression);

        protected abstract string GetDateTimeFieldRangeValueExpression(string rangeValueExpression);

        /// <summary>
        /// Put between the values of a list, so values 1 and 2 give "1, 2".
        /// </summary>
        protected virtual string ValueListSeparator
        {
            get { return ", "; }
        }

        /// <summary>
        /// Items whose operation returns false here are not rebuilt from their parts; the item's
        /// own computed text is passed through instead.
        /// </summary>
        static bool IsOperatorSupported(CrSelectionOperationEnum crSelectionOperation)
        {
            switch (crSelectionOperation)
            {
                case CrSelectionOperationEnum.crSelectionOperationUnset:
                case CrSelectionOperationEnum.crSelectionOperationSoakShape:
                // 这种不支持
                case CrSelectionOperationEnum.crSelectionOperationNextNPeriods:
                case CrSelectionOperationEnum.crSelectionOperationLastNPeriods:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// These four operations read two values, a lower and an upper bound, rather than a list.
        /// </summary>
        static bool IsOperatorInRange(CrSelectionOperationEnum crSelectionOperation)
        {
            return crSelectionOperation == CrSelectionOperationEnum.crSelectionOperationBetween ||
                crSelectionOperation == CrSelectionOperationEnum.crSelectionOperationInRange ||
                crSelectionOperation == CrSelectionOperationEnum.crSelectionOperationNotBetween ||
                crSelectionOperation == CrSelectionOperationEnum.crSelectionOperationNotInRange;
        }
        /// <summary>
        /// 获取过滤条件表达式
        /// </summary>
        /// <param name="filter">CrystalReports报表过滤条件对象</param>
        /// <returns>FlexReport报表过滤条件表达式</returns>
        public string GetFilterExpression(ISCRFilter filter)
        {
            // When there are no structured items, the filter's free editing text becomes the whole
            // result after the context's FixFieldRef step, and BeforeConvert is not called.
            if (filter.FilterItems.Count == 0)
            {
                return _context.FixFieldRef(filter.FreeEditingText);
            }

            var expressionBuilder = new StringBuilder();

            // Runs once before any item, so any prefix written here comes first in the result.
            BeforeConvert(expressionBuilder);

            // Items are handled in their stored order, so operator items sit between the range
            // items they join. An item that is neither an operator item nor a field range item
            // adds nothing.
            foreach (ISCRFilterItem filterItem in filter.FilterItems)
            {
                var operatorFilterItem = filterItem as ISCROperatorFilterItem;
                if (operatorFilterItem != null)
                {
                    GetOperatorFilterExpression(expressionBuilder, operatorFilterItem);
                    continue;
                }

                var rangeFilterItem = filterItem as ISCRFieldRangeFilterItem;
                if (rangeFilterItem != null)
                {
                    GetFieldRangeFilterExpression(expressionBuilder, rangeFilterItem);
                    continue;
                }
            }

            return expressionBuilder.ToString();
        }

        private void GetFieldRangeFilterExpression(
            StringBuilder expressionBuilder,
            ISCRFieldRangeFilterItem fieldRangeFilterItem)
        {
            // Unsupported operations skip the format string entirely; the item's ComputeText
            // result goes through the context and is appended as one piece.
            if (!IsOperatorSupported(fieldRangeFilterItem.Operation))
            {
                AppendFilterExpression(
                   expressionBuilder,
                   _context.GetExpression(fieldRangeFilterItem.ComputeText()));
                return;
            }

            ISCRField rangeField = fieldRangeFilterItem.RangeField;

            string formatString = GetRangeFormatString(fieldRangeFilterItem);

            var fieldRefExpression = _context.GetExpression(rangeField.FormulaForm);

            // String fields get the string wrapper, and time, date and datetime fields get the
            // date wrapper. All other types, such as numbers, keep the value exactly as the
            // context returned it.
            CrFieldValueTypeEnum type = rangeField.Type;
            bool isString = type == CrFieldValueTypeEnum.crFieldValueTypeStringField;
            bool isDateTime =
                (type == CrFieldValueTypeEnum.crFieldValueTypeTimeField ||
                 type == CrFieldValueTypeEnum.crFieldValueTypeDateField ||
                 type == CrFieldValueTypeEnum.crFieldValueTypeDateTimeField);

            var values = new List<string>();
            // A null Values collection leaves the list empty, so {1} is filled with an empty
            // string. Format strings such as those for True or IsNull use only {0}.
            if (fieldRangeFilterItem.Values != null)
            {
                foreach (ISCRValue filterValue in fieldRangeFilterItem.Values)
                {
                    var fieldRangeValueExpression = _context.GetExpression(filterValue.ComputeText());
                    if (isString)
                    {
                        fieldRangeValueExpression = GetStringFieldRangeValueExpression(fieldRangeValueExpression);
                    }
                    else if (isDateTime)
                    {
                        fieldRangeValueExpression = GetDateTimeFieldRangeValueExpression(fieldRangeValueExpression);
                    }
                    values.Add(fieldRangeValueExpression);
                }
            }

            string rangeExpression;
            if (IsOperatorInRange(fieldRangeFilterItem.Operation))
            {
                // A two-value operation with fewer than two values writes nothing for this item,
                // and any values beyond the second are ignored. For Between on field F with values
                // 1 and 10, {1} is 1 and {2} is 10.
                if (values.Count < 2)
                {
                    return;
                }

                rangeExpression = string.Format(formatString, fieldRefExpression, values[0], values[1]);
            }
            else
            {
                // Single-value operators also use this path; for one value "5" the list is just
                // "5", and for values 1, 2, 3 it is "1, 2, 3" (joined by ValueListSeparator), which
                // fills the brackets of the "in [...]" forms.
                string valueExpression = string.Join(ValueListSeparator, values);
                rangeExpression = string.Format(formatString, fieldRefExpression, valueExpression);
            }

            // Hands the finished piece to the subclass, which decides what goes before it.
            AppendFilterExpression(expressionBuilder, rangeExpression);
        }
    }
}
