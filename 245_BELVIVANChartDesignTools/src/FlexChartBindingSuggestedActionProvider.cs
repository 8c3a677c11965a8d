/*
 * Adds a "Binding" set of suggested actions for a chart: Initialize runs the base setup and then
 * builds one group that exposes the ItemsSource and SelectedIndex properties, each keyed by a
 * token placed just above the base token values.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Services;
using BELVIVAN.Core.DesignTools;

namespace BELVIVAN.Chart.DesignTools
{
    public class FlexChartBindingSuggestedActionProvider : SuggestedActionProvider
    {
        #region Tokens

        /// <summary>
        /// Group token one above Token_Group_Specific; every provider in this namespace uses the
        /// same +1 offset for its first group.
        /// </summary>
        static internal ActionToken Token_Group_Sources = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 1);
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

        /// <summary>
        /// Property tokens count up from Token_Property_Content, so ItemsSource gets +1 and
        /// SelectedIndex gets +2.
        /// </summary>
        static internal ActionToken Token_Property_ItemsSource = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 1);
        static internal ActionToken Token_Property_SelectedIndex = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 2);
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

        public override void Initialize()
        {
            // The base setup runs before this provider's group is added.
            base.Initialize();

            AddGroup(new ActionGroup(Token_Group_Sources, new ActionBase[] {
                new PropertyAction(Token_Property_ItemsSource, "ItemsSource"),
                new PropertyAction(Token_Property_SelectedIndex, "SelectedIndex"),
            }));
        }

        #endregion Overrides
    }
}
