/*
 * Builds the suggested-actions panel that ProvideAttributeTable attaches to C1TimeEditor:
 * Initialize turns on the name field before the base setup, then adds a General group with one
 * Format property action, whose name must match the control's Format property.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;

namespace BELVIVAN.DateTimeEditors.Design
{
    public  class TimeEditorSuggestedActionProvider : SuggestedActionProvider
    {
        internal static ActionToken Token_Group_General = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 1);
        internal static ActionToken Token_Property_Format = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 1);

        public override void Initialize()
        {
            ShowNameProperty = true;
            base.Initialize();
            AddGroup(new ActionGroup(Token_Group_General,
            new ActionBase[] {
                new PropertyAction(Token_Property_Format, "Format")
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
