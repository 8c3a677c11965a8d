/*
 * Formats a PivotEngine.Subtotal as a bracketed label with a leading space, for one-way binding.
 * The label comes from a pipe-separated resource list indexed by the enum's integer value.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BELVIVAN.Pivot
{
    public class SubtotalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var subtotal = (PivotEngine.Subtotal)value;
            var desc = Resources.Resources.SubtotalFuncs.Split('|');
            // Entry order must follow enum order; for example, value 2 picks the third entry,
            // trimmed.
            return string.Format(" ({0})", desc[(int)subtotal].Trim());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
