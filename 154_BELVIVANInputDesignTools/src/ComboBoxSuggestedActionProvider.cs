/*
 * Builds a "Common" suggested-action panel. Initialize turns on the name property and runs the
 * base setup. It then adds a group of five editing and layout property editors, and a link group
 * whose only action fakes an F4 key press.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using BELVIVAN.Core.DesignTools;
using System.Windows;
using System.Windows.Input;

namespace BELVIVAN.Input.DesignTools
{
    public class ComboBoxSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// Groups and properties count from separate base tokens. The two groups are
        /// Token_Group_Specific.Value + 1 and + 2, and the properties are
        /// Token_Property_Content.Value + 1 through + 5, so a new property would take + 6.
        /// </summary>
        internal static ActionToken Token_Group_Behaviour = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 1);
        internal static ActionToken Token_Group_Link = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 2);
        internal static ActionToken Token_Property_IsEditable = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 1);
        internal static ActionToken Token_Property_Margin = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 2);
        internal static ActionToken Token_Property_Padding = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 3);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 4);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 5);
        public override string Header
        {
            get { return "Common"; }
        }

        public override void Initialize()
        {
            // Set before base.Initialize runs, so the flag is already in place during the base
            // setup. Moving it after the call changes what that setup sees.
            this.ShowNameProperty = true;
            base.Initialize();

            base.AddGroup(new ActionGroup(Token_Group_Behaviour,
                new PropertyAction(Token_Property_IsEditable, "IsEditable"),
                new PropertyAction(Token_Property_Margin, "Margin"),
                new PropertyAction(Token_Property_Padding, "Padding"),
                new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")
            ));

            base.AddGroup(new ActionGroup(Token_Group_Link,
                new LinkAction("View All Properties", () =>
                {
                    // Clicking the link opens nothing directly; it only simulates an F4 key press
                    // through the shared keyboard helper.
                    BELVIVAN.Core.DesignTools.Simulation.Keyboard.Press(Key.F4);
                })
            ));
        }
    }
}
