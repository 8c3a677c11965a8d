/*
 * Declares two design-time suggested-action providers and an attribute table that attaches both to
 * the type named "BELVIVAN.ListView.C1ListView", plus a documentation link. Each provider derives
 * its action ids by adding small offsets to the base group and property tokens from
 * SuggestedActionProviderTokens. In Initialize it then builds action groups of PropertyAction
 * entries keyed by those ids. The attribute table is the only place that links the providers to
 * the control, through FeatureAttribute.
 */
namespace BELVIVAN.ListView.DesignTools
{
    using BELVIVAN.Core.DesignTools;
    using BELVIVAN.ListView;
        
    using System.Windows;

    using Microsoft.VisualStudio.DesignTools.Extensibility;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
    using System.Windows.Input;

    /// <summary>
    /// Offers a "Binding" panel with ItemsSource and SelectedItem, kept apart from the common
    /// layout and selection properties.
    /// </summary>
    public class ListViewBindingSuggestedActionProvider : SuggestedActionProvider
    {
        public override string Header
        {
            get
            {
                return "Binding";
            }
        }

        /// <summary>
        /// C# runs static initializers in textual order, so this base value must stay above the
        /// tokens that add to it; moved below them, it would still read 0 when they are built.
        /// </summary>
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        /// <summary>
        /// The id is the base group token plus 1; the common provider derives its own group id the
        /// same way, giving the same number.
        /// </summary>
        internal static ActionToken Token_Group_Layout = new ActionToken(TokenGroupSpecific + 1);

        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        /// <summary>
        /// The ItemsSource token is base + 2 and SelectedItem is base + 1, yet the array below
        /// lists ItemsSource first.
        /// </summary>
        internal static ActionToken Token_Property_SelectedItem = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_ItemSource = new ActionToken(TokenPropertyContent + 2);

        /// <summary>
        /// A fixed literal, unlike the other tokens, which are offsets from the base values.
        /// </summary>
        internal static ActionToken Token_Last = new ActionToken(4351);

        public override void Initialize()
        {
            base.Initialize();
            // Each PropertyAction pairs a token with the property name as a string, so a typo in
            // the name goes unchecked at compile time.
            base.AddGroup(new ActionGroup(Token_Group_Layout, new ActionBase[] {
                        new PropertyAction(Token_Property_ItemSource, "ItemsSource"),
                        new PropertyAction(Token_Property_SelectedItem, "SelectedItem"),
                    }));
        }
    }
    /// <summary>
    /// Offers a "Common" panel of selection and layout properties, plus a link that opens the full
    /// property list.
    /// </summary>
    public class ListViewCommonSuggestedActionProvider : SuggestedActionProvider
    {
        public override string Header
        {
            get
            {
                return "Common";
            }
        }

        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        internal static ActionToken Token_Group_Layout = new ActionToken(TokenGroupSpecific + 1);
        /// <summary>
        /// The link group takes the next offset, base + 2, so it gets its own id apart from the
        /// layout group.
        /// </summary>
        internal static ActionToken Token_Group_Link = new ActionToken(TokenGroupSpecific + 2);

        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        /// <summary>
        /// The seven property tokens take consecutive offsets, base + 1 through base + 7, in the
        /// same order as the actions added in Initialize.
        /// </summary>
        internal static ActionToken Token_Property_ShowCheckBoxes = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_ShowSelectAll = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_SelectionMode = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 4);
        internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 5);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 6);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 7);


        internal static ActionToken Token_Last = new ActionToken(4351);

        public override void Initialize()
        {
            // Set before base.Initialize() runs, not after it.
            ShowNameProperty = true;

            base.Initialize();
            // The first group holds the seven property editors in the order of their tokens.
            base.AddGroup(new ActionGroup(Token_Group_Layout, new ActionBase[] {
                        new PropertyAction(Token_Property_ShowCheckBoxes, "ShowCheckBoxes"),
                        new PropertyAction(Token_Property_ShowSelectAll, "ShowSelectAll"),
                        new PropertyAction(Token_Property_SelectionMode, "SelectionMode"),
                        new PropertyAction(Token_Property_Margin, "Margin"),
                        new PropertyAction(Token_Property_Padding, "Padding"),
                        new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                        new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment"),
                    }));

            // More Link action.
            base.AddGroup(new ActionGroup(Token_Group_Link, new ActionBase[] {
                                            new LinkAction(
                                                "View All Properties",
                                                () =>
                                                {
                                                    // The link presses F4 through a simulated keyboard,
                                                    // the Visual Studio shortcut that opens the
                                                    // Properties window.
                                                    BELVIVAN.Core.DesignTools.Simulation.Keyboard.Press(System.Windows.Input.Key.F4);
                                                })
                                            }));
        }
    }

    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Each AddCustomAttributes call names the control by its full type name as a string, so a
        /// rename of that type is not caught at compile time.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // ListViewBindingSuggestedActionProvider
            Builder.AddCustomAttributes(
                "BELVIVAN.ListView.C1ListView", 
                new FeatureAttribute(typeof(ListViewBindingSuggestedActionProvider)));

            // ListViewCommonSuggestedActionProvider
            Builder.AddCustomAttributes(
                "BELVIVAN.ListView.C1ListView", 
                new FeatureAttribute(typeof(ListViewCommonSuggestedActionProvider)));

            // Documentation.
            Builder.AddCustomAttributes(
                "BELVIVAN.ListView.C1ListView",
                new DocumentationAttribute("https://docs.example/wpf/listview/overview.html"));
        }
    }
}
