/*
 * Builds a "Common" suggested-action panel for a masked text box. It uses the same steps as the
 * other providers: turn on the name property, run the base setup, then add a general group of six
 * property editors led by Mask and Value. A link group comes last, and its action simulates an F4
 * press.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using System.Windows;
using System.Windows.Input;

namespace BELVIVAN.Input.DesignTools
{
    public class MaskedTextBoxSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// Mask and Value take the first two property offsets, Token_Property_Content.Value + 1 and
        /// + 2. That pushes the four layout properties to + 3 through + 6. The group tokens are + 1
        /// and + 2 on Token_Group_Specific.
        /// </summary>
        internal static ActionToken Token_Group_General = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 1);
        internal static ActionToken Token_Group_Link = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 2);
        internal static ActionToken Token_Property_Mask = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 1);
        internal static ActionToken Token_Property_Value = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 2);
        internal static ActionToken Token_Property_Margin = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 3);
        internal static ActionToken Token_Property_Padding = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 4);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 5);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 6);
        public override string Header
        {
            get { return "Common"; }
        }

        public override void Initialize()
        {
            // Assigned before base.Initialize, so the base setup already sees the flag set.
            this.ShowNameProperty = true;
            base.Initialize();

            // Property names are plain strings, so renaming Mask or Value on the control is not
            // caught by the compiler.
            base.AddGroup(new ActionGroup(Token_Group_General,
                new PropertyAction(Token_Property_Mask, "Mask"),
                new PropertyAction(Token_Property_Value, "Value"),
                new PropertyAction(Token_Property_Margin, "Margin"),
                new PropertyAction(Token_Property_Padding, "Padding"),
                new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")
            ));

            base.AddGroup(new ActionGroup(Token_Group_Link,
                new LinkAction("View All Properties", () =>
                {
                    // The link handler only simulates the F4 key and reads no state of this
                    // provider.
                    BELVIVAN.Core.DesignTools.Simulation.Keyboard.Press(Key.F4);
                })
            ));
        }
    }
}
