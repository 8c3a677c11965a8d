/*
 * Builds design-time metadata that hides the C1ThemeMaterial type from the designer toolbox,
 * creating a new table on every read of the property.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System;

namespace BELVIVAN.VisualStudio.Design
{
  public class ProvideAttributeTable : IProvideAttributeTable
  {
        public AttributeTable AttributeTable
        {
            get
            {
                AttributeTableBuilder builder = new AttributeTableBuilder();

                // The type is named by a string, so the compiler never checks that the name
                // exists.
                builder.AddCustomAttributes("BELVIVAN.Theming.Material.C1ThemeMaterial", new Attribute[]
                {
                    ToolboxBrowsableAttribute.No
                });

                return builder.CreateTable();
            }
        }
    }
}
