// The type converters of the chart elements' Location and Size (C1.Win.Interop.Point and Size), in no part: the two
// numbers as "x; y" text in the culture's list separator, and back; expandable to the two members in a property grid.
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.FlexReport.Design
{
    internal abstract class PairConverter : ExpandableObjectConverter
    {
        protected abstract object Create(double first, double second);
        protected abstract void Split(object value, out double first, out double second);

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
                return base.ConvertFrom(context, culture, value);
            culture = culture ?? CultureInfo.CurrentCulture;
            string[] parts = text.Split(culture.TextInfo.ListSeparator[0]);
            if (parts.Length != 2)
                throw new ArgumentException("Two numbers separated by '" + culture.TextInfo.ListSeparator + "' are expected: " + text);
            return Create(double.Parse(parts[0].Trim(), culture), double.Parse(parts[1].Trim(), culture));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType != typeof(string) || value == null)
                return base.ConvertTo(context, culture, value, destinationType);
            culture = culture ?? CultureInfo.CurrentCulture;
            double first, second;
            Split(value, out first, out second);
            return first.ToString(culture) + culture.TextInfo.ListSeparator + " " + second.ToString(culture);
        }
    }

    internal class PointConverter : PairConverter
    {
        protected override object Create(double first, double second)
        {
            return new C1.Win.Interop.Point(first, second);
        }

        protected override void Split(object value, out double first, out double second)
        {
            C1.Win.Interop.Point p = (C1.Win.Interop.Point)value;
            first = p.X;
            second = p.Y;
        }
    }

    internal class SizeConverter : PairConverter
    {
        protected override object Create(double first, double second)
        {
            return new C1.Win.Interop.Size(first, second);
        }

        protected override void Split(object value, out double first, out double second)
        {
            C1.Win.Interop.Size s = (C1.Win.Interop.Size)value;
            first = s.Width;
            second = s.Height;
        }
    }
}
