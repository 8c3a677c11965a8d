/*
 * Builds a "Common" suggested-action panel for a numeric box. Initialize turns on the name
 * property, runs the base setup, and then adds a general group of eight property editors. The
 * numeric step and range come first, followed by the four layout properties, and last comes a link
 * group whose action simulates an F4 key press. Tokens are offsets from shared base tokens, so
 * they only need to be unique within this class.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using System.Windows;
using System.Windows.Input;

namespace BELVIVAN.Input.DesignTools
{
    public class NumericBoxSuggestedActionProvider : SuggestedActionProvider
    {
        internal static ActionToken Token_Group_General = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 1);
        internal static ActionToken Token_Group_Link = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 2);
        /// <summary>
        /// Increment, Minimum, Maximum and Value take Token_Property_Content.Value + 1 to + 4.
        /// Margin therefore starts at + 5 and VerticalAlignment ends at + 8, so adding a property
        /// means taking + 9 or shifting the later offsets.
        /// </summary>
        internal static ActionToken Token_Property_Increment = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 1);
        internal static ActionToken Token_Property_Minimum = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 2);
        internal static ActionToken Token_Property_Maximum = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 3);
        internal static ActionToken Token_Property_Value = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 4);
        internal static ActionToken Token_Property_Margin = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 5);
        internal static ActionToken Token_Property_Padding = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 6);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 7);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 8);
        public override string Header
        {
            get { return "Common"; }
        }

        public override void Initialize()
        {
            // Set before base.Initialize; keep that order so the base setup runs with the flag
            // already on.
            this.ShowNameProperty = true;
            base.Initialize();

            // As in the other providers, the property names are plain strings and must match the
            // control's property names exactly.
            base.AddGroup(new ActionGroup(Token_Group_General,
                new PropertyAction(Token_Property_Increment, "Increment"),
                new PropertyAction(Token_Property_Minimum, "Minimum"),
                new PropertyAction(Token_Property_Maximum, "Maximum"),
                new PropertyAction(Token_Property_Value, "Value"),
                new PropertyAction(Token_Property_Margin, "Margin"),
                new PropertyAction(Token_Property_Padding, "Padding"),
                new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")
            ));

            base.AddGroup(new ActionGroup(Token_Group_Link,
                new LinkAction("View All Properties", () =>
                {
                    // This is the same simulated F4 press as in the other providers; nothing here
                    // depends on which numeric box is selected.
                    BELVIVAN.Core.DesignTools.Simulation.Keyboard.Press(Key.F4);
                })
            ));
        }
    }
}
