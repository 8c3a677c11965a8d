/*
 * Fills the calendar's suggested-actions panel with one General group of six property editors.
 * Each editor is tied to a model property by name and identified by a token numbered after the
 * base provider's own tokens.
 */
using MTD = Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using C1.Util.Localization;
using System.Resources;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;

namespace BELVIVAN.Schedule.Design
{
    public class CalendarSuggestedActionProvider : SuggestedActionProvider
    {
        public override void Initialize()
        {
            // This is set before base.Initialize is called, so the value is already in place while
            // the base setup runs.
            this.ShowNameProperty = true;
            base.Initialize();

            base.AddGroup(new ActionGroup(Token_Group_General, new ActionBase[] {
                new PropertyAction(Token_Property_SelectedDates, "SelectedDates"),
                new PropertyAction(Token_Property_BoldedDates, "BoldedDates"),
                new PropertyAction(Token_Property_SelectionMode, "SelectionMode"),
                new PropertyAction(Token_Property_RequestedTheme, "RequestedTheme"),
                new PropertyAction(Token_Property_ShowWeekNumbers, "ShowWeekNumbers"),
                 new PropertyAction(Token_Property_MaxSelectionCount, "MaxSelectionCount"),
            }));
        }

        public override string Header
        {
            get
            {
                return "General";
            }
        }

        //General
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        /// <summary>
        /// TokenGroupSpecific must stay declared above this field. Static fields initialize in
        /// textual order, so moving it below would leave it at 0 when this token is built.
        /// </summary>
        internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);

        //Property values
        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        /// <summary>
        /// Property tokens count up from the base content token. With a base value of N,
        /// SelectedDates is N+1 and MaxSelectionCount is N+6. A new property should take the next
        /// unused offset so that the tokens stay distinct.
        /// </summary>
        internal static ActionToken Token_Property_SelectedDates = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_BoldedDates = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_SelectionMode = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_RequestedTheme = new ActionToken(TokenPropertyContent + 4);
        internal static ActionToken Token_Property_ShowWeekNumbers = new ActionToken(TokenPropertyContent + 5);
        internal static ActionToken Token_Property_MaxSelectionCount = new ActionToken(TokenPropertyContent + 6);
    }
}
