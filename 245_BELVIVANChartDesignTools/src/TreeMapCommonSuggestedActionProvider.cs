/*
 * Builds the "Common" panel of suggested actions for the tree map chart. Static tokens identify
 * four groups and eight property entries, each token being an offset from a base token value.
 * Initialize then registers the groups in the order sources, chart, appearance and link. Those
 * groups hold property editors, a command that adds a data label, and a link that presses F4.
 */
using BELVIVAN.Core.DesignTools.Simulation;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;

namespace BELVIVAN.Chart.DesignTools
{
    public class TreeMapCommonSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// Static initializers run in textual order, so this field must stay above the group
        /// tokens; if it were moved below them, they would be built from 0 plus their offsets.
        /// </summary>
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        internal static ActionToken Token_Group_Sources = new ActionToken(TokenGroupSpecific + 1);
        internal static ActionToken Token_Group_Chart = new ActionToken(TokenGroupSpecific + 2);
        internal static ActionToken Token_Group_Appearance = new ActionToken(TokenGroupSpecific + 3);
        internal static ActionToken Token_Group_Link = new ActionToken(TokenGroupSpecific + 4);
        /// <summary>
        /// Property tokens count up from the content base; for example, a base of 50 gives Palette
        /// 51 through VerticalAlignment 58.
        /// </summary>
        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        internal static ActionToken Token_Property_Palette = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_Header = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_LegendPosition = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_LegendOrientation = new ActionToken(TokenPropertyContent + 4);
        internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 5);
        internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 6);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 7);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 8);

        public override string Header => "Common";

        public override void Initialize()
        {
            // Set before base.Initialize, so the flag is already true during that call.
            ShowNameProperty = true;
            base.Initialize();

            AddGroup(new ActionGroup(Token_Group_Sources, new ActionBase[] {
                new PropertyAction(Token_Property_Palette, "Palette"),
            }));

            // The data label command is given ModelItem as it stands when Initialize runs.
            AddGroup(new ActionGroup(Token_Group_Chart, new ActionBase[]
            {
                new CommandAction("Add DataLabel", new AddDataLabelCommand(), ModelItem),
            }));

            // Common
            AddGroup(new ActionGroup(Token_Group_Appearance, new ActionBase[]
            {
                new PropertyAction(Token_Property_Header, "Header"),
                new PropertyAction(Token_Property_LegendPosition, "LegendPosition"),
                new PropertyAction(Token_Property_LegendOrientation, "LegendOrientation"),
                new PropertyAction(Token_Property_Margin, "Margin"),
                new PropertyAction(Token_Property_Padding, "Padding"),
                new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment"),
            }));
            
            // Link
            AddGroup(new ActionGroup(Token_Group_Link, new ActionBase[]
            {
                new LinkAction("View All Properties", () =>
                {
                    // Presses F4 through the simulation Keyboard type when the link's lambda runs.
                    Keyboard.Press(System.Windows.Input.Key.F4);
                })
            }));
        }
    }
}
