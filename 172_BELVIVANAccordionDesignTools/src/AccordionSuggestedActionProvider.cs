/*
 * Supplies the designer's suggested-actions panel for the accordion control. Initialize registers
 * three action groups: an add-item command, eight layout property editors, and a link that
 * simulates F4 to open the full property window. Each group and property editor is identified by
 * an ActionToken whose value is offset from a base value read from SuggestedActionProviderTokens,
 * so these custom tokens follow that base. AddItemCommand works on the ModelItem passed as its
 * command parameter, creating a new expander item and appending it to that item's Items
 * collection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using BELVIVAN.Core.DesignTools;

namespace BELVIVAN.Accordion.DesignTools
{
    public class AccordionSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// Command behind the "Add Item" action. CanExecute returns true in every case and nothing
        /// raises CanExecuteChanged, so the action stays enabled.
        /// </summary>
        internal class AddItemCommand : ICommand
        {
            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                // A parameter that is null or not a ModelItem leaves the cast null, and Execute
                // then does nothing.
                ModelItem context = parameter as ModelItem;
                if (context != null)
                {
                    var modelItem = ModelFactory.CreateItem(context.Context, new TypeIdentifier("BELVIVAN.Accordion.C1Expander"));
                    // The header number is the count before the add, plus one. With 2 items
                    // already present, the new header ends in "3". It is set before the Add on the
                    // next line, so the count does not yet include the new item.
                    modelItem.Properties["Header"].SetValue(string.Format("C1Expander Header {0}", context.Properties["Items"].Collection.Count + 1));
                    context.Properties["Items"].Collection.Add(modelItem);
                }
            }
        }

        public override string Header
        {
            get { return "Common"; }
        }

        public override void Initialize()
        {
            ShowNameProperty = true;

            base.Initialize();

            // The provider's own ModelItem is passed as the command parameter, which Execute casts
            // back to reach the Items collection.
            AddGroup(new ActionGroup(Token_Group_Behaviour, new ActionBase[]
                {
                    new CommandAction("Add Item", new AddItemCommand(), ModelItem) 
                }));

            // Each PropertyAction pairs a token with the name of a property on the selected item.
            // The list order matches the token offsets below.
            AddGroup(new ActionGroup(Token_Group_Layout, new ActionBase[]
                {
                    new PropertyAction(Token_Property_ExpandMode, "ExpandMode"),
                    new PropertyAction(Token_Property_ExpandDirection, "ExpandDirection"),
                    new PropertyAction(Token_Property_ExpandIconAlignment, "ExpandIconAlignment"),
                    new PropertyAction(Token_Property_Fill, "Fill"),
                    new PropertyAction(Token_Property_Margin, "Margin"),
                    new PropertyAction(Token_Property_Padding, "Padding"),
                    new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                    new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment") 
                }));

            AddGroup(new ActionGroup(Token_Group_Link, new ActionBase[]
                {
                    new LinkAction("View All Properties", () =>
                        {
                            // The full property grid is opened by simulating an F4 key press.
                            BELVIVAN.Core.DesignTools.Simulation.Keyboard.Press(Key.F4);
                        })
                }));
        }
        

        /// <summary>
        /// Static field initializers run in textual order, so this base is read before the tokens
        /// derived from it. If the base were 100, Layout, Behaviour and Link would get 101, 102 and
        /// 103.
        /// </summary>
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        internal static ActionToken Token_Group_Layout = new ActionToken(TokenGroupSpecific + 1);
        internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 2);
        internal static ActionToken Token_Group_Link = new ActionToken(TokenGroupSpecific + 3);

        /// <summary>
        /// Property tokens are offset from the content-property token, from ExpandMode at base + 1
        /// through VerticalAlignment at base + 8.
        /// </summary>
        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        internal static ActionToken Token_Property_ExpandMode = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_ExpandDirection = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_ExpandIconAlignment = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_Fill = new ActionToken(TokenPropertyContent + 4);
        internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 5);
        internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 6);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 7);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 8);
    }
}
