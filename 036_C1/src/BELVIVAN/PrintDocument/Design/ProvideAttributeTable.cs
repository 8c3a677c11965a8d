using System;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using System.ComponentModel;
using System.Windows;

using BELVIVAN.PrintDocument.Design;

namespace BELVIVAN.PrintDocument.Design
{
	/// <summary>
	/// Provides Attribute Table for the document viewer
	/// </summary>
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        /// <summary>
        /// Represents the attribute table for the control
        /// </summary>
        public AttributeTable AttributeTable
        {
            // A new table is built on every read; nothing is cached.
            get
            {
                AttributeTableBuilder builder = new AttributeTableBuilder();
                // The property name is a string, so renaming FileName on C1DocumentViewer silently
                // detaches this editor.
                builder.AddCustomAttributes(typeof(C1DocumentViewer), "FileName",
                    new EditorAttribute(typeof(FileNameDialogEditor), typeof(FileNameDialogEditor)));
                return builder.CreateTable();
            }
        }
    }
}
