/*
 * Provides the "Binding" suggested actions for a pie chart. Initialize runs the base setup and
 * then adds one group. The group holds four property actions: the data source, the selected index,
 * the value binding and the name binding.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Services;
using BELVIVAN.Core.DesignTools;

namespace BELVIVAN.Chart.DesignTools
{
    public class FlexPieBindingSuggestedActionProvider : SuggestedActionProvider
    {
        #region Tokens

        /// <summary>
        /// Named Layout but holds the binding properties; its value is Token_Group_Specific + 1,
        /// the same offset as the first group of the other providers.
        /// </summary>
        static internal ActionToken Token_Group_Layout = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 1);
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

        /// <summary>
        /// Property tokens run from +1 to +4 above Token_Property_Content, in the order the actions
        /// are listed.
        /// </summary>
        static internal ActionToken Token_Property_ItemsSource = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 1);
        static internal ActionToken Token_Property_SelectedIndex = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 2);
        static internal ActionToken Token_Property_Binding = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 3);
        static internal ActionToken Token_Property_BindingName = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 4);
        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;

        #endregion Tokens

        #region Overrides

        public override string Header
        {
            get
            {
                return "Binding";
            }
        }

        /// <summary>
        /// base.Initialize() runs first, and then the single group is added.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            AddGroup(new ActionGroup(Token_Group_Layout, new ActionBase[] {
                new PropertyAction(Token_Property_ItemsSource, "ItemsSource"),
                new PropertyAction(Token_Property_SelectedIndex, "SelectedIndex"),

                new PropertyAction(Token_Property_Binding, "Binding"),
                new PropertyAction(Token_Property_BindingName, "BindingName"),
            }));
        }

        #endregion Overrides

    }
}
