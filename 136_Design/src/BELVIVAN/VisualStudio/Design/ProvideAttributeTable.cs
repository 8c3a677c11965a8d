using System;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility;

namespace BELVIVAN.VisualStudio.Design
{
    /// <summary>
    /// Hides the theme class from the Visual Studio toolbox.
    /// </summary>
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        static ProvideAttributeTable()
        {
        }

        /// <summary>
        /// The table export to Visual Studio containing all the registered attributes of this assembly.
        /// </summary>
        public AttributeTable AttributeTable
        {
            get
            {
                // A fresh table is built on every read of the property, so each caller gets its
                // own copy.
                AttributeTableBuilder builder = new AttributeTableBuilder();
                // The type is named by string, so a renamed or moved theme class is silently
                // missed and stays visible in the toolbox.
                builder.AddCustomAttributes("BELVIVAN.Theming.ExpressionDark.C1ThemeExpressionDark", new Attribute[]  { ToolboxBrowsableAttribute.No });
                
                return builder.CreateTable();
            }
        }
    }
}
