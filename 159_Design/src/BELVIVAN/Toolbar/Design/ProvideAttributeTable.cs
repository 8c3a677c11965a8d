/*
 * Builds the design-time attribute table for the toolbar and ribbon controls: it passes type names
 * to inherited helpers, limits the item types offered for collection properties, hides tab shape
 * properties and attaches designer features. TabParentAdapter reports a tab control's selected tab
 * and accepts tab items as children, and TabItemPrimarySelectionTaskProvider selects an activated
 * tab item in its parent. Both resolve control types by simple name in the assembly returned by
 * GetC1ControlAssembly.
 */
using BELVIVAN.Toolbar;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Toolbar.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // Hide non-selectable items
            NoBrowsable(nameof(C1ToolbarStripItem));
            NoBrowsable(nameof(C1ToolbarGroupPanel));
            NoBrowsable(nameof(C1ToolbarPanel));
            NoBrowsable(nameof(C1ToolbarBase));
            NoBrowsable(nameof(C1ToolbarTabControl));
            NoBrowsable(nameof(C1ToolbarTabItem));
            NoBrowsable(nameof(C1SimplifiedTabItem));
            NoBrowsable(nameof(C1ToolbarToggleItem));
            NoBrowsable(nameof(C1ToolbarDropdownItem));

            Main(nameof(C1Toolbar));
            Main(nameof(C1SimplifiedRibbon));
            Main(nameof(C1SimplifiedTabControl));
            Part(nameof(C1ToolbarGroup));
            Main(nameof(C1ToolbarStrip));
            Main(nameof(C1ToolbarButton));
            Main(nameof(C1ToolbarDropDown));
            Main(nameof(C1ToolbarToggleButton));

            // Context control creation
            AddCustomAttributes("C1Toolbar", nameof(C1Toolbar.ToolbarItems), new NewItemTypesAttribute("BELVIVAN.Toolbar.C1ToolbarGroup"));
            // Each NewItemTypesAttribute limits the types the designer's collection editor offers
            // for that property; the offered types are given by full name, while the first
            // argument is the simple class name.
            AddCustomAttributes("C1SimplifiedRibbon", nameof(C1SimplifiedRibbon.RibbonItems), new NewItemTypesAttribute("BELVIVAN.Toolbar.C1SimplifiedTabItem"));
            AddCustomAttributes("C1SimplifiedTabItem", nameof(C1SimplifiedTabItem.Groups), new NewItemTypesAttribute("BELVIVAN.Toolbar.C1SimplifiedRibbonGroup"));
            AddCustomAttributes("C1ToolbarGroup", nameof(C1ToolbarGroup.Items), new NewItemTypesAttribute("BELVIVAN.Toolbar.C1ToolbarButton", "BELVIVAN.Toolbar.C1ToolbarToggleButton", "BELVIVAN.Toolbar.C1ToolbarDropDown", "BELVIVAN.Toolbar.C1ToolbarSplitButton"));
            // nameof yields only the member name, so this targets the strip's own property called
            // Items; the same holds for OverflowMenuItems below.
            AddCustomAttributes("C1ToolbarStrip", nameof(C1ToolbarGroup.Items), new NewItemTypesAttribute("BELVIVAN.Toolbar.C1ToolbarButton", "BELVIVAN.Toolbar.C1ToolbarToggleButton", "BELVIVAN.Toolbar.C1ToolbarDropDown", "BELVIVAN.Toolbar.C1ToolbarSplitButton"));
            AddCustomAttributes("C1ToolbarStrip", nameof(C1ToolbarGroup.OverflowMenuItems), new NewItemTypesAttribute("BELVIVAN.Toolbar.C1MenuItem"));

            // Selecting child item on adorner mouse over
            AddCustomAttributes("C1ToolbarTabControl", new FeatureAttribute(typeof(TabParentAdapter)));
            // The task provider runs when a tab item becomes the primary selection and switches
            // its parent tab control to that tab.
            AddCustomAttributes("C1ToolbarTabItem", new FeatureAttribute(typeof(TabItemPrimarySelectionTaskProvider)));
            // Browsable(false) hides the shape property from the property grid and
            // EditorBrowsableState.Never hides it from IntelliSense, for both tab item and tab
            // control.
            AddCustomAttributes("C1SimplifiedTabItem", nameof(C1SimplifiedTabItem.TabShape), new BrowsableAttribute(false));
            AddCustomAttributes("C1SimplifiedTabItem", nameof(C1SimplifiedTabItem.TabShape), new EditorBrowsableAttribute(EditorBrowsableState.Never));
            AddCustomAttributes("C1SimplifiedTabControl", nameof(C1SimplifiedTabControl.TabItemShape), new BrowsableAttribute(false));
            AddCustomAttributes("C1SimplifiedTabControl", nameof(C1SimplifiedTabControl.TabItemShape), new EditorBrowsableAttribute(EditorBrowsableState.Never));
            AddCustomAttributes("C1ToolbarItem", new FeatureAttribute(typeof(AboutContextMenuProvider)));
        }
    }

    internal class TabItemPrimarySelectionTaskProvider : PrimarySelectionTaskProvider
    {
        protected override void Activate(ModelItem item)
        {
            base.Activate(item);

            // Types are looked up by simple name on every activation; the comparison below needs
            // both names present in that assembly.
            Assembly controlAssembly = ProvideAttributeTableBase.GetC1ControlAssembly(GetType().Assembly);
            Type tabControlType = controlAssembly.DefinedTypes.FirstOrDefault(t => t.Name == "C1ToolbarTabControl");
            Type tabItemType = controlAssembly.DefinedTypes.FirstOrDefault(t => t.Name == "C1ToolbarTabItem");


            // Matching is by full name, so only these exact types trigger the switch, not
            // subclasses; item.Parent must be non-null here.
            if (item.Parent.ItemType.FullName == tabControlType.FullName &&
                item.ItemType.FullName == tabItemType.FullName)
            {
                item.Parent.Properties["SelectedItem"].SetValue(item);
            }
        }
    }

    internal class TabParentAdapter : ProvideAttributeTableBase.ItemsControlParentAdapter<ItemsControl, ContentControl>
    {
        protected override object FindSelectedItem(ItemsControl itemControl)
        {
            Assembly controlAssembly = ProvideAttributeTableBase.GetC1ControlAssembly(GetType().Assembly);
            Type tabControlType = controlAssembly.DefinedTypes.FirstOrDefault(t => t.Name == "C1ToolbarTabControl");

            // Exact type comparison: a subclass of the tab control, or any other ItemsControl,
            // yields null, meaning no selected item.
            if (itemControl.GetType() != tabControlType)
            {
                return null;
            }

            // The value already has the target type, so ChangeType returns it unchanged; dynamic
            // then reads SelectedItem at runtime.
            var downcast = Convert.ChangeType(itemControl, tabControlType);
            return ((dynamic)downcast).SelectedItem;
        }

        protected override bool IsItemAssignableFrom(Type childType)
        {
            Assembly controlAssembly = ProvideAttributeTableBase.GetC1ControlAssembly(GetType().Assembly);
            var tabControlItemType = controlAssembly.DefinedTypes.FirstOrDefault(t => t.Name == "C1ToolbarTabItem");
            // True for C1ToolbarTabItem and types derived from it, so only tab items count as
            // children for this adapter.
            return tabControlItemType.IsAssignableFrom(childType);
        }

    }
}
