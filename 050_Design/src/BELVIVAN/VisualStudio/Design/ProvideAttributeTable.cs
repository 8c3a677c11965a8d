/*
 * Supplies Visual Studio designer metadata that hides the C1ThemeCosmopolitan type from the
 * toolbox; each read of AttributeTable builds a fresh table.
 */
using System;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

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
                var builder = new AttributeTableBuilder();
                // The type is named by a string, so the compiler won't catch a misspelled name.
                builder.AddCustomAttributes("BELVIVAN.Theming.Cosmopolitan.C1ThemeCosmopolitan", new Attribute[] { ToolboxBrowsableAttribute.No });
                return builder.CreateTable();
            }
        }
    }
}
