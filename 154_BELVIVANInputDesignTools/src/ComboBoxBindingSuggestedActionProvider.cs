/*
 * Adds a "Binding" panel of designer suggested actions, grouping ItemsSource, SelectedItem and
 * SelectedItems property editors under one group token.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using BELVIVAN.Core.DesignTools;

namespace BELVIVAN.Input.DesignTools
{
    public class ComboBoxBindingSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// Tokens are offsets from shared base tokens, so they only need to be distinct within this
        /// provider. Items, SelectedItem and SelectedItems take Token_Property_Content.Value plus
        /// 1, 2 and 3.
        /// </summary>
        internal static ActionToken Token_Group_Behaviour = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 1);
        internal static ActionToken Token_Property_Items = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 1);
        internal static ActionToken Token_Property_SelectedItem = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 2);
        internal static ActionToken Token_Property_SelectedItems = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 3);

        public override string Header
        {
            get { return "Binding"; }
        }

        public override void Initialize()
        {
            base.Initialize();

            // The property names are plain strings, so the compiler will not catch a renamed
            // control property.
            base.AddGroup(new ActionGroup(Token_Group_Behaviour,
                new PropertyAction(Token_Property_Items, "ItemsSource"),
                new PropertyAction(Token_Property_SelectedItem, "SelectedItem"),
                new PropertyAction(Token_Property_SelectedItems, "SelectedItems")
            ));
        }
    }
}
