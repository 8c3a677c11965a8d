/*
 * Adds a "Binding" page of suggested actions with a single group that holds an editor for the
 * Items property.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;

namespace BELVIVAN.Ribbon.DesignTools
{
    public class RibbonBindingSuggestedActionProvider : SuggestedActionProvider
    {
        public override string Header
        {
            get { return "Binding"; }
        }

        public override void Initialize()
        {
            base.Initialize();

            AddGroup(new ActionGroup(Token_Group_Layout,
                            new PropertyAction(Token_Property_Items, "Items")));
        }


        #region Action Tokens

        /// <summary>
        /// Both tokens are offsets above base values from SuggestedActionProviderTokens. The group
        /// token is the specific-group base plus 1, and the Items token is the content-property
        /// base plus 1, so neither equals its base value.
        /// </summary>
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

        internal static ActionToken Token_Group_Layout = new ActionToken(TokenGroupSpecific + 1);


        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;

        internal static ActionToken Token_Property_Items = new ActionToken(TokenPropertyContent + 1);

        internal static ActionToken Token_Last = new ActionToken(4351);
        #endregion
    }
}
