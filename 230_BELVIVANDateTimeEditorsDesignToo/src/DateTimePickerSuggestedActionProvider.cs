/*
 * Builds the "Common" suggested-actions panel for the date-time picker. After the base setup it
 * adds a group of six editors for format, edit mode and layout properties, then a group with a
 * "View All Properties" link. Action ids are static tokens made by adding fixed offsets to the
 * library's specific-group and content-property tokens, so the ids within this class stay
 * distinct.
 */
namespace BELVIVAN.DateTimeEditors.DesignTools
{
    using System.Windows;
    using BELVIVAN.DateTimeEditors;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
    using BELVIVAN.Core.DesignTools.Simulation;

    /// <summary>
    /// Represents extension of SuggestedActionProvider for target element.
    /// </summary>
    public class DateTimePickerSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// This must stay above the tokens derived from it, since static initializers run in text
        /// order.
        /// </summary>
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);
        /// <summary>
        /// Offset +2 separates the link group from the general group at +1.
        /// </summary>
        internal static ActionToken Token_Group_Link = new ActionToken(TokenGroupSpecific + 2);

        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        /// <summary>
        /// Offsets here run from +2 to +7, so +1 is not used. With the content token at N,
        /// DateFormat gets N+2 and VerticalAlignment gets N+7.
        /// </summary>
        internal static ActionToken Token_Property_DateFormat = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_EditMode = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 4);
        internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 5);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 6);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 7);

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
                return "Common";
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            // The flag is set before base.Initialize, so it is in place when the base setup runs.
            this.ShowNameProperty = true;
            base.Initialize();

            // Every property is named by a plain string, so each one must match a property of the
            // target control exactly.
            this.AddGroup(new ActionGroup(Token_Group_General,
                new PropertyAction(Token_Property_DateFormat, "DateFormat"),
                new PropertyAction(Token_Property_EditMode, "EditMode"),
                new PropertyAction(Token_Property_Margin, "Margin"),
                new PropertyAction(Token_Property_Padding, "Padding"),
                new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")));

            // The callback runs only when the link is used. Key is fully qualified because
            // System.Windows.Input is not imported.
            this.AddGroup(new ActionGroup(Token_Group_Link,
                new LinkAction("View All Properties", () => Keyboard.Press(System.Windows.Input.Key.F4))));
        }
    }
}
