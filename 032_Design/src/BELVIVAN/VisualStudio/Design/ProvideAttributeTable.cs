/*
 * Gives the Visual Studio designer an attribute table that hides the C1ThemeCosmopolitanDark type
 * from the toolbox.
 */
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
				// Each read of this property builds a fresh table.
				var builder = new AttributeTableBuilder();
				builder.AddCustomAttributes("BELVIVAN.Theming.CosmopolitanDark.C1ThemeCosmopolitanDark", new[]
				{
					ToolboxBrowsableAttribute.No
				});
				return builder.CreateTable();
			}
		}
	}
}
