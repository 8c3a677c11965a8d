// The converter ToolTipSettings names (it shows as an expandable property); no part holds it for
// this assembly.
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.InputPanel.Design
{
    /// <summary>Expands an object's properties in a property grid; its text is the short type name.</summary>
    internal class GenericExpandableConverter : ExpandableObjectConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType != typeof(string) && base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null)
                return value.GetType().Name;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
