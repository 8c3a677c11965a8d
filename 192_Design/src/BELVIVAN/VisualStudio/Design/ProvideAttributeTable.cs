/*
 * Builds a design-time metadata table that hides four theme types from the toolbox, and returns it
 * through the property below.
 */
namespace BELVIVAN.VisualStudio.Design
{
    using System;
    using Microsoft.VisualStudio.DesignTools.Extensibility;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

    /// <summary>
    /// Provides <see cref="AttributeTable"/> which is used to register design-time capabilities for Control types.
    /// </summary>
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        /// <summary>
        /// Provides the design-time metadata registration.
        /// </summary>
        public AttributeTable AttributeTable
        {
            get
            {
                // A new builder and table are made on every read of the property, so nothing is
                // cached between calls.
                var builder = new AttributeTableBuilder();

                // Each type is named by its full string rather than typeof, so this assembly needs
                // no compile-time reference to it; ToolboxBrowsableAttribute.No keeps it out of
                // the toolbox.
                builder.AddCustomAttributes("BELVIVAN.Theming.Office2013.C1ThemeOffice2013Base", new Attribute[]{ToolboxBrowsableAttribute.No});
                builder.AddCustomAttributes("BELVIVAN.Theming.Office2013.C1ThemeOffice2013DarkGray", new Attribute[]{ToolboxBrowsableAttribute.No});
                builder.AddCustomAttributes("BELVIVAN.Theming.Office2013.C1ThemeOffice2013LightGray", new Attribute[]{ToolboxBrowsableAttribute.No});
                builder.AddCustomAttributes("BELVIVAN.Theming.Office2013.C1ThemeOffice2013White", new Attribute[]{ToolboxBrowsableAttribute.No});

                // The returned table holds only these four registrations.
                return builder.CreateTable();
            }
        }
    }
}
