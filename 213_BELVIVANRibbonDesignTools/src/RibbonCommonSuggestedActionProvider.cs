/*
 * Builds the "Common" suggested-action page for the ribbon. A General group holds an add-tab
 * command and editors for tab shape and layout properties. An Appearance group holds a fill-parent
 * command and a link that opens the full property list. Both commands receive the provider's
 * ModelItem as their parameter and change it only through the model property API.
 */
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System;
using System.Windows;
using System.Windows.Input;

namespace BELVIVAN.Ribbon.DesignTools
{
    public class RibbonCommonSuggestedActionProvider : SuggestedActionProvider
    {
        public override string Header
        {
            get { return "Common"; }
        }

        public override void Initialize()
        {
            ShowNameProperty = true;
            base.Initialize();

            // Passing ModelItem as the command parameter is how Execute learns which ribbon to
            // change.
            AddGroup(new ActionGroup(Token_Group_General,
                new CommandAction("Add RibbonTab", new AddRibbonTabCommand(), ModelItem),
                new PropertyAction(Token_Property_TabItemShape, "TabItemShape"),
                new PropertyAction(Token_Property_Margin, "Margin"),
                new PropertyAction(Token_Property_Padding, "Padding"),
                new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")));

            // This link edits no property. It simulates an F4 key press, which Visual Studio binds
            // to the Properties window.
            var viewAllPropertiesLink = new LinkAction("View All Properties", () => { Core.DesignTools.Simulation.Keyboard.Press(Key.F4); });

            AddGroup(new ActionGroup(Token_Group_Appearence,
                new CommandAction("Fill Parent Container", new FillParentContainerCommand(), ModelItem),
                viewAllPropertiesLink));
        }

        #region Classes

        internal class AddRibbonTabCommand : ICommand
        {
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// This always returns true and CanExecuteChanged is never raised, so the action is
            /// always enabled.
            /// </summary>
            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                // Any parameter that is not a ModelItem makes Execute do nothing.
                var parentItem = parameter as ModelItem;
                if (parentItem != null)
                {
                    var ribbonTab = ModelFactory.CreateItem(
                        parentItem.Context,
                        new TypeIdentifier("BELVIVAN.Ribbon.RibbonTabItem"));

                    var ribbonGroup = ModelFactory.CreateItem(
                        ribbonTab.Context,
                        new TypeIdentifier("BELVIVAN.Ribbon.RibbonGroup"));

                    // The number is taken from the tab count before the new tab is added. With 2
                    // existing items the new tab reads "Header 3". Every entry in Items is
                    // counted, whatever its type.
                    ribbonTab.Properties["Header"].SetValue(string.Format("Header {0}", parentItem.Properties["Items"].Collection.Count + 1));
                    ribbonGroup.Properties["Header"].SetValue("Header 1");
                    // The group is attached before the tab joins the parent, so the tab arrives
                    // already holding one group.
                    ribbonTab.Properties["Groups"].Collection.Add(ribbonGroup);

                    parentItem.Properties["Items"].Collection.Add(ribbonTab);
                }
            }
        }

        internal class FillParentContainerCommand : ICommand
        {
            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }

            /// <summary>
            /// Like the add-tab command, this acts only on a ModelItem parameter.
            /// </summary>
            public void Execute(object parameter)
            {
                var menu = parameter as ModelItem;
                if (menu != null)
                {
                    // Clearing all five local values returns each property to its default or
                    // styled value. For a WPF FrameworkElement that means Stretch alignment, Auto
                    // size and zero margin, which fills the container.
                    menu.Properties["HorizontalAlignment"].ClearValue();
                    menu.Properties["VerticalAlignment"].ClearValue();
                    menu.Properties["Width"].ClearValue();
                    menu.Properties["Height"].ClearValue();
                    menu.Properties["Margin"].ClearValue();
                }
            }
        }
        #endregion

        #region Action Tokens

        /// <summary>
        /// Group tokens are the specific-group base plus 1 and 2. Property tokens are the
        /// content-property base plus 1 through 5, which gives each action its own id.
        /// </summary>
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

        internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);
        internal static ActionToken Token_Group_Appearence = new ActionToken(TokenGroupSpecific + 2);


        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;

        internal static ActionToken Token_Property_TabItemShape = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 4);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 5);
        #endregion
    }
}
