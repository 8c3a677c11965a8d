/*
 * Design-time defaults and parenting rules for the docking controls, each attached by type name in
 * the attribute table. The two content initializers add default children only when the new item
 * has none. They create those children with InitializeDefaults, so the tab control's own
 * initializer then fills it with a tab item.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using BELVIVAN.Core.DesignTools;

namespace BELVIVAN.Docking.DesignTools
{
	class DockControlInitializer : DefaultInitializer
	{
		public override void InitializeDefaults(ModelItem dockControl, EditingContext context)
		{
			base.InitializeDefaults(dockControl, context);
			// Existing content is kept as it is, so no second default group is added.
			if (dockControl.Content.Collection.Count > 0)
			{
				return;
			}

			var newGroup = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Docking.C1DockGroup"), CreateOptions.InitializeDefaults);
			var newTabControl = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Docking.C1DockTabControl"), CreateOptions.InitializeDefaults);

			newGroup.Content.Collection.Add(newTabControl);
			dockControl.Content.Collection.Add(newGroup);
		}
	}

	class DockControlParentAdapter : ItemsControlParentAdapter
	{
		public override bool CanParent(ModelItem parent, TypeIdentifier childType)
		{
			// Any childType that isn't a TypeDefinition is rejected. Names must match exactly, so
			// derived types are refused too.
			TypeDefinition tdef = childType as TypeDefinition;
			if (tdef != null)
			{
				return(tdef.FullName == "BELVIVAN.Docking.C1DockGroup") || (tdef.FullName == "BELVIVAN.Docking.C1DockTabControl");
			}
			return false;
		}
	}

	class ItemsControlInitializer : DefaultInitializer
	{
		/// <summary>
		/// Unlike the other initializers, this overrides the single-argument overload. It clears
		/// size and alignment but leaves Margin set.
		/// </summary>
		public override void InitializeDefaults(ModelItem item)
		{
			base.InitializeDefaults(item);

			item.Properties["Height"].ClearValue();
			item.Properties["Width"].ClearValue();
			item.Properties["HorizontalAlignment"].ClearValue();
			item.Properties["VerticalAlignment"].ClearValue();

		}
	}

	class DockTabControlInitializer : DefaultInitializer
	{
		public override void InitializeDefaults(ModelItem tabControl, EditingContext context)
		{
			base.InitializeDefaults(tabControl, context);
			if (tabControl.Content.Collection.Count > 0)
			{
				return;
			}

			var newTabItem = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Docking.C1DockTabItem"), CreateOptions.InitializeDefaults);

			tabControl.Content.Collection.Add(newTabItem);

		}
	}
}
