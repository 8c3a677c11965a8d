#if DESIGN
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace BELVIVAN.VisualStudio.Design
{
    /// <summary>
    /// Provides a VS integration attribute table for the C1Blue Theme.
    /// </summary>
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        public AttributeTable AttributeTable
        {
            get
            {
                var builder = new AttributeTableBuilder();
                builder.AddCustomAttributes(
                    "BELVIVAN.Theming.C1Blue.C1ThemeC1Blue", ToolboxBrowsableAttribute.No);
                return builder.CreateTable();
            }
        }
    }
}
#endif
