/*
 * Adds a "Chart" section to the suggested-actions panel listing six chart settings, each bound by
 * property name on the selected element. Static tokens give each entry an ID. Initialize turns on
 * the name field and then builds a single group from those tokens. The panel content therefore
 * exists only after Initialize has run.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;

namespace BELVIVAN.Pivot.DesignTools
{
    /// <summary>
    /// Provides customized properties panel for FlexPivot.
    /// </summary>
    public class FlexPivotChartSuggestedActionProvider : SuggestedActionProvider
    {
        internal static readonly ActionToken Token_Group_Chart = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 1);

        /// <summary>
        /// Property tokens count up from the framework's content base, +1 through +6, in the same
        /// order the group lists its entries; a new entry needs the next unused offset.
        /// </summary>
        internal static readonly ActionToken Token_Property_ChartType = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 1);

        internal static readonly ActionToken Token_Property_ChartTotals = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 2);

        internal static readonly ActionToken Token_Property_Palette = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 3);

        internal static readonly ActionToken Token_Property_ShowLegend = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 4);

        internal static readonly ActionToken Token_Property_ShowTitle = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 5);

        internal static readonly ActionToken Token_Property_Stacked = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 6);

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>The header.</value>
        public override string Header
        {
            get
            {
                return "Chart";
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            // Set before base.Initialize() so the flag is already in place while the base class
            // initializes.
            base.ShowNameProperty = true;
            base.Initialize();
            // Each PropertyAction names its target property by string, so renaming a property on
            // the control requires matching the string here.
            base.AddGroup(new ActionGroup(Token_Group_Chart, new ActionBase[]{
                new PropertyAction(Token_Property_ChartType,            "ChartType"),
                new PropertyAction(Token_Property_ChartTotals,          "ChartTotals"),
                new PropertyAction(Token_Property_Palette,              "Palette"),
                new PropertyAction(Token_Property_ShowLegend,           "ShowLegend"),
                new PropertyAction(Token_Property_ShowTitle,            "ShowTitle"),
                new PropertyAction(Token_Property_Stacked,              "Stacked"),
            }));
        }
    }
}
