/*
 * Registers this class with the Visual Studio designer through the assembly-level attribute below,
 * so the designer reads its property to get extra design-time metadata. Each read builds a new
 * table that hides one theme type from the toolbox.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

using BELVIVAN.VisualStudio.Design;
[assembly: Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.ProvideAttributeTable(typeof(ProvideAttributeTable))]

namespace BELVIVAN.VisualStudio.Design
{
    public class ProvideAttributeTable : Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.IProvideAttributeTable
    {
        public Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.AttributeTable AttributeTable
        {
            get
            {
                AttributeTableBuilder builder = new AttributeTableBuilder();
                
				// The type is named by a string, so a wrong or renamed name is not caught when
				// compiling.
				builder.AddCustomAttributes("BELVIVAN.Theming.Material.C1ThemeMaterialDark", new Attribute[] { ToolboxBrowsableAttribute.No });
				
				return builder.CreateTable();
            }
        }
    }
}
