/*
 * Chooses a filter kind for one data property from its type and stores the result for the model's
 * automatic generation. The constructor unwraps Nullable<T> and maps bool to a bool filter,
 * numeric types to a range filter, string to a checklist filter and DateTime to a date range
 * filter. Subclasses create the concrete filters. Non-browsable properties and all other types
 * leave WrongFilter true and Filter null.
 */
using System;
using System.ComponentModel;
using C1.DataCollection;

namespace C1.DataFilter
{
    internal abstract class FilterInitializerBase
    {
        /// <summary>
        /// The abstract factories are called from this base constructor, before a derived
        /// constructor body runs, so overrides cannot rely on fields that body sets. A factory that
        /// returns null also marks the property as wrong.
        /// </summary>
        protected FilterInitializerBase(PropertyDescriptor property)
        {
            WrongFilter = true;
            if (!property.IsBrowsable)
            {
                return;
            }
            var type = property.PropertyType.GetUnderlyingOrOriginType();
            if(type == typeof(bool))
            {
                Filter = GetBoolFilter(property);
                WrongFilter = Filter == null;
                return;
            }
            
            if(IsNumericType(type))
            {
                Filter = GetRangeFilter(property);
                WrongFilter = Filter == null;
                return;
            }

            if(type == typeof(string))
            {
                Filter = GetChecklistFilter(property);
                WrongFilter = Filter == null;
                return;
            }

            if(type == typeof(DateTime))
            {
                Filter = GetDateRangeFilter(property);
                WrongFilter = Filter == null;
                return;
            }
        }

        protected abstract ChecklistFilterBase GetChecklistFilter(PropertyDescriptor property);
        protected abstract BoolFilterBase GetBoolFilter(PropertyDescriptor property);
        protected abstract RangeFilterBase GetRangeFilter(PropertyDescriptor property);
        protected abstract DateRangeFilterBase GetDateRangeFilter(PropertyDescriptor property);


        /// <summary>
        /// Enum types report the code of their underlying integer type, so they count as numeric;
        /// char, bool and DateTime do not.
        /// </summary>
        protected static bool IsNumericType(Type type) 
        {        
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.SByte:
                case TypeCode.Single:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                return true;
            } 
            return false;
        }
        public Filter Filter { get; }
        public bool WrongFilter { get; }
    }
}
