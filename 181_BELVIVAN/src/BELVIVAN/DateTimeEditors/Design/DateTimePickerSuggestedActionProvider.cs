/*
 * Builds the suggested-actions panel that ProvideAttributeTable attaches to C1DateTimePicker.
 * Initialize turns on the name field, runs the base setup, then adds one group titled General with
 * property actions for DateTime, DateFormat and EditMode, in that order.
 */
using System;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;

namespace BELVIVAN.DateTimeEditors.Design
{
    public class DateTimePickerSuggestedActionProvider : SuggestedActionProvider
    {
        internal static ActionToken Token_Group_General = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 1);
        internal static ActionToken Token_Property_DateTime = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 1);
        /// <summary>
        /// Property tokens step by one from Token_Property_Content, so offsets 1, 2 and 3 keep the
        /// three actions distinct; a fourth action would take offset 4.
        /// </summary>
        internal static ActionToken Token_Property_DateFormat = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 2);
        internal static ActionToken Token_Property_EditMode = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 3);



        public override void Initialize()
        {
            // Set before base.Initialize() so the flag is already in place when the base setup
            // runs.
            ShowNameProperty = true;
            base.Initialize();
            AddGroup(new ActionGroup(Token_Group_General,
            new ActionBase[] {
                                new PropertyAction(Token_Property_DateTime, "DateTime") ,
                                new PropertyAction(Token_Property_DateFormat, "DateFormat"),
                                new PropertyAction(Token_Property_EditMode, "EditMode")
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
