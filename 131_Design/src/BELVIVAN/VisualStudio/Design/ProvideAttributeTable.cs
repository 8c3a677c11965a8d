/*
 * Supplies design-time metadata that hides four theme classes from the designer toolbox: each read
 * of AttributeTable builds a new table that attaches ToolboxBrowsableAttribute.No to each type it
 * names.
 */
namespace BELVIVAN.VisualStudio.Design
{
    using Microsoft.VisualStudio.DesignTools.Extensibility;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
    using System;

    public class ProvideAttributeTable : IProvideAttributeTable
    {
        public AttributeTable AttributeTable
        {
            get
            {
                // The types are named by full string rather than by typeof, so renaming or moving
                // one of these classes means updating its string here as well.
                AttributeTableBuilder builder = new AttributeTableBuilder();
                builder.AddCustomAttributes("BELVIVAN.Theming.Office2010.C1ThemeOffice2010Base", new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes("BELVIVAN.Theming.Office2010.C1ThemeOffice2010Black", new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes("BELVIVAN.Theming.Office2010.C1ThemeOffice2010Blue", new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes("BELVIVAN.Theming.Office2010.C1ThemeOffice2010Silver", new Attribute[] { ToolboxBrowsableAttribute.No });
                return builder.CreateTable();
            }
        }
    }
}
