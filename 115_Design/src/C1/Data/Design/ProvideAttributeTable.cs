/*
 * Supplies design-time attribute metadata by overriding a base-class hook that makes one main
 * registration and then attaches string converters to two properties.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace C1.Data.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Main("C1DataSource", null);
            // Both FilterDescriptor properties, targeted by full type name, get a StringConverter,
            // so designers convert their values to and from text.
            AddCustomAttributes("C1.Data.DataSource.FilterDescriptor", "IgnoredValue", new Attribute[] { new TypeConverterAttribute(typeof(StringConverter)) });
            AddCustomAttributes("C1.Data.DataSource.FilterDescriptor", "Value", new Attribute[] { new TypeConverterAttribute(typeof(StringConverter)) });
        }
    }
}
