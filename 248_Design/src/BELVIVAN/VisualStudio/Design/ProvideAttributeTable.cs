/*
 * Registers design-time metadata for the Visual Studio XAML designer, which reads the
 * AttributeTable property to hide one theme type from the toolbox.
 */
using System.Windows.Controls;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace BELVIVAN.VisualStudio.Design
{
	public class ProvideAttributeTable : IProvideAttributeTable
	{
		static ProvideAttributeTable()
		{
		}
		public AttributeTable AttributeTable
		{
			get
			{
				// Each read of the property builds a new table rather than reusing one.
				AttributeTableBuilder builder = new AttributeTableBuilder();

				builder.AddCustomAttributes("BELVIVAN.Theming.WhistlerBlue.C1ThemeWhistlerBlue", ToolboxBrowsableAttribute.No);
				return builder.CreateTable();
			}
		}
	}
}
