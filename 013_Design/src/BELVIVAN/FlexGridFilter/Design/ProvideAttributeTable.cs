/*
 * Supplies designer metadata that hides two types, named by string, from the toolbox: the
 * AttributeTable getter passes their names to HideClasses, which attaches
 * ToolboxBrowsableAttribute.No to each.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace BELVIVAN.FlexGridFilter.Design
{
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        public AttributeTable AttributeTable
        {
            // A new builder and table are made on every read, so no result is cached between
            // calls.
            get
            {
                AttributeTableBuilder builder = new AttributeTableBuilder();
                HideClasses(builder, "ColumnFilterEditor", "HyperlinkButton");
                return builder.CreateTable();
            }
        }

        private void HideClasses(AttributeTableBuilder builder, params string[] types)
        {
            foreach (string name in types)
            {
                builder.AddCustomAttributes(name, ToolboxBrowsableAttribute.No);
            }
        }
    }
}
