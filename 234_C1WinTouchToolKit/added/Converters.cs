namespace C1.Win.TouchToolKit {
    using System;
    using System.ComponentModel;
    using System.Globalization;

    /// <summary>
    /// Shows a factor as a percentage ("150%") and reads it back. A number typed without "%" that
    /// is greater than SmartConvertValue is taken as a percentage too.
    /// </summary>
    internal class PercentageConvertor : TypeConverter {
        public virtual double SmartConvertValue {
            get { return 4; }
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            var text = value as string;
            if (text == null)
                return base.ConvertFrom(context, culture, value);
            text = text.Trim();
            bool percent = text.EndsWith("%");
            double d = double.Parse(percent ? text.TrimEnd('%').Trim() : text, culture ?? CultureInfo.CurrentCulture);
            if (percent || d > SmartConvertValue)
                d /= 100;
            return (float)d;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (destinationType == typeof(string) && value is float)
                return ((float)value * 100).ToString(culture ?? CultureInfo.CurrentCulture) + "%";
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Shows the ControlBar's content type by its full name and finds the type again by that name.
    /// </summary>
    internal class ContentConverter : TypeConverter {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            var name = value as string;
            if (name == null)
                return base.ConvertFrom(context, culture, value);
            if (name.Length == 0)
                return null;
            var resolver = context == null ? null : context.GetService(typeof(System.ComponentModel.Design.ITypeResolutionService)) as System.ComponentModel.Design.ITypeResolutionService;
            return resolver != null ? resolver.GetType(name, true) : Type.GetType(name, true);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (destinationType == typeof(string))
                return value == null ? string.Empty : ((Type)value).FullName;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Lets the property grid expand AlternativeContentSettings into its properties.
    /// </summary>
    internal class AlternativeContentSettingsTypeConverter : ExpandableObjectConverter {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (destinationType == typeof(string) && value is AlternativeContentSettings)
                return string.Empty;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Edits AlternativeContentSettings.Format as text.
    /// </summary>
    internal class AlternativeContentFormatTypeConverter : StringConverter {
    }
}
