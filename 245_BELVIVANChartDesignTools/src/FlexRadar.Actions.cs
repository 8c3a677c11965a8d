/*
 * Defines the "Common" suggested-action panel that the designer shows for the radar chart. Static
 * tokens give each group and property its own identifier, offset from two shared base token
 * values. Initialize builds three groups from those tokens: chart type and palette, seven legend
 * and layout properties, and a "View All Properties" link that sends an F4 key press.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using BELVIVAN.Core.DesignTools;

namespace BELVIVAN.Chart.DesignTools
{
    public class FlexRadarCommonSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// Static initializers run in textual order, so this base must stay above the tokens that
        /// add to it; moved below them, it would still be 0 when they are built.
        /// </summary>
        private static int TokenGroupSpecific = 
            SuggestedActionProviderTokens.Token_Group_Specific.Value;

        /// <summary>
        /// Group tokens are the group base plus 1, 2 and 3; a new group needs the next unused
        /// offset, because a repeated offset would give two groups the same token.
        /// </summary>
        internal static ActionToken Token_Group_Sources =
            new ActionToken(TokenGroupSpecific + 1);

        internal static ActionToken Token_Group_Appearance =
            new ActionToken(TokenGroupSpecific + 2);

        internal static ActionToken Token_Group_Link =
            new ActionToken(TokenGroupSpecific + 3);

        private static int TokenPropertyContent = 
            SuggestedActionProviderTokens.Token_Property_Content.Value;

        /// <summary>
        /// Property tokens run from the content base plus 1 to plus 9, for example Padding is base
        /// + 7; Initialize pairs each one with a property name given as a string.
        /// </summary>
        internal static ActionToken Token_Property_ChartType =
            new ActionToken(TokenPropertyContent + 1);

        internal static ActionToken Token_Property_Palette =
            new ActionToken(TokenPropertyContent + 2);

        internal static ActionToken Token_Property_Header =
            new ActionToken(TokenPropertyContent + 3);

        internal static ActionToken Token_Property_LegendPosition =
            new ActionToken(TokenPropertyContent + 4);

        internal static ActionToken Token_Property_LegendOrientation =
            new ActionToken(TokenPropertyContent + 5);

        internal static ActionToken Token_Property_Margin =
            new ActionToken(TokenPropertyContent + 6);

        internal static ActionToken Token_Property_Padding =
            new ActionToken(TokenPropertyContent + 7);

        internal static ActionToken Token_Property_HorizontalAlignment =
            new ActionToken(TokenPropertyContent + 8);

        internal static ActionToken Token_Property_VerticalAlignment =
            new ActionToken(TokenPropertyContent + 9);

        public override string Header
        {
            get { return "Common"; }
        }

        public override void Initialize()
        {
            // Assigned before base.Initialize() so the value is already in place while the base
            // initialization runs.
            ShowNameProperty = true;

            base.Initialize();

            AddGroup(new ActionGroup(Token_Group_Sources,
                new PropertyAction(Token_Property_ChartType, "ChartType"),
                new PropertyAction(Token_Property_Palette, "Palette")));

            AddGroup(new ActionGroup(Token_Group_Appearance,
                                     new PropertyAction(Token_Property_Header, "Header"),
                                     new PropertyAction(Token_Property_LegendPosition, "LegendPosition"),
                                     new PropertyAction(Token_Property_LegendOrientation, "LegendOrientation"),
                                     new PropertyAction(Token_Property_Margin, "Margin"),
                                     new PropertyAction(Token_Property_Padding, "Padding"),
                                     new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                                     new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")
                                    ));

            // The link runs a lambda that calls the shared keyboard helper with Key.F4 instead of
            // editing a property itself.
            AddGroup(new ActionGroup(Token_Group_Link,
                       new LinkAction("View All Properties", () =>
                            BELVIVAN.Core.DesignTools.Simulation.Keyboard.Press(System.Windows.Input.Key.F4)
                        )));
            
        }
    }
}
