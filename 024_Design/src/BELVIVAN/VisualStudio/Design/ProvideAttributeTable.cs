/*
 * Supplies designer metadata that keeps ten ribbon theme types out of the design-time toolbox. The
 * designer reads the AttributeTable property through the IProvideAttributeTable contract, and its
 * getter fills a fresh AttributeTableBuilder and returns the table built from it. Each target type
 * is named by its full name as a string rather than by a typeof reference. Each name must
 * therefore match the type's namespace and class name exactly.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace BELVIVAN.VisualStudio.Design
{
    using System;

    public class ProvideAttributeTable : IProvideAttributeTable
	{
        /// <summary>
        /// Nothing is cached, so every read of this property runs the getter again and builds a
        /// new, separate table.
        /// </summary>
        public AttributeTable AttributeTable
        {
            get
            {
                AttributeTableBuilder builder = new AttributeTableBuilder();

                // Every call in this run attaches the same single attribute,
                // ToolboxBrowsableAttribute.No, so each listed type is kept off the toolbox. To
                // hide another theme type, add one more call of the same shape before CreateTable.
                builder.AddCustomAttributes("BELVIVAN.Theming.Ribbon.C1ThemeRibbonBase", new Attribute[]
                                            {
                                                ToolboxBrowsableAttribute.No
                                            });

                builder.AddCustomAttributes("BELVIVAN.Theming.Ribbon.C1ThemeRibbonCosmopolitan", new Attribute[]
                                                {
                                                    ToolboxBrowsableAttribute.No
                                                });
                builder.AddCustomAttributes("BELVIVAN.Theming.Ribbon.C1ThemeRibbonCosmopolitanDark", new Attribute[]
                                                {
                                                    ToolboxBrowsableAttribute.No
                                                });
                builder.AddCustomAttributes("BELVIVAN.Theming.Ribbon.C1ThemeRibbonOffice2013DarkGray", new Attribute[]
                                                {
                                                    ToolboxBrowsableAttribute.No
                                                });
                builder.AddCustomAttributes("BELVIVAN.Theming.Ribbon.C1ThemeRibbonOffice2013LightGray", new Attribute[]
                                                {
                                                    ToolboxBrowsableAttribute.No
                                                });
                builder.AddCustomAttributes("BELVIVAN.Theming.Ribbon.C1ThemeRibbonOffice2013White", new Attribute[]
                                                {
                                                    ToolboxBrowsableAttribute.No
                                                });
                builder.AddCustomAttributes("BELVIVAN.Theming.Ribbon.C1ThemeRibbonOffice2016Black", new Attribute[]
                                                {
                                                    ToolboxBrowsableAttribute.No
                                                });
                builder.AddCustomAttributes("BELVIVAN.Theming.Ribbon.C1ThemeRibbonOffice2016Colorful", new Attribute[]
                                                {
                                                    ToolboxBrowsableAttribute.No
                                                });
                builder.AddCustomAttributes("BELVIVAN.Theming.Ribbon.C1ThemeRibbonOffice2016DarkGray", new Attribute[]
                                                {
                                                    ToolboxBrowsableAttribute.No
                                                });
                builder.AddCustomAttributes("BELVIVAN.Theming.Ribbon.C1ThemeRibbonOffice2016White", new Attribute[]
                                                {
                                                    ToolboxBrowsableAttribute.No
                                                });

                // Only registrations made on the builder before this call end up in the returned
                // table.
                return builder.CreateTable();
            }
        }
	}
}
