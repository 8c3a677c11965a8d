/*
 * Builds a design-time attribute table that hides four Office 2016 theme classes from the Visual
 * Studio toolbox. Each read of AttributeTable creates a new builder, marks each class, named by
 * its full type name, with ToolboxBrowsable.No, and returns the finished table.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace BELVIVAN.VisualStudio.Design {
    public class ProvideAttributeTable : IProvideAttributeTable {
        public AttributeTable AttributeTable {
            get {
                // A fresh builder on every get means each read returns a separate table, and the
                // class keeps no state between reads.
                AttributeTableBuilder builder = new AttributeTableBuilder();
                // Types are given as name strings, so a misspelled name is not caught by the
                // compiler.
                builder.AddCustomAttributes(
                    "BELVIVAN.Theming.Office2016.C1ThemeOffice2016Base",
                    Microsoft.VisualStudio.DesignTools.Extensibility.ToolboxBrowsableAttribute.No);

                builder.AddCustomAttributes(
                    "BELVIVAN.Theming.Office2016.C1ThemeOffice2016Colorful",
                    Microsoft.VisualStudio.DesignTools.Extensibility.ToolboxBrowsableAttribute.No);

                builder.AddCustomAttributes(
                    "BELVIVAN.Theming.Office2016.C1ThemeOffice2016DarkGray",
                    Microsoft.VisualStudio.DesignTools.Extensibility.ToolboxBrowsableAttribute.No);

                builder.AddCustomAttributes(
                    "BELVIVAN.Theming.Office2016.C1ThemeOffice2016White",
                    Microsoft.VisualStudio.DesignTools.Extensibility.ToolboxBrowsableAttribute.No);

                return builder.CreateTable();
            }
        }
    }
}
