/*
 * Registers design-time metadata for the type named by the string "C1FlexGridGroupPanel": a
 * toolbox category, toolbox visibility and an About context-menu feature, each added by its own
 * AddCustomAttributes call inside the overridden hook.
 */
using System;

using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;

using BELVIVAN.FlexGrid.Design;


namespace BELVIVAN.FlexGrid.Design
{
	/// <summary>
	/// Attribute table provider for the Controls.
	/// </summary>
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		/// <summary>
		/// Declare ToolboxCategoryAttribute.
		/// </summary>
		protected override void AttributeTableHook()
		{
			AddCustomAttributes( "C1FlexGridGroupPanel",
				new ToolboxCategoryAttribute( "VelteNor/Panels", false ) );
			AddCustomAttributes( "C1FlexGridGroupPanel",
				ToolboxBrowsableAttribute.Yes );
			// FeatureAttribute receives the provider's Type, not an instance.
			AddCustomAttributes( "C1FlexGridGroupPanel",
				new FeatureAttribute( typeof( AboutContextMenuProvider ) ) );

		}
	}
}
