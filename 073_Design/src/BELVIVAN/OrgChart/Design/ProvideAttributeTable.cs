/*
 * Registers design-time attributes for the C1OrgChart type. Its ChildNodes property is hidden from
 * property browsing, and its Header property is edited as plain text through a string converter.
 */
namespace BELVIVAN.OrgChart.Design
{
    using System;
    using System.ComponentModel;

    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            this.Main("C1OrgChart", null);
            this.AddCustomAttributes("C1OrgChart", "ChildNodes", new Attribute[] { BrowsableAttribute.No });
            this.AddCustomAttributes("C1OrgChart", "Header", new Attribute[] { new TypeConverterAttribute(typeof(StringConverter)) });
        }
    }
}
