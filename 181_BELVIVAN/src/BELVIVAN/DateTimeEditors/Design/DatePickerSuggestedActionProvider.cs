/*
 * Builds the suggested-actions panel that ProvideAttributeTable attaches to C1DatePicker:
 * Initialize turns on the name field, runs the base setup, then adds one General group holding a
 * SelectedDateFormat property action.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;

namespace BELVIVAN.DateTimeEditors.Design
{
    public  class DatePickerSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// Offset by one from the library's Token_Group_Specific value, giving a token distinct
        /// from it.
        /// </summary>
        internal static ActionToken Token_Group_General = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 1);
        internal static ActionToken Token_Property_SelectedDateFormat = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 1);

        public override void Initialize()
        {
            ShowNameProperty = true;
            base.Initialize();
            AddGroup(new ActionGroup(Token_Group_General,
            new ActionBase[] {
                new PropertyAction(Token_Property_SelectedDateFormat, "SelectedDateFormat")
            }));
        }

        public override string Header
        {
            get
            {
                return "General";
            }
        }
    }
}
