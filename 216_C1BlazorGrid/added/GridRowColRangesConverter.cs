// Written for the build: the type converter that GridRowColRanges (193) names; no part holds it. It reads the
// ranges from their text (C1OrderedSet's form, e.g. "0-2,5") and writes them back as that text.
using System;
using System.ComponentModel;
using System.Globalization;
using C1.Blazor.Core;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Converts <see cref="GridRowColRanges"/> from and to the text of its ranges.
    /// </summary>
    public class GridRowColRangesConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
            sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) =>
            destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
                return new GridRowColRanges(string.IsNullOrWhiteSpace(text) ? null : C1OrderedSet.Parse(text));
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is GridRowColRanges ranges)
                return ranges.Ranges;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
