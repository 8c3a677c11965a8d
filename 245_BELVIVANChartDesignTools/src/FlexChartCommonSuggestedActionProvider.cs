/*
 * Builds the "Common" suggested-action panel for a chart. Initialize turns on the name property,
 * runs the base setup, and then adds four groups in turn. The groups hold a command that appends a
 * bound series, the chart type and palette, the title, legend and layout properties, and a link
 * that opens the full property list. Each group and property action is keyed by a static token
 * counted up from the base token values. The series command receives this provider's ModelItem,
 * which is the chart it changes.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using BELVIVAN.Core.DesignTools;
using System.Windows.Input;
using Microsoft.VisualStudio.DesignTools.Extensibility.Services;

namespace BELVIVAN.Chart.DesignTools
{
    public class FlexChartCommonSuggestedActionProvider : SuggestedActionProvider
    {
        #region Fields (7) 

        /// <summary>
        /// Group tokens run from +1 to +4 above Token_Group_Specific, one for each group added in
        /// Initialize.
        /// </summary>
        static internal ActionToken Token_Group_Sources = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 1);
        static internal ActionToken Token_Group_Chart = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 2);
        static internal ActionToken Token_Group_Appearance = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 3);
        static internal ActionToken Token_Group_Link = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 4);

        /// <summary>
        /// Property tokens run from +1 to +9 above Token_Property_Content, but the numbering does
        /// not follow display order: Palette is +3 yet is listed second in the Chart group.
        /// </summary>
        static internal ActionToken Token_Property_ChartType = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 1);
        static internal ActionToken Token_Property_ChartTitle = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 2);

        static internal ActionToken Token_Property_Palette = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 3);

        static internal ActionToken Token_Property_LegendPosition = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 4);

        static internal ActionToken Token_Property_LegendOrientation = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 5);
        static internal ActionToken Token_Property_Margin = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 6);

        static internal ActionToken Token_Property_Padding = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 7);

        static internal ActionToken Token_Property_HorizontalAlignment = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 8);

        static internal ActionToken Token_Property_VerticalAlignment = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 9);

        /// <summary>
        /// Copies of the base values, set once by the static initializers.
        /// </summary>
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;

        #endregion Fields 

        #region Properties (1) 

        public override string Header
        {
            get
            {
                return "Common";
            }
        }

        #endregion Properties 

        #region Methods (1) 

        // Public Methods (1) 

        public override void Initialize()
        {
            // Set before base.Initialize() so the flag is already true while the base setup runs.
            ShowNameProperty = true;

            base.Initialize();

            // The provider's ModelItem is handed to the action and arrives as the parameter of
            // AddBoundSeriesCommand.Execute; each call to Initialize creates a new command.
            AddGroup(new ActionGroup(Token_Group_Sources, new ActionBase[] {
                new CommandAction("Add Bound Series", new AddBoundSeriesCommand(), ModelItem),
            }));

            AddGroup(new ActionGroup(Token_Group_Chart, new ActionBase[] {
                new PropertyAction(Token_Property_ChartType, "ChartType"),
                new PropertyAction(Token_Property_Palette, "Palette"),
            }));

            // The "Header" property is listed under the ChartTitle token, so the chart's title is
            // edited through Header.
            AddGroup(new ActionGroup(Token_Group_Appearance, new ActionBase[] {
                 new PropertyAction(Token_Property_ChartTitle, "Header"),
                 new PropertyAction(Token_Property_LegendPosition, "LegendPosition"),
                 new PropertyAction(Token_Property_LegendOrientation, "LegendOrientation"),
                 new PropertyAction(Token_Property_Margin, "Margin"),
                 new PropertyAction(Token_Property_Padding, "Padding"),
                 new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                 new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment"),
            }));

            AddGroup(new ActionGroup(Token_Group_Link, new ActionBase[] {
                new LinkAction("View All Properties", () =>
                {
                    // Simulates an F4 key press, the Visual Studio shortcut that opens the
                    // Properties window.
                    Core.DesignTools.Simulation.Keyboard.Press(Key.F4);
                }),
            }));
        }

        #endregion Methods 
    }
}
