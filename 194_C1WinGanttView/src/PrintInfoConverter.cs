/*
 * Fixes the order in which print settings appear when they are expanded in a property grid.
 */
using System.ComponentModel;

namespace C1.Win.GanttView
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class PrintInfoConverter : GenericExpandableConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
			// The base converter supplies the properties, and a null result is returned unchanged.
			PropertyDescriptorCollection properties = base.GetProperties(context, value, attributes);

			if (properties != null)
			{
				// Sort puts the listed names first, in this order: page range, dialog options,
				// borders and columns, then header, footer and legend. Properties not in the list
				// follow, sorted by name, and listed names missing from the collection are
				// skipped.
				properties = properties.Sort(new string[]
					{
						"PrintType",
						"StyleSource",
						"PrintEntireProject",
						"StartDate",
						"EndDate",
						"ShowProgressForm",
						"ShowOptionsForm",
						"PrintBorders",
						"PrintHighlight",
						"PrintAllGridColumns",
						"NumberOfFirstColumns",
						"NumberOfRepeatColumns",
						"HeaderLeft",
						"HeaderCenter",
						"HeaderRight",
						"HeaderColor",
						"HeaderFont",
						"FooterLeft",
						"FooterCenter",
						"FooterRight",
						"FooterColor",
						"FooterFont",
						"LegendLeft",
						"LegendCenter",
						"LegendRight",
						"LegendColor",
						"LegendFont",
						"LegendTextAreaWidth",
						"LegendLabelColor",
						"LegendLabelFont"
					});
			}

			return properties;
        }
    }
}
