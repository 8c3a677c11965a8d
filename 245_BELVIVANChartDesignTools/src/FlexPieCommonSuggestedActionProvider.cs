/*
 * Builds the "Common" suggested-action panel for a pie chart. With the name property turned on and
 * the base setup done, Initialize adds four groups. They hold the radius, offset and palette
 * properties, a command that attaches a data label, the header, legend and layout properties, and
 * a link that opens the full property list. Groups and actions are keyed by static tokens counted
 * up from the base token values. The command receives this provider's ModelItem as the pie it
 * changes.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using BELVIVAN.Core.DesignTools;
using System.Windows.Input;
using Microsoft.VisualStudio.DesignTools.Extensibility.Services;

namespace BELVIVAN.Chart.DesignTools
{
    public class FlexPieCommonSuggestedActionProvider : SuggestedActionProvider
    {
        #region Fields (10) 

        /// <summary>
        /// Group tokens run from +1 to +4 above Token_Group_Specific. The group names do not match
        /// their contents: Sources holds InnerRadius, Offset and Palette, and Chart holds the data
        /// label command.
        /// </summary>
        static internal ActionToken Token_Group_Sources = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 1);
        static internal ActionToken Token_Group_Chart = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 2);
        static internal ActionToken Token_Group_Appearance = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 3);
        static internal ActionToken Token_Group_Link = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 4);

        /// <summary>
        /// Property tokens run from +1 to +10 above Token_Property_Content, following the order in
        /// which the properties are listed across the groups.
        /// </summary>
        static internal ActionToken Token_Property_InnerRadius = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 1);
        static internal ActionToken Token_Property_Offset = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 2);
        static internal ActionToken Token_Property_Palette = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 3);

        static internal ActionToken Token_Property_Header = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 4);
        static internal ActionToken Token_Property_LegendPosition = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 5);

        static internal ActionToken Token_Property_LegendOrientation = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 6);
        static internal ActionToken Token_Property_Margin = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 7);

        static internal ActionToken Token_Property_Padding = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 8);

        static internal ActionToken Token_Property_HorizontalAlignment = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 9);

        static internal ActionToken Token_Property_VerticalAlignment = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 10);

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
            // Set ahead of base.Initialize() so the flag is in place while the base setup runs.
            ShowNameProperty = true;

            base.Initialize();

            AddGroup(new ActionGroup(Token_Group_Sources, new ActionBase[] {
                new PropertyAction(Token_Property_InnerRadius, "InnerRadius"),
                new PropertyAction(Token_Property_Offset, "Offset"),
                new PropertyAction(Token_Property_Palette, "Palette"),
            }));

            // The provider's ModelItem is handed to AddDataLabelCommand and reaches Execute as its
            // parameter; each call to Initialize creates a new command.
            AddGroup(new ActionGroup(Token_Group_Chart, new ActionBase[] {
                new CommandAction("Add DataLabel", new AddDataLabelCommand(), ModelItem),
            }));

            // Unlike the chart provider, the token here is named Header, after the property it
            // edits.
            AddGroup(new ActionGroup(Token_Group_Appearance, new ActionBase[] {
                 new PropertyAction(Token_Property_Header, "Header"),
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
                    // Sends a simulated F4 key press, the Visual Studio shortcut that opens the
                    // Properties window, so every property of the pie can be edited there.
                    Core.DesignTools.Simulation.Keyboard.Press(Key.F4);
                }),
            }));
        }

        #endregion Methods 
    }
}
