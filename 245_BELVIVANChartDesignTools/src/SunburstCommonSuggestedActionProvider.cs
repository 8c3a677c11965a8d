/*
 * Builds the designer's "Common" suggested-action panel for a chart control. Tokens for four
 * groups and eleven properties are computed once as offsets above two base token values.
 * Initialize turns on the name field, runs the base setup, then adds groups in turn: drill-down,
 * radius, offset and palette properties, an "Add DataLabel" command, appearance and layout
 * properties, and a link that opens the full property list by simulating a key press.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;


using BELVIVAN.Core.DesignTools.Simulation;

namespace BELVIVAN.Chart.DesignTools
{
    //-------------------------------------------------------------------
    public class SunburstCommonSuggestedActionProvider : SuggestedActionProvider
    {
        // NOTE: See Token usage below.
        static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        /// <summary>
        /// Depends on TokenGroupSpecific being declared above it, since static initializers run top
        /// to bottom; offsets 1 to 4 keep the four groups' tokens distinct.
        /// </summary>
        internal static ActionToken Token_Group_Sources = new ActionToken(TokenGroupSpecific + 1);
        internal static ActionToken Token_Group_Chart = new ActionToken(TokenGroupSpecific + 2);
        internal static ActionToken Token_Group_Appearance = new ActionToken(TokenGroupSpecific + 3);
        internal static ActionToken Token_Group_Link = new ActionToken(TokenGroupSpecific + 4);
        static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        /// <summary>
        /// Offsets 1 through 11 give each property its own token; the numbering follows declaration
        /// order here, not the order the properties are listed in Initialize, where each
        /// PropertyAction is paired with its token explicitly.
        /// </summary>
        internal static ActionToken Token_Property_InnerRadius = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_Offset = new ActionToken(TokenPropertyContent + 2);        
        internal static ActionToken Token_Property_Palette = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_Header = new ActionToken(TokenPropertyContent + 4);
        internal static ActionToken Token_Property_LegendPosition = new ActionToken(TokenPropertyContent + 5);
        internal static ActionToken Token_Property_LegendOrientation = new ActionToken(TokenPropertyContent + 6);
        internal static ActionToken Token_Property_Drilldown = new ActionToken(TokenPropertyContent + 7);
        internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 8);
        internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 9);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 10);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 11);

 

        //-------------------------------------------------------------------
        public override string Header
        {
            get
            {
                return "Common";
            }
        }

        //-------------------------------------------------------------------
        public override void Initialize()
        {
            // Assigned before base.Initialize(), so the flag is already set when the base setup
            // runs.
            this.ShowNameProperty = true;
            base.Initialize();

            base.AddGroup(new ActionGroup(
                Token_Group_Sources,
                new ActionBase[]
                {
                    new PropertyAction(Token_Property_Drilldown, "Drilldown"),
                    new PropertyAction(Token_Property_InnerRadius, "InnerRadius"),
                    new PropertyAction(Token_Property_Offset, "Offset"),
                    new PropertyAction(Token_Property_Palette, "Palette"),
                }));

            // The command is created with the provider's ModelItem, so it has the item this
            // provider is attached to when it is invoked.
            base.AddGroup(new ActionGroup(
                Token_Group_Chart,
                new ActionBase[]
                {
                    new CommandAction("Add DataLabel", new AddDataLabelCommand(), ModelItem)
                }));

            base.AddGroup(new ActionGroup(
                Token_Group_Appearance,
                new ActionBase[]
                {
                    new PropertyAction(Token_Property_Header, "Header"),
                    new PropertyAction(Token_Property_LegendPosition, "LegendPosition"),
                    new PropertyAction(Token_Property_LegendOrientation, "LegendOrientation"),
                    new PropertyAction(Token_Property_Margin, "Margin"),
                    new PropertyAction(Token_Property_Padding, "Padding"),
                    new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                    new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment"),
                }));

            // Rather than opening a panel itself, the link sends an F4 key press through the
            // simulation helper, the Visual Studio shortcut for the Properties window.
            base.AddGroup(new ActionGroup(
                Token_Group_Link,
                new ActionBase[]
                {
                    new LinkAction(
                    "View All Properties",
                    () => BELVIVAN.Core.DesignTools.Simulation.Keyboard.Press(Key.F4)),
                }));
        }
    }
}
