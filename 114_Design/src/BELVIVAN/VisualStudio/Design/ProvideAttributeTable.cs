/*
 * Supplies design-time metadata that hides the C1ThemeOffice2016Black type from the designer
 * toolbox, building a new attribute table on each read of AttributeTable.
 */
using BELVIVAN.Theming.Office2016;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;
using System;

namespace BELVIVAN.VisualStudio.Design
{
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        static ProvideAttributeTable()
        {
        }

        public AttributeTable AttributeTable
        {
            get
            {
                AttributeTableBuilder builder = new AttributeTableBuilder();
                // ToolboxBrowsableAttribute.No keeps this one type out of the toolbox; no other
                // type gets attributes here.
                builder.AddCustomAttributes(
                    typeof(C1ThemeOffice2016Black),
                        new Attribute[]
                        {
                            ToolboxBrowsableAttribute.No
                        }
                    );
                return builder.CreateTable();
            }
        }
    }
}
