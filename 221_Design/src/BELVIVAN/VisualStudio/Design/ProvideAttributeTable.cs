/*
 * Supplies Visual Studio designer metadata that keeps the named theme class out of the toolbox;
 * each read of the property builds and returns a new attribute table.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace BELVIVAN.VisualStudio.Design
{
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        public AttributeTable AttributeTable
        {
            get
            {
                var builder = new AttributeTableBuilder();
                
                builder
                  .AddCustomAttributes("BELVIVAN.Theming.ExpressionLight.C1ThemeExpressionLight", ToolboxBrowsableAttribute.No);
                
                // The table holds only the one toolbox rule added above.
                return builder.CreateTable();
            }
        }
    }
}
