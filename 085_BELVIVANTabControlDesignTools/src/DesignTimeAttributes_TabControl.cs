/*
 * Registers design-time features for the tab control and tab item types in the designer's
 * attribute table, then defines those features. The two initializers work together: a newly
 * created tab control receives one tab item, and each new tab item receives a header, a Grid as
 * its content and no fixed size. When a tab item becomes the primary selection, the selection task
 * provider writes its index into the parent's SelectedIndex. The parent adapter then reads that
 * index to decide which tab receives any dropped child that is not a tab item. Three
 * suggested-action providers build the smart-tag panels, using action tokens offset from the
 * framework's base tokens.
 */
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace BELVIVAN.TabControl.DesignTools
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Types are named by full-name strings. These must match the strings that the
        /// initializers, the parent adapter and the selection provider compare against or resolve,
        /// or the registered feature and its type check will disagree.
        /// </summary>
        protected override void AttributeTableHook()
        {
            //TabControl
            Builder.AddCustomAttributes("BELVIVAN.TabControl.C1TabControl", new FeatureAttribute(typeof(TabControlParentAdapter)));
            Builder.AddCustomAttributes("BELVIVAN.TabControl.C1TabControl", new FeatureAttribute(typeof(TabControlInitializer)));

            //TabItem
            Builder.AddCustomAttributes("BELVIVAN.TabControl.C1TabItem", new FeatureAttribute(typeof(TabItemInitializer)));
            Builder.AddCustomAttributes("BELVIVAN.TabControl.C1TabItem", new FeatureAttribute(typeof(ContentControlParentAdapter)));
            Builder.AddCustomAttributes("BELVIVAN.TabControl.C1TabItem", new FeatureAttribute(typeof(TabItemPrimarySelectionTaskProvider)));

            //TabControl
            Builder.AddCustomAttributes("BELVIVAN.TabControl.C1TabControl", "Items", BrowsableAttribute.Yes, CategoryAttribute.Data, new NewItemTypesAttribute("BELVIVAN.TabControl.C1TabItem"));
            // SelectedContent is hidden from the property grid.
            Builder.AddCustomAttributes("BELVIVAN.TabControl.C1TabControl", "SelectedContent", BrowsableAttribute.No);

            // Both smart-tag providers are attached to the tab control, so it shows a Binding
            // panel and a Common panel.
            Builder.AddCustomAttributes("BELVIVAN.TabControl.C1TabControl", new FeatureAttribute(typeof(TabControlBindingSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.TabControl.C1TabControl", new FeatureAttribute(typeof(TabControlCommonSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.TabControl.C1TabControl", new DocumentationAttribute("https://docs.example/tabcontrol/overview.html"));

            //TabItem
            Builder.AddCustomAttributes("BELVIVAN.TabControl.C1TabItem", new FeatureAttribute(typeof(TabControlItemSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.TabControl.C1TabItem", new DocumentationAttribute("https://docs.example/tabcontrol/overview.html"));
        }
    }

    /// <summary>
    /// Gives a freshly created tab control a single starting tab.
    /// </summary>
    class TabControlInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem tabControl, EditingContext context)
        {
            base.InitializeDefaults(tabControl, context);

            // The check compares the exact full name, so a type derived from C1TabControl that
            // inherits this initializer gets no starting tab.
            if (tabControl.ItemType.FullName != "BELVIVAN.TabControl.C1TabControl")
                return;

            // A control that already holds items is left alone, so repeated initialization never
            // adds a second starting tab.
            if (tabControl.Content.Collection.Count > 0)
                return;

            // CreateOptions.InitializeDefaults runs the new item's own registered initializer, so
            // the tab arrives with TabItemInitializer's header and Grid.
            var item = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.TabControl.C1TabItem"), CreateOptions.InitializeDefaults);
            tabControl.Content.Collection.Add(item);
        }

    }

    /// <summary>
    /// Sets the defaults for each new tab item, whether it is created by TabControlInitializer or
    /// added by the user.
    /// </summary>
    class TabItemInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            base.InitializeDefaults(item);

            // Each new tab is titled "TabItem" and gets an empty Grid, which gives dropped
            // controls a layout container inside the tab.
            item.Properties["Header"].SetValue("TabItem");
            item.Properties["Content"].SetValue(ModelFactory.CreateItem(context, new TypeIdentifier("System.Windows.Controls.Grid")));
            // Clearing Height and Width removes any local size values, so the tab sizes through
            // layout instead of a fixed value.
            item.Properties["Height"].ClearValue();
            item.Properties["Width"].ClearValue();
        }

    }

    /// <summary>
    /// Tab items are added to the Items collection as usual; any other child goes into the Content
    /// of the currently selected tab.
    /// </summary>
    public class TabControlParentAdapter : ItemsControlParentAdapter
    {
        public override void Parent(ModelItem newParent, ModelItem child)
        {
            if (child.ItemType.FullName == "BELVIVAN.TabControl.C1TabItem")
            {
                base.Parent(newParent, child);
            }
            else
            {
                // The current SelectedIndex is used when present; otherwise the first tab is used,
                // or -1 when there are no tabs. Example: with three tabs and SelectedIndex 2, the
                // child replaces the content of the third tab. With no tabs and no index, the
                // result is -1 and the child is not placed anywhere.
                int selectedIndex = newParent?.Properties?["SelectedIndex"]?.Value?.GetCurrentValue() as int? ?? (newParent.Content.Collection.Count > 0? 0 : -1);
                if (selectedIndex >= 0)
                {
                    // SetValue overwrites the tab's existing Content, so the previous content,
                    // such as the default Grid, is replaced rather than kept.
                    newParent.Content.Collection[selectedIndex].Content.SetValue(child);
                }
            }
        }
    }

    /// <summary>
    /// Keeps the design surface showing the tab the user selected, which is also the tab that
    /// TabControlParentAdapter fills.
    /// </summary>
    public class TabItemPrimarySelectionTaskProvider : PrimarySelectionTaskProvider
    {
        protected override void Activate(ModelItem item)
        {
            // Types are resolved through the editing context so that the type checks below compare
            // against the designer's view of these types.
            var controlType = MetadataFactory.ResolveType(this.Context, new TypeIdentifier("BELVIVAN.TabControl.C1TabControl"));
            var itemType = MetadataFactory.ResolveType(this.Context, new TypeIdentifier("BELVIVAN.TabControl.C1TabItem"));
            //Check the TabControl, but also derived types.
            if ((item.Parent == null) == false && item.Parent.IsItemOfType(controlType) && item.IsItemOfType(itemType))
            {
                // IndexOf returns -1 when the item is not in the parent's Content collection. In
                // that case SelectedIndex is cleared instead of being set to an invalid index.
                int index = item.Parent.Content.Collection.IndexOf(item);
                if (index >= 0)
                {
                    item.Parent.Properties["SelectedIndex"].SetValue(index);
                }
                else
                {
                    item.Parent.Properties["SelectedIndex"].ClearValue();
                }
            }
            // The base activation runs for every item, including items that fail the type checks.
            base.Activate(item);
        }
    }

    /// <summary>
    /// Builds the "Binding" smart-tag panel, which holds a single editor for the Items collection.
    /// </summary>
    public class TabControlBindingSuggestedActionProvider : SuggestedActionProvider
    {
        static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        /// <summary>
        /// Tokens are derived from the framework's base tokens plus an offset, which gives this
        /// provider's group and property their own identifiers.
        /// </summary>
        internal static ActionToken Token_Group_Items = new ActionToken(TokenGroupSpecific + 1);

        static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        internal static ActionToken Token_Property_Items = new ActionToken(TokenPropertyContent + 1);

        public override string Header 
        {             
            get
            {
                return "Binding";
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            AddGroup(new ActionGroup(Token_Group_Items,
                                     new PropertyAction(Token_Property_Items, "Items")));
        }
    }
    /// <summary>
    /// Builds the "Common" smart-tag panel: an appearance and layout group of property editors, and
    /// a separate group holding a link to the full property list.
    /// </summary>
    public class TabControlCommonSuggestedActionProvider : SuggestedActionProvider
    {
        static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        internal static ActionToken Token_Group_Appearance = new ActionToken(TokenGroupSpecific + 1);
        internal static ActionToken Token_Group_Link = new ActionToken(TokenGroupSpecific + 2);

        static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        internal static ActionToken Token_Property_TabItemShape = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_TabItemClose = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_TabStripMenuVisibility = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 4);
        internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 5);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 6);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 7);

        public override string Header
        {
            get
            {
                return "Common";
            }
        }

        public override void Initialize()
        {
            // The name property flag is set before base.Initialize runs. The item provider uses
            // the same order.
            ShowNameProperty = true;
            base.Initialize();

            AddGroup(new ActionGroup(Token_Group_Appearance,
                                     new PropertyAction(Token_Property_TabItemShape, "TabItemShape"),
                                    new PropertyAction(Token_Property_TabItemClose, "TabItemClose"),
                                     new PropertyAction(Token_Property_TabStripMenuVisibility, "TabStripMenuVisibility"),
                                     new PropertyAction(Token_Property_Margin, "Margin"),
                                     new PropertyAction(Token_Property_Padding, "Padding"),
                                     new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                                     new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")));


            // The link simulates pressing F4, the Visual Studio shortcut that brings up the
            // Properties window for the current selection.
            LinkAction linkAction = new LinkAction("View All Properties", () => Core.DesignTools.Simulation.Keyboard.Press(Key.F4));
            AddGroup(new ActionGroup(Token_Group_Link, linkAction));
        }
    }
    /// <summary>
    /// Builds the "General" smart-tag panel for a tab item. Its close, pin and layout editors and
    /// the properties link all share one group.
    /// </summary>
    public class TabControlItemSuggestedActionProvider : SuggestedActionProvider
    {
        static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        /// <summary>
        /// The group token is Token_Group_Specific plus 1 and the property tokens count up from
        /// Token_Property_Content plus 1, in the same scheme as the tab control providers.
        /// </summary>
        internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 1);

        static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        internal static ActionToken Token_Property_CanUserClose = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_CanUserPin = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 4);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 5);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 6);

        public override string Header
        {
            get
            {
                return "General";
            }
        }

        public override void Initialize()
        {
            ShowNameProperty = true;
            base.Initialize();

            // Unlike the Common panel, this link is placed in the same group as the property
            // editors, so it appears at the end of that group.
            LinkAction linkAction = new LinkAction("View All Properties", () => Core.DesignTools.Simulation.Keyboard.Press(Key.F4));
            AddGroup(new ActionGroup(Token_Group_Behaviour,
                                     new PropertyAction(Token_Property_CanUserClose, "CanUserClose"),
                                     new PropertyAction(Token_Property_CanUserPin, "CanUserPin"),
                                     new PropertyAction(Token_Property_Margin, "Margin"),
                                     new PropertyAction(Token_Property_Padding, "Padding"),
                                     new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                                     new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment"),
                                     linkAction));
        }
    }

}
