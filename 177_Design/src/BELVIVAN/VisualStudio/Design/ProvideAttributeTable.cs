using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System;
using System.Windows;

namespace BELVIVAN.VisualStudio.Design
{
    /// <summary>
    /// The ProvideAttributeTable class provides custom attributes implemented in the design-time assembly.
    /// </summary>
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        /// <summary>
        /// Returns an AttributeTable with custom attributes implemented in the design-time assembly.
        /// </summary>
        public AttributeTable AttributeTable
        {
            // A new table is built on every read, so each call returns a separate table with the
            // same four entries.
            get
            {
                var builder = new AttributeTableBuilder();
                
                // Types are named by full string rather than typeof, so this design assembly needs
                // no reference to the runtime theme assembly; a misspelt name is not caught at
                // compile time.
                builder.AddCustomAttributes("BELVIVAN.Theming.Office2007.C1ThemeOffice2007Base", new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes("BELVIVAN.Theming.Office2007.C1ThemeOffice2007Black", new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes("BELVIVAN.Theming.Office2007.C1ThemeOffice2007Blue", new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes("BELVIVAN.Theming.Office2007.C1ThemeOffice2007Silver", new Attribute[] { ToolboxBrowsableAttribute.No });
                
                return builder.CreateTable();
            }
        }
    }
}
