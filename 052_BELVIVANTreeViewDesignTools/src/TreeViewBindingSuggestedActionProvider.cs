/*
 * Builds the "Binding" panel of suggested actions for C1TreeView, which ProvideAttributeTable
 * registers as a feature of that type. Static tokens name one group and three property entries,
 * and Initialize adds that group only after the base setup has run.
 */
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;

namespace BELVIVAN.TreeView.DesignTools
{
    /// <summary>
    /// Defines the actions that assist the user with binding operations.
    /// </summary>
    public class TreeViewBindingSuggestedActionProvider : SuggestedActionProvider
    {
        #region Tokens
        /// <summary>
        /// Tokens are offsets above the shared base values, so the group gets Token_Group_Specific
        /// + 1 and the properties get Token_Property_Content + 1 through + 3.
        /// </summary>
        static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

        internal static ActionToken Token_Group_Items = new ActionToken(TokenGroupSpecific + 1);

        static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        internal static ActionToken Token_Property_Items = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_SelectedItem = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_SelectedItems = new ActionToken(TokenPropertyContent + 3);
        #endregion

        /// <summary>
        /// Gets the verb panel title.
        /// </summary>
        public override string Header
        {
            get { return "Binding"; }
        }

        /// <summary>
        /// Initialize the instance
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Properties are named by strings, so renaming a C1TreeView property is not caught at
            // compile time.
            this.AddGroup(new ActionGroup(
                Token_Group_Items,
                 new PropertyAction(Token_Property_Items, "Items"),
                new PropertyAction(Token_Property_SelectedItem, "SelectedItem"),
                new PropertyAction(Token_Property_SelectedItems, "SelectedItems")));
        }
    }
}
