/*
 * Registers design-time metadata for the ribbon control types, naming each type by a fully
 * qualified string and passing it to the inherited Builder inside the overridden hook. It attaches
 * designer feature classes to types: initializers, a selection task provider and suggested action
 * providers. It limits which item types the designer offers when new entries are added to
 * collection properties, and moves chosen properties into a common category. The compiler does not
 * check these type and property names, so a rename in the control library must be matched here by
 * hand.
 */
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System.ComponentModel;

namespace BELVIVAN.Ribbon.DesignTools
{
    /// <summary>
    /// Provides custom designer attributes.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Configures designer attributes and features through the builder.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // Each FeatureAttribute links a designer-side class to a control type. C1Ribbon and
            // C1ToolStrip each get their own initializer, while the button, toggle button and
            // drop-down tools below share ToolButtonInitializer.
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1Ribbon", new FeatureAttribute(typeof(RibbonInitializer)));
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ToolStrip", new FeatureAttribute(typeof(ToolStripInitializer)));
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ButtonTool", new FeatureAttribute(typeof(ToolButtonInitializer)));
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ToggleButtonTool", new FeatureAttribute(typeof(ToolButtonInitializer)));
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1DropDownTool", new FeatureAttribute(typeof(ToolButtonInitializer)));
            // The same six item types feed both RibbonGroup.Items and C1ToolbarStrip.Items, so
            // editing this array changes what the designer offers for both.
            string[] sizeItems = { "BELVIVAN.Ribbon.C1ButtonTool", "BELVIVAN.Ribbon.C1ToggleButtonTool", "BELVIVAN.Ribbon.C1DropDownTool", "BELVIVAN.Ribbon.C1SelectTool", "BELVIVAN.Ribbon.C1MenuTool", "BELVIVAN.Ribbon.C1ToolSeparator" };
            // The ribbon's Items property is shown in the Data category, and new entries there are
            // limited to RibbonTabItem. This is the top of the chain ribbon, then tab, then group,
            // then tools.
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1Ribbon", "Items",
                BrowsableAttribute.Yes,
                CategoryAttribute.Data,
                new NewItemTypesAttribute("BELVIVAN.Ribbon.RibbonTabItem"));
            // A tab's Groups collection accepts only RibbonGroup as a new item type and is placed
            // in the common category.
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.RibbonTabItem", "Groups", new NewItemTypesAttribute("BELVIVAN.Ribbon.RibbonGroup"), CategoryAttributeEx.Common);
            // A tab gets a task provider tied to its primary selection, alongside the property
            // metadata above.
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.RibbonTabItem",
                new FeatureAttribute(typeof(RibbonTabItemPrimarySelectionTaskProvider)));
            // Group items draw on the shared tool list, which completes the hierarchy down to
            // individual tools.
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.RibbonGroup", "Items", new NewItemTypesAttribute(sizeItems));
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.RibbonGroup", "Header", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.RibbonGroup", "GroupSizeDefinitions", CategoryAttributeEx.Common);

            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ToolbarStrip", "Items", new NewItemTypesAttribute(sizeItems));
            // Each tool type is registered under its own name. A property that should show in the
            // common category must therefore be listed once for every type that should expose it.
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ButtonTool", "Label", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ButtonTool", "IconTemplate", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ButtonTool", "IconSize", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ButtonTool", "LargeIconTemplate", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ButtonTool", "SmallIconTemplate", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ButtonTool", "Orientation", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ButtonTool", "LabelVisibility", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ToggleButtonTool", "Label", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ToggleButtonTool", "IconTemplate", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ToggleButtonTool", "IconSize", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ToggleButtonTool", "LargeIconTemplate", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ToggleButtonTool", "SmallIconTemplate", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ToggleButtonTool", "Orientation", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ToggleButtonTool", "LabelVisibility", CategoryAttributeEx.Common);
            // IsChecked is added only for the toggle button tool.
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1ToggleButtonTool", "IsChecked", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1DropDownTool", "Label", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1DropDownTool", "IconTemplate", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1DropDownTool", "IconSize", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1DropDownTool", "LargeIconTemplate", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1DropDownTool", "SmallIconTemplate", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1DropDownTool", "Orientation", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1DropDownTool", "LabelVisibility", CategoryAttributeEx.Common);
            // The popup content properties are added only for the drop-down tool.
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1DropDownTool", "PopupContent", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1DropDownTool", "PopupContentTemplate", CategoryAttributeEx.Common);
            // The menu tool gets only Label, IconTemplate and IconSize, not the orientation and
            // label-visibility entries the other tools receive.
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1MenuTool", "Label", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1MenuTool", "IconTemplate", CategoryAttributeEx.Common);
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1MenuTool", "IconSize", CategoryAttributeEx.Common);

            // C1Ribbon is registered again with two suggested action providers, in addition to the
            // initializer attached earlier.
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1Ribbon", new FeatureAttribute(typeof(RibbonBindingSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1Ribbon", new FeatureAttribute(typeof(RibbonCommonSuggestedActionProvider)));
            // A documentation attribute gives the ribbon type a link to its help page.
            Builder.AddCustomAttributes("BELVIVAN.Ribbon.C1Ribbon", new DocumentationAttribute("https://docs.example/wpf/ribbon/overview.html"));
        }
    }
}
