using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.FlexReport.Design
{
    // In no part (the report's properties name it: lengths held in twips, shown in page units in the property grid).
    /// <summary>
    /// Shows a length held in twips in inches ("1.5in") and reads it back in inches, centimetres, millimetres,
    /// points or twips (a number alone is in inches).
    /// </summary>
    internal class PageUnitConverter : DoubleConverter
    {
        private const double TwipsPerInch = 1440;

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double)
                return ((double)value / TwipsPerInch).ToString("0.###", culture ?? CultureInfo.CurrentCulture) + "in";
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
                return base.ConvertFrom(context, culture, value);
            text = text.Trim().ToLowerInvariant();
            double twipsPerUnit = TwipsPerInch;
            string[] units = { "twips", "in", "cm", "mm", "pt" };
            double[] twips = { 1, TwipsPerInch, TwipsPerInch / 2.54, TwipsPerInch / 25.4, 20 };
            for (int i = 0; i < units.Length; i++)
            {
                if (text.EndsWith(units[i], StringComparison.Ordinal))
                {
                    text = text.Substring(0, text.Length - units[i].Length).Trim();
                    twipsPerUnit = twips[i];
                    break;
                }
            }
            return double.Parse(text, NumberStyles.Float, culture ?? CultureInfo.CurrentCulture) * twipsPerUnit;
        }
    }
}
