using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System;

namespace BELVIVAN.VisualStudio.Design
{
    /// <summary>
    /// Adds custom attribute for WPF table.
    /// </summary>
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        /// <summary>
        /// Gets an <see cref="AttributeTable"/> object containing design-time attributes for this design assembly.
        /// </summary>
        public AttributeTable AttributeTable
        {
            // A new table is built on every read; nothing is cached between calls.
            get
            {
                var builder = new AttributeTableBuilder();
                // The type is named by string, so the compiler does not catch a renamed or
                // misspelled type. ToolboxBrowsableAttribute.No keeps it out of the toolbox.
                builder.AddCustomAttributes("BELVIVAN.Theming.C1Theme", new Attribute[] { ToolboxBrowsableAttribute.No });
                return builder.CreateTable();
            }
        }
    }
}
