/*
 * Supplies the suggested-action panel, headed General, for the data filter control. It shows the
 * name property plus one Behaviour group that exposes ItemsSource, AutoGenerateFilters and
 * AutoApply for editing. The tokens for the group and these properties are offsets from the
 * platform's base token values. Initialize lets the base class set up before it adds the group.
 */
using BELVIVAN.DataFilter.Design;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using System.Runtime.InteropServices;

namespace BELVIVAN.DataFilter.Design
{
    /// <summary>
    ///  Provides custom suggested actions for the C1DataFilter controls.
    /// </summary>
    [ComVisible(false)]
    public class DataFilterSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// Group tokens are offsets from the platform's specific-group base, so with a base of N,
        /// Behaviour is N+1 and Filtering is N+2.
        /// </summary>
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 1);
        internal static ActionToken Token_Group_Filtering = new ActionToken(TokenGroupSpecific + 2);

        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        /// <summary>
        /// Property tokens follow one after another from the content-property base: ItemsSource is
        /// base+1, AutoGenerateFilters base+2 and AutoApply base+3.
        /// </summary>
        internal static ActionToken Token_Property_ItemsSource = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_AutoGenerateFilters = new ActionToken(Token_Property_ItemsSource.Value + 1);
        internal static ActionToken Token_Property_AutoApply = new ActionToken(Token_Property_AutoGenerateFilters.Value + 1);

        public override string Header => "General";

        /// <summary>
        /// Called by the platform to initialize the provider.
        /// </summary>
        public override void Initialize()
        {
            ShowNameProperty = true;
            base.Initialize();

            AddGroup(new ActionGroup(Token_Group_Behaviour, new ActionBase[]
            {
                new PropertyAction(Token_Property_ItemsSource, "ItemsSource"),
                new PropertyAction(Token_Property_AutoGenerateFilters, "AutoGenerateFilters"),
                new PropertyAction(Token_Property_AutoApply, "AutoApply"),
            }));
        }
    }
}
