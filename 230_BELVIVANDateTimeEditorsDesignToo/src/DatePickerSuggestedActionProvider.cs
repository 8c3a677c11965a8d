/*
 * Builds the "Common" suggested-actions panel. After the base setup it adds one group of five
 * format and layout property editors and a second group with a "View All Properties" link. Each
 * action id is a static token made by adding a fixed offset to one of the library's base tokens,
 * so the ids within this class do not collide.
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
    public class DatePickerSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// This must stay above the tokens that add to it, because static initializers run in text
        /// order.
        /// </summary>
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);
        /// <summary>
        /// Offset +2 keeps the link group's id apart from the general group at +1.
        /// </summary>
        internal static ActionToken Token_Group_Link = new ActionToken(TokenGroupSpecific + 2);

        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        /// <summary>
        /// Offsets +1 to +5 give each property its own id. With the content token at N,
        /// SelectedDateFormat gets N+1 and VerticalAlignment gets N+5.
        /// </summary>
        internal static ActionToken Token_Property_SelectedDateFormat = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 4);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 5);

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
            // The flag is set before base.Initialize, so it is already in place when the base
            // setup runs.
            this.ShowNameProperty = true;
            base.Initialize();

            // The property names are plain strings and must match the target control's property
            // names exactly.
            this.AddGroup(new ActionGroup(Token_Group_General,
                new PropertyAction(Token_Property_SelectedDateFormat, "SelectedDateFormat"),
                new PropertyAction(Token_Property_Margin, "Margin"),
                new PropertyAction(Token_Property_Padding, "Padding"),
                new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")));

            // The lambda runs only when the link is used. Key is fully qualified because
            // System.Windows.Input is not imported.
            this.AddGroup(new ActionGroup(Token_Group_Link,
                new LinkAction("View All Properties", () => Keyboard.Press(System.Windows.Input.Key.F4))));
        }
    }
}
