/*
 * Builds design-time metadata that attaches C1CustomContextMenuProvider as a feature of the WPF
 * DocumentViewer type, so the designer shows that About menu for the control.
 */
using System;
using System.Windows.Controls;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;

namespace BELVIVAN.PrintDocument.VisualStudio.Design
{
	/// <exclude/>
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        public AttributeTable AttributeTable
        {
            get
            {
                // Each read of the property creates a new builder and returns a freshly built
                // table.
                AttributeTableBuilder builder = new AttributeTableBuilder();
                // Apply context menu
                builder.AddCustomAttributes(typeof(DocumentViewer),
                    new Attribute[] { new FeatureAttribute(typeof(C1CustomContextMenuProvider)) });
                return builder.CreateTable();
            }
        }
    }
}
