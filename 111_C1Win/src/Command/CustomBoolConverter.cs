/*
 * Converts the tooltip setting to and from strings for the property grid. When the parent's
 * setting is in use, the value is shown as the first ShowTooltipValues entry instead of the bool.
 * Parsing that entry back yields false.
 */
#region Created by SmartAssembly 6.3.0.101

using global::System;
using global::System.Collections.Generic;
using global::System.ComponentModel;
using global::System.Globalization;
using global::System.ComponentModel.Design;
using global::System.Resources;
using System.Reflection;
using SmartAssembly.Attributes;

#endregion

namespace C1.Win.Command
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class CustomBoolConverter : EnumConverter
    {
        public CustomBoolConverter(Type type) : base(type)
        {

        }
        public override bool CanConvertTo(ITypeDescriptorContext context,
            Type destType)
        {
            return destType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context,
            CultureInfo culture, object value, Type destType)
        {
            // Without an instance, the literal "error" is displayed.
            if (context == null || context.Instance == null)
                return "error";
            // The instance is cast to CalviNixMenu, so any other instance type throws here.
            if (!((CalviNixMenu)context.Instance).IsParentShowToolTipsUsed())
                return value.ToString();
            return CalviNixMenu.ShowTooltipValues[0];

        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            return srcType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
            CultureInfo culture, object value)
        {
            // For example, "True" parses to true, the first ShowTooltipValues entry maps to false,
            // and any other text that is not a bool makes Boolean.Parse throw a FormatException.
            return CalviNixMenu.ShowTooltipValues[0] == (string)value ? false : Boolean.Parse((string)value);
        }
    }
}
