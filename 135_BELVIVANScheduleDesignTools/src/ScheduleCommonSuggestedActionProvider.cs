/*
 * Supplies the Common suggested-actions panel for the schedule control at design time. Static
 * ActionTokens are numbered as offsets from two base tokens of the extensibility framework.
 * Initialize builds four groups from these tokens: a ViewType property, eight layout and behaviour
 * properties, a command that fills in the appointment bindings, and a link labelled View All
 * Properties that simulates an F4 key press.
 */
using BELVIVAN.Core.DesignTools.Simulation;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using System.Windows.Input;

namespace BELVIVAN.Schedule.DesignTools
{
    public class ScheduleCommonSuggestedActionProvider : SuggestedActionProvider
    {
        public override string Header => "Common";

        /// <summary>
        /// Static field initializers run in text order, so this field must stay above the group
        /// tokens that add to it; if it were moved below them, they would read 0 and collide.
        /// </summary>
        static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

        /// <summary>
        /// Group tokens are the base value plus 1 to 4: with a base of N, Sources is N+1 and Link
        /// is N+4, so each group gets a distinct token.
        /// </summary>
        internal static ActionToken Token_Group_Sources =
            new ActionToken(TokenGroupSpecific + 1);
        internal static ActionToken Token_Group_Appearance =
          new ActionToken(TokenGroupSpecific + 2);
        internal static ActionToken Token_Group_Chart =
          new ActionToken(TokenGroupSpecific + 3);
        internal static ActionToken Token_Group_Link =
          new ActionToken(TokenGroupSpecific + 4);

        /// <summary>
        /// The same text-order rule applies here: this field must be declared before the nine
        /// property tokens that are computed from it.
        /// </summary>
        static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;

        /// <summary>
        /// Property tokens are the content base plus 1 to 9, from ViewType at N+1 through
        /// VerticalAlignment at N+9; reusing an offset would give two actions the same token.
        /// </summary>
        internal static ActionToken Token_Property_ViewType =
            new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_IsDragDropDisabled =
            new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_IsInPlaceEditingDisabled =
            new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_ShowNavigationPanels =
            new ActionToken(TokenPropertyContent + 4);
        internal static ActionToken Token_Property_ShowWorkTimeOnly =
            new ActionToken(TokenPropertyContent + 5);
        internal static ActionToken Token_Property_Margin =
            new ActionToken(TokenPropertyContent + 6);
        internal static ActionToken Token_Property_Padding =
            new ActionToken(TokenPropertyContent + 7);
        internal static ActionToken Token_Property_HorizontalAlignment =
            new ActionToken(TokenPropertyContent + 8);
        internal static ActionToken Token_Property_VerticalAlignment =
            new ActionToken(TokenPropertyContent + 9);

        public override void Initialize()
        {
            ShowNameProperty = true;

            base.Initialize();

            // Each PropertyAction pairs one of the tokens above with the exact property name
            // string it edits on the selected control.
            AddGroup(new ActionGroup(Token_Group_Sources,
              new ActionBase[] {
                new PropertyAction(Token_Property_ViewType,"ViewType"),
              }));

            AddGroup(new ActionGroup(Token_Group_Appearance,
             new ActionBase[] {
                new PropertyAction(Token_Property_IsDragDropDisabled,"IsDragDropDisabled"),
                new PropertyAction(Token_Property_IsInPlaceEditingDisabled,"IsInPlaceEditingDisabled"),
                new PropertyAction(Token_Property_ShowNavigationPanels,"ShowNavigationPanels"),
                new PropertyAction(Token_Property_ShowWorkTimeOnly,"ShowWorkTimeOnly"),
                new PropertyAction(Token_Property_Margin,"Margin"),
                new PropertyAction(Token_Property_Padding,"Padding"),
                new PropertyAction(Token_Property_HorizontalAlignment,"HorizontalAlignment"),
                new PropertyAction(Token_Property_VerticalAlignment,"VerticalAlignment"),
             }));

            // The provider's ModelItem is handed to the command. AppoinmentsBindingCommand.Execute
            // acts only when it receives a ModelItem, and it then replaces that item's
            // NestedSetters.
            AddGroup(new ActionGroup(Token_Group_Chart,
            new ActionBase[] {
                new CommandAction("Appointments Binding",new AppoinmentsBindingCommand(), ModelItem),
            }));

            AddGroup(new ActionGroup(Token_Group_Link,
               new ActionBase[] {
                    new LinkAction("View All Properties",() =>
                    {
                      // Sends a simulated F4 key press instead of calling a designer API, so what
                      // the link does depends on how the hosting designer handles F4.
                      Core.DesignTools.Simulation.Keyboard.Press(Key.F4);
                    })
               }));
        }
    }
}
