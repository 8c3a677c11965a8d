/*
 * Registers design-time metadata for the docking types by full type name through Builder when
 * AttributeTableHook runs. Type-level FeatureAttribute entries attach the initializers, the parent
 * adapter and the two smart-tag providers. Property-level entries make each Items collection
 * browsable, list the types the designer may create in it, and hide SelectedContent. The dock
 * control and the tab control also each get a documentation attribute.
 */
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;

namespace BELVIVAN.Docking.DesignTools
{
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{			
			// C1DockControl gets three features in separate calls: its content initializer, the
			// parent adapter, and the initializer that clears size and alignment.
			Builder.AddCustomAttributes("BELVIVAN.Docking.C1DockControl", new System.Attribute[] { new Microsoft.VisualStudio.DesignTools.Extensibility.Features.FeatureAttribute(typeof(DockControlInitializer)) });
			Builder.AddCustomAttributes("BELVIVAN.Docking.C1DockControl", new System.Attribute[] { new Microsoft.VisualStudio.DesignTools.Extensibility.Features.FeatureAttribute(typeof(DockControlParentAdapter)) });
			Builder.AddCustomAttributes("BELVIVAN.Docking.C1DockControl", new System.Attribute[] { new Microsoft.VisualStudio.DesignTools.Extensibility.Features.FeatureAttribute(typeof(ItemsControlInitializer)) });

			// Giving the group the same parent adapter lets groups nest inside groups as well as
			// hold tab controls.
			Builder.AddCustomAttributes("BELVIVAN.Docking.C1DockGroup", new System.Attribute[] { new Microsoft.VisualStudio.DesignTools.Extensibility.Features.FeatureAttribute(typeof(DockControlParentAdapter)) });
			
			Builder.AddCustomAttributes("BELVIVAN.Docking.C1DockTabControl", new System.Attribute[] { new Microsoft.VisualStudio.DesignTools.Extensibility.Features.FeatureAttribute(typeof(DockTabControlInitializer)) });

			// These new item types match the two names DockControlParentAdapter accepts, so the
			// two lists must change together.
			Builder.AddCustomAttributes("BELVIVAN.Docking.C1DockControl", "Items", new System.Attribute[] { System.ComponentModel.BrowsableAttribute.Yes, new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.NewItemTypesAttribute(new string[]{"BELVIVAN.Docking.C1DockGroup", "BELVIVAN.Docking.C1DockTabControl"}) });

			Builder.AddCustomAttributes("BELVIVAN.Docking.C1DockGroup", "Items", new System.Attribute[] { System.ComponentModel.BrowsableAttribute.Yes, new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.NewItemTypesAttribute(new string[] { "BELVIVAN.Docking.C1DockGroup", "BELVIVAN.Docking.C1DockTabControl" }) });

			// Tab control items are limited to tab items and placed in the Data category, which
			// matches the Items entry in its smart tag's data group.
			Builder.AddCustomAttributes("BELVIVAN.Docking.C1DockTabControl", "Items", new System.Attribute[] { System.ComponentModel.BrowsableAttribute.Yes, new System.ComponentModel.CategoryAttribute("Data"), new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.NewItemTypesAttribute(new string[] { "BELVIVAN.Docking.C1DockTabItem" }) });

			Builder.AddCustomAttributes("BELVIVAN.Docking.C1DockTabControl", "SelectedContent", new System.Attribute[] { System.ComponentModel.BrowsableAttribute.No });

			Builder.AddCustomAttributes("BELVIVAN.Docking.C1DockTabControl", new System.Attribute[] { new Microsoft.VisualStudio.DesignTools.Extensibility.Features.FeatureAttribute(typeof(DockTabControlSuggestedActionProvider)) });

			Builder.AddCustomAttributes("BELVIVAN.Docking.C1DockTabControl", new System.Attribute[] { new DocumentationAttribute("https://docs.example/dockcontrol/overview.html") });

			Builder.AddCustomAttributes("BELVIVAN.Docking.C1DockControl", new System.Attribute[] { new Microsoft.VisualStudio.DesignTools.Extensibility.Features.FeatureAttribute(typeof(DockControlSuggestedActionProvider)) });

			Builder.AddCustomAttributes("BELVIVAN.Docking.C1DockControl", new System.Attribute[] { new DocumentationAttribute("https://docs.example/dockcontrol/overview.html") });

		}
	}
}
