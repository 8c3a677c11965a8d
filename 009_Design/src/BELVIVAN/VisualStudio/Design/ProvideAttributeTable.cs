/*
 * Supplies design-time metadata that keeps the C1ThemeMaterialDark type out of the designer
 * Toolbox.
 */
using System;
using BELVIVAN.Theming.MaterialDark;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;

namespace BELVIVAN.VisualStudio.Design{
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        public AttributeTable AttributeTable
        {
            get
            {
                // Each read of the property builds a fresh table, so nothing is cached between
                // calls.
                var builder = new AttributeTableBuilder();
                // Make C1ThemeMaterialDark in the Toolbox invisible
                builder.AddCustomAttributes(typeof(C1ThemeMaterialDark), new Attribute[] { ToolboxBrowsableAttribute.No });
                return builder.CreateTable();
            }
        }
    }
}
