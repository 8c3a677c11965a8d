using C1.Olap;
using BELVIVAN.Olap.Resources;
using System;
using System.Windows.Data;
using System.Globalization;

namespace BELVIVAN.Olap
{
    /// <summary>
    /// Represents a converter which converts a <see cref="Subtotal"/> into a text 
    /// including a subtotal caption.
    /// </summary>
    public class SubtotalConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts <see cref="Subtotal"/> value in to a text including a subtotal caption.
        /// For example: Convert(Subtotal.Avg) == " (Avg)"
        /// </summary>
        /// <param name="value">Subtotal to convert.</param>
        /// <param name="targetType">This parameter is not used.</param>
        /// <param name="parameter">This parameter is not used.</param>
        /// <param name="culture">This parameter is not used.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The Subtotal value is used as an index into the pipe-separated caption list, so the
            // resource entries must stay in the same order as the enum members.
            var subtotal = (Subtotal)value;
            var subtotalFuncs = Resources.Resources.SubtotalFuncs.Split('|');
            // Each caption is trimmed, so the resource may pad entries around the pipe separators;
            // the result has a leading space so it can be appended straight to a field name.
            return string.Format(" ({0})", subtotalFuncs[(int)subtotal].Trim());
        }

        /// <summary>
        /// Throws <see cref="NotImplementedException"/>.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
