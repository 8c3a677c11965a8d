/*
 * Orders a timescale's properties in the grid, with the date limits first and then the three tiers
 * from top to bottom.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class TimescaleConverter : GenericExpandableConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Properties come from the base converter, and if it returns null, so does this
            // method.
            PropertyDescriptorCollection properties = base.GetProperties(context, value, attributes);

            if (properties != null)
            {
                // The listed names lead in this order, and any others follow sorted by name.
                properties = properties.Sort(new string[]
                    {
                        "MinDateTime",
                        "MaxDateTime",
                        "TopTier",
                        "MiddleTier",
                        "BottomTier"
                    });
            }

            return properties;
        }
    }
}
