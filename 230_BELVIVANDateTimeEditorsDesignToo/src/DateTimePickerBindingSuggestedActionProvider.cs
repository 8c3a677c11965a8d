/*
 * Declares a suggested-actions provider headed "Binding" that adds one group exposing the target
 * control's DateTime property when it initializes. Its action ids are static tokens offset from
 * the library's built-in group and property tokens.
 */
namespace BELVIVAN.DateTimeEditors.DesignTools
{
    using System;
    using System.Windows;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
    using BELVIVAN.DateTimeEditors;

    /// <summary>
    /// Represents extension of SuggestedActionProvider for target element.
    /// </summary>
    public class DateTimePickerBindingSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// Static initializers run in text order, so this base value must precede the token that
        /// adds to it; otherwise that token would read 0.
        /// </summary>
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);

        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        /// <summary>
        /// If the content token has value N, DateTime gets the id N+1.
        /// </summary>
        internal static ActionToken Token_Property_DateTime = new ActionToken(TokenPropertyContent + 1);

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>
        /// The header.
        /// </value>
        public override string Header
        {
            get
            {
                return "Binding";
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // "DateTime" is matched by name only, so a renamed property is not caught at compile
            // time.
            this.AddGroup(new ActionGroup(Token_Group_General,
                new PropertyAction(Token_Property_DateTime, "DateTime")));
        }
    }
}
