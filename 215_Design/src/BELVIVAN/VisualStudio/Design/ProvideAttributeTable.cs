using System;
using System.Runtime;


using System.Windows;
using System.Windows.Controls;

using BELVIVAN.VisualStudio.Design;

namespace BELVIVAN.VisualStudio.Design
{
	/// <summary>
	/// Extends or overrides editor design time metadata for types in this assembly,
	/// including attributed properties, type converters, type editors, and category declarations.
	/// </summary>
	public class ProvideAttributeTable : Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.IProvideAttributeTable
	{
		public Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.AttributeTable AttributeTable
		{
			get
			{
				var builder = new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.AttributeTableBuilder();

				// The type is named by its full string name, so a rename or namespace move of the
				// theme class breaks this silently.
				builder.AddCustomAttributes(
					"BELVIVAN.Theming.ShinyBlue.C1ThemeShinyBlue",
					new Attribute[] { Microsoft.VisualStudio.DesignTools.Extensibility.ToolboxBrowsableAttribute.No }
				);
				// A new table is built on every get, so repeated reads return separate tables with
				// the same single entry.
				return builder.CreateTable();
			}
		}
	}
}
