using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace BELVIVAN.VisualStudio.Design
{
    /// <summary>
    /// Provides attributes and metadata of the C1Theme so it will work smoothly in Visual Studio Designer. 
    /// </summary>
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        public AttributeTable AttributeTable
        {
            get
            {
                AttributeTableBuilder attrBuilder = new AttributeTableBuilder();

                // The type is named by a full string, not typeof, so this assembly needs no
                // reference to the theme assembly; a misspelled name silently leaves the theme
                // visible in the toolbox.
                attrBuilder.AddCustomAttributes("BELVIVAN.Theming.BureauBlack.C1ThemeBureauBlack", new Attribute[] { ToolboxBrowsableAttribute.No });

                // The table is rebuilt on every read.
                return attrBuilder.CreateTable();
            }
        }
    }
}
