/*
 * Creates the WinForms filter kinds for one property. The base initializer calls these factory
 * methods, and each one builds a filter bound to the property's name with its display name as the
 * header. Range and date range filters also take their bounds from any RangeAttribute on the
 * property, converted with the invariant culture.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

using C1.DataFilter;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter
{
    internal class FilterInitilizer : FilterInitializerBase
    {
        public FilterInitilizer(PropertyDescriptor property)
            : base(property)
        { }

        protected override BoolFilterBase GetBoolFilter(PropertyDescriptor property)
        {
            // The display name serves as both the filter's Text and its header.
            return new BoolFilter(property.Name, true)
            {
                Text = property.DisplayName,
                HeaderText = property.DisplayName,
            };
        }

        protected override ChecklistFilterBase GetChecklistFilter(PropertyDescriptor property)
        {
            return new ChecklistFilter(property.Name, true)
            {
                HeaderText = property.DisplayName,
            };
        }

        protected override RangeFilterBase GetRangeFilter(PropertyDescriptor property)
        {
            RangeFilter filter = new RangeFilter(property.Name, true)
            {
                HeaderText = property.DisplayName,
            };

            // Each RangeAttribute overwrites both bounds, so with several the last one wins; for
            // example, a single [Range(0, 100)] gives Minimum 0 and Maximum 100.
            foreach (Attribute item in property.Attributes)
            {
                if (item is RangeAttribute range)
                {
                    filter.Maximum = Convert.ToDouble(range.Maximum, CultureInfo.InvariantCulture);
                    filter.Minimum = Convert.ToDouble(range.Minimum, CultureInfo.InvariantCulture);
                }
            }

            return filter;
        }

        protected override DateRangeFilterBase GetDateRangeFilter(PropertyDescriptor property)
        {
            DateRangeFilter filter = new DateRangeFilter(property.Name, true)
            {
                HeaderText = property.DisplayName,
            };

            foreach (Attribute item in property.Attributes)
            {
                if (item is RangeAttribute range)
                {
                    // Bounds must convert to DateTime under the invariant culture, or Convert
                    // throws and no filter is returned.
                    filter.Maximum = Convert.ToDateTime(range.Maximum, CultureInfo.InvariantCulture);
                    filter.Minimum = Convert.ToDateTime(range.Minimum, CultureInfo.InvariantCulture);
                }
            }

            return filter;
        }
    }
}
