using Microsoft.VisualStudio.DesignTools.Extensibility;

namespace BELVIVAN.VisualStudio.Design
{
	/// <summary>
	/// Provides a custom attribute metadata table that associates the ToolboxBrowsableAttribute with the Theme.
	/// </summary>
	public class ProvideAttributeTable : Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.IProvideAttributeTable
	{
		/// <summary>
		/// Gets an AttributeTable with ToolboxBrowsableAttribute information for the main Theme.
		/// </summary>
		public Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.AttributeTable AttributeTable
		{
			// A new builder and table are made on every read, so entries from one call never carry
			// into the next; callers may hold the table they get.
			get
			{
				// The theme is named by a string, so a renamed type silently loses the attribute.
				var _builder = new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.AttributeTableBuilder();

				// Mark the main theme as not toolbox browsable
				_builder.AddCustomAttributes("BELVIVAN.Theming.Office2016.C1ThemeOffice2016Black",
					ToolboxBrowsableAttribute.No);

				return _builder.CreateTable();
			}
		}
	}
}
