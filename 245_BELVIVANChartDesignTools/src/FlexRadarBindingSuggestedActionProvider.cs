/*
 * Provides the "Binding" suggested actions for a radar chart. After the base setup, Initialize
 * adds one group holding the ItemsSource, SelectedIndex, Binding and BindingX property actions,
 * each keyed by a token above the base property value.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Services;
using BELVIVAN.Core.DesignTools;

namespace BELVIVAN.Chart.DesignTools
{
    public class FlexRadarBindingSuggestedActionProvider : SuggestedActionProvider
    {
        #region Tokens

        /// <summary>
        /// Named Layout though it holds binding properties; its value is Token_Group_Specific + 1,
        /// the offset every provider in this namespace uses for its first group.
        /// </summary>
        static internal ActionToken Token_Group_Layout = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 1);
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

        /// <summary>
        /// Property tokens +1 to +4 above Token_Property_Content match the listed order. The set
        /// differs from the pie's only in BindingX taking the place of BindingName.
        /// </summary>
        static internal ActionToken Token_Property_ItemsSource = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 1);
        static internal ActionToken Token_Property_SelectedIndex = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 2);
        static internal ActionToken Token_Property_Binding = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 3);
        static internal ActionToken Token_Property_BindingX = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 4);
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
        /// The base setup runs first, and the group is added afterwards.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            AddGroup(new ActionGroup(Token_Group_Layout, new ActionBase[] {
                new PropertyAction(Token_Property_ItemsSource, "ItemsSource"),
                new PropertyAction(Token_Property_SelectedIndex, "SelectedIndex"),

                new PropertyAction(Token_Property_Binding, "Binding"),
                new PropertyAction(Token_Property_BindingX, "BindingX"),
            }));
        }

        #endregion Overrides
    }
}
