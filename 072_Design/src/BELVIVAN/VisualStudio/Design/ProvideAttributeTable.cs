#region Using directives.

using System.Windows;

using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;

using BELVIVAN.Theming.Material;

#endregion

namespace BELVIVAN.VisualStudio.Design
{
	/// <summary>
	/// Provides the attribute builder that supplies run-time metadata for controls to the designer.
	/// </summary>
	public class ProvideAttributeTable : IProvideAttributeTable
	{
		#region ** properties

		/// <summary>
		/// Attribute table.
		/// </summary>
		public AttributeTable AttributeTable
		{
			get
			{
				// A new builder on every read, so each access yields a freshly built table.
				AttributeTableBuilder builder = new AttributeTableBuilder();

				// ToolboxBrowsableAttribute.No keeps C1ThemeMaterial out of the designer toolbox.
				builder.AddCustomAttributes( typeof( C1ThemeMaterial ), ToolboxBrowsableAttribute.No );

				return builder.CreateTable();
			}
		}

		#endregion
	}
}
