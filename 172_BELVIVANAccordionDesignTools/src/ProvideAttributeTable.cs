/*
 * Registers designer metadata for the expander and accordion types, naming each type and member by
 * its full name string. The work happens in the AttributeTableHook override, through the inherited
 * Builder. Type-level calls attach descriptions, and member-level calls place properties into the
 * Layout, Behavior or Data categories of the property grid. The accordion is also linked to
 * AccordionSuggestedActionProvider through a FeatureAttribute, and it gets a documentation
 * attribute.
 */
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Accordion.DesignTools
{
    public class ProvideAttributeTable : BELVIVAN.Core.DesignTools.ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // Expander entries start with a type description. The next calls group its direction
            // under Layout and its two expand flags under Behavior.
            Builder.AddCustomAttributes("BELVIVAN.Accordion.C1Expander", new Attribute[] { new DescriptionAttribute("Represents a control with a header and a collapsible/expandable content.") });
            Builder.AddCustomAttributes("BELVIVAN.Accordion.C1Expander", "ExpandDirection", new Attribute[] { new CategoryAttribute("Layout") });
            Builder.AddCustomAttributes("BELVIVAN.Accordion.C1Expander", "IsExpandable", new Attribute[] { new CategoryAttribute("Behavior") });
            Builder.AddCustomAttributes("BELVIVAN.Accordion.C1Expander", "IsExpanded", new Attribute[] { new CategoryAttribute("Behavior") });
            Builder.AddCustomAttributes("BELVIVAN.Accordion.C1Accordion", new Attribute[] { new DescriptionAttribute("Represents an ItemsControl that contains expandable items, with only one expanded item at a time.") });
            Builder.AddCustomAttributes("BELVIVAN.Accordion.C1Accordion", "ExpandDirection", new Attribute[] { new CategoryAttribute("Layout") });
            Builder.AddCustomAttributes("BELVIVAN.Accordion.C1Accordion", "Fill", new Attribute[] { new CategoryAttribute("Layout") });
            // EditorBrowsableState.Advanced marks ItemStyle as an advanced member, so editors that
            // honor this setting keep it out of the default view.
            Builder.AddCustomAttributes("BELVIVAN.Accordion.C1Accordion", "ItemStyle", new Attribute[] { new CategoryAttribute("Layout"), new EditorBrowsableAttribute(EditorBrowsableState.Advanced) });
            Builder.AddCustomAttributes("BELVIVAN.Accordion.C1Accordion", "AllowCollapseAll", new Attribute[] { new CategoryAttribute("Behavior") });
            // Items is made browsable under Data. NewItemTypesAttribute names the type the
            // designer offers when new items are added through the collection editor.
            Builder.AddCustomAttributes("BELVIVAN.Accordion.C1Accordion", "Items", new Attribute[] { BrowsableAttribute.Yes, new CategoryAttribute("Data"), new NewItemTypesAttribute("BELVIVAN.Extended.C1AccordionItem") });
            // This FeatureAttribute is what makes the suggested-actions panel appear when an
            // accordion is selected in the designer.
            Builder.AddCustomAttributes("BELVIVAN.Accordion.C1Accordion", new Attribute[] { new FeatureAttribute(typeof(AccordionSuggestedActionProvider)) });
            Builder.AddCustomAttributes("BELVIVAN.Accordion.C1Accordion", new Attribute[] { new DocumentationAttribute("https://docs.example/wpf/accordion/overview.html") });
        }

	}
}
